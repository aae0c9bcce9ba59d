/*
 * Registers in the Prism container whatever type AssemblyHelper.GetCustomType<T> returns for T.
 * The registry is supplied once, through the constructor.
 */
using RenmeTra.Bizlogic.Util;
using Prism.Ioc;
using System;

namespace RenmeTra.Bizlogic.Helper
{
    public class ServiceReplacer
    {
        readonly IContainerRegistry _containerRegistry;

        public ServiceReplacer(IContainerRegistry containerRegistry)
        {
            _containerRegistry = containerRegistry;
        }

        public void ReplaceRegisterService<T>()
        {
            Type control = AssemblyHelper.GetCustomType<T>();
            _containerRegistry.Register(control);
        }
    }
}
