/*
 * Contract for a service that clears a temporary path, mapped to ClearTempService in
 * ModuleCoreExtensions.
 */
namespace RenmeTra.Modules.Core.Contracts
{
   public interface IClearTemp
    {

        void ClearTempPath();
    }
}
