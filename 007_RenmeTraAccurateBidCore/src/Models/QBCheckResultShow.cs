using System.Collections.Generic;

namespace RenmeTra.AccurateBid.Core.Models
{
    /// <summary>
    /// 清标检查结果对象
    /// </summary>
    public class QBCheckResultShow
    {
        /// <summary>
        /// 站点名称
        /// </summary>
        private string _siteName;
        /// <summary>
        /// 站点状态
        /// </summary>
        private string _siteStatus;
        /// <summary>
        /// 自动检查结果
        /// </summary>
        private List<QBCheckResultShowNode> _autoNodes;
        /// <summary>
        /// 人工检查结果
        /// </summary>
        private List<QBCheckResultShowNode> _artificialNodes;
        /// <summary>
        /// 自动检查框体高度
        /// </summary>
        private string _autoNodesHeight;
        /// <summary>
        /// 人工检查框体高度
        /// </summary>
        private string _artificialNodesHeight;

        /// <summary>
        /// 站点名称
        /// </summary>
        public string siteName
        {
            // Lowercase property names are part of the shape other code binds to; renaming breaks
            // those bindings.
            get { return _siteName; }
            set { _siteName = value; }
        }

        /// <summary>
        /// 站点状态
        /// </summary>
        public string siteStatus
        {
            // Status is held as a string, so any comparison must match the exact text written by
            // the producer.
            get { return _siteStatus; }
            set { _siteStatus = value; }
        }

        /// <summary>
        /// 自动检查结果
        /// </summary>
        public List<QBCheckResultShowNode> autoNodes
        {
            // Not initialized here, so it is null until set; callers enumerating it must check for
            // null first.
            get { return _autoNodes; }
            set { _autoNodes = value; }
        }

        /// <summary>
        /// 人工检查结果
        /// </summary>
        public List<QBCheckResultShowNode> artificialNodes
        {
            // Also null by default; an empty list and an unset list are different states to
            // consumers.
            get { return _artificialNodes; }
            set { _artificialNodes = value; }
        }

        /// <summary>
        /// 自动检查框体高度
        /// </summary>
        public string autoNodesHeight
        {
            // Height is kept as a string rather than a number, so the value must already be in the
            // form the view expects.
            get { return _autoNodesHeight; }
            set { _autoNodesHeight = value; }
        }

        /// <summary>
        /// 人工检查框体高度
        /// </summary>
        public string artificialNodesHeight
        {
            // Same string form as the automatic box height; no parsing or range check happens
            // here.
            get { return _artificialNodesHeight; }
            set { _artificialNodesHeight = value; }
        }
    }

    /// <summary>
    /// 检查结果对象
    /// </summary>
    public class QBCheckResultShowNode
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
        /// 检查名称
        /// </summary>
        private string _checkName;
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
        /// 检查结果
        /// </summary>
        private string _checkResult;
        /// <summary>
        /// 优化结果
        /// </summary>
        private string _optimizeResult;
        /// <summary>
        /// 检查结果-用于优化
        /// </summary>
        private string _checkResultImg;

        /// <summary>
        /// 节点编号
        /// </summary>
        public string NodeCode
        {
            // Each show node carries the same fields as QBCheckResultItemNode plus CheckName and
            // CheckResultImg.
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
        /// 检查名称
        /// </summary>
        public string CheckName
        {
            // Check name is stored separately from the node name, so one node name can appear
            // under several checks.
            get { return _checkName; }
            set { _checkName = value; }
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
            get { return _isRenGong; }
            set { _isRenGong = value; }
        }

        /// <summary>
        /// 检查结果
        /// </summary>
        public string CheckResult
        {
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

        /// <summary>
        /// 用于优化的检查结果
        /// </summary>
        public string CheckResultImg
        {
            // Separate from CheckResult so the display value used for optimization can differ from
            // the raw result.
            get { return _checkResultImg; }
            set { _checkResultImg = value; }
        }

    }

}
