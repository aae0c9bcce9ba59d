namespace RenmeTra.Bizlogic.Enums
{
    /// <summary>
    /// 会员包类型
    /// </summary>
    public enum ProVipBuyType
    {
        /// <summary>
        /// 按日计算
        /// </summary>
        Date=1,
        /// <summary>
        /// 按小时计算
        /// </summary>
        Time=2
    }
}
