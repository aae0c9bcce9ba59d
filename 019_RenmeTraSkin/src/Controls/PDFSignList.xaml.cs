/*
 * User control code-behind with no logic of its own beyond loading its XAML in the constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// PDFSignList.xaml 的交互逻辑
    /// </summary>
    public partial class PDFSignList : UserControl
    {
        public PDFSignList()
        {
            InitializeComponent();
        }
    }
}
