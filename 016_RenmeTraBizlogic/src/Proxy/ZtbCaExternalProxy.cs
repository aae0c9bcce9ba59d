/*
 * Runs certificate tasks out of process through the EpZtbCaTool helper: initialisation,
 * certificate checks, machine key reads and certificate field queries. Each public method packs
 * its arguments into a string dictionary and serialises it as the ParamData of an InteraInfo named
 * after the task. It then hands that to the shared ZtbCommonProxy, whose path and executable name
 * the constructor fixes. A helper reply beginning with the service-error prefix is turned into an
 * exception, except in CheckZBRCer, which returns the raw reply. GetCertInfo then splits the reply
 * into named certificate fields.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Core.Entities.ProxyEntity;
using RenmeTra.Bizlogic.Exceptions;
using RenmeTra.Bizlogic.@global;
using RenmeTra.Bizlogic.Util;


namespace RenmeTra.Bizlogic.Proxy
{
    /// <summary>
    /// 对外开放接口
    /// </summary>
    public class ZtbCaExternalProxy
    {
        /// <summary>
        /// One runner per instance. The constructor must set its path and exe name before any call,
        /// because ExecuteZtbTool builds the executable path from them.
        /// </summary>
        private ZtbCommonProxy ztbCommonProxy = new ZtbCommonProxy();

        public ZtbCaExternalProxy()
        {
            // The path ends with a backslash because ZtbCommonProxy concatenates it directly with
            // the exe name and with "ResultLogs\".
            ztbCommonProxy.ZtbToolPath = Environments.StartupPath + "\\EpZtbCaTool\\";
            ztbCommonProxy.ZtbToolExeName = "EpZtbCaTool.exe";
        }

        /// <summary>
        /// The helper's result is returned unparsed. Both failure paths throw
        /// AlvorioCaDotNetException, with only the message passed on.
        /// </summary>
        public string CAInit(int Bid_CAType)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add("Bid_CAType", Bid_CAType + "");
            InteraInfo interaInfo = new InteraInfo();
            interaInfo.TaskName = "CAInit";
            interaInfo.ParamData = JSONHelper.JsonSerializer(data);

            CaCerInfo caCerInfo = new CaCerInfo();
            string result = "";
            try
            {
                // The runner counts the timeout in 100 ms polling ticks, so 3000 gives the helper
                // about 300 seconds.
                result = ztbCommonProxy.ExecuteZtbTool(interaInfo, 3000);
                if (result.StartsWith("调用服务出现异常，请联系系统管理员！"))
                {
                    caCerInfo.ErrorInfo = result;
                    throw new AlvorioCaDotNetException(caCerInfo.ErrorInfo);
                }
            }
            catch (Exception e)
            {
                // This catch also receives the exception thrown just above, so an error reply is
                // logged and rethrown with its message intact. ErrorInfo on the local object is
                // never returned.
                caCerInfo.ErrorInfo = "调用服务出现异常，请联系系统管理员！" + e.ToString();
                Golobal.Log.Error("调用服务出现异常，请联系系统管理员！", e);
                throw new AlvorioCaDotNetException(e.Message);
            }
            return result;
        }

        /// <summary>
        /// 检验证书有效性 -2 没有锁 -3 PIN码错误 -4 证书过期 -5 证书未生效 -6 证书ID不对应
        /// </summary>
        /// <returns></returns>
        public string CheckZBRCer(string strZBRCerPath)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add("ZBRCerPath", strZBRCerPath + "");
            InteraInfo interaInfo = new InteraInfo();
            interaInfo.TaskName = "CheckZBRCer";
            interaInfo.ParamData = JSONHelper.JsonSerializer(data);
            // The reply is returned as is, without checking for the error prefix. Callers must
            // tell the status codes listed in the summary apart from an error-prefixed string
            // themselves.
            return ztbCommonProxy.ExecuteZtbTool(interaInfo, 3000);
        }

        public CaCerInfo RecordData(bool IsEpReadFile = false)
        {

            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add("IsEpReadFile", IsEpReadFile.ToString());
            InteraInfo interaInfo = new InteraInfo();
            interaInfo.TaskName = "RecordData";
            interaInfo.ParamData = JSONHelper.JsonSerializer(data);

            CaCerInfo caCerInfo = new CaCerInfo();
            string result = "";
            try
            {
                result = ztbCommonProxy.ExecuteZtbTool(interaInfo, 3000);
                if (result.StartsWith("调用服务出现异常，请联系系统管理员！"))
                {
                    caCerInfo.ErrorInfo = result;
                    throw new Exception(caCerInfo.ErrorInfo);
                }
            }
            catch (Exception e)
            {
                // Unlike the other methods, this throws a plain Exception whose message is the
                // error prefix plus the full exception text. For an error reply that text itself
                // starts with the prefix, so the prefix appears twice.
                caCerInfo.ErrorInfo = "调用服务出现异常，请联系系统管理员！" + e.ToString();
                Golobal.Log.Error("调用服务出现异常，请联系系统管理员！", e);
                throw new Exception(caCerInfo.ErrorInfo);
            }

            // An empty successful reply leaves MachineKey unset rather than failing.
            if (!string.IsNullOrEmpty(result))
            {
                caCerInfo.MachineKey = result;
            }

            return caCerInfo;
        }

        public CaCerInfo GetCertInfo(int Bid_CAType, string Bid_KeyType, string NeedTypeNames, Dictionary<string, string> map = null)
        {
            // A supplied map is changed in place. It must not already hold Bid_CAType, Bid_KeyType
            // or NeedTypeNames, because Dictionary.Add throws on duplicate keys.
            if (map == null) map = new Dictionary<string, string>();
            map.Add("Bid_CAType", Bid_CAType + "");
            map.Add("Bid_KeyType", Bid_KeyType);
            map.Add("NeedTypeNames", NeedTypeNames);

            InteraInfo interaInfo = new InteraInfo();
            interaInfo.TaskName = "GetCertInfo";
            interaInfo.ParamData = JSONHelper.JsonSerializer(map);

            CaCerInfo caCerInfo = new CaCerInfo();
            string result = "";
            try
            {
                result = ztbCommonProxy.ExecuteZtbTool(interaInfo, 3000);
                if (result.StartsWith("调用服务出现异常，请联系系统管理员！"))
                {
                    caCerInfo.ErrorInfo = result;
                    throw new AlvorioCaDotNetException(caCerInfo.ErrorInfo);
                }
            }
            catch (Exception e)
            {
                caCerInfo.ErrorInfo = "调用服务出现异常，请联系系统管理员！" + e.ToString();
                Golobal.Log.Error("调用服务出现异常，请联系系统管理员！", e);
                throw new AlvorioCaDotNetException(e.Message);
            }

            if (!string.IsNullOrEmpty(result))
            {

                // Reply values are matched to requested names by position, with both split on ★.
                // Asking for "GetCertSN★SignData" with reply "123★abc" sets CertSN to 123 and
                // SignData to abc. The reply must have at least as many parts as were requested,
                // or values[i] throws. Extra parts and unknown names are skipped.
                string[] types = NeedTypeNames.Split('★');
                string[] values = result.Split('★');

                for (int i = 0; i < types.Length; i++)
                {
                    switch (types[i])
                    {
                        case "GetCertSN":
                            caCerInfo.CertSN = values[i];
                            break;
                        case "GetCertUnitName":
                            caCerInfo.CertUnitName = values[i];
                            break;
                        case "GetCertConext":
                            caCerInfo.CertConext = values[i];
                            break;
                        case "ReadSerialNo":
                            caCerInfo.SerialNo = values[i];
                            break;
                        case "GetCertEncrypt":
                            caCerInfo.CertEncrypt = values[i];
                            break;
                        case "GetDecryptSK":
                            caCerInfo.CertEncrypt = values[i];
                            break;
                        case "SignData":
                            caCerInfo.SignData = values[i];
                            break;
                        default:
                            break;
                    }
                }
            }

            return caCerInfo;
        }

    }
}
