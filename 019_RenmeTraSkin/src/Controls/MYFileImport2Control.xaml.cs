/*
 * A user control whose code-behind only runs InitializeComponent, which constructs the element
 * tree declared in its XAML.
 */
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// MYFileImport2Control.xaml 的交互逻辑
    /// </summary>
    public partial class MYFileImport2Control : UserControl
    {
        public MYFileImport2Control()
        {
            InitializeComponent();
        }
    }
}
