namespace RenmeTra.Bizlogic.Core.Entities.ProxyEntity
{
    /// <summary>
    /// 与外部工具（EpZtbCaTool/EpZtbFileTool）交互的参数与结果
    /// </summary>
    public class InteraInfo
    {
        /// <summary>
        /// Message is an int code, and an unset result reads 0, which counts as failure.
        /// </summary>
        public string TaskName { get; set; }
        public string ParamData { get; set; }
        public string LogFilePath { get; set; }
        /// <summary>1 成功，其他失败</summary>
        public int Message { get; set; }
        public string Content { get; set; }
    }

    /// <summary>
    /// 证书信息
    /// </summary>
    public class CaCerInfo
    {
        public string ErrorInfo { get; set; }
        public string MachineKey { get; set; }
        public string CertSN { get; set; }
        public string CertUnitName { get; set; }
        public string CertConext { get; set; }
        public string SerialNo { get; set; }
        public string CertEncrypt { get; set; }
        public string SignData { get; set; }
        public string CertValidDate { get; set; }
    }

    /// <summary>
    /// 保存工程的结果，ErrorInfo 为空表示成功
    /// </summary>
    public class SaveInfo
    {
        public string ErrorInfo { get; set; }
    }
}
