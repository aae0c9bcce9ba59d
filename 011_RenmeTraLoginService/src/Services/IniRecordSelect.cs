/*
 * Stores and reads the chosen area as AreaInfo/ChoosedArea in an INI file. Writes always go to
 * Area.ini in the startup folder, while reads use the path the caller gives.
 */
using System;
using Alvorio;
using RenmeTra.Bizlogic.@global;
using RenmeTra.Login.Service.Contracts;
using RenmeTra.Bizlogic.Profile;
using RenmeTra.Bizlogic.Common;

namespace RenmeTra.Login.Service.Services
{
    public class IniRecordSelect : IIniRecordSelect
    {
        public void WriteIniRecordSelect(string AreaInfos)
        {
            Ini ini = new Ini(Environments.StartupPath + "\\Area.ini");
            ini.SetValue("AreaInfo", "ChoosedArea",AreaInfos);
        }

        public string ReadIniRecordSelect(string Path)
        {
            Ini ini = new Ini(Path);
            return Convert.ToString(ini.GetValue("AreaInfo", "ChoosedArea"));
        }

    }
}
