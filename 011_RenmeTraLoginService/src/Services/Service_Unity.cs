/*
 * Sends requests through BridgeInvokeHel.Post to "unityauth", "unityapplication" and "unityuser"
 * paths and turns the typed replies, described by the nested classes, into simple results:
 * authorization checks, remaining quota, consumption, product lookup, member info, an access token
 * and a VIP verdict. Post hands back a message through its out argument, which each public method
 * passes on through its Msg parameter. Most methods catch every exception and fall back to false,
 * null or an empty string. getmemberinfo and IsVipByUnity read the current user from
 * AdvanceTBGlobalInfo.gUser, so that global must be set before either method is called.
 */
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Core.Entities;
using System;
using System.Collections.Generic;

namespace RenmeTra.Login.Service.Services
{
    /// <summary>
    /// 后台底层相关接口
    /// </summary>
    public class Service_Unity
    {
        /// <summary>
        /// Always asks for an order URL by sending needorderurl as "1". The OrderUrl parameter is
        /// passed by ref but is not assigned here.
        /// </summary>
        public bool isauthorized(string UserGuid, string DanweiGuid, string ApplicationGuid, string FuncGuid, string platformCode, ref string OrderUrl, ref string Msg, string ClientGuid = "", string isorno = "", string filehash = "")
        {
            // filehash and isorno are not top-level keys; they are sent nested inside an anonymous
            // object under "scope", and both default to empty strings.
            Dictionary<string, object> paramss = new Dictionary<string, object>()
            {
                {"userguid",UserGuid},
                {"danweiguid",DanweiGuid},
                {"platformcode",platformCode},
                {"funcguid",FuncGuid},
                { "applicationguid",ApplicationGuid},
                { "clientguid",ClientGuid},
                { "needorderurl","1"},
                {"scope",new { filehash=filehash, isorno=isorno} }
            };
            try
            {
                var result = BridgeInvokeHel.Post<UnityAuthorized>("unityauth/auth/isauthorized", "gateway", "", paramss, out Msg);
                // The comparison ignores case, so "True" and "TRUE" both count. A null reply or a
                // null isauthorized field throws, and the catch below turns that into false.
                return result.isauthorized.ToLower() == "true";
            }
            catch
            {
                return false;
            }
           

        }
        public Remainingquality getremainingquality(string UserGuid, string FuncGuid, ref string OrderUrl, ref string Msg)
        {
            Dictionary<string, string> paramss = new Dictionary<string, string>()
            {
                {"userguid",UserGuid },
                {"funcguid",FuncGuid }
            };
            try
            {
                // The reply is returned unchanged. Any exception from the call makes the method
                // return null, so callers must check for null.
                var result = BridgeInvokeHel.Post<Remainingquality>("unityauth/auth/getremainingquality", "gateway", "", paramss, out Msg);
                return result;
            }
            catch
            {
                return null;
            }
           

        }

        public bool consume(string UserGuid, string DanweiGuid, string Clientguid, string FuncGuid, string platformCode, ref string OrderUrl, ref string Msg, string isorno = "", string filehash = "")
        {

            Dictionary<string, object> paramss = new Dictionary<string, object>()
        {
            {"userguid",UserGuid},
            {"danweiguid",DanweiGuid},
            {"platformcode",platformCode},
            {"funcguid",FuncGuid},
            { "clientguid",Clientguid},
            {"scope",new { filehash=filehash, isorno=isorno} }
        };
            try
            {
                var result = BridgeInvokeHel.Post<UnityAuthorizeConsume>("unityauth/auth/consume", "gateway", "", paramss, out Msg);
                // Only an isconsumed value of exactly "1" counts as consumed. A null reply
                // short-circuits to false before the field is read.
                return result != null && result.isconsumed.ToLower() == "1";
            }
            catch
            {
                return false;
            }
        }
        public string getproductinfo(string ApplicationGuid, ref string Msg)
        {
            Dictionary<string,string> paramss=new Dictionary<string, string>()
            {
                {"applicationguid",ApplicationGuid}
            };
            try
            {
                var result = BridgeInvokeHel.Post<CustomModel>("unityapplication/product/getproductinfo", "gateway", "", paramss, out Msg);
                // Only the first SKU is used, and its guid is lower-cased. An empty or null
                // skulist, or a null reply, throws and produces "".
                return result.skulist[0].skuguid.ToLower();
            }
            catch
            {
                return "";
            }
            
        }
        private string PlatformCode = "E01";
        /// <summary>
        /// 获取人员信息
        /// </summary>
        public UnityCustom getmemberinfo(string SoftwareDQ, ref string Msg)
        {
            EnterpriseEntity loginNowEnterprise = AdvanceTBGlobalInfo.gUser.nowEnterprise;
            string nowEnterpriseGuid = "";
            // Without a current enterprise, danweiguid is sent empty and the staff type is treated
            // as "0", so the member is never reported as an admin.
            if (loginNowEnterprise == null)
                nowEnterpriseGuid = "";
            else
                nowEnterpriseGuid = loginNowEnterprise.danweiguid;
           
            string stafftype = "0";
            if (loginNowEnterprise == null)
                stafftype = "0";
            else
                stafftype = loginNowEnterprise.stafftype;
            Dictionary<string, string> paramss = new Dictionary<string, string>()
            {
                {"userguid",AdvanceTBGlobalInfo.gUser.UserGuid },
                {"danweiguid",nowEnterpriseGuid },
                {"platformcode",SoftwareDQ },
                {"isadmin",stafftype=="1"?"1":"0" }

            };
            // This call is not wrapped in try/catch, so a failure in Post reaches the caller.
            var result = BridgeInvokeHel.Post<UnityCustom>("unityauth/member/getmemberinfo", "gateway", "", paramss, out Msg);
            var reqjson = JSONHelper.JsonSerializer(paramss);

            return result;

        }
        /// <summary>
        /// 获取token
        /// </summary>
        public string getaccesstoken(string loginid, ref  string Msg)
        {

            Dictionary<string, string> paramss = new Dictionary<string, string>()
            {
                {"loginid",loginid }
            };
            try
            {
                // The reply is read as a dictionary and its "accesstoken" entry is returned as a
                // string. A missing key throws KeyNotFoundException and yields "", and a null
                // value becomes "" through Convert.ToString.
                return Convert.ToString(BridgeInvokeHel.Post<Dictionary<string, object>>("unityuser/oauth2/getaccesstoken", "gateway", "", paramss, out Msg)["accesstoken"]);

            }
            catch (Exception)
            {
                return "";
            }

        }
        public bool IsVipByUnity(string SoftwareDQ, ref DateTime EndDate, ref string Msg)
        {
            // EndDate is reset to the epoch first, so callers get that value whenever the method
            // returns before an end time is computed.
            EndDate = new DateTime(1970, 1, 1);
            // This call sits outside the try block, so exceptions thrown inside getmemberinfo
            // propagate. A null result instead throws at the MemberInfo access below, and the
            // catch turns that into false with Msg set.
            UnityCustom UnityCustom = getmemberinfo(SoftwareDQ, ref Msg);
            try
            {
                if (UnityCustom.MemberInfo == null) throw new Exception("获取失败");
                UnityMemberInfo UnityMemberInfo = UnityCustom.MemberInfo;
                // Only MemberLevel "01" qualifies; any other level returns false and leaves
                // EndDate at the epoch.
                if (UnityMemberInfo.MemberLevel != "01")
                {
                    return false;
                }
                // EndTime is taken as milliseconds since the Unix epoch, shifted into local time.
                // For example, an EndTime of 86,400,000 gives an EndDate one day after the
                // local-time epoch.
                DateTime utcTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));

                EndDate = utcTime.AddMilliseconds((double)UnityMemberInfo.EndTime);

                // An end date already in the past returns false, but EndDate still holds the
                // computed expiry for the caller.
                if (EndDate < DateTime.Now)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                Msg = ex.Message;
                return false;
            }

        }
        /// <summary>
        /// Response shapes that BridgeInvokeHel.Post deserializes into; their property names match
        /// the fields the methods above read.
        /// </summary>
        public class UnityMemberInfo
        {
            public string DanWeiGuid { get; set; }
            public string MemberLevel { get; set; }
            public long StartTime { get; set; }
            public long EndTime { get; set; }
        }
        public class CustomModel
        {
            public string status { get; set; }
            public string msg { get; set; }
            
            public List<skulist> skulist;
        }
        public class skulist
        {
            public string skuname { get; set; }
            public string skuguid { get; set; }
            public string sellingprice { get; set; }
            public string marketprice { get; set; }
            public string expiredtime { get; set; }
            public string extinfo { get; set; }
        }
        public class UnityCustom
        {
            public string Status { get; set; }
            public string Msg { get; set; }
            public UnityMemberInfo MemberInfo { get; set; }

        }

        public class UnityAuthorized
        {
            public string isauthorized { get; set; }
        }
        public class Remainingquality
        {
            public string remainingquality { get; set; }
            public remainingqualitydetail remainingqualitydetail { get; set; }

        }
        public class remainingqualitydetail
        {
            public string remainingqualityo { get; set; }
            public string remainingqualityt { get; set; }
        }

        /// <summary>
        /// consume reads only isconsumed; remainingrights carries the rights detail that comes back
        /// with a consumption reply.
        /// </summary>
        public class UnityAuthorizeConsume
        {
            public string isconsumed { get; set; }
            public string isauthorized { get; set; }

            public RemainRights remainingrights { get; set; }
            public class RemainRights
            {
                public string rightname { get; set; }
                public string failuretime { get; set; }
                public string remainingquality { get; set; }
            }


        }
        public class PayPerViewModel
        {
            public overview overview { get; set; }
        }
        public class overview
        {
            public string availableuses { get; set; }//可使用次数
            public  string availableredemptions{ get; set; }
        }

    }
}
