 

namespace RenmeTra.Bizlogic.Core.Entities

{
    /// <summary>
    /// One licensed module with its level and region; the start and end times are strings, so
    /// callers have to parse them before comparing.
    /// </summary>
    public class AuthInfo

    {

        /// <summary>

        /// 模块名称

        /// </summary>

        public string ModuleName { get; set; }

 

        /// <summary>

        /// 模块编码

        /// </summary>

        public string ModuleCode { get; set; }

 

        /// <summary>

        /// 级别名称

        /// </summary>

        public string LevelName { get; set; }

 

        /// <summary>

        /// 级别编码

        /// </summary>

        public string LevelCode { get; set; }

 

        /// <summary>

        /// 地域名称

        /// </summary>

        public string ProvinceName { get; set; }

 

        /// <summary>

        /// 地域编码

        /// </summary>

        public string ProvinceCode { get; set; }

 

        /// <summary>

        /// 授权开始时间

        /// </summary>

        public string ValidStartTime { get; set; }

 

        /// <summary>

        /// 授权结束时间

        /// </summary>

        public string ValidEndTime { get; set; }

    }

}
