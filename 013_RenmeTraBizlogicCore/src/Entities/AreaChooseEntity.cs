using System.Windows.Input;

namespace RenmeTra.Bizlogic.Core.Entities
{
    /// <summary>
    /// 地区选择按钮的数据（来自 AreaInfo/Area.json 的一行，及平台返回的应用信息）
    /// </summary>
    public class AreaChooseEntity
    {
        /// <summary>辖区编码</summary>
        public string Code { get; set; }
        public string AreaName { get; set; }
        /// <summary>专区 guid</summary>
        public string Guid { get; set; }
        /// <summary>专区编号</summary>
        public string No { get; set; }
        public string appGuid { get; set; }
        public string Isneededvip { get; set; }
        public string Isneededbeta { get; set; }
        /// <summary>
        /// Set in code rather than read from Area.json, so each area button carries its own
        /// command.
        /// </summary>
        public ICommand AreaChooseCommand { get; set; }
    }
}
