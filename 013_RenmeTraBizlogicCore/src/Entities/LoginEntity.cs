using System;
using System.Collections.Generic;

namespace RenmeTra.Bizlogic.Core.Entities
{
    /// <summary>
    /// 登录结果（平台登录接口返回的用户、VIP及单位信息）
    /// </summary>
    public class LoginEntity
    {
        /// <summary>
        /// Defaults to false, so a result that is never marked successful counts as failed.
        /// </summary>
        public bool IfLoginSuccess { get; set; }
        public string ErrorMsg { get; set; }

        public string UserGuid { get; set; }
        public string UserName { get; set; }
        public string UserPhone { get; set; }
        public string Password { get; set; }
        public string CompanyName { get; set; }
        public string DanWeiGuid { get; set; }
        public string HeadPicUrl { get; set; }
        public string CertDanweiName { get; set; }
        public string CertDogNum { get; set; }

        public string VipCode { get; set; }
        public bool isVip { get; set; }
        /// <summary>
        /// An expiry date that is never set reads DateTime.MinValue, 0001-01-01. The same holds for
        /// JctExpireDate and BxtExpireDate.
        /// </summary>
        public DateTime ExpireDate { get; set; }
        public bool JctVip { get; set; }
        public DateTime JctExpireDate { get; set; }
        public bool BxtVip { get; set; }
        public DateTime BxtExpireDate { get; set; }
        public bool IfAllAreasVIP { get; set; }
        /// <summary>
        /// There is no initializer, so this list and enterprise are null when the response omits
        /// them.
        /// </summary>
        public List<LoginVipArea> UserVipAreaList { get; set; }

        public string BQCompanyName { get; set; }
        public bool BQCompanyConfirm { get; set; }
        public List<EnterpriseEntity> enterprise { get; set; }
    }
}
