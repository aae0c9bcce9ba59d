/*
 * Page-level PDF operations built on iTextSharp: counting pages, three ways of splitting a file,
 * stripping XObjects and annotations, and rendering pages to PNG through PDFFile. The split
 * methods share one pattern: open a Document per output file and import each source page as a
 * template. Each page is placed with a matrix that undoes a 90 or 270 rotation. They return "1" on
 * success and a message otherwise. MyThreads wraps ConvertAllPDF2Images for threaded use.
 */
using System;
using System.Collections.Generic;
using System.IO;

using iTextSharp.text;
using iTextSharp.text.pdf;
using O2S.Components.PDFRender4NET;
using System.Drawing.Imaging;


namespace RenmeTra.Bizlogic.Common
{
    public class OperatePDF
    {
        /// <summary>
        /// For every page, each indirect XObject entry is released with KillIndirect, which nulls
        /// the referenced object in the reader. RemoveUnusedObjects then drops it, and closing the
        /// stamper writes the result to pathfile_out. Direct entries stay. A page without Resources
        /// makes res null, so the next line throws and the whole call logs and returns false.
        /// </summary>
        public static bool ProcOne4XObject(string pathfile_in, string pathfile_out)
        {
            try
            {
                FileStream fileStream = new FileStream(pathfile_out, System.IO.FileMode.Create);
                PdfReader pdfReader = new PdfReader(pathfile_in);
                PdfStamper pdfStamper = new PdfStamper(pdfReader, fileStream);

                int totalPages = pdfReader.NumberOfPages;

                for (int i = 1; i <= totalPages; i++)

                {

                    PdfDictionary res = (PdfDictionary)PdfReader.GetPdfObject(pdfReader.GetPageN(i).Get(iTextSharp.text.pdf.PdfName.RESOURCES));

                    PdfDictionary xobj = (PdfDictionary)PdfReader.GetPdfObject(res.Get(PdfName.XOBJECT));

                    if (xobj != null)

                    {

                        foreach (PdfName name in xobj.Keys)
                        {
                            PdfObject obj = xobj.Get(name);
                            if (obj.IsIndirect())
                            {
                                PdfDictionary tg = (PdfDictionary)PdfReader.GetPdfObject(obj);

                                PdfName subtype = tg.GetAsName(PdfName.SUBTYPE);

                                PdfReader.KillIndirect(obj);
                            }

                        }

                    }

                }

                pdfReader.RemoveUnusedObjects();
                pdfStamper.Close();
            }
            catch (Exception ex)
            {
                Golobal.Log.Error(pathfile_in + "去水印异常：" + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取文件总页数
        /// </summary>
        public static int GetPDFPages(string inputFile)
        {
            // Opens the file only to read NumberOfPages, then closes it. Errors are not caught.
            int pdfPages = 0;
            PdfReader inPdf = new PdfReader(inputFile);
            pdfPages = inPdf.NumberOfPages;
            inPdf.Close();
            return pdfPages;
        }

        /// <summary>
        /// 拆分原始PDF成指定的 PDF小文件集合，每次拆分都从第一页拆起
        /// </summary>
        /// <param name="seperatePage">拆分成小文档每份的页数</param>
        /// <param name="setStartPage">读取原始文档的开始页码</param>
        /// <param name="setEndPage">读取原始文档的结束页码</param>
        /// <returns></returns>
        public static string SeperatePDF(string inputFile, string outFolder, long seperatePage, long setStartPage, long setEndPage)
        {
            try
            {
                PdfReader inputPdf = new PdfReader(inputFile);

                // The size check uses the whole document's page count before setEndPage clamps it.
                // When seperatePage is larger, a message is returned and nothing is written.
                int totalPageCount = inputPdf.NumberOfPages;
                if (seperatePage > totalPageCount)
                {
                    return "分隔页数超过文档" + Path.GetFileName(inputFile) + "的最大页数【" + totalPageCount.ToString() + "】，该文档将不做拆分！";
                }

                if (totalPageCount > setEndPage)
                    totalPageCount = Convert.ToInt32(setEndPage);

                // Trace with 10 pages, seperatePage 3, setStartPage 2 and setEndPage 8:
                // totalPageCount becomes 8. The files cover pages 2-4, 5-7, and 8 alone, named
                // page_2-4, page_5-7 and page_8, each followed directly by the source file name.
                int pageIndex = Convert.ToInt32(setStartPage); //page=1
                string outPutFileName = string.Empty;
                // The end page is inclusive: start 2 with chunk size 3 gives 4.
                long endPage = pageIndex + seperatePage - 1;
                while (pageIndex <= totalPageCount)
                {
                    // The Document starts with the chunk's first page size, but each page sets its
                    // own size before NewPage, so mixed page sizes survive.
                    Document document = new Document(inputPdf.GetPageSizeWithRotation(pageIndex));

                    if (endPage > totalPageCount)
                    {
                        endPage = totalPageCount;
                    }

                    outPutFileName = Path.Combine(outFolder, "page_" + pageIndex.ToString() + "-" + endPage.ToString() + Path.GetFileName(inputFile));
                    if (pageIndex == endPage)
                        outPutFileName = Path.Combine(outFolder, "page_" + pageIndex.ToString() + Path.GetFileName(inputFile));

                    FileStream outFileStream = new FileStream(outPutFileName, FileMode.Create, FileAccess.Write);
                    PdfWriter pdfWriter = PdfWriter.GetInstance(document, outFileStream);
                    document.Open();
                    PdfContentByte cb = pdfWriter.DirectContent;
                    while (pageIndex <= endPage)
                    {
                        document.SetPageSize(inputPdf.GetPageSizeWithRotation(pageIndex));
                        document.NewPage();
                        PdfImportedPage page = pdfWriter.GetImportedPage(inputPdf, pageIndex);
                        int rotation = inputPdf.GetPageRotation(pageIndex);
                        // For 90 pages, the matrix maps (x, y) to (y, h − x), turning the page
                        // a quarter and shifting it up by h into the box; 270 turns the other way.
                        if (rotation == 90)
                        {
                            cb.AddTemplate(page, 0, -1.0F, 1.0F, 0, 0, inputPdf.GetPageSizeWithRotation(pageIndex).Height);
                        }
                        else if (rotation == 270)
                        {
                            // This maps (x, y) to (W − y, x), where W is the rotated width. For an
                            // A4 page rotated 270, W is 842, so the corner (0, 0) lands at (842,
                            // 0) and the content stays inside the 842×595 box.
                            cb.AddTemplate(page, 0, 1.0F, -1.0F, 0, inputPdf.GetPageSizeWithRotation(pageIndex).Width, 0);
                        }
                        else
                        {
                            // Any other rotation value, 0 and 180 included, places the page with
                            // the identity matrix.
                            cb.AddTemplate(page, 1.0F, 0, 0, 1.0F, 0, 0);
                        }

                        pageIndex++;
                    }
                    document.Close();
                    outFileStream.Close();
                    // pageIndex already points past the last page written, so the next chunk
                    // starts right after it.
                    endPage = pageIndex + seperatePage - 1;
                }
                if (inputPdf != null)
                {
                    inputPdf.Close();
                }
            }
            catch (Exception ex)
            {
                Golobal.Log.Error("拆分" + inputFile + "异常：" + ex.Message);
                // Callers tell success from failure by comparing the result with "1".
                return ex.Message;
            }

            return "1";
        }


        /// <summary>
        /// 拆分原始PDF成指定的 PDF小文件集合，下一次拆分紧接着上一次
        /// </summary>
        /// <param name="seperatePage">拆分成小文档每份的页数</param>
        /// <returns></returns>
        public static string SeperatePDF(string orgFileName, string inputFile,
            string outFolder, long seperatePage)
        {
            try
            {
                PdfReader inputPdf = new PdfReader(inputFile);

                int totalPageCount = inputPdf.NumberOfPages;
                if (seperatePage > totalPageCount)
                {
                    return "分隔页数超过文档" + Path.GetFileName(inputFile) + "的最大页数【" + totalPageCount.ToString() + "】，该文档将不做拆分！";
                }

                // Always runs from page 1 to the last page. With 7 pages and seperatePage 3, the
                // output is orgFileName(page1-3).pdf, orgFileName(page4-6).pdf and
                // orgFileName(page7).pdf.
                int pageIndex = 1; //page=1
                string outPutFileName = string.Empty;
                long endPage = pageIndex + seperatePage - 1;
                while (pageIndex <= totalPageCount)
                {
                    Document document = new Document(inputPdf.GetPageSizeWithRotation(pageIndex));

                    if (endPage > totalPageCount)
                    {
                        endPage = totalPageCount;
                    }

                    outPutFileName = Path.Combine(outFolder, orgFileName + "(page" + pageIndex.ToString() + "-" + endPage.ToString() + ").pdf");
                    if (pageIndex == endPage)
                        outPutFileName = Path.Combine(outFolder, orgFileName + "(page" + pageIndex.ToString() + ").pdf");

                    FileStream outFileStream = new FileStream(outPutFileName, FileMode.Create, FileAccess.Write);
                    PdfWriter pdfWriter = PdfWriter.GetInstance(document, outFileStream);
                    document.Open();
                    PdfContentByte cb = pdfWriter.DirectContent;
                    while (pageIndex <= endPage)
                    {
                        document.SetPageSize(inputPdf.GetPageSizeWithRotation(pageIndex));
                        document.NewPage();
                        PdfImportedPage page = pdfWriter.GetImportedPage(inputPdf, pageIndex);
                        int rotation = inputPdf.GetPageRotation(pageIndex);
                        if (rotation == 90)
                        {
                            cb.AddTemplate(page, 0, -1.0F, 1.0F, 0, 0, inputPdf.GetPageSizeWithRotation(pageIndex).Height);
                        }
                        else if (rotation == 270)
                        {
                            cb.AddTemplate(page, 0, 1.0F, -1.0F, 0, inputPdf.GetPageSizeWithRotation(pageIndex).Width, 0);
                        }
                        else
                        {
                            cb.AddTemplate(page, 1.0F, 0, 0, 1.0F, 0, 0);
                        }

                        pageIndex++;
                    }
                    document.Close();
                    outFileStream.Close();
                    endPage = pageIndex + seperatePage - 1;
                }
                if (inputPdf != null)
                {
                    inputPdf.Close();
                }
            }
            catch (Exception ex)
            {
                Golobal.Log.Error("拆分" + inputFile + "异常：" + ex.Message);
                return ex.Message;
            }

            return "1";
        }

        /// <summary>
        /// 拆分原始PDF成指定的 PDF小文件集合，下一次拆分紧接着上一次
        /// </summary>
        /// <param name="startPage">拆分成小文档每份的开始页数</param>
        /// <param name="endPage">拆分成小文档每份的结束页数</param>
        /// <returns></returns>
        public static string SeperatePDF(string orgFileName, string inputFile,
            string outFolder, long startPage, long endPage)
        {
            PdfReader inputPdf = null;
            PdfWriter pdfWriter = null;
            Document document = null;
            FileStream outFileStream = null;
            try
            {
                inputPdf = new PdfReader(inputFile);
                int totalPageCount = inputPdf.NumberOfPages;

                string outPutFileName = string.Empty;
                // Writes a single file covering startPage to min(endPage, page count). Page
                // numbers are converted with Convert.ToInt32, so values beyond int range throw,
                // and the catch turns that into a returned message.
                document = new Document(inputPdf.GetPageSizeWithRotation(Convert.ToInt32(startPage)));

                if (endPage > totalPageCount)
                {
                    endPage = totalPageCount;
                }

                outPutFileName = Path.Combine(outFolder, orgFileName + "(page" + startPage.ToString() + "-" + endPage.ToString() + ").pdf");
                // The check runs after the clamp, so startPage 5 and endPage 9 on a 5-page file
                // give the single-page name (page5).
                if (startPage == endPage)
                    outPutFileName = Path.Combine(outFolder, orgFileName + "(page" + startPage.ToString() + ").pdf");

                outFileStream = new FileStream(outPutFileName, FileMode.Create, FileAccess.Write);
                pdfWriter = PdfWriter.GetInstance(document, outFileStream);
                document.Open();
                PdfContentByte cb = pdfWriter.DirectContent;
                while (startPage <= endPage)
                {
                    document.SetPageSize(inputPdf.GetPageSizeWithRotation(Convert.ToInt32(startPage)));
                    document.NewPage();
                    PdfImportedPage page = pdfWriter.GetImportedPage(inputPdf, Convert.ToInt32(startPage));
                    int rotation = inputPdf.GetPageRotation(Convert.ToInt32(startPage));
                    if (rotation == 90)
                    {
                        cb.AddTemplate(page, 0, -1.0F, 1.0F, 0, 0, inputPdf.GetPageSizeWithRotation(Convert.ToInt32(startPage)).Height);
                    }
                    else if (rotation == 270)
                    {
                        cb.AddTemplate(page, 0, 1.0F, -1.0F, 0, inputPdf.GetPageSizeWithRotation(Convert.ToInt32(startPage)).Width, 0);
                    }
                    else
                    {
                        cb.AddTemplate(page, 1.0F, 0, 0, 1.0F, 0, 0);
                    }

                    startPage++;
                }

            }
            catch (Exception ex)
            {
                Golobal.Log.Error("拆分" + inputFile + "异常：" + ex.Message);
                return ex.Message;
            }
            finally
            {

                // The document is closed before the reader because the writer copies the imported
                // page content from the reader while it closes. This finally block also runs
                // before an error message is returned.
                if (document != null)
                {
                    document.Close();
                }
                if (inputPdf != null)
                {
                    inputPdf.Close();
                }
                if (outFileStream != null)
                {
                    outFileStream.Close();
                }

            }

            return "1";
        }

        /// <summary>
        /// pdf转jpg
        /// </summary>
        /// <param name="pdfInputPath"></param>
        /// <param name="imageOutputPath"></param>
        /// <returns></returns>
        public static bool ConvertAllPDF2Images(string pdfInputPath, string imageOutputPath)
        {
            try
            {
                // Renders each page at resolution 56 into <pdf name>_Page<n>.png. Page numbers in
                // file names are 1-based while GetPageImage is 0-based, so a 3-page a.pdf gives
                // a_Page1.png to a_Page3.png. Any exception returns false, and pages already saved
                // stay on disk.
                using (PDFFile pdfFile = PDFFile.Open(pdfInputPath))
                {
                    if (!Directory.Exists(imageOutputPath))
                    {
                        Directory.CreateDirectory(imageOutputPath);
                    }
                    // The Windows separator is appended by hand, so file names are joined by
                    // string concatenation.
                    imageOutputPath = imageOutputPath + "\\";

                    string sampleFileName = Path.GetFileNameWithoutExtension(pdfInputPath);
                    int pageCount = pdfFile.PageCount;
                    for (int i = 1; i <= pageCount; i++)
                    {
                        int resolution = 56;
                        System.Drawing.Bitmap pageImage = pdfFile.GetPageImage(i - 1, resolution);

                        string fileName = string.Format("{0}_Page{1}.png", sampleFileName, i);

                        pageImage.Save(imageOutputPath + fileName, System.Drawing.Imaging.ImageFormat.Png);
                        pageImage.Dispose();
                    }

                }

                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// 去水印去页码
        /// </summary>
        /// <param name="inputFilePath">输入文件路径</param>
        /// <param name="outputFilePath">输出文件路径</param>
        public static void RemoveWatermark(string inputFilePath, string outputFilePath)
        {
            // For every page that has Resources, every XObject entry is removed, whatever its
            // subtype, along with the page's Annots array. A page without Resources keeps both.
            // Errors are not caught.
            PdfReader pdfReader = new PdfReader(inputFilePath);
            using (FileStream fileStream = new FileStream(outputFilePath, FileMode.Create, FileAccess.Write))
            {
                PdfStamper pdfStamper = new PdfStamper(pdfReader, fileStream);
                for (int i = 1; i <= pdfReader.NumberOfPages; i++)
                {
                    PdfDictionary page = pdfReader.GetPageN(i);
                    PdfDictionary resources = page.GetAsDict(PdfName.RESOURCES);
                    if (resources != null)
                    {
                        PdfDictionary fonts = resources.GetAsDict(PdfName.XOBJECT);
                        if (fonts != null)
                        {
                            // Keys are copied into an array first because removing entries while
                            // enumerating the live key collection would throw.
                            PdfName[] keys = new PdfName[fonts.Keys.Count];
                            fonts.Keys.CopyTo(keys, 0);
                            foreach (PdfName key in keys)
                            {
                                fonts.Remove(key);
                            }
                        }

                        //对于pdf中含页码的去页码
                        PdfArray array = page.GetAsArray(PdfName.ANNOTS);
                        if (array != null)
                        {
                            page.Remove(PdfName.ANNOTS);
                        }
                    }
                }
                // Closing the stamper writes the output, so it must happen inside the using block
                // before the stream is disposed. The reader is closed afterwards.
                pdfStamper.Close();
            }
            pdfReader.Close();
        }
    }

}
