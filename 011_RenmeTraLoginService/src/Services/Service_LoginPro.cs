using AlvorioWinLib.Common;
using AlvorioWinLib.Common.GMCryptoUti;
using log4net;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Diagnostics;
using System.Runtime.InteropServices;
using RenmeTra.Bizlogic;
using RenmeTra.Bizlogic.@global;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Login.Service.Helper;

namespace RenmeTra.Login.Service.Services
{
    /// <summary>
    /// Service subclass whose main entry is the Do override; the other public methods each build
    /// and send one signed request of their own, reading their inputs from _arguments or from their
    /// parameters.
    /// </summary>
    public class Service_LoginPro : Service_Base
    {
        // 在基类构造方法启动 Do() 之前就建好，避免 Do() 写入时实体尚未创建
        public LoginEntity loginEntity { get; private set; } = new LoginEntity();
        /// <summary>
        /// C# field initializers run before the base constructor, so AppKey and AppSecret are read
        /// from the global settings as they are when the instance is created.
        /// </summary>
        protected string AppKey = AdvanceTBGlobalInfo.gSet.tempInfoDetail.AppKey;
        /// <summary>
        /// AppSecret is never sent as a parameter; it only appears at the end of the string that
        /// GetSign hashes, so client and server must hold the same secret.
        /// </summary>
        protected string AppSecret = AdvanceTBGlobalInfo.gSet.tempInfoDetail.AppSecret;
        /// <summary>
        /// Sent as platformcode in most requests; GetBQUrl has a parameter of the same name that
        /// hides this field inside that method.
        /// </summary>
        protected string PlatFormCode = "E01";
        /// <summary>
        /// SM2 public key used by GetData to encrypt each request body, and also passed as the key
        /// to Trip3DES when GetData writes its encrypted debug log lines.
        /// </summary>
        string pubk = AdvanceTBGlobalInfo.gSet.tempInfoDetail.SM2PublicKey;
        string prik = "<SM2_PRIVATE_KEY>";

        #region 生命周期

        public Service_LoginPro(Dictionary<string, object> arguments)
            : base(arguments)
        {
        }

        /// <summary>
        /// Returns true when there is nothing to do, meaning no methodName or an unknown one.
        /// Otherwise it returns the outcome of the request, and on failure it sets
        /// loginEntity.IfLoginSuccess to false and puts a user-facing message into ErrorMsg.
        /// </summary>
        protected override bool Do()
        {
            //必须调用父类方法
            base.Do();

            // interfaceName is read right after this check without a ContainsKey test, so any
            // caller that passes methodName must also pass interfaceName, or the
            // KeyNotFoundException escapes before the try block.
            if (!_arguments.ContainsKey("methodName"))
            {
                return true;
            }

            //获取参数
            string interfaceName = Convert.ToString(_arguments["interfaceName"]);
            string methodName = Convert.ToString(_arguments["methodName"]);
            // flag is only used to build error text; with flag "登录" a failure yields "登录失败" or
            // "暂无法登录，请稍后再试……".
            string description = _arguments.ContainsKey("flag") ? Convert.ToString(_arguments["flag"]) : "";
            // With NeedCheckLogin set, userlogin is rerouted to cs_userlogin, which also sends
            // productcode and macaddress; the plain userlogin case below is then reached only when
            // NeedCheckLogin is false.
            if(BasicDB.Instance.NeedCheckLogin && methodName.Equals("userlogin"))
            {
                methodName = "cs_" + methodName;
            }
            // Both dictionaries start empty. Logparas stays empty for cases that do not fill it,
            // and GetData then writes no encrypted debug lines for that request.
            Dictionary<string, string> paras = new Dictionary<string, string>();
            Dictionary<string, string> Logparas = new Dictionary<string, string>();
            try
            {
                switch (methodName)
                {
                    // Each case reads its _arguments keys directly, so a missing key throws inside
                    // the try block and ends in the catch with a failure message.
                    case "getuserdetail":
                    case "checkisregistered":
                        // timestamp is local time formatted to the second; together with the other
                        // fields it becomes part of the signed string.
                        paras = new Dictionary<string, string>
                        {
                            {"appkey", AppKey},
                            {"timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                            {"platformcode", PlatFormCode},
                            {"userguid",Convert.ToString(_arguments["userguid"])},
                            {"phone",Convert.ToString(_arguments["phone"])}
                        };
                        // Only userguid goes to the encrypted debug log, so phone is never written
                        // there.
                        Logparas = new Dictionary<string, string> { { "userguid", Convert.ToString(_arguments["userguid"]) } };
                        break;
                    // These two names are reached only when the caller passes them as they stand,
                    // because the rewrite above only adds the cs_ prefix to userlogin.
                    case "cs_checkloginstatus":
                    case "cs_userlogout":
                        // productcode is BQ_ProductGuid, with "|DQ" appended when FrmHomeType is
                        // "2"; for example "AB" becomes "AB|DQ".
                        paras = new Dictionary<string, string>
                        {
                            {"appkey", AppKey},
                            {"timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                            {"platformcode", PlatFormCode},
                            {"userguid",Convert.ToString(_arguments["userguid"])},
                            {"productcode", BasicDB.Instance.FrmHomeType=="2"?(BasicDB.Instance.BQ_ProductGuid + "|DQ"):BasicDB.Instance.BQ_ProductGuid},
                            {"macaddress", ComFunction.GetLoginMacAddress()}
                        };
                        Logparas = new Dictionary<string, string> { { "userguid", Convert.ToString(_arguments["userguid"]) } };
                        break;
                    // prefectureguid comes from the global ZhQ_Guid, and the SMS template id comes
                    // from the SMTemplateID argument.
                    case "sendsmsverificode":
                        paras = new Dictionary<string, string>
                        {
                            {"appkey", AppKey},
                            {"timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                            {"platformcode", PlatFormCode},
                            {"prefectureguid", BasicDB.Instance.ZhQ_Guid},
                            {"templateid", Convert.ToString(_arguments["SMTemplateID"])},
                            {"sendtype", Convert.ToString(_arguments["sendtype"])},
                            {"phone",Convert.ToString(_arguments["phone"])}
                        };
                        break;
                    // Case labels are matched exactly and case-sensitively, so the mixed-case name
                    // "sendsmsCode_MW" must be passed in this exact form.
                    case "sendsmsCode_MW":
                        paras = new Dictionary<string, string>
                        {
                            {"appkey", AppKey},
                            {"timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                            {"platformcode", PlatFormCode},
                            {"phone",Convert.ToString(_arguments["phone"])}
                        };
                        break;
                    // Same credentials as userlogin, but it sends productcode and macaddress
                    // instead of the certificate fields, and its reply fills loginEntity in the
                    // generic branch below.
                    case "cs_userlogin":
                        paras = new Dictionary<string, string>
                        {
                            {"appkey", AppKey},
                            {"timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                            {"platformcode", PlatFormCode},
                            {"modetype", Convert.ToString(_arguments["modetype"])},
                            {"phone",Convert.ToString(_arguments["phone"])},
                            {"password",Convert.ToString(_arguments["password"])},
                            {"smsverificode",Convert.ToString(_arguments["smsverificode"])},
                            {"productcode", BasicDB.Instance.FrmHomeType=="2"?(BasicDB.Instance.BQ_ProductGuid + "|DQ"):BasicDB.Instance.BQ_ProductGuid},
                            {"macaddress", ComFunction.GetLoginMacAddress()}
                        };
                        break;
                    // Both send the certificate fields certdognum and certdanweiname. A successful
                    // reply to either one is handled by the generic branch that fills loginEntity.
                    case "userlogin":
                    case "userregister":
                        paras = new Dictionary<string, string>
                        {
                            {"appkey", AppKey},
                            {"timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                            {"platformcode", PlatFormCode},
                            {"modetype", Convert.ToString(_arguments["modetype"])},
                            {"phone",Convert.ToString(_arguments["phone"])},
                            {"password",Convert.ToString(_arguments["password"])},
                            {"smsverificode",Convert.ToString(_arguments["smsverificode"])},
                            {"certdognum",Convert.ToString(_arguments["certdognum"])},
                            {"certdanweiname",Convert.ToString(_arguments["certdanweiname"])},
                        };
                        break;
                    // servicetime and timestamp come from separate DateTime.Now calls, so they can
                    // differ if the clock crosses a second between the two reads.
                    case "getrandomcsisoperator":
                        paras = new Dictionary<string, string>
                        {
                            {"appkey", AppKey},
                            {"timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                            {"platformcode", PlatFormCode},
                            {"servicetime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                            {"servicexiaqu", Convert.ToString(_arguments["servicexiaqu"])}
                        };
                        // The logged servicetime is read from the clock again, so it may not match
                        // the value that was sent.
                        Logparas = new Dictionary<string, string>
                        {
                            {"servicetime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                            {"servicexiaqu", Convert.ToString(_arguments["servicexiaqu"])}
                        };
                        break;
                    // Unknown method names send nothing and still report success.
                    default:
                        return true;
                }

                // sign must be added after every other parameter, because GetSign covers only the
                // keys present at the moment it is called.
                paras.Add("sign", GetSign(paras));
                // GetData returns an empty dictionary on any network or parse failure, and the
                // Count test below relies on that to tell a failure from a reply.
                Dictionary<string, object> lDict = GetData(interfaceName, methodName, paras, Logparas);
                if (lDict.Count > 0)
                {
                    // Only code "1" counts as success. Any other code makes the server's msg the
                    // ErrorMsg.
                    if (lDict["code"].ToString() == "1")
                    {
                        // These four methods are judged only by data.status. data is a JSON string
                        // parsed a second time, and its status must read exactly "true" in
                        // lowercase.
                        if (methodName == "sendsmsverificode" || methodName == "cs_userlogout" || methodName == "checkisregistered" || methodName == "sendsmsCode_MW")
                        {
                            return JSONHelper.DeserializeObject<Dictionary<string,object>>(lDict["data"].ToString())["status"].ToString()=="true";
                        }
                        else
                        {
                            // For the status check, status "2" or "3" means not logged in and
                            // returns false; every other value, including an unknown one, returns
                            // true.
                            if(methodName == "cs_checkloginstatus")
                            {
                                Dictionary<string, object> dDict=JSONHelper.DeserializeObject<Dictionary<string, object>>(lDict["data"].ToString());
                                if (dDict["status"].ToString() == "2")
                                {
                                    return false;
                                }
                                else if (dDict["status"].ToString() == "3")
                                {
                                    return false;
                                }
                                else
                                {
                                    return true;
                                }                              
                            }
                            else if(methodName == "getrandomcsisoperator")
                            {
                                // data.csisoperator is parsed as a list and only its first entry
                                // is kept, which is null for an empty list. Storing it requires
                                // AdvanceTBGlobalInfo.gUser to be non-null, otherwise the catch
                                // handles the failure.
                                CSInfo tmpOperator=JSONHelper.DeserializeObject<List<CSInfo>>(JSONHelper.DeserializeObject<Dictionary<string, object>>(lDict["data"].ToString())["csisoperator"].ToString()).FirstOrDefault();
                                AdvanceTBGlobalInfo.gUser.CSInfo=tmpOperator;
                                return true;
                            }
                            else
                            {
                                // The remaining methods (cs_userlogin, userlogin, userregister,
                                // getuserdetail) all arrive here and fill loginEntity from
                                // data.basic, data.asset and data.enterprise, each of which is a
                                // nested JSON string.
                                Dictionary<string, object> dDict=JSONHelper.DeserializeObject<Dictionary<string, object>>(lDict["data"].ToString());
                                LoginResultBasic tmpBasic= JSONHelper.DeserializeObject<LoginResultBasic>(dDict["basic"].ToString());
                                List<LoginResultAsset> tmplist = JSONHelper.DeserializeObject<List<LoginResultAsset>>(dDict["asset"].ToString());
                                loginEntity.UserGuid = tmpBasic.userguid;
                                loginEntity.Password = tmpBasic.password;
                                loginEntity.CompanyName = tmpBasic.danweiname;
                                loginEntity.BQCompanyName = tmpBasic.Company;
                                loginEntity.BQCompanyConfirm = tmpBasic.IsConfirmCompany== "1";
                                loginEntity.DanWeiGuid = tmpBasic.danweiguid;
                                // The display name prefers petname and falls back to username when
                                // petname is null or empty.
                                loginEntity.UserName = string.IsNullOrEmpty(tmpBasic.petname) ? tmpBasic.username : tmpBasic.petname;
                                loginEntity.UserPhone = tmpBasic.phone;
                                // A relative avatar path gets BQ_Url in front of it; for example
                                // "/img/a.png" becomes BQ_Url + "/img/a.png". A null headpicurl
                                // throws here and ends in the catch.
                                loginEntity.HeadPicUrl = tmpBasic.headpicurl.StartsWith("http") ? tmpBasic.headpicurl : (BasicDB.Instance.BQ_Url + tmpBasic.headpicurl);
                                /// Vip信息
                                loginEntity.isVip = tmpBasic.IsVIP == "1";
                                // VIP state is taken from the basic flags exactly as the server
                                // sent them; CheckVipInfo is not called on this path.
                                loginEntity.VipCode = tmpBasic.tbfwvipno;
                                // An empty ExpireDate gives DateTime.MinValue, and a null value
                                // does the same through Convert.ToDateTime. A string that cannot
                                // be parsed throws into the catch, which marks the login as
                                // failed.
                                loginEntity.ExpireDate = tmpBasic.ExpireDate == "" ? Convert.ToDateTime(null) : Convert.ToDateTime(tmpBasic.ExpireDate);
                                loginEntity.Password = tmpBasic.password;
                                // Set only after the basic fields are copied; if a later step
                                // throws, the catch sets it back to false.
                                loginEntity.IfLoginSuccess = true;
                                //查看是否是全区域Vip
                                loginEntity.IfAllAreasVIP = tmpBasic.IfAllAreasVIP;
                                List<EnterpriseEntity> enterprise = JSONHelper.DeserializeObject<List<EnterpriseEntity>>(dDict["enterprise"].ToString());
                                // Only enterprises with isuse "1" and auditstatus "3" are kept.
                                enterprise = enterprise.FindAll(p => p.isuse == "1" && p.auditstatus == "3");
                                enterprise.ForEach(p =>
                                {
                                    // stafftype "1" gets the administrator label; any other value,
                                    // null included, gets the ordinary-staff label.
                                    if (p.stafftype == "1")
                                    {
                                        p.stafftypetext = "管理员";
                                    }
                                    else
                                    {
                                        p.stafftypetext = "普通员工";
                                    }
                                });
                                loginEntity.enterprise = enterprise;
                                return true;
                            }                            
                        }
                    }
                    else
                    {
                        // A non-success code leaves the entity marked as failed and shows the
                        // server's msg text to the user as it is.
                        loginEntity.IfLoginSuccess = false;
                        loginEntity.ErrorMsg = lDict["msg"].ToString();
                        Golobal.Log.Error(methodName + "异常:" + paras.ToString());
                        Golobal.Log.Error(lDict["msg"].ToString());
                        return false;
                    }
                }
                else
                {
                    // An empty reply means GetData failed. The generic "失败" message is set only
                    // when the base class's _exceptionInfo is null or empty; otherwise loginEntity
                    // is left untouched here.
                    if (String.IsNullOrEmpty(_exceptionInfo))
                    {
                        loginEntity.IfLoginSuccess = false;
                        loginEntity.ErrorMsg = description + "失败";
                        Golobal.Log.Error(methodName + "异常:" + paras.ToString());
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                string tmpMsg = methodName + "异常:";
                if (paras != null && paras.Count > 0)
                {
                    tmpMsg += paras.ToString();
                }
                Golobal.Log.Error(tmpMsg);
                Golobal.Log.Error("标桥接口出错:" + ex.Message + Environment.NewLine + ex.StackTrace);
                loginEntity.IfLoginSuccess = false;
                // Messages that carry either of the two service-error prefixes are shown with the
                // prefix removed; any other exception becomes a generic retry message built from
                // flag.
                if (ex.Message.Contains("投标服务程序部分出错：") || ex.Message.Contains("投标服务业务出错："))
                {
                    loginEntity.ErrorMsg = ex.Message.Replace("投标服务程序部分出错：", "").Replace("投标服务业务出错：", "");
                }
                else
                {
                    loginEntity.ErrorMsg = "暂无法" + description + "，请稍后再试……";
                }
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Shape of one entry in data.specialarealist, filled by JSON deserialization.
        /// GetSpecialAreaProtocolContent reads either its user or its privacy protocol text.
        /// </summary>
        public class ProtocolInfo
        {
            public string AreaName;
            public string privacyprotocalname;
            public string privacyprotocalguid;
            public string privacyprotocalcontent;
            public string userprotocalname;
            public string userprotocalcontent;
            public string rowguid;
            public string areacode;
            public string xiaqucode;
            public string xiaquname;
        }

        #region LoginResult

        /// <summary>
        /// Shape of data.basic. Most flags are strings where "1" means yes, while IfAllAreasVIP is
        /// a bool. CheckVipInfo rewrites the VIP, expiry and area fields of an instance in place.
        /// </summary>
        public class LoginResultBasic
        {
            public string userguid { get; set; }
            public string username { get; set; }
            public string petname { get; set; }
            public string phone { get; set; }
            public string danweiname { get; set; }
            public string danweiguid { get; set; }
            public string headpicurl { get; set; }
            public string areacode { get; set; }
            public string password { get; set; }
            ///Vip信息
            public string IsVIP { get; set; }
            public string tbfwvipno { get; set; }
            public string ExpireDate { get; set; }
            /// <summary>
            /// 是否是全区域Vip
            /// </summary>
            public bool IfAllAreasVIP { get; set; }
            /// <summary>
            /// 用户的地区Vip信息
            /// </summary>
            public List<LoginVipArea> UserVipAreaList { get; set; }
            ///金成通Vip信息
            public string JctVIP { get; set; }
            public string JctExpireDate { get; set; }
            public string Company { get; set; }
            public string IsConfirmCompany { get; set; }
        }

        /// <summary>
        /// assettype selects how CheckVipInfo reads the subitems: "TBFW" for the main VIP and "FB"
        /// for the other VIP flag.
        /// </summary>
        public class LoginResultAsset
        {
            public string assettype { get; set; }
            public LoginResultSubitem[] subitemlist { get; set; }
        }
        /// <summary>
        /// subitem holds a product code, which CheckVipInfo compares with BQ_ProductGuid; isuse "1"
        /// marks an active item.
        /// </summary>
        public class LoginResultSubitem
        {
            public string subitem { get; set; }
            public string isuse { get; set; }
            public string expiredate { get; set; }
            public string mainbordnumber { get; set; }
            public LoginSubitemSku[] skulist { get; set; }
        }
        /// <summary>
        /// Nested level under LoginResultSubitem.skulist, kept so the full asset JSON can be
        /// deserialized.
        /// </summary>
        public class LoginSubitemSku
        {
            public string sku { get; set; }
            public LoginSubitemExpire[] expiredlist { get; set; }
        }
        public class LoginSubitemExpire
        {
            public string subitem { get; set; }
            public string isuse { get; set; }
            public string expiredate { get; set; }
            public string machineinfo { get; set; }
        }

        #endregion

        #region BQResult

        /// <summary>
        /// Envelope with a status pair and a free-form custom payload.
        /// </summary>
        private class BQResult
        {
            public BQStatus status { get; set; }
            public object custom { get; set; }
        }
        private class BQStatus
        {
            public string code { get; set; }
            public string text { get; set; }
        }

        #endregion


        /// <summary>
        /// Derives VIP state from the asset list by writing into basic and into the shared
        /// AllVipProduct list. Every stored expiry is cleared first, so only products named in the
        /// current asset list end up with a date. asset and each subitemlist must be non-null.
        /// </summary>
        public virtual void CheckVipInfo(LoginResultBasic basic, List<LoginResultAsset> asset)
        {
            string Product_Guid = BasicDB.Instance.BQ_ProductGuid;
            //判断分区所属的产品是否VIP
            if (TBContext.Instance.AllVipProduct != null)
            {
                TBContext.Instance.AllVipProduct.ForEach(f =>
                {
                    f.ExpireDate = null;
                });
            }
            foreach (LoginResultAsset item in asset)
            {
                // 投标服务Vip
                if (item.assettype == "TBFW")
                {
                    LoginResultSubitem[] subitemlist = item.subitemlist;
                    List<LoginVipArea> UserVipAreaList = new List<LoginVipArea>();
                    foreach (LoginResultSubitem one in subitemlist)
                    {
                        //脱壳版判断产品号有多个 TBFW_XX|DQxx
                        if (BasicDB.Instance.IfLightPro && BasicDB.Instance.FrmHomeType == "2" && one.subitem.Contains(BasicDB.Instance.BQ_ProductGuid + "|DQ"))
                        {
                            TBContext.Instance.AllVipProduct.FindAll(p => p.ProductCode.StartsWith("TBFW") && p.ProductCode.Contains(one.subitem)).ForEach(f =>
                            {
                                f.ExpireDate = Convert.ToDateTime(one.expiredate);
                            });
                            // Dates already in the past are cleared. Products whose ExpireDate is
                            // null compare as false and are left alone.
                            TBContext.Instance.AllVipProduct.FindAll(p => p.ExpireDate < new SystemHelper().NowTime()).ForEach(p => { p.ExpireDate = null; });
                        }
                        //标准版 isuse为1 切产品号不为空  如果分区Vip  则改变其过期时间
                        else
                        {
                            // Standard path: an in-use subitem equal to the configured product
                            // grants VIP. An empty expiredate keeps IsVIP "1" with no end date,
                            // while a set date grants VIP only if it lies in the future.
                            // IfAllAreasVIP mirrors the result.
                            if (one.isuse == "1" && !string.IsNullOrEmpty(Product_Guid) && one.subitem == Product_Guid)
                            {
                                basic.IsVIP = "1";
                                basic.ExpireDate = one.expiredate;
                                if (!string.IsNullOrEmpty(one.expiredate))
                                {
                                    basic.IsVIP = Convert.ToDateTime(one.expiredate) > DateTime.Now ? "1" : "0";
                                }
                                basic.IfAllAreasVIP = basic.IsVIP == "1";
                            }
                            else if (one.isuse == "1" && string.IsNullOrEmpty(Product_Guid))
                            {
                                basic.IsVIP = "1";
                                basic.ExpireDate = one.expiredate;
                                if (!string.IsNullOrEmpty(one.expiredate))
                                {
                                    basic.IsVIP = Convert.ToDateTime(one.expiredate) > DateTime.Now ? "1" : "0";
                                }
                                basic.IfAllAreasVIP = basic.IsVIP == "1";
                            }
                        }


                    }
                    // UserVipAreaList is replaced by the newly created list for every TBFW asset.
                    basic.UserVipAreaList = UserVipAreaList;
                }
                // 金成通Vip
                else if (item.assettype == "FB")
                {
                    // For FB assets, any in-use subitem sets JctVIP to "1" and takes that
                    // subitem's expiredate, so the last active one wins. JctVIP is never set back
                    // to "0" here.
                    foreach (LoginResultSubitem one in item.subitemlist)
                    {
                        if (one.isuse == "1")
                        {
                            basic.JctVIP = "1";
                            basic.JctExpireDate = one.expiredate;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a signed auto-login link that redirects to TargetUrl. It returns TargetUrl
        /// unchanged when no global user exists or UserGuid is empty.
        /// </summary>
        public string GetBQUrl(string TargetUrl, string PlatFormCode, string UserGuid)
        {
            // 如果是空的，表示临时登录
            if (AdvanceTBGlobalInfo.gUser == null)
            {
                return TargetUrl;
            }
            if (String.IsNullOrEmpty(UserGuid))
            {
                return TargetUrl;
            }
            // Unlike the other requests, this timestamp is the UTC time in milliseconds rather
            // than a formatted local time.
            long timestamp = ComFunction.GetUTCTime_ms();
            // The sign covers the raw TargetUrl, while the query string carries the URL-encoded
            // form; the other query values are appended without encoding.
            string RedirectUrl = HttpUtility.UrlEncode(TargetUrl);
            Dictionary<string, string> paras = new Dictionary<string, string>
            {
                {"appkey", AppKey},
                {"timestamp", timestamp.ToString()},
                {"platformcode", PlatFormCode},
                {"userguid", UserGuid},
                {"redirecturl", TargetUrl},
            };
            string sign = GetSign(paras);
            return BasicDB.Instance.BQ_RestUrl + "usercommon/autologinandredirect?appkey=" + AppKey + "&timestamp=" + timestamp.ToString()
                                + "&platformcode=" + PlatFormCode + "&userguid=" + UserGuid + "&redirecturl=" + RedirectUrl + "&sign=" + sign;
        }

        protected Dictionary<string, object> GetData(string interfaceName, string methodName, Dictionary<string, string> paras, Dictionary<string, string> LogParas = null)
        {
            // interfaceName and methodName are joined with "/" after _restUrl with no separator in
            // between, so _restUrl has to end with one.
            string url = _restUrl + interfaceName + "/" + methodName;
            Golobal.Log.Error("url：" + url);
            try
            {
                string mStr = JsonConvert.SerializeObject(paras);
                // The whole parameter set, sign included, is serialized to JSON and SM2-encrypted
                // with pubk. This ciphertext is the complete POST body.
                mStr = SM2Utils.EncryptNew(mStr, pubk);
                //记录日志调试用，适用简易口令算法
                if (LogParas != null && LogParas.Count > 0)
                {
                    Trip3DES t3DES = new Trip3DES();
                    String tmpValue = t3DES.EncryptString(url, pubk);
                    Golobal.Log.Info("R0-" + tmpValue);
                    string LogStr = JSONHelper.JsonSerializer(LogParas);
                    tmpValue = t3DES.EncryptString(LogStr, pubk);
                    Golobal.Log.Info("R1-" + tmpValue);
                }

                // The reply is parsed as plain JSON without decryption.
                string htmlSource = _client.UploadString(url, "POST", mStr);
                _client.Dispose();
                _client = null;
                return JsonConvert.DeserializeObject<Dictionary<string, object>>(htmlSource);
            }
            catch (Exception ex)
            {
                // Every failure, including an HTTP error, a JSON error or a null _client, is
                // logged and turned into an empty dictionary; callers treat Count == 0 as failure.
                Golobal.Log.Error("投标服务程序部分出错" + url + "：" + ex.Message + Environment.NewLine + ex.StackTrace);
                return new Dictionary<string, object>();
            }
        }

        /// <summary>
        /// Signature: the sorted key=value pairs are joined with "&amp;", "&amp;appsecret=" and the
        /// secret are appended, and the result is SM3-hashed as UTF-8 and written out as lowercase
        /// hex. For example, {b:2, a:1} becomes "a=1&amp;b=2&amp;appsecret=..." and then 64 hex
        /// characters. Values are neither escaped nor trimmed.
        /// </summary>
        protected string GetSign(Dictionary<string, string> paramsMap)
        {
            string result = convertTreeMap2String(paramsMap, "&");
            result = result + "&appsecret=" + AppSecret;
            byte[] bt = SM3Hash(Encoding.UTF8.GetBytes(result));
            StringBuilder sb = new StringBuilder();
            foreach (byte b in bt)
            {
                sb.Append(byteToHexString(b));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Always two lowercase characters: 0x3C has high nibble 3 → '3' and low nibble 12 → 'c',
        /// giving "3c".
        /// </summary>
        public static string byteToHexString(byte ib)
        {
            //0-9十六进制转换字符数组  
            char[] Digit = { '0', '1', '2', '3', '4', '5',
    　　　　　　　　'6', '7', '8', '9', 'a', 'b',
    　　　　　　　　'c', 'd', 'e', 'f'};
            //字节位与上0xf(取后四位)，右移动四位，再取（）内位与上0xf(取后四位)：十六进制字符  

            char[] ob = new char[] {Digit[(ib >> 4) & 0xF] , Digit[ib & 0XF] };
            String s = new String(ob);
            return s;
        }

        /// <summary>
        /// Joins the pairs in ordinal key order; an empty map gives "", and a null value adds "k="
        /// with nothing after it.
        /// </summary>
        public static string convertTreeMap2String(Dictionary<string, string> treemap, string linkStr)
        {
            string result = "";

            foreach (KeyValuePair<string, string> obj in AsciiDictionary(treemap))
            {
                string k = obj.Key;
                string v = obj.Value;
                if (result != "")
                {
                    result = result + linkStr + k + "=" + v;
                }
                else
                {
                    result = result + k + "=" + v;
                }
            }
            return result;
        }


        /// <summary>
        /// Standard SM3 digest, which is 32 bytes for any input length, an empty array included.
        /// </summary>
        public static byte[] SM3Hash(byte[] srcData)
        {
            SM3Digest sm3 = new SM3Digest();
            sm3.BlockUpdate(srcData, 0, srcData.Length);
            byte[] hash = new byte[sm3.GetDigestSize()];
            sm3.DoFinal(hash, 0);
            return hash;
        }

        /// <summary>
        /// Returns a new dictionary whose keys were inserted in ordinal order. It relies on a
        /// freshly built Dictionary with no removals enumerating in insertion order, as the .NET
        /// implementation does.
        /// </summary>
        public static Dictionary<string, string> AsciiDictionary(Dictionary<string, string> sArray)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            string[] akeys = sArray.Keys.ToArray();
            // Ordinal comparison orders keys by UTF-16 code unit, so uppercase keys such as
            // "ValidityEndDate" come before lowercase ones such as "appkey".
            Array.Sort(akeys, string.CompareOrdinal);
            foreach (string k in akeys)
            {
                string v = sArray[k];

                result.Add(k, v);
            }
            return result;
        }

        /// <summary>
        /// 检测登录状态
        /// </summary>
        /// <returns></returns>
        public bool CheckLoginStatus(ref string status, ref string RtnMsg)
        {
            // Queries only when a global user is logged in. Otherwise it returns false and leaves
            // status and RtnMsg as they were.
            if (AdvanceTBGlobalInfo.gUser!=null && AdvanceTBGlobalInfo.gUser.IsLogin)
            {
                string userguid = "";
                string methodName = "cs_checkloginstatus";
                try
                {
                    //获取参数
                    userguid = Convert.ToString(_arguments["userguid"]);
                    string interfaceName = Convert.ToString(_arguments["interfaceName"]);
                    Dictionary<string, string> paras = new Dictionary<string, string>
                    {
                        {"appkey", AppKey},
                        {"timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                        {"platformcode", PlatFormCode},
                        {"userguid", userguid},
                        {"productcode", BasicDB.Instance.FrmHomeType=="2"?(BasicDB.Instance.BQ_ProductGuid + "|DQ"):BasicDB.Instance.BQ_ProductGuid},
                        {"macaddress", ComFunction.GetLoginMacAddress()},
                    };
                    paras.Add("sign", GetSign(paras));
                    Dictionary<string, object> lDict = GetData(interfaceName, methodName, paras);
                    if (lDict.Count > 0)
                    {
                        Dictionary<string, object> dDict = JSONHelper.DeserializeObject<Dictionary<string, object>>(lDict["data"].ToString());
                        // status comes from data.status, and only "2" sets the message about a
                        // login from another location.
                        status = dDict["status"].ToString();
                        if (status == "2")
                        {
                            RtnMsg = "您的账号在异地登录，请重新登录";
                        }
                    }
                    // The result is true whenever RtnMsg is not exactly "" afterwards, so a caller
                    // that passes a non-empty or null RtnMsg gets true no matter what the status
                    // is.
                    return RtnMsg != "";
                }
                catch (Exception ex)
                {
                    // An exception reports status "3", which Do's status branch also treats as not
                    // logged in.
                    status = "3";
                    Golobal.Log.Error("CheckLoginStatus异常:" + userguid + ":" + ex.Message.ToString());
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获取随机的CSIS客服信息
        /// </summary>
        /// <returns></returns>
        public CSInfo GetRandomCsisOperator(String XiaQuCode)
        {


            // Same request as Do's getrandomcsisoperator case, but with a fixed interface and the
            // area code given as a parameter. It returns the first operator instead of storing it,
            // and returns null on an empty reply, an empty list or any exception. The reply's code
            // field is not checked.
            string methodName = "getrandomcsisoperator";
            try
            {
                //获取参数
                string interfaceName = "selfproductservice";
                Dictionary<string, string> paras = new Dictionary<string, string>
                        {
                            {"appkey", AppKey},
                            {"timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                            {"platformcode", PlatFormCode},
                            {"servicetime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                            {"servicexiaqu", XiaQuCode},
                        };
                paras.Add("sign", GetSign(paras));
                // The logged servicetime is read from the clock again, separately from the one
                // that was signed.
                Dictionary<string, string> logParas = new Dictionary<string, string>
                {
                    {"servicetime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                    {"servicexiaqu", XiaQuCode}
                };
                Dictionary<string, object> lDict = GetData(interfaceName, methodName, paras, logParas);
                if (lDict.Count > 0)
                {
                    List<CSInfo> csInfos = JSONHelper.DeserializeObject<List<CSInfo>>(JSONHelper.DeserializeObject<Dictionary<string, object>>(lDict["data"].ToString())["csisoperator"].ToString());
                    return csInfos.FirstOrDefault();

                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// PType "u" selects the user protocol and any other value the privacy protocol. Only the
        /// first entry is used, and "" is returned when the list is null or empty.
        /// </summary>
        public string GetSpecialAreaProtocolContent(string ZQCode,string ZQName,string PType="u")
        {
            List<ProtocolInfo> result= GetSpecialareaprotocalllist(ZQCode ,ZQName);
            if (result==null || result.Count==0)
            {
                return "";
            }
            ProtocolInfo first = result.FirstOrDefault();
            if (PType == "u")
            {
                return first.userprotocalcontent;
            }
            else
            {
                return first.privacyprotocalcontent;
            }


        }

        public List<ProtocolInfo> GetSpecialareaprotocalllist(string ZQCode,string ZQName)
        {

            // This request sends no platformcode. The empty othercondition is still signed as
            // "othercondition=".
            string methodName = "getspecialareaprotocalllist";
            try
            {
                //获取参数
                string interfaceName = "platformcommon";
                Dictionary<string, string> paras = new Dictionary<string, string>
                {
                    {"appkey", AppKey},
                    {"timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                    {"areaname", ZQName},
                    {"areacode", ZQCode},
                    {"othercondition", ""}
                };
                paras.Add("sign", GetSign(paras));
                Dictionary<string, string> logParas = new Dictionary<string, string>
                {
                    {"areaname", ZQName},
                    {"areacode", ZQCode}
                };
                Dictionary<string, object> lDict = GetData(interfaceName, methodName, paras, logParas);
                if (lDict.Count > 0)
                {                    
                    // Parsed without checking the code field; a reply without data or
                    // specialarealist throws and yields null.
                    return JSONHelper.DeserializeObject<List<ProtocolInfo>>(JSONHelper.DeserializeObject<Dictionary<string, object>>(lDict["data"].ToString())["specialarealist"].ToString());
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 发送【3.3.1 插入或更新CA锁数据】
        /// </summary>
        /// <returns></returns>
        public bool sendUserCAData()
        {
            // Sends a CA-lock record. The mixed-case keys ValidityStartDate and ValidityEndDate
            // sort ahead of the lowercase keys in the signed string.
            string userguid = "";
            string methodName = "sendusercadata";
            try
            {
                //获取参数
                userguid = Convert.ToString(_arguments["userguid"]);
                String interfaceName = "tbfwmessage";
                Dictionary<string, string> paras = new Dictionary<string, string>
                {
                    {"appkey", AppKey},
                    {"timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                    {"platformcode", PlatFormCode},
                    {"userguid", userguid},
                    {"username", Convert.ToString(_arguments["UserName"])},
                    {"regcode", Convert.ToString(_arguments["regcode"])},
                    {"serialnumber", Convert.ToString(_arguments["SerialNumber"])},
                    {"prefectureguid", Convert.ToString(_arguments["prefectureguid"])},
                    {"ValidityStartDate", Convert.ToString(_arguments["ValidityStartDate"])},
                    {"ValidityEndDate", Convert.ToString(_arguments["ValidityEndDate"])}
                };
                paras.Add("sign", GetSign(paras));
                Dictionary<string, object> lDict = GetData(interfaceName, methodName, paras);
                if (lDict.Count > 0)
                {
                    if (lDict["code"].ToString() == "1")
                    {
                        return true;
                    }
                    else
                    {
                        // When the server rejects the record, both the request parameters (sign
                        // included) and the reply are logged as plain JSON at Info level.
                        Golobal.Log.Info("sendUserCAData:" + JSONHelper.JsonSerializer(paras));
                        Golobal.Log.Info("sendUserCAData:" + JSONHelper.JsonSerializer(lDict));
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                Golobal.Log.Error("sendUserCAData异常:" + userguid + ":" + ex.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// 发送【3.3.1 插入或更新CA锁数据】
        /// </summary>
        /// <returns></returns>
        public bool sendUserCADataNew()
        {
            string userguid = "";
            // The new endpoint identifies the record by messageconfigguid = userguid + "_" +
            // SerialNumber, for example "u1_S9". The empty isopen, tixingtype and guoqiendnum
            // values are still signed as "key=".
            string methodName = "setmessageconfig_ca_tbfw";
            try
            {
                //获取参数
                userguid = Convert.ToString(_arguments["userguid"]);
                string serialnumber = Convert.ToString(_arguments["SerialNumber"]);
                String interfaceName = "newscommon";

                Dictionary<string, string> paras = new Dictionary<string, string>
                {
                    {"appkey", AppKey},
                    {"timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                    {"platformcode", PlatFormCode},
                    {"messageconfigguid", Convert.ToString(_arguments["userguid"])+"_"+serialnumber},
                    {"userguid", userguid},
                    {"username", Convert.ToString(_arguments["UserName"])},
                    {"serialnumber", Convert.ToString(_arguments["SerialNumber"])},
                    {"validitystartdate", Convert.ToString(_arguments["ValidityStartDate"])},
                    {"validityenddate", Convert.ToString(_arguments["ValidityEndDate"])},
                    {"isopen", ""},
                    {"tixingtype", ""},
                    {"guoqiendnum", "" },
                };
                paras.Add("sign", GetSign(paras));
                Dictionary<string, object> lDict = GetData(interfaceName, methodName, paras);
                if (lDict.Count > 0)
                {
                    if (lDict["code"].ToString() == "1")
                    {
                        return true;
                    }
                    else
                    {
                        Golobal.Log.Info("sendUserCADataNew:" + JSONHelper.JsonSerializer(paras));
                        Golobal.Log.Info("sendUserCADataNew:" + JSONHelper.JsonSerializer(lDict));
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                Golobal.Log.Error("sendUserCADataNew异常:" + userguid + ":" + ex.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// 检测平台消息条数接口
        /// </summary>
        /// <returns></returns>
        public bool checkMessage()
        {
            string userguid = "";
            // Reports only whether the server answered with code "1"; the message count in the
            // reply is not read.
            string methodName = "checkmessage";
            try
            {
                String interfaceName = "tbfwmessage";
                Dictionary<string, string> paras = new Dictionary<string, string>
                {
                    {"appkey", AppKey},
                    {"timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                    {"userguid", Convert.ToString(_arguments["userguid"])}
                };
                paras.Add("sign", GetSign(paras));
                Dictionary<string, object> lDict = GetData(interfaceName, methodName, paras);
                if (lDict.Count > 0)
                {
                    if (lDict["code"].ToString() == "1")
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                Golobal.Log.Error("checkmessage异常:" + userguid + ":" + ex.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// 检测平台消息条数接口
        /// </summary>
        /// <returns></returns>
        public bool checkMessageNew()
        {
            string userguid = "";
            // Requests page 1 with page size 1 and reports true only when pageinfo.totalnumcount
            // is above zero.
            string methodName = "getmessagelist_tbfw";
            try
            {
                String interfaceName = "newscommon";
                Dictionary<string, string> paras = new Dictionary<string, string>
                {
                    {"appkey", AppKey},
                    {"timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                    {"platformcode", PlatFormCode},
                    {"userguid", Convert.ToString(_arguments["userguid"])},
                    {"prefectureguid", BasicDB.Instance.ZhQ_Guid},
                    {"messagetype", ""},
                    {"currentpageindex", "1"},
                    {"pagesize", "1"},
                    {"pageinfo", ""},
                };
                paras.Add("sign", GetSign(paras));
                Dictionary<string, object> lDict = GetData(interfaceName, methodName, paras);
                if (lDict.Count > 0)
                {

                    Dictionary<string, object> dict = JSONHelper.DeserializeObject<Dictionary<string, object>>(lDict["data"].ToString());
                    // A data field that parses to null counts as no messages.
                    if (dict == null)
                    {
                        return false;
                    }
                    Dictionary<string, object> dict2 = JSONHelper.DeserializeObject<Dictionary<string, object>>(dict["pageinfo"].ToString());
                    int i = Convert.ToInt32(dict2["totalnumcount"]);

                    if (i > 0)
                    {
                        return true;
                    }

                }
                return false;
            }
            catch (Exception ex)
            {
                Golobal.Log.Error("checkmessage异常:" + userguid + ":" + ex.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// 检测机构消息
        /// </summary>
        /// <returns></returns>
        public bool checkUnitMessage()
        {
            // Goes through BridgeInvokeHel to the gateway rather than GetData, with no sign or
            // encryption. It returns true when countmessage is neither empty nor "{}", and a null
            // global user throws into the catch, giving false.
            try
            {
                Dictionary<string, string> paras = new Dictionary<string, string>
                {
                    {"targetUserID", AdvanceTBGlobalInfo.gUser.UserGuid},
                    {"platformcode", PlatFormCode}
                };
                string strErrMsg = "";
                String result = BridgeInvokeHel.Post<string>("unitymessage/message/countmessage", "gateway", "", paras, out strErrMsg);
                Dictionary<string, object> lDict = JSONHelper.DeserializeObject<Dictionary<string, object>>(result);
                if (lDict["countmessage"].ToString() != "" && lDict["countmessage"].ToString() != "{}")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Golobal.Log.Error(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 更新单位名称到标桥
        /// </summary>
        /// <returns></returns>
        public bool UpdateUserEnterpriseName()
        {

            string userguid = "";
            string companyname = "";
            // Sends basic as a JSON array of field/value pairs that sets company to the given name
            // and isconfirmcompany to "1"; the serialized text is part of the signed string.
            string methodName = "updateuserbasic";
            try
            {
                userguid = Convert.ToString(_arguments["userguid"]);
                companyname = Convert.ToString(_arguments["companyname"]);


                List<Dictionary<string, string>> userBasic = new List<Dictionary<string, string>>();
                Dictionary<string, string> dic1 = new Dictionary<string, string>()
                {
                    {"fieldname","company"},
                    {"fieldvalue",companyname},
                };
                userBasic.Add(dic1);
                Dictionary<string, string> dic2 = new Dictionary<string, string>()
                {
                    {"fieldname","isconfirmcompany"},
                    {"fieldvalue","1"},
                };
                userBasic.Add(dic2);

                String interfaceName = "usercommon";
                Dictionary<string, string> paras = new Dictionary<string, string>
                {

                    {"appkey", AppKey},
                    {"timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                    {"platformcode", PlatFormCode},
                    {"userguid", userguid},
                    {"basic", JSONHelper.JsonSerializer(userBasic)}
                };
                paras.Add("sign", GetSign(paras));
                Dictionary<string, object> lDict = GetData(interfaceName, methodName, paras);
                if (lDict.Count > 0)
                {
                    if (lDict["code"].ToString() == "1")
                    {
                        return true;
                    }
                    else
                    {
                        Golobal.Log.Info("UpdateUserBasic:" + JSONHelper.JsonSerializer(paras));
                        Golobal.Log.Info("UpdateUserBasic:" + JSONHelper.JsonSerializer(lDict));
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                Golobal.Log.Error("UpdateUserBasic:" + userguid + ":" + ex.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// 获取上次登录时间
        /// </summary>
        /// <returns></returns>
        public string GetLastLoginTime(ref string RtnMsg)
        {
            string lastLoginTime = "";
            // Returns "" when no user is logged in, when the reply is empty or on any exception.
            // isneedstorage is sent as the string "false".
            if (AdvanceTBGlobalInfo.gUser != null && AdvanceTBGlobalInfo.gUser.IsLogin)
            {
                string userguid = "";
                string methodName = "getlastlogintime";
                try
                {
                    //获取参数
                    userguid = Convert.ToString(_arguments["userguid"]);
                    string interfaceName = Convert.ToString(_arguments["interfaceName"]);
                    Dictionary<string, string> paras = new Dictionary<string, string>
                    {
                        {"appkey", AppKey},
                        {"timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                        {"platformcode", PlatFormCode},
                        {"userguid", userguid},
                        {"productcode", BasicDB.Instance.FrmHomeType=="2"?(BasicDB.Instance.BQ_ProductGuid + "|DQ"):BasicDB.Instance.BQ_ProductGuid},
                        {"macaddress", ComFunction.GetLoginMacAddress()},
                        {"isneedstorage", "false"},
                    };
                    paras.Add("sign", GetSign(paras));
                    Dictionary<string, object> lDict = GetData(interfaceName, methodName, paras);
                    if (lDict.Count > 0)
                    {
                        Dictionary<string, object> dDict = JSONHelper.DeserializeObject<Dictionary<string, object>>(lDict["data"].ToString());
                        lastLoginTime = dDict["lastlogintime"].ToString();
                    }
                    return lastLoginTime;
                }
                catch (Exception)
                {
                    lastLoginTime = "";
                    return lastLoginTime;
                }
            }
            else
            {
                return "";
            }
        }

        public List<VipProductInfo> GetAllAreaVipList()
        {
            // Fetches every TBFW product from the platform and keeps only the ones that belong to
            // this software. It returns null on an empty reply or any failure, including a
            // BQ_ProductGuid shorter than two characters.
            string methodName = "getepselfservice";
            try
            {
                string interfaceName = Convert.ToString(_arguments["interfaceName"]);
                Dictionary<string, string> paras = new Dictionary<string, string>
                {
                    {"appkey", AppKey},
                    {"timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                    {"platformcode", PlatFormCode},
                    {"moduletype", "TBFW"},
                };
                paras.Add("sign", GetSign(paras));
                Dictionary<string, object> lDict = GetData(interfaceName, methodName, paras);
                if (lDict.Count > 0)
                {
                    List<VipProductInfo> products = JSONHelper.DeserializeObject<List<VipProductInfo>>(lDict["data"].ToString())
                        //筛选出只适用于该软件的产品，因为标桥返回了所有标桥系列软件的产品号
                        .FindAll(p => p.ProductCode.StartsWith("TBFW_" + BasicDB.Instance.BQ_ProductGuid.Substring(0, 2)) && p.ProductCode.Contains("|"));
                    //解析出分区列表
                    products.ForEach(p => { p.DQList = p.ProductCode.Split('_')[1].Split('|')[1].Split(',').ToList(); });
                    return products;
                }
            }
            catch (Exception)
            { 
            }
            return null;
        }

        public string GetLightSoftPath()
        {
            try
            {
                string Para = "{\"ValidateData\":\"<VALIDATE_DATA>\",\"paras\":{\"RootGuid\":\"" + BasicDB.Instance.LightRootGuid + "\"}}";
                // Posted through ComFunction.InvokePost with neither sign nor SM2 encryption,
                // unlike GetData.
                string Result = ComFunction.InvokePost(_restUrl + "soft/getrealsoft", Para);
                // The reply has three nested JSON layers, UserArea → SoftDetail → SoftPath2; a
                // missing layer throws and the method returns null.
                Dictionary<string, object> dDict = JSONHelper.DeserializeObject<Dictionary<string, object>>(JSONHelper.DeserializeObject<Dictionary<string, object>>(JSONHelper.DeserializeObject<Dictionary<string, object>>(Result)["UserArea"].ToString())["SoftDetail"].ToString());
                return dDict["SoftPath2"].ToString();
            }
            catch
            {
                
            }
            return null;
        }
    }
}
