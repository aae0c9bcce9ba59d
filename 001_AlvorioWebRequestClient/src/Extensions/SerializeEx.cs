/*
 * Turns a value into a string in the format SerializeType selects, using Json.NET for JSON and
 * SerializeUtil helpers for XML and binary.
 */
using Alvorio.WebRequestClient.Utils;
using Newtonsoft.Json;
using System;

namespace Alvorio.WebRequestClient.Extensions
{
    /// <summary>
    /// 序列化扩展类
    /// </summary>
    public static class SerializeEx
    {
        /// <summary>
        /// 序列化对象
        /// </summary>
        /// <typeparam name="T">要序列化的对象类型</typeparam>
        /// <param name="obj">要序列化的对象</param>
        /// <param name="serializeType">序列化方式</param>
        /// <returns></returns>
        public static string SerializeObject<T>(this T obj, SerializeType serializeType)
        {
            string result = string.Empty;
            try
            {
                switch (serializeType)
                {
                    case SerializeType.Json:
                        result = JsonConvert.SerializeObject(obj);
                        break;
                    case SerializeType.Xml:
                        result = SerializeUtil.SerializeToXml<T>(obj);
                        break;
                    case SerializeType.Binary:
                        result = SerializeUtil.SerializeToBinary<T>(obj);
                        break;
                    // Any SerializeType value other than the three handled throws here, and the
                    // catch below rethrows it.
                    default:
                        throw new Exception("未指定序列化方式");
                }
            }
            catch (Exception e)
            {
                // Rethrowing through the variable keeps the same exception object but restarts its
                // stack trace at this method.
                throw e;
            }
            return result;
        }
    }
}
