/*
 * Keeps four lists of recently used paths in ini.ini under the startup folder, one per section:
 * OpenHistory, OpenFileHistory, OpenFoldHistory and CommonHistory. Each path is stored as an entry
 * name, Base64 encoded and then passed through GetFormatIniStr, and read back by undoing those
 * steps in reverse order. Insert methods create the file with the section header when it is
 * missing, remove any matching entry and then write the new one, so a repeated path is moved
 * rather than duplicated. Most insert and single-entry remove methods raise a static change event,
 * while the truncate methods and RemoveHistory and RemoveCommonHistory raise none.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Util;

namespace RenmeTra.Bizlogic.Profile
{
    public class ProHistory
    {
        /// <summary>
        /// Returns the decoded OpenHistory names, converting the array in place, or null when
        /// GetEntryNames gives null. The header is written only when ini.ini is absent, so an
        /// existing file that lacks the section is left unchanged.
        /// </summary>
        public string[] ShowHistory()
        {
            var appPath = @global.Environments.StartupPath + "\\ini.ini";
            if (!File.Exists(appPath)) File.WriteAllText(appPath, "[OpenHistory]");
            var ini = new Ini(appPath);
            var sectionList = ini.GetEntryNames("OpenHistory");
            if (sectionList == null)
            {
                return null;
            }

            for (var i = 0; i < sectionList.Length; i++)
            {
                sectionList[i] = ComFunction.DecodeBase64(ComFunction.RevertFormatIniStr(sectionList[i]));
            }

            return sectionList;
        }

        /// <summary>
        /// Same read path as ShowHistory but for OpenFileHistory, so each returned string is still
        /// "path|yyyy-MM-dd HH:mm" and callers split off the time themselves.
        /// </summary>
        public string[] ShowFileHistory()
        {
            var appPath = @global.Environments.StartupPath + "\\ini.ini";
            if (!File.Exists(appPath)) File.WriteAllText(appPath, "[OpenFileHistory]");
            var ini = new Ini(appPath);
            var sectionList = ini.GetEntryNames("OpenFileHistory");
            if (sectionList == null)
            {
                return null;
            }

            for (var i = 0; i < sectionList.Length; i++)
            {
                sectionList[i] = ComFunction.DecodeBase64(ComFunction.RevertFormatIniStr(sectionList[i]));
            }

            return sectionList;
        }

        /// <summary>
        /// Static, so a subscriber hears changes made through any ProHistory instance, not just one
        /// it holds.
        /// </summary>
        public static event EventHandler HistoryChanged;

        public void InsertHistory(string filepath)
        {
            // Encoding comes first because stored names are kept encoded, and the duplicate check
            // below compares encoded strings.
            filepath = ComFunction.GetFormatIniStr(ComFunction.EncodeBase64(filepath));
            var appPath = @global.Environments.StartupPath + "\\ini.ini";
            if (!File.Exists(appPath)) File.WriteAllText(appPath, "[OpenHistory]");
            var ini = new Ini(appPath);
            var sectionList = ini.GetEntryNames("OpenHistory");
            if (sectionList == null)
            {
                ini.SetValue("OpenHistory", filepath, "");
            }
            else
            {
                foreach (var item in sectionList)
                {
                    if (item == filepath)
                    {
                        ini.RemoveEntry("OpenHistory", filepath);
                        // Rereads the names after the removal so that the length check and
                        // sectionList[0] below no longer count or point at the removed duplicate.
                        sectionList = ini.GetEntryNames("OpenHistory");
                        break;
                    }
                }

                ini.SetValue("OpenHistory", filepath, "");
                // The count is taken before the insert, after a repeat of the path was removed.
                // With 9 names read, the new entry makes 10, and removing the first name read
                // leaves 9.
                if (sectionList.Length > 8)
                    ini.RemoveEntry("OpenHistory", sectionList[0]);
            }

            if (HistoryChanged != null)
                HistoryChanged(this, EventArgs.Empty);
        }


        /// <summary>
        /// Each entry name encodes the path plus "|" plus the time of the call. Because the time
        /// differs on every call, duplicates are found by decoding each stored name and comparing
        /// only the path part. This list has no length cap.
        /// </summary>
        public void InsertFileHistory(string filepath)
        {
            var date = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            var fileandTime = ComFunction.GetFormatIniStr(ComFunction.EncodeBase64(filepath + "|" + date));
            var appPath = @global.Environments.StartupPath + "\\ini.ini";
            if (!File.Exists(appPath)) File.WriteAllText(appPath, "[OpenFileHistory]");
            var ini = new Ini(appPath);
            var sectionList = ini.GetEntryNames("OpenFileHistory");
            if (sectionList == null)
            {
                ini.SetValue("OpenFileHistory", fileandTime, "");
            }
            else
            {
                foreach (var item in sectionList)
                {
                    var oldfilepath = ComFunction.DecodeBase64(ComFunction.RevertFormatIniStr(item)).Split('|')[0];
                    if (oldfilepath == filepath)
                    {
                        // Removes by the stored name item, not by the new name, since the two
                        // differ in their time part.
                        ini.RemoveEntry("OpenFileHistory", item);
                        break;
                    }
                }

                ini.SetValue("OpenFileHistory", fileandTime, "");
            }
            
            if(HistoryChanged != null)
                HistoryChanged(this, EventArgs.Empty);
        }


        /// <summary>
        /// Same read path as ShowHistory, applied to OpenFoldHistory.
        /// </summary>
        public string[] ShowFoldHistory()
        {
            var appPath = @global.Environments.StartupPath + "\\ini.ini";
            if (!File.Exists(appPath)) File.WriteAllText(appPath, "[OpenFoldHistory]");
            var ini = new Ini(appPath);
            var sectionList = ini.GetEntryNames("OpenFoldHistory");
            if (sectionList == null)
            {
                return null;
            }

            for (var i = 0; i < sectionList.Length; i++)
            {
                sectionList[i] = ComFunction.DecodeBase64(ComFunction.RevertFormatIniStr(sectionList[i]));
            }

            return sectionList;
        }

        /// <summary>
        /// Works like InsertHistory on OpenFoldHistory, with a smaller cap.
        /// </summary>
        public void InsertFoldHistory(string filepath)
        {
            filepath = ComFunction.GetFormatIniStr(ComFunction.EncodeBase64(filepath));
            var appPath = @global.Environments.StartupPath + "\\ini.ini";
            if (!File.Exists(appPath)) File.WriteAllText(appPath, "[OpenFoldHistory]");
            var ini = new Ini(appPath);
            var sectionList = ini.GetEntryNames("OpenFoldHistory");
            if (sectionList == null)
            {
                ini.SetValue("OpenFoldHistory", filepath, "");
            }
            else
            {
                foreach (var item in sectionList)
                {
                    if (item == filepath)
                    {
                        ini.RemoveEntry("OpenFoldHistory", filepath);
                        sectionList = ini.GetEntryNames("OpenFoldHistory");
                        break;
                    }
                }

                ini.SetValue("OpenFoldHistory", filepath, "");
                // With 7 names read, the new entry makes 8, and removing the first name read
                // leaves 7, so this list holds at most 7 entries.
                if (sectionList.Length > 6)
                    ini.RemoveEntry("OpenFoldHistory", sectionList[0]);
            }
            
            if(HistoryChanged != null)
                HistoryChanged(this, EventArgs.Empty);
        }
       

        /// <summary>
        /// Removes both the encoded form of key and key formatted without encoding, so an entry
        /// named either way is dropped. No change event is raised.
        /// </summary>
        public void RemoveHistory(string key)
        {
            var inifile = new Ini(@global.Environments.StartupPath + "\\ini.ini");
            inifile.RemoveEntry("OpenHistory", ComFunction.GetFormatIniStr(ComFunction.EncodeBase64(key)));
            inifile.RemoveEntry("OpenHistory", ComFunction.GetFormatIniStr(key));
        }
        /// <summary>
        /// The key is encoded first to match the stored names. Only the first match is removed, and
        /// HistoryChanged is raised even when nothing matched.
        /// </summary>
        public void RemoveOneHistory(string key)
        {
            key = ComFunction.GetFormatIniStr(ComFunction.EncodeBase64(key));
            var appPath = @global.Environments.StartupPath + "\\ini.ini";
            if (!File.Exists(appPath)) File.WriteAllText(appPath, "[OpenHistory]");
            var ini = new Ini(appPath);
            var arrKey = ini.GetEntryNames("OpenHistory");
            foreach (var item in arrKey)
            {
                if (item == key)
                {
                    ini.RemoveEntry("OpenHistory", key);
                    break;
                }
            }
            if(HistoryChanged != null)
                HistoryChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Takes a plain path, not an encoded name, and matches it against the path part of each
        /// decoded entry. The caller therefore does not need the stored time to remove the entry.
        /// </summary>
        public void RemoveOneFileHistory(string key)
        {
            var appPath = @global.Environments.StartupPath + "\\ini.ini";
            if (!File.Exists(appPath)) File.WriteAllText(appPath, "[OpenFileHistory]");
            var ini = new Ini(appPath);
            var arrKey = ini.GetEntryNames("OpenFileHistory");
            foreach (var item in arrKey)
            {
                var oldfilepath = ComFunction.DecodeBase64(ComFunction.RevertFormatIniStr(item)).Split('|')[0];
                if (oldfilepath == key)
                {
                    ini.RemoveEntry("OpenFileHistory", item);
                    break;
                }
            }
            if(HistoryChanged != null)
                HistoryChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Drops the whole OpenHistory section in one call and raises no event, so subscribers are
        /// not told.
        /// </summary>
        public void TruncateHistroy()
        {
            var inifile = new Ini(@global.Environments.StartupPath + "\\ini.ini");
            inifile.RemoveSection("OpenHistory");
        }

        /// <summary>
        /// Drops the whole OpenFoldHistory section and, like TruncateHistroy, raises no event.
        /// </summary>
        public void TruncateFolderHistroy()
        {
            var inifile = new Ini(@global.Environments.StartupPath + "\\ini.ini");
            inifile.RemoveSection("OpenFoldHistory");
        }

        /// <summary>
        /// Same as RemoveOneHistory but for OpenFoldHistory.
        /// </summary>
        public void RemoveOneFoldHistory(string key)
        {
            key = ComFunction.GetFormatIniStr(ComFunction.EncodeBase64(key));
            var appPath = @global.Environments.StartupPath + "\\ini.ini";
            if (!File.Exists(appPath)) File.WriteAllText(appPath, "[OpenFoldHistory]");
            var ini = new Ini(appPath);
            var arrKey = ini.GetEntryNames("OpenFoldHistory");
            foreach (var item in arrKey)
            {
                if (item == key)
                {
                    ini.RemoveEntry("OpenFoldHistory", key);
                    break;
                }
            }
            if(HistoryChanged != null)
                HistoryChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Maps each decoded path to the value stored with it, which InsertCommonHistory sets from
        /// its FileOrDirectory argument. Returns null when GetEntryNames gives null.
        /// </summary>
        public Dictionary<string, string> ShowCommonHistory()
        {
            var hashtable = new Dictionary<string, string>();
            var appPath = @global.Environments.StartupPath + "\\ini.ini";
            if (!File.Exists(appPath)) File.WriteAllText(appPath, "[CommonHistory]");
            var ini = new Ini(appPath);
            var sectionList = ini.GetEntryNames("CommonHistory");
            if (sectionList == null)
            {
                return null;
            }

            for (var i = 0; i < sectionList.Length; i++)
            {
                var key = ComFunction.DecodeBase64(ComFunction.RevertFormatIniStr(sectionList[i]));
                // Reads the value with the still-encoded entry name, since that is the key held in
                // the file.
                var fileOrDirectory = ini.GetValue("CommonHistory", sectionList[i]).ToString();
                hashtable.Add(key, fileOrDirectory);
            }

            return hashtable;
        }

        /// <summary>
        /// Raised only by InsertCommonHistory, so listeners to HistoryChanged do not hear about
        /// CommonHistory updates.
        /// </summary>
        public static event EventHandler CommonHistoryChanged;

        /// <summary>
        /// Unlike the other lists, this one stores a value alongside each entry name and has no
        /// length cap. A repeated path is removed and written again with the new value.
        /// </summary>
        public void InsertCommonHistory(string filepath, string FileOrDirectory)
        {
            filepath = ComFunction.GetFormatIniStr(ComFunction.EncodeBase64(filepath));
            var appPath = @global.Environments.StartupPath + "\\ini.ini";
            if (!File.Exists(appPath)) File.WriteAllText(appPath, "[CommonHistory]");
            var ini = new Ini(appPath);
            var sectionList = ini.GetEntryNames("CommonHistory");
            if (sectionList == null)
            {
                ini.SetValue("CommonHistory", filepath, FileOrDirectory);
            }
            else
            {
                foreach (var item in sectionList)
                {
                    if (item == filepath)
                    {
                        ini.RemoveEntry("CommonHistory", filepath);
                        break;
                    }
                }

                ini.SetValue("CommonHistory", filepath, FileOrDirectory);
            }
            if(CommonHistoryChanged !=null)
                CommonHistoryChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Same two-form removal as RemoveHistory, applied to CommonHistory, and it raises no
        /// CommonHistoryChanged event.
        /// </summary>
        public void RemoveCommonHistory(string key)
        {
            var inifile = new Ini(@global.Environments.StartupPath + "\\ini.ini");
            inifile.RemoveEntry("CommonHistory", ComFunction.GetFormatIniStr(ComFunction.EncodeBase64(key)));
            inifile.RemoveEntry("CommonHistory", ComFunction.GetFormatIniStr(key));
        }
    }
}
