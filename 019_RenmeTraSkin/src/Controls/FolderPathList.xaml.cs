/*
 * A user control whose code-behind only calls InitializeComponent to build the element tree from
 * its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// FolderPathList.xaml 的交互逻辑
    /// </summary>
    public partial class FolderPathList : UserControl
    {
        public FolderPathList()
        {
            InitializeComponent();
        }
    }
}
