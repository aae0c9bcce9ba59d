/*
 * Applies a bid-list negation rule using the shared GlobalQingBiao.gDate data instead of the check
 * manager. GetResult fails the check when any listKzjBj_TbDj entry has a ZongHeUnitPrice greater
 * than its ZongHeTotalPrice. The other overrides return fixed values: DoCheck is always true,
 * GetCheckList gives null and GetDetailData gives an empty dictionary. The outcome depends only on
 * what the global list holds when GetResult is called.
 */
using Alvorio.QB;
using Alvorio.QB.QingBiaoModel;
using RenmeTra.AccurateBid.Core.Entities;
using RenmeTra.AccurateBid.Core.Models;
using RenmeTra.Bizlogic.@global;
using Prism.Events;
using System;
using System.Collections.Generic;

namespace RenmeTra.AccurateBid.Core.CheckBS
{
    /// <summary>
    /// 否定性条款 如果清单中的评标基准价总价大于清单评标价那么为否定性条款
    /// </summary>
    [CheckBS("KZJCheck")]
    public class KZJCheckClass : Contracts.CheckBSBase
    {
        private readonly IEventAggregator _aggregator;

        public KZJCheckClass(Contracts.ICheckBSManage checkBSManage, TBContext context, IEventAggregator aggregator)
            : base(checkBSManage, context)
        {
            _aggregator = aggregator;
        }

        public override bool DoCheck(CheckParamModel checkParams)
        {
            return true;
        }

        public override Dictionary<string, string> GetCheckList(CheckParamModel checkParams)
        {
            return null;
        }

        public override Dictionary<string, int> GetResult(CheckParamModel checkParams)
        {
            var resultdic = new Dictionary<string, int>();
            bool flag = false;
            if (GlobalQingBiao.gDate.listKzjBj_TbDj.Count > 0)
            {
                foreach (QingBiao_Data_KzjBj_TbDj o in GlobalQingBiao.gDate.listKzjBj_TbDj)
                {
                    // Both fields are converted to double and compared. For example, 120 and 100
                    // give 20 > 0, which sets the flag and ends the scan; equal values do not
                    // count.
                    if (Convert.ToDouble(o.ZongHeUnitPrice) - Convert.ToDouble(o.ZongHeTotalPrice) > 0)
                    {
                        flag = true;
                        break;
                    }
                }
            }

            resultdic.Add("CheckType", 1);
            // CheckResult is the inverse of the flag: 0 when a violating entry was found, and 1
            // when none was, which includes an empty list.
            resultdic.Add("CheckResult", flag ? 0 : 1);
            resultdic.Add("NoPass", 1);//是否是否决条款
            resultdic.Add("IsParent", 1);//判断是否子级单元
            return resultdic;
        }

        public override Dictionary<string, CheckDetailDataModel> GetDetailData(CheckParamModel checkParams)
        {

            return new Dictionary<string, CheckDetailDataModel>();
        }



    }
}
