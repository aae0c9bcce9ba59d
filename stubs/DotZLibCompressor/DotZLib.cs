// Replacement for DelSole.DotZLibCompressor.DotZLib (a zlib wrapper): decompresses a file holding a
// 4-byte length and then a zlib stream (the layout IsZlibFile detects) with SharpZipLib's inflater.
using System.IO;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace DelSole.DotZLibCompressor
{
    public static class DotZLib
    {
        public static void Decompress(string sourceFile, string destFile)
        {
            var source = File.OpenRead(sourceFile);
            source.Position = 4;
            using (var input = new InflaterInputStream(source))
            using (var output = File.Create(destFile))
            {
                input.CopyTo(output);
            }
        }
    }
}
