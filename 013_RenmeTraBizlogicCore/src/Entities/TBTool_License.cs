using System;

using System.Collections.Generic;



 

namespace RenmeTra.Bizlogic.Core.Entities

{
    /// <summary>
    /// Licence data for one product. Ids and names are plain strings with no format checks, and
    /// IsHasLic is set on its own, never worked out from the other fields.
    /// </summary>
    public class TBTool_License

    {

        /// <summary>

        /// 版本号

        /// </summary>

        public string Version { get; set; }

 

        /// <summary> 

        /// 订单ID

        /// </summary>

        public string OrderNo { get; set; }

 

        /// <summary>

        /// 订单类型

        /// </summary>

        public string OrderGuid { get; set; }

 

        /// <summary>

        /// 用户编码

        /// </summary>

        public string UserGuid { get; set; }

 

        /// <summary>

        /// 产品授权

        /// </summary>

        public string LicGuid { get; set; }

 

        /// <summary>

        /// 狗号

        /// </summary>

        public string DogNo { get; set; }

 

        /// <summary>

        /// 机器信息

        /// </summary>

        public string MachineInfo { get; set; }

 

        /// <summary>

        /// 产品名称

        /// </summary>

        public string ProductName { get; set; }

 

        /// <summary>

        /// 产品编码

        /// </summary>

        public string ProductCode { get; set; }

 

        /// <summary>

        /// 是否有license

        /// </summary>

        public bool IsHasLic { get; set; }

 

        /// <summary>

        /// 产品授权信息列表

        /// </summary>

        public List<AuthInfo> AuthInfoList { get; set; }

 

    }

}
