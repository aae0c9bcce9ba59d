namespace Alvorio.ZTB.QingBiao.Common
{
    /// <summary>
    /// Base of the area XML-to-PDF plug-ins: an area subclass hands the bill XML and its cover files to the
    /// converter object of the bill-of-quantities engine. The engine is not available here (stubs/Alvorio.ZTB.QingBiao
    /// is a plain stand-in), so the default conversion throws NotSupportedException.
    /// </summary>
    public abstract class XmlToPdfConverterBase
    {
        public virtual void ConvertXML2PDF(object converter, System.Type converterType, string value1, string value2, string value3, string value4, string value5, string value6, string option, string[] extras = null)
        {
            throw new System.NotSupportedException("XML-to-PDF conversion needs the bill-of-quantities engine, which is not available (" + GetType().FullName + ").");
        }
    }
}
