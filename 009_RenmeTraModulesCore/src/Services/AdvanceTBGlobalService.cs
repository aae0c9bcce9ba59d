using RenmeTra.Bizlogic.@global;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.Core.Models;
using static RenmeTra.Bizlogic.Golobal;
using RenmeTra.Login.Service.Helper;
using System;
using System.Linq;
using RenmeTra.Modules.Core.Contracts;
using Alvorio.QB.QingBiaoCommon;
using ImTools;
using Newtonsoft.Json;
using AlvorioWinLib.Common;
using System.Collections.Generic;

namespace RenmeTra.Modules.Core.Services
{
    /// <summary>
    /// Builds the global sign-in state at startup from command-line arguments or saved settings,
    /// then resolves the working region.
    /// </summary>
    public class AdvanceTBGlobalService:IAdvanceTBGlobalService
    {
        private readonly IFunctionService _functionService;
        private readonly ILoginService _loginService;
        public AdvanceTBGlobalService(IFunctionService functionService, ILoginService loginService)
        {
            _functionService =functionService;
            _loginService = loginService;
        }
        /// <summary>
        /// Reads "-login:&lt;encrypted&gt;" and "-func:&lt;name&gt;"; when an argument repeats, the
        /// last one wins.
        /// </summary>
        public void Init()
        {
            var functionName = "";
            var encryptArg = "";
            foreach (var arg in Environment.GetCommandLineArgs())
            {
                if (arg.StartsWith("-login:"))
                {
                    encryptArg = arg.Substring("-login:".Length);//密文
                }
                else if (arg.StartsWith("-func:"))
                {
                    functionName = arg.Substring("-func:".Length);
                }
            }
            var ModuleInfo = _functionService.GetModuleFunctionItems();
            // With no login argument the app shuts down unless the module config marks it
            // stand-alone (any non-empty IsStandAlone).
            if (string.IsNullOrWhiteSpace(encryptArg) && string.IsNullOrEmpty(ModuleInfo.IsStandAlone))
            {
                Shutdown();
                return;
            }
            string applicationNo = ModuleInfo.ApplicationNo;
            //获取功能应用编号
            if (!string.IsNullOrEmpty(functionName))
            {
                var functionItems = ModuleInfo.FunctionItems.Where(i => i.FunctionName == functionName).ToList();
                // The first function entry with a matching name overrides the module's application
                // number, but only when it has one of its own; for example, -func:Bid with
                // ApplicationNo "A2" replaces the default.
                if (functionItems.Count > 0 &&!string.IsNullOrEmpty(functionItems[0].ApplicationNo))
                {
                    applicationNo = functionItems[0].ApplicationNo;
                }
            }
            //解析用户信息
            BindAuthenticationItem(encryptArg, applicationNo);
            //初始化一个公共类
            AdvanceTBGlobalInfo.InitAdvTBGlobalInfo();
        }
        /// <summary>
        /// 关闭程序（启动鉴权不通过时）
        /// </summary>
        protected virtual void Shutdown() => System.Windows.Application.Current.Shutdown();
        /// <summary>
        /// Fills AuthenticationItem from the encrypted argument, or from uiset.ini when the
        /// argument is empty; any failure is logged and shuts the app down.
        /// </summary>
        public void BindAuthenticationItem(string encryptArg, string applicationNo)
        {
            try
            {
                if (string.IsNullOrEmpty(encryptArg))
                {
                    var iniFile = $"{Environments.StartupPath}\\uiset.ini";
                    var value = RWIniHelper.ReadValue("Login", "Jzmm", iniFile);
                    // Saved credentials are read only when the "Jzmm" flag is exactly "true".
                    if (value == "true")
                    {
                        var userName = RWIniHelper.ReadValue("Login", "UserName", iniFile);
                        var userGuid = RWIniHelper.ReadValue("Login", "UserGuid", iniFile);
                        var headPicUrl = RWIniHelper.ReadValue("Login", "HeadPicUrl", iniFile);
                        var IP = RWIniHelper.ReadValue("Login", "IP", iniFile);
                        if(!string.IsNullOrEmpty(userGuid))
                        {
                            userGuid = new AES().AESDecrypt(userGuid, false);
                            AuthenticationItem.Instance.UserGuid = userGuid;
                        }
                        if (!string.IsNullOrEmpty(userName))
                        {
                            AuthenticationItem.Instance.UserName = userName;
                        }
                        else
                        {
                            // Falls back to the stored IP as the display name when no user name is
                            // saved.
                            AuthenticationItem.Instance.UserName = IP;
                        }
                        AuthenticationItem.Instance.HeadPicUrl = headPicUrl;
                    }
                    AuthenticationItem.Instance.ApplicationNo = applicationNo;
                }
                else
                {
                    // The application number is the decryption key, so a wrong -func choice makes
                    // the login argument fail to decrypt.
                    AuthenticationItem.SetInstance(JsonConvert.DeserializeObject<AuthenticationItem>(new Trip3DES().DecryptString(encryptArg, applicationNo)));
                }
                LoadAreaInfo(encryptArg);
            }
            catch (Exception ex)
            {
                Log.Error("鉴权参数解析失败。", ex);
                Shutdown();
            }
        }
        /// <summary>
        /// Only runs for stand-alone configs; picks the region from the login's ZQGuid, then
        /// Area.ini, then defaults.
        /// </summary>
        public void LoadAreaInfo(string encryptArg)
        {
            var model = _functionService.GetModuleFunctionItems();
            // Assumes FunctionItems has at least one entry.
            if (model != null && System.Convert.ToString(model.FunctionItems[0].IsStandAlone) == "1")
            {
                // 从文件中读取
                var AreainiFile = $"{Environments.StartupPath}\\Area.ini";
                var dQRecord = RWIniHelper.ReadValue("AreaInfo", "ChoosedArea", AreainiFile);

                var areaList = _loginService.GetArea();//全量地区列表
                if (areaList != null)
                {
                    AreaChooseEntity areaChooseEntity = null;
                    if (!string.IsNullOrEmpty(encryptArg))
                    {
                        areaChooseEntity = areaList.FindFirst(f => f.Guid == AuthenticationItem.Instance.ZQGuid);
                        if (areaChooseEntity != null)
                        {
                            RWIniHelper.WriteValue("AreaInfo", "ChoosedArea", areaChooseEntity.AreaName, AreainiFile);
                            // A region matched from the login is saved to Area.ini and returns
                            // early, so application info is not refreshed on this path.
                            return;
                        }
                    }
                    if (areaChooseEntity == null)
                    {

                        if (!string.IsNullOrEmpty(dQRecord))
                        {
                            areaChooseEntity = areaList.FindFirst(f => f.AreaName == dQRecord);

                        }
                        else if (
                            areaList.Count == 1 && areaList[0].AreaName == "中通建")
                        {
                            RWIniHelper.WriteValue("AreaInfo", "ChoosedArea", "中通建", AreainiFile);
                            areaChooseEntity = areaList.FindFirst(f => f.AreaName == "中通建");
                        }
                        else
                        {
                            // Default region when nothing is recorded and the list is not the
                            // single special entry.
                            RWIniHelper.WriteValue("AreaInfo", "ChoosedArea", "山东", AreainiFile);
                            areaChooseEntity = areaList.FindFirst(f => f.AreaName == "山东");
                        }
                    }

                    //根据获取的地市，进行获取application及其他信息
                    List<string>? areaAndIsVipList = new List<string>();

                    // Leaves the region unset if the chosen region name is not in the list.
                    if (areaChooseEntity == null)
                    {
                        return;
                    }
                    AuthenticationItem.Instance.Prefectureno =areaChooseEntity.No;
                    AuthenticationItem.Instance.ZQGuid = areaChooseEntity.Guid;
                    AuthenticationItem.Instance.XiaQuCode =areaChooseEntity.Code;
                    //根据适用地市获取应用guid
                    areaAndIsVipList = _loginService.Getapplicationguid(areaChooseEntity.Guid);
                    // Getapplicationguid returns either nothing or exactly three entries: guid,
                    // VIP flag, beta flag.
                    if (areaAndIsVipList!=null&& areaAndIsVipList.Count>0)
                    {
                        AuthenticationItem.Instance.ApplicationGuid = areaAndIsVipList[0];
                        AuthenticationItem.Instance.FunctionGuid = areaAndIsVipList[0];
                        AuthenticationItem.Instance.IsVip = areaAndIsVipList[1];
                        AuthenticationItem.Instance.IsBeta = areaAndIsVipList[2];
                    }

                }
            }
        }
    }
}
