/*
 * Loads the api-client.xml file from the startup directory, or from a named subfolder of it, and
 * turns it into an ApiClientProperties object with XmlSerializer, returning the first client
 * entry. GetApiClientProperties reads the file as text and passes it to DeserializeFromXml, which
 * turns it into UTF-8 bytes through ConvertToByte and deserializes them from a memory stream. A
 * failure while loading is logged and swallowed, so the caller gets null instead of an exception.
 */
using RenmeTra.Bizlogic.Core.Entities;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace RenmeTra.Bizlogic.Helper
{
    public class ApiClientHelper
    {
        /// <summary>
        /// 读取api-client.xml配置文件
        /// </summary>
        public static ApiClientProperties.Client GetApiClientProperties(string ConfigDirectory)
        {
            ApiClientProperties.Client client = null;
            try
            {
                var xmlPath = Path.Combine(RenmeTra.Bizlogic.@global.Environments.StartupPath, "api-client.xml");
                if (!string.IsNullOrEmpty(ConfigDirectory))
                {
                    // A non-empty ConfigDirectory replaces the default path; for example, "cfg"
                    // gives StartupPath\cfg\api-client.xml.
                    xmlPath = Path.Combine(RenmeTra.Bizlogic.@global.Environments.StartupPath, ConfigDirectory, "api-client.xml");
                }
                if (!File.Exists(xmlPath))
                {
                    throw new Exception("站点PrideTia文件夹下api-client.xml配置文件不存在");
                }
                var configInfo = File.ReadAllText(xmlPath);
                if (string.IsNullOrEmpty(configInfo) || configInfo.Length == 0)
                {
                    throw new Exception("api-client.xml配置文件为空");
                }
                // Only the first element of Clients is kept, and an empty list yields null.
                client = DeserializeFromXml<ApiClientProperties>(configInfo).Clients.FirstOrDefault();
            }
            catch (Exception ex)
            {
                // The missing-file and empty-file exceptions and any deserialization error all end
                // here, and client stays null for the return.
                Golobal.Log.Error("加载api-client.xml失败", ex);
            }
            return client;
        }
        /// <summary>
        /// 反序列化
        /// </summary>
        public static T DeserializeFromXml<T>(string data)
        {

            try
            {
                var bs = ConvertToByte(data);
                var mStream = new MemoryStream();
                mStream.Write(bs, 0, bs.Length);
                // Rewinds the stream so the serializer starts reading at the first byte that was
                // written.
                mStream.Position = 0;
                var xmlSerializer = new XmlSerializer(typeof(T));
                var o = (T)xmlSerializer.Deserialize(mStream);
                mStream.Flush();
                mStream.Close();
                return o;
            }
            catch (Exception ex)
            {
                // The message carries the full text of the inner exception; GetApiClientProperties
                // catches and logs it.
                throw new Exception("反序列化失败,原因:" + ex);
            }
        }
        public static byte[] ConvertToByte(string str)
        {
            return Encoding.UTF8.GetBytes(str);
        }
    }
}
