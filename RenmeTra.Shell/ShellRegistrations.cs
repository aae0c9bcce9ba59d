using Prism.Ioc;
using RenmeTra.AccurateBid.Core.Extensions;
using RenmeTra.Bizlogic.@global;
using RenmeTra.Bizlogic.Core.Contracts;
using RenmeTra.Bizlogic.Helper;
using RenmeTra.Login.Service;
using RenmeTra.Login.Service.Contracts;
using RenmeTra.Login.Service.Login;
using RenmeTra.Login.Service.Services;
using RenmeTra.Modules.Core.Extensions;
using RenmeTra.Sign.Core.Contracts;
using RenmeTra.Sign.Core.Services;
using RenmeTra.SmartFormatting.Core.Contracts;
using RenmeTra.SmartFormatting.Core.Service;
using RenmeTra.SmartFormatting.Core.Services;
using RenmeTra.WebShow.Ctl.ViewModels;
using RenmeTra.WebShow.Ctl.Views;

namespace RenmeTra.Shell
{
    /// <summary>
    /// 主程序的注册：RegisterServices 在读取登录之前；RegisterAreaServices 在 IAdvanceTBGlobalService.Init 之后
    /// （基础库与地区插件按登录所选地区定位）；RegisterViews 为对话框与导航视图。
    /// </summary>
    public static class ShellRegistrations
    {
        /// <summary>
        /// This runs in RegisterTypes, before the login is read and before any window exists.
        /// </summary>
        public static void RegisterServices(IContainerRegistry containerRegistry)
        {
            containerRegistry.AddModuleCore();

            // 登录（011）
            containerRegistry.RegisterSingleton<ILoginManage, LoginManage>();
            // Register gives a new instance on each resolve, while RegisterSingleton shares one
            // instance.
            containerRegistry.Register<IPSWLoginService, PSWLogin>();
            containerRegistry.Register<IMobileLoginService, MobileLogin>();
            containerRegistry.Register<IScanLoginService, ScanCodeLogin>();
            containerRegistry.Register<ICtrLoginBase, CtrLoginBase>();
            containerRegistry.Register<IPlatformInfoService, PlatformInfoService>();

            // 签章（004）：单例，启动了阅读器的实例才能关闭它
            containerRegistry.RegisterSingleton<IPopplerSignService, PopplerSignService>();

            // 标书检查（007）：检查管理、检查服务、文件选择、导入，及按名称注册的各检查模块
            containerRegistry.AddAccurateBidCore();

            // 智能排版（014）
            containerRegistry.Register<ICheckTechBS, CheckTechBS>();
            containerRegistry.Register<IConflictCheckService, ConflictCheckService>();
            containerRegistry.Register<IDownloadTemplate, DownloadTemplate>();
            containerRegistry.Register<IEncryptService, EncryptService>();
            containerRegistry.Register<IExportService, ExportService>();
            containerRegistry.Register<IHistoryService, HistoryService>();
            containerRegistry.Register<IJsonToCheckInfo, JsonToCheckInfo>();
            containerRegistry.Register<IOptimizeTech, OptimizeTech>();
            containerRegistry.Register<IProcessService, ProcessService>();
            // A concrete type is registered here, so everyone who resolves
            // SharedImplementationInfo gets the same instance.
            containerRegistry.RegisterSingleton<SharedImplementationInfo>();
        }

        public static void RegisterAreaServices(IContainerRegistry containerRegistry)
        {
            // The existing singletons are registered as instances, so the container hands out
            // these exact objects.
            containerRegistry.RegisterInstance(TBContext.Instance);
            containerRegistry.RegisterInstance(BasicDB.Instance);
            // Resolving either BasicDB or IBasicDB gives the same object.
            containerRegistry.RegisterInstance<IBasicDB>(BasicDB.Instance);
            // 地区插件（Area\<辖区>\*.dll 中的 IRegisterService）
            AssemblyHelper.CustomRegisterTypes(containerRegistry);
        }

        public static void RegisterViews(IContainerRegistry containerRegistry)
        {
            containerRegistry.AddModuleView();
            // The name is what callers pass to the dialog service, so renaming it breaks them.
            containerRegistry.RegisterDialog<CtrBrowserView, CtrBrowserViewModel>("CtrBrowserView");
            containerRegistry.RegisterDialog<ConsumeView, ConsumeViewModel>("ConsumeView");
        }
    }
}
