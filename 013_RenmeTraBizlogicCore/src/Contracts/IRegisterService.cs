/*
 * Contract for registering types into a Prism IContainerRegistry.
 */
using Prism.Ioc;

namespace RenmeTra.Bizlogic.Core.Contracts
{
    public interface IRegisterService
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }
}
