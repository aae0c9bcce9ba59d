/*
 * Code-behind for the about view; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace RenmeTra.Modules.Core.Views
{
    /// <summary>
    /// AboutView.xaml 的交互逻辑
    /// </summary>
    public partial class AboutView : UserControl
    {
        public AboutView()
        {
            InitializeComponent();
        }
    }
}
