/*
 * Handles login by SMS code. GetSms checks the phone number and sends a code through one of two
 * ProLoginHelper senders, picked by the session's template id. DoSmsLogin checks the number and
 * the network, signs in through ProLoginHelper.SmsLogin, and writes the remembered-login values to
 * the INI file at path. It then marks the user as logged in, in AuthenticationItem and
 * AdvanceTBGlobalInfo. Both methods report failure as false with the message in the ErrorInfo ref
 * string.
 */
using RenmeTra.Bizlogic;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.Core.Models;
using RenmeTra.Bizlogic.@global;
using RenmeTra.Bizlogic.Helper;
using RenmeTra.Login.Service.Contracts;
using RenmeTra.Login.Service.Helper;
using RenmeTra.Skin;
using Alvorio.QB.QingBiaoCommon;
using AlvorioWinLib.Common;
using System;
using System.Security.Policy;
using System.Text.RegularExpressions;

namespace RenmeTra.Login.Service.Login
{
    public class MobileLogin : IMobileLoginService
    {

        readonly ILoginManage _loginManage ;
        /// <summary>
        /// Used only to encrypt UserGuid before it is written to the INI file.
        /// </summary>
        AES aes = new AES();
        public MobileLogin(ILoginManage loginManage)
        {
            _loginManage = loginManage;
        }
        public bool GetSms(string TextPhone,ref string ErrorInfo)
        {
            string ErrorInfoText = "";
            //判断手机号合格
            if (!CheckPhone(TextPhone, ref ErrorInfoText))
            {
                // An empty number fails without a message, because CheckPhone sets none for it, so
                // ErrorInfo keeps whatever the caller passed in.
                if (ErrorInfoText != "")
                {
                    ErrorInfo = "验证码发送失败：" + ErrorInfoText;
                }
                return false;
            }
            var strMsg = "";
            string SMTemplateid = "";
            if (!string.IsNullOrEmpty(AuthenticationItem.Instance.SMTemplateid))
            {
                SMTemplateid = AuthenticationItem.Instance.SMTemplateid;
            }
            // Only an exact "MW" selects the sendsmsCode_MW sender; any other id, including empty,
            // uses SendSmsverifiCode with the "novalidation" argument.
            if (SMTemplateid == "MW")
            {
                //发送短信验证码
                if (!ProLoginHelper.sendsmsCode_MW(TextPhone, ref strMsg))
                {
                    ErrorInfo = "验证码发送失败：" + strMsg;
                    return false;
                }
            }
            else
            {
                if (!ProLoginHelper.SendSmsverifiCode(TextPhone, "novalidation", ref strMsg, SMTemplateid))
                {
                    ErrorInfo = "验证码发送失败：" + strMsg;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 检测手机号码
        /// </summary>
        /// <returns></returns>
        bool CheckPhone(string Phone, ref string ErrorInfo)
        {
            // A null number is not equal to "", so it reaches Regex.IsMatch, which throws
            // ArgumentNullException.
            if (Phone == "")
            {
                return false;
            }
            //如果手机号不合格，则提示手机号不合格
            Regex r = new Regex(@"^1\d{10}$");
            if (!r.IsMatch(Phone))
            {
                ErrorInfo = "请输入正确格式的手机号码";
                return false;
            }
            return true;
        }

        public bool DoSmsLogin(string PhoneText, string VcodeText, bool IsPhoneCheckedProperty, string SoftwareAreaCode, string path, ref string ErrorInfo,ref TBTool_User u)
        {
            string ErrorInfoText = "";
            //判断手机号合格
            if (!CheckPhone(PhoneText, ref ErrorInfoText))
            {
                if (ErrorInfoText != "")
                {
                    ErrorInfo = ErrorInfoText;
                }
                return false;
            }
            //首先检测网络
            if (!SystemHelper.NetWorkStatus())
            {
                Golobal.Log.Error("网络异常：" + SystemHelper.NetWorkStatus());
                ErrorInfo = "请检查网络是否通畅！";
                return false;
            }
            try
            {
                var strMsg = "";

                if (!ProLoginHelper.SmsLogin(PhoneText, VcodeText, SoftwareAreaCode, ref strMsg, ref u))
                {
                    ErrorInfo = strMsg;
                    return false;
                }
                u.CAOrUserLog = "1";
                // With remember-me checked, the phone, password, name, picture, encrypted guid and
                // the serialized user are all stored. Otherwise the password, name and user info
                // are blanked, but the typed phone and encrypted guid are still kept.
                if (IsPhoneCheckedProperty)
                {
                    RWIniHelper.WriteValue("Login", "IP", u.Phone, path);
                    RWIniHelper.WriteValue("Login", "Passwd", u.Password, path);
                    RWIniHelper.WriteValue("Login", "UserName", u.UserName, path);
                    RWIniHelper.WriteValue("Login", "HeadPicUrl", u.HeadPicUrl, path);
                    RWIniHelper.WriteValue("Login", "UserGuid", aes.AESEncrypt(u.UserGuid, false), path);
                    RWIniHelper.WriteValue("Login", "Jzmm", "true", path);
                    // The typed number replaces u.Phone after IP was written from the server's
                    // value, so the serialized UserInfo and the session both carry the typed
                    // number.
                    u.Phone = PhoneText;
                    RWIniHelper.WriteValue("Login2", "UserInfo", _loginManage.D_UserInfo(u), path);
                }
                else
                {
                    RWIniHelper.WriteValue("Login", "IP", PhoneText, path);
                    RWIniHelper.WriteValue("Login", "Passwd", "", path);
                    RWIniHelper.WriteValue("Login", "UserName", "", path);
                    RWIniHelper.WriteValue("Login", "HeadPicUrl", u.HeadPicUrl, path);
                    RWIniHelper.WriteValue("Login", "Jzmm", "false", path);
                    RWIniHelper.WriteValue("Login", "UserGuid", aes.AESEncrypt(u.UserGuid, false), path);
                    RWIniHelper.WriteValue("Login2", "UserInfo", "", path);
                }
                // The session is updated only after every INI write succeeds; a failed write jumps
                // to the catch, so the user is never marked as logged in.
                AuthenticationItem.Instance.UserGuid = u.UserGuid;
                AuthenticationItem.Instance.UserName = u.UserName;
                AuthenticationItem.Instance.Phone = u.Phone;
                AuthenticationItem.Instance.HeadPicUrl = u.HeadPicUrl;
                AdvanceTBGlobalInfo.gUser.IsLogin = true;
                AdvanceTBGlobalInfo.gUser.LoginType = "Sms";
                return true;
            }
            catch (Exception e)
            {
                Golobal.Log.Error("QingBiaoLogin:" + e.Message.ToString());
                ErrorInfo = "抱歉，登录失败，请稍后再试或者联系客服！";
                return false;
            }

        }
    }
}
