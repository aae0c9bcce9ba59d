/*
 * Stores login and platform choices in the ini.ini file under the startup path, using one Ini
 * section for each list or record. Names are Base64-encoded and then passed through
 * GetFormatIniStr before they become keys or values, and readers undo this with RevertFormatIniStr
 * followed by DecodeBase64. LoginPlatformHistory and GolobalPlatformHistory are capped recent
 * lists: inserts remove a repeated entry before setting it again and drop keynames[0] when a new
 * entry pushes the count past the limit. NowPlatform, PrefectureInfo and LastCheckPlatform each
 * hold one current record, which every save clears and writes again.
 */
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.@global;
using System.Collections.Generic;
using System.IO;

namespace RenmeTra.Bizlogic.Profile
{
    /// <summary>
    /// 获取平台历史记录
    /// </summary>
    public class ProPlatformHistory
    {
        public string[] ShowHistory()
        {
            // Methods that read or write this file create it with a section header when it is
            // missing, so Ini has a file to open.
            string inipath = Environments.StartupPath + "\\ini.ini";
            if (!File.Exists(inipath))
            {
                File.WriteAllText(inipath, "[LoginPlatformHistory]");
            }
            Ini ini = new Ini(inipath);
            string[] keynames = ini.GetEntryNames("LoginPlatformHistory");
            if (keynames == null)
            {
                return null;
            }
            string[] filenames = new string[keynames.Length];
            // Reverses the entry order; with keys A, B, C the result is C, B, A, so the last entry
            // in the section comes first.
            for (int i = keynames.Length - 1; i >= 0; i--)
            {
                filenames[keynames.Length - i - 1] = keynames[i].RevertFormatIniStr().DecodeBase64();
            }
            return filenames;
        }

        public void InsertHistory(string PlatformName)
        {
            // Keys are compared in encoded form, so the duplicate check below works on the Base64
            // text and not on the plain name.
            PlatformName = PlatformName.EncodeBase64().GetFormatIniStr();
            string inipath = Environments.StartupPath + "\\ini.ini";
            if (!File.Exists(inipath))
            {
                File.WriteAllText(inipath, "[LoginPlatformHistory]");
            }
            Ini ini = new Ini(inipath);
            string[] keynames = ini.GetEntryNames("LoginPlatformHistory");
            if (keynames == null)
            {
                // An empty section takes the first key, which is stored with an empty value.
                ini.SetValue("LoginPlatformHistory", PlatformName, "");
                return;
            }
            bool found = false;
            // A name that is already listed is removed and then set again, and found keeps the
            // list from being trimmed because the count does not grow.
            foreach (string keyname in keynames)
            {
                if (keyname == PlatformName)
                {
                    ini.RemoveEntry("LoginPlatformHistory", PlatformName);
                    found = true;
                    break;
                }
            }
            ini.SetValue("LoginPlatformHistory", PlatformName, "");
            // keynames was read before the insert, so the trim only starts once 9 keys existed
            // beforehand. keynames[0] is the oldest entry; a re-inserted name does not grow the list.
            if (!found && keynames.Length > 8)
            {
                ini.RemoveEntry("LoginPlatformHistory", keynames[0]);
            }
        }

        /// <summary>
        /// Both the Base64 form written by InsertHistory and an unencoded formatted form of the key
        /// are removed, so an entry in either form goes.
        /// </summary>
        public void RemoveHistory(string key)
        {
            string inipath = Environments.StartupPath + "\\ini.ini";
            Ini ini = new Ini(inipath);
            ini.RemoveEntry("LoginPlatformHistory", key.EncodeBase64().GetFormatIniStr());
            ini.RemoveEntry("LoginPlatformHistory", key.GetFormatIniStr());
        }
        /// <summary>
        /// Returns decoded platform names mapped to their GUID values, with the last entry first;
        /// the GUID values are stored without encoding.
        /// </summary>
        public Dictionary<string, string> ShowGolobalPlatformHistory()
        {
            Dictionary<string, string> dics = new Dictionary<string, string>();
            string inipath = Environments.StartupPath + "\\ini.ini";
            if (!File.Exists(inipath))
            {
                File.WriteAllText(inipath, "[GolobalPlatformHistory]");
            }
            Ini ini = new Ini(inipath);
            string[] keynames = ini.GetEntryNames("GolobalPlatformHistory");
            if (keynames == null)
            {
                return null;
            }
            for (int i = keynames.Length - 1; i >= 0; i--)
            {
                string platformguid = ini.GetValue("GolobalPlatformHistory", keynames[i]).ToString();
                string platformname = keynames[i].RevertFormatIniStr().DecodeBase64();
                // Dictionary.Add throws if two keys decode to the same name.
                dics.Add(platformname, platformguid);
            }
            return dics;
        }
        /// <summary>
        /// Works like InsertHistory, but the value holds the platform GUID.
        /// </summary>
        public void InsertGolobalPlatformHistory(PlatformInfo PlatformInfo)
        {
            string PlatformName = PlatformInfo.PlatformName.EncodeBase64().GetFormatIniStr();
            string inipath = Environments.StartupPath + "\\ini.ini";
            if (!File.Exists(inipath))
            {
                File.WriteAllText(inipath, "[GolobalPlatformHistory]");
            }
            Ini ini = new Ini(inipath);
            string[] keynames = ini.GetEntryNames("GolobalPlatformHistory");
            if (keynames == null)
            {
                ini.SetValue("GolobalPlatformHistory", PlatformName, PlatformInfo.PlatformGuid);
                return;
            }
            bool found = false;
            foreach (string keyname in keynames)
            {
                if (keyname == PlatformName)
                {
                    ini.RemoveEntry("GolobalPlatformHistory", PlatformName);
                    found = true;
                    break;
                }
            }
            ini.SetValue("GolobalPlatformHistory", PlatformName, PlatformInfo.PlatformGuid);
            // A limit of 4 before the insert keeps at most 5 entries: 5 existing keys plus a new
            // name make 6, and keynames[0] is then dropped.
            if (!found && keynames.Length > 4)
            {
                ini.RemoveEntry("GolobalPlatformHistory", keynames[0]);
            }
        }
        /// <summary>
        /// Same list logic as the PlatformInfo overload, fed from a PrefecturePlatform.
        /// </summary>
        public void InsertGolobalPlatformHistory(PrefecturePlatform PlatformInfo)
        {
            // Records this platform as the current one first; that call may also create ini.ini,
            // in which case the existence check below finds it.
            SaveNowPlatformInfo(PlatformInfo);
            string PlatformName = PlatformInfo.platformname.EncodeBase64().GetFormatIniStr();
            string inipath = Environments.StartupPath + "\\ini.ini";
            if (!File.Exists(inipath))
            {
                File.WriteAllText(inipath, "[GolobalPlatformHistory]");
            }
            Ini ini = new Ini(inipath);
            string[] keynames = ini.GetEntryNames("GolobalPlatformHistory");
            if (keynames == null)
            {
                ini.SetValue("GolobalPlatformHistory", PlatformName, PlatformInfo.platformguid);
                return;
            }
            bool found = false;
            foreach (string keyname in keynames)
            {
                if (keyname == PlatformName)
                {
                    ini.RemoveEntry("GolobalPlatformHistory", PlatformName);
                    found = true;
                    break;
                }
            }
            ini.SetValue("GolobalPlatformHistory", PlatformName, PlatformInfo.platformguid);
            if (!found && keynames.Length > 4)
            {
                ini.RemoveEntry("GolobalPlatformHistory", keynames[0]);
            }
        }
        /// <summary>
        /// Removes both the encoded and the unencoded form of the key, as RemoveHistory does.
        /// </summary>
        public void RemoveGolobalPlatformHistory(string key)
        {
            string inipath = Environments.StartupPath + "\\ini.ini";
            Ini ini = new Ini(inipath);
            ini.RemoveEntry("GolobalPlatformHistory", key.EncodeBase64().GetFormatIniStr());
            ini.RemoveEntry("GolobalPlatformHistory", key.GetFormatIniStr());
        }
        public void SaveNowPrefectureInfo(Prefecturelist PrefectureInfo)
        {
            string inipath = Environments.StartupPath + "\\ini.ini";
            if (!File.Exists(inipath))
            {
                File.WriteAllText(inipath, "[PrefectureInfo]");
            }
            Ini ini = new Ini(inipath);
            // Clearing the section first means keys left from an earlier save cannot remain.
            ini.RemoveSection("PrefectureInfo");
            // All four values are encoded, while the key names are written as plain text.
            string prefectureguid = PrefectureInfo.prefectureguid.EncodeBase64().GetFormatIniStr();
            string prefecturename = PrefectureInfo.prefecturename.EncodeBase64().GetFormatIniStr();
            string bztdownloadurl = PrefectureInfo.bztdownloadurl.EncodeBase64().GetFormatIniStr();
            string bztname = PrefectureInfo.bztname.EncodeBase64().GetFormatIniStr();
            ini.SetValue("PrefectureInfo", "prefectureguid", prefectureguid);
            ini.SetValue("PrefectureInfo", "prefecturename", prefecturename);
            ini.SetValue("PrefectureInfo", "bztdownloadurl", bztdownloadurl);
            ini.SetValue("PrefectureInfo", "bztname", bztname);
        }
        public Prefecturelist GetNowPrefectureInfo()
        {
            string inipath = Environments.StartupPath + "\\ini.ini";
            if (!File.Exists(inipath))
            {
                return null;
            }
            Ini ini = new Ini(inipath);
            Dictionary<string, string> dics = new Dictionary<string, string>();
            string[] keynames = ini.GetEntryNames("PrefectureInfo");
            if (keynames == null)
            {
                return null;
            }
            // Keys are only reverted, values are reverted and then Base64-decoded; the order of
            // the loop does not matter for the dictionary.
            for (int i = keynames.Length - 1; i >= 0; i--)
            {
                string value = ini.GetValue("PrefectureInfo", keynames[i]).ToString().RevertFormatIniStr().DecodeBase64();
                string key = keynames[i].RevertFormatIniStr();
                dics.Add(key, value);
            }
            // If any of the four keys is missing, the dictionary lookup throws and the catch
            // returns null.
            try
            {
                return new Prefecturelist()
                {
                    prefectureguid = dics["prefectureguid"],
                    prefecturename = dics["prefecturename"],
                    bztname = dics["bztname"],
                    bztdownloadurl = dics["bztdownloadurl"]
                };
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Replaces the NowPlatform section with the name, GUID, full XiaQu text and XiaQu code of
        /// the platform, each Base64-encoded.
        /// </summary>
        public void SaveNowPlatformInfo(PrefecturePlatform PlatformInfo)
        {
            string inipath = Environments.StartupPath + "\\ini.ini";
            if (!File.Exists(inipath))
            {
                File.WriteAllText(inipath, "[NowPlatform]");
            }
            Ini ini = new Ini(inipath);
            ini.RemoveSection("NowPlatform");
            string platformname = PlatformInfo.platformname.EncodeBase64().GetFormatIniStr();
            string platform = PlatformInfo.platformguid.EncodeBase64().GetFormatIniStr();
            string xiaqufull = PlatformInfo.BelongXiaQu.EncodeBase64().GetFormatIniStr();
            string xiaqucode = PlatformInfo.BelongXiaQuCode.EncodeBase64().GetFormatIniStr();
            ini.SetValue("NowPlatform", "PlatformName", platformname);
            ini.SetValue("NowPlatform", "Platform", platform);
            ini.SetValue("NowPlatform", "XiaquFull", xiaqufull);
            ini.SetValue("NowPlatform", "XiaquCode", xiaqucode);
        }
        /// <summary>
        /// Rebuilds the current platform by finding it again in TotalPrefectureInfo instead of
        /// trusting the stored object, then copies the saved XiaQu fields and the prefecture GUID
        /// onto it.
        /// </summary>
        public PrefecturePlatform GetNowPlatformInfo(PrefectureInfo TotalPrefectureInfo)
        {
            string inipath = Environments.StartupPath + "\\ini.ini";
            // Returns null when there is no ini file or no prefecture data to search.
            if ((!File.Exists(inipath)) || (TotalPrefectureInfo == null))
            {
                return null;
            }
            Ini ini = new Ini(inipath);
            Dictionary<string, string> dics = new Dictionary<string, string>();
            string[] keynames = ini.GetEntryNames("NowPlatform");
            if (keynames == null)
            {
                return null;
            }
            for (int i = keynames.Length - 1; i >= 0; i--)
            {
                string value = ini.GetValue("NowPlatform", keynames[i]).ToString().RevertFormatIniStr().DecodeBase64();
                string key = keynames[i].RevertFormatIniStr();
                dics.Add(key, value);
            }
            try
            {
                // The XiaQu is matched by the stored code; no match returns null.
                PrefectureXiaQu xiaqu = TotalPrefectureInfo.basic.xiaqulist.Find(p => p.xiaqucode == dics["XiaquCode"]);
                if (xiaqu == null)
                {
                    return null;
                }
                // Find gives null when no platform has the stored GUID, so the next assignment
                // throws and the catch returns null.
                PrefecturePlatform nowplatform = xiaqu.platformlist.Find(p => p.platformguid == dics["Platform"]);
                nowplatform.BelongXiaQu = dics["XiaquFull"];
                nowplatform.BelongXiaQuCode = dics["XiaquCode"];
                nowplatform.PrefectureGuid = TotalPrefectureInfo.basic.prefectureguid;
                return nowplatform;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// 保存最新一次检验平台
        /// </summary>
        /// <param name="checkPlatformName">平台名称</param>
        public void SaveLastCheckPlatform(string checkPlatformName)
        {
            string inipath = Environments.StartupPath + "\\ini.ini";
            if (!File.Exists(inipath))
            {
                File.WriteAllText(inipath, "[LastCheckPlatform]");
            }
            Ini ini = new Ini(inipath);
            // Only one last-checked platform is kept, because the section is cleared before each
            // save.
            ini.RemoveSection("LastCheckPlatform");
            string platformname = checkPlatformName.EncodeBase64().GetFormatIniStr();
            ini.SetValue("LastCheckPlatform", "PlatformName", platformname);
        }
        /// <summary>
        /// 获取最新一次检验平台
        /// </summary>
        /// <returns>最新一次检验平台</returns>
        public string GetLastCheckPlatform()
        {
            // Returns an empty string, not null, when the file or the section is missing.
            string inipath = Environments.StartupPath + "\\ini.ini";
            if (!File.Exists(inipath))
            {
                return "";
            }
            Ini ini = new Ini(inipath);
            string[] keynames = ini.GetEntryNames("LastCheckPlatform");
            if (keynames == null)
            {
                return "";
            }
            return ini.GetValue("LastCheckPlatform", "PlatformName").ToString().RevertFormatIniStr().DecodeBase64();
        }
    }
}
