/*
 * Keeps a recent list of opened ZB file paths in the OpenZBFileHistory section of ini.ini under
 * the startup path, with Base64-encoded, formatted paths as keys and empty values. Reading
 * reverses the entry order and decodes each key; inserting removes a duplicate, adds the path
 * again, and then reads the keys once more to decide whether to trim the oldest.
 */
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.@global;
using System.IO;

namespace RenmeTra.Bizlogic.Profile
{
    public class ProZBFileHistory
    {

        public string[] ShowHistory()
        {
            string inipath = Environments.StartupPath+"\\ini.ini";
            if (!File.Exists(inipath))
            {
                // A missing file is created with the section header so Ini can open it.
                File.WriteAllText(inipath, "[OpenZBFileHistory]");
            }
            Ini ini = new Ini(inipath);
            string[] keynames = ini.GetEntryNames("OpenZBFileHistory");
      
            if (keynames == null)
            {
                return null;
            }
            string[] filenames = new string[keynames.Length];
            for (int i = keynames.Length - 1; i >= 0; i--)
            {
                // Index keynames.Length - i - 1 puts the last entry first; with three keys, i = 2
                // lands at position 0.
                filenames[keynames.Length - i - 1] = keynames[i].RevertFormatIniStr().DecodeBase64();
            }
            return filenames;
        }


        public void InsertHistory(string filepath)
        {
            filepath = filepath.EncodeBase64().GetFormatIniStr();
            string inipath = Environments.StartupPath + "\\ini.ini";
            if (!File.Exists(inipath))
            {
                File.WriteAllText(inipath, "[OpenZBFileHistory]");
            }
            Ini ini = new Ini(inipath);
            string[] keynames = ini.GetEntryNames("OpenZBFileHistory");
            if (keynames == null)
            {
                // The first entry of an empty section is written with no trim check.
                ini.SetValue("OpenZBFileHistory", filepath, "");
                return;
            }
            foreach (string keyname in keynames)
            {
                // A repeated path is removed before being set again; no flag is kept, because the
                // count is read again afterwards.
                if (keyname == filepath)
                {
                    ini.RemoveEntry("OpenZBFileHistory", filepath);
                    break;
                }
            }
            ini.SetValue("OpenZBFileHistory", filepath, "");
            // Reading the keys again after the insert means a re-added path is counted only once;
            // for example, 9 keys plus a new path make 10, and one is removed.
            keynames = ini.GetEntryNames("OpenZBFileHistory");
            // The count is taken after the insert, so the trim applies once more than 9 keys exist;
            // keynames[0] is the oldest.
            if (keynames.Length > 9)
            {
                ini.RemoveEntry("OpenZBFileHistory", keynames[0]);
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
            ini.RemoveEntry("OpenZBFileHistory", key.EncodeBase64().GetFormatIniStr());
            ini.RemoveEntry("OpenZBFileHistory", key.GetFormatIniStr());
        }
    }
}
