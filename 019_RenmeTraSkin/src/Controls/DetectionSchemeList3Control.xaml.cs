/*
 * A user control whose code-behind only calls InitializeComponent to build the elements described
 * by its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// DetectionSchemeList3Control.xaml 的交互逻辑
    /// </summary>
    public partial class DetectionSchemeList3Control : UserControl
    {
        public DetectionSchemeList3Control()
        {
            InitializeComponent();
        }
    }
}
