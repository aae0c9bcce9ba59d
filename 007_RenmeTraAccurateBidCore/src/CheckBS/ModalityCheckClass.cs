/*
 * Runs the statutory-clause check by handing each step to the injected check manager. DoCheck runs
 * the calculation service, and GetCheckList looks up "Modality" items in
 * checkParams.IntelligentXML. GetResult and GetDetailData both read the assessment results that
 * this service produces.
 */
using RenmeTra.AccurateBid.Core.Entities;
using RenmeTra.AccurateBid.Core.Models;
using RenmeTra.Bizlogic.@global;
using RenmeTra.Bizlogic.EntitiesPro;
using System.Collections.Generic;

namespace RenmeTra.AccurateBid.Core.CheckBS
{
    /// <summary>
    /// 法定性条款
    /// </summary>
    [CheckBS("ModalityCheck")]
    public class ModalityCheckClass : Contracts.CheckBSBase
    {
        public ModalityCheckClass(Contracts.ICheckBSManage checkBSManage, TBContext context)
            : base(checkBSManage, context)
        {
        }

        public override bool DoCheck(CheckParamModel checkParams)
        {
            return _checkBSManage.InvokeCalculateService(checkParams);
        }

        public override Dictionary<string, string> GetCheckList(CheckParamModel checkParams)
        {
            return _checkBSManage.GetCheckListByPSType(checkParams.IntelligentXML, "Modality");
        }

        public override Dictionary<string, int> GetResult(CheckParamModel checkParams)
        {
            List<MarkList> result = _checkBSManage.InvokeAssessItemResultService(checkParams);
            // A null service result gives a null dictionary rather than an empty one.
            if (result == null) return null;

            var dic = new Dictionary<string, int>();
            foreach (var o in result)
            {
                // An item maps to 1 only when its mark is exactly "符合", and to 0 otherwise. A
                // repeated assessitemcode makes Add throw ArgumentException.
                dic.Add(o.assessitemcode, o.mark == "符合" ? 1 : 0);
            }
            return dic;
        }

        public override Dictionary<string, CheckDetailDataModel> GetDetailData(CheckParamModel checkParams)
        {
            var dic = new Dictionary<string, CheckDetailDataModel>();
            var da = new CheckDetailDataModel();
            da.ViewName = "CheckDetailTable_Base";
            da.DataMode = Enums.CheckDetailDataMode.GetValue_DataTableDictionary;
            da.Tip = "";
            // The assessment service is called again here instead of reusing GetResult's list, and
            // its result is stored without a null check.
            da.markList = _checkBSManage.InvokeAssessItemResultService(checkParams);

            dic["法定性条款审查"] = da;

            return dic;
        }
    }
}
