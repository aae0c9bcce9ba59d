using System.Collections.Generic;



 

namespace RenmeTra.Bizlogic.Core.Entities

{
    /// <summary>
    /// Login payload holding many of the same fields as TBTool_User; nothing here copies values
    /// between the two, so each has to be filled in separately.
    /// </summary>
    public class UserInfo

    {

        /// <summary>

        /// 头像Url

        /// </summary>

        public string HeadPicUrl { get; set; }

 

        /// <summary>

        /// 用户编码

        /// </summary>

        public string UserGuid { get; set; }

 

        /// <summary>

        /// 用户名称

        /// </summary>

        public string UserName { get; set; }

 

        /// <summary>

        /// 密码

        /// </summary>

        public string Password { get; set; }

 

        /// <summary>

        /// IP地址

        /// </summary>

        public string IP { get; set; }

 

        /// <summary>

        /// IP所在地址

        /// </summary>

        public string IPAreaName { get; set; }

 

        /// <summary>

        /// 操作系统

        /// </summary>

        public string OSVersion { get; set; }

 

        /// <summary>

        /// 软件版本号

        /// </summary>

        public string SoftwareVersion { get; set; }

 

        /// <summary>

        /// Mac地址

        /// </summary>

        public string Mac { get; set; }

 

        /// <summary>

        /// 手机号码

        /// </summary>

        public string Phone { get; set; }

 

        /// <summary>

        /// 产品名称(hc,jc,bx)

        /// </summary>

        public List<string> productLst { get; set; }

    }

}
