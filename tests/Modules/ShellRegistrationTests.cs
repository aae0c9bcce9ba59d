using System;
using Prism.DryIoc;
using Prism.Events;
using Prism.Ioc;
using Prism.Regions;
using Prism.Services.Dialogs;
using RenmeTra.AccurateBid.Core.Contracts;
using RenmeTra.Bizlogic.Core.Contracts;
using RenmeTra.Bizlogic.@global;
using RenmeTra.Login.Service;
using RenmeTra.Login.Service.Contracts;
using RenmeTra.Modules.Core.Contracts;
using RenmeTra.Shell;
using RenmeTra.Sign.Core.Contracts;
using RenmeTra.SmartFormatting.Core.Contracts;
using RenmeTra.Skin.Contracts;
using Xunit;

namespace Tests.Modules
{
    /// <summary>
    /// Shares BasicDB, TBContext and the CA context with the other Bizlogic tests; every shared
    /// value changed here is put back.
    /// </summary>
    [Collection("Bizlogic")]
    public class ShellRegistrationTests
    {
        [Fact]
        public void Main_program_registrations_resolve_what_the_main_window_and_its_dialogs_take()
        {
            // Module.json must be in place before the registrations below read it; disposing
            // removes it and the files the startup login writes.
            using (new ShippedModule())
            {
                var container = new DryIocContainerExtension();
                // Code that resolves through ContainerLocator reaches this container; the finally
                // resets it so no later test resolves from it.
                ContainerLocator.SetContainerExtension(() => container);
                try
                {
                    // What PrismApplication registers itself (the dialog host window aside).
                    container.RegisterSingleton<IEventAggregator, EventAggregator>();
                    container.RegisterSingleton<IDialogService, DialogService>();
                    container.RegisterSingleton<IRegionViewRegistry, RegionViewRegistry>();
                    container.RegisterSingleton<IRegionManager, RegionManager>();
                    ShellRegistrations.RegisterServices(container);
                    ShellRegistrations.RegisterAreaServices(container);

                    var needed = new[]
                    {
                        // MainWindowViewModel and its ExtendViewModelBase
                        typeof(IRegionManager), typeof(IFunctionService), typeof(IEventAggregator), typeof(IDialogService),
                        typeof(ILoginService), typeof(IIniRecordSelect), typeof(IContainerProvider), typeof(IMsgBoxService),
                        // AboutViewModel, FrmLoginViewModel (017), CtrBrowserViewModel (018)
                        typeof(IBasicDB), typeof(ISoftUpdate), typeof(BasicDB), typeof(TBContext), typeof(ILoginManage), typeof(IMobileLoginService), typeof(IPSWLoginService),
                        // the startup login; the signing service (004)
                        typeof(IAdvanceTBGlobalService), typeof(IPopplerSignService),
                    };
                    // IsInstanceOfType is false for a null result as well as for a wrong type; the
                    // type name in the message tells which entry failed.
                    foreach (var type in needed)
                        Assert.True(type.IsInstanceOfType(container.Resolve(type)), type.Name);
                    // The bid-file check (007) and smart-formatting (014) services the program registers for its functions.
                    foreach (var type in new[] { typeof(ICheckBSManage), typeof(ICheckBSServiceNew), typeof(ICheckFileChooseService) })
                        Assert.True(type.IsInstanceOfType(container.Resolve(type)), type.Name);
                    // ICheckBSBase has three named registrations, and each name has to resolve on
                    // its own.
                    foreach (var check in new[] { "TechCheckBS", "EconCheckBS", "OtherCheckBS" })
                        Assert.IsAssignableFrom<ICheckBSBase>(container.Resolve(typeof(ICheckBSBase), check));
                    // IBasicDB has to be the shared BasicDB.Instance rather than a second object,
                    // since other parts read that static.
                    Assert.Same(BasicDB.Instance, container.Resolve(typeof(IBasicDB)));
                    // Their contracts or fields carry WPF types (TextBox, images, brushes), so Mono cannot make them: registered is checked.
                    Assert.True(container.IsRegistered(typeof(ILogService)));
                    Assert.True(container.IsRegistered(typeof(IScanLoginService)));
                    Assert.True(container.IsRegistered(typeof(IProcessService)));
                    Assert.True(container.IsRegistered(typeof(ICheckTechBS)));
                }
                finally
                {
                    ContainerLocator.ResetContainer();
                }
            }
        }
    }
}
