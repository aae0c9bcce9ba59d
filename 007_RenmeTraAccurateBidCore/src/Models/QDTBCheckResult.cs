/*
 * Wraps a list of check result items, each made of five strings: a sequence number, a check item,
 * a result and two further text fields.
 */
using System.Collections.Generic;

namespace RenmeTra.AccurateBid.Core.Models
{
    public class QDTBCheckResult
    {
        /// <summary>
        /// The class never creates this list, so ResultItem stays null until a caller assigns one.
        /// </summary>
        private List<QDTBCheckResultItem> _ResultItem;

        /// <summary>
        /// 检查结果列表
        /// </summary>
        public List<QDTBCheckResultItem> ResultItem
        {
            get { return _ResultItem; }
            set { _ResultItem = value; }
        }
    }

    public class QDTBCheckResultItem
    {
        /// <summary>
        /// Every field, including the sequence number, is a string. Sorting by XH therefore
        /// compares text, so "10" comes before "2".
        /// </summary>
        private string _XH;
        private string _CheckItems;
        private string _Result;
        private string _TBWJ;
        private string _QDFile;
        /// <summary>
        /// 序号
        /// </summary>
        public string XH
        {
            get { return _XH; }
            set { _XH = value; }
        }
        /// <summary>
        /// 检查项
        /// </summary>
        public string CheckItems
        {
            get { return _CheckItems; }
            set { _CheckItems = value; }
        }
        /// <summary>
        /// 结果
        /// </summary>
        public string Result
        {
            get { return _Result; }
            set { _Result = value; }
        }
        public string TBWJ
        {
            get { return _TBWJ; }
            set { _TBWJ = value; }
        }
        public string QDFile
        {
            get { return _QDFile; }
            set { _QDFile = value; }
        }
    }
}
