namespace AlvorioWinLib.Common.Entity
{
    /// <summary>
    /// 登录/标段鉴权参数（按标段购买VIP时的地区与标段编码）
    /// </summary>
    public struct LoginParams
    {
        public string AreaName;
        public string BiaoDuanBM;
    }
}
