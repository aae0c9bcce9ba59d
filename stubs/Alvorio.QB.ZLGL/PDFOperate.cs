// Plain stand-in for the PDF page renderer Alvorio.QB.ZLGLCommon.PDFOperate (a renderer cannot be had here). It
// reads the page count and page sizes of the PDF (iTextSharp) and writes one blank white image per page, of that
// size at the chosen definition, as <outDir>/<fileName>_Page<n>.<format>; the pages' content is not drawn.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using iTextSharp.text.pdf;

namespace Alvorio.QB.ZLGLCommon
{
    public class PDFOperate
    {
        /// <summary>Output definition: the page size in points (1/72 inch) is multiplied by this value.</summary>
        public enum Definition
        {
            One = 1, Two = 2, Three = 3, Four = 4, Five = 5, Six = 6, Seven = 7, Eight = 8, Nine = 9, Ten = 10
        }

        public bool ConvertAllPDF2Images(string pdfInputPath, string imageOutputPath, string imageName, ImageFormat imageFormat, Definition definition, Alvorio.QB.ZLGLAdvBizlogic.ProcessHelper processHelper)
        {
            var reader = new PdfReader(pdfInputPath);
            try
            {
                Directory.CreateDirectory(imageOutputPath);
                string extension = "." + (new ImageFormatConverter().ConvertToString(imageFormat) ?? "png").ToLowerInvariant();
                for (int page = 1; page <= reader.NumberOfPages; page++)
                {
                    var size = reader.GetPageSizeWithRotation(page);
                    int width = Math.Max(1, (int)(size.Width * (int)definition));
                    int height = Math.Max(1, (int)(size.Height * (int)definition));
                    using (var image = new Bitmap(width, height))
                    {
                        using (var g = Graphics.FromImage(image))
                        {
                            g.Clear(Color.White);
                        }
                        image.Save(Path.Combine(imageOutputPath, imageName + "_Page" + page + extension), imageFormat);
                    }
                }
                return true;
            }
            finally
            {
                reader.Close();
            }
        }
    }
}
