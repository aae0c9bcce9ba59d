// Replacement for DelSole.DotZLibCompressor.DotZLib (a zlib wrapper): decompresses a zlib stream
// file into another file with SharpZipLib's inflater.
using System.IO;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace DelSole.DotZLibCompressor
{
    public static class DotZLib
    {
        public static void Decompress(string sourceFile, string destFile)
        {
            using (var input = new InflaterInputStream(File.OpenRead(sourceFile)))
            using (var output = File.Create(destFile))
            {
                input.CopyTo(output);
            }
        }
    }
}
