/*
 * Backs the advertisement dialog. The constructor chooses a built-in image set by application
 * number, then replaces it with the platform's enabled ad images for that application when any are
 * listed. It also reads from ini.ini in the startup folder whether the user chose not to show the
 * ads again. Close writes that choice back to the same file before asking the dialog host to close
 * with a Cancel result.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using RenmeTra.Bizlogic.Core.Models;
using RenmeTra.Bizlogic.@global;
using RenmeTra.Bizlogic.Profile;
using RenmeTra.Modules.Core.Services;
using Prism.Ioc;
using Prism.Services.Dialogs;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace RenmeTra.Modules.Core.ViewModels
{
    public partial class AdvertisementViewModel : ExtendViewModelBase, IDialogAware
    {
        [ObservableProperty]
        private string _title = "";
        [ObservableProperty]
        private bool _ischkNotShowBSAdv;

        /// <summary>
        /// 分页按钮是否显示
        /// </summary>
        [ObservableProperty]
        private string _pageTurnBtnVis = "Visible";
        /// <summary>
        /// 图片路径
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<string> _imagePaths;

        public AdvertisementViewModel(IContainerProvider containerProvider) : base(containerProvider)
        {
            PlatformService yunHelper = new PlatformService();
            var itemResult = yunHelper.getprefectureinfo(AuthenticationItem.Instance.ZQGuid);
            // Application numbers not listed here leave ImagePaths unset unless the platform
            // result below supplies images.
            if (AuthenticationItem.Instance.ApplicationNo == "QB_001_BASIC" || AuthenticationItem.Instance.ApplicationNo == "MY_001_BASIC")
            {
                ImagePaths = Fields.AccurateBidImg;
            }
            else if (AuthenticationItem.Instance.ApplicationNo == "GJ_015_BASIC")
            {
                ImagePaths = Fields.DocumentOptimizeImg;
            }
            else if (AuthenticationItem.Instance.ApplicationNo == "ZZ_012_BASIC")
            {
                ImagePaths = Fields.PopplerPDFSignImg;
            }

            if (itemResult is not null && itemResult.applicationlist is not null)
            {
                var list = itemResult.applicationlist.FindAll(p => p.applicationno.Equals(AuthenticationItem.Instance.ApplicationNo));
                // Only the first matching application entry is used, and only if it has at least
                // one ad.
                if (list is not null && list.Count > 0 && list[0].appadlist is not null && list[0].appadlist.Count > 0)
                {
                    ImagePaths = new ObservableCollection<string>();
                    if (list[0].appadlist.Count == 1)
                    {
                        // The paging buttons are hidden when exactly one ad is listed, counted
                        // before the isuse filter below.
                        PageTurnBtnVis = "Collapsed";
                    }
                    // Ads are added in ascending orderno, skipping any whose isuse is not "1".
                    var appadFiles = list[0].appadlist.OrderBy(f => f.orderno);
                    foreach (var item in appadFiles)
                    {
                        if (item.isuse == "1")
                        {
                            ImagePaths.Add(item.logocdnurl);
                        }
                    }
                }
            }

            string filepath = Path.Combine(Environments.StartupPath, "ini.ini");
            // An empty file is created first so the Ini reader has a file to open.
            if (!File.Exists(filepath))
            {
                File.WriteAllText(filepath, "");
            }
            Ini ini = new Ini(filepath);
            // A null application number is looked up as an empty key, and only the stored value
            // "1" ticks the checkbox.
            object value = ini.GetValue("IsShowAdv", AuthenticationItem.Instance.ApplicationNo == null ? "" : AuthenticationItem.Instance.ApplicationNo);
            if (Convert.ToString(value) == "1")
            {
                IschkNotShowBSAdv = true;
            }
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {

        }
        [RelayCommand]
        private void Close()
        {
            string filepath = Path.Combine(Environments.StartupPath, "ini.ini");
            if (!File.Exists(filepath))
            {
                File.WriteAllText(filepath, "");
            }
            Ini ini = new Ini(filepath);
            // The entry is removed before writing, so an unticked checkbox leaves no entry, which
            // the constructor reads as unticked.
            ini.RemoveEntry("IsShowAdv", Convert.ToString(AuthenticationItem.Instance.ApplicationNo));
            if (IschkNotShowBSAdv)
            {
                ini.SetValue("IsShowAdv", Convert.ToString(AuthenticationItem.Instance.ApplicationNo), "1");
            }
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }
        public event Action<IDialogResult> RequestClose;
        public bool CanCloseDialog()
        {
            return true;
        }
        public void OnDialogClosed()
        {

        }
    }
}
