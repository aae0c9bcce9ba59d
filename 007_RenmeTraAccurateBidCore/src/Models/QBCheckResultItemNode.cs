namespace RenmeTra.AccurateBid.Core.Models
{
    /// <summary>
    /// 清标检查结果对象
    /// </summary>
    public class QBCheckResultItemNode
    {
        /// <summary>
        /// 节点编号
        /// </summary>
        private string _nodeCode;
        /// <summary>
        /// 节点名称
        /// </summary>
        private string _nodeName;
        /// <summary>
        /// 节点数据
        /// </summary>
        private string _nodeValue;
        /// <summary>
        /// 结果说明
        /// </summary>
        private string _nodeInfo;
        /// <summary>
        /// 人工审核
        /// </summary>
        private string _isRenGong;
        /// <summary>
        /// Check result text; the field carries no value rule and stays null until assigned.
        /// </summary>
        private string _checkResult;
        /// <summary>
        /// Optimized result text; like every field here it is a free string, so callers must handle
        /// null.
        /// </summary>
        private string _optimizeResult;

        /// <summary>
        /// 节点编号
        /// </summary>
        public string NodeCode
        {
            get { return _nodeCode; }
            set { _nodeCode = value; }
        }

        /// <summary>
        /// 节点名称
        /// </summary>
        public string NodeName
        {
            get { return _nodeName; }
            set { _nodeName = value; }
        }

        /// <summary>
        /// 节点数据
        /// </summary>
        public string NodeValue
        {
            get { return _nodeValue; }
            set { _nodeValue = value; }
        }

        /// <summary>
        /// 结果说明
        /// </summary>
        public string NodeInfo
        {
            get { return _nodeInfo; }
            set { _nodeInfo = value; }
        }

        /// <summary>
        /// 人工审核
        /// </summary>
        public string isRenGong
        {
            // The lowercase property name is kept as is, since bindings or serialized data may
            // match it exactly.
            get { return _isRenGong; }
            set { _isRenGong = value; }
        }

        /// <summary>
        /// 检查结果
        /// </summary>
        public string CheckResult
        {
            // No conversion is applied; whatever string is assigned is returned unchanged.
            get { return _checkResult; }
            set { _checkResult = value; }
        }

        /// <summary>
        /// 优化结果
        /// </summary>
        public string OptimizeResult
        {
            get { return _optimizeResult; }
            set { _optimizeResult = value; }
        }
    }

}
