/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content, with no
 * other logic.
 */
using System.Windows.Controls;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// CheckPoint_CheckControl.xaml 的交互逻辑
    /// </summary>
    public partial class CheckPoint_CheckControl : UserControl
    {
        public CheckPoint_CheckControl()
        {
            InitializeComponent();
        }
    }
}
