/*
 * A user control whose code-behind only calls InitializeComponent to construct the element tree
 * from its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// ImageAndFolderList.xaml 的交互逻辑
    /// </summary>
    public partial class ImageAndFolderList : UserControl
    {
        public ImageAndFolderList()
        {
            InitializeComponent();
        }
    }
}
