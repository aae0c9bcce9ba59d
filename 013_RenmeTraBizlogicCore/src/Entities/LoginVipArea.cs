using System;




 

namespace RenmeTra.Bizlogic.Core.Entities

{
    /// <summary>
    /// SubItemCode joins a product code and an area code, e.g. "BD" + "440100" gives "BD440100", so
    /// splitting it back depends on the product prefix having a fixed length.
    /// </summary>
    public class LoginVipArea

    {

        /// <summary>

        /// 到期日期

        /// </summary>

        public DateTime ExpireDate { get; set; }

 

        /// <summary>

        /// 区域及地市名称

        /// </summary>

        public string AreaName { get; set; }

 

        /// <summary>

        /// 产品代码+区域代码(BD440100)

        /// </summary>

        public string SubItemCode { get; set; }

    }

}
