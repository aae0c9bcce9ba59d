using System.IO;
using System.Xml;

namespace RenmeTra.Bizlogic.Properties
{
    /// <summary>
    /// 内嵌资源：地区列表 Area、工程库升级脚本 sql、扫描件格式 ScanFileTable、工程库密码 ProjectPassword
    /// （src/Properties/*.xml）；Read 也读建库脚本（*.sql、BasicDB.settings）
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Name is relative to the RenmeTra.Bizlogic.Properties prefix, e.g. "Area.xml". An unknown
        /// name gives a null stream, and the StreamReader rejects it with an exception.
        /// </summary>
        internal static string Read(string name)
        {
            using (Stream s = typeof(Resources).Assembly.GetManifestResourceStream("RenmeTra.Bizlogic.Properties." + name))
            using (var reader = new StreamReader(s))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Each property reads its resource again on every access.
        /// </summary>
        internal static string Area => Read("Area.xml");

        internal static string sql => Read("sql.xml");

        internal static string ScanFileTable => Read("ScanFileTable.xml");

        internal static string ProjectPassword
        {
            get
            {
                // The password is the whole text of the root element.
                var doc = new XmlDocument();
                doc.LoadXml(Read("ProjectPassword.xml"));
                return doc.DocumentElement.InnerText;
            }
        }
    }
}
