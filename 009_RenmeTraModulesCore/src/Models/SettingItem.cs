namespace RenmeTra.Modules.Core.Models
{
    /// <summary>
    /// 设置列表项（ViewName 为 SettingRegion 中导航的视图名）
    /// </summary>
    public class SettingItem
    {
        public string SettingName { get; set; }
        public string ViewName { get; set; }
    }
}
