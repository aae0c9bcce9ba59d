namespace RenmeTra.Bizlogic.Enums
{
    /// <summary>
    /// 控件类型
    /// </summary>
    public enum ControlType
    {
        /// <summary>
        /// 蓝底白字按钮
        /// </summary>
        BlueButton,
        /// <summary>
        /// 白底蓝字按钮
        /// </summary>
        WhiteBlueButton,
        /// <summary>
        /// 橙色提示文字
        /// </summary>
        OrangeTipLabel
    }
}
