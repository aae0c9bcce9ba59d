// Part of the platform server stand-in (see Program.cs): the Minonor SaaS bid-file check that 007 OtherCheckClass calls
// (price check "投标总价检查", project-name check "项目名称检查").
//   POST AlvorioDCWebService/rest/trader/minonor/v1/tbfilecheck  params={fileguid, filename, uploadtype, url, filetype, extinfo}
//        -> {"header":{"code":"0"},"custom":{"applyinfo":{"applyguid"}}}
//   POST AlvorioDCWebService/rest/trader/minonor/v1/gettbfilecheckresult  params={applyguid}
//        -> {"header":{"code":"0"},"custom":{"checkresultlist":{"applyguid","checkresults":[]}}}
// Plain stand-in: the remote check service is not here, so an application is recorded and its result lists no
// abnormal check point; an unknown applyguid is refused (code "404").
using System;
using System.Collections.Concurrent;
using Newtonsoft.Json.Linq;

namespace PlatformServer
{
    public static partial class Routes
    {
        static readonly ConcurrentDictionary<string, string> TBFileCheckApplies = new ConcurrentDictionary<string, string>();

        [Route("AlvorioDCWebService/rest/trader/minonor/v1/tbfilecheck")]
        public static string MinonorTBFileCheck(Request r)
        {
            var param = MinonorOpen(r, out string error);
            if (param == null) return MinonorAnswer(r, 401, "401", error);
            if (string.IsNullOrEmpty((string)param["fileguid"]))
                return MinonorAnswer(r, 200, "400", "fileguid 不能为空");
            string applyguid = Guid.NewGuid().ToString();
            TBFileCheckApplies[applyguid] = (string)param["fileguid"];
            return MinonorAnswer(r, 200, "0", "申请成功", new JObject { ["applyinfo"] = new JObject { ["applyguid"] = applyguid } });
        }

        [Route("AlvorioDCWebService/rest/trader/minonor/v1/gettbfilecheckresult")]
        public static string MinonorGetTBFileCheckResult(Request r)
        {
            var param = MinonorOpen(r, out string error);
            if (param == null) return MinonorAnswer(r, 401, "401", error);
            string applyguid = (string)param["applyguid"] ?? "";
            if (!TBFileCheckApplies.ContainsKey(applyguid))
                return MinonorAnswer(r, 200, "404", "申请不存在");
            return MinonorAnswer(r, 200, "0", "检查完成", new JObject
            {
                ["checkresultlist"] = new JObject { ["applyguid"] = applyguid, ["checkresults"] = new JArray() }
            });
        }
    }
}
