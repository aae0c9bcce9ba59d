/*
 * Converts between objects and strings in two formats: XML through XmlSerializer, and binary
 * through BinaryFormatter encoded as Base64. It also provides the UTF-8 byte and string helpers
 * used along the way. Each serialize method has a matching deserialize method that reverses its
 * encoding. Every one wraps any failure in a new Exception whose message embeds the original
 * exception's text rather than keeping it as InnerException.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Alvorio.WebRequestClient.Utils
{
    /// <summary>
    /// 序列化工具类
    /// </summary>
    public static class SerializeUtil
    {
        /// <summary>
        /// 将字节流转换为字符串
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string ConvertToString(byte[] data)
        {
            return ConvertToString(data, Encoding.UTF8);
        }

        /// <summary>
        /// 将字节流转换为字符串
        /// </summary>
        /// <param name="data"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public static string ConvertToString(byte[] data, Encoding encoding)
        {
            var preamble = encoding.GetPreamble();
            // A leading byte order mark for the encoding is skipped. XML written with
            // Encoding.UTF8, which emits the three-byte UTF-8 mark, therefore becomes a string
            // starting with '<' and not with an invisible U+FEFF.
            int offset = StartsWithPreamble(data, preamble) ? preamble.Length : 0;
            return encoding.GetString(data, offset, data.Length - offset);
        }

        private static bool StartsWithPreamble(byte[] data, byte[] preamble)
        {
            // Encodings with no preamble, and data shorter than the preamble, count as having
            // none. This also keeps the byte comparison from reading past the end of data.
            if (preamble.Length == 0 || data.Length < preamble.Length)
                return false;
            for (int i = 0; i < preamble.Length; i++)
            {
                if (data[i] != preamble[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 将字符串转换为字节流
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static byte[] ConvertToByte(string str)
        {
            return Encoding.UTF8.GetBytes(str);
        }

        /// <summary>
        /// 将字符串转换为字节流
        /// </summary>
        /// <param name="str"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public static byte[] ConvertToByte(string str, Encoding encoding)
        {
            return encoding.GetBytes(str);
        }

        /// <summary>
        /// 序列化为二进制字符串
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string SerializeToBinary<T>(T obj)
        {
            try
            {
                using (var ms = new MemoryStream())
                {
                    // BinaryFormatter needs the runtime type of obj to be marked [Serializable];
                    // otherwise Serialize throws SerializationException, which is wrapped below.
                    var formatter = new BinaryFormatter();
                    formatter.Serialize(ms, obj);

                    byte[] data = ms.ToArray();

                    ms.Close();

                    //取得串行化的数据，按Base64转换为字符串（二进制不是UTF8文本，也没有BOM可去）
                    return Convert.ToBase64String(data);
                }
            }
            catch (Exception e)
            {
                throw new Exception("【序列化为二进制字符串时发生错误】\r\n" + e);
            }
        }

        /// <summary>
        /// 序列化为XML字符串
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string SerializeToXml<T>(T obj)
        {
            try
            {
                using (var ms = new MemoryStream())
                {
                    var serializer = new XmlSerializer(typeof(T));
                    var settings = new XmlWriterSettings();
                    // These settings give a single line with no XML declaration. For example, a
                    // class Item with Id 1 becomes <Item><Id>1</Id></Item>.
                    settings.Indent = false;
                    settings.IndentChars = "";
                    settings.NewLineChars = "";
                    settings.Encoding = Encoding.UTF8;
                    settings.OmitXmlDeclaration = true;

                    using (var xmlWriter = XmlWriter.Create(ms, settings))
                    {
                        var ns = new XmlSerializerNamespaces();
                        // Mapping an empty prefix to an empty namespace stops XmlSerializer from
                        // adding the xsi and xsd namespace declarations to the root element.
                        ns.Add(string.Empty, string.Empty);
                        serializer.Serialize(xmlWriter, obj, ns);
                        // Closing the XmlWriter flushes its buffered output into ms; reading ms
                        // before this point would give incomplete XML.
                        xmlWriter.Close();
                    }

                    // MemoryStream.ToArray still returns the contents after Close, so reading the
                    // bytes below works.
                    ms.Close();

                    //使用Utf8编码将byte[]转换为string
                    return ConvertToString(ms.ToArray());
                }
            }
            catch (Exception e)
            {
                throw new Exception("【序列化为XML字符串时发生错误】\r\n" + e);
            }
        }

        /// <summary>
        /// 从二进制字符串反序列化生成数据对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data">串行化的数据</param>
        /// <returns>T</returns>
        public static T DeserializeFromBinary<T>(string data)
        {
            try
            {
                //将Base64字符串转换为字节流
                var bytes = Convert.FromBase64String(data);

                using (var ms = new MemoryStream())
                {
                    ms.Write(bytes, 0, bytes.Length);
                    // Rewinding to 0 is required: after Write the position sits at the end, and
                    // Deserialize would find no data.
                    ms.Position = 0;

                    //从流中获取对象
                    var formatter = new BinaryFormatter();
                    // The cast throws InvalidCastException if the stored object is not a T, and
                    // that is caught and wrapped like any other failure.
                    var obj = (T)formatter.Deserialize(ms);
                    ms.Flush();
                    ms.Close();
                    return obj;
                }
            }
            catch (Exception e)
            {
                throw new Exception("【从二进制字符串反序列化生成数据对象时发生错误】\r\n" + e);
            }
        }

        /// <summary>
        /// 从XML字符串反序列化生成数据对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data">串行化的数据</param>
        /// <returns>T</returns>
        public static T DeserializeFromXml<T>(string data)
        {
            try
            {
                //将字符串按UTF8编码转换为字节流
                var bytes = ConvertToByte(data);

                using (var ms = new MemoryStream())
                {
                    ms.Write(bytes, 0, bytes.Length);
                    ms.Position = 0;

                    //从流中获取对象
                    var serializer = new XmlSerializer(typeof(T));
                    var obj = (T)serializer.Deserialize(ms);
                    ms.Flush();
                    ms.Close();
                    return obj;
                }
            }
            catch (Exception e)
            {
                throw new Exception("【从XML字符串反序列化生成数据对象时发生错误】\r\n" + e);
            }
        }
    }
}
