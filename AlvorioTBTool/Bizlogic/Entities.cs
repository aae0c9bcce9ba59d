namespace AlvorioTBTool.Bizlogic
{
    /// <summary>Answer of the member service's getDanweiType: an error text, or the ';'-list of unit types.</summary>
    public class HuiYuanInfo
    {
        public string msg { get; set; }
        public string danweitype { get; set; }
    }

    /// <summary>One unit type the company can act as.</summary>
    public class DanWeiInfo
    {
        public string DanWeiType { get; set; }
        public string DanWeiDescription { get; set; }
    }

    /// <summary>Unit types the member service names by number.</summary>
    public enum Sys_DanWeiType
    {
        施工承包人 = 1,
    }

    /// <summary>
    /// Table names of the member-data groups: "ZH" is the group of a company's projects in progress and
    /// its former names/shareholders (the Tel_* statements).
    /// </summary>
    public static class DBGroupHelper
    {
        public static readonly System.Collections.Generic.Dictionary<string, string> DatabaseGroup =
            new System.Collections.Generic.Dictionary<string, string> { { "ZH", "TelDef_QyZhInfo" } };
    }
}

namespace AlvorioTBTool.Bizlogic.Entities
{
    public static class CommonStructs
    {
        /// <summary>One web-service call: service address, type, method and arguments.</summary>
        public class WebServiceParams
        {
            public string wsdl;
            public string typeName;
            public string methodName;
            public string[] parameters;
        }
    }
}
