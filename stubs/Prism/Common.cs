// Stands in for Prism (Prism.Common): the key/value parameters behind dialog and navigation parameters,
// and the helpers that act on a view and its view model.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Prism.Mvvm;

namespace Prism.Common
{
    public abstract class ParametersBase : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        public object this[string key] => _entries.FirstOrDefault(e => e.Key == key).Value;

        public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));

        public bool ContainsKey(string key) => _entries.Any(e => e.Key == key);

        /// <summary>The first value under the key, converted to T; default(T) when the key is missing.</summary>
        public T GetValue<T>(string key)
        {
            foreach (var entry in _entries.Where(e => e.Key == key))
            {
                if (TryConvert(entry.Value, typeof(T), out var value)) return (T)value;
                throw new InvalidCastException($"Unable to convert the value of type {entry.Value.GetType().FullName} to {typeof(T).FullName} for the key '{key}'.");
            }
            return default;
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            foreach (var entry in _entries.Where(e => e.Key == key))
            {
                if (TryConvert(entry.Value, typeof(T), out var converted))
                {
                    value = (T)converted;
                    return true;
                }
            }
            value = default;
            return false;
        }

        private static bool TryConvert(object value, Type type, out object result)
        {
            result = value;
            if (value == null)
            {
                result = type.IsValueType ? Activator.CreateInstance(type) : null;
                return true;
            }
            if (type.IsInstanceOfType(value)) return true;
            if (type.IsEnum)
            {
                result = value is string s ? Enum.Parse(type, s) : Enum.ToObject(type, value);
                return true;
            }
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
            {
                result = Convert.ChangeType(value, type);
                return true;
            }
            return false;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class MvvmHelpers
    {
        /// <summary>Wires a view's view model by convention unless it has one or says otherwise.</summary>
        public static void AutowireViewModel(object viewOrViewModel)
        {
            if (viewOrViewModel is FrameworkElement view && view.DataContext == null && ViewModelLocator.GetAutoWireViewModel(view) == null)
                ViewModelLocator.SetAutoWireViewModel(view, true);
        }

        /// <summary>Runs the action on the view and on its view model, for each that is a T.</summary>
        public static void ViewAndViewModelAction<T>(object view, Action<T> action) where T : class
        {
            if (view is T viewAsT) action(viewAsT);
            if (view is FrameworkElement element && element.DataContext is T viewModelAsT) action(viewModelAsT);
        }
    }
}
