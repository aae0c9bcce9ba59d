/*
 * Defines no properties or handlers; the constructor just builds the control's visual tree from
 * its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// ProgressBarView.xaml 的交互逻辑
    /// </summary>
    public partial class ProgressBarView : UserControl
    {
        public ProgressBarView()
        {
            InitializeComponent();
        }
    }
}
