/*
 * Code-behind for the certificate dialog view; it only loads the XAML, and the behaviour comes
 * from the bound view model.
 */
using System.Windows;
using System.Windows.Controls;
using static RenmeTra.Bizlogic.Golobal;
using RenmeTra.CommonView.ViewModels;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Core.Enums;

namespace RenmeTra.CommonView.Views
{
    /// <summary>
    /// CAModelView.xaml 的交互逻辑
    /// </summary>
    public partial class CAModelView : UserControl
    {
        public CAModelView()
        {
            InitializeComponent();
        }

    }
}
