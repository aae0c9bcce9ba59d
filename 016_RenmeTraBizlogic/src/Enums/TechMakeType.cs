namespace RenmeTra.Bizlogic.Enums
{
    /// <summary>
    /// 技术文件制作类型
    /// </summary>
    public enum TechMakeType
    {
        /// <summary>
        /// 无
        /// </summary>
        NONE,
        /// <summary>
        /// 制作报告单
        /// </summary>
        TechManualMake = 37,
        /// <summary>
        /// 制作方案一
        /// </summary>
        TechManualMake2 = 1,
        /// <summary>
        /// 制作方案二
        /// </summary>
        TechManualMakeCanAdd = 17,
        /// <summary>
        /// 制作方案三
        /// </summary>
        TechManualMakeExtend = 77
    }
}
