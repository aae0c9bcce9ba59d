/*
 * Code-behind for a list-item user control that only loads its XAML content; it holds no
 * behaviour.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// CBInfoListItem.xaml 的交互逻辑
    /// </summary>
    public partial class CBInfoListItem : UserControl
    {
        public CBInfoListItem()
        {
            InitializeComponent();
        }
    }
}
