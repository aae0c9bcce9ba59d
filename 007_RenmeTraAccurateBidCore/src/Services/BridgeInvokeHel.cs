/*
 * Fetches the initial QingBiaoInfo list by running a Service_InitInfo built with an empty
 * parameter dictionary. On success it returns the service's QingBiaoInfos; otherwise it throws an
 * Exception carrying ExceptionInfo.
 */
using System;
using System.Collections.Generic;
using Alvorio.ZTBIntelligentEvaluation.Entity;

namespace RenmeTra.AccurateBid.Core.Services
{
    /// <summary>
    /// 桥接查询src辅助类
    /// </summary>
    public class BridgeInvokeHel
    {
        /// <summary>
        /// 获取初始化清标信息
        /// </summary>
        /// <returns></returns>
        public List<Alvorio.ZTBIntelligentEvaluation.Entity.QingBiaoInfo> GetInitInfo()
        {
            var servie = new Service_InitInfo(new Dictionary<string, object>());
            // The call waits for the GetTask result before either branch reads the service's
            // state.
            if (servie.GetTask().Result)
            {
                return servie.QingBiaoInfos;
            }
            else
            {
                throw new Exception(servie.ExceptionInfo);
            }
        }
    }
}
