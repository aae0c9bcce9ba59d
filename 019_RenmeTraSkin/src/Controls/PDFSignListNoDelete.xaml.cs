/*
 * Code-behind holding only the constructor, which calls InitializeComponent to build the control
 * from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// PDFSignListNoDelete.xaml 的交互逻辑
    /// </summary>
    public partial class PDFSignListNoDelete : UserControl
    {
        public PDFSignListNoDelete()
        {
            InitializeComponent();
        }
    }
}
