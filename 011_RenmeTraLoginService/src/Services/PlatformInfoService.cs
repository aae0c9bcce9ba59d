/*
 * Fills the prefecture information on the shared TBContext and falls back to an encrypted local
 * copy when the network or the server is unavailable. When offline it loads that copy and returns
 * at once. When online it first checks the client clock against SystemHelper's time and exits the
 * process if the clock cannot be corrected. It then resolves the prefecture id and queries the
 * server, unless an earlier slow call marked the interface as failing and a cached copy exists. It
 * either refreshes the cache on a background thread or falls back to it. Every failure not handled
 * explicitly is swallowed by the outer catch.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Alvorio;
using RenmeTra.Bizlogic.@global;
using RenmeTra.Login.Service.Contracts;
using RenmeTra.Bizlogic.Profile;
using AlvorioWinLib.Common;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Skin.Contracts;
using System.IO;
using System.Threading;

namespace RenmeTra.Login.Service.Services
{
    public class PlatformInfoService : IPlatformInfoService
    {

        public void GetPlatformInfo(ref TBContext _tbcontext, IMsgBoxService msgBoxService)
        {
            string prefectureJsonPath = "";
            try
            {
                Service_Platform servicePlatform = new Service_Platform(new Dictionary<string, object>());
               

                if (!RenmeTra.Bizlogic.Common.ComFunction.IsNetConnect())
                {

                    //如果断网使用上次的配置
                    _tbcontext.PrefectureInfo = new PrefectureInfo();

                    // The offline branch installs empty objects first, so a missing or unreadable
                    // cache still leaves non-null info and platform objects on the context.
                    _tbcontext.PrefecturePlatformInfo = new PrefecturePlatform();
                    prefectureJsonPath = Environments.StartupPath + "\\PrefectureData.log";
                    try
                    {
                        if (File.Exists(prefectureJsonPath))
                        {
                            string PrefectureJsonCrypto = File.ReadAllText(prefectureJsonPath);
                            // The cache is 3DES-encrypted JSON keyed by the same passphrase string
                            // that DoSavePrefecture uses to write it.
                            string PrefectureInfoJson = new Trip3DES().DecryptString(PrefectureJsonCrypto, "PrefectureJson");
                            _tbcontext.PrefectureInfo = JSONHelper.DeserializeObject<PrefectureInfo>(PrefectureInfoJson);
                          
                        }
                    }
                    catch
                    {

                    } 
                    return;
                }

                //检测客户端时间正确性
                DateTime SysTime = new Helper.SystemHelper().NowTime();
                TimeSpan ts = SysTime - DateTime.Now;
                // A skew of 120 seconds or more in either direction triggers one attempt to set
                // the system date. If the skew remains, for example when setting the date is not
                // allowed, a message is shown and the process exits.
                if (Math.Abs(ts.TotalSeconds) >= 120)
                {
                       RenmeTra.Bizlogic.Common.ComFunction.SetSysDate(SysTime);
                       if (Math.Abs((SysTime - DateTime.Now).TotalSeconds) >= 120)
                        {
                            msgBoxService.ShowInfo("运行环境存在问题，请先设置您的电脑系统时间！");
                            System.Environment.Exit(0);
                        }
                }

              

                //客户端切换，本地配置更改，以前的版本以客户端第一次登录为准保存到ini文件，如果改变的情况下，目前以新客户端的zhq_gui迭int文件，

                string prefectureGuid = RenmeTra.Bizlogic.@global.BasicDB.Instance.ZhQ_Guid; //服务端配置的市州ID
                string iniFilePath = Environments.StartupPath + @"\ini.ini";
                if (File.Exists(iniFilePath))
                {
                    // A non-empty PrefectureGuid stored in ini.ini overrides the server-configured
                    // id.
                    string ini_prefectureGuid = new Ini(iniFilePath).GetValue("NowPlatform", "PrefectureGuid").ToString(); //客户端存储的市州ID
                    if (!string.IsNullOrEmpty(ini_prefectureGuid))
                    { 
                        prefectureGuid = ini_prefectureGuid;
                    }
                }
                PrefectureInfo prefectureInfo=null;
                prefectureJsonPath = Environments.StartupPath + @"\PrefectureData.log";
                // The server is skipped only when an earlier call was flagged as failing and a
                // cached file exists; with no cache the server is always tried.
                if (!_tbcontext.IfInterfaceFail || !File.Exists(prefectureJsonPath))
                {
                    Stopwatch watch = new Stopwatch();
                    watch.Start(); //开始监视代码运行时间
                    prefectureInfo = servicePlatform.getprefectureinfo(prefectureGuid);
                    watch.Stop(); //停止监视
                    // With TimeoutSecond 5 the limit is 5000 ms, so a call taking 6200 ms sets
                    // IfInterfaceFail. The result of that slow call is still used, but later runs
                    // go straight to the cache.
                    if (watch.ElapsedMilliseconds > RenmeTra.Bizlogic.@global.BasicDB.Instance.TimeoutSecond * 1000)
                    {
                        _tbcontext.IfInterfaceFail = true;
                    }
                }
               
                if (prefectureInfo != null)
                {
                    _tbcontext.PrefectureInfo = prefectureInfo;
                }

                string PrefectureInfoJsonCrypto = "";

                if (prefectureInfo == null) 
                {
                    
                    try
                    {
                        // A null server result with a cache present switches to offline mode. A
                        // missing file or a failed decryption or parse both lead to the install
                        // message and process exit.
                        if (File.Exists(prefectureJsonPath))
                        {
                            msgBoxService.ShowInfo("经检测，您当前网络存在问题，即将进入脱机模式！");
                            PrefectureInfoJsonCrypto = File.ReadAllText(prefectureJsonPath);
                            prefectureInfo = JSONHelper.DeserializeObject<PrefectureInfo>(new Trip3DES().DecryptString(PrefectureInfoJsonCrypto, "PrefectureJson"));
                        }
                        else {
                            throw new Exception();
                        }
                    }
                    catch 
                    {
                        msgBoxService.ShowInfo("投标文件制作软件安装存在问题，请重新安装软件包!\r\n安装前，请先关闭杀毒软件！");
                        System.Environment.Exit(0);
                    }
                }
                else {
                    // The delegate captures the freshly fetched info, so the background save
                    // writes the server copy and not anything loaded later.
                    var PrefectureInfo = _tbcontext.PrefectureInfo;
                    //更新日志本地
                    Thread thread = new Thread(() =>
                    {
                                try
                                {
                                    DoSavePrefecture(PrefectureInfo, prefectureJsonPath);
                                }
                                catch
                                {

                                }
                    });
                    // The writer runs on its own STA thread so the login flow does not wait for
                    // the file write. Any write error is discarded.
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                }
                _tbcontext.PrefectureInfo = prefectureInfo;
                if (prefectureInfo == null)
                {
                    // This is reached only when a cached file deserialises to null. The outer
                    // catch swallows it, leaving PrefectureInfo null and the platform unchanged.
                    throw new Exception();
                }
                PrefecturePlatform prefecturePlatformInfo = new Bizlogic.Profile.ProPlatformHistory().GetNowPlatformInfo(prefectureInfo);
                // The platform is replaced only when a platform was found or when selection is not
                // required. In that case a null result can also be stored.
                if (RenmeTra.Bizlogic.@global.BasicDB.Instance.IsNoNeedSelectPlatform || prefecturePlatformInfo != null)
                {
                    _tbcontext.PrefecturePlatformInfo = prefecturePlatformInfo;
                }
            }
            catch (Exception e) { }
        }
        private void DoSavePrefecture(PrefectureInfo PrefectureInfo,string prefectureJsonPath)
        {

            //存储日志至本地
            string PrefectureInfoJson = JSONHelper.JsonSerializer(PrefectureInfo);
            // The file is overwritten whole with freshly encrypted JSON, using the same passphrase
            // string that both readers pass to DecryptString.
            string PrefectureInfoJsonCrypto = new Trip3DES().EncryptString(PrefectureInfoJson, "PrefectureJson");
            File.WriteAllText(prefectureJsonPath, PrefectureInfoJsonCrypto);

           
        }
    }

}
