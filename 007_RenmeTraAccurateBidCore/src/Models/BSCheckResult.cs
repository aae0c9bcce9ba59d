using System.Collections.Generic;

namespace RenmeTra.AccurateBid.Core.Models
{
    /// <summary>
    /// 一次投标文件检查的总体结果
    /// </summary>
    public class BSCheckResult
    {
        /// <summary>投标单位</summary>
        public string TBDW { get; set; }
        /// <summary>统一社会信用代码</summary>
        public string UnitOrgNum { get; set; }
        public CheckResult PDFLink { get; set; }
        public CheckResult TBFileForm { get; set; }
        public CheckResult PDFSign { get; set; }
        public CheckResult TBPriceCheck { get; set; }
        public CheckResult TBNameCheck { get; set; }
        /// <summary>其他检查项的结果（键：检查项标记）</summary>
        public Dictionary<string, CheckResult> Result { get; set; } = new Dictionary<string, CheckResult>();
    }

    /// <summary>
    /// 单项检查结果
    /// </summary>
    public class CheckResult
    {
        public bool result { get; set; }
        public string content { get; set; }
    }

    /// <summary>
    /// 签章检查的PDF文件
    /// </summary>
    public class SignCheckPDFInfo
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public string FileNodeName { get; set; }
    }

    /// <summary>
    /// 技术文件格式检查插件返回的结果（JSON）
    /// </summary>
    public class QBCheckResult
    {
        public Anbiaoformat anbiaoformat { get; set; }
    }

    public class Anbiaoformat
    {
        public List<QBCheckResultSite> sites { get; set; } = new List<QBCheckResultSite>();
    }

    public class QBCheckResultSite
    {
        public string sitename { get; set; }
        public List<QBCheckResultItemNode> nodes { get; set; } = new List<QBCheckResultItemNode>();
    }
}
