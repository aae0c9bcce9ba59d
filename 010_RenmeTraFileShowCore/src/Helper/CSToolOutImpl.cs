/*
 * Links the signing library's output hooks to local files. A PDF source whose URL starts with the
 * shared base URL plus one of four folder names is mapped to a disk path by
 * PDFShowHelper.SwitchPath, then read or written there. Seal information goes to the shared
 * TBContext instance, not to a file.
 */
using EpSignature.epsignature.api;
using EpSignature.epsignature.bean;
using RenmeTra.Bizlogic.global;
using RenmeTra.Bizlogic.helper;
using System.IO;

namespace RenmeTra.FileShow.Core.Helper
{
    public class CSToolOutImpl : DefaultOutImpl
    {
        public CSToolOutImpl(string AppKey, string AppSecret) : base(AppKey, AppSecret)
        {
        }
        public override byte[] getPDF(Pdf pdf)
        {
            string src = pdf.src;
            // Only sources under WorkSpace, FileTemp, Temp or SignTemp on the base URL are read.
            // Any other source, such as a remote URL, yields null, so the caller gets no bytes.
            if (src.StartsWith(FileShowContext.PDFBaseUrl + "/WorkSpace") ||
                src.StartsWith(FileShowContext.PDFBaseUrl + "/FileTemp") ||
                src.StartsWith(FileShowContext.PDFBaseUrl + "/Temp") ||
                src.StartsWith(FileShowContext.PDFBaseUrl + "/SignTemp"))
            {
                PDFShowHelper helper = new PDFShowHelper();
                src = helper.SwitchPath(src, false);
                FileStream stream = new FileStream(src, FileMode.Open, FileAccess.Read);
                try
                {
                    // The whole file is read into one array sized to the stream length. Any
                    // exception while reading returns null, and the finally block closes the
                    // stream either way.
                    byte[] bytes = new byte[stream.Length];
                    stream.Read(bytes, 0, (int)stream.Length);
                    return bytes;
                }
                catch (System.Exception)
                {
                    return null;
                }
                finally
                {
                    if (stream != null)
                    {
                        stream.Close();
                    }

                }
            }

            return null;
        }

        public override string getPDFPath(Pdf pdf)
        {
            string src = pdf.src;
            // Uses the same prefix test as getPDF but returns the mapped local path instead of the
            // file contents. Unmatched sources give null.
            if (src.StartsWith(FileShowContext.PDFBaseUrl + "/WorkSpace") ||
                src.StartsWith(FileShowContext.PDFBaseUrl + "/FileTemp") ||
                src.StartsWith(FileShowContext.PDFBaseUrl + "/Temp") ||
                src.StartsWith(FileShowContext.PDFBaseUrl + "/SignTemp"))
            {
                PDFShowHelper helper = new PDFShowHelper();
                src = helper.SwitchPath(src, false);
                return src; ;
            }
            return null;
        }

        public override void dealPDF(Pdf pdf, byte[] file)
        {
            string src = pdf.src;
            // Unlike the getters, writing maps the path without checking the prefix.
            // FileMode.Create replaces any existing file.
            src = new PDFShowHelper().SwitchPath(src, false);
            FileStream stream = new FileStream(src, FileMode.Create);
            stream.Write(file, 0, file.Length);
            stream.Close();
            return;
        }
        public override void dealPDFOs(Pdf pdf, FileStream stream)
        {
            // Rewinds the source so the copy starts at byte zero. It then copies in 1024-byte
            // chunks until Read returns 0, and both streams are closed afterwards.
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            string src = pdf.src;
            src = new PDFShowHelper().SwitchPath(src, false);
            System.IO.FileStream fileStream = (System.IO.FileStream)(new FileStream(src, FileMode.Create)); 
            using (System.IO.Stream stream2 = fileStream)
            {
                byte[] buffer = new byte[1024];
                int count = 0;
                while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    stream2.Write(buffer, 0, count);
                }
            }
            fileStream.Close();
            stream.Close();
        }

        public override void dealSealInfo(Pdf pdf, string sealInfo)
        {
            TBContext.Instance.SignatureInfo = sealInfo;
        }
    }
}
