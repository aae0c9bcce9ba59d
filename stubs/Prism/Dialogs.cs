// Stands in for Prism (Prism.Wpf 8, Prism.Services.Dialogs): dialogs shown by registered name in a host
// window (IDialogWindow), with the view model (IDialogAware) closing them through RequestClose.
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Prism.Common;
using Prism.Ioc;

namespace Prism.Services.Dialogs
{
    public enum ButtonResult
    {
        Abort = 3,
        Cancel = 2,
        Ignore = 5,
        No = 7,
        None = 0,
        OK = 1,
        Retry = 4,
        Yes = 6
    }

    public interface IDialogParameters
    {
        void Add(string key, object value);

        bool ContainsKey(string key);

        T GetValue<T>(string key);

        bool TryGetValue<T>(string key, out T value);
    }

    public class DialogParameters : ParametersBase, IDialogParameters
    {
    }

    public interface IDialogResult
    {
        IDialogParameters Parameters { get; }

        ButtonResult Result { get; }
    }

    public class DialogResult : IDialogResult
    {
        public DialogResult()
        {
        }

        public DialogResult(ButtonResult result)
        {
            Result = result;
        }

        public DialogResult(ButtonResult result, IDialogParameters parameters)
        {
            Result = result;
            Parameters = parameters;
        }

        public IDialogParameters Parameters { get; private set; } = new DialogParameters();

        public ButtonResult Result { get; private set; } = ButtonResult.None;
    }

    public interface IDialogAware
    {
        bool CanCloseDialog();

        void OnDialogClosed();

        void OnDialogOpened(IDialogParameters parameters);

        string Title { get; }

        event Action<IDialogResult> RequestClose;
    }

    public interface IDialogWindow
    {
        object Content { get; set; }

        void Close();

        Window Owner { get; set; }

        void Show();

        bool? ShowDialog();

        object DataContext { get; set; }

        event RoutedEventHandler Loaded;

        event EventHandler Closed;

        event CancelEventHandler Closing;

        IDialogResult Result { get; set; }

        Style Style { get; set; }
    }

    /// <summary>The default host window, used when no other IDialogWindow is registered.</summary>
    public class DialogWindow : Window, IDialogWindow
    {
        public DialogWindow()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            SetBinding(TitleProperty, new Binding("Title"));
        }

        public IDialogResult Result { get; set; }
    }

    public interface IDialogService
    {
        void Show(string name, IDialogParameters parameters, Action<IDialogResult> callback);

        void Show(string name, IDialogParameters parameters, Action<IDialogResult> callback, string windowName);

        void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback);

        void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback, string windowName);
    }

    public static class IDialogServiceExtensions
    {
        public static void ShowDialog(this IDialogService dialogService, string name) =>
            dialogService.ShowDialog(name, new DialogParameters(), null);
    }

    public class DialogService : IDialogService
    {
        private readonly IContainerExtension _containerExtension;

        public DialogService(IContainerExtension containerExtension)
        {
            _containerExtension = containerExtension;
        }

        public void Show(string name, IDialogParameters parameters, Action<IDialogResult> callback) =>
            ShowDialogInternal(name, parameters, callback, false, null);

        public void Show(string name, IDialogParameters parameters, Action<IDialogResult> callback, string windowName) =>
            ShowDialogInternal(name, parameters, callback, false, windowName);

        public void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback) =>
            ShowDialogInternal(name, parameters, callback, true, null);

        public void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback, string windowName) =>
            ShowDialogInternal(name, parameters, callback, true, windowName);

        private void ShowDialogInternal(string name, IDialogParameters parameters, Action<IDialogResult> callback, bool isModal, string windowName)
        {
            parameters = parameters ?? new DialogParameters();
            // The host window: the one registered under windowName, else the default one.
            var window = string.IsNullOrEmpty(windowName)
                ? _containerExtension.Resolve<IDialogWindow>()
                : _containerExtension.Resolve<IDialogWindow>(windowName);
            ConfigureDialogWindowEvents(window, callback);
            ConfigureDialogWindowContent(name, window, parameters);
            if (isModal)
                window.ShowDialog();
            else
                window.Show();
        }

        private void ConfigureDialogWindowContent(string dialogName, IDialogWindow window, IDialogParameters parameters)
        {
            // The view registered under the dialog's name (RegisterDialog / RegisterForNavigation).
            if (!(_containerExtension.Resolve(typeof(object), dialogName) is FrameworkElement content))
                throw new NullReferenceException("A dialog's content must be a FrameworkElement");
            MvvmHelpers.AutowireViewModel(content);
            if (!(content.DataContext is IDialogAware viewModel))
                throw new NullReferenceException("A dialog's ViewModel must implement the IDialogAware interface");

            // Prism first applies the view's Dialog.WindowStyle to the host window's Style. This
            // stub skips that, so the window keeps its own style.
            window.Content = content;
            window.DataContext = viewModel;
            if (window.Owner == null)
                window.Owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
            MvvmHelpers.ViewAndViewModelAction<IDialogAware>(viewModel, d => d.OnDialogOpened(parameters));
        }

        private static void ConfigureDialogWindowEvents(IDialogWindow window, Action<IDialogResult> callback)
        {
            Action<IDialogResult> requestCloseHandler = result =>
            {
                window.Result = result;
                window.Close();
            };

            RoutedEventHandler loadedHandler = null;
            loadedHandler = (o, e) =>
            {
                window.Loaded -= loadedHandler;
                ((IDialogAware)window.DataContext).RequestClose += requestCloseHandler;
            };
            window.Loaded += loadedHandler;

            CancelEventHandler closingHandler = (o, e) =>
            {
                if (!((IDialogAware)window.DataContext).CanCloseDialog()) e.Cancel = true;
            };
            window.Closing += closingHandler;

            EventHandler closedHandler = null;
            closedHandler = (o, e) =>
            {
                var viewModel = (IDialogAware)window.DataContext;
                window.Closed -= closedHandler;
                window.Closing -= closingHandler;
                viewModel.RequestClose -= requestCloseHandler;
                viewModel.OnDialogClosed();
                if (window.Result == null) window.Result = new DialogResult();
                callback?.Invoke(window.Result);
                window.DataContext = null;
                window.Content = null;
            };
            window.Closed += closedHandler;
        }
    }
}
