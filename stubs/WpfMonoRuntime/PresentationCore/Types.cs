// Test-time stand-in for WPF's PresentationCore under Mono: the types view models keep in fields.
namespace System.Windows
{
    public enum Visibility : byte
    {
        Visible = 0,
        Hidden = 1,
        Collapsed = 2
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage
    {
    }
}
