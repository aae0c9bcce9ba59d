// Part of the platform server stand-in (see Program.cs): the Minonor SaaS service that the MinonorSaaSClient
// (Alvorio.Minonor.Api.MinonorSaas, used by 006 and 007) calls. The one app it knows has the secret given with
// --appsecret (ServerOptions.AppSecret); without one every call is refused.
//   POST AlvorioDCWebService/rest/oauth2/token  client_id, client_secret, grant_type=client_credentials
//        -> {"header":{"code":"200"},"custom":{"access_token","expires_in"}}
//   POST AlvorioDCWebService/rest/trader/minonor/v1/extractanbiaoyaoqiu  params={"content":…}
//        needs "Authorization: Bearer <access token>" and a ClientAuthToken signed with the secret over the params
//        digest; answers the numbered requirements of the text ("1．版面要求：…") as a list. It is a plain
//        stand-in of the AI extraction: it splits the numbered items, it does not understand them.
// Other SaaS calls have no stand-in and get the server's 404 answer.
using System;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace PlatformServer
{
    public static partial class Routes
    {
        static readonly ConcurrentDictionary<string, DateTime> MinonorAccessTokens = new ConcurrentDictionary<string, DateTime>();

        static string MinonorAnswer(Request r, int status, string code, string text, JObject custom = null)
        {
            r.StatusCode = status;
            var answer = new JObject { ["header"] = new JObject { ["code"] = code, ["text"] = text } };
            if (custom != null) answer["custom"] = custom;
            return answer.ToString(Newtonsoft.Json.Formatting.None);
        }

        static string MinonorForm(string body, string key)
        {
            foreach (var pair in (body ?? "").Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0 && Uri.UnescapeDataString(pair.Substring(0, eq).Replace('+', ' ')) == key)
                    return Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }
            return null;
        }

        [Route("AlvorioDCWebService/rest/oauth2/token")]
        public static string MinonorToken(Request r)
        {
            string secret = r.State.Options.AppSecret;
            if (MinonorForm(r.Body, "grant_type") != "client_credentials" || string.IsNullOrEmpty(secret)
                || MinonorForm(r.Body, "client_secret") != secret)
                return MinonorAnswer(r, 401, "401", "invalid_client");
            string token = Guid.NewGuid().ToString("N");
            MinonorAccessTokens[token] = DateTime.UtcNow.AddHours(2);
            return MinonorAnswer(r, 200, "200", "ok", new JObject { ["access_token"] = token, ["token_type"] = "bearer", ["expires_in"] = 7200 });
        }

        /// <summary>The params of a SaaS call, or null with the refusal text in error.</summary>
        static JObject MinonorOpen(Request r, out string error)
        {
            error = null;
            string auth = r.Headers["Authorization"] ?? "";
            if (!auth.StartsWith("Bearer ") || !MinonorAccessTokens.TryGetValue(auth.Substring(7), out var expires) || expires < DateTime.UtcNow)
            {
                error = "access token missing or expired";
                return null;
            }
            string paramsJson = MinonorForm(r.Body, "params") ?? "";
            string[] token = (r.Headers["ClientAuthToken"] ?? "").Split('.');
            JObject claims = null;
            if (token.Length == 2)
            {
                using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(r.State.Options.AppSecret ?? "")))
                {
                    if (MinonorBase64Url(hmac.ComputeHash(Encoding.UTF8.GetBytes(token[0]))) == token[1])
                        claims = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(MinonorUnBase64Url(token[0]))));
                }
            }
            if (claims == null)
            {
                error = "ClientAuthToken signature invalid";
                return null;
            }
            long age = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - (long)claims["timestamp"];
            if (Math.Abs(age) > 5 * 60 * 1000)
            {
                error = "ClientAuthToken expired";
                return null;
            }
            if ((string)claims["digest"] != Sha(paramsJson))
            {
                error = "params do not match the ClientAuthToken digest";
                return null;
            }
            return JObject.Parse(paramsJson);
        }

        static string MinonorBase64Url(byte[] data) => Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        static string MinonorUnBase64Url(string text)
        {
            text = text.Replace('-', '+').Replace('_', '/');
            return text + new string('=', (4 - text.Length % 4) % 4);
        }

        [Route("AlvorioDCWebService/rest/trader/minonor/v1/extractanbiaoyaoqiu")]
        public static string MinonorExtractAnBiaoYaoQiu(Request r)
        {
            var param = MinonorOpen(r, out string error);
            if (param == null) return MinonorAnswer(r, 401, "401", error);
            string content = (string)param["content"] ?? "";
            var items = new JArray();
            // "1．版面要求：…2．颜色要求：…": a number, a dot, a heading up to the colon, then the text up to the next item.
            var matches = Regex.Matches(content, @"(?<no>\d+)\s*[．.、]\s*(?<name>[^：:。]{1,20})[：:](?<text>.*?)(?=\d+\s*[．.、]\s*[^：:。]{1,20}[：:]|$)", RegexOptions.Singleline);
            foreach (Match m in matches)
                items.Add(new JObject { ["no"] = m.Groups["no"].Value, ["name"] = m.Groups["name"].Value.Trim(), ["requirement"] = m.Groups["text"].Value.Trim() });
            if (items.Count == 0)
                return MinonorAnswer(r, 200, "400", "未找到暗标要求");
            return MinonorAnswer(r, 200, "200", "提取成功", new JObject { ["anbiaoyaoqiuresult"] = items });
        }
    }
}
