/*
 * Code-behind for a user control whose only behaviour is calling InitializeComponent, so the
 * layout defined in markup is created.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// SmartFormattingDetectionScheme2Control.xaml 的交互逻辑
    /// </summary>
    public partial class SmartFormattingDetectionScheme2Control : UserControl
    {
        public SmartFormattingDetectionScheme2Control()
        {
            InitializeComponent();
        }
    }
}
