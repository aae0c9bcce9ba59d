// Stands in for Prism (Prism.Wpf 8 PrismApplicationBase, Prism.DryIoc PrismApplication): the application
// that builds the container, lets the app register its types, makes the shell and shows it.
using System.Windows;
using Prism.Common;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;

namespace Prism
{
    public abstract class PrismApplicationBase : Application
    {
        private IContainerExtension _containerExtension;

        public IContainerProvider Container => _containerExtension;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            ConfigureViewModelLocator();
            Initialize();
            OnInitialized();
        }

        protected virtual void ConfigureViewModelLocator() =>
            ViewModelLocationProvider.SetDefaultViewModelFactory(type => Container.Resolve(type));

        protected virtual void Initialize()
        {
            ContainerLocator.SetContainerExtension(CreateContainerExtension);
            _containerExtension = ContainerLocator.Current;
            RegisterRequiredTypes(_containerExtension);
            RegisterTypes(_containerExtension);
            _containerExtension.FinalizeExtension();

            var shell = CreateShell();
            if (shell != null)
            {
                MvvmHelpers.AutowireViewModel(shell);
                RegionManager.SetRegionManager(shell, _containerExtension.Resolve<IRegionManager>());
                RegionManager.UpdateRegions();
                InitializeShell(shell);
            }
        }

        protected abstract IContainerExtension CreateContainerExtension();

        /// <summary>
        /// Prism registers module, region adapter and navigation services here as well; only these
        /// five come from this stub.
        /// </summary>
        protected virtual void RegisterRequiredTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IEventAggregator, EventAggregator>();
            containerRegistry.RegisterSingleton<IDialogService, DialogService>();
            containerRegistry.RegisterSingleton<IRegionViewRegistry, RegionViewRegistry>();
            containerRegistry.RegisterSingleton<IRegionManager, RegionManager>();
            containerRegistry.Register<IDialogWindow, DialogWindow>();
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract Window CreateShell();

        protected virtual void InitializeShell(Window shell) => MainWindow = shell;

        protected virtual void OnInitialized() => MainWindow?.Show();
    }
}

namespace Prism.DryIoc
{
    public abstract class PrismApplication : PrismApplicationBase
    {
        protected override IContainerExtension CreateContainerExtension() => new DryIocContainerExtension();
    }
}
