namespace RenmeTra.Modules.Core.Models
{
    /// <summary>
    /// 功能项（左侧导航的一项，ViewName 为 ContentRegion 中导航的视图名）
    /// </summary>
    public class FunctionItem
    {
        public string FunctionName { get; set; }
        public string ViewName { get; set; }
        public string ApplicationNo { get; set; }
        /// <summary>"1" 为独立模块</summary>
        public string IsStandAlone { get; set; }
        public string AboutIcon { get; set; }
        public string FunctionNameSize { get; set; }
        public string Theme { get; set; }
        public string IsShowTip { get; set; }
        public string SMTemplateid { get; set; }
        public string IsNeedAreaChoose { get; set; }
        public string IsShowOrder { get; set; }
    }
}
