namespace RenmeTra.Bizlogic.Enums
{
    /// <summary>
    /// 响应文件配置级别，即串联批量遍历getbid方式，从配置高到低
    /// </summary>
    public enum ConfigLevel
    {
        /// <summary>
        /// 默认值，配置高到低
        /// </summary>
        Default=-1,
        /// <summary>
        /// 配置菜单自带
        /// </summary>
        FrameConfig,
        /// <summary>
        /// 基本信息
        /// </summary>
        DQBasicInfo,
        /// <summary>
        /// 配置直接引用（后续新增的更低级别的获取方式，放这最低）
        /// </summary>
        AllowFBList
    }
}
