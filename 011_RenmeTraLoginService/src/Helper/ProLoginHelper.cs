/*
 * Runs the login-server calls for certificate, SMS and password login, registration, user-detail
 * refresh, SMS codes, logout and session checks, and copies each successful result onto the shared
 * static user AdvanceTBGlobalInfo.gUser. Most public methods build a dictionary keyed by
 * interfaceName and methodName, give it to Service_LoginPro, block on GetTask().Result, and read
 * loginEntity for either the data or the error text. The login paths go through Login, then copy
 * the response fields onto gUser, then call GetInitDanwei to choose the current enterprise from
 * the user's list and the uiset.ini file beside the executable. Some paths then call InitUnityVip
 * to override the VIP state. Every method writes the same static gUser, so whichever successful
 * call finishes last decides the session state.
 */
using AlvorioWinLib.Common.Entity;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.Core.Enums;
using RenmeTra.Bizlogic.@global;
using static RenmeTra.Bizlogic.Golobal;
using RenmeTra.Bizlogic.Helper;
using RenmeTra.Login.Service.Services;
using System;
using System.Collections.Generic;
using System.IO;

namespace RenmeTra.Login.Service.Helper
{
    /// <summary>
    /// Static helpers with no fields of their own; the state they touch is
    /// AdvanceTBGlobalInfo.gUser, the BasicDB.Instance flags and uiset.ini.
    /// </summary>
    public class ProLoginHelper
    {
        /// <summary>
        /// 通过CA数字证书和证书绑定台账关系登录
        /// </summary>
        /// <param name="CertDogNum"></param>
        /// <param name="CertDanweiName"></param>
        /// <param name="SoftwareDQ"></param>
        /// <param name="ErrorMsg"></param>
        /// <returns></returns>
        public static bool CALogin(string CertDogNum, string CertDanweiName, string SoftwareDQ, ref string ErrorMsg)
        {
            // An exception from Login or from the follow-up steps is logged and turned into false,
            // and ErrorMsg keeps whatever the caller passed in. A false result with an unchanged
            // ErrorMsg therefore means an exception, not a refusal from the server.
            try
            {
                // modetype 11 with an empty phone, password and SMS code selects certificate
                // login, so only the certificate number, the certificate unit name and the region
                // code carry values.
                LoginEntity gitem = Login("userlogin", "11", "", "", "", CertDogNum, CertDanweiName, SoftwareDQ);
                if (gitem.IfLoginSuccess)
                {
                    // The fields are written onto the existing gUser, so any field not listed
                    // here, such as AllEnterprise, keeps the value it had before this login.
                    AdvanceTBGlobalInfo.gUser.HeadPicUrl = gitem.HeadPicUrl;
                    AdvanceTBGlobalInfo.gUser.UserGuid = gitem.UserGuid;
                    // UserName and CompanyName both take the certificate unit name here, while the
                    // SMS and password paths take UserName and CompanyName from the response.
                    AdvanceTBGlobalInfo.gUser.UserName = gitem.CertDanweiName;
                    AdvanceTBGlobalInfo.gUser.Phone = gitem.UserPhone;
                    AdvanceTBGlobalInfo.gUser.CompanyName = gitem.CertDanweiName;
                    AdvanceTBGlobalInfo.gUser.DanWeiGuid = gitem.DanWeiGuid;
                    AdvanceTBGlobalInfo.gUser.CertDanweiName = gitem.CertDanweiName;
                    AdvanceTBGlobalInfo.gUser.CertDogNum = gitem.CertDogNum;
                    AdvanceTBGlobalInfo.gUser.IsVip = gitem.isVip;
                    AdvanceTBGlobalInfo.gUser.ExpireDate = gitem.ExpireDate;
                    AdvanceTBGlobalInfo.gUser.IsLogin = true;

                    // GetInitDanwei has to run after gUser is filled because it reads
                    // gUser.nowEnterprise and AllEnterprise. InitUnityVip runs last, so its VIP
                    // answer replaces the isVip and ExpireDate values copied just above.
                    GetInitDanwei();
                    InitUnityVip(SoftwareDQ);

                    return true;
                }
                else
                {
                    // Both flags are cleared, so a refused certificate login leaves gUser marked
                    // as neither logged in nor VIP.
                    AdvanceTBGlobalInfo.gUser.IsLogin = false;
                    AdvanceTBGlobalInfo.gUser.IsVip = false;
                    ErrorMsg = gitem.ErrorMsg;
                    return false;
                }

            }
            catch (Exception ex)
            {
                Log.Error("登录失败：" + ex.Message + Environment.NewLine + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 手机短信登录（包含已注册的依旧走登录接口）
        /// </summary>
        /// <param name="Phone"></param>
        /// <param name="Sms"></param>
        /// <param name="SoftwareDQ"></param>
        /// <param name="ErrorMsg"></param>
        /// <param name="u"></param>
        /// <returns></returns>
        public static bool SmsLogin(string Phone, string Sms, string SoftwareDQ, ref string ErrorMsg, ref TBTool_User u)
        {
            try
            {
                // Receives the error text from CheckIsRegistered, which keeps the caller's
                // ErrorMsg untouched by the registration check.
                string ProLogin = "";
                #region 先注册
                // CheckIsRegistered returns false when the account is absent, when the server call
                // fails and when it throws. Any of these cases sends the number through
                // registration first.
                if (!CheckIsRegistered(Phone, "", ref ProLogin))
                {
                    try
                    {
                        // Registration uses modetype 3 and the same Sms value that the login step
                        // below sends again.
                        LoginEntity gitem = Login("userregister", "3", Phone, "", Sms, "", "", SoftwareDQ);
                        if (gitem.IfLoginSuccess)
                        {
                            u = AdvanceTBGlobalInfo.gUser;
                            AdvanceTBGlobalInfo.gUser = u;
                        }
                        else
                        {
                            // A failed registration stops here with the server message prefixed,
                            // and the login step is never tried.
                            AdvanceTBGlobalInfo.gUser.IsLogin = false;
                            ErrorMsg = "注册失败：" + gitem.ErrorMsg;
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error("注册失败：" + ex.Message + Environment.NewLine + ex.StackTrace);
                        ErrorMsg = "注册失败：" + ex.Message;
                        return false;
                    }
                }
                #endregion

                #region 登录
                // This step runs for both new and existing accounts. The result is copied onto the
                // caller's u, which then replaces gUser.
                LoginEntity gitem1 = Login("userlogin", "3", Phone, "", Sms, "", "", SoftwareDQ);
                if (gitem1.IfLoginSuccess)
                {
                    // If registration was skipped, u is whatever the caller passed by ref. A null
                    // u would throw here, and the catch below turns that into a plain false.
                    u.HeadPicUrl = gitem1.HeadPicUrl;
                    u.UserGuid = gitem1.UserGuid;
                    u.UserName = gitem1.UserName;
                    u.Phone = gitem1.UserPhone;
                    u.CompanyName = gitem1.CompanyName;
                    u.DanWeiGuid = gitem1.DanWeiGuid;
                    u.VipCode = gitem1.VipCode;
                    u.CertDanweiName = gitem1.CertDanweiName;
                    u.CertDogNum = gitem1.CertDogNum;
                    u.IsVip = gitem1.isVip;
                    u.ExpireDate = gitem1.ExpireDate;
                    u.Password = gitem1.Password;
                    u.JctVip = gitem1.JctVip;
                    u.BxtVip = gitem1.BxtVip;
                    u.JctExpireDate = gitem1.JctExpireDate;
                    u.BxtExpireDate = gitem1.BxtExpireDate;
                    u.IsLogin = true;
                    u.AllEnterprise = gitem1.enterprise;
                    u.BQCompanyName = gitem1.BQCompanyName;
                    u.BQCompanyConfirm = gitem1.BQCompanyConfirm;
                    u.UserVipAreaList = gitem1.UserVipAreaList;
                    u.IfAllAreasVIP = gitem1.IfAllAreasVIP;
                    // u becomes the global user before GetInitDanwei, which reads gUser. This path
                    // does not call InitUnityVip, so IsVip and ExpireDate stay as the server
                    // returned them.
                    AdvanceTBGlobalInfo.gUser = u;

                    GetInitDanwei();

                    return true;
                }
                else
                {
                    ErrorMsg = gitem1.ErrorMsg;
                    return false;
                }
                #endregion

            }
            catch (Exception ex)
            {
                Log.Error("登录失败：" + ex.Message + Environment.NewLine + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 账号密码登录
        /// </summary>
        /// <param name="Phone"></param>
        /// <param name="Password"></param>
        /// <param name="SoftwareDQ"></param>
        /// <param name="ErrorMsg"></param>
        /// <param name="u"></param>
        /// <returns></returns>
        public static bool PwdLogin(string Phone, string Password, string SoftwareDQ, ref string ErrorMsg, ref TBTool_User u)
        {
            try
            {
                // modetype 1 selects phone plus password; the SMS code and certificate fields are
                // sent empty.
                LoginEntity gitem = Login("userlogin", "1", Phone, Password, "", "", "", SoftwareDQ);
                if (gitem.IfLoginSuccess)
                {
                    // u is first taken from the global user, so whatever the caller passed in u is
                    // not used.
                    u = AdvanceTBGlobalInfo.gUser;

                    u.HeadPicUrl = gitem.HeadPicUrl;
                    u.UserGuid = gitem.UserGuid;
                    u.UserName = gitem.UserName;
                    u.Phone = gitem.UserPhone;
                    u.CompanyName = gitem.CompanyName;
                    u.DanWeiGuid = gitem.DanWeiGuid;
                    u.CertDanweiName = gitem.CertDanweiName;
                    u.CertDogNum = gitem.CertDogNum;
                    u.IsVip = gitem.isVip;
                    u.VipCode = gitem.VipCode;
                    u.ExpireDate = gitem.ExpireDate;
                    u.Password = gitem.Password;
                    u.JctVip = gitem.JctVip;
                    u.BxtVip = gitem.BxtVip;
                    u.JctExpireDate = gitem.JctExpireDate;
                    u.BxtExpireDate = gitem.BxtExpireDate;
                    u.IsLogin = true;
                    u.AllEnterprise = gitem.enterprise;
                    u.BQCompanyName = gitem.BQCompanyName;
                    u.BQCompanyConfirm = gitem.BQCompanyConfirm;
                    u.UserVipAreaList = gitem.UserVipAreaList;
                    u.IfAllAreasVIP = gitem.IfAllAreasVIP;

                    // After writing u back to gUser, GetInitDanwei and InitUnityVip run in the
                    // same order as in CALogin, for the same reason.
                    AdvanceTBGlobalInfo.gUser = u;

                    GetInitDanwei();
                    InitUnityVip(SoftwareDQ);

                    return true;

                }
                else
                {
                    ErrorMsg = gitem.ErrorMsg;
                    return false;
                }

            }
            catch (Exception ex)
            {
                Log.Error("登录失败：" + ex.Message + Environment.NewLine + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 获取最新的用户信息
        /// </summary>
        /// <param name="UserGuid"></param>
        /// <param name="Phone"></param>
        /// <param name="ErrorMsg"></param>
        /// <returns></returns>
        public static bool GetUserDetail(string UserGuid, string Phone, ref string ErrorMsg)
        {
            try
            {
                // Starts as an empty entity so the failure branch has an object to carry the error
                // text.
                LoginEntity gitem = new LoginEntity();
                // modetype userdetail refreshes a user who is already known, by phone and guid; no
                // credentials are sent.
                var dicParams = new Dictionary<string, object>{
                    {"interfaceName", "usercommon"},
                    {"methodName", "getuserdetail"},
                    {"flag", "获取用户信息"},
                    {"modetype","userdetail"},
                    {"phone", Phone},
                    {"userguid", UserGuid},
                };
                var Service_LoginPro = AssemblyHelper.GetExtType<Service_LoginPro>(new object[] { dicParams });
                // GetTask().Result blocks the calling thread until the request finishes. A fault
                // in the task surfaces here as an exception and is caught below.
                if (Service_LoginPro.GetTask().Result)
                {
                    // The success and failure mapping matches Login's, so the branch below can
                    // test IfLoginSuccess the same way the login paths do.
                    gitem = Service_LoginPro.loginEntity;
                    gitem.IfLoginSuccess = true;
                    gitem.ErrorMsg = "";
                }
                else
                {
                    gitem.IfLoginSuccess = false;
                    gitem.ErrorMsg = Service_LoginPro.loginEntity.ErrorMsg;
                }
                if (gitem.IfLoginSuccess)
                {
                    // Unlike the login paths, neither GetInitDanwei nor InitUnityVip runs here.
                    // The current enterprise choice is left as it was, while IsVip and ExpireDate
                    // take the fresh server values.
                    TBTool_User u = AdvanceTBGlobalInfo.gUser;

                    u.HeadPicUrl = gitem.HeadPicUrl;
                    u.UserGuid = gitem.UserGuid;
                    u.UserName = gitem.UserName;
                    u.Phone = gitem.UserPhone;
                    u.CompanyName = gitem.CompanyName;
                    u.DanWeiGuid = gitem.DanWeiGuid;
                    u.CertDanweiName = gitem.CertDanweiName;
                    u.CertDogNum = gitem.CertDogNum;
                    u.IsVip = gitem.isVip;
                    u.VipCode = gitem.VipCode;
                    u.ExpireDate = gitem.ExpireDate;
                    u.Password = gitem.Password;
                    u.JctVip = gitem.JctVip;
                    u.BxtVip = gitem.BxtVip;
                    u.JctExpireDate = gitem.JctExpireDate;
                    u.BxtExpireDate = gitem.BxtExpireDate;
                    // IsLogin is set to true on any successful refresh, even if gUser was not
                    // marked as logged in before.
                    u.IsLogin = true;
                    u.AllEnterprise = gitem.enterprise;
                    u.BQCompanyName = gitem.BQCompanyName;
                    u.BQCompanyConfirm = gitem.BQCompanyConfirm;
                    u.UserVipAreaList = gitem.UserVipAreaList;
                    u.IfAllAreasVIP = gitem.IfAllAreasVIP;
                    AdvanceTBGlobalInfo.gUser = u;

                    return true;
                }
                else
                {
                    ErrorMsg = gitem.ErrorMsg;
                    return false;
                }

            }
            catch (Exception ex)
            {
                Log.Error("用户信息获取失败：" + ex.Message + Environment.NewLine + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="methodName"></param>
        /// <param name="modetype">验证方式</param>
        /// <param name="phone"></param>
        /// <param name="password"></param>
        /// <param name="smsverificode"></param>
        /// <param name="certdognum"></param>
        /// <param name="certdanweiname">证书单位名称</param>
        /// <param name="softwaredq"></param>
        /// <returns></returns>
        public static LoginEntity Login(string methodName, string modetype, string phone, string password, string smsverificode, string certdognum, string certdanweiname, string softwaredq)
        {
            // When the server call fails, this fresh entity is returned with only IsLoginSuccess
            // and ErrorMsg set, so callers get a non-null result unless an exception escapes.
            LoginEntity gitem = new LoginEntity();
            string flag = "登录";
            // Only userregister switches the flag; every other methodName is labelled as a login.
            // For example, CARegister passes userregister and 11, so flag becomes 注册.
            if (methodName == "userregister")
            {
                flag = "注册";
            }
            // Every key is sent even when its value is empty, so a certificate login still sends
            // empty phone, password and smsverificode entries.
            var dicParams = new Dictionary<string, object>{
                {"interfaceName", "usercommon"},
                {"methodName", methodName},
                {"flag", flag},
                {"modetype",modetype},
                {"phone", phone},
                {"password", password},
                {"certdognum", certdognum},
                {"smsverificode", smsverificode},
                {"certdanweiname", certdanweiname},
                {"softwaredq", softwaredq},


            };
            // There is no try/catch here. Exceptions from building the service or from the request
            // reach the calling wrapper, which logs them.
            var Service_LoginPro = AssemblyHelper.GetExtType<Service_LoginPro>(new object[] { dicParams });
            if (Service_LoginPro.GetTask().Result)
            {
                // On success the service's own entity is returned, with IfLoginSuccess forced to
                // true and ErrorMsg cleared.
                gitem = Service_LoginPro.loginEntity;
                gitem.IfLoginSuccess = true;
                gitem.ErrorMsg = "";
            }
            else
            {
                gitem.IfLoginSuccess = false;
                gitem.ErrorMsg = Service_LoginPro.loginEntity.ErrorMsg;
            }
            return gitem;
        }

        /// <summary>
        /// CA手工注册
        /// </summary>
        /// <param name="CertDogNum"></param>
        /// <param name="CertDanweiName"></param>
        /// <param name="SoftwareDQ"></param>
        /// <param name="ErrorMsg"></param>
        /// <returns></returns>
        public static bool CARegister(string CertDogNum, string CertDanweiName, string SoftwareDQ, ref string ErrorMsg)
        {
            try
            {
                // Uses the same modetype 11 as CALogin but with userregister. On success the user
                // is treated as logged in without a separate login call.
                LoginEntity gitem = Login("userregister", "11", "", "", "", CertDogNum, CertDanweiName, SoftwareDQ);
                if (gitem.IfLoginSuccess)
                {
                    // Unlike CALogin, UserName and CompanyName come from the response here.
                    // AllEnterprise is also copied, so GetInitDanwei can choose an enterprise from
                    // it.
                    TBTool_User u = AdvanceTBGlobalInfo.gUser;
                    u.HeadPicUrl = gitem.HeadPicUrl;
                    u.UserGuid = gitem.UserGuid;
                    u.UserName = gitem.UserName;
                    u.Phone = gitem.UserPhone;
                    u.CompanyName = gitem.CompanyName;
                    u.DanWeiGuid = gitem.DanWeiGuid;
                    u.CertDanweiName = gitem.CertDanweiName;
                    u.CertDogNum = gitem.CertDogNum;
                    u.IsVip = gitem.isVip;
                    u.ExpireDate = gitem.ExpireDate;
                    u.Password = gitem.Password;
                    u.JctVip = gitem.JctVip;
                    u.BxtVip = gitem.BxtVip;
                    u.JctExpireDate = gitem.JctExpireDate;
                    u.BxtExpireDate = gitem.BxtExpireDate;
                    u.IsLogin = true;
                    u.AllEnterprise = gitem.enterprise;

                    AdvanceTBGlobalInfo.gUser = u;

                    GetInitDanwei();
                    InitUnityVip(SoftwareDQ);

                    return true;
                }
                else
                {
                    // Only IsLogin is cleared on failure; IsVip is left as it was.
                    AdvanceTBGlobalInfo.gUser.IsLogin = false;
                    ErrorMsg = gitem.ErrorMsg;
                    return false;
                }

            }
            catch (Exception ex)
            {
                Log.Error("注册失败：" + ex.Message + Environment.NewLine + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 获取最新的用户信息（输入验证码页面）
        /// </summary>
        /// <param name="UserGuid"></param>
        /// <param name="Phone"></param>
        /// <param name="CertSN"></param>
        /// <param name="ErrorMsg"></param>
        /// <returns></returns>
        public static bool GetUserDetail(string UserGuid, string Phone, string CertSN, ref string ErrorMsg)
        {
            try
            {
                // Uses the same request, success and failure mapping, and field copy as the
                // two-argument overload, including the BQCompany and VIP-area fields.
                LoginEntity gitem = new LoginEntity();
                var dicParams = new Dictionary<string, object>{
                    {"interfaceName", "usercommon"},
                    {"methodName", "getuserdetail"},
                    {"flag", "获取用户信息"},
                    {"modetype","userdetail"},
                    {"phone", Phone},
                    { "userguid", UserGuid},

                };
                var Service_LoginPro = AssemblyHelper.GetExtType<Service_LoginPro>(new object[] { dicParams });
                if (Service_LoginPro.GetTask().Result)
                {
                    gitem = Service_LoginPro.loginEntity;
                    gitem.IfLoginSuccess = true;
                    gitem.ErrorMsg = "";
                }
                else
                {
                    gitem.IfLoginSuccess = false;
                    gitem.ErrorMsg = Service_LoginPro.loginEntity.ErrorMsg;
                }
                if (gitem.IfLoginSuccess)
                {
                    TBTool_User u = AdvanceTBGlobalInfo.gUser;

                    u.HeadPicUrl = gitem.HeadPicUrl;
                    u.UserGuid = gitem.UserGuid;
                    u.UserName = gitem.UserName;
                    u.Phone = gitem.UserPhone;
                    u.CompanyName = gitem.CompanyName;
                    u.DanWeiGuid = gitem.DanWeiGuid;
                    u.CertDanweiName = gitem.CertDanweiName;
                    u.CertDogNum = gitem.CertDogNum;
                    u.IsVip = gitem.isVip;
                    u.VipCode = gitem.VipCode;
                    u.ExpireDate = gitem.ExpireDate;
                    u.Password = gitem.Password;
                    u.JctVip = gitem.JctVip;
                    u.BxtVip = gitem.BxtVip;
                    u.JctExpireDate = gitem.JctExpireDate;
                    u.BxtExpireDate = gitem.BxtExpireDate;
                    u.IsLogin = true;
                    u.AllEnterprise = gitem.enterprise;

                    u.BQCompanyName = gitem.BQCompanyName;
                    u.BQCompanyConfirm = gitem.BQCompanyConfirm;
                    u.UserVipAreaList = gitem.UserVipAreaList;
                    u.IfAllAreasVIP = gitem.IfAllAreasVIP;

                    AdvanceTBGlobalInfo.gUser = u;

                    return true;
                }
                else
                {
                    ErrorMsg = gitem.ErrorMsg;
                    return false;
                }

            }
            catch (Exception ex)
            {
                Log.Error("用户信息获取失败：" + ex.Message + Environment.NewLine + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 获取专属客服
        /// </summary>
        /// <param name="ServiceXiaQu"></param>
        /// <param name="ErrorMsg"></param>
        /// <returns></returns>
        public static bool GetRandomCsisOperator(string ServiceXiaQu, ref string ErrorMsg)
        {
            try
            {
                // The service is built directly with new rather than through
                // AssemblyHelper.GetExtType, and the request is keyed only by the service region.
                Service_LoginPro Service_LoginPro = new Service_LoginPro(new Dictionary<string, object>{
                        {"interfaceName", "selfproductservice"},
                        {"methodName", "getrandomcsisoperator"},
                        {"flag", "获取专属客服信息"},
                        { "servicexiaqu", ServiceXiaQu}

                    });
                // Success returns true without touching gUser here. On failure gUser.CSInfo is set
                // to null alongside the error text.
                if (Service_LoginPro.GetTask().Result)
                {
                    return true;
                }
                else
                {
                    ErrorMsg = Service_LoginPro.loginEntity.ErrorMsg;
                    AdvanceTBGlobalInfo.gUser.CSInfo = null;
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.Error("获取专属客服信息失败：" + ex.Message + Environment.NewLine + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 发送验证码
        /// </summary>
        /// <param name="Phone"></param>
        /// <param name="SendType"></param>
        /// <param name="ErrorMsg"></param>
        /// <param name="SMTemplateID">描述信息中写入的模板编号：目前仅有CA注册绑定时用到了 20230412</param>
        /// <returns></returns>
        public static bool SendSmsverifiCode(string Phone, string SendType, ref string ErrorMsg, string SMTemplateID = "")
        {
            try
            {
                LoginEntity gitem = new LoginEntity();
                // SMTemplateID is sent even when it is left at its empty default, and SendType is
                // passed through unchanged.
                Service_LoginPro Service_LoginPro = new Service_LoginPro(new Dictionary<string, object>{
                    {"interfaceName", "newscommon"},
                    {"methodName", "sendsmsverificode"},
                    {"flag", "发送验证码短信"},
                    {"phone", Phone},
                    {"SMTemplateID",SMTemplateID },
                    {"sendtype", SendType}
                });
                if (Service_LoginPro.GetTask().Result)
                {
                    gitem = Service_LoginPro.loginEntity;
                    gitem.IfLoginSuccess = true;
                    gitem.ErrorMsg = "";
                    return true;
                }
                else
                {
                    gitem.IfLoginSuccess = false;
                    ErrorMsg = Service_LoginPro.loginEntity.ErrorMsg;
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.Error("验证码发送失败：" + ex.Message + Environment.NewLine + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 发送验证码-验证码投标已使用的接口
        /// </summary>
        /// <param name="Phone"></param>
        /// <param name="ErrorMsg"></param>
        /// <returns></returns>
        public static bool sendsmsCode_MW(string Phone, ref string ErrorMsg)
        {
            try
            {
                LoginEntity gitem = new LoginEntity();
                // Unlike SendSmsverifiCode, this request goes to usercommon and carries only the
                // phone number, with no flag, template or send type.
                Service_LoginPro Service_LoginPro = new Service_LoginPro(new Dictionary<string, object>{
                    {"interfaceName", "usercommon"},
                    {"methodName", "sendsmsCode_MW"},
                    {"phone", Phone}

                });
                if (Service_LoginPro.GetTask().Result)
                {
                    gitem = Service_LoginPro.loginEntity;
                    gitem.IfLoginSuccess = true;
                    gitem.ErrorMsg = "";
                    return true;
                }
                else
                {
                    gitem.IfLoginSuccess = false;
                    ErrorMsg = Service_LoginPro.loginEntity.ErrorMsg;
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.Error("验证码发送失败：" + ex.Message + Environment.NewLine + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 检测账号是否已存在和查看证书绑定情况
        /// </summary>
        /// <param name="Phone"></param>
        /// <param name="UserGuid"></param>
        /// <param name="ErrorMsg"></param>
        /// <returns></returns>
        public static bool CheckIsRegistered(string Phone, string UserGuid, ref string ErrorMsg)
        {
            try
            {
                LoginEntity gitem = new LoginEntity();
                // Either Phone or UserGuid may be empty; both keys are always sent.
                Service_LoginPro Service_LoginPro = new Service_LoginPro(new Dictionary<string, object>{
                    {"interfaceName", "usercommon"},
                    {"methodName", "checkisregistered"},
                    {"flag", "检测账号是否已存在"},
                    { "phone", Phone},
                    { "userguid", UserGuid},

                });
                // true means the server reported success, which SmsLogin reads as "account
                // exists". false covers both an unregistered account and a failed call, with the
                // server's reason in ErrorMsg; after an exception ErrorMsg is left unset.
                if (Service_LoginPro.GetTask().Result)
                {
                    gitem = Service_LoginPro.loginEntity;
                    gitem.IfLoginSuccess = true;
                    gitem.ErrorMsg = "";
                    return true;
                }
                else
                {
                    gitem.IfLoginSuccess = false;
                    ErrorMsg = Service_LoginPro.loginEntity.ErrorMsg;
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.Error("验证码发送失败：" + ex.Message + Environment.NewLine + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 注销
        /// </summary>
        /// <returns></returns>
        public static bool UserLogout(string UserGuid, ref string ErrorMsg)
        {
            try
            {
                // The server is told about the logout only when NeedCheckLogin is on, and the
                // request uses gUser.UserGuid.
                if (BasicDB.Instance.NeedCheckLogin)
                {
                    Service_LoginPro Service_LoginPro = new Service_LoginPro(new Dictionary<string, object>{
                        {"interfaceName", "usercommon"},
                        {"methodName", "cs_userlogout"},
                        {"flag", "注销登录"},
                        {"userguid", AdvanceTBGlobalInfo.gUser.UserGuid},

                    });
                    // A failed server logout only sets ErrorMsg; the method carries on and still
                    // returns true.
                    if (!Service_LoginPro.GetTask().Result)
                    {
                        ErrorMsg = "注销失败：注销接口异常";
                    }
                }
                // gUser is replaced with a fresh object on every path, including the catch below,
                // so nothing from the previous session remains in it after this call.
                AdvanceTBGlobalInfo.gUser = new TBTool_User();
                AdvanceTBGlobalInfo.gUser.IsLogin = false;
                AdvanceTBGlobalInfo.gUser.IsVip = false;
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("注销失败：" + ex.Message + Environment.NewLine + ex.StackTrace);
                AdvanceTBGlobalInfo.gUser = new TBTool_User();
                AdvanceTBGlobalInfo.gUser.IsLogin = false;
                AdvanceTBGlobalInfo.gUser.IsVip = false;
                return false;
            }

        }

        /// <summary>
        /// 判断用户是否标段vip 【有效时间内且未标段限制、大部分投标流程可以使用】)
        /// </summary>
        /// <returns></returns>
        public static Boolean IsUseVip_Date()
        {
            // Expiry is compared against SystemHelper.NowTime() with >=. For example, IsVip true
            // and ExpireDate equal to NowTime() still counts as valid, while any earlier
            // ExpireDate returns false.
            TBTool_User user = AdvanceTBGlobalInfo.gUser;
            //有效期
            if (user.IsVip == true && user.ExpireDate >= new SystemHelper().NowTime())
            {
                //有效期内使用
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断用户是否标段vip-（无有效期）
        /// </summary>
        /// <returns></returns>
        public static Boolean IsUseVip_BD(TBTool_User user, string BiaoDuanBH)
        {
            return false;
        }

        /// <summary>
        /// 根据登录框标段、项目判断是否存在标段vip
        /// </summary>
        /// <param name="loginParams"></param>
        /// <returns></returns>
        public static bool IsUseVip(LoginParams loginParams, ref string RtnMsg)
        {
            // Only the DuanBu purchase type checks section VIP. Any other type returns false and
            // leaves RtnMsg untouched.
            TBTool_User user = AdvanceTBGlobalInfo.gUser;
            if (BasicDB.Instance.Vip_BuyType.Equals(ProVipBuyType.DuanBu))
            {
                try
                {
                    string msg = "";
                    var Service_CALogin = new Service_CALogin();
                    // The check uses the certificate number stored on gUser plus the area and
                    // section code from the login box. A false answer copies the service message
                    // into RtnMsg.
                    if (Service_CALogin.CheckByBiaoDuan(user.CertDogNum, loginParams.AreaName, loginParams.BiaoDuanBM, ref msg))
                    {
                        return true;
                    }
                    RtnMsg = msg;

                }
                catch (Exception)
                {
                    // Any exception becomes a generic server-error message and a false result.
                    RtnMsg = "服务器异常";

                }
            }
            return false;

        }

        /// <summary>
        /// 检查是否异地登录
        /// </summary>
        /// <param name="UserGuid"></param>
        /// <param name="status"></param>
        /// <param name="ErrorMsg"></param>
        /// <returns></returns>
        public static bool CheckLoginStatus(string UserGuid, ref string status, ref string ErrorMsg)
        {
            try
            {
                // With NeedCheckLogin off, the method returns false and status stays as it was
                // passed in.
                if (BasicDB.Instance.NeedCheckLogin)
                {
                    ErrorMsg = "";

                    // Only interfaceName and the global user's guid are supplied. The request is
                    // made through the service's CheckLoginStatus method rather than GetTask.
                    Service_LoginPro Service_LoginPro = new Service_LoginPro(new Dictionary<string, object>{
                        {"interfaceName", "usercommon"},
                        {"userguid", AdvanceTBGlobalInfo.gUser.UserGuid},

                    });

                    //"status": "{异地登录:1,正常:0,未识别:-1}",
                    var detailResult = Service_LoginPro.CheckLoginStatus(ref status, ref ErrorMsg);
                    //1.退出投标和下载控件时、清空密码
                    if (detailResult)
                    {
                        // On a true result, Passwd and Login2/UserInfo are emptied and Jzmm and
                        // Zddl are set to false in the uiset.ini beside the executable. Nothing is
                        // written if that file does not exist.
                        string configFilePath = System.AppDomain.CurrentDomain.BaseDirectory + "uiset.ini";
                        if (System.IO.File.Exists(configFilePath))
                        {
                            RWIniHelper.WriteValue("Login", "Passwd", "", configFilePath);
                            RWIniHelper.WriteValue("Login", "Jzmm", "false", configFilePath);
                            RWIniHelper.WriteValue("Login", "Zddl", "false", configFilePath);
                            RWIniHelper.WriteValue("Login2", "UserInfo", "", configFilePath);
                        }
                    }
                    return detailResult;
                }
                return false;
            }
            catch (Exception)
            {
                Log.Error("判断异地登录失败");
                return false;
            }
        }
        #region [ p r i v a t e ]

        /// <summary>
        /// 初始化单位名称
        /// </summary>
        private static void GetInitDanwei()
        {
            // An enterprise that is already selected wins. Its guid and name are copied onto
            // DanWeiGuid, EnterpriseName and CompanyName, and the ini file is not read.
            if (AdvanceTBGlobalInfo.gUser.nowEnterprise != null)
            {
                AdvanceTBGlobalInfo.gUser.DanWeiGuid = AdvanceTBGlobalInfo.gUser.nowEnterprise.danweiguid;
                AdvanceTBGlobalInfo.gUser.EnterpriseName = AdvanceTBGlobalInfo.gUser.CompanyName = AdvanceTBGlobalInfo.gUser.nowEnterprise.danweiname;
            }
            else if (AdvanceTBGlobalInfo.gUser.AllEnterprise != null && AdvanceTBGlobalInfo.gUser.AllEnterprise.Count > 0)
            {
                // If uiset.ini is not next to the executable, no enterprise is chosen, and
                // DanWeiGuid and CompanyName keep the values the login step copied.
                string configFilePath = System.AppDomain.CurrentDomain.BaseDirectory + "uiset.ini";
                if (System.IO.File.Exists(configFilePath))
                {
                    // Example: AllEnterprise holds A and B and the ini stores B's guid, so B
                    // becomes nowEnterprise and the method returns. With an empty or unmatched
                    // guid, the code falls through to A.
                    string danweiguid = RWIniHelper.ReadValue("Login", "Danweiguid", configFilePath);
                    if (!string.IsNullOrEmpty(danweiguid))
                    {
                        EnterpriseEntity enter = AdvanceTBGlobalInfo.gUser.AllEnterprise.Find(p => p.danweiguid == danweiguid);
                        if (enter != null)
                        {
                            AdvanceTBGlobalInfo.gUser.nowEnterprise = enter;
                            AdvanceTBGlobalInfo.gUser.DanWeiGuid = enter.danweiguid;
                            AdvanceTBGlobalInfo.gUser.EnterpriseName = AdvanceTBGlobalInfo.gUser.CompanyName = enter.danweiname;
                            return;
                        }
                    }
                    // Falls back to the first enterprise and saves its guid, so the next login
                    // finds it in the ini.
                    EnterpriseEntity defData = AdvanceTBGlobalInfo.gUser.AllEnterprise[0];
                    AdvanceTBGlobalInfo.gUser.nowEnterprise = defData;
                    AdvanceTBGlobalInfo.gUser.DanWeiGuid = defData.danweiguid;
                    AdvanceTBGlobalInfo.gUser.EnterpriseName = AdvanceTBGlobalInfo.gUser.CompanyName = defData.danweiname;
                    RWIniHelper.WriteValue("Login", "Danweiguid", defData.danweiguid, configFilePath);
                }

            }
        }

        /// <summary>
        /// 记录用户登录时间
        /// </summary>
        /// <param name="UserGuid"></param>
        /// <param name="lastlogintime"></param>
        /// <param name="ErrorMsg"></param>
        /// <returns></returns>
        public static bool RecordUserLoginTime(string UserGuid, ref string lastlogintime, ref string ErrorMsg)
        {
            try
            {
                // With NeedShowLastLoginTime off, nothing is requested and false is returned.
                if (BasicDB.Instance.NeedShowLastLoginTime)
                {
                    ErrorMsg = "";

                    Service_LoginPro Service_LoginPro = new Service_LoginPro(new Dictionary<string, object>{
                        {"interfaceName", "usercommon"},
                        {"userguid", AdvanceTBGlobalInfo.gUser.UserGuid},

                    });
                    //"lastlogintime": "{string}" 格式如 2022-08-13 11:36:20
                    lastlogintime = Service_LoginPro.GetLastLoginTime(ref ErrorMsg);
                    // The value is stored on gUser before the check, so an empty reply also clears
                    // LastLoginTime.
                    AdvanceTBGlobalInfo.gUser.LastLoginTime = lastlogintime;
                    // Returns true only when a non-empty time string came back.
                    return lastlogintime != "";
                }
                return false;
            }
            catch (Exception)
            {
                Log.Error("查询最近一次登录时间失败");
                return false;
            }
        }

        /// <summary>
        /// 初始化融合vip
        /// </summary>
        /// <param name="SoftwareDQ"></param>
        private static void InitUnityVip(string SoftwareDQ)
        {
            // Runs only under the new VIP system; otherwise IsVip and ExpireDate keep the values
            // copied from the login response.
            if (BasicDB.Instance.IfNewVIPSystem)
            {
                string RtnMsg = "";
                // dt starts at the local current time and is passed by ref, so ExpireDate becomes
                // whatever value the service leaves in it. RtnMsg is not passed back to any
                // caller.
                DateTime dt = System.DateTime.Now;
                Service_Unity Service_Unity = new Service_Unity();

                Boolean ifvip = Service_Unity.IsVipByUnity(SoftwareDQ, ref dt, ref RtnMsg);
                AdvanceTBGlobalInfo.gUser.IsVip = ifvip;
                AdvanceTBGlobalInfo.gUser.ExpireDate = dt;

            }
        }

        #endregion [ p r i v a t e ]
    }
}
