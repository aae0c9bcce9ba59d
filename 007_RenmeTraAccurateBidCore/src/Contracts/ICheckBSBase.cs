/*
 * Declares a check contract whose four methods all take the same CheckParamModel; DoCheck returns
 * a bool, while the other three return string-keyed dictionaries of texts, integers or detail
 * models.
 */
using RenmeTra.Bizlogic.EntitiesPro;
using RenmeTra.Bizlogic.@global;
using System.Collections.Generic;

namespace RenmeTra.AccurateBid.Core.Contracts
{
    public interface ICheckBSBase
    {
        Dictionary<string, string> GetCheckList(Models.CheckParamModel checkParams);
        bool DoCheck(Models.CheckParamModel checkParams);
        Dictionary<string, int> GetResult(Models.CheckParamModel checkParams);
        Dictionary<string, Models.CheckDetailDataModel> GetDetailData(Models.CheckParamModel checkParams);
    }
}
