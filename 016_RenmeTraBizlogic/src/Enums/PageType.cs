namespace RenmeTra.Bizlogic.Enums
{
    /// <summary>
    /// 页面类型
    /// </summary>
    public enum PageType
    {
        /// <summary>
        /// 首页
        /// </summary>
        HomePage,
        /// <summary>
        /// 工作流
        /// </summary>
        WorkPage
    }

}
