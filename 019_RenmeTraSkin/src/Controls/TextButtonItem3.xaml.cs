/*
 * Another plain user control: the constructor loads its XAML, and the class adds nothing else.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// TextButtonItem3.xaml 的交互逻辑
    /// </summary>
    public partial class TextButtonItem3 : UserControl
    {
        public TextButtonItem3()
        {
            InitializeComponent();
        }
    }
}
