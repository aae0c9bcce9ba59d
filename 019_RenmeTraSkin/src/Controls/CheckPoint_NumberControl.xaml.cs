/*
 * A user control whose code-behind only calls InitializeComponent, creating the elements declared
 * in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// CheckPoint_NumberControl.xaml 的交互逻辑
    /// </summary>
    public partial class CheckPoint_NumberControl : UserControl
    {
        public CheckPoint_NumberControl()
        {
            InitializeComponent();
        }
    }
}
