/*
 * Code-behind for the QR code control; the constructor only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.CommonView.Views.Controls
{
    /// <summary>
    /// QRCodeControl.xaml 的交互逻辑
    /// </summary>
    public partial class QRCodeControl : UserControl
    {
        public QRCodeControl()
        {
            this.InitializeComponent();
        }
    }
}
