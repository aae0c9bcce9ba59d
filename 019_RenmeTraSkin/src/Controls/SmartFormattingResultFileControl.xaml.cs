/*
 * A user control whose code-behind does nothing but call InitializeComponent, so its layout comes
 * only from XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// SmartFormattingResultFileControl.xaml 的交互逻辑
    /// </summary>
    public partial class SmartFormattingResultFileControl : UserControl
    {
        public SmartFormattingResultFileControl()
        {
            InitializeComponent();
        }
    }
}
