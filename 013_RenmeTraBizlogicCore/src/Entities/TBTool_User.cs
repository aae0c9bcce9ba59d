using System;

using System.Collections.Generic;

 

namespace RenmeTra.Bizlogic.Core.Entities

{

    /// <summary>

    /// 登录用户类

    /// </summary>

    public class TBTool_User

    {

        /// <summary>

        /// 登录ID

        /// </summary>

        public string LoginID { get; set; }

 

        /// <summary>

        /// 密码

        /// </summary>

        public string Password { get; set; }

 

        /// <summary>

        /// 用户姓名

        /// </summary>

        public string UserName { get; set; }

 

        /// <summary>

        /// 单位名称

        /// </summary>

        public string CompanyName { get; set; }

 

        /// <summary>

        /// 单位Guid

        /// </summary>

        public string DanWeiGuid { get; set; }

 

        /// <summary>

        /// 用户Guid

        /// </summary>

        public string UserGuid { get; set; }

 

        /// <summary>

        /// 会员编码

        /// </summary>

        public string VipCode { get; set; }

 

        /// <summary>

        /// 头像ur地址

        /// </summary>

        public string HeadPicUrl { get; set; }

 

        /// <summary>

        /// 手机号

        /// </summary>

        public string Phone { get; set; }

 

        /// <summary>

        /// 登录IP

        /// </summary>

        public string IP { get; set; }

 

        /// <summary>

        /// IP所在地址

        /// </summary>

        public string IPAreaName { get; set; }

 

        /// <summary>

        /// 系统版本号

        /// </summary>

        public string OSVersion { get; set; }

 

        /// <summary>

        /// 工具版本号

        /// </summary>

        public string SoftwareVersion { get; set; }

 

        /// <summary>

        /// Mac地址

        /// </summary>

        public string Mac { get; set; }

 

        /// <summary>

        /// 登录类型 password验证码 security密码 ca ca

        /// </summary>

        public string LoginType { get; set; }

 

        /// <summary>

        /// 是否登录

        /// </summary>

        public bool IsLogin { get; set; }

 

        /// <summary>

        /// 身份证

        /// </summary>

        public string IDCard { get; set; }

 

        /// <summary>

        /// 性别 1男0女

        /// </summary>

        public string Gender { get; set; }

 

        /// <summary>

        /// 狗号

        /// </summary>

        public string CertDogNum { get; set; }

 

        /// <summary>

        /// 单位

        /// </summary>

        public string CertDanweiName { get; set; }

 

        /// <summary>

        /// 是否会员

        /// </summary>

        public bool IsVip { get; set; }

 

        /// <summary>

        /// 到期日期

        /// </summary>

        public DateTime ExpireDate { get; set; }

 

 

        /// <summary>

        /// 用户行为日志

        /// </summary>

        public string CAOrUserLog { get; set; }

        

        /// <summary>

        /// 是否交易通会员

        /// </summary>

        public bool JctVip { get; set; }

 

        /// <summary>

        /// 交易通到期日期

        /// </summary>

        public DateTime JctExpireDate { get; set; }

 

        /// <summary>

        /// 是否标信通会员

        /// </summary>

        public bool BxtVip { get; set; }

 

        /// <summary>

        /// 标信通到期日期

        /// </summary>

        public DateTime BxtExpireDate { get; set; }

 

        /// <summary>

        /// 履约通到期日期

        /// </summary>

        public string[] LytVip { get; set; }

 

        /// <summary>

        /// 履约通剩余合同数量

        /// </summary>

        public int LytRemainCount { get; set; }

 

        /// <summary>

        /// 客服信息

        /// </summary>

        public CSInfo CSInfo { get; set; }

 

        /// <summary>
        /// Both CSInfo and this list are separate settable properties, and nothing here keeps the
        /// single entry inside the list; each can be null on its own.
        /// </summary>
        public List<CSInfo> CSList { get; set; }

 

        /// <summary>

        /// 当前企业编码

        /// </summary>

        public EnterpriseEntity nowEnterprise { get; set; }

 

        /// <summary>

        /// 该用户的所有企业编码

        /// </summary>

        public List<EnterpriseEntity> AllEnterprise { get; set; }

 

        /// <summary>

        /// 最后登录时间

        /// </summary>

        public string LastLoginTime { get; set; }

 

        /// <summary>

        /// 当前企业名称

        /// </summary>

        public string EnterpriseName { get; set; }

 

        /// <summary>

        /// BQ平台的单位名称

        /// </summary>

        public string BQCompanyName { get; set; }

 

        /// <summary>

        /// BQ平台的单位是否确认

        /// </summary>

        public bool BQCompanyConfirm { get; set; }

 

        /// <summary>

        /// 用户是否全部为VIP

        /// </summary>

        public bool IfAllAreasVIP { get; set; }

 

        /// <summary>

        /// 当前用户拥有VIP的区域

        /// </summary>

        public List<LoginVipArea> UserVipAreaList { get; set; }

    }

}
