/*
 * Builds HTTP request payloads from string dictionaries. It can produce a multipart form-data body
 * or an ampersand-joined key=value string, with values optionally URL-encoded first, and it can
 * build such a dictionary from an object's public properties through reflection. Sort returns a
 * new dictionary filled in the order a caller comparer gives. IsValidJson asks Json.NET whether
 * text parses, and StrictJson uses it to decide whether to keep its regex rewrite of escaped
 * nested JSON or return the input unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Newtonsoft.Json.Linq;

namespace Alvorio.WebRequestClient.Extensions
{
    /// <summary>
    /// 常用扩展
    /// </summary>
    public static class CommonEx
    {
        /// <summary>
        /// 将字典根据boundary转为formdata字符串
        /// </summary>
        /// <param name="dict"></param>
        /// <param name="boundary"></param>
        /// <returns></returns>
        public static string ToFormDataString(this Dictionary<string, string> dict, string boundary)
        {
            // A null or empty dictionary yields an empty body, without even the closing boundary
            // line.
            if (dict == null || dict.Count == 0)
            {
                return "";
            }
            var stringBuilder = new StringBuilder();
            // Each part starts with CRLF, so key "a", value "1" and boundary "b" give
            // "\r\n--b\r\nContent-Disposition: form-data; name=\"a\"\r\n\r\n1"; keys and values
            // are inserted exactly as given.
            var format = "\r\n--" + boundary + "\r\nContent-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}";
            foreach (var item in dict)
            {
                stringBuilder.AppendFormat(format, item.Key, item.Value);
            }
            // The closing delimiter is the boundary followed by two dashes and a final CRLF.
            stringBuilder.Append("\r\n--" + boundary + "--\r\n");
            var reqContent = stringBuilder.ToString();
            // Cuts the leading CRLF of the first part, so the body begins directly with "--" and
            // the boundary.
            return reqContent.Substring(2, reqContent.Length - 2);
        }

        /// <summary>
        /// 对象转为字典
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static Dictionary<string, string> ToDictionary<T>(this T obj) where T : class
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            if (obj == null)
            {
                return dictionary;
            }
            // Reads the properties of the static type T, so when T is a base type, properties
            // declared only on the runtime subtype are not included.
            var propertyInfos = typeof(T).GetProperties();
            foreach (var item in propertyInfos)
            {
                object value = item.GetValue(obj, null);
                // Null property values become empty strings, and other values use ToString, so
                // numbers and dates follow the current culture.
                dictionary.Add(item.Name, Objecttostring(value));
            }
            return dictionary;
        }
        static string Objecttostring(object obj)
        {
            return obj != null ? obj.ToString() : "";
        }

        /// <summary>
        /// 字典转key=value urlencode的形式，用“&”分割
        /// </summary>
        /// <param name="dict"></param>
        /// <returns></returns>
        public static string ToKeyValueUrlEncodeString(this Dictionary<string, string> dict)
        {
            string result = string.Empty;
            if (dict != null && dict.Count > 0)
            {
                // Only values are encoded, keys are joined as they are, and the encoded pairs live
                // in a copy, leaving the caller's dictionary as it was.
                dict = UrlEncode(dict);
                foreach (var item in dict)
                {
                    result = result + string.Format("{0}={1}", item.Key, item.Value);
                    result = result + "&";
                }
                // Strips the separator appended after the last pair.
                result = result.Trim('&');
            }
            return result;
        }

        /// <summary>
        /// 字典转key=value的形式，用“&”分割
        /// </summary>
        /// <param name="dict"></param>
        /// <returns></returns>
        public static string ToKeyValueString(this Dictionary<string, string> dict)
        {
            string result = string.Empty;
            if (dict != null && dict.Count > 0)
            {
                foreach (var item in dict)
                {
                    result = result + string.Format("{0}={1}", item.Key, item.Value);
                    result = result + "&";
                }
                result = result.Trim('&');
            }
            return result;
        }

        /// <summary>
        /// 将字典的value编码
        /// </summary>
        /// <param name="dict"></param>
        public static Dictionary<string, string> UrlEncode(this Dictionary<string, string> dict)
        {
            // Always returns a new dictionary, empty for null or empty input, and never a null.
            Dictionary<string, string> j2 = new Dictionary<string, string>();
            if (dict == null || dict.Count == 0)
            {
                return j2;
            }
            foreach (var item in dict)
            {
                // HttpUtility.UrlEncode uses UTF-8 and turns spaces into '+'.
                j2.Add(item.Key, HttpUtility.UrlEncode(item.Value));
            }
            return j2;
        }

        /// <summary>
        /// 排序
        /// </summary>
        /// <param name="dict"></param>
        /// <param name="comparer"></param>
        /// <returns></returns>
        public static Dictionary<string, string> Sort(this Dictionary<string, string> dict, IComparer<string> comparer)
        {
            // Keys come out ordered by the comparer, or by the default string comparer if it is
            // null; keys the comparer calls equal make construction throw as duplicates.
            return new SortedDictionary<string, string>(dict, comparer)
                .ToDictionary(p => p.Key, o => o.Value);
        }

        /// <summary>
        /// 是否为Json字符串
        /// </summary>
        /// <param name="this"></param>
        /// <returns></returns>
        public static bool IsValidJson(this string @this)
        {
            try
            {
                // Any token Json.NET accepts counts, including bare numbers or quoted strings;
                // every parse failure falls to the catch and gives false.
                return JToken.Parse(@this) != null;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 严格模式的 Json 字符串，注意：不合格的“非严格Json”将会被处理成字符串
        /// </summary>
        /// <param name="this"></param>
        /// <returns></returns>
        public static string StrictJson(this string @this)
        {
            try
            {
                string respContent = @this;
                string tempStr = "";
                string rpstr = "";
                //如果是 \\\" 结构的 Json 对象
                Regex regex = new Regex("\\{\\\\\".+[^\"]");
                foreach (Match item in regex.Matches(respContent))
                {
                    tempStr = item.Groups[0].Value;
                    // Turns both double-backslash and single-backslash escaped quotes into plain
                    // quotes.
                    rpstr = tempStr.Replace("\\\\\"", "\"").Replace("\\\"", "\"");
                    // Drops the quotes around embedded objects and arrays so they become real
                    // nested values.
                    rpstr = rpstr.Replace("\"{\"", "{\"").Replace("]}\"", "]}");
                    rpstr = rpstr.Replace("\"[\"", "[\"").Replace("\",\"", "\",\"");
                    // Each URL-like run matched here is wrapped in escaped quotes so it stays a
                    // string.
                    foreach (Match item2 in Regex.Matches(rpstr, "((http[s]?|ftp)://)?(www.)?(\\w{3}.)*(([\\w\\-\\.]) +)+"))
                    {
                        rpstr = rpstr.Replace(item2.Groups[0].Value, ("\\\"" + item2.Groups[0].Value + "\\\""));
                    }
                    // Writes the rewritten fragment back over its original text.
                    respContent = respContent.Replace(tempStr, rpstr);
                }
                //替换 “无效” Json 字符串中无用的 \ 转义符
                respContent = Regex.Replace(respContent, "(?<=\")\\\\(?=\")", "", RegexOptions.IgnoreCase);
                // The result is either text that parses as JSON or the untouched input.
                return !respContent.IsValidJson() ? @this : respContent;
            }
            catch
            {
                // Any exception while rewriting also falls back to the input.
                return @this;
            }
        }
    }
}
