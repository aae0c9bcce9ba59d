// Stands in for Prism (Prism.Wpf 8, Prism.Ioc registry extensions): registering views for navigation and
// dialogs by name, with an optional explicit view model, and the dialog host windows.
using Prism.Mvvm;
using Prism.Services.Dialogs;

namespace Prism.Ioc
{
    public static class ViewRegistrationExtensions
    {
        public static void RegisterForNavigation<TView>(this IContainerRegistry containerRegistry, string name = null) =>
            containerRegistry.Register(typeof(object), typeof(TView), string.IsNullOrWhiteSpace(name) ? typeof(TView).Name : name);

        public static void RegisterForNavigation<TView, TViewModel>(this IContainerRegistry containerRegistry, string name = null)
        {
            ViewModelLocationProvider.Register<TView, TViewModel>();
            containerRegistry.RegisterForNavigation<TView>(name);
        }

        public static void RegisterDialog<TView>(this IContainerRegistry containerRegistry, string name = null) =>
            containerRegistry.RegisterForNavigation<TView>(name);

        public static void RegisterDialog<TView, TViewModel>(this IContainerRegistry containerRegistry, string name = null) where TViewModel : IDialogAware
        {
            ViewModelLocationProvider.Register<TView, TViewModel>();
            containerRegistry.RegisterForNavigation<TView>(name);
        }

        public static void RegisterDialogWindow<TWindow>(this IContainerRegistry containerRegistry) where TWindow : IDialogWindow =>
            containerRegistry.Register(typeof(IDialogWindow), typeof(TWindow));

        public static void RegisterDialogWindow<TWindow>(this IContainerRegistry containerRegistry, string name) where TWindow : IDialogWindow =>
            containerRegistry.Register(typeof(IDialogWindow), typeof(TWindow), name);
    }
}
