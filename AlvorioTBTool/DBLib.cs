namespace AlvorioTBTool.BizLogic
{
    /// <summary>
    /// SQL of the member-data tables written by the member import: the staff qualifications
    /// (T_JZW_ZJLZ) and the company's other certificates (T_JZW_BUILDENTQTZM). "_Insert" gives the
    /// empty row layout new rows are built on, "_Update" the rows stored for one company (to carry the
    /// user's choices over), "_Delete" removes them. Parameters: @guid = the company key.
    /// </summary>
    public static class DBLib
    {
        public static string _Insert专家来自于() => "select * from T_JZW_ZJLZ where 1=0";

        public static string _Update专家来自于() => "select * from T_JZW_ZJLZ where BUILDENTGUID=@guid";

        public static string _Delete专家来自于() => "delete from T_JZW_ZJLZ where BUILDENTGUID=@guid";

        public static string _Insert企业持其他证明的家数() => "select * from T_JZW_BUILDENTQTZM where 1=0";

        public static string _Update企业持其他证明的家数() => "select * from T_JZW_BUILDENTQTZM where BUILDENTGUID=@guid";

        public static string _Delete企业持其他证明的家数() => "delete from T_JZW_BUILDENTQTZM where BUILDENTGUID=@guid";
    }
}
