// Stands in for Prism (Prism.Core, Prism.Ioc): the container abstraction the parts register and resolve through.
using System;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        object Resolve(Type type);

        object Resolve(Type type, string name);
    }

    public interface IContainerRegistry
    {
        IContainerRegistry RegisterInstance(Type type, object instance);

        IContainerRegistry RegisterInstance(Type type, object instance, string name);

        IContainerRegistry RegisterSingleton(Type from, Type to);

        IContainerRegistry RegisterSingleton(Type from, Type to, string name);

        IContainerRegistry Register(Type from, Type to);

        IContainerRegistry Register(Type from, Type to, string name);

        bool IsRegistered(Type type);

        bool IsRegistered(Type type, string name);
    }

    public interface IContainerExtension : IContainerProvider, IContainerRegistry
    {
        void FinalizeExtension();
    }

    public interface IContainerExtension<out TContainer> : IContainerExtension
    {
        TContainer Instance { get; }
    }

    /// <summary>The app-wide container; the app sets its factory at startup.</summary>
    public static class ContainerLocator
    {
        private static Lazy<IContainerExtension> _lazyContainer;

        public static IContainerExtension Current => _lazyContainer?.Value;

        public static IContainerProvider Container => Current;

        public static void SetContainerExtension(Func<IContainerExtension> factory) =>
            _lazyContainer = new Lazy<IContainerExtension>(factory);

        public static void ResetContainer() => _lazyContainer = null;
    }

    public static class IContainerProviderExtensions
    {
        public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));

        public static T Resolve<T>(this IContainerProvider provider, string name) => (T)provider.Resolve(typeof(T), name);
    }

    public static class IContainerRegistryExtensions
    {
        public static IContainerRegistry Register(this IContainerRegistry registry, Type type) => registry.Register(type, type);

        public static IContainerRegistry Register<T>(this IContainerRegistry registry) => registry.Register(typeof(T), typeof(T));

        public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom
            => registry.Register(typeof(TFrom), typeof(TTo));

        public static IContainerRegistry RegisterSingleton<T>(this IContainerRegistry registry) => registry.RegisterSingleton(typeof(T), typeof(T));

        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom
            => registry.RegisterSingleton(typeof(TFrom), typeof(TTo));

        public static IContainerRegistry RegisterInstance<TInterface>(this IContainerRegistry registry, TInterface instance)
            => registry.RegisterInstance(typeof(TInterface), instance);
    }
}
