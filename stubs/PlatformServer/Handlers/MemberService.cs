// Part of the platform server stand-in (see Program.cs): the member web service (SOAP 1.1, .asmx style) that the
// member-info dialog (002 LorroLin) calls: getDanweiType, GetAllQyAndRyInfo, GetQyXinXi, DoMethod, GetExtProjectInfor.
// It answers from a member file it is given: State.Bag["memberfile"] (in-process) or the environment variable
// PLATFORMSERVER_MEMBERS. The file is JSON: {"members":[{"loginid":"…","certsn":"…","dognum":"…",
// "danweitype":"1|施工单位;2|监理单位","msg":"","infos":{"1":"<member xml>",…},"extinfo":"<Root>…</Root>"}]}.
// GET <path>?wsdl describes the methods; POST <path> with a SOAP envelope calls one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;
using Newtonsoft.Json.Linq;

namespace PlatformServer
{
    public static partial class Routes
    {
        const string MemberNs = "http://tempuri.org/";

        static readonly Dictionary<string, string[]> MemberMethods = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "getDanweiType", new[] { "validateCode", "caType", "reserve", "certSN", "unitName", "loginID", "dogNum" } },
            { "GetAllQyAndRyInfo", new[] { "validateCode", "caType", "reserve", "certSN", "loginID", "danweiType" } },
            { "GetQyXinXi", new[] { "validateCode", "caType", "reserve", "dogNum", "danweiType" } },
            { "DoMethod", new string[0] },
            { "GetExtProjectInfor", new[] { "validateCode", "caType", "reserve", "certSN", "loginID", "zbFileGuid" } },
        };

        [Route("member/*")]
        public static string MemberService(Request r)
        {
            r.ContentType = "text/xml; charset=utf-8";
            if (string.IsNullOrWhiteSpace(r.Body))
                return MemberWsdl();

            var doc = new XmlDocument();
            doc.LoadXml(r.Body);
            var call = doc.GetElementsByTagName("Body", "http://schemas.xmlsoap.org/soap/envelope/")[0]?.FirstChild;
            while (call != null && call.NodeType != XmlNodeType.Element) call = call.NextSibling;
            if (call == null || !MemberMethods.TryGetValue(call.LocalName, out var names))
            {
                r.StatusCode = 500;
                return SoapFault("unknown method " + call?.LocalName);
            }
            var args = names.ToDictionary(n => n, n => call.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == n)?.InnerText ?? "");
            string result;
            switch (names.Length == 0 ? "domethod" : call.LocalName.ToLowerInvariant())
            {
                case "domethod":
                    result = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    break;
                case "getdanweitype":
                    {
                        var m = FindMember(r.State, args);
                        result = m == null
                            ? new JObject { ["msg"] = "企业账号不存在", ["danweitype"] = "" }.ToString()
                            : new JObject { ["msg"] = (string)m["msg"] ?? "", ["danweitype"] = (string)m["danweitype"] ?? "" }.ToString();
                        break;
                    }
                case "getextprojectinfor":
                    result = (string)FindMember(r.State, args)?["extinfo"] ?? "<Root/>";
                    break;
                default: // GetAllQyAndRyInfo / GetQyXinXi: the member's data for the chosen unit type
                    result = (string)FindMember(r.State, args)?["infos"]?[args["danweiType"]] ?? "<Root/>";
                    break;
            }
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                + "<" + call.LocalName + "Response xmlns=\"" + MemberNs + "\"><" + call.LocalName + "Result>" + SecurityElement.Escape(result)
                + "</" + call.LocalName + "Result></" + call.LocalName + "Response></soap:Body></soap:Envelope>";
        }

        /// <summary>The member named by the company code, certificate serial or dongle number in the call.</summary>
        static JObject FindMember(State state, Dictionary<string, string> args)
        {
            var file = state.Bag.TryGetValue("memberfile", out var f) ? f as string : Environment.GetEnvironmentVariable("PLATFORMSERVER_MEMBERS");
            if (string.IsNullOrEmpty(file) || !File.Exists(file)) return null;
            var members = JObject.Parse(File.ReadAllText(file))["members"] as JArray;
            bool Match(JObject m, string key) => args.TryGetValue(key, out var v) && !string.IsNullOrEmpty(v) && string.Equals((string)m[key.ToLowerInvariant()], v, StringComparison.OrdinalIgnoreCase);
            // Calls that carry no identity (GetQyXinXi in company-code mode) are told by their validation
            // code, which the client makes from the identity: MD5("靠我来找你，" + certsn + loginid + dognum + "，保证数据安全").
            bool MatchCode(JObject m) => string.Equals(ValidateCode("靠我来找你，" + m["certsn"] + m["loginid"] + m["dognum"] + "，保证数据安全"), args["validateCode"], StringComparison.OrdinalIgnoreCase);
            return members?.OfType<JObject>().FirstOrDefault(m => Match(m, "loginID") || Match(m, "certSN") || Match(m, "dogNum"))
                ?? (args.ContainsKey("validateCode") ? members?.OfType<JObject>().FirstOrDefault(MatchCode) : null);
        }

        static string ValidateCode(string text)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("X2")));
        }

        static string MemberWsdl()
        {
            var sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?><wsdl:definitions xmlns:wsdl=\"http://schemas.xmlsoap.org/wsdl/\" xmlns:s=\"http://www.w3.org/2001/XMLSchema\" targetNamespace=\"" + MemberNs + "\">");
            sb.Append("<wsdl:types><s:schema elementFormDefault=\"qualified\" targetNamespace=\"" + MemberNs + "\">");
            foreach (var m in MemberMethods)
            {
                sb.Append("<s:element name=\"" + m.Key + "\"><s:complexType><s:sequence>");
                foreach (var p in m.Value) sb.Append("<s:element minOccurs=\"0\" maxOccurs=\"1\" name=\"" + p + "\" type=\"s:string\"/>");
                sb.Append("</s:sequence></s:complexType></s:element>");
            }
            sb.Append("</s:schema></wsdl:types></wsdl:definitions>");
            return sb.ToString();
        }

        static string SoapFault(string message) =>
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><soap:Fault><faultcode>soap:Client</faultcode><faultstring>"
            + SecurityElement.Escape(message) + "</faultstring></soap:Fault></soap:Body></soap:Envelope>";
    }
}
