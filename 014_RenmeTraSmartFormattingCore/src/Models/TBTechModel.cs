/*
 * Holds four strings describing a file: its file name, tender name, ehash and TBFileLx. They are
 * plain stored values with no validation, computation or change notification.
 */
namespace RenmeTra.SmartFormatting.Core.Models
{
    public class TBTechModel
    {
        private string fileName;

        private string tenderName;

        /// <summary>
        /// The stored text is returned unchanged. Nothing here computes it from the file or checks
        /// it.
        /// </summary>
        private string ehash;

        private string tBFileLx;

        public string FileName
        {
            get
            {
                return this.fileName;
            }
            set
            {
                fileName = value;
            }
        }

        public string TenderName
        {
            get
            {
                return this.tenderName;
            }
            set
            {
                tenderName = value;
            }
        }
        public string Ehash
        {
            get
            {
                return this.ehash;
            }
            set
            {
                ehash = value;
            }
        }

        public string TBFileLx
        {
            get
            {
                return this.tBFileLx;
            }
            set
            {
                tBFileLx = value;
            }
        }
    }
}
