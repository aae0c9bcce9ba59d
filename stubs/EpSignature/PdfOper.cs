// Stand-in for EpSignature.epsignature.PdfOper.text.PDFfactory of the signing SDK: merging a list of
// PDFs (with page numbers on request) hands on to the EP_PDF_FACTORY replacement.
namespace EpSignature.epsignature.PdfOper.text
{
    public class PDFfactory
    {
        private readonly EP_PDF_FACTORY.text.PDFfactory factory = new EP_PDF_FACTORY.text.PDFfactory();

        public string ErrorMessage => factory.ErrorMessage;

        public bool MergePdfFilesOverloadXML(string destFile, string FileXMLInfo, bool IsNeedShowPageNum)
        {
            if (!factory.MergePdfFilesOverloadXML(destFile, FileXMLInfo))
                return false;
            return !IsNeedShowPageNum || factory.AddPageNum(destFile);
        }
    }
}
