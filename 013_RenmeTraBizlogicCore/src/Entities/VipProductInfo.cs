using System;

using System.Collections.Generic;



 

namespace RenmeTra.Bizlogic.Core.Entities

{
    /// <summary>
    /// IsUse holds "0" or "1" as a string, not a bool. ExpireDate is nullable, so null is kept
    /// apart from a real date.
    /// </summary>
    public class VipProductInfo

    {

        /// <summary>

        /// 产品名称

        /// </summary>

        public string ProductName { get; set; }

 

        /// <summary>

        /// 主键

        /// </summary>

        public string RowGuid { get; set; }

 

        /// <summary>

        /// 产品编码

        /// </summary>

        public string ProductCode { get; set; }

 

        /// <summary>

        /// 是否启用 0 停用 1 启用

        /// </summary>

        public string IsUse { get; set; }

 

        /// <summary>

        /// 区域编码

        /// </summary>

        public string AreaCode { get; set; }

 

        /// <summary>

        /// 到期日期

        /// </summary>

        public DateTime? ExpireDate { get; set; }

 

        /// <summary>

        /// 地市列表

        /// </summary>

        public List<string> DQList { get; set; }

    }

}
