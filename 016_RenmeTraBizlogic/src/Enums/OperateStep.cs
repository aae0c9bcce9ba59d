namespace RenmeTra.Bizlogic.Enums
{
    /// <summary>
    /// OC控件操作步骤
    /// </summary>
    public enum OperateStep
    {
        /// <summary>
        /// 联合打开工程
        /// </summary>
        OpenProject,
        /// <summary>
        /// 签章前检测
        /// </summary>
        CheckBS,
        /// <summary>
        /// 应答文件生成与下载
        /// </summary>
        Generate,
    }

}
