using System.Collections.Generic;
using System.Xml.Serialization;

namespace RenmeTra.Bizlogic.Core.Entities
{
    /// <summary>
    /// api-client.xml 配置
    /// </summary>
    [XmlRoot("api-client")]
    public class ApiClientProperties
    {
        /// <summary>
        /// XmlSerializer reads the client elements inside the clients element under api-client. A
        /// missing attribute leaves that property null.
        /// </summary>
        [XmlArray("clients")]
        [XmlArrayItem("client")]
        public List<Client> Clients { get; set; } = new List<Client>();

        public class Client
        {
            [XmlAttribute("name")]
            public string Name { get; set; }
            [XmlAttribute("url")]
            public string Url { get; set; }
            [XmlAttribute("appkey")]
            public string AppKey { get; set; }
            [XmlAttribute("appsecret")]
            public string AppSecret { get; set; }
        }
    }
}
