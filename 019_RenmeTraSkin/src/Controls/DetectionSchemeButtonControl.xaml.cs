/*
 * A user control whose constructor only calls InitializeComponent, creating the element tree
 * declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// DetectionSchemeButtonControl.xaml 的交互逻辑
    /// </summary>
    public partial class DetectionSchemeButtonControl : UserControl
    {
        public DetectionSchemeButtonControl()
        {
            InitializeComponent();
        }
    }
}
