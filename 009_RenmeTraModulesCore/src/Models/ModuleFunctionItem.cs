using System.Collections.ObjectModel;

namespace RenmeTra.Modules.Core.Models
{
    /// <summary>
    /// 模块配置（assets/Module.json）：窗体设置与功能列表
    /// </summary>
    public class ModuleFunctionItem
    {
        public string Title { get; set; }
        public string IconPath { get; set; }
        /// <summary>"宽,高"</summary>
        public string Size { get; set; }
        /// <summary>"宽,高"</summary>
        public string MinSize { get; set; }
        public string GridMargin { get; set; }
        /// <summary>"CanMinimize" 时不可改变大小</summary>
        public string AllowResize { get; set; }
        public string IconIsShow { get; set; }
        public string TitleFontSize { get; set; }
        public string IsShowAgreement { get; set; }
        public string IsShowQrCode { get; set; }
        public string IsHideProtocol { get; set; }
        /// <summary>"0" 正常，"1" 最大化，"2" 最小化</summary>
        public string WindowState { get; set; }
        public string CLSIDKey { get; set; }
        public string IsStandAlone { get; set; }
        public string ApplicationNo { get; set; }
        public ObservableCollection<FunctionItem> FunctionItems { get; set; } = new ObservableCollection<FunctionItem>();
    }
}
