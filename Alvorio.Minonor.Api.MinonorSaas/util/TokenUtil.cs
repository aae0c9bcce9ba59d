using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Alvorio.Minonor.Api.MinonorSaas.util
{
    /// <summary>
    /// ClientAuthToken of the SaaS calls: base64url(JSON {appid, timestamp, nonce, claims...}) + "." +
    /// base64url(HMAC-SHA256(secret, first part)). The service recomputes the signature with the app's secret.
    /// </summary>
    public static class TokenUtil
    {
        public static string createToken(string appId, string secret, Dictionary<string, string> claims)
        {
            var payload = new JObject
            {
                ["appid"] = appId,
                ["timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                ["nonce"] = Guid.NewGuid().ToString("N")
            };
            if (claims != null)
            {
                foreach (var claim in claims)
                {
                    payload[claim.Key] = claim.Value;
                }
            }
            string body = Base64Url(Encoding.UTF8.GetBytes(payload.ToString(Formatting.None)));
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(secret ?? "")))
            {
                return body + "." + Base64Url(hmac.ComputeHash(Encoding.UTF8.GetBytes(body)));
            }
        }

        /// <summary>Lower-case hex SHA-256 of the UTF-8 text (the "digest" claim that binds a token to its params).</summary>
        public static string sha256Hex(string text)
        {
            using (var sha = SHA256.Create())
            {
                var sb = new StringBuilder();
                foreach (byte b in sha.ComputeHash(Encoding.UTF8.GetBytes(text ?? "")))
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        static string Base64Url(byte[] data) => Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }
}
