// Replacement for EP_PDF_FACTORY.PDFOperate (PDF merge and watermark library), written on iTextSharp.LGPLv2.Core.
// The file list is the XML the callers pass: <files><file id='1' bname='title'>path</file>…</files>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace EP_PDF_FACTORY
{
    public class PDFOperate
    {
        public string ErrorMessage { get; protected set; } = "";
        protected string errorFilePath = "";

        public string GetErrorFilePath() => errorFilePath;

        /// <summary>Merges the listed PDFs into destFile; bookmarks (IsNeedLink), page numbers and a watermark image on request.</summary>
        public bool MergePDF(string destFile, string FileXMLInfo, bool IsNeedLink, bool IsNeedShowPageNum = false, string onTitle = "", string stJPGFilePath = "")
        {
            if (!Merge(destFile, FileXMLInfo, IsNeedLink))
                return false;
            return MergeWithWater(destFile, IsNeedLink, IsNeedShowPageNum, onTitle, stJPGFilePath);
        }

        public bool MergePDFWithPath(string destFile, string FileXMLInfo, bool IsNeedLink, bool IsNeedShowPageNum = false, string onTitle = "", string stJPGFilePath = "")
            => MergePDF(destFile, FileXMLInfo, IsNeedLink, IsNeedShowPageNum, onTitle, stJPGFilePath);

        /// <summary>Stamps the watermark image (centred, half transparent), the page numbers and the title onto destFile.</summary>
        public bool MergeWithWater(string destFile, bool IsNeedLink, bool IsNeedShowPageNum, string onTitle, string stJPGFilePath)
        {
            bool hasImage = !string.IsNullOrEmpty(stJPGFilePath) && File.Exists(stJPGFilePath);
            if (!hasImage && !IsNeedShowPageNum && string.IsNullOrEmpty(onTitle))
                return true;
            return Stamp(destFile, (stamper, page, total, size) =>
            {
                if (hasImage)
                {
                    Image img = Image.GetInstance(stJPGFilePath);
                    img.ScaleToFit(size.Width * 0.6f, size.Height * 0.6f);
                    img.SetAbsolutePosition((size.Width - img.ScaledWidth) / 2, (size.Height - img.ScaledHeight) / 2);
                    PdfContentByte under = stamper.GetUnderContent(page);
                    under.SaveState();
                    under.SetGState(new PdfGState { FillOpacity = 0.5f });
                    under.AddImage(img);
                    under.RestoreState();
                }
                PdfContentByte over = stamper.GetOverContent(page);
                BaseFont bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.WINANSI, false);
                if (IsNeedShowPageNum)
                    ShowText(over, bf, 10, page + "/" + total, size.Width / 2, 20, 0);
                if (!string.IsNullOrEmpty(onTitle))
                    ShowText(over, bf, 10, onTitle, size.Width / 2, size.Height - 20, 0);
            });
        }

        /// <summary>Text watermark from the project's watermark items (key "WaterContent" or, else, all values joined).</summary>
        public bool MergePDFWithWaterContent(string pdfPath, Dictionary<string, string> dicWaterItems)
        {
            string text = dicWaterItems == null ? "" :
                dicWaterItems.TryGetValue("WaterContent", out var v) ? v : string.Join(" ", dicWaterItems.Values);
            return MergePDFWithWaterContent(pdfPath, text);
        }

        /// <summary>Text watermark repeated over every page.</summary>
        public bool MergePDFWithWaterContent(string pdfPath, string waterContent, int gradient = 45, float opacity = 0.3f, int nSep = 100, int rotation = 0, string fontPath = "")
        {
            if (string.IsNullOrEmpty(waterContent))
                return true;
            return Stamp(pdfPath, (stamper, page, total, size) =>
            {
                BaseFont bf = LoadFont(fontPath);
                PdfContentByte over = stamper.GetOverContent(page);
                over.SaveState();
                over.SetGState(new PdfGState { FillOpacity = opacity });
                over.SetColorFill(BaseColor.Gray);
                float step = Math.Max(nSep, 10) + bf.GetWidthPoint(waterContent, 20);
                for (float y = 0; y < size.Height; y += step / 2)
                    for (float x = 0; x < size.Width; x += step)
                        ShowText(over, bf, 20, waterContent, x, y, (gradient + rotation) % 360);
                over.RestoreState();
            });
        }

        static BaseFont LoadFont(string fontPath)
        {
            try
            {
                if (!string.IsNullOrEmpty(fontPath))
                {
                    string file = fontPath.Split(',')[0];
                    if (!Path.IsPathRooted(file))
                        file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), file);
                    if (File.Exists(file))
                        return BaseFont.CreateFont(fontPath.Replace(fontPath.Split(',')[0], file), BaseFont.IDENTITY_H, BaseFont.EMBEDDED);
                }
            }
            catch (Exception)
            {
            }
            return BaseFont.CreateFont("STSong-Light", "UniGB-UCS2-H", BaseFont.NOT_EMBEDDED);
        }

        static void ShowText(PdfContentByte cb, BaseFont bf, float size, string text, float x, float y, float rotation)
        {
            cb.BeginText();
            cb.SetFontAndSize(bf, size);
            cb.ShowTextAligned(Element.ALIGN_CENTER, text, x, y, rotation);
            cb.EndText();
        }

        /// <summary>Rewrites pdfPath with an action applied to every page.</summary>
        protected bool Stamp(string pdfPath, Action<PdfStamper, int, int, Rectangle> onPage)
        {
            string tmp = pdfPath + ".tmp";
            try
            {
                PdfReader reader = new PdfReader(pdfPath);
                using (var fs = new FileStream(tmp, FileMode.Create))
                {
                    var stamper = new PdfStamper(reader, fs);
                    int total = reader.NumberOfPages;
                    for (int i = 1; i <= total; i++)
                        onPage(stamper, i, total, reader.GetPageSizeWithRotation(i));
                    stamper.Close();
                }
                reader.Close();
                File.Delete(pdfPath);
                File.Move(tmp, pdfPath);
                return true;
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                errorFilePath = pdfPath;
                if (File.Exists(tmp)) File.Delete(tmp);
                return false;
            }
        }

        /// <summary>Concatenates the files of the XML list; each file's bname becomes a bookmark when IsNeedLink.</summary>
        protected bool Merge(string destFile, string FileXMLInfo, bool IsNeedLink)
        {
            var xml = new XmlDocument();
            xml.LoadXml(FileXMLInfo);
            var bookmarks = new List<System.util.INullValueDictionary<string, object>>();
            Document doc = null;
            try
            {
                using (var fs = new FileStream(destFile, FileMode.Create))
                {
                    doc = new Document();
                    var copy = new PdfCopy(doc, fs);
                    doc.Open();
                    int pageNo = 1;
                    foreach (XmlNode node in xml.SelectNodes("//file"))
                    {
                        errorFilePath = node.InnerText.Trim();
                        var reader = new PdfReader(errorFilePath);
                        if (IsNeedLink)
                            bookmarks.Add(new System.util.NullValueDictionary<string, object>
                            {
                                ["Title"] = node.Attributes?["bname"]?.Value ?? Path.GetFileNameWithoutExtension(errorFilePath),
                                ["Action"] = "GoTo",
                                ["Page"] = pageNo + " Fit",
                            });
                        for (int i = 1; i <= reader.NumberOfPages; i++)
                            copy.AddPage(copy.GetImportedPage(reader, i));
                        pageNo += reader.NumberOfPages;
                        copy.FreeReader(reader);
                        reader.Close();
                    }
                    if (bookmarks.Count > 0)
                        copy.Outlines = bookmarks;
                    doc.Close();
                }
                errorFilePath = "";
                return true;
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                try { doc?.Close(); } catch (Exception) { }
                return false;
            }
        }
    }
}

namespace EP_PDF_FACTORY.text
{
    /// <summary>Replacement for EP_PDF_FACTORY.text.PDFfactory: merge by XML list and page numbering.</summary>
    public class PDFfactory : PDFOperate
    {
        public bool MergePdfFilesOverloadXML(string destFile, string FileXMLInfo) => Merge(destFile, FileXMLInfo, true);

        /// <summary>The dynamic-check (动检) variant merges the same way.</summary>
        public bool MergePdfFilesOverloadXML4DJ(string destFile, string FileXMLInfo) => Merge(destFile, FileXMLInfo, true);

        public bool AddPageNum(string file) => MergeWithWater(file, false, true, "", "");
    }
}
