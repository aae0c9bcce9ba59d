/*
 * Keeps a recent list of opened TB file paths in the OpenTBFileHistory section of ini.ini under
 * the startup path. Each path is Base64-encoded and formatted with GetFormatIniStr to form a key
 * with an empty value; ShowHistory decodes the keys in reverse entry order, InsertHistory adds or
 * refreshes a path and trims the oldest, and RemoveHistory deletes a path.
 */
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.@global;
using System.IO;

namespace RenmeTra.Bizlogic.Profile
{
    public class ProTBFileHistory
    {
        public string[] ShowHistory()
        {
            string inipath = Environments.StartupPath + "\\ini.ini";
            if (!File.Exists(inipath))
            {
                // A missing file is created with the section header so Ini can open it.
                File.WriteAllText(inipath, "[OpenTBFileHistory]");
            }
            Ini ini = new Ini(inipath);
            string[] keynames = ini.GetEntryNames("OpenTBFileHistory");
            if (keynames == null)
            {
                return null;
            }
            string[] filenames = new string[keynames.Length];
            for (int i = keynames.Length - 1; i >= 0; i--)
            {
                // Reverses the entry order, so the last key written comes first; for keys A, B the
                // result is B, A.
                filenames[keynames.Length - i - 1] = keynames[i].RevertFormatIniStr().DecodeBase64();
            }
            return filenames;
        }

        public void InsertHistory(string filepath)
        {
            // The duplicate check and the stored key both use this encoded form.
            filepath = filepath.EncodeBase64().GetFormatIniStr();
            string inipath = Environments.StartupPath + "\\ini.ini";
            if (!File.Exists(inipath))
            {
                File.WriteAllText(inipath, "[OpenTBFileHistory]");
            }
            Ini ini = new Ini(inipath);
            string[] keynames = ini.GetEntryNames("OpenTBFileHistory");
            if (keynames == null)
            {
                ini.SetValue("OpenTBFileHistory", filepath, ""); ;
                return;
            }
            bool found = false;
            foreach (string keyname in keynames)
            {
                // A path that is already listed is removed and then set again; found blocks the
                // trim because the count stays the same.
                if (keyname == filepath)
                {
                    ini.RemoveEntry("OpenTBFileHistory", filepath);
                    found = true;
                    break;
                }
            }
            ini.SetValue("OpenTBFileHistory", filepath, "");
            // The count is taken before the insert, so the trim applies once 9 keys existed
            // and a new key was added; keynames[0] is the oldest.
            if (!found && keynames.Length > 8)
            {
                ini.RemoveEntry("OpenTBFileHistory", keynames[0]);
            }
        }

        /// <summary>
        /// Removes both the encoded key and an unencoded formatted form, so entries in either form
        /// are deleted.
        /// </summary>
        public void RemoveHistory(string key)
        {
            string inipath = Environments.StartupPath + "\\ini.ini";
            Ini ini = new Ini(inipath);
            ini.RemoveEntry("OpenTBFileHistory", key.EncodeBase64().GetFormatIniStr());
            ini.RemoveEntry("OpenTBFileHistory", key.GetFormatIniStr());
        }
    }
}
