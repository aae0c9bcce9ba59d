namespace RenmeTra.Bizlogic.Core.Entities
{
    /// <summary>
    /// 用户所属单位
    /// </summary>
    public class EnterpriseEntity
    {
        public string danweiguid { get; set; }
        public string danweiname { get; set; }
        public string stafftype { get; set; }
        public string stafftypetext { get; set; }
        public string isuse { get; set; }
        public string auditstatus { get; set; }
    }
}
