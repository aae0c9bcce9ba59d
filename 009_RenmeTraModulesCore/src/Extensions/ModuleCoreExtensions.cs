/*
 * Registers the core module's services, dialog windows, dialogs and navigation views with a Prism
 * container. AddModuleCore maps contracts to implementations, and AddModuleView registers the UI.
 * Both extend IContainerRegistry and must run before these types are resolved, because an
 * interface without a registration cannot be constructed.
 */
using RenmeTra.CommonView.ViewModels;
using RenmeTra.CommonView.Views;
using RenmeTra.Login.Service.Contracts;
using RenmeTra.Login.Service.Services;
using RenmeTra.Modules.Core.Contracts;
using RenmeTra.Modules.Core.Services;
using RenmeTra.Modules.Core.ViewModels;
using RenmeTra.Modules.Core.Views;
using RenmeTra.Skin.Contracts;
using RenmeTra.Skin.Controls;
using RenmeTra.Skin.Services;
using RenmeTra.Skin.ViewModels;
using Prism.Ioc;

namespace RenmeTra.Modules.Core.Extensions
{
    /// <summary>
    /// ModuleCoreExtensions
    /// </summary>
    public static class ModuleCoreExtensions
    {
        // AddModule
        public static void AddModuleCore(this IContainerRegistry containerRegistry)
        {
            // Services
            containerRegistry.Register<IFunctionService, FunctionService>();
            containerRegistry.Register<IMsgBoxService, MsgBoxService>();
            containerRegistry.Register<IFileDialogService, FileDialogService>();
            // The log service is the only singleton here, so every consumer shares one instance,
            // including the TextBox it exposes. The other services are transient and are built
            // anew on each resolve.
            containerRegistry.RegisterSingleton<ILogService, LogService>();
            containerRegistry.Register<IClearTemp, ClearTempService>();
            containerRegistry.Register<IAdvanceTBGlobalService, AdvanceTBGlobalService>();
            // These concrete types have no interface, so consumers resolve them by their own
            // class.
            containerRegistry.Register<PipeClientService>();
            containerRegistry.Register<UpdateServiceController>();
            containerRegistry.Register<ISoftUpdate,SoftUpdate>();
            containerRegistry.Register<ILoginService, LoginService>();
            containerRegistry.Register<IIniRecordSelect, IniRecordSelect>();
        }

        public static void AddModuleView(this IContainerRegistry containerRegistry)
        {
            // View window
            containerRegistry.RegisterDialogWindow<PopupWindow>();
            // This is a named registration: a dialog asks for this window by the name
            // NoCaptionPopupWindow, while the unnamed PopupWindow is the default host.
            containerRegistry.RegisterDialogWindow<NoCaptionPopupWindow>("NoCaptionPopupWindow");
            // Register ProgressBarView 
            // It's a window without caption, shound not use PopupWindow
            containerRegistry.RegisterDialog<ProgressBarView, ProgressBarViewModel>();

            // Navigation registrations use the view's class name as the key, so a region navigates
            // to ModuleSettingView by that string.
            containerRegistry.RegisterForNavigation<ModuleSettingView>();
            containerRegistry.RegisterForNavigation<AboutView>();
            containerRegistry.RegisterForNavigation<ThemeView>();
            containerRegistry.RegisterForNavigation<SoftUpdateView>();
            containerRegistry.RegisterForNavigation<AdvertisementView>();

            // FrmLoginView is paired with FrmLoginViewModel explicitly rather than through the
            // naming-convention locator.
            containerRegistry.RegisterForNavigation<FrmLoginView,FrmLoginViewModel>();
        }
    }
}
