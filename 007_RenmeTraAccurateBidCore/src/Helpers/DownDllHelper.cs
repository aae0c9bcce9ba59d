/*
 * Keeps locally installed component DLLs up to date by comparing each file's version with the
 * version a remote download service reports. When the remote version is newer, the component
 * arrives as Base64 text, is written to disk as a zip, extracted, and the zip is deleted.
 * GetVersion, CompareVersion and ZipFileOperate are the shared steps that every download method
 * goes through. DownQDPDFWriterDlg looks up its area entry in
 * GlobalQingBiao.gInfo.listQingBiaoInfo, which GetlistQingBiaoInfo fills, so that list has to be
 * loaded before the area download runs. The download methods log exceptions and do not pass them
 * on to the caller.
 */
using RenmeTra.AccurateBid.Core.Services;
using RenmeTra.Bizlogic.Golobal;
using RenmeTra.Bizlogic.@global;
using Alvorio.QB;
using Alvorio.QB.QingBiaoHelper;
using Alvorio.QB.QingBiaoModel;
using Alvorio.QB.QingBiaoService;
using Alvorio.ZTBIntelligentEvaluation.Common;
using Alvorio.ZTBIntelligentEvaluation.Entity;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace RenmeTra.AccurateBid.Core.Helpers
{
    /// <summary>
    /// 下载组件类
    /// </summary>
    public class DownDllHelper
    {
        /// <summary>
        /// 下载清标DLL组件
        /// </summary>
        public static void DownQDPDFWriterDlg(string areaCode, Bizlogic.@global.TBContext TBContext)
        {
            // The try covers the config lookup, the version reads and the service call, so a
            // failure in any of them is logged at the catch instead of reaching the caller.
            try
            {
                // Only the first entry with a matching area code is used. If the shared list has
                // not been loaded and is null, Where throws and the error is logged below.
                var curQB = QingBiaoModel.GlobalQingBiao.gInfo.listQingBiaoInfo.Where(p => p.AreaCode == areaCode).FirstOrDefault();
                if (curQB != null)
                {
                    string clientverson = GetVersion(TBContext.ProjectFileInfo.GetQDdllPath(GlobalVariable.DllName_QDPDF));
                    string pingBiaoVesion = GetVersion(TBContext.ProjectFileInfo.GetQDdllPath(GlobalVariable.DllName_PingBiaoQingBiao)); ;
                    string ZTBCoreVersion = GetVersion(TBContext.ProjectFileInfo.GetQDdllPath(GlobalVariable.DllName_ZTBCore));
                    string XsdCheckVersion = GetVersion(TBContext.ProjectFileInfo.GetQDdllPath(GlobalVariable.DllName_XsdCheck));
                    bool downClient = CompareVersion(curQB.DllVersion, clientverson);
                    bool downPingbiao = CompareVersion(curQB.PingBiaoQingBiaoVersion, pingBiaoVesion);
                    bool downZTBCore = CompareVersion(curQB.ZTBCoreVersion, ZTBCoreVersion);
                    bool downXsdCheck = CompareVersion(curQB.XsdCheckVersion, XsdCheckVersion);
                    // A single service request returns every component, and it is skipped when
                    // none of the four is newer.
                    if (downClient || downPingbiao || downZTBCore || downXsdCheck)
                    {
                        Service_DownQB service_DownQB = new Service_DownQB(new Dictionary<string, object>
                            {
                                { "areaCode",curQB.AreaCode}
                            });

                        // Result blocks until the request finishes. A false result means nothing
                        // is written to disk.
                        if (service_DownQB.GetTask().Result)
                        {
                            // Each returned entry is decoded only for the components whose flag is
                            // set. Several entries would be extracted one after another into the
                            // same folders.
                            foreach (var item in service_DownQB.DllInfos)
                            {
                                if (downClient)
                                {
                                    // The client DLL package goes through the area's temporary zip
                                    // file and is extracted into the area's clearing folder.
                                    byte[] dllInfo = Convert.FromBase64String(item.Base64);
                                    ZipFileOperate(Environments.SoftWareAreaPath + GlobalVariable.QingBiaoFolder + curQB.AreaCode + GlobalVariable.ZipSuffix, Environments.SoftWareAreaPath + GlobalVariable.QingBiaoFolder, dllInfo);
                                }

                                if (downPingbiao)
                                {
                                    byte[] pingbiaoinfoBytes = Convert.FromBase64String(item.PingBiaoQingBiaoInfo);
                                    // Reusing the same zip path works because ZipFileOperate
                                    // deletes the file after each successful extraction, before
                                    // the next write.
                                    ZipFileOperate(Environments.SoftWareAreaPath + GlobalVariable.QingBiaoFolder + curQB.AreaCode + GlobalVariable.ZipSuffix, Environments.SoftWareAreaPath + GlobalVariable.QingBiaoFolder, pingbiaoinfoBytes);
                                }
                                if (downZTBCore)
                                {
                                    byte[] ZTBCoreBytes = Convert.FromBase64String(item.ZTBCoreInfo);
                                    // The ZTBCore package is extracted twice, first into the
                                    // application base directory and then into the area folder, so
                                    // both locations get the same files.
                                    ZipFileOperate(System.AppDomain.CurrentDomain.BaseDirectory + GlobalVariable.ZipPath_ZTBCore, System.AppDomain.CurrentDomain.BaseDirectory, ZTBCoreBytes);

                                    ZipFileOperate(Environments.SoftWareAreaPath + GlobalVariable.QingBiaoFolder + curQB.AreaCode + GlobalVariable.ZipSuffix, Environments.SoftWareAreaPath + GlobalVariable.QingBiaoFolder, ZTBCoreBytes);
                                }
                                if (downXsdCheck)
                                {
                                    byte[] xsdCheckBytes = Convert.FromBase64String(item.XsdCheckInfo);
                                    // The XsdCheck package follows the same two-target pattern as
                                    // ZTBCore: base directory first, then area folder.
                                    ZipFileOperate(System.AppDomain.CurrentDomain.BaseDirectory + GlobalVariable.ZipPath_XsdCheck, System.AppDomain.CurrentDomain.BaseDirectory, xsdCheckBytes);

                                    ZipFileOperate(Environments.SoftWareAreaPath + GlobalVariable.QingBiaoFolder + curQB.AreaCode + GlobalVariable.ZipSuffix, Environments.SoftWareAreaPath + GlobalVariable.QingBiaoFolder, xsdCheckBytes);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // An unknown area code downloads nothing and is only logged.
                    Log.Error("【DownQDPDFWriterDlg】下载全国清标dll方法：指定区域代码的清标不存在，无法下载清标dll");
                }

            }
            catch (Exception ex)
            {
                Log.Error("【DownQDPDFWriterDlg】下载全国清标dll方法：" + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }


        /// <summary>
        /// 下载评标组件
        /// </summary>
        public static void DownPingBiaoQingBiao()
        {
            try
            {
                //先判断版本号，有则不下载
                Service_DownPingBiaoQingBiao service_DownPingBiaoQingBiao = new Service_DownPingBiaoQingBiao(new Dictionary<string, object>());
                // The first request sets isWithOutCnt to "1", and only its version field is read
                // from it.
                service_DownPingBiaoQingBiao.isWithOutCnt = "1";
                string strVersion = GetVersion(System.AppDomain.CurrentDomain.BaseDirectory + @"DLL\EpPBQingBiao.dll");
                // The && operator short-circuits, so the version comparison runs only when the
                // first request succeeded.
                if (service_DownPingBiaoQingBiao.GetTask().Result && CompareVersion(service_DownPingBiaoQingBiao.PingBiaoQingBiaoVersion, strVersion))
                {
                    // A new service instance with isWithOutCnt cleared makes the second request,
                    // and only this one's payload is decoded.
                    service_DownPingBiaoQingBiao = new Service_DownPingBiaoQingBiao(new Dictionary<string, object>());
                    service_DownPingBiaoQingBiao.isWithOutCnt = "";
                    if (service_DownPingBiaoQingBiao.GetTask().Result)
                    {
                        byte[] pingbiaoinfoBytes = Convert.FromBase64String(service_DownPingBiaoQingBiao.PingBiaoQingBiaoInfo);
                        // The package is extracted into the base directory and again into its
                        // ZipFileName subfolder. Each extraction uses its own temporary zip path.
                        ZipFileOperate(System.AppDomain.CurrentDomain.BaseDirectory + GlobalVariable.ZipPath_PingBiao, System.AppDomain.CurrentDomain.BaseDirectory, pingbiaoinfoBytes);
                        ZipFileOperate(System.AppDomain.CurrentDomain.BaseDirectory + GlobalVariable.ZipPath_PingBiaoCopy, System.AppDomain.CurrentDomain.BaseDirectory + GlobalVariable.ZipFileName, pingbiaoinfoBytes);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("【DownPingBiaoQingBiao】下载评标组件出现异常：" + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }
        /// <summary>
        /// 下载ZTBCore
        /// </summary>
        public static void DownZTBCore()
        {
            try
            {
                //先判断版本号，有则不下载
                Service_DownZTBCore service_DownZTBCore = new Service_DownZTBCore(new Dictionary<string, object>());
                // This is the same two-request pattern: the version check is made with
                // isWithOutCnt "1", and the payload request has it cleared.
                service_DownZTBCore.isWithOutCnt = "1";
                string strVersion = GetVersion(System.AppDomain.CurrentDomain.BaseDirectory + @"DLL\Alvorio.ZTB.Core.dll");
                // A download happens only when the remote ZTBCore version is strictly newer than
                // the local file, or when the local file is missing.
                if (service_DownZTBCore.GetTask().Result && CompareVersion(service_DownZTBCore.ZTBCoreVersion, strVersion))
                {
                    service_DownZTBCore = new Service_DownZTBCore(new Dictionary<string, object>());
                    service_DownZTBCore.isWithOutCnt = "";
                    if (service_DownZTBCore.GetTask().Result)
                    {
                        byte[] ZTBCoreBytes = Convert.FromBase64String(service_DownZTBCore.ZTBCoreInfo);
                        // As with the evaluation component, the package is extracted into the base
                        // directory and into the ZipFileName subfolder.
                        ZipFileOperate(System.AppDomain.CurrentDomain.BaseDirectory + GlobalVariable.ZipPath_ZTBCore, System.AppDomain.CurrentDomain.BaseDirectory, ZTBCoreBytes);
                        ZipFileOperate(System.AppDomain.CurrentDomain.BaseDirectory + GlobalVariable.ZipPath_ZTBCoreCopy, System.AppDomain.CurrentDomain.BaseDirectory + GlobalVariable.ZipFileName, ZTBCoreBytes);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("【DownZTBCore】下载ZTBCore组件出现异常：" + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }


        /// <summary>
        /// 下载校验XSD
        /// </summary>
        public static void DownAlvorioXSDCheck()
        {
            try
            {
                //先判断版本号，有则不下载
                Service_DownXSD service_DownXsdCheck = new Service_DownXSD(new Dictionary<string, object>());
                // The version check request sets isWithOutCnt to "1". The payload request at 167
                // clears it.
                service_DownXsdCheck.isWithOutCnt = "1";
                string strVersion = GetVersion(System.AppDomain.CurrentDomain.BaseDirectory + @"DLL\AlvorioXSDCheck.dll");
                // The comparison uses XSDVersion against the file version of the DLL under the
                // base directory's DLL folder.
                if (service_DownXsdCheck.GetTask().Result && CompareVersion(service_DownXsdCheck.XSDVersion, strVersion))
                {
                    service_DownXsdCheck = new Service_DownXSD(new Dictionary<string, object>());
                    service_DownXsdCheck.isWithOutCnt = "";
                    if (service_DownXsdCheck.GetTask().Result)
                    {
                        byte[] xsdCheckBytes = Convert.FromBase64String(service_DownXsdCheck.XSDInfo);
                        // The XSD check package is extracted into the same two targets as the
                        // other base-directory components.
                        ZipFileOperate(System.AppDomain.CurrentDomain.BaseDirectory + GlobalVariable.ZipPath_XsdCheck, System.AppDomain.CurrentDomain.BaseDirectory, xsdCheckBytes);
                        ZipFileOperate(System.AppDomain.CurrentDomain.BaseDirectory + GlobalVariable.ZipPath_XsdCheckCopy, System.AppDomain.CurrentDomain.BaseDirectory + GlobalVariable.ZipFileName, xsdCheckBytes);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("【DownAlvorioXSDCheck】下载DownAlvorioXSDCheck组件出现异常：" + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// 下载自动化插件
        /// </summary>
        public static void DownQBToolAnBiao(string areaCode, Bizlogic.@global.TBContext TBContext)
        {
            try
            {
                // The same dictionary is passed to both service instances, so both requests carry
                // the area code.
                var para = new Dictionary<string, object> { { "areaCode", areaCode } };
                //先判断版本号，有则不下载

                Service_DownQBToolAnBiao service_DownAnBiao = new Service_DownQBToolAnBiao(para);

                service_DownAnBiao.isWithOutCnt = "1";

                // The local version is read from the project's path for this DLL, while the new
                // package is extracted into the area's clearing folder.
                string strVersion = GetVersion(TBContext.ProjectFileInfo.GetQDdllPath(GlobalVariable.DllName_AnBiao));




                // The payload request runs only if the version request succeeds and reports a
                // strictly newer version.
                if (service_DownAnBiao.GetTask().Result && CompareVersion(service_DownAnBiao.AnBiaoVersion, strVersion))
                {
                    service_DownAnBiao = new Service_DownQBToolAnBiao(para);
                    service_DownAnBiao.isWithOutCnt = "";
                    if (service_DownAnBiao.GetTask().Result)
                    {
                        byte[] pingbiaoinfoBytes = Convert.FromBase64String(service_DownAnBiao.AnBiaoInfo);
                        // The package goes through the area's temporary zip file, which is deleted
                        // after extraction.
                        ZipFileOperate(Environments.SoftWareAreaPath + GlobalVariable.QingBiaoFolder + areaCode + GlobalVariable.ZipSuffix, Environments.SoftWareAreaPath + GlobalVariable.QingBiaoFolder, pingbiaoinfoBytes);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("【DownQBToolAnBiao】下载澄清澄清组件出现异常：" + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// dll解压操作
        /// </summary>
        public static void ZipFileOperate(string zipPath, string unZipPath, byte[] c)
        {
            // Writing, extracting and deleting happen in that order inside one try. The first step
            // that fails skips the rest.
            try
            {
                //获取压缩包，写入压缩包文件，解压成功后删除压缩包文件，
                File.WriteAllBytes(zipPath, c);
                // If extraction throws, the delete below does not run, so the zip stays on disk
                // and its path is logged.
                ZipFile.UnZipFile(zipPath, unZipPath, "");
                File.Delete(zipPath);
            }
            catch (Exception ex)
            {
                Log.Error("【ZipFileOperate】dll解压操作出现异常:" + zipPath + "---" + ex.Message + Environment.NewLine + ex.StackTrace);
            }

        }


        /// <summary>
        /// 根据路径获取dll版本号
        /// </summary>
        public static string GetVersion(string path)
        {
            if (File.Exists(path))
            {
                // FileVersion can be null when the file has no version resource. CompareVersion
                // then returns false, so no download is triggered.
                return FileVersionInfo.GetVersionInfo(path).FileVersion;
            }
            else
            {
                // The lowest possible version stands in for a missing file, so any valid remote
                // version compares as newer.
                return "0.0.0.0";
            }
        }

        /// <summary>
        /// 获取组件版本对比
        /// </summary>
        public static bool CompareVersion(string v1Num, string v2Num)
        {
            try
            {
                // An empty or null version on either side means no download.
                if (string.IsNullOrEmpty(v1Num) || string.IsNullOrEmpty(v2Num))
                {
                    return false;
                }
                // Only uppercase "V" is removed. Any other non-numeric text makes the Version
                // constructor throw, and the catch returns false.
                v1Num = v1Num.Replace("V", "");
                v2Num = v2Num.Replace("V", "");
                Version v1 = new Version(v1Num);
                Version v2 = new Version(v2Num);
                // Equal versions give false, so a component that is already current is not
                // downloaded again.
                return v1 > v2;//v1大于v2返回true
            }
            catch
            {
                return false;
            }
        }

        #region 获取清标配置表
        /// <summary>
        /// 获取清标信息
        /// </summary>
        /// <returns></returns>
        public static ReturnInfo GetlistQingBiaoInfo()
        {
            // The result starts as successful with an empty message and is changed only on the
            // failure paths.
            ReturnInfo returnInfo = new ReturnInfo();
            returnInfo.msg = "";
            returnInfo.isSuccess = true;
            // The remote configuration is fetched only when the network check passes.
            if (SystemHelper.NetWorkStatus())
            {
                BridgeInvokeHel bridgeInvoke = new BridgeInvokeHel();
                try
                {
                    // This replaces the shared area list that DownQDPDFWriterDlg searches by area
                    // code.
                    QingBiaoModel.GlobalQingBiao.gInfo.listQingBiaoInfo = bridgeInvoke.GetInitInfo();
                }
                catch (Exception ex)
                {
                    Log.Error("获取当前配置失败！原因：" + ex.Message + Environment.NewLine + ex.StackTrace);
                    returnInfo.msg = "获取当前配置失败，请联系工作人员！";
                    returnInfo.isSuccess = false;
                    // On failure, the method returns early and leaves the previous shared list in
                    // place.
                    return returnInfo;
                }
            }
            else
            {
                // The network status is checked a second time here only so its value can be
                // written into the log message.
                Log.Error("获取清标信息：网络不通！SystemHelper.NetWorkStatus()=" + SystemHelper.NetWorkStatus().ToString());
                returnInfo.msg = "获取当前配置失败，请联系工作人员！";
                returnInfo.isSuccess = false;
            }
            // On success the message stays empty and isSuccess stays true.
            return returnInfo;
        }
        #endregion
    }
}
