using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace Alvorio.Minonor.Api.MinonorSaas.util
{
    /// <summary>Form posts to the SaaS service; an error status still gives its body back.</summary>
    public static class HttpClientUtil
    {
        /// <summary>Posts a form body (e.g. the oauth2 client_credentials request) and returns the reply text.</summary>
        public static string postBodyToken(string url, string body)
        {
            return postBody(url, body, null);
        }

        public static string postBody(string url, string body, IDictionary<string, string> headers)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.Timeout = 20000;
            if (headers != null)
            {
                foreach (var header in headers)
                {
                    request.Headers[header.Key] = header.Value;
                }
            }
            byte[] payload = Encoding.UTF8.GetBytes(body ?? "");
            request.ContentLength = payload.Length;
            using (var stream = request.GetRequestStream())
            {
                stream.Write(payload, 0, payload.Length);
            }

            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse errorResponse)
            {
                response = errorResponse;
            }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
