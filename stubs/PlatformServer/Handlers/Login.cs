// Part of the platform server stand-in (see Program.cs): what 011 RenmeTra.Login.Service calls —
// usercommon/<method> (SM2 body, SM3 sign), the unity gateway (VIP, authorisation, consume), the mobile-certificate
// QR create/query, the server time and platform (prefecture) info — plus the admin calls only tests make.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PlatformServer
{
    public static partial class Routes
    {
        static string Bq(bool ok, string msg, object data = null) =>
            JsonConvert.SerializeObject(new { code = ok ? "1" : "0", msg = msg ?? "", data = data ?? new { } });

        static string Gateway(bool ok, string text, object custom = null) =>
            JsonConvert.SerializeObject(new { status = new { code = ok ? "1" : "0", text = text ?? "" }, custom });

        static long NowMs() => (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;

        static string Sha(string text)
        {
            using (var sha = SHA256.Create())
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(text ?? "")).Select(b => b.ToString("x2")));
        }

        /// <summary>Opens an SM2 body (or takes plain JSON) and checks its sign; null when refused.</summary>
        static Dictionary<string, string> OpenSigned(Request r, out string error)
        {
            error = null;
            string json = r.Body;
            if (r.Json == null)
            {
                if (string.IsNullOrEmpty(r.State.Options.Sm2PrivateKey)) { error = "服务器未配置SM2私钥"; return null; }
                try { json = Crypto.Sm2Decrypt(r.Body, r.State.Options.Sm2PrivateKey); }
                catch (Exception ex) { error = "报文解密失败：" + ex.Message; return null; }
            }
            var paras = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
            if (!string.IsNullOrEmpty(r.State.Options.AppSecret))
            {
                paras.TryGetValue("sign", out var sign);
                if (!string.Equals(sign, Crypto.Sign(paras, r.State.Options.AppSecret), StringComparison.OrdinalIgnoreCase)) { error = "签名校验失败"; return null; }
            }
            return paras;
        }

        static string P(Dictionary<string, string> p, string key) => p.TryGetValue(key, out var v) ? v ?? "" : "";

        static object UserRecord(Request r, JObject u)
        {
            string guid = (string)u["userguid"];
            bool paid = r.State.IsPaid(guid);
            var basic = new
            {
                userguid = guid,
                username = (string)u["username"] ?? "",
                petname = (string)u["petname"] ?? "",
                phone = (string)u["phone"] ?? "",
                danweiname = (string)u["danweiname"] ?? "",
                danweiguid = (string)u["danweiguid"] ?? "",
                headpicurl = (string)u["headpicurl"] ?? "",
                areacode = (string)u["areacode"] ?? "",
                password = Sha((string)u["password"]),
                IsVIP = paid ? "1" : "0",
                tbfwvipno = "",
                ExpireDate = paid ? DateTime.Now.AddYears(1).ToString("yyyy-MM-dd HH:mm:ss") : "",
                IfAllAreasVIP = false,
                JctVIP = "0",
                JctExpireDate = "",
                Company = (string)u["danweiname"] ?? "",
                IsConfirmCompany = "1",
            };
            var enterprise = string.IsNullOrEmpty(basic.danweiguid) ? new object[0] : new object[]
            {
                new { danweiguid = basic.danweiguid, danweiname = basic.danweiname, stafftype = "1", isuse = "1", auditstatus = "3" }
            };
            return new { basic, asset = new object[0], enterprise };
        }

        [Route("usercommon/*")]
        [Route("newscommon/sendsmsverificode")]
        public static string UserCommon(Request r)
        {
            var paras = OpenSigned(r, out var error);
            if (paras == null) return Bq(false, error);
            string method = r.Path.Substring(r.Path.LastIndexOf('/') + 1);
            if (method.StartsWith("cs_")) method = method.Substring(3);
            string phone = P(paras, "phone"), mode = P(paras, "modetype");
            switch (method)
            {
                case "sendsmsverificode":
                case "sendsmscode_mw":
                    if (string.IsNullOrEmpty(phone)) return Bq(false, "手机号为空");
                    r.State.SmsCodes[phone] = new Random().Next(100000, 999999).ToString();
                    return Bq(true, "", new { status = "true" });
                case "checkisregistered":
                    return Bq(true, "", new { status = r.State.FindUser("phone", phone) != null ? "true" : "false" });
                case "userregister":
                    if (mode == "3")
                    {
                        if (!SmsOk(r, phone, P(paras, "smsverificode"))) return Bq(false, "验证码错误");
                        if (r.State.FindUser("phone", phone) != null) return Bq(false, "该手机号已注册");
                        var u = r.State.AddUser(new JObject { ["userguid"] = Guid.NewGuid().ToString(), ["phone"] = phone, ["username"] = phone });
                        return Bq(true, "", UserRecord(r, u));
                    }
                    if (mode == "11")
                    {
                        if (string.IsNullOrEmpty(P(paras, "certdognum"))) return Bq(false, "证书号为空");
                        var u = r.State.FindUser("certdognum", P(paras, "certdognum")) ?? r.State.AddUser(new JObject
                        {
                            ["userguid"] = Guid.NewGuid().ToString(), ["certdognum"] = P(paras, "certdognum"), ["username"] = P(paras, "certdanweiname"), ["danweiname"] = P(paras, "certdanweiname")
                        });
                        return Bq(true, "", UserRecord(r, u));
                    }
                    return Bq(false, "不支持的注册方式");
                case "userlogin":
                {
                    JObject u = null;
                    if (mode == "1")
                    {
                        u = r.State.FindUser("phone", phone) ?? r.State.FindUser("username", phone);
                        if (u == null || (string)u["password"] != P(paras, "password")) return Bq(false, "账号或密码错误");
                    }
                    else if (mode == "3")
                    {
                        u = r.State.FindUser("phone", phone);
                        if (u == null) return Bq(false, "该手机号未注册");
                        if (!SmsOk(r, phone, P(paras, "smsverificode"))) return Bq(false, "验证码错误");
                        r.State.SmsCodes.TryRemove(phone, out _);
                    }
                    else if (mode == "11")
                    {
                        u = r.State.FindUser("certdognum", P(paras, "certdognum"));
                        if (u == null) return Bq(false, "该证书未绑定账号");
                    }
                    else return Bq(false, "不支持的登录方式");
                    return Bq(true, "", UserRecord(r, u));
                }
                case "getuserdetail":
                {
                    var u = r.State.FindUser("userguid", P(paras, "userguid")) ?? r.State.FindUser("phone", phone);
                    return u == null ? Bq(false, "用户不存在") : Bq(true, "", UserRecord(r, u));
                }
                case "checkloginstatus":
                    return Bq(true, "", new { status = "1" });
                case "userlogout":
                    return Bq(true, "", new { status = "true" });
                default:
                    return Bq(false, "不支持的接口：" + method);
            }
        }

        /// <summary>017 CAModelViewModel sends the user's CA certificate: bound to the user, so a CA login (mode 11) finds it.</summary>
        [Route("tbfwmessage/sendusercadata")]
        public static string SendUserCaData(Request r)
        {
            var paras = OpenSigned(r, out var error);
            if (paras == null) return Bq(false, error);
            var u = r.State.FindUser("userguid", P(paras, "userguid"));
            if (u == null || string.IsNullOrEmpty(P(paras, "serialnumber"))) return Bq(false, "用户或证书号为空");
            u["certdognum"] = P(paras, "serialnumber");
            return Bq(true, "", new { status = "true" });
        }

        static bool SmsOk(Request r, string phone, string code) =>
            !string.IsNullOrEmpty(code) && r.State.SmsCodes.TryGetValue(phone ?? "", out var sent) && sent == code;

        [Route("tool/getcurrenttimestamp")]
        public static string TimeStamp(Request r)
        {
            r.ContentType = "text/plain; charset=utf-8";
            return NowMs().ToString();
        }

        /// <summary>Platform (prefecture) info: 011 Service_Platform posts {prefectureguid}.</summary>
        [Route("platformcommon/getprefectureinfo")]
        public static string PrefectureInfo(Request r)
        {
            string guid = (string)r.Json?["prefectureguid"] ?? r.Query["prefectureguid"];
            var info = FindPrefecture(r, guid);
            return info == null ? Bq(false, "未找到分区信息：" + guid) : Bq(true, "", info);
        }

        static JObject FindPrefecture(Request r, string guid) => r.State.Prefectures.FirstOrDefault(p =>
            string.Equals((string)p["prefectureguid"] ?? (string)p["basic"]?["prefectureguid"], guid, StringComparison.OrdinalIgnoreCase));

        /// <summary>The same record as the static file the platform serves (009 PlatformService).</summary>
        [Route("attachstorage/prefecture/*")]
        [Route("web/attachstorage/prefecture/*")]
        public static string PrefectureFile(Request r)
        {
            var parts = r.Path.Split('/');
            string guid = parts.Length >= 2 ? parts[parts.Length - 2] : "";
            var info = FindPrefecture(r, guid);
            return info == null ? Gateway(false, "未找到分区信息") : Gateway(true, "", info);
        }

        /// <summary>The purchase page (BQ_FunVipUrl): nothing can be bought here, every user stays unpaid.</summary>
        [Route("buy")]
        public static string Buy(Request r)
        {
            r.ContentType = "text/html; charset=utf-8";
            return "<html><body><h3>购买/续费</h3><p>本地替身服务不提供购买。</p></body></html>";
        }

        // ---- unity gateway (Alvorio.Ztb.ApiClient HttpUtil4Api posts JSON to <epaas-url>/<service>/<method>) ----

        static string UserOf(Request r) => (string)r.Json?["userguid"] ?? "";

        [Route("gateway/unityauth/auth/isauthorized")]
        [Route("service/gateway/unityauth/auth/isauthorized")]
        public static string IsAuthorized(Request r) =>
            Gateway(true, "", new { isauthorized = r.State.IsPaid(UserOf(r)) ? "true" : "false", orderurl = "" });

        [Route("gateway/unityauth/auth/getremainingquality")]
        [Route("service/gateway/unityauth/auth/getremainingquality")]
        public static string RemainingQuality(Request r)
        {
            int left = r.State.Paid.TryGetValue(UserOf(r), out var n) ? n : 0;
            return Gateway(true, "", new { remainingquality = left.ToString(), remainingqualitydetail = new { remainingqualityo = left.ToString(), remainingqualityt = "0" } });
        }

        [Route("gateway/unityauth/auth/consume")]
        [Route("service/gateway/unityauth/auth/consume")]
        public static string Consume(Request r)
        {
            string user = UserOf(r);
            bool done = false;
            if (r.State.Paid.TryGetValue(user, out var n) && n > 0) done = r.State.Paid.TryUpdate(user, n - 1, n);
            int left = r.State.Paid.TryGetValue(user, out var m) ? m : 0;
            return Gateway(true, "", new { isconsumed = done ? "1" : "0", isauthorized = r.State.IsPaid(user) ? "true" : "false", remainingrights = new { rightname = "", failuretime = "", remainingquality = left.ToString() } });
        }

        [Route("gateway/unityauth/member/getmemberinfo")]
        [Route("service/gateway/unityauth/member/getmemberinfo")]
        public static string MemberInfo(Request r)
        {
            bool paid = r.State.IsPaid(UserOf(r));
            return Gateway(true, "", new
            {
                Status = "1", Msg = "",
                MemberInfo = new { DanWeiGuid = (string)r.Json?["danweiguid"] ?? "", MemberLevel = paid ? "01" : "00", StartTime = paid ? NowMs() : 0, EndTime = paid ? NowMs() + 365L * 86400000 : 0 }
            });
        }

        [Route("gateway/unityapplication/product/getproductinfo")]
        [Route("service/gateway/unityapplication/product/getproductinfo")]
        public static string ProductInfo(Request r) =>
            Gateway(true, "", new { skulist = new[] { new { skuguid = "sku-" + ((string)r.Json?["applicationguid"] ?? "") } } });

        // ---- mobile-certificate QR sign-in ----

        [Route("rest/mcert/frame/qrinfo/createqr")]
        public static string CreateQr(Request r)
        {
            string id = Guid.NewGuid().ToString("N");
            var qrinfo = r.Json?["body"]?["qrinfo"] as JObject ?? new JObject();
            r.State.QrSessions[id] = new JObject { ["qrstatus"] = "01", ["qrinfo"] = qrinfo };
            r.State.LastQrCodeId = id;
            return Gateway(true, "", new { qrcodeid = id, content = (string)null, qrstatus = "01" });
        }

        [Route("rest/mcert/frame/qrinfo/queryqrresult")]
        public static string QueryQr(Request r)
        {
            string id = (string)r.Json?["body"]?["qrcodeid"] ?? "";
            if (!r.State.QrSessions.TryGetValue(id, out var s)) return Gateway(false, "二维码不存在或已过期");
            return Gateway(true, "", new { qrcodeid = id, qrstatus = (string)s["qrstatus"], qrinfo = s["qrinfo"] });
        }

        // ---- admin calls: only tests make them ----

        /// <summary>POST {userguid, paid (default true), uses (default 10)}: marks the user paid (or not).</summary>
        [Route("admin/setpaid")]
        public static string SetPaid(Request r)
        {
            string user = (string)r.Json?["userguid"] ?? "";
            if ((bool?)r.Json?["paid"] == false) r.State.Paid.TryRemove(user, out _);
            else r.State.Paid[user] = (int?)r.Json?["uses"] ?? 10;
            return Gateway(true, "", new { userguid = user, paid = r.State.IsPaid(user) });
        }

        /// <summary>GET ?phone=: the SMS code last "sent" to that phone (what the phone would show).</summary>
        [Route("admin/smscode")]
        public static string SmsCode(Request r)
        {
            string phone = r.Query["phone"] ?? (string)r.Json?["phone"] ?? "";
            return r.State.SmsCodes.TryGetValue(phone, out var code) ? Gateway(true, "", new { phone, code }) : Gateway(false, "没有发给该手机的验证码");
        }

        /// <summary>POST {qrcodeid (default: the last created), phone}: the user's phone app scans and confirms the QR.</summary>
        [Route("admin/qrscan")]
        public static string QrScan(Request r)
        {
            string id = (string)r.Json?["qrcodeid"] ?? r.State.LastQrCodeId ?? "";
            var u = r.State.FindUser("phone", (string)r.Json?["phone"]);
            if (u == null || !r.State.QrSessions.TryGetValue(id, out var s)) return Gateway(false, "用户或二维码不存在");
            var qrinfo = (JObject)s["qrinfo"];
            qrinfo["certobject"] = new JObject { ["dognum"] = (string)u["certdognum"] ?? ("BZT" + (string)u["phone"]) };
            qrinfo["ext"] = new JObject { ["usermobile"] = (string)u["phone"], ["uname"] = (string)u["username"], ["unitname"] = (string)u["danweiname"] ?? "" };
            s["qrstatus"] = "02";
            return Gateway(true, "", new { qrcodeid = id, qrstatus = "02" });
        }
    }
}
