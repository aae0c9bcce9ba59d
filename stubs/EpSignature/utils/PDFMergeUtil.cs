// Stand-in for EpSignature.epsignature.utils of the signing SDK: the digest a PDF signature is made over (BouncyCastle,
// which comes with iTextSharp.LGPLv2.Core), and a page range.
using System;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;

namespace EpSignature.epsignature.utils
{
    public class PDFMergeUtil
    {
        /// <summary>Digest of the PDF bytes with the named algorithm ("SM3", "SHA1", "SHA256").</summary>
        public static byte[] degist4PDFSign(byte[] pdf, string algorithm)
        {
            IDigest digest;
            switch ((algorithm ?? "").ToUpperInvariant())
            {
                case "SM3": digest = new SM3Digest(); break;
                case "SHA1": digest = new Sha1Digest(); break;
                case "SHA256": digest = new Sha256Digest(); break;
                default: throw new NotSupportedException(algorithm);
            }
            digest.BlockUpdate(pdf, 0, pdf.Length);
            byte[] result = new byte[digest.GetDigestSize()];
            digest.DoFinal(result, 0);
            return result;
        }
    }

    public class PageRange
    {
        public PageRange(int startPage, int endPage)
        {
            this.startPage = startPage;
            this.endPage = endPage;
        }

        public int startPage { get; set; }
        public int endPage { get; set; }
    }
}
