/*
 * Code-behind for the module settings view that forwards its Loaded event and the settings list's
 * selection changes to the view model's commands. It does nothing if the DataContext is not a
 * ModuleSettingViewModel.
 */
using System.Windows.Controls;

namespace RenmeTra.Modules.Core.Views
{
    /// <summary>
    /// ModuleSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class ModuleSettingView : UserControl
    {
        public ModuleSettingView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e) =>
            (DataContext as ViewModels.ModuleSettingViewModel)?.LoadedCommand.Execute(null);

        private void SettingList_SelectionChanged(object sender, SelectionChangedEventArgs e) =>
            (DataContext as ViewModels.ModuleSettingViewModel)?.SelectionChangedCommand.Execute(e);
    }
}
