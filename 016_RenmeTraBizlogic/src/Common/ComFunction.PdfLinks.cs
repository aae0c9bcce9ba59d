using System.Collections.Generic;
using iTextSharp.text.pdf;

namespace RenmeTra.Bizlogic.Common
{
    public static partial class ComFunction
    {
        /// <summary>
        /// 提取PDF中的外链（链接注释的 URI）
        /// </summary>
        /// <param name="pdfPath">PDF文件</param>
        /// <param name="distinct">是否去掉重复的链接</param>
        public static List<string> GetPdfLinks(string pdfPath, bool distinct)
        {
            List<string> links = new List<string>();
            PdfReader reader = new PdfReader(pdfPath);
            try
            {
                for (int page = 1; page <= reader.NumberOfPages; page++)
                {
                    PdfArray annots = reader.GetPageN(page).GetAsArray(PdfName.Annots);
                    if (annots == null)
                        continue;
                    for (int i = 0; i < annots.Size; i++)
                    {
                        PdfDictionary annot = annots.GetAsDict(i);
                        PdfDictionary action = annot?.GetAsDict(PdfName.A);
                        if (annot == null || !PdfName.Link.Equals(annot.GetAsName(PdfName.Subtype)) || action == null)
                            continue;
                        PdfString uri = action.GetAsString(PdfName.Uri);
                        if (uri != null && (!distinct || !links.Contains(uri.ToUnicodeString())))
                            links.Add(uri.ToUnicodeString());
                    }
                }
            }
            finally
            {
                reader.Close();
            }
            return links;
        }
    }

    public static class FileNameExtensions
    {
        /// <summary>
        /// 去掉文件名中的非法字符（ComFunction.ReplaceFileName）
        /// </summary>
        public static string ReplaceFileName(this string name)
        {
            return ComFunction.ReplaceFileName(name);
        }
    }
}
