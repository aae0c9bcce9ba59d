using RenmeTra.Bizlogic.@global;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.Core.Models;
using RenmeTra.Modules.Core.Contracts;
using RenmeTra.Login.Service.Helper;
using AlvorioWinLib.Common;
using ImTools;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace RenmeTra.Modules.Core.Services
{
    /// <summary>
    /// Reads the region list from disk and fetches per-region application info from the platform.
    /// </summary>
    public class LoginService : ILoginService
    {
        //API加密密钥
        private const string _authorizedApiKey = "YOUR_API_KEY";
        /// <summary>
        /// 获取地市
        /// </summary>
        public ObservableCollection<AreaChooseEntity> GetArea()
        {
            ObservableCollection<AreaChooseEntity> entries = new();
            // StartupPath is used without a separator here, so it must end with one for the path
            // to resolve.
            var areainfopath = $"{Environments.StartupPath}AreaInfo\\Area.json";
            if (File.Exists(areainfopath))
            {
                var json = File.ReadAllText(areainfopath);
                //解密
                if (!IsJson(json))
                {
                    json = ABDecryptStr(json);
                }
                var prefecturelist = JsonConvert.DeserializeObject<List<Prefecturelist>>(json);
                foreach (var item in prefecturelist)
                {
                    entries.Add(new AreaChooseEntity
                    {
                        Code = item.prefecturequyu,
                        AreaName = item.prefecturearea,
                        Guid = item.prefectureguid,
                        No = item.prefectureno
                    });
                }
            }
            return entries;
        }
        /// <summary>
        ///  AB返回数据解密
        /// </summary>
        /// <param name="DecryptInfo"></param>
        private string ABDecryptStr(string DecryptInfo)
        {
            //解密
            return new Trip3DES().DecryptString(DecryptInfo, _authorizedApiKey);
        }
        /// <summary>
        /// Any parse failure counts as not JSON; blank text is false.
        /// </summary>
        public bool IsJson(string jsonText)
        {
            if (string.IsNullOrWhiteSpace(jsonText))
            {
                return false;
            }

            try
            {
                JToken.Parse(jsonText);
                return true;
            }
            catch (JsonReaderException)
            {
                // 如果解析 JSON 时抛出异常，则说明文本不是 JSON
                return false;
            }
            catch (Exception)
            {
                // 可能还有其他异常情况需要处理
                return false;
            }
        }

        /// <summary>
        /// Returns three entries (guid, VIP flag, beta flag, each possibly null when no application
        /// matches), or an empty list if the lookup throws.
        /// </summary>
        public List<string> Getapplicationguid(string Prefectureguid)
        {

            var applicationguid = new List<string>();
            try
            {
                var prefectureinfo = new RenmeTra.Login.Service.Services.Service_Platform(new System.Collections.Generic.Dictionary<string, object>()).getprefectureinfo(Prefectureguid);
                // Matches on the current ApplicationNo, so that must be set before calling.
                var application = prefectureinfo.applicationlist.FirstOrDefault(p => p.applicationno == AuthenticationItem.Instance.ApplicationNo);
                applicationguid.Add(application?.applicationguid);
                applicationguid.Add(application?.isneededvip);
                applicationguid.Add(application?.isneededbeta);
            }
            catch
            {

            }
            return applicationguid;
        }
        /// <summary>
        /// Same lookup as Getapplicationguid, run on the thread pool; failures are written to the
        /// console and give an empty list.
        /// </summary>
        public async Task<List<string>> Getapplicationinfo(string Prefectureguid)
        {
            return await Task.Run(() =>
            {
                var applicationguid = new List<string>();
                try
                {
                    var prefectureinfo = new RenmeTra.Login.Service.Services.Service_Platform(new System.Collections.Generic.Dictionary<string, object>()).getprefectureinfo(Prefectureguid);
                    var application = prefectureinfo.applicationlist.FirstOrDefault(p => p.applicationno == AuthenticationItem.Instance.ApplicationNo);
                    applicationguid.Add(application?.applicationguid); 
                    applicationguid.Add(application?.isneededvip);
                    applicationguid.Add(application?.isneededbeta);
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"获取应用信息失败: {ex.Message}");
                }
                return applicationguid;
            });
        }
    }
}
