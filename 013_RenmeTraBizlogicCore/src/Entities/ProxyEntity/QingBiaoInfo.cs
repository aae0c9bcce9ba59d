namespace RenmeTra.Bizlogic.Core.Entities.ProxyEntity
{
    /// <summary>
    /// 清标工具的结果，ErrorInfo 为空表示成功；Message 为工具返回的内容
    /// </summary>
    public class QingBiaoInfo
    {
        public string ErrorInfo { get; set; }
        public string Message { get; set; }
    }
}
