/*
 * A property bag of string identifiers and a remark for a VIP check, with no behaviour or
 * validation. Every property defaults to null until assigned, so any code that builds or sends
 * this object must fill in whichever values it needs.
 */
namespace RenmeTra.Login.Service.Models
{
   public class VipCheckModel
    {
        /// <summary>
        /// 用户guid
        /// </summary>
        public string UserGuid { get; set; }
        public string ApplicationGuid { get; set; }
        public string ZQGuid { get; set; }
        /// <summary>
        /// 行政区划代码
        /// </summary>
        public string XiaQuCode { get; set; }
        /// <summary>
        /// 地市代码
        /// </summary>
        public string Prefectureno { get; set; }
        public string DanWeiGuid { get; set; }
        public string Platformguid { get; set; }
        public string FunctionGuid { get; set; }
        public string ClientGuid { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

    }
}
