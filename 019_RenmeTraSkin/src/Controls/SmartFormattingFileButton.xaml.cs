/*
 * Contains just a constructor that loads the control's XAML via InitializeComponent; no members or
 * event handlers are declared here.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// SmartFormattingFileButton.xaml 的交互逻辑
    /// </summary>
    public partial class SmartFormattingFileButton : UserControl
    {
        public SmartFormattingFileButton()
        {
            InitializeComponent();
        }
    }
}
