/*
 * Contract for a service that has an initialisation step and binds authentication items by
 * function code.
 */
namespace RenmeTra.Modules.Core.Contracts
{
    public interface IAdvanceTBGlobalService
    {
      void Init();
      void BindAuthenticationItem(string arg, string functioncode);
    
    }
}
