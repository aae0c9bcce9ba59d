using System.Xml;

namespace AlvorioWinLib.Common
{
    public static class XmlHelper
    {
        /// <summary>The attribute's value, or "" when the node has no such attribute.</summary>
        public static string getXmlAttribute(XmlNode node, string attributeName)
        {
            XmlAttribute attr = node?.Attributes?[attributeName];
            return attr == null ? "" : attr.Value;
        }
    }
}
