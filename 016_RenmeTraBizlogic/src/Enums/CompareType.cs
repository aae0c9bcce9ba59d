namespace RenmeTra.Bizlogic.Enums
{
    /// <summary>
    /// 菜单找错类型
    /// </summary>
    public enum CompareType
    {
        /// <summary>
        /// 无
        /// </summary>
        NONE,
        /// <summary>
        /// 投标人书写不符清单审核规则
        /// </summary>
        QD,
        /// <summary>
        /// 投标文件选择不符合标书规范
        /// </summary>
        TBH,
        /// <summary>
        /// 两者都有
        /// </summary>
        Both
    }
}
