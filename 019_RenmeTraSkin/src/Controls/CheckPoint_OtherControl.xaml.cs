/*
 * A user control whose code-behind only runs InitializeComponent to build the elements defined in
 * its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// CheckPoint_OtherControl.xaml 的交互逻辑
    /// </summary>
    public partial class CheckPoint_OtherControl : UserControl
    {
        public CheckPoint_OtherControl()
        {
            InitializeComponent();
        }
    }
}
