using System.Collections.Generic;

namespace RenmeTra.Bizlogic.Core.Entities
{
    /// <summary>
    /// 专区信息（平台服务返回的 JSON）
    /// </summary>
    public class PrefectureInfo
    {
        public Prefecturelist basic { get; set; }
        /// <summary>
        /// There is no initializer, so this list is null when the JSON omits it, as are xiaqulist
        /// and platformlist.
        /// </summary>
        public List<PrefectureApplication> applicationlist { get; set; }
    }

    /// <summary>
    /// 专区基本信息
    /// </summary>
    public class Prefecturelist
    {
        public string prefectureguid { get; set; }
        public string prefecturename { get; set; }
        public string bztdownloadurl { get; set; }
        public string bztname { get; set; }
        public string prefecturequyu { get; set; }
        public string prefecturearea { get; set; }
        public string prefectureno { get; set; }
        public List<PrefectureXiaQu> xiaqulist { get; set; }
    }

    /// <summary>
    /// 专区下的辖区
    /// </summary>
    public class PrefectureXiaQu
    {
        public string xiaqucode { get; set; }
        public List<PrefecturePlatform> platformlist { get; set; }
    }

    /// <summary>
    /// 交易平台
    /// </summary>
    public class PrefecturePlatform
    {
        public string platformguid { get; set; }
        public string platformname { get; set; }
        public string platformcode { get; set; }
        public string areanames { get; set; }
        public string BelongXiaQu { get; set; }
        public string BelongXiaQuCode { get; set; }
        public string PrefectureGuid { get; set; }
    }

    /// <summary>
    /// 专区内的应用
    /// </summary>
    public class PrefectureApplication
    {
        public string applicationguid { get; set; }
        public string applicationno { get; set; }
        public string applicationname { get; set; }
        public string isneededvip { get; set; }
        public string isneededbeta { get; set; }
        public List<PrefectureAppAd> appadlist { get; set; }
    }

    /// <summary>
    /// 应用的广告
    /// </summary>
    public class PrefectureAppAd
    {
        /// <summary>
        /// Declared as int, so a missing orderno reads 0 and sorts first.
        /// </summary>
        public int orderno { get; set; }
        public string isuse { get; set; }
        public string logocdnurl { get; set; }
    }

    /// <summary>
    /// 平台（历史记录用）
    /// </summary>
    public class PlatformInfo
    {
        public string PlatformGuid { get; set; }
        public string PlatformName { get; set; }
    }

    /// <summary>
    /// 会员城市
    /// </summary>
    public class HuiYuanCity
    {
    }
}
