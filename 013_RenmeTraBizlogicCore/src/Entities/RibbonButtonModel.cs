namespace RenmeTra.Bizlogic.Core.Entities
{
    /// <summary>
    /// 最近使用的功能按钮
    /// </summary>
    public class RibbonButtonModel
    {
        public string RibbonName { get; set; }
        public string RibbonImagePath { get; set; }
        public string FileName { get; set; }
        public string Arguments { get; set; }
    }
}
