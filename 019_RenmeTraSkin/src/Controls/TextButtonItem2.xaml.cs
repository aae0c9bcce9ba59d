/*
 * Declares no state or handlers; construction just calls InitializeComponent to load the XAML
 * layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// TextButtonItem2.xaml 的交互逻辑
    /// </summary>
    public partial class TextButtonItem2 : UserControl
    {
        public TextButtonItem2()
        {
            InitializeComponent();
        }
    }
}
