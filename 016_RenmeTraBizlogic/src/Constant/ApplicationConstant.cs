namespace RenmeTra.Bizlogic.Constant
{
    public static class ApplicationConstant
    {
        /// <summary>系统设置（区域范围选项）文件名，位于启动目录</summary>
        public const string INIFILENAME = "SmartFormatting.ini";
        /// <summary>历史记录文件名，直接接在启动目录（以分隔符结尾）之后</summary>
        public const string HISTORYINIFUlLNAME = "SmartFormattingHistory.ini";
    }
}
