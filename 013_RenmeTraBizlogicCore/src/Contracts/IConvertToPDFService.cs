/*
 * Declares ConvertToPDF, which takes source and target paths and returns a string.
 */
namespace RenmeTra.Bizlogic.Core.Contracts
{
    // 转换为PDF
    public interface IConvertToPDFService
    {
        string ConvertToPDF(string filePath, string pdfPath);
    }
}
