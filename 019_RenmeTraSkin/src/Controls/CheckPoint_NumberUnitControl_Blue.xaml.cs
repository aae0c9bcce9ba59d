/*
 * A user control whose constructor does nothing but call InitializeComponent, building the element
 * tree from its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// CheckPoint_NumberUnitControl_Blue.xaml 的交互逻辑
    /// </summary>
    public partial class CheckPoint_NumberUnitControl_Blue : UserControl
    {
        public CheckPoint_NumberUnitControl_Blue()
        {
            InitializeComponent();
        }
    }
}
