/*
 * Login data contract that supplies areas as an observable collection for binding. It also returns
 * two string lists looked up by a prefecture guid, one synchronously and one asynchronously.
 */
using RenmeTra.Bizlogic.Core.Entities;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace RenmeTra.Modules.Core.Contracts
{
    public interface ILoginService
    {
        ObservableCollection<AreaChooseEntity> GetArea();
        List<string> Getapplicationguid(string Prefectureguid);

        Task<List<string>> Getapplicationinfo(string Prefectureguid);
      

    }
}
