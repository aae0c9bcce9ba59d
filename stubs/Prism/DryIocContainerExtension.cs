// Stands in for Prism.DryIoc: Prism's container abstraction over the DryIoc container.
using System;
using DryIoc;
using Prism.Ioc;

namespace Prism.DryIoc
{
    public class DryIocContainerExtension : IContainerExtension<Container>
    {
        public DryIocContainerExtension() : this(new Container())
        {
        }

        public DryIocContainerExtension(Container container)
        {
            Instance = container;
            // View models and services take the container itself in their constructors.
            Instance.RegisterInstance(typeof(IContainerExtension), this);
            Instance.RegisterInstance(typeof(IContainerProvider), this);
            Instance.RegisterInstance(typeof(IContainerRegistry), this);
        }

        public Container Instance { get; }

        public void FinalizeExtension()
        {
        }

        public IContainerRegistry RegisterInstance(Type type, object instance) => RegisterInstance(type, instance, null);

        public IContainerRegistry RegisterInstance(Type type, object instance, string name)
        {
            Instance.RegisterInstance(type, instance, name);
            return this;
        }

        public IContainerRegistry RegisterSingleton(Type from, Type to) => RegisterSingleton(from, to, null);

        public IContainerRegistry RegisterSingleton(Type from, Type to, string name)
        {
            Instance.Register(from, to, true, name);
            return this;
        }

        public IContainerRegistry Register(Type from, Type to) => Register(from, to, null);

        public IContainerRegistry Register(Type from, Type to, string name)
        {
            Instance.Register(from, to, false, name);
            return this;
        }

        public bool IsRegistered(Type type) => Instance.IsRegistered(type);

        public bool IsRegistered(Type type, string name) => Instance.IsRegistered(type, name);

        /// <summary>
        /// Prism wraps a failed resolve in ContainerResolutionException. This stub lets the
        /// container's own exception through unchanged.
        /// </summary>
        public object Resolve(Type type) => Instance.Resolve(type);

        public object Resolve(Type type, string name) => Instance.Resolve(type, name);
    }
}
