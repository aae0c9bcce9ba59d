/*
 * Code-behind for a user control that only loads its XAML-defined content; no state or handlers
 * live here.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// CheckPointCount3Control.xaml 的交互逻辑
    /// </summary>
    public partial class CheckPointCount3Control : UserControl
    {
        public CheckPointCount3Control()
        {
            InitializeComponent();
        }
    }
}
