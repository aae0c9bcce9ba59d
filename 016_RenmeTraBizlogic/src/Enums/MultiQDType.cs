namespace RenmeTra.Bizlogic.Enums
{
    /// <summary>
    /// 多清单类型
    /// </summary>
    public enum MultiQDType
    {
        /// <summary>
        /// 标准
        /// </summary>
        Normal,
        /// <summary>
        /// 有外业
        /// </summary>
        ZBOut,
        /// <summary>
        /// 无外业
        /// </summary>
        ZBNoOut,

    }

}
