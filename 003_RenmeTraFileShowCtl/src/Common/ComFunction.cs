/*
 * Sets up the embedded Chromium runtime (CefSharp) once per process and clears its cache folder.
 * InitializeCef calls GetCefLibPath to find the folder holding libcef.dll, then builds the cache,
 * subprocess, locale and resource paths from that folder. It calls AutomationCefDebugMode, which
 * reads a per-user registry value, to decide whether to open a remote debugging port.
 */
using CefSharp;
using System;
using RenmeTra.Bizlogic.Common;
using Microsoft.Win32;


namespace RenmeTra.FileShow.Ctl.Common
{
    /// <summary>
    /// 常用公共静态方法类
    /// </summary>
    public class ComFunction
    { 

        /// <summary>
        /// 初始化Cef加载浏览器
        /// </summary>
        public static void InitializeCef()
        {
            
            // Cef.Initialize may run only once per process, so this guard makes repeated calls do
            // nothing.
            if (!Cef.IsInitialized)
            {
                string libPath = GetCefLibPath();

                // Each path is built by joining strings, so libPath must already end with a folder
                // separator for these paths to be correct.
                var settings = new CefSettings()
                {
                    CachePath = libPath + @"CefCache\",
                    BrowserSubprocessPath = libPath + @"CefSharp.BrowserSubprocess.exe",
                    LocalesDirPath = libPath + @"locales\",
                    ResourcesDirPath = libPath,
                    IgnoreCertificateErrors = false//校验https证书
                };


                // A major version of 6 matches the whole NT 6.x family, so GPU rendering is turned
                // off on all of those systems.
                if (Environment.OSVersion.Version.Major == 6)//win7环境
                {
                    settings.CefCommandLineArgs.Add("disable-gpu", "1");
                }


                // This is a global CefSharp flag, and it is set before Cef.Initialize runs.
                CefSharp.CefSharpSettings.LegacyJavascriptBindingEnabled = true;


                // For example, if the registry holds CefDebug = "1", Chromium listens for remote
                // debugging on port 8081; any other value, or a missing value, leaves debugging
                // off.
                if (AutomationCefDebugMode())//调试模式开启
                {
                    settings.RemoteDebuggingPort = 8081;//端口
                }

                Cef.Initialize(settings);
            }
        }

        /// <summary>
        /// 获取Cef库所在位置
        /// </summary>
        /// <returns></returns>
        public static string GetCefLibPath()
        {
            // The candidates are checked in this order: BaseDirectory\CefLib\, then BaseDirectory,
            // then the parent folder's CefLib\, then the parent folder. The first one that
            // contains libcef.dll wins.
            string path = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, @"CefLib\");


            if (!System.IO.File.Exists(path + "libcef.dll"))
            {
                path = System.AppDomain.CurrentDomain.BaseDirectory;

                if (!System.IO.File.Exists(path + "\\libcef.dll"))
                {
                    path = System.IO.Path.Combine(new System.IO.DirectoryInfo(System.AppDomain.CurrentDomain.BaseDirectory).Parent.FullName, @"CefLib\");

                    if (!System.IO.File.Exists(path + "libcef.dll"))
                    {
                        // The last candidate is returned without checking it, so a result is
                        // returned even when libcef.dll is found nowhere.
                        path = new System.IO.DirectoryInfo(System.AppDomain.CurrentDomain.BaseDirectory).Parent.FullName + "\\";
                    }
                }
            }

            return path;
        }


        /// <summary>
        /// 获取注册表配置,true开启调试模式
        /// </summary>
        /// <returns></returns>
        public static bool AutomationCefDebugMode()
        {
            try
            {
                RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Alvorio\Automation");

                // GetValue returns null when CefDebug is missing, so ToString throws; the catch
                // below turns that into false.
                if (regKey != null && regKey.GetValue("CefDebug").ToString().Equals("1"))
                {
                    return true;
                }
                else {
                    return false;
                }
            }
            catch
            {
                return false;
            }
 

        }


        /// <summary>
        /// 清理CEF缓存目录下所有内容
        /// </summary>
        /// <returns></returns>
        public static void CleanUpCefCache()
        {


            // This path is always the fixed CefLib\CefCache\ folder under the base directory; it
            // does not come from GetCefLibPath.
            var path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"CefLib\CefCache\");

  

            //删除缓存
            DirectoryOpi.TruncateDirPath(path,false);


        }



    }
}
