/*
 * Implements the qualification check by handing every step to the inherited _checkBSManage.
 * DoCheck starts the backend calculation. GetCheckList asks for the checklist of the "资格要求" type.
 * GetResult and GetDetailData each call the assessed-item result service separately. GetResult
 * turns those marks into a code-to-0/1 map, while GetDetailData hands the raw mark list over for
 * display. The attribute registers the class under "QualificationCheck".
 */
using System.Collections.Generic;

namespace RenmeTra.AccurateBid.Core.CheckBS
{
    /// <summary>
    /// 资格审查功能检查项。
    /// </summary>
    [Entities.CheckBS("QualificationCheck")]
    public class QualificationCheckClass : Contracts.CheckBSBase
    {
        #region 构造函数。
        /// <summary>
        /// The base class keeps both dependencies; every method below goes through the inherited
        /// _checkBSManage.
        /// </summary>
        public QualificationCheckClass(Contracts.ICheckBSManage checkBSManage, Bizlogic.global.TBContext context)
            : base(checkBSManage, context)
        {
        }
        #endregion

        #region 方法。
        /// <summary>
        /// 执行检查。
        /// </summary>
        /// <param name="checkParams">检查所需要用到的参数。</param>
        /// <returns>检查成功返回true，检查失败返回false。</returns>
        public override bool DoCheck(Models.CheckParamModel checkParams)
        {
            //调用后台执行检查的接口。
            return _checkBSManage.InvokeCalculateService(checkParams);
        }
        /// <summary>
        /// 获取检查清单。
        /// </summary>
        /// <param name="checkParams">检查所需要用到的参数。</param>
        /// <returns>检查清单。</returns>
        public override Dictionary<string, string> GetCheckList(Models.CheckParamModel checkParams)
        {
            // The type string "资格要求" chooses which entries read from checkParams.IntelligentXML
            // form the checklist.
            return _checkBSManage.GetCheckListByPSType(checkParams.IntelligentXML, "资格要求");
        }
        /// <summary>
        /// 获取检查结果。
        /// </summary>
        /// <param name="checkParams">检查所需要用到的参数。</param>
        /// <returns>合规性的检查结果(检查项代码, 检查结果)。</returns>
        public override Dictionary<string, int> GetResult(Models.CheckParamModel checkParams)
        {
            List<Bizlogic.EntitiesPro.MarkList> list = _checkBSManage.InvokeAssessItemResultService(checkParams);
            // A null list stays null here rather than becoming an empty dictionary, so callers can
            // tell missing results from zero items.
            if (list == null)
            {
                return null;
            }
            Dictionary<string, int> returnValue = new Dictionary<string, int>();
            foreach (Bizlogic.EntitiesPro.MarkList item in list)
            {
                // Only a mark exactly equal to "通过" gives 1; any other value, null included, gives
                // 0, so marks A="通过" and B="" yield {A:1, B:0}. Dictionary.Add throws if two items
                // share an assessitemcode or a code is null.
                returnValue.Add(item.assessitemcode, item.mark == "通过" ? 1 : 0);
            }
            return returnValue;
        }
        /// <summary>
        /// 获取检查结果详细数据。
        /// </summary>
        /// <param name="checkParams">检查所需要用到的参数。</param>
        /// <returns>检查结果详细数据。</returns>
        public override Dictionary<string, Models.CheckDetailDataModel> GetDetailData(Models.CheckParamModel checkParams)
        {
            Dictionary<string, Models.CheckDetailDataModel> returnValue = new Dictionary<string, Models.CheckDetailDataModel>();
            Models.CheckDetailDataModel checkDetailData = new Models.CheckDetailDataModel();
            checkDetailData.ViewName = "QualificationCheckDetailResultView";
            checkDetailData.DataMode = Enums.CheckDetailDataMode.GetValue_DataTableDictionary;
            checkDetailData.Tip = "";
            // This is a fresh service call, independent of GetResult, and its list is stored
            // unchecked, so markList may be null.
            checkDetailData.markList = _checkBSManage.InvokeAssessItemResultService(checkParams);
            returnValue["QualificationCheck"] = checkDetailData;
            return returnValue;
        }
        #endregion
    }
}
