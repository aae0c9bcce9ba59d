using RenmeTra.Bizlogic.@global;
using RenmeTra.Bizlogic.Core.Entities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace RenmeTra.Modules.Core.Services
{
    /// <summary>
    /// Downloads a region's full info JSON, choosing the host from api-client.xml.
    /// </summary>
    public class PlatformService
    {
        public PrefectureInfo getprefectureinfo(string PrefectureGuid)
        {
            var info = new PrefectureInfo();
            //从配置文件api.client里读取需要的地址
            var basepath = getJsonPath();
            string? result = "";
            //接口改版，以后都用本地地址拼接
            if (!string.IsNullOrEmpty(basepath))
            {
                result = getJsonInfo($"{basepath}/AttachStorage/prefecture/{PrefectureGuid}/prefectureallinfo.json");
            }
            else
            {
                result = getJsonInfo($"https://openfile.platform.example/prefecture/{PrefectureGuid}/prefectureallinfo.json");
            }
            // An empty result or malformed JSON returns an empty PrefectureInfo rather than null.
            if (!string.IsNullOrEmpty(result))
            {
                try
                {
                    info = JsonConvert.DeserializeObject<PrefectureInfo>(result);
                }
                catch (Exception)
                {
                }
            }
            return info;
        }
        /// <summary>
        /// 获取json的url地址
        /// </summary>
        public string getJsonPath()
        {
            var geturl = "";
            //读取configclient配置文件中的（epaas_url）的地址
            var configclientfilepath = Path.Combine(Environments.StartupPath, "api-client.xml");
            var xmlConfigclientdoc = new System.Xml.XmlDocument();
            xmlConfigclientdoc.Load(configclientfilepath);
            var epaas_urlnode = xmlConfigclientdoc.SelectSingleNode("/ztb-api-client" + "/clients" + "/client" + "/epaas-url");
            if (epaas_urlnode != null)
            {
                geturl = epaas_urlnode.InnerText.Replace("service", "web");
            }
            return geturl;
        }
        /// <summary>
        /// Blocks for up to 5 seconds; returns the "custom" field when status.code is "1",
        /// otherwise an empty string.
        /// </summary>
        public string getJsonInfo(string url)
        {
            var result = "";
            try
            {
                using (HttpClient httpclient = new HttpClient())
                {
                    httpclient.Timeout = TimeSpan.FromSeconds(5);
                    var response = httpclient.GetAsync(url);
                    // Blocking with Wait on the UI thread freezes the window for the request time.
                    response.Wait();
                    var resposeResult = response.Result;
                    resposeResult.EnsureSuccessStatusCode();

                    var message = resposeResult.Content.ReadAsStringAsync();
                    message.Wait();
                    var jsonObject = JObject.Parse(message.Result);
                    if (Convert.ToString(jsonObject["status"]?["code"]) == "1")
                    {
                        result = Convert.ToString(jsonObject["custom"])!;
                    }
                    else
                    {
                        throw new Exception();
                    }
                }
            }
            catch (HttpRequestException)
            {
            }
            catch (TaskCanceledException)
            {
            }
            catch (Exception)
            {
            }
            return result;
        }
    }
}
