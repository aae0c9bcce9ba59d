// Plain stand-in for the bill-of-quantities (清单) engine Alvorio.ZTB.QingBiao: it keeps the init
// information it is given and answers the checks as "nothing to report"; converting or checking a
// bill with the engine itself is not available and throws NotSupportedException.
using System;
using System.Collections.Generic;
using System.Data.Common;
using Alvorio.ZTB.QingBiao.Common;

namespace Alvorio.ZTB.QingBiao
{
    public static class AlvoRioQD
    {
        /// <summary>Project information of the last engine created.</summary>
        public static ProjectInfor infor = new ProjectInfor();

        public static QDBase GetInstance(Dictionary<string, string> initInfor)
        {
            string Get(string k) => initInfor != null && initInfor.TryGetValue(k, out var v) ? v ?? "" : "";
            infor = new ProjectInfor { XMType = Get("ProjectType"), BiaoDuanType = Get("BiaoDuanType"), AreaName = Get("AreaName") };
            var context = new TBContext
            {
                XSDCheckArea = Get("XSDCheckArea"),
                ZBDecryptQDPath = Get("ZBQDPath"),
                IsMutipleEcon = Get("MultiTBQD") == "1" || Get("MultiZBQD") == "1",
            };
            return new QDBase(context);
        }

        public static ProjectInfor GetProjectInfor() => infor;
    }
}

namespace Alvorio.ZTB.QingBiao.Common
{
    public class ProjectInfor
    {
        public string XMType { get; set; } = "";
        public string BiaoDuanType { get; set; } = "";
        public string AreaName { get; set; } = "";
    }

    public class TBContext
    {
        public enum Econ { ZB, TB, KZJ }

        public bool IsMutipleEcon { get; set; }
        public string QDVersion { get; set; } = "";
        public string QDType { get; set; } = "";
        public string XSDCheckArea { get; set; } = "";
        public string ZBDecryptQDPath { get; set; } = "";
    }

    public class QDBase
    {
        public TBContext context { get; }

        public QDBase(TBContext context)
        {
            this.context = context;
        }

        static NotSupportedException NoEngine(string job) => new NotSupportedException("清单引擎不可用: " + job);

        public string GenDQTable(string dllPath, string qdPath, string XMType = "") => "";
        public void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string ExtFile) => throw NoEngine("ConvertXML2PDF");
        public void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string[] ExtFile = null) => throw NoEngine("ConvertXML2PDF");
        public string CheckQDXML(string AreaName, string XmlFilePath, string clsDiQu, string clsProjectType, string clsBiaoDuanType, string strUseZBTempCode) => throw NoEngine("CheckQDXML");
        public string CheckQDXML(string AreaName, string XmlFilePath) => throw NoEngine("CheckQDXML");
        public Dictionary<string, string[]> GetQDHashTable(string XMType, string BiaoDuanType, string ZBQDPath = "") => new Dictionary<string, string[]>();
        public Dictionary<string, string[]> GetQDHashTable(string ZBQDPath = "") => new Dictionary<string, string[]>();
        public string GetEconTBFileFilter(string EconTBFileFilter, string XMType, string ZBQDPath = "") => EconTBFileFilter;
        public string GetEconTBFileFilter(string EconTBFileFilter, string ZBQDPath = "") => EconTBFileFilter;
        public string GetEconZBFileFilter(string EconTBFileFilter, string XMType, string ZBQDPath = "") => EconTBFileFilter;
        public string GetEconKZJFileFilter(string EconKZJFileFilter, string ZBQDPath = "") => EconKZJFileFilter;
        public bool QDExtCheck(string XMLPath, string ZBQDPath = "") => throw NoEngine("QDExtCheck");
        public string QDImportCheck(string XMLPath, string ZBQDPath = "") => throw NoEngine("QDImportCheck");
        public void CallQDCheck(string PDFWriterDllPath, string QBDllPath, DbConnection conn, object db, string ZBQDXML, string TBQDXML, string BDQDXML, string DQInfo) => throw NoEngine("CallQDCheck");
        public string GetOrgEconTBFile(string econPath) => econPath;
        public string GetOrgEconXml(string econPath) => econPath;
        public string GetOrgEconXml(string econPath, TBContext.Econ econ) => econPath;
        public string GetQDTips() => "";
        public bool GetInfoList(string filePath, out Dictionary<string, string> map)
        {
            map = new Dictionary<string, string>();
            return false;
        }
        public void GetQDItems(string filePath, out Dictionary<string, string> map) => map = new Dictionary<string, string>();
        public Dictionary<string, string> GetSpecialKeyValue(string filePath) => new Dictionary<string, string>();
        public string GetEconZBFile(string orgPath) => orgPath;
    }
}
