namespace RenmeTra.Bizlogic.Enums
{
    /// <summary>
    /// 会员登录方式类型
    /// </summary>
    public enum ProLoginType
    {
        /// <summary>
        /// 密码登录
        /// </summary>
        Pwd = 1,
        /// <summary>
        /// 短信登录(待定)
        /// </summary>
        Sms = 2,
        /// <summary>
        /// CA登录
        /// </summary>
        CA = 3,
        /// <summary>
        /// 版本通登录
        /// </summary>
        Bzt = 4,
        /// <summary>
        /// 动态二维码登录
        /// </summary>
        QR = 5
    }
    

}
