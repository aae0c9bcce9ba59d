/*
 * Wraps the login-side server calls and request signing. Login and GetAuthlic each pack their
 * arguments into a name/value dictionary, pass it to a service object, block on its task and turn
 * the outcome into a result that carries any failure text. GetSign, convertTreeMap2String,
 * AsciiDictionary, SM3Hash and byteToHexString form one chain: parameters are sorted by ordinal
 * key order, joined as key=value pairs, suffixed with the secret, hashed with SM3 and written out
 * as lowercase hex. Post is a separate static helper that unwraps the status/custom JSON envelope
 * returned by HttpUtil4Api.DoPost.
 */
using AlvorioCaDotNet;
using RenmeTra.Bizlogic.@global;
using static RenmeTra.Bizlogic.Golobal;
using RenmeTra.Login.Service.Contracts;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Alvorio.Ztb.ApiClient.Utils;
using AlvorioWinLib.Common.GMCryptoUti;

namespace RenmeTra.Login.Service.Services
{
    public class BridgeInvokeHel
    {
        private string pubk = "04E70F7D39D110811EA8BBD2BBE3D348CBCAEF99B7E25EB35DCE9713FA7A67425A84F15B3294588AE239C8A197180095A622D56E22BEBE826FDEA2401CE3F30C63";
		private string prik = "PRIVATE_KEY_PLACEHOLDER";
        public BridgeInvokeHel()
        { }

        /// <summary>
        /// Blocks the calling thread on the login task through .Result, so the caller waits as long
        /// as the request does. On success it returns the service's own entity with the flag set
        /// and the error text cleared; on failure it returns a fresh entity carrying only the flag
        /// and the service's error message.
        /// </summary>
        public Bizlogic.Core.Entities.LoginEntity Login(string loginID, string Pwd, string IP, string IPAreaName, string OSVersion, string SoftWareVersion,string MAC,string loginType)
        {
            Bizlogic.Core.Entities.LoginEntity lEntity = new Bizlogic.Core.Entities.LoginEntity();

            Dictionary<string, object> dicParam = new Dictionary<string, object>();
            dicParam.Add("LoginID", loginID);
            dicParam.Add("Password", Pwd);
            dicParam.Add("IP", IP);
            dicParam.Add("IPAreaName", IPAreaName);
            dicParam.Add("OSVersion", OSVersion);
            dicParam.Add("SoftwareVersion", SoftWareVersion);
            // DllVersion is not a parameter of this method and is always sent as an empty string.
            dicParam.Add("DllVersion", "");
            dicParam.Add("LoginType", loginType);
            dicParam.Add("MAC", MAC);
             
            Service_Login loginService = new Service_Login(dicParam);
            bool sucess = loginService.GetTask().Result;
            if (sucess)
            {
                lEntity = loginService.loginEntity;
                lEntity.IfLoginSuccess = true;
                lEntity.ErrorMsg = "";
            }
            else
            {
                lEntity.IfLoginSuccess = false;
                lEntity.ErrorMsg = loginService.loginEntity.ErrorMsg;
            }
            return lEntity;
        }

        /// <summary>
        /// Returns the license text on success. On failure it returns the service's exception text
        /// prefixed with "errinfo:", so callers have to test for that prefix rather than expect
        /// null or an exception.
        /// </summary>
        public string GetAuthlic(string token, string phone, string productcode, string userguid,string machinecode)
        {
            string license = "";
            Dictionary<string, object> dicParam = new Dictionary<string, object>();
            dicParam.Add("token", token);
            dicParam.Add("phone", phone);
            dicParam.Add("productcode", productcode);
            dicParam.Add("userguid", userguid);
            dicParam.Add("machinecode", machinecode);

            Service_GetAuthlic loginService = new Service_GetAuthlic(dicParam);
            bool sucess = loginService.GetTask().Result;
            if (sucess)
            {
                license = loginService.lic;
            }
            else
            {
                license = "errinfo:"+loginService.ExceptionInfo;
            }
            return license;
        }

        /**
         * 生成签名
         */
        public string GetSign(Dictionary<string, string> paramsMap, string AppSecret)
        {
            //构造sign的基础串
            string linkString = convertTreeMap2String(paramsMap, "&");
            // The secret is appended after sorting, so it always comes last whatever its name
            // would sort to: {b=2, a=1} with secret s gives a=1&b=2&appsecret=s. An empty map
            // gives &appsecret=s, with a leading separator.
            linkString += "&appsecret=" + AppSecret;
            //利用工具类对字符串进行hash
            byte[] sign = SM3Hash(Encoding.UTF8.GetBytes(linkString));
            //返回sign的Hex形式
            StringBuilder signStr = new StringBuilder();
            // SM3 yields a 32-byte digest, so the signature is 64 lowercase hex characters.
            foreach (byte iB in sign)
            {
                signStr.Append(byteToHexString(iB));
            }
            return signStr.ToString();
        }

        public static string byteToHexString(Byte ib)
        {
            char[] Digit = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'a', 'b', 'c', 'd', 'e', 'f' };
            char[] ob = new char[2];
            // The high nibble picks the first character and the low nibble the second: 0xAB gives
            // "ab" and 0x05 gives "05", so every byte yields exactly two characters.
            ob[0] = Digit[(ib >> 4) & 0X0F];
            ob[1] = Digit[ib & 0X0F];
            String s = new String(ob);
            return s;
        }
        public static string convertTreeMap2String(Dictionary<string, string> treemap, string linkStr)
        {
           
            string s = "";

            // Enumerates the dictionary rebuilt by AsciiDictionary and relies on its enumeration
            // following the sorted order in which the keys were added.
            foreach (var keyValue in AsciiDictionary(treemap))
            {
                string key = keyValue.Key;
                string value = keyValue.Value;
                // The separator goes only between pairs, because every appended pair contains '='
                // and so s is never empty after the first one. An empty map returns "". Keys and
                // values are inserted verbatim, with no escaping of & or =.
                if (s != "")
                { //如果不是空字符串，之间用&链接
                    s = s + linkStr + key + "=" + value;
                }
                else
                {
                    s = s + key + "=" + value;
                }
            }
            return s;
        }
        public static byte[] SM3Hash(byte[] srcData)
        {
            SM3Digest digest = new SM3Digest();
            // Hashes the whole buffer in one update and then finalises into an array sized by the
            // digest. A null srcData throws at .Length.
            digest.BlockUpdate(srcData, 0, srcData.Length);
            byte[] hash = new byte[digest.GetDigestSize()];
            digest.DoFinal(hash, 0);
            return hash;
        }

        public static Dictionary<string, string> AsciiDictionary(Dictionary<string, string> sArray)
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            string[] arr = sArray.Keys.ToArray();
            // 对数组进行排序 根据ASCII
            Array.Sort(arr, String.CompareOrdinal);
            foreach (string key in arr)
            {
                // Every key comes from the source dictionary, so the lookup cannot miss and Add
                // never sees a duplicate.
                string val = sArray[key];
                map.Add(key, val);
            }
            return map;
        }


      


        /// <summary>
        /// Returns null whenever no data is produced. msg stays empty on success and also on
        /// non-timeout exceptions, which are only logged; timeouts set a network message.
        /// </summary>
        public static T Post<T>(string methodName, string serviceName, string jsonDataKey, object @params, out string msg) where T : class
        {
            T result = null;
            msg= string.Empty;
            try
            {
                var responseData = HttpUtil4Api.DoPost(methodName, @params, serviceName, "");

                if (!string.IsNullOrEmpty(responseData))
                {
                    JObject jsonResult = JObject.Parse(responseData);
                    // A status code of "1" marks success. A missing status object becomes an empty
                    // string through ?. and Convert.ToString and is treated as a failure.
                    if (Convert.ToString(jsonResult["status"]?["code"]) == "1")
                    {
                        string custom = Convert.ToString(jsonResult["custom"]);
                        if (!string.IsNullOrEmpty(custom))
                        {
                            // An empty jsonDataKey returns the whole custom payload; otherwise
                            // only that member is returned, so key "list" picks custom.list.
                            var jsonData = string.IsNullOrEmpty(jsonDataKey) ? custom : Convert.ToString(jsonResult["custom"][jsonDataKey]);
                            // For T = string the raw JSON text is returned without deserialising.
                            if (typeof(T) == typeof(string))
                            {
                                result = jsonData as T;
                            }
                            else
                            {
                                result = JsonConvert.DeserializeObject<T>(jsonData);
                            }
                        }
                    }
                    else
                    {
                        var error = Convert.ToString(jsonResult["status"]?["text"]);
                        // Prefers status.text and falls back to a top-level error field when that
                        // is empty.
                        error = string.IsNullOrEmpty(error) ? Convert.ToString(jsonResult["error"]) : error;
                        msg = "请求失败，" + error;
                    }
                }
                else
                {
                    msg = "请求失败，接口返回内容为空，请查看相关日志";
                }
                // msg is non-empty only on a failure path, so only failures are logged.
                if (!string.IsNullOrEmpty(msg))
                {
                    Log.Info(msg);
                }
                return result;
            }
            catch (TimeoutException ex)
            {
                var error = methodName + "-" + ex.Message;
                Log.Info("底座超时异常:" + error);
                msg = "请求失败，请检查网络或稍后重试";
                return result;
            }
            catch (Exception ex)
            {
                var error = methodName + "-" + ex.Message;
                Log.Info("底座接口异常:" + error);
                return result;
            }
        }
    }
}
