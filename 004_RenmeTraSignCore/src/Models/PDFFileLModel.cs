/*
 * Holds a PDF's file name and its path as a plain data pair.
 */
namespace RenmeTra.Sign.Core.Models
{
    public class PDFFileLModel
    {
        public string PDFFileName { get; set; }
        public string PDFFilePath { get; set; }
    }
}
