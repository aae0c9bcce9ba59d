/*
 * Code-behind for the advertisement view; it only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace RenmeTra.Modules.Core.Views
{
    /// <summary>
    /// AdvertisementView.xaml 的交互逻辑
    /// </summary>
    public partial class AdvertisementView : UserControl
    {
        public AdvertisementView()
        {
            InitializeComponent();
        }
    }
}
