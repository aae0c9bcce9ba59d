/*
 * Performs password login. DoPwdLogin first checks the network, then calls
 * ProLoginHelper.PwdLogin, which fills the user object. It then writes the login fields to the INI
 * file at path according to the remember-password flag. Finally it copies the user into the
 * AuthenticationItem singleton and AdvanceTBGlobalInfo.gUser. A network failure, rejected
 * credentials or any exception returns false with a message in ErrorInfo.
 */
using RenmeTra.Bizlogic;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.Core.Enums;
using RenmeTra.Bizlogic.Core.Models;
using RenmeTra.Bizlogic.global;
using RenmeTra.Login.Service.Contracts;
using RenmeTra.Login.Service.Helper;
using System;

namespace RenmeTra.Login.Service.Login
{
    /// <summary>
    /// 密码登录
    /// </summary>
    public class PSWLogin : IPSWLoginService
    {
        /// <summary>
        /// Used here only to serialise the user through D_UserInfo when the password is remembered.
        /// </summary>
        private readonly ILoginManage _loginManage;
        /// <summary>
        /// Encrypts the user guid before it is written to the INI file.
        /// </summary>
        private Alvorio.QB.QingBiaoCommon.AES aes = new Alvorio.QB.QingBiaoCommon.AES();

        public PSWLogin(ILoginManage loginManage)
        {
            _loginManage = loginManage;
        }

        /// <summary>
        /// ErrorInfo is set only on a false return. u is filled by PwdLogin and then written back
        /// to the INI file and the global state.
        /// </summary>
        public bool DoPwdLogin(string UserName, string Password, bool PSWLoginIsCheckedProperty, string SoftwareAreaCode, string path, ref string ErrorInfo, ref TBTool_User u)
        {
            // The network check runs before any request. The log line calls NetWorkStatus a second
            // time to record the status.
            if (!SystemHelper.NetWorkStatus())
            {
                Golobal.Log.Error("网络异常：" + SystemHelper.NetWorkStatus());
                ErrorInfo = "请检查网络是否通畅！";
                return false;
            }

            try
            {
                string data = "";

                if (!ProLoginHelper.PwdLogin(UserName, Password, SoftwareAreaCode, ref data, ref u))
                {
                    ErrorInfo = "登录失败，账号或密码错误！";
                    return false;
                }
                // Set to "1" on every successful password login, before anything is persisted.
                u.CAOrUserLog = "1";
                // When the password is remembered, the password, user name and serialised user
                // info are stored. Otherwise those entries are overwritten with empty strings and
                // Jzmm is set to "false". Both branches store the phone under "IP", the avatar URL
                // and the encrypted guid.
                if (PSWLoginIsCheckedProperty)
                {
                    RWIniHelper.WriteValue("Login", "IP", u.Phone, path);
                    RWIniHelper.WriteValue("Login", "Passwd", u.Password, path);
                    RWIniHelper.WriteValue("Login", "UserName", u.UserName, path);
                    RWIniHelper.WriteValue("Login", "HeadPicUrl", u.HeadPicUrl, path);
                    RWIniHelper.WriteValue("Login", "UserGuid", aes.AESEncrypt(u.UserGuid), path);
                    RWIniHelper.WriteValue("Login", "Jzmm", "true", path);
                    //保存登录时绑定的用户信息
                    RWIniHelper.WriteValue("Login2", "UserInfo", _loginManage.D_UserInfo(u), path);
                }
                else
                {
                    RWIniHelper.WriteValue("Login", "IP", u.Phone, path);
                    RWIniHelper.WriteValue("Login", "Passwd", "", path);
                    RWIniHelper.WriteValue("Login", "UserName", "", path);
                    RWIniHelper.WriteValue("Login", "Jzmm", "false", path);
                    RWIniHelper.WriteValue("Login", "HeadPicUrl", u.HeadPicUrl, path);
                    RWIniHelper.WriteValue("Login", "UserGuid", aes.AESEncrypt(u.UserGuid), path);
                    RWIniHelper.WriteValue("Login2", "UserInfo", "", path);
                }

                //登录成功记录登录信息
                AuthenticationItem.Instance.UserGuid = u.UserGuid;
                AuthenticationItem.Instance.UserName = u.UserName;
                AuthenticationItem.Instance.Phone = u.Phone;
                AuthenticationItem.Instance.HeadPicUrl = u.HeadPicUrl;
                // These flags are set last. If any earlier step throws, the catch returns false
                // and the global login flags are not set.
                AdvanceTBGlobalInfo.gUser.IsLogin = true;
                AdvanceTBGlobalInfo.gUser.LoginType = "Pwd";
            }
            catch (Exception err)
            {
                // Every exception from the login call or the INI writes ends here, is logged with
                // its message and is reported to the caller as a generic failure.
                Golobal.Log.Error("QingBiaoLogin:" + err.Message.ToString());
                ErrorInfo = "抱歉，登录失败，请稍后再试或者联系客服！";
                return false;
            }
            return true;
        }
    }
}
