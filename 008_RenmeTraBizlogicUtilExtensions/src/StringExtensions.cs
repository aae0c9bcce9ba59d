using System.IO;

namespace RenmeTra.Bizlogic.Util.Extensions;

public static class StringExtensions
{
    /// <summary>
    ///     処理対象がMS word 2003以前のファイルか判定
    /// </summary>
    /// <param name="filepath">
    ///     処理ファイルパス
    /// </param>
    /// <returns>
    ///     true : processtargetはmsword-file false : processtargetはmsword-file
    ///     ではない
    /// </returns>
    public static bool IsWord(this string filepath)
    {
        // Missing files and null paths both give false without opening anything.
        if (!File.Exists(filepath))
        {
            return false;
        }

        try
        {
            using var sr = File.OpenRead(filepath);
            var arr = new byte[2];
            // Files shorter than two bytes return false because the read count is checked first.
            var br = sr.Read(arr, 0, 2);
            if (br == 2)
            {
                return arr.IsWord();
            }
        }
        catch (IOException)
        {
            return false;
        }

        return false;
    }

    /// <summary>
    ///     処理対象がZlibファイルか判定
    /// </summary>
    /// <param name="filepath">
    ///     処理ファイルパス
    /// </param>
    /// <returns>
    ///     true : processtargetはzlib-file false : processtargetはzlib-file
    ///     ではない
    /// </returns>
    public static bool IsZlibFile(this string filepath)
    {
        // ファイルパス=null or 0バイト
        if (!File.Exists(filepath))
        {
            return false;
        }

        try
        {
            using var sr = File.OpenRead(filepath);
            var arr = new byte[6];
            var br = sr.Read(arr, 0, 6);
            // Needs six bytes because the byte check reads up to index five.
            if (br == 6)
            {
                return arr.IsZlibFile();
            }
        }
        catch (IOException)
        {
            return false;
        }

        return false;
    }
}
