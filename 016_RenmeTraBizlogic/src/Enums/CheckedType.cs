namespace RenmeTra.Bizlogic.Enums
{
    /// <summary>
    /// CA模式选择
    /// </summary>
    public enum CAModeSelected
    {
        /// <summary>
        /// 无，强制选择
        /// </summary>
        NONE,
        /// <summary>
        /// 标准CA
        /// </summary>
        CA,
        /// <summary>
        /// 经办CA
        /// </summary>
        EMPCA,
    }

    /// <summary>
    /// 局证书许可的CA模式类型
    /// </summary>
    public enum EpCAModeType
    {
        /// <summary>
        /// 无
        /// </summary>
        NONE,
        /// <summary>
        /// 标准CA
        /// </summary>
        CA,
        /// <summary>
        /// 经办CA
        /// </summary>
        EMPCA,
        /// <summary>
        /// 两种CA模式均支持
        /// </summary>
        CA_EMPCA
    }
}
