/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content; it has no
 * logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// AreaChooseButton.xaml 的交互逻辑
    /// </summary>
    public partial class AreaChooseButton : UserControl
    {
        public AreaChooseButton()
        {
            InitializeComponent();
        }
    }
}
