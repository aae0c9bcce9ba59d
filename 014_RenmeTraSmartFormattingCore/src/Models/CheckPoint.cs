namespace RenmeTra.SmartFormatting.Core.Models
{
    /// <summary>
    /// 检测点：设置菜单（检测点json）中的一项
    /// </summary>
    public class CheckPoint
    {
        public string NodeCode { get; set; }
        public string NodeName { get; set; }
        /// <summary>选项列表（json）或值</summary>
        public string NodeValue { get; set; }
        /// <summary>单位选项列表（json）</summary>
        public string NodeUnit { get; set; }
        /// <summary>界面状态，';'分隔</summary>
        public string NodeInfo { get; set; }
        public string IsRenGong { get; set; }
        /// <summary>文本框 / 单选框 / pullcombox / text&amp;pullcombox / text&amp;combox / A1</summary>
        public string Type { get; set; }
    }
}
