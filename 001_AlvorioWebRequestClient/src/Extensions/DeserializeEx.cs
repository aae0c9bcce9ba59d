/*
 * Turns response text into an object of type T. It picks Json.NET, or the XML or Base64 binary
 * readers in SerializeUtil, by the SerializeType passed in. HttpClient calls it with its own
 * serialize type to parse each response.
 */
namespace Alvorio.WebRequestClient.Extensions
{
    using Alvorio.WebRequestClient.Utils;
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// 反序列化扩展
    /// </summary>
    public static class DeserializeEx
    {
        /// <summary>
        /// 序列化为对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="strObj"></param>
        /// <param name="serializeType"></param>
        /// <returns>T</returns>
        public static T DeserializeObject<T>(this string strObj, SerializeType serializeType)
        {
            T obj = default(T);

            try
            {
                switch (serializeType)
                {
                    case SerializeType.Json:
                        obj = JsonConvert.DeserializeObject<T>(strObj);
                        break;

                    case SerializeType.Xml:
                        obj = SerializeUtil.DeserializeFromXml<T>(strObj);
                        break;

                    case SerializeType.Binary:
                        obj = SerializeUtil.DeserializeFromBinary<T>(strObj);
                        break;

                    // A SerializeType value outside the three handled ones throws here. This error
                    // and every parser failure reach the caller through the rethrow below, so a
                    // failure is never turned into default(T).
                    default:
                        throw new Exception("no found the deserialize type");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return obj;
        }
    }
}
