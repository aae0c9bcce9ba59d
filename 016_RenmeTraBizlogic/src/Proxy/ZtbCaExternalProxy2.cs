/*
 * Reads the same certificate fields as ZtbCaExternalProxy, but in process, through the CA context
 * held by a TBContext. Init must be called before GetCertInfo, which dereferences
 * context.CAContext for every requested field. CurrentAction is set by the caller and passed along
 * when signing.
 */
using System;
using System.Collections.Generic;
using RenmeTra.Bizlogic.@global;
using RenmeTra.Bizlogic.Core.Entities.ProxyEntity;
using RenmeTra.Bizlogic.Core.Entities;

namespace RenmeTra.Bizlogic.Proxy
{
    public class ZtbCaExternalProxy2
    {

        protected TBContext context;

        public void Init(TBContext context)
        {
            this.context = context;
        }

        private string currentAction;

        public string CurrentAction
        {
            get { return currentAction; }
            set { currentAction = value; }
        }


        public CaCerInfo GetCertInfo(string NeedTypeNames, Dictionary<string, string> map = null)
        {
            CaCerInfo caCerInfo = new CaCerInfo();
            // In EPCA mode the CA context's IsReload flag is set before any field is read.
            if (RenmeTra.Bizlogic.@global.BasicDB.Instance.CAModeType == Core.Enums.EpCAModeType.EPCA)
            {
                context.CAContext.IsReload = true;
            }
            // A missing map or missing keys leave the decrypt and sign inputs as empty strings
            // rather than failing.
            string DecryptSKData = "";
            if (map != null && map.ContainsKey("DecryptSKData"))
            {
                DecryptSKData = map["DecryptSKData"];
            }
            string SignData = "";
            if(map != null && map.ContainsKey("SignData"))
            {
                SignData = map["SignData"];
            }
            string[] types = NeedTypeNames.Split('★');

            for (int i = 0; i < types.Length; i++)
            {
                switch (types[i])
                {
                    case "GetCertSN":
                        caCerInfo.CertSN = context.CAContext.GetCertSN();
                        break;
                    case "GetCertUnitName":
                        caCerInfo.CertUnitName = context.CAContext.GetCertUnitName();
                        // The validity date is fetched only when a unit name was found; otherwise
                        // it is left empty.
                        caCerInfo.CertValidDate = !string.IsNullOrEmpty(caCerInfo.CertUnitName)? context.CAContext.GetCertValidDate() : "";
                        break;
                    case "GetCertConext":
                        caCerInfo.CertConext = context.CAContext.GetCertConext();
                        break;
                    case "GetCertEncrypt":
                        caCerInfo.CertEncrypt = context.CAContext.GetCertEncrypt();
                        break;
                    case "GetDecryptSK":
                        caCerInfo.CertEncrypt = context.CAContext.GetDecryptSK(DecryptSKData);
                        break;
                    case "SignData":
                        caCerInfo.SignData = context.CAContext.EpSignData(SignData, CurrentAction);
                        break;
                    default:
                        // Unlike the out-of-process version, an unlisted name such as ReadSerialNo
                        // throws here instead of being skipped, and no caCerInfo is returned.
                        throw new Exception(types[i]+"未实现！");
                }
            }



            return caCerInfo;
        }
    }
}
