using Newtonsoft.Json;
using RenmeTra.Bizlogic.@global;
using RenmeTra.SmartFormatting.Core.Models;
using RenmeTra.SmartFormatting.Core.Services;
using System.Collections.Generic;
using System.IO;

namespace RenmeTra.SmartFormatting.Core.Service
{
    /// <summary>
    /// 检测点菜单。区域插件（Area\&lt;区划&gt;\*.dll）可继承并重写 NewGetCheckPoints；
    /// 基类读取 Conf\CheckPoints.json（明文，或经 EncryptIniDefault 加密）。
    /// </summary>
    public class Service_Optimize
    {
        public virtual List<CheckMenu1> NewGetCheckPoints(TBContext tbcontext)
        {
            string path = Path.Combine(Environments.StartupPath, "Conf", "CheckPoints.json");
            if (!File.Exists(path))
            {
                return new List<CheckMenu1>();
            }
            EncryptService encrypt = new EncryptService();
            string json = File.ReadAllText(path);
            if (!encrypt.IsJson(json))
            {
                json = encrypt.ABDecryptStr(json);
            }
            return JsonConvert.DeserializeObject<List<CheckMenu1>>(json) ?? new List<CheckMenu1>();
        }
    }
}
