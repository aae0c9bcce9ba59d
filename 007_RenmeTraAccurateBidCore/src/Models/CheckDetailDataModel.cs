/*
 * Carries what a check-detail display is given: a view name, a data mode, the detail rows as a
 * DataTable, a header name to filter on, a header-replacement dictionary, a tip text and a list of
 * marks. Callers fill it through plain properties.
 */
using RenmeTra.AccurateBid.Core.Enums;
using RenmeTra.Bizlogic.EntitiesPro;
using System.Collections.Generic;
using System.Data;

namespace RenmeTra.AccurateBid.Core.Models
{
    /// <summary>
    /// 检查详情数据模型
    /// </summary>
    public class CheckDetailDataModel
    {
        /// <summary>
        /// Each reference field starts null and _DataMode starts at its enum default until set. No
        /// property copies, validates or defaults what it receives.
        /// </summary>
        private string _ViewName;
        private CheckDetailDataMode _DataMode;
        private DataTable _DetailDataTable;
        private string _FilterHeaderName;
        /// <summary>
        /// The dictionary is stored by reference, so later edits to the caller's instance show up
        /// through this model too.
        /// </summary>
        private Dictionary<string, string> _ReplaceHeaderDictioanry;
        private string _Tip;
        private List<MarkList> _markList;

        /// <summary>
        /// 视图名称
        /// </summary>
        public string ViewName
        {
            get { return _ViewName; }
            set { _ViewName = value; }
        }

        /// <summary>
        /// 数据模式
        /// </summary>
        public CheckDetailDataMode DataMode
        {
            get { return _DataMode; }
            set { _DataMode = value; }
        }

        /// <summary>
        /// 明细数据
        /// </summary>
        public DataTable DetailDataTable
        {
            get { return _DetailDataTable; }
            set { _DetailDataTable = value; }
        }

        /// <summary>
        /// 过滤列头名称
        /// </summary>
        public string FilterHeaderName
        {
            get { return _FilterHeaderName; }
            set { _FilterHeaderName = value; }
        }

        /// <summary>
        /// 替换列头名称
        /// </summary>
        public Dictionary<string, string> ReplaceHeaderDictioanry
        {
            get { return _ReplaceHeaderDictioanry; }
            set { _ReplaceHeaderDictioanry = value; }
        }

        /// <summary>
        /// 提示信息
        /// </summary>
        public string Tip
        {
            get { return _Tip; }
            set { _Tip = value; }
        }

        /// <summary>
        /// The expression-bodied accessors behave the same as the block-bodied properties above.
        /// </summary>
        public List<MarkList> markList { get => _markList; set => _markList = value; }
    }
}
