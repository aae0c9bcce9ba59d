// Stand-in for EpSignature.epsignature.api.DefaultOutImpl of the signing SDK: where the SDK reads a document and writes
// the signed one back (the program overrides every member; these defaults treat Pdf.src as a local path).
using System.IO;
using EpSignature.epsignature.bean;

namespace EpSignature.epsignature.api
{
    public class DefaultOutImpl
    {
        public DefaultOutImpl(string appKey, string appSecret)
        {
        }

        public virtual byte[] getPDF(Pdf pdf)
        {
            return File.Exists(pdf.src) ? File.ReadAllBytes(pdf.src) : null;
        }

        public virtual string getPDFPath(Pdf pdf)
        {
            return pdf.src;
        }

        public virtual void dealPDF(Pdf pdf, byte[] file)
        {
            File.WriteAllBytes(pdf.src, file);
        }

        public virtual void dealPDFOs(Pdf pdf, FileStream stream)
        {
            using (stream)
            using (var output = new FileStream(pdf.src, FileMode.Create))
            {
                stream.Seek(0, SeekOrigin.Begin);
                stream.CopyTo(output);
            }
        }

        public virtual void dealSealInfo(Pdf pdf, string sealInfo)
        {
        }
    }
}
