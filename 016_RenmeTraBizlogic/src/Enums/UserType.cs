namespace RenmeTra.Bizlogic.Enums
{
    /// <summary>
    /// 用户类型
    /// </summary>
    public enum UserType
    {
        /// <summary>
        /// 未登录
        /// </summary>
        UnLogin=0,
        /// <summary>
        /// VIP非会员
        /// </summary>
        NoExpireDate=1,
        /// <summary>
        /// 会员已过期
        /// </summary>
        BeyondExpireDate=2,
        /// <summary>
        /// 会员未过期
        /// </summary>
        InExpireDate=3
    }
}
