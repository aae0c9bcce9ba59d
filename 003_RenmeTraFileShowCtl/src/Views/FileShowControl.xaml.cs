/*
 * WPF user control whose content is defined in its paired XAML markup.
 */
using System.Windows.Controls;

namespace RenmeTra.FileShow.Ctl.Views
{
    /// <summary>
    /// FileShowControl.xaml 交互逻辑
    /// </summary>
    public partial class FileShowControl : UserControl
    {
        public FileShowControl()
        {
            // Builds the elements from the XAML; named elements are usable only afterward.
            InitializeComponent();
        }
    }
}
