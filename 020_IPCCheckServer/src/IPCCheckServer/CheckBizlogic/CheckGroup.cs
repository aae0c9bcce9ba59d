namespace IPCCheckServer.CheckBizlogic
{
    /// <summary>
    /// 定义系统各类检测
    /// </summary>
    public enum CheckGroup
    {
        /// <summary>
        /// 合并建议修复项
        /// </summary>
        a建议修复项,
        /// <summary>
        /// 证书检测
        /// </summary>
        b证书检测,
        /// <summary>
        /// 控件检测
        /// </summary>
        e控件检测,
        /// <summary>
        /// 手机证书
        /// </summary>
        f手机证书检测,
        /// <summary>
        /// 开标大厅配置检测
        /// </summary>
        g开标大厅配置检测,
        /// <summary>
        /// 系统检测
        /// </summary>
        h系统检测,
        /// <summary>
        /// 手动检测
        /// </summary>
        s手动检测
    }
}
