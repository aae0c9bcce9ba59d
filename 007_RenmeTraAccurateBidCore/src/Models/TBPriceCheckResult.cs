/*
 * Wraps a list of result items. Each item is six strings: an uppercase and a lowercase value, a
 * summary, a file name, a page number and a problem item.
 */
using System.Collections.Generic;

namespace RenmeTra.AccurateBid.Core.Models
{
    public class TBPriceCheckResult
    {
        /// <summary>
        /// The list is not created by the class and stays null until a caller assigns it.
        /// </summary>
        private List<TBPriceCheckResultItem> _TBPriceCheckResultItems;

        public List<TBPriceCheckResultItem> TBPriceCheckResultItems
        {
            get { return _TBPriceCheckResultItems; }
            set { _TBPriceCheckResultItems = value; }
        }
    }

    public class TBPriceCheckResultItem
    {
        private string _uppercase;
        private string _summary;
        private string _filename;
        /// <summary>
        /// Both uppercase and lowercase are stored as independent strings. Nothing here checks that
        /// they agree, so any comparison between them is left to whoever fills or reads the item.
        /// </summary>
        private string _lowercase;
        /// <summary>
        /// The page number is text. Sorting it as a string puts "12" before "3", so parse it first
        /// when numeric order matters.
        /// </summary>
        private string _pagenumber;
        private string _problemitem;


        /// <summary>
        /// uppercase
        /// </summary>
        public string uppercase
        {
            get { return _uppercase; }
            set { _uppercase = value; }
        }

        /// <summary>
        /// summary
        /// </summary>
        public string summary
        {
            get { return _summary; }
            set { _summary = value; }
        }

        /// <summary>
        /// filename
        /// </summary>
        public string filename
        {
            get { return _filename; }
            set { _filename = value; }
        }

        /// <summary>
        /// lowercase
        /// </summary>
        public string lowercase
        {
            get { return _lowercase; }
            set { _lowercase = value; }
        }

        /// <summary>
        /// pagenumber
        /// </summary>
        public string pagenumber
        {
            get { return _pagenumber; }
            set { _pagenumber = value; }
        }

        /// <summary>
        /// problemitem
        /// </summary>
        public string problemitem
        {
            get { return _problemitem; }
            set { _problemitem = value; }
        }
    }
}
