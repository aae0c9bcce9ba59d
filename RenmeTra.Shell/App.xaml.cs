using log4net.Config;
using Prism.DryIoc;
using Prism.Ioc;
using RenmeTra.Bizlogic.Helper;
using RenmeTra.Modules.Core.Contracts;
using RenmeTra.Modules.Core.Services;
using RenmeTra.Modules.Core.Views;
using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;

namespace RenmeTra.Shell
{
    /// <summary>
    /// 主程序：日志、全局异常、程序集解析，注册服务与视图，先解析启动鉴权（-login:/-func:）再创建主窗体
    /// </summary>
    public partial class App : PrismApplication
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // The handlers are attached before base.OnStartup, which creates the container,
            // registers types and creates the shell. Failures and assembly loads in those steps
            // are therefore already covered.
            XmlConfigurator.Configure();
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) => AssemblyHelper.AssemblyResolve(args);
            DispatcherUnhandledException += ErrorReporting.DispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += ErrorReporting.UnhandledException;
            TaskScheduler.UnobservedTaskException += ErrorReporting.UnobservedTaskException;
            base.OnStartup(e);
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            ShellRegistrations.RegisterServices(containerRegistry);
            ShellRegistrations.RegisterViews(containerRegistry);
        }

        protected override Window CreateShell()
        {
            // 没有有效的 -login: 参数且不是独立模块时，Init 关闭程序：不再创建主窗体
            Container.Resolve<IAdvanceTBGlobalService>().Init();
            // Init may call Shutdown, and in that case no window is returned and the application
            // exits.
            if (IsShuttingDown)
            {
                return null;
            }
            // Prism's DryIoc container extension is both provider and registry, so this cast
            // succeeds and types can still be added after Init.
            ShellRegistrations.RegisterAreaServices((IContainerRegistry)Container);
            return Container.Resolve<MainWindow>();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // Container is null if the application exits before Prism created it.
            Container?.Resolve<IClearTemp>().ClearTempPath();
            base.OnExit(e);
        }

        /// <summary>
        /// Application.Shutdown() 已被调用（WPF 内部标志）
        /// </summary>
        private static bool IsShuttingDown =>
            typeof(Application).GetProperty("IsShuttingDown", BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null) as bool? == true;
    }
}
