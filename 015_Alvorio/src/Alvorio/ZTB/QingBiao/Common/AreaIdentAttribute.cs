namespace Alvorio.ZTB.QingBiao.Common
{
    /// <summary>
    /// Marks an area plug-in class (e.g. an XmlToPdfConverterBase) with the six values that identify its area,
    /// e.g. [AreaIdent("145", "", "DQSHENFU", "1", "", "")]: area code, sub code, area key, version and two spare values.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    public sealed class AreaIdentAttribute : System.Attribute
    {
        public AreaIdentAttribute(string value1, string value2, string value3, string value4, string value5, string value6)
        {
        }
    }
}
