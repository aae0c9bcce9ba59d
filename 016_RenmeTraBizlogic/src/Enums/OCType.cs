namespace RenmeTra.Bizlogic.Enums
{
    /// <summary>
    /// Oc控件类型
    /// </summary>
    public enum OCType
    {
        /// <summary>
        /// 普通，有投啥方式的用这个
        /// </summary>
        Normal,
        /// <summary>
        /// OC创建工程
        /// </summary>
        OC创建工程,
        /// <summary>
        /// OC打开工程
        /// </summary>
        OC打开工程,
        /// <summary>
        /// OC导入答疑
        /// </summary>
        OC导入答疑,
    }
}
