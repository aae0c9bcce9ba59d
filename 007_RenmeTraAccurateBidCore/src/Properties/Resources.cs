using System.Drawing;

namespace RenmeTra.AccurateBid.Core.Properties
{
    /// <summary>
    /// 检查状态图标（空白占位图）
    /// </summary>
    internal static class Resources
    {
        private static Bitmap Blank() => new Bitmap(16, 16);

        internal static Bitmap start => Blank();
        internal static Bitmap doing1 => Blank();
        internal static Bitmap success => Blank();
        internal static Bitmap warning => Blank();
        internal static Bitmap cancel => Blank();
        internal static Bitmap hege => Blank();
        internal static Bitmap bhege => Blank();
        internal static Bitmap tiaoguo => Blank();
    }
}
