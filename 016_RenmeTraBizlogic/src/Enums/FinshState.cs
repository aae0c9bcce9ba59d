namespace RenmeTra.Bizlogic.Enums
{
    /// <summary>
    /// 检测进度类型
    /// </summary>
    public enum FinshState
    {
        /// <summary>
        /// 检测文件是否完成
        /// </summary>
        检测文件是否完成,
        /// <summary>
        /// 检测是否转成PDF
        /// </summary>
        检测是否转成PDF,
        /// <summary>
        /// 检测PDF超链接是否正常
        /// </summary>
        检测PDF超链接是否正常,
        /// <summary>
        /// 检测PDF文件中是否存在章
        /// </summary>
        检测PDF文件中是否存在章,
        /// <summary>
        /// 检测投标文件菜单是否符合招标文件要求
        /// </summary>
        检测投标文件菜单是否符合招标文件要求,
        /// <summary>
        /// 投标文件生成
        /// </summary>
        投标文件生成,
        /// <summary>
        /// 投标文件加密
        /// </summary>
        投标文件加密,
        /// <summary>
        /// 文件落地
        /// </summary>
        文件落地
    }
}
