/*
 * Holds two tag strings plus an error count and error text.
 */
namespace RenmeTra.AccurateBid.Core.Models
{
    public class CheckResultNode
    {
        public string TitlesTag;
        public string ItemTag;
        public int ErrorCount;
        public string ErrorStr;
    }
}
