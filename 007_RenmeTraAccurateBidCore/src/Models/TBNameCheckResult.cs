/*
 * Wraps a list of result items. Each item is six strings: a summary, a file name, a unit name, a
 * page number, a problem item and the abnormal content found.
 */
using System.Collections.Generic;

namespace RenmeTra.AccurateBid.Core.Models
{
    public class TBNameCheckResult
    {
        /// <summary>
        /// The list is not created by the class and stays null until assigned.
        /// </summary>
        private List<TBNameCheckResultItem> _TBNameCheckResultItems;

        public List<TBNameCheckResultItem> TBNameCheckResultItems
        {
            get { return _TBNameCheckResultItems; }
            set { _TBNameCheckResultItems = value; }
        }
    }

    public class TBNameCheckResultItem
    {
        private string _summary;
        private string _filename;
        private string _danweiname;
        /// <summary>
        /// The page number is held as text, so numeric ordering or arithmetic needs an explicit
        /// parse, and "12" sorts before "3" as a string.
        /// </summary>
        private string _pagenumber;
        private string _problemitem;
        private string _abnormalcontent;

        public string summary
        {
            get { return _summary; }
            set { _summary = value; }
        }

        public string filename
        {
            get { return _filename; }
            set { _filename = value; }
        }

        public string danweiname
        {
            get { return _danweiname; }
            set { _danweiname = value; }
        }

        public string pagenumber
        {
            get { return _pagenumber; }
            set { _pagenumber = value; }
        }

        public string problemitem
        {
            get { return _problemitem; }
            set { _problemitem = value; }
        }

        public string abnormalcontent
        {
            get { return _abnormalcontent; }
            set { _abnormalcontent = value; }
        }
    }
}
