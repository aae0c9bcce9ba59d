using System.IO;
using System.Security.Cryptography;

namespace RenmeTra.Bizlogic.Common.Base64Encoding.FilesEncoding
{
    /// <summary>
    /// 把 Base64 文本文件解码成二进制文件（流式，空白与换行被忽略）
    /// </summary>
    public class FilesBase64Decoder
    {
        private readonly string inFile;
        private readonly string outFile;

        public FilesBase64Decoder(string inFile, string outFile)
        {
            this.inFile = inFile;
            this.outFile = outFile;
        }

        public void Decode()
        {
            using (FileStream input = File.OpenRead(inFile))
            using (var transform = new FromBase64Transform(FromBase64TransformMode.IgnoreWhiteSpaces))
            using (var decoded = new CryptoStream(input, transform, CryptoStreamMode.Read))
            using (FileStream output = File.Create(outFile))
            {
                decoded.CopyTo(output);
            }
        }
    }
}
