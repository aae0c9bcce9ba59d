using System.Collections.Generic;

namespace RenmeTra.SmartFormatting.Core.Models
{
    /// <summary>
    /// 检测点汇总：一级目录
    /// </summary>
    public class FirstLevelModel
    {
        public string FirstLevelName { get; set; }
        public List<SecondLevelModel> SecondLevel { get; set; }
    }

    /// <summary>
    /// 检测点汇总：二级目录
    /// </summary>
    public class SecondLevelModel
    {
        public string SecondLevelName { get; set; }
        public List<AnBiaoMenuListModel> aniBiaoMenuList { get; set; }
    }

    /// <summary>
    /// 检测点汇总的一行
    /// </summary>
    public class AnBiaoMenuListModel
    {
        public string AnBiaoMenuListInfo { get; set; }
        public string IsRenGong { get; set; }
        public string NodeCode { get; set; }
        public string CheckName { get; set; }
        public string CheckValue { get; set; }
    }
}
