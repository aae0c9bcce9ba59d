using RenmeTra.Bizlogic;
using RenmeTra.Bizlogic.Core.Entities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenmeTra.Login.Service.Services
{
    /// <summary>
    /// 专区（平台）信息接口
    /// </summary>
    public class Service_Platform : Service_Base
    {
        public Service_Platform(Dictionary<string, object> arguments)
            : base(arguments)
        {
        }

        /// <summary>
        /// 获取专区信息：POST {prefectureguid} 到 platformcommon/getprefectureinfo，返回 data；失败返回 null。
        /// </summary>
        public PrefectureInfo getprefectureinfo(string prefectureGuid)
        {
            try
            {
                _client.Headers["Content-Type"] = "application/json";
                string result = _client.UploadString(_restUrl + "platformcommon/getprefectureinfo", "POST", JsonConvert.SerializeObject(new { prefectureguid = prefectureGuid }));
                Dictionary<string, object> lDict = JsonConvert.DeserializeObject<Dictionary<string, object>>(result);
                // Only code "1" counts as success. A reply without a "code" field throws
                // KeyNotFoundException, which the catch records in _exceptionInfo.
                if (lDict != null && Convert.ToString(lDict["code"]) == "1")
                {
                    return JsonConvert.DeserializeObject<PrefectureInfo>(lDict["data"].ToString());
                }
                // _exceptionInfo holds the reason for the latest failure; a successful call
                // returns before reaching this line and leaves it unchanged.
                _exceptionInfo = lDict == null ? "返回数据为空" : Convert.ToString(lDict["msg"]);
            }
            catch (Exception ex)
            {
                _exceptionInfo = ex.Message;
            }
            // Every failure path ends here with a log entry and returns null.
            Golobal.Log.Error("获取专区信息失败：" + _exceptionInfo);
            return null;
        }
    }
}
