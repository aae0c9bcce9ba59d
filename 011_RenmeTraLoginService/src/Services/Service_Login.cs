/*
 * Signs a user in with login ID and password and fills loginEntity with the profile the server
 * returns. Do sends the credentials from _arguments, together with client details read from
 * AdvanceTBGlobalInfo.gUser (IP, area, OS and software versions, login type, MAC), to
 * "tool/userlogin" through the inherited GetUserArea. A reply with a non-empty UserGuid counts as
 * success, and optional fields fall back to defaults. Exceptions are logged and mapped to a user
 * message in loginEntity.ErrorMsg.
 */
using RenmeTra.Bizlogic;
using RenmeTra.Bizlogic.Core.Entities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenmeTra.Login.Service.Services
{
    public class Service_Login : Service_Base
    {
        public LoginEntity loginEntity { get; private set; }

        public Service_Login(Dictionary<string, object> arguments)
            : base(arguments)
        {
            // Created up front so callers can read loginEntity even when Do fails.
            loginEntity = new LoginEntity();
        }

        protected override bool Do()
        {
            base.Do();
            try
            {
                // DllVersion is always sent empty; gUser must already hold the client details,
                // because its fields are read here.
                Dictionary<string, string> paras = new Dictionary<string, string>
                {
                    {"LoginID",Convert.ToString(_arguments["LoginID"])},
                    {"Password",Convert.ToString(_arguments["Password"])},
                    {"IP",AdvanceTBGlobalInfo.gUser.IP },
                    {"IPAreaName",AdvanceTBGlobalInfo.gUser.IPAreaName },
                    {"OSVersion",AdvanceTBGlobalInfo.gUser.OSVersion },
                    {"SoftwareVersion",AdvanceTBGlobalInfo.gUser.SoftwareVersion },
                    {"DllVersion","" },
                    {"LoginType",AdvanceTBGlobalInfo.gUser.LoginType },
                    {"MAC",AdvanceTBGlobalInfo.gUser.Mac }
                };

                Dictionary<string, object> obj = GetUserArea("tool", "userlogin", paras);

                if (obj.Count > 0)
                {
                    // A missing UserGuid key throws into the catch; an empty one falls through to
                    // return false with no ErrorMsg set.
                    if (!string.IsNullOrEmpty(obj["UserGuid"].ToString()))
                    {
                        loginEntity.UserGuid = obj["UserGuid"].ToString();
                        loginEntity.CompanyName = obj.ContainsKey("DanWeiName") && !string.IsNullOrEmpty(obj["DanWeiName"].ToString())
                            ? obj["DanWeiName"].ToString()
                            : "";
                        // UserName falls back to the LoginID that was typed in when the reply has
                        // none; company name, phone and avatar URL fall back to empty strings.
                        loginEntity.UserName = obj.ContainsKey("UserName") ? obj["UserName"].ToString() : Convert.ToString(_arguments["LoginID"]);
                        loginEntity.UserPhone = obj.ContainsKey("Phone") ? obj["Phone"].ToString() : "";
                        loginEntity.HeadPicUrl = !obj.ContainsKey("HeadPicUrl") ? "": obj["HeadPicUrl"].ToString();
                        loginEntity.IfLoginSuccess = true;
                        return true;
                    }
                }
                else
                {
                    // The empty reply is reported as wrong credentials only when no earlier
                    // failure is recorded.
                    if (string.IsNullOrEmpty(_exceptionInfo))
                    {
                        loginEntity.IfLoginSuccess = false;
                        loginEntity.ErrorMsg = "用户名或密码不正确";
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
                Golobal.Log.Error("登录出错:" + ex.Message + Environment.NewLine + ex.StackTrace);
                loginEntity.IfLoginSuccess = false;
                // Messages carrying either service error prefix are shown with the prefix
                // stripped, so "投标服务业务出错：X" becomes "X"; any other exception gets a generic
                // try-later message.
                if (ex.Message.Contains("投标服务程序部分出错：") || ex.Message.Contains("投标服务业务出错："))
                {
                    loginEntity.ErrorMsg = ex.Message.Replace("投标服务程序部分出错：", "").Replace("投标服务业务出错：", "");
                }
                else {
                    loginEntity.ErrorMsg = "暂无法登录，请稍后再试……";
                }
                return false;
            }
            return false;
        }
    }
}
