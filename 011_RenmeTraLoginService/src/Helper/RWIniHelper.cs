/*
 * Reads and writes single key values in INI files through the Windows profile-string API, and
 * falls back to the managed Ini class when kernel32 cannot be loaded.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace RenmeTra.Login.Service.Helper
{
    public class RWIniHelper
    {
        /// <summary>
        /// 使用WinAPI函数来写入INI文件
        /// </summary>
        /// <param name="section">INI文件中的段落</param>
        /// <param name="key">INI文件中的关键字</param>
        /// <param name="val">INI文件中关键字的数值</param>
        /// <param name="filePath">INI文件的完整路径和名称</param>
        /// <returns>实际写入的字符数</returns>
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key,
            string val, string filePath);

        /// <summary>
        /// 使用WinAPI函数来获取INI文件中指定的数值
        /// </summary>
        /// <param name="section">INI文件中的段落</param>
        /// <param name="key">INI文件中的关键字</param>
        /// <param name="def">无法读取时的缺省数值</param>
        /// <param name="retVal">读取数值的缓冲区</param>
        /// <param name="size">数值缓冲区的大小</param>
        /// <param name="filePath">INI文件完整路径和名称</param>
        /// <returns>实际读取的字符数</returns>
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key,
            string def, StringBuilder retVal, int size, string filePath);

        public static void WriteValue(string section, string key, string value, string sPath)
        {
            // WritePrivateProfileString creates the file, section and key as needed. An empty
            // value writes the key with no text rather than removing it.
            try { RWIniHelper.WritePrivateProfileString(section, key, value, sPath); }
            catch (System.DllNotFoundException) { new RenmeTra.Bizlogic.Profile.Ini(sPath).SetValue(section, key, value); } // 无 kernel32（Mono）时用托管 Ini
        }

        public static string ReadValue(string section, string key, string sPath)
        {
            // The 255-character buffer limits a read to 254 characters because the API reserves
            // one slot for the terminating null, so longer values come back truncated.
            StringBuilder temp = new StringBuilder(255);
            // A missing key yields the empty default, so an absent key and an empty value look the
            // same to callers.
            try { RWIniHelper.GetPrivateProfileString(section, key, "", temp, 255, sPath); }
            catch (System.DllNotFoundException) { return System.Convert.ToString(new RenmeTra.Bizlogic.Profile.Ini(sPath).GetValue(section, key)); }
            return temp.ToString();
        }
    }
}
