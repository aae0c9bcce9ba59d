using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace RenmeTra.AccurateBid.Core.Models
{
    /// <summary>
    /// 检查标题（检查树中的一组检查项）
    /// </summary>
    public class BSCheckTitle
    {
        public string Title { get; set; }
        public string CheckMsg { get; set; }
        /// <summary>
        /// 检查模块标记：按 Tag + "CheckBS" 从容器取检查类
        /// </summary>
        public string Tag { get; set; }
        public string Icon { get; set; }
        public ObservableCollection<BSCheckItem> CheckItemList { get; set; } = new ObservableCollection<BSCheckItem>();
    }

    /// <summary>
    /// 检查项
    /// </summary>
    public class BSCheckItem
    {
        public string ParentTitle { get; set; }
        public string ItemName { get; set; }
        public string ItemTag { get; set; }
        public string DefaultState { get; set; }
        public string RelateProcessMsg { get; set; }
        public string CheckTime { get; set; }
        public string Icon { get; set; }
        public string XMType { get; set; }
        public List<BSCheckItemChild> ItemChildList { get; set; } = new List<BSCheckItemChild>();
    }

    /// <summary>
    /// 检查项的子项
    /// </summary>
    public class BSCheckItemChild
    {
        public string ParentItemName { get; set; }
        public string ItemName { get; set; }
        public string ItemCode { get; set; }
        public string DefaultState { get; set; }
        public string RelateProcessMsg { get; set; }
        public string CheckTime { get; set; }
        public string Icon { get; set; }
    }
}
