// Stand-in for CefSharp's Cef / CefSettings / CefSharpSettings: there is no Chromium engine here,
// so Initialize only records the settings and marks the process initialized.
using System.Collections.Generic;

namespace CefSharp
{
    public static class Cef
    {
        public static bool IsInitialized { get; private set; }

        public static CefSettings Settings { get; private set; }

        /// <summary>
        /// Always returns true here; in CefSharp it returns false when CEF fails to start.
        /// </summary>
        public static bool Initialize(CefSettings settings)
        {
            Settings = settings;
            IsInitialized = true;
            return true;
        }
    }

    public class CefSettings
    {
        public string CachePath { get; set; }
        public string BrowserSubprocessPath { get; set; }
        public string LocalesDirPath { get; set; }
        public string ResourcesDirPath { get; set; }
        public bool IgnoreCertificateErrors { get; set; }
        public int RemoteDebuggingPort { get; set; }
        public CommandLineArgDictionary CefCommandLineArgs { get; } = new CommandLineArgDictionary();
    }

    public sealed class CommandLineArgDictionary : Dictionary<string, string>
    {
    }

    public static class CefSharpSettings
    {
        public static bool LegacyJavascriptBindingEnabled { get; set; }
    }

    public class BindingOptions
    {
        public bool CamelCaseJavascriptNames { get; set; } = true;
    }
}
