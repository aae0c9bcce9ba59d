/*
 * Runs a PDF-to-images conversion through a parameterless void method and stores its outcome in a
 * public flag. That method fits a ThreadStart-style entry point. The first constructor supplies
 * every conversion input. The second stores separate values that no shown method reads. Callers
 * invoke CalculatePDF2IMage, then read result once it returns.
 */
using System;
using System.Drawing.Imaging;
using Alvorio.QB.ZLGLCommon;

namespace TalmeLia.QingBiao.Control.Common
{
    public class MyThreads
    {
        String pdfFilePath;
        String outFilePath;
        String fileName;
        ImageFormat imageFormat;
        Alvorio.QB.ZLGLCommon.PDFOperate.Definition defin;
        Alvorio.QB.ZLGLAdvBizlogic.ProcessHelper ph;
        string qdFilePath;
        string qdType;
        string qdVersion;
        string areaCode;
        /// <summary>
        /// Set only by CalculatePDF2IMage; false until then, and false when conversion fails or
        /// throws.
        /// </summary>
        public Boolean result;

        public MyThreads(string pdfFilePath, string outFilePath, string fileName, ImageFormat imageFormat, Alvorio.QB.ZLGLCommon.PDFOperate.Definition defin, Alvorio.QB.ZLGLAdvBizlogic.ProcessHelper ph)
        {
            this.pdfFilePath = pdfFilePath;
            this.outFilePath = outFilePath;
            this.fileName = fileName;
            this.imageFormat = imageFormat;
            this.defin = defin;
            this.ph = ph;
        }
        public MyThreads(string qdType, string qdFilePath, string qdVersion, string areaCode)
        {
            
            this.qdFilePath = qdFilePath;
            this.qdType = qdType;
            this.qdVersion = qdVersion;
            this.areaCode = areaCode;
        }
        public void CalculatePDF2IMage()
        {
            this.result = ConvertToImage();
        }

        /// <summary>
        /// Passes the first constructor's fields to ConvertAllPDF2Images; any exception becomes
        /// false, so callers cannot tell a thrown error from an unsuccessful conversion.
        /// </summary>
        public bool ConvertToImage()
        {
            Boolean r = false;
            try
            {
                r = new PDFOperate().ConvertAllPDF2Images(pdfFilePath, outFilePath, fileName, imageFormat, defin, ph);
            }
            catch (Exception er)
            {
                r = false;
            }
            return r;
        }
    }
}
