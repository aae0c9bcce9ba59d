/*
 * Backs the About dialog shown through Prism's dialog service. The constructor fills the version
 * and support text from the basic data store, hides the update button for project applications,
 * and picks the displayed function name, icon and font size from the module's function list and
 * the command line. The update command calls the update service and reports the outcome in a
 * message box. The close command raises RequestClose with an OK result for the dialog host.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using RenmeTra.Bizlogic.Core.Contracts;
using RenmeTra.Bizlogic.Core.Models;
using RenmeTra.Modules.Core.Contracts;
using RenmeTra.Skin.Contracts;
using Prism.Ioc;
using Prism.Services.Dialogs;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;


namespace RenmeTra.Modules.Core.ViewModels
{
    public partial class AboutViewModel : ExtendViewModelBase, IDialogAware
    {
        [ObservableProperty]
        private string _functionName;

        [ObservableProperty]
        private string _version;

        [ObservableProperty]
        private string _sysSupport;

        /// <summary>
        /// UpdateAsync swaps this label and the enabled flag below while a check runs, then
        /// restores both.
        /// </summary>
        [ObservableProperty]
        private string _updateButtonName = "检查更新";

        [ObservableProperty]
        private bool _updateButtonEnabled = true;

        /// <summary>
        /// Stays at its default, Visible, unless the constructor collapses it.
        /// </summary>
        [ObservableProperty]
        private Visibility _updateButtonVisibility;

        /// <summary>
        /// These are the fallback icon and font size; SetFunctionName replaces them only with
        /// non-null values from a chosen function item.
        /// </summary>
        [ObservableProperty]
        private string _aboutIcon = "/RenmeTra.Skin;component/assets/modulelogo.png";

        [ObservableProperty]
        private string _functionNameSize = "28";

        private readonly IFunctionService _functionService;
        private readonly IMsgBoxService _msgBoxService;
        private readonly ISoftUpdate _softUpdate;

        public string Title => "关于";

        public AboutViewModel(
            IBasicDB basicDB,
            IFunctionService functionService,
            IMsgBoxService msgBoxService,
            ISoftUpdate softUpdate,
            IContainerProvider containerProvider) : base(containerProvider)
        {
            _functionService = functionService;
            _msgBoxService = msgBoxService;
            _softUpdate = softUpdate;

            Version = "应用版本：" + basicDB.BanBenHao;
            SysSupport = basicDB.SysSupport;

            if (AuthenticationItem.Instance.IsProjectApplication)
            {
                UpdateButtonVisibility = Visibility.Collapsed;
            }

            SetFunctionName();
        }

        /// <summary>
        /// Later steps override earlier ones. A null title gives a fixed default name. Otherwise
        /// the title is used, a single function item replaces it, and a function item whose name
        /// equals the first command-line argument replaces that again.
        /// </summary>
        private void SetFunctionName()
        {
            var moduleFunction = _functionService.GetModuleFunctionItems();
            if (moduleFunction.Title is null)
            {
                FunctionName = "投标文件制作";
            }
            else
            {
                FunctionName = moduleFunction.Title;
                if (moduleFunction.FunctionItems.Count == 1)
                {
                    FunctionName = moduleFunction.FunctionItems[0].FunctionName;
                    AboutIcon = moduleFunction.FunctionItems[0].AboutIcon ?? AboutIcon;
                    FunctionNameSize = moduleFunction.FunctionItems[0].FunctionNameSize ?? FunctionNameSize;
                }
                // Index 0 is the program path, so args[1] is the first real argument. For example,
                // launching with one argument that names an existing item selects that item's
                // name, icon and size.
                string[] args = Environment.GetCommandLineArgs();
                if (args.Length > 1)
                {
                    // When several items share the name, only the first match is used.
                    var item = moduleFunction.FunctionItems.Where(i => i.FunctionName == args[1]).ToList();
                    if (item.Count > 0)
                    {
                        FunctionName = item[0].FunctionName;
                        AboutIcon = item[0].AboutIcon ?? AboutIcon;
                        FunctionNameSize = item[0].FunctionNameSize ?? FunctionNameSize;
                    }
                }
            }
        }


        [RelayCommand]
        private async Task UpdateAsync()
        {
            // The button is disabled first so a second check cannot start while this one is
            // awaited.
            UpdateButtonEnabled = false;
            UpdateButtonName = "检查中...";
            var result = await _softUpdate.CheckUpdate(UpdateMode.Independence);
            // Any result other than these three shows no message.
            switch (result)
            {
                case UpdateResult.NoNeedUpdate:
                    _msgBoxService.ShowSuccess("当前已是最新版本");
                    break;
                case UpdateResult.UpdateServiceError:
                    _msgBoxService.ShowError("更新服务异常，检查更新失败");
                    break;
                case UpdateResult.NeedUpdate:
                    _msgBoxService.ShowSuccess("正在下载，下载完成后将在下次打开软件时进行安装");
                    break;
            }
            UpdateButtonEnabled = true;
            UpdateButtonName = "检查更新";
        }

        [RelayCommand]
        private void Close()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
        }

        public bool CanCloseDialog()
        {
            return true;
        }
        public event Action<IDialogResult> RequestClose;
        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
        }
    }
}
