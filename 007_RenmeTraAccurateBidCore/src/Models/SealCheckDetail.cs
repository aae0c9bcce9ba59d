/*
 * Defines three plain types for seal checks. SealCheckDetail pairs a SignCheckResult enum value
 * with detail text. SealCheckResult wraps a list of SealCheckResultItem. Each item holds six
 * strings: a sequence number, a node name, a needs-seal flag, a result, the signing situation and
 * a detail text.
 */
using RenmeTra.AccurateBid.Core.Enums;
using System.Collections.Generic;

namespace RenmeTra.AccurateBid.Core.Models
{
    public class SealCheckDetail
    {
        /// <summary>
        /// Holds default(SignCheckResult) until a caller assigns a value.
        /// </summary>
        private SignCheckResult _SignCheckResult;
        private string _Detail;

        /// <summary>
        /// 检查结果
        /// </summary>
        public SignCheckResult SignCheckResult
        {
            get { return _SignCheckResult; }
            set { _SignCheckResult = value; }
        }

        /// <summary>
        /// 结果详情
        /// </summary>
        public string Detail
        {
            get { return _Detail; }
            set { _Detail = value; }
        }
    }

    public class SealCheckResult
    {
        /// <summary>
        /// Never initialized here, so ResultItem is null until a list is assigned. Readers must
        /// handle that before enumerating.
        /// </summary>
        private List<SealCheckResultItem> _ResultItem;

        /// <summary>
        /// 检查结果列表
        /// </summary>
        public List<SealCheckResultItem> ResultItem
        {
            get { return _ResultItem; }
            set { _ResultItem = value; }
        }
    }

    public class SealCheckResultItem
    {
        /// <summary>
        /// The sequence number is text, so ordering by Xh puts "10" ahead of "2".
        /// </summary>
        private string _Xh;
        private string _NodeName;
        /// <summary>
        /// The needs-seal flag is a string, not a bool, so it accepts any text. Comparing it
        /// requires the exact string its producer wrote.
        /// </summary>
        private string _IsNeedQianZhang;
        private string _Result;
        private string _SignSituation;
        private string _Detail;

        /// <summary>
        /// 序号
        /// </summary>
        public string Xh
        {
            get { return _Xh; }
            set { _Xh = value; }
        }
        /// <summary>
        /// 检查项
        /// </summary>
        public string NodeName
        {
            get { return _NodeName; }
            set { _NodeName = value; }
        }
        /// <summary>
        /// 是否需要有签章
        /// </summary>
        public string IsNeedQianZhang
        {
            get { return _IsNeedQianZhang; }
            set { _IsNeedQianZhang = value; }
        }
        /// <summary>
        /// 检查结果
        /// </summary>
        public string Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        /// <summary>
        /// 签章情况
        /// </summary>
        public string SignSituation
        {
            get { return _SignSituation; }
            set { _SignSituation = value; }
        }
        /// <summary>
        /// 发现问题
        /// </summary>
        public string Detail
        {
            get { return _Detail; }
            set { _Detail = value; }
        }
    }

}
