// Stands in for Prism (Prism.Core, Prism.Mvvm): BindableBase and the view-model lookup used by ViewModelLocator.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value)) return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected virtual bool SetProperty<T>(ref T storage, T value, Action onChanged, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value)) return false;
            storage = value;
            onChanged?.Invoke();
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
            => OnPropertyChanged(new PropertyChangedEventArgs(propertyName));

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
            => PropertyChanged?.Invoke(this, args);
    }

    /// <summary>
    /// Finds and makes the view model of a view: an explicit pairing (Register) first, else the naming
    /// convention "X.Views.FooView" -> "X.ViewModels.FooViewModel", "X.Views.MainWindow" -> "X.ViewModels.MainWindowViewModel"
    /// in the view's assembly. The app sets the factory to its container.
    /// </summary>
    public static class ViewModelLocationProvider
    {
        private static readonly Dictionary<string, Type> _typeMap = new Dictionary<string, Type>();
        private static Func<Type, object> _defaultViewModelFactory = Activator.CreateInstance;
        private static Func<Type, Type> _defaultViewTypeToViewModelTypeResolver = DefaultViewTypeToViewModel;

        public static void SetDefaultViewModelFactory(Func<Type, object> viewModelFactory) => _defaultViewModelFactory = viewModelFactory;

        public static void Register<TView, TViewModel>() => Register(typeof(TView).ToString(), typeof(TViewModel));

        public static void Register(string viewTypeName, Type viewModelType)
        {
            lock (_typeMap) _typeMap[viewTypeName] = viewModelType;
        }

        public static void AutoWireViewModelChanged(object view, Action<object, object> setDataContextCallback)
        {
            var viewType = view.GetType();
            Type viewModelType;
            lock (_typeMap) _typeMap.TryGetValue(viewType.ToString(), out viewModelType);
            viewModelType = viewModelType ?? _defaultViewTypeToViewModelTypeResolver(viewType);
            if (viewModelType == null) return;
            setDataContextCallback(view, _defaultViewModelFactory(viewModelType));
        }

        private static Type DefaultViewTypeToViewModel(Type viewType)
        {
            var viewName = viewType.FullName.Replace(".Views.", ".ViewModels.");
            var suffix = viewName.EndsWith("View") ? "Model" : "ViewModel";
            return viewType.Assembly.GetType(viewName + suffix);
        }
    }
}
