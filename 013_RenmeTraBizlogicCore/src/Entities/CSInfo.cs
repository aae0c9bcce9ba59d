 

namespace RenmeTra.Bizlogic.Core.Entities

{
    /// <summary>
    /// Contact details for one support operator. The work hours are "HH:mm" strings, so a shift
    /// that runs past midnight has an end earlier than its begin and needs care when compared.
    /// </summary>
    public class CSInfo

    {

        /// <summary>

        /// 客服类型 led wxkf

        /// </summary>

        public string OperatorType { get; set; }

 

        /// <summary>

        /// 客服账号

        /// </summary>

        public string OperatorGuid { get; set; }

 

        /// <summary>

        /// 客服姓名

        /// </summary>

        public string OperatorName { get; set; }

 

        /// <summary>

        /// 客服手机号

        /// </summary>

        public string OperatorPhone { get; set; }

 

        /// <summary>

        /// 客服工号

        /// </summary>

        public string OperatorJobNo { get; set; }

 

        /// <summary>

        /// 上班时间 HH:mm

        /// </summary>

        public string WorkBeginHM { get; set; }

 

        /// <summary>

        /// 下班时间 HH:mm

        /// </summary>

        public string WorkEndHM { get; set; }

 

        /// <summary>

        /// 企业微信二维码图片

        /// </summary>

        public string WxQRCodePic { get; set; }

 

        /// <summary>

        /// 企业微信二维码URL

        /// </summary>

        public string WxQrCodeUrl { get; set; }

    }

}
