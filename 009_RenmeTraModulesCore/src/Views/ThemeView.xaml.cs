/*
 * Code-behind for the theme view, which only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace RenmeTra.Modules.Core.Views
{
    /// <summary>
    /// ThemeView.xaml 的交互逻辑
    /// </summary>
    public partial class ThemeView : UserControl
    {
        public ThemeView()
        {
            InitializeComponent();
        }
    }
}
