/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content; no logic
 * lives here.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// OptimizeFileList.xaml 的交互逻辑
    /// </summary>
    public partial class OptimizeFileList : UserControl
    {
        public OptimizeFileList()
        {
            InitializeComponent();
        }
    }
}
