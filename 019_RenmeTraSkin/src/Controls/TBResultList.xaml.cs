/*
 * Code-behind that only constructs the control by loading its XAML through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// TBResultList.xaml 的交互逻辑
    /// </summary>
    public partial class TBResultList : UserControl
    {
        public TBResultList()
        {
            InitializeComponent();
        }
    }
}
