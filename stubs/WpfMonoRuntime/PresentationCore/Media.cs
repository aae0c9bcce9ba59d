// Test-time stand-in for WPF's PresentationCore under Mono: brushes that models keep in fields (014 FileInfoEntity).
namespace System.Windows.Media
{
    public class SolidColorBrush
    {
    }
}
