/*
 * A user control whose constructor only calls InitializeComponent, which builds the element tree
 * described by its XAML markup.
 */
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// MYFileImportControl.xaml 的交互逻辑
    /// </summary>
    public partial class MYFileImportControl : UserControl
    {
        public MYFileImportControl()
        {
            InitializeComponent();
        }
    }
}
