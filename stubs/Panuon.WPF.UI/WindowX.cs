// Stand-in for Panuon.WPF.UI's WindowX (the styled window base) and WindowXEffect:
// a plain WPF Window, so windows built on it (009 MainWindow, 019 PopupWindow/NoCaptionPopupWindow) open as ordinary windows.
using System.Windows;

namespace Panuon.WPF.UI
{
    public class WindowX : Window
    {
    }

    /// <summary>Base type of the window background effects (blur, acrylic ...); the stand-in draws none.</summary>
    public abstract class WindowXEffect : DependencyObject
    {
    }
}
