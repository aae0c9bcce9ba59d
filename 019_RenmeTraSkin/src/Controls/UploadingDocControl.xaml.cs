/*
 * Code-behind for a user control that only loads its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// UploadingDocControl.xaml 的交互逻辑
    /// </summary>
    public partial class UploadingDocControl : UserControl
    {
        public UploadingDocControl()
        {
            InitializeComponent();
        }
    }
}
