/*
 * Sets up the Prism application on DryIoc. It registers one shared TBContext instance and a
 * message-box service, and resolves MainWindow as the shell. At startup it hooks assembly
 * resolution, builds the file-show control HTML, starts NancyHelper's service and configures
 * log4net, then runs Prism startup. After that it reads the command-line arguments for the
 * signature type. On exit it stops the Nancy service.
 */
using DryIoc;
using RenmeTra.Bizlogic.@global;
using RenmeTra.Bizlogic.Helper;
using RenmeTra.FileShow.Core.Helper;
using RenmeTra.Skin.Contracts;
using RenmeTra.Skin.Services;
using RenmeTra.SigntureService.Views;
using log4net.Config;
using Prism.DryIoc;
using Prism.Ioc;
using System;
using System.Reflection;
using System.Windows;

namespace RenmeTra.SigntureService
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : PrismApplication
    {
        protected override Window CreateShell()
        {
            return Container.Resolve<MainWindow>();
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // The singleton is registered as an instance, so every resolve of TBContext, including
            // the one in MainWindowViewModel, gets this same object.
            containerRegistry.RegisterInstance(TBContext.Instance);
            containerRegistry.Register<IMsgBoxService, MsgBoxService>();
        }

        protected override void OnStartup(StartupEventArgs e)
        {

            // This is hooked before the helper calls below, so any assembly those calls need can
            // already be found through AssemblyHelper.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            FileShowCtlHelper.GenControlHtml();
            NancyHelper.StartService();
            XmlConfigurator.Configure();
            // Prism runs RegisterTypes and CreateShell inside this call, so the shell and its view
            // model already exist before SigntureType is set below.
            base.OnStartup(e);
            if (e.Args.Length > 0)
            {
                // Each matching argument overwrites SigntureType, so with both "CA" and "H5"
                // present the later one wins; any other argument is ignored.
                foreach (string str in e.Args)
                {
                    if (str == "CA")
                    {
                        FileShowContext.SigntureType = "CA";
                    }
                    else if (str == "H5")
                    {
                        FileShowContext.SigntureType = "H5";
                    }
                }
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            NancyHelper.StopService();
            base.OnExit(e);
        }

        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            return AssemblyHelper.AssemblyResolve(args, true);
        }
    }
}
