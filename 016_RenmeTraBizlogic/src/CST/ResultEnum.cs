namespace RenmeTra.Bizlogic.CST
{
    /// <summary>
    /// 检查结果状态
    /// </summary>
    public enum ResultEnum
    {
        /// <summary>当前设备已存在其他操作</summary>
        OverTime,
        /// <summary>无使用权限</summary>
        NoAccess
    }
}
