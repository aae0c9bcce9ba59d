/*
 * Code-behind for the software update view; construction only loads the XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace RenmeTra.Modules.Core.Views
{
    /// <summary>
    /// SoftUpdateView.xaml 的交互逻辑
    /// </summary>
    public partial class SoftUpdateView : UserControl
    {
        public SoftUpdateView()
        {
            InitializeComponent();
        }
    }
}
