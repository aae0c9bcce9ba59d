/*
 * A user control whose constructor only runs InitializeComponent, creating the elements declared
 * in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// GridListStyle.xaml 的交互逻辑
    /// </summary>
    public partial class GridListStyle : UserControl
    {
        public GridListStyle()
        {
            InitializeComponent();
        }
    }
}
