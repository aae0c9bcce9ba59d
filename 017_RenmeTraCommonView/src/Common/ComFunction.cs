/*
 * Sets up the process-wide Chromium runtime once. The runtime's library folder is located by
 * probing for libcef.dll, and that folder is the base for the cache, subprocess and resource
 * paths. A registry flag can turn on remote debugging. A separate helper clears a cache folder
 * under the application directory.
 */
using CefSharp;
using RenmeTra.Bizlogic.Common;
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows;

namespace RenmeTra.CommonView.Common
{
    public class ComFunction
    {

        public static void InitializeCef()
        {
            // Cef.Initialize may only run once per process, so repeat calls do nothing once the
            // runtime is up.
            if (!Cef.IsInitialized)
            {
                string cefLibPath = ComFunction.GetCefLibPath();
                CefSettings cefSettings = new CefSettings()
                {
                    CachePath = cefLibPath + "CefCache\\",
                    BrowserSubprocessPath = cefLibPath + "CefSharp.BrowserSubprocess.exe",
                    LocalesDirPath = cefLibPath + "locales\\",
                    ResourcesDirPath = cefLibPath
                };
                // Only an OS major version of exactly 6 gets GPU rendering switched off; other
                // versions keep the default.
                if (Environment.OSVersion.Version.Major == 6)
                {
                    cefSettings.CefCommandLineArgs.Add("disable-gpu", "1");
                }
                // This is set before Cef.Initialize so it is already in place for every browser
                // created afterwards.
                CefSharpSettings.LegacyJavascriptBindingEnabled = true;
                if (ComFunction.AutomationCefDebugMode())
                {
                    // Port 8081 is only opened when the registry flag reads "1".
                    cefSettings.RemoteDebuggingPort = 8081;
                }
                Cef.Initialize(cefSettings);
            }
        }
        public static string GetCefLibPath()
        {
            string str = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CefLib\\");
            // The probe order is BaseDirectory\CefLib\, then BaseDirectory, then the parent's
            // CefLib\, then the parent folder itself, which is returned without any check. Callers
            // append file names directly, so each candidate carries a trailing separator.
            if (!File.Exists(str + "libcef.dll"))
            {
                str = AppDomain.CurrentDomain.BaseDirectory;
                if (!File.Exists(str + "\\libcef.dll"))
                {
                    str = Path.Combine((new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory)).Parent.FullName, "CefLib\\");
                    if (!File.Exists(str + "libcef.dll"))
                    {
                        str = (new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory)).Parent.FullName + "\\";
                    }
                }

            }
            return str;
        }
        public static bool AutomationCefDebugMode()
        {
            bool flag;
            try
            {
                RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Alvorio\\Automation");
                // If the key exists but CefDebug is missing, GetValue yields null and ToString
                // throws; the catch turns that, and any other failure, into false.
                flag = (registryKey == null ? false : registryKey.GetValue("CefDebug").ToString().Equals("1"));
            }
            catch
            {
                flag = false;
            }
            return flag;
        }
        public static void CleanUpCefCache()
        {
            // The path is fixed under BaseDirectory and does not go through GetCefLibPath.
            DirectoryOpi.TruncateDirPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CefLib\\CefCache\\"), false);
        }

    }
}
