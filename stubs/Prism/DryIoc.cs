// Stands in for DryIoc (the container under Prism.DryIoc): type and named registrations, singletons,
// instances and constructor injection. A later registration of the same service and name replaces the
// earlier one; unregistered concrete classes are made on request (as Prism's DryIoc rules do).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DryIoc
{
    public class ContainerException : InvalidOperationException
    {
        public ContainerException(string message) : base(message)
        {
        }
    }

    public class Container
    {
        private readonly Dictionary<(Type, string), Registration> _registrations = new Dictionary<(Type, string), Registration>();
        [ThreadStatic] private static HashSet<Type> _resolving;

        public void Register(Type serviceType, Type implementationType, bool singleton = false, string serviceKey = null)
        {
            if (implementationType.IsAbstract || implementationType.IsInterface)
                throw new ContainerException($"Cannot register {implementationType} for {serviceType}: it has no constructor to call.");
            lock (_registrations)
                _registrations[(serviceType, serviceKey)] = new Registration { ImplementationType = implementationType, Singleton = singleton };
        }

        public void RegisterInstance(Type serviceType, object instance, string serviceKey = null)
        {
            lock (_registrations)
                _registrations[(serviceType, serviceKey)] = new Registration { Instance = instance, Singleton = true, Created = true };
        }

        public bool IsRegistered(Type serviceType, string serviceKey = null)
        {
            lock (_registrations) return _registrations.ContainsKey((serviceType, serviceKey));
        }

        public object Resolve(Type serviceType, string serviceKey = null)
        {
            Registration registration;
            lock (_registrations) _registrations.TryGetValue((serviceType, serviceKey), out registration);
            if (registration == null)
            {
                if (serviceKey != null)
                    throw new ContainerException($"Unable to resolve {serviceType} with service key \"{serviceKey}\": nothing is registered under that key.");
                if (!IsConcrete(serviceType))
                    throw new ContainerException($"Unable to resolve {serviceType}: it is not registered.");
                return Create(serviceType);
            }
            if (!registration.Singleton) return Create(registration.ImplementationType);
            lock (registration)
            {
                if (!registration.Created)
                {
                    registration.Instance = Create(registration.ImplementationType);
                    registration.Created = true;
                }
                return registration.Instance;
            }
        }

        private object Create(Type type)
        {
            var resolving = _resolving ?? (_resolving = new HashSet<Type>());
            if (!resolving.Add(type))
                throw new ContainerException($"Recursive dependency detected while resolving {type}.");
            try
            {
                // The constructor with the most parameters that can all be supplied.
                var ctor = type.GetConstructors()
                    .OrderByDescending(c => c.GetParameters().Length)
                    .FirstOrDefault(c => c.GetParameters().All(p => CanResolve(p.ParameterType) || p.HasDefaultValue));
                if (ctor == null)
                    throw new ContainerException($"Unable to resolve {type}: no public constructor has resolvable arguments.");
                var args = ctor.GetParameters()
                    .Select(p => CanResolve(p.ParameterType) ? Resolve(p.ParameterType) : p.DefaultValue)
                    .ToArray();
                try
                {
                    return ctor.Invoke(args);
                }
                catch (TargetInvocationException ex) when (ex.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                    throw;
                }
            }
            finally
            {
                resolving.Remove(type);
            }
        }

        private bool CanResolve(Type type) => IsRegistered(type) || IsConcrete(type);

        private static bool IsConcrete(Type type) =>
            type.IsClass && !type.IsAbstract && type != typeof(string) && !type.IsArray
            && !typeof(Delegate).IsAssignableFrom(type) && !type.ContainsGenericParameters
            && type.GetConstructors().Length > 0;

        private class Registration
        {
            public Type ImplementationType;
            public bool Singleton;
            public bool Created;
            public object Instance;
        }
    }
}
