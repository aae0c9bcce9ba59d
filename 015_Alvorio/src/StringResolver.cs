/// <summary>
/// Decoder of this assembly's hidden strings (resource names, the area converter's method name, argument and
/// option). The decoder is not in the tree; none of its strings is decoded or replaced by plain text, so every id
/// throws NotSupportedException, and the resources and the area XML-to-PDF plug-in that read through it do not work.
/// </summary>
internal static class StringResolver
{
    internal static string Resolve(int id)
    {
        throw new System.NotSupportedException("Hidden string " + id + " of Alvorio.ZTB.QingBiao cannot be read: its decoder (StringResolver) is not available.");
    }

    internal static string GetString(int id)
    {
        return Resolve(id);
    }
}
