/*
 * Requests an authorization license string for a user, product and machine. Do copies token,
 * phone, productcode, userguid and machinecode from _arguments into the request and posts it
 * through the inherited GetUserArea to "authlic/getauthlic". On success it exposes the result
 * through lic; on failure it leaves a reason in _exceptionInfo.
 */
using RenmeTra.Bizlogic;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Core.Entities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;


namespace RenmeTra.Login.Service.Services
{
    //--授权码信息
    public class Service_GetAuthlic : Service_Base
    {
        /// <summary>
        /// Set only when the reply has a non-empty "lic"; stays null otherwise.
        /// </summary>
        public string lic { get; private set; }

        public Service_GetAuthlic(Dictionary<string, object> arguments)
           : base(arguments)
        {

        }
        protected override bool Do()
        {
            base.Do();
            try
            {
                // Each of the five keys must exist in _arguments with a non-null value; otherwise
                // the lookup or ToString throws and the catch reports "返回数据为空".
                Dictionary<string, string> paras = new Dictionary<string, string>
                {
                    { "token",_arguments["token"].ToString()},
                    { "phone",_arguments["phone"].ToString()},
                    { "productcode",_arguments["productcode"].ToString()},
                    { "userguid",_arguments["userguid"].ToString() },
                    { "machinecode",_arguments["machinecode"].ToString() }
                };

                Dictionary<string, object> obj = GetUserArea("authlic", "getauthlic", paras);
                if (obj.Count > 0)
                {
                    // Code "0" carries its reason in "text". Otherwise "lic" must be present,
                    // since a missing key throws into the catch. An empty lic falls through to the
                    // final false without touching _exceptionInfo.
                    if (obj.ContainsKey("code") && obj["code"].ToString() == "0")
                    {
                        _exceptionInfo = Convert.ToString(obj["text"]);
                        return false;
                    }
                    else if (!string.IsNullOrEmpty(obj["lic"].ToString()))
                    {
                        lic = obj["lic"].ToString();
                        return true;
                    }
                }
                else
                {
                    // An existing _exceptionInfo is kept rather than overwritten.
                    if (string.IsNullOrEmpty(_exceptionInfo))
                    {
                        _exceptionInfo = "返回数据为空";
                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Golobal.Log.Error("Service_GetAuthlic:" + ex.Message + System.Environment.NewLine + ex.StackTrace);
                _exceptionInfo = "返回数据为空";
                return false;
            }
            return false;
        }
    }
}
