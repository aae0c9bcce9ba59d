using RenmeTra.Modules.Core.Models;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace RenmeTra.Modules.Core.ViewModels
{
    /// <summary>
    /// Settings dialog whose left list drives navigation inside its own "SettingRegion", hosted by
    /// a region manager it creates itself.
    /// </summary>
    public class ModuleSettingViewModel : BindableBase, IDialogAware
    {
        public string Title => "设置";
        private ObservableCollection<SettingItem> settingItems;
        private IRegionManager _regionManager;
        public ObservableCollection<SettingItem> SettingItems
        {
            get => settingItems;
            set => SetProperty(ref settingItems, value);
        }
        public IRegionManager DialogRegionManager
        {
            get => _regionManager;
            set
            {
                SetProperty(ref _regionManager, value);
            }
        }
        public event Action<IDialogResult> RequestClose;
        public ICommand SelectionChangedCommand { get; }
        public ICommand LoadedCommand { get; }
        public ModuleSettingViewModel()
        {
            // The dialog gets a private RegionManager so its region names do not clash with the
            // main shell's regions; the view must attach this instance for "SettingRegion" to
            // exist.
            DialogRegionManager = new RegionManager();
            SelectionChangedCommand = new DelegateCommand<object>(SelectionChanged);
            LoadedCommand = new DelegateCommand(OnLoaded);

            SettingItems = new ObservableCollection<SettingItem>()
            {
                new SettingItem()
                {
                    SettingName="外观",
                    ViewName="ThemeView",
                }
            };
        }
        /// <summary>
        /// Shows the first setting page once the view is loaded, because the region is only
        /// registered after the view is in the tree.
        /// </summary>
        private void OnLoaded()
        {
            _regionManager.Regions["SettingRegion"].RequestNavigate(SettingItems[0].ViewName);
        }
        private void SelectionChanged(object parameter)
        {
            var args = parameter as System.Windows.Controls.SelectionChangedEventArgs;
            // Assumes the parameter is SelectionChangedEventArgs with at least one added item; a
            // deselect-only event would throw here.
            var navigateItem = args.AddedItems[0] as SettingItem;
            if (navigateItem == null)
                return;
            // An item with no view name clears the region instead of navigating.
            if (!string.IsNullOrEmpty(navigateItem.ViewName))
                _regionManager.Regions["SettingRegion"].RequestNavigate(navigateItem.ViewName);
            else
                _regionManager.Regions["SettingRegion"].RemoveAll();
        }
        public void OnDialogOpened(IDialogParameters parameters)
        {
        }

        public bool CanCloseDialog() => true;
        public void OnDialogClosed()
        {
        }
    }
}
