/*
 * Code-behind for the password login control; the constructor only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeTra.CommonView.Views.Controls
{
    /// <summary>
    /// PSWLoginControl.xaml 的交互逻辑
    /// </summary>
    public partial class PSWLoginControl : UserControl
    {
        public PSWLoginControl()
        {
            this.InitializeComponent();
        }
    }
}
