namespace RenmeTra.Bizlogic.Core.Models
{
    /// <summary>
    /// 启动/登录授权参数（由启动参数 -login 或 uiset.ini 得到）
    /// </summary>
    public class AuthenticationItem
    {
        /// <summary>
        /// Created eagerly, so Instance is non-null even before any SetInstance call.
        /// </summary>
        private static AuthenticationItem _instance = new AuthenticationItem();

        public static AuthenticationItem Instance => _instance;

        public static void SetInstance(AuthenticationItem item)
        {
            // A null argument resets Instance to an empty item instead of leaving it null, so
            // readers such as InitAdvTBGlobalInfo can use it directly.
            _instance = item ?? new AuthenticationItem();
        }

        public string UserGuid { get; set; }
        public string UserName { get; set; }
        public string Phone { get; set; }
        public string HeadPicUrl { get; set; }
        public string ApplicationGuid { get; set; }
        public string ApplicationNo { get; set; }
        public string ZQGuid { get; set; }
        public string XiaQuCode { get; set; }
        public string Prefectureno { get; set; }
        public string DanWeiGuid { get; set; }
        public string FunctionGuid { get; set; }
        public string IsVip { get; set; }
        public string IsBeta { get; set; }
        public bool Isshowbaohan { get; set; }
        public string SMTemplateid { get; set; }
        public string QRCodeVisibility { get; set; }
        public string AgreementVisibility { get; set; }
        public string IsHideProtocol { get; set; }
        public bool IsProjectApplication { get; set; }
    }
}
