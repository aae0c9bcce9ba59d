/*
 * All content of this user control comes from its XAML; the constructor only invokes
 * InitializeComponent to load it.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// SmartFormattingDetectionSchemeControl.xaml 的交互逻辑
    /// </summary>
    public partial class SmartFormattingDetectionSchemeControl : UserControl
    {
        public SmartFormattingDetectionSchemeControl()
        {
            InitializeComponent();
        }
    }
}
