namespace RenmeTra.Bizlogic.Core.Entities
{
    /// <summary>
    /// 工程信息（工程库 ProjectInfor 表的一行）
    /// </summary>
    public class ProjectInfor
    {
        /// <summary>
        /// Declared as int, so a row without an ID reads 0.
        /// </summary>
        public int ID { get; set; }
        public string XiangMuMC { get; set; }
        public string XiangMuBM { get; set; }
        public string GCBH { get; set; }
        public string GCMC { get; set; }
        public string JSDW { get; set; }
        public string ZBDL { get; set; }
        public string AreaName { get; set; }
        public string XMType { get; set; }
        public string BiaoDuanType { get; set; }
        public string UseZBTempCode { get; set; }
        public string UseZBTempName { get; set; }
        public string DBVersion { get; set; }
        public string TBDW { get; set; }
        /// <summary>
        /// Unlike the string flag IsZGHS, this flag is an int and is compared as a number.
        /// </summary>
        public int IsZGYS { get; set; }
        public string BanBenHao { get; set; }
        public string UseZBFileGuid { get; set; }
        /// <summary>
        /// Stored as text, so ordering by it compares strings, not dates.
        /// </summary>
        public string CreateDate { get; set; }
        public string TechAB { get; set; }
        public string IsZGHS { get; set; }
        public string TechPFLX { get; set; }
        public string ZBMoBanFileName { get; set; }
        public string ZBQDFileName { get; set; }
        public string ZBQDPDFFileName { get; set; }
        public string ZBDYFileName { get; set; }
        public string CreateGuid { get; set; }
        public string PlatFormCode { get; set; }
        public string ZBFileCAType { get; set; }
        /// <summary>投标单位类型（证书号）</summary>
        public string DanWeType { get; set; }
        /// <summary>投标单位类型名称</summary>
        public string DanWeiType_CN { get; set; }
    }
}
