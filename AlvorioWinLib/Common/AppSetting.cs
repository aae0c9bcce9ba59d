using System.Configuration;

namespace AlvorioWinLib.Common
{
    /// <summary>Settings of the program's app config (appSettings).</summary>
    public static class AppSetting
    {
        /// <summary>The value of the key, or null when the config has none.</summary>
        public static string ConfigGetValue(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }
    }
}
