/*
 * Shares signing state through one instance. Instance creates it on first read and returns that
 * same object afterwards, and the private constructor stops other code from creating more.
 * NancyHelper fills Dic_Param with CAType, and PDFType when needed, before calling WebNetBiz
 * initialization.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using log4net;

namespace RenmeTra.FileShow.Core.Models
{
    public class iWebContext
    {
        iWebContext()
        {
        }
        static iWebContext _instance;
        public static iWebContext Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new iWebContext();
                }
                return _instance;
            }
        }
        public log4net.ILog myLogger;
        public AlvorioCaDotNet.CABase Cabase;
        public Alvorio.ZTB.WebControls.EpDocShowCtl.IPdf PDFBase;
        public Dictionary<string, string> Dic_Param = new Dictionary<string, string>();
    }
}
