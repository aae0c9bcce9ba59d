namespace RenmeTra.Bizlogic.Util.Extensions;

/// <summary>
/// Checks leading signature bytes only; both methods return false for null or too-short arrays
/// rather than throwing.
/// </summary>
public static class ByteExtensions
{
    /// <summary>
    ///     処理対象がMS word 2003以前のファイルか判定
    /// </summary>
    /// <param name="fbts">
    ///     処理対象のバイト列
    /// </param>
    /// <returns>
    ///     true : processtargetはmsword-file false : processtargetはmsword-file
    ///     ではない
    /// </returns>
    public static bool IsWord(this byte[] fbts)
    {
        // バイト列=null or 2バイト未満
        return fbts is not null && fbts.Length >= 2 && ((fbts[0] == 0xD0 && fbts[1] == 0xCF) || (fbts[0] == 0x50 && fbts[1] == 0x4B));
    }

    /// <summary>
    ///     処理対象がZlibファイルか判定
    /// </summary>
    /// <param name="bts">
    ///     処理対象のバイト列
    /// </param>
    /// <returns>
    ///     true : processtargetはzlib-file false : processtargetはzlib-file
    ///     ではない
    /// </returns>
    public static bool IsZlibFile(this byte[] bts) => bts is not null && bts.Length >= 6 && ((bts[3] == 0x00 && bts[4] == 0x78) || (bts[4] == 0x78 && (bts[5] == 0x9C || bts[5] == 0xDA || bts[5] == 0x9C || bts[5] == 0x01 || bts[5] == 0xDA)));
}
