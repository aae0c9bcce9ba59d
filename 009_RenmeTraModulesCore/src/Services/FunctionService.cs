using RenmeTra.Modules.Core.Contracts;
using RenmeTra.Modules.Core.Models;
using AlvorioWinLib.Common;
using RenmeTra.Bizlogic.@global;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;

namespace RenmeTra.Modules.Core.Services
{
    public class FunctionService : IFunctionService
    {
        /// <summary>
        /// Prefers an encrypted Assets\Module.json next to the exe, else the embedded resource;
        /// only IO errors yield an empty item.
        /// </summary>
        public ModuleFunctionItem GetModuleFunctionItems()
        {
            string json;
            try
            {
                //使用talog的配置文件
                var jsonFileName = Environments.StartupPath + "\\Assets\\Module.json";
                if (File.Exists(jsonFileName))
                {
                  
                    json = File.ReadAllText(jsonFileName);
                    //反加密
                    json = new Trip3DES().DecryptString(json, "ModuleConfig");
                }
                else
                {
                    //使用xwtbtool的配置文件
                    json = ReadResourceModuleJson();
                }
               
               
            }
            catch (IOException)
            {
                return new ModuleFunctionItem();
            }
            // Decryption or JSON errors are not caught here and reach the caller.
            return JsonConvert.DeserializeObject<ModuleFunctionItem>(json);
        }
        /// <summary>
        /// 程序内嵌的配置文件（主程序的 WPF 资源 assets/Module.json）
        /// </summary>
        private static string ReadResourceModuleJson()
        {
            using (var reader = new StreamReader(Application.GetResourceStream(new Uri("pack://application:,,,/assets/Module.json")).Stream))
            {
                return reader.ReadToEnd();
            }
        }
        [Obsolete("Use GetModuleFunctionItems instead.")]
        public ObservableCollection<FunctionItem> GetFunctionItems()
        {
            string json;
            try
            {
                using (var reader = new StreamReader(Application.GetResourceStream(new Uri("pack://application:,,,/assets/Module.json")).Stream))
                {
                    json = reader.ReadToEnd();
                }
            }
            catch (IOException)
            {
                return new ObservableCollection<FunctionItem>();
            }
            return JsonConvert.DeserializeObject<ObservableCollection<FunctionItem>>(json);
        }
    }
}
