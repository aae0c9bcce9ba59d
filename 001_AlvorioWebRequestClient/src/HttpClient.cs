/*
 * Sends synchronous GET and POST requests with HttpWebRequest and returns the response body as a
 * string, or parses it into T. Each Request overload first turns its parameter (a string, a
 * dictionary or an entity) into one string. The string overload then dispatches to Get, which
 * appends that string to the URL as a query, or to Post, which sends it as the body. Two settings
 * fixed at construction steer this: _reqParamType chooses how POST parameters are encoded and
 * which Content-Type is sent, and _serializeType chooses the Raw body format and how responses are
 * parsed. Failures caught in Post and Get are logged through a shared static LogHelper and
 * rethrown.
 */
using Alvorio.WebRequestClient.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using Alvorio.WebRequestClient.Extensions;

namespace Alvorio.WebRequestClient
{
    /// <summary>
    /// Http请求处理类，支持GET，POST请求
    /// </summary>
    public class HttpClient
    {
        private readonly ReqParamType _reqParamType;
        private readonly SerializeType _serializeType;

        /// <summary>
        /// One logger shared by all instances; it is used only on the failure paths of Post and
        /// Get.
        /// </summary>
        private static readonly LogHelper _log = new LogHelper();

        /// <summary>
        /// Computed once when the class is initialised, so every instance and every multipart
        /// request uses the same boundary. The FormData body builder and the Content-Type header in
        /// Post both read this field, which keeps the two in agreement.
        /// </summary>
        private static readonly string _boundary = "--" + DateTime.Now.Ticks.ToString("x");


        public HttpClient(ReqParamType reqParamType, SerializeType serializeType)
        {
            _reqParamType = reqParamType;
            _serializeType = serializeType;
        }


        #region 请求类型为字符型

        /// <summary>
        /// 执行HTTP请求
        /// </summary>
        /// <param name="method">请求类型</param>
        /// <param name="url">URL</param>
        /// <param name="param">请求参数</param>
        public string Request(ReqMethodType method, string url, string param, Dictionary<string, string> headers = null)
        {
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentNullException("url not found.");
            }

            // Enum names are upper-cased before comparison, so ReqMethodType.Post and
            // ReqMethodType.Get match. Any other member of the enum throws
            // EntryPointNotFoundException instead of sending a request.
            switch (method.ToString().ToUpper())
            {
                case "POST":
                    return Post(url, param, headers);

                case "GET":
                    return Get(url, param, headers);

                default:
                    throw new EntryPointNotFoundException("not match http request type of " + method.ToString());
            }
        }

        /// <summary>
        /// 执行HTTP请求并将请求结果反序列化为T对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="method">请求类型</param>
        /// <param name="url">URL</param>
        /// <param name="param">请求参数</param>
        /// <param name="headers"></param>
        /// <returns>T</returns>
        public T Request<T>(ReqMethodType method, string url, string param, Dictionary<string, string> headers = null)
            where T : class
        {
            // The request's string result is parsed with the instance's _serializeType, and parse
            // errors propagate from DeserializeObject.
            return Request(method, url, param, headers).DeserializeObject<T>(_serializeType);
        }
        #endregion


        #region 请求类型为字典型
        /// <summary>
        /// 执行HTTP请求
        /// </summary>
        /// <param name="method">请求类型</param>
        /// <param name="url">URL</param>
        /// <param name="param">请求参数</param>
        public string Request(ReqMethodType method, string url, Dictionary<string, string> param, Dictionary<string, string> headers = null)
        {
            string strParam;

            // Every method other than POST gets the same key/value string as a Form post, and Get
            // then appends it to the URL. _reqParamType only matters for POST.
            if (method != ReqMethodType.Post)
            {
                strParam = param.ToKeyValueUrlEncodeString();
            }
            else
            {
                switch (_reqParamType)
                {
                    case ReqParamType.Json:
                        strParam = JsonConvert.SerializeObject(param);
                        break;

                    case ReqParamType.Form:
                        strParam = param.ToKeyValueUrlEncodeString();
                        break;

                    // The dictionary is written as multipart text with the shared _boundary,
                    // matching the boundary that Post puts in the Content-Type header.
                    case ReqParamType.FormData:
                        strParam = param.ToFormDataString(_boundary);
                        break;

                    case ReqParamType.Raw:
                        // Raw uses _serializeType, so the same setting decides the body format
                        // here and the response parsing in the generic overload.
                        strParam = param.SerializeObject(_serializeType);
                        break;

                    default:
                        throw new Exception("http request type not found");
                }
            }

            return Request(method, url, strParam, headers);
        }

        /// <summary>
        /// 执行HTTP请求并将请求结果反序列化为T对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="method">请求类型</param>
        /// <param name="url">URL</param>
        /// <param name="param">请求参数</param>
        /// <param name="headers"></param>
        /// <returns>T</returns>
        public T Request<T>(ReqMethodType method, string url, Dictionary<string, string> param, Dictionary<string, string> headers = null)
            where T : class
        {
            return Request(method, url, param, headers).DeserializeObject<T>(_serializeType);
        }
        #endregion


        #region 请求类型为实体类型
        /// <summary>
        /// 执行HTTP请求
        /// </summary>
        /// <param name="method">请求类型</param>
        /// <param name="url">URL</param>
        /// <param name="param">请求参数</param>
        public string Request<T>(ReqMethodType method, string url, T param, Dictionary<string, string> headers = null)
            where T : class
        {
            string strParam;

            if (method != ReqMethodType.Post)
            {
                // The entity is first flattened to a dictionary by ToDictionary, then encoded
                // exactly as in the dictionary overload; only Json and Raw serialise the entity
                // itself.
                strParam = param.ToDictionary().ToKeyValueUrlEncodeString();
            }
            else
            {
                switch (_reqParamType)
                {
                    case ReqParamType.Json:
                        strParam = JsonConvert.SerializeObject(param);
                        break;

                    case ReqParamType.Form:
                        strParam = param.ToDictionary().ToKeyValueUrlEncodeString();
                        break;

                    case ReqParamType.FormData:
                        strParam = param.ToDictionary().ToFormDataString(_boundary);
                        break;

                    case ReqParamType.Raw:
                        strParam = param.SerializeObject(_serializeType);
                        break;

                    default:
                        throw new Exception("http request type not found");
                }
            }

            return Request(method, url, strParam, headers);
        }

        /// <summary>
        /// 执行HTTP请求并将请求结果反序列化为T对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="TU"></typeparam>
        /// <param name="method">请求类型</param>
        /// <param name="url">URL</param>
        /// <param name="param">请求参数</param>
        /// <param name="headers"></param>
        /// <returns>T</returns>
        public T Request<T, TU>(ReqMethodType method, string url, TU param, Dictionary<string, string> headers = null)
            where T : class
            where TU : class
        {
            // The explicit type argument TU selects the entity overload above, which returns the
            // raw string; that string is then parsed into T.
            return this.Request<TU>(method, url, param, headers).DeserializeObject<T>(_serializeType);
        }
        #endregion


        #region Post 请求
        /// <summary>
        /// 执行Http Post请求
        /// </summary>
        /// <param name="url">URL</param>
        /// <param name="param">请求参数</param>
        public string Post(string url, string param, Dictionary<string, string> headers = null)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            SetSecurityProtocolType(ref url);

            //将请求参数转换为字节流
            byte[] _bytesToPost = Encoding.UTF8.GetBytes(param);

            //创建HttpWebRequest对象
            var req = WebRequest.Create(url) as HttpWebRequest;
            req.Method = "POST";
            req.ProtocolVersion = HttpVersion.Version10;
            // ContentLength is the UTF-8 byte count, not the character count: a parameter of two
            // Chinese characters gives 6.
            req.ContentLength = _bytesToPost.Length;
            req.UserAgent = "RTN HttpClient";
            // Keep-alive is turned off and HTTP/1.0 is requested, so the connection is not kept
            // for reuse after the call.
            req.KeepAlive = false;
            req.ProtocolVersion = HttpVersion.Version10;

            // At most one of these four checks matches, and for any other _reqParamType no
            // Content-Type is set. The header follows the instance setting even when a caller
            // passes an already built string to Post directly.
            if (_reqParamType == ReqParamType.Json)
            {
                req.ContentType = "application/json";
            }

            if (_reqParamType == ReqParamType.Form)
            {
                req.ContentType = "application/x-www-form-urlencoded";
            }

            if (_reqParamType == ReqParamType.FormData)
            {
                req.ContentType = $"multipart/form-data; boundary={_boundary}";
            }

            if (_reqParamType == ReqParamType.Raw)
            {
                req.ContentType = "text/plain";
            }

            // Custom headers go in after the fixed ones. HttpWebRequest throws ArgumentException
            // for restricted headers such as Content-Type or User-Agent, which must be set through
            // the properties instead.
            if (headers != null && headers.Count > 0)
            {
                foreach (var keyValuePair in headers)
                {
                    req.Headers.Add(keyValuePair.Key, keyValuePair.Value);
                }
            }

            //写入请求数据
            try
            {
                //创建Stream对象
                using (var reqStream = req.GetRequestStream())
                {
                    // The body must be fully written and the stream closed before
                    // GetResponseString asks for the response.
                    reqStream.Write(_bytesToPost, 0, _bytesToPost.Length);
                }

                string content = GetResponseString(req);
                stopwatch.Stop();
                return content;
            }
            catch (WebException ex)
            {
                // Only WebException is caught here, which covers connection failures while opening
                // the request stream. HTTP error statuses do not arrive here because
                // GetResponseString reads their bodies instead.
                stopwatch.Stop();
                _log.WriteLogWithSpendTime(url, param, stopwatch.Elapsed.TotalSeconds, ex, headers.ToKeyValueString());
                throw ex;
            }
        }
        #endregion


        #region Get 请求
        /// <summary>
        /// 执行Http Get请求
        /// </summary>
        /// <param name="url">URL</param>
        /// <param name="param">请求参数</param>
        public string Get(string url, string param, Dictionary<string, string> headers = null)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            SetSecurityProtocolType(ref url);

            // A null or empty param leaves the URL untouched. For param "a=1" the URL gains
            // "?a=1". A param that already starts with "?" is appended as it is, so "?a=1" gives
            // the same result.
            if (!string.IsNullOrEmpty(param))
            {
                //如果没带'?'前缀则自动加上
                if (!param.StartsWith("?"))
                {
                    url = url + "?" + param;
                }
                else
                {
                    url += param;
                }
            }

            try
            {
                // The request is built inside the try so that a malformed URL rejected by
                // WebRequest.Create is logged too. Unlike Post, any exception type is caught,
                // logged with the full URL including the query, and rethrown.
                HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
                req.Method = "GET";
                req.ProtocolVersion = HttpVersion.Version10;
                req.UserAgent = "RTN HttpClient";
                if (headers != null && headers.Count > 0)
                {
                    foreach (var keyValuePair in headers)
                    {
                        req.Headers.Add(keyValuePair.Key, keyValuePair.Value);
                    }
                }

                string content = GetResponseString(req);
                stopwatch.Stop();
                return content;
            }
            catch (Exception ex)
            {
                stopwatch.Stop();
                _log.WriteLogWithSpendTime(url, param, stopwatch.Elapsed.TotalSeconds, ex, headers.ToKeyValueString());
                throw ex;
            }
        }
        #endregion


        /// <summary>
        /// 获取返回值
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        private static string GetResponseString(WebRequest req)
        {
            HttpWebResponse rsp = null;
            try
            {
                // GetResponse throws WebException for error statuses such as 404 or 500. The
                // response carried by that exception is used instead, so the caller gets the error
                // body like a normal result.
                rsp = req.GetResponse() as HttpWebResponse;
            }
            catch (WebException webEx)
            {
                rsp = webEx.Response as HttpWebResponse;
            }

            // When there is no response at all, as after a DNS failure or a timeout, the method
            // returns null instead of throwing.
            if (rsp == null)
            {
                return null;
            }

            string content = string.Empty;
            // StreamReader decodes as UTF-8 unless a byte order mark says otherwise; the charset
            // in the response headers is not consulted.
            using (var reader = new StreamReader(rsp.GetResponseStream()))
            {
                content = reader.ReadToEnd();
            }

            return content.StrictJson();
        }

        /// <summary>
        /// 补全协议前缀，https请求时配置Ssl协议
        /// </summary>
        /// <param name="url"></param>
        private static void SetSecurityProtocolType(ref string url)
        {
            if (!url.StartsWith("http://") && !url.StartsWith("https://"))
            {
                url = "http://" + url;
            }

            if (url.StartsWith("https://"))
            {
                // This assigns a global ServicePointManager setting that affects every later
                // request in the application domain, and it is not restored afterwards.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
        }
    }
}
