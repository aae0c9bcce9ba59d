/*
 * Keeps two settings in INI files through IProfile: the selected area options under section
 * AreaSelected, key AreaInfos, and per-user view history serialized to JSON under section
 * HistoryRecord, keyed by the user GUID. The writers build their own file paths from the startup
 * path, while the readers take the path from the caller. Callers must therefore pass the same file
 * for a read to see what was written.
 */
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Profile;
using RenmeTra.SmartFormatting.Core.Contracts;
using RenmeTra.SmartFormatting.Core.Models;
using System;
using System.Collections.Generic;

namespace RenmeTra.SmartFormatting.Core.Service
{
    public class HistoryService : IHistoryService
    {
        /// <summary>
        /// 记录系统设置区域范围选项
        /// </summary>
        /// <param name="AreaInfos"></param>
        public void WriteIniRecordSelect(string AreaInfos)
        {
            IProfile iniPath = new Ini($"{RenmeTra.Bizlogic.@global.Environments.StartupPath}\\{RenmeTra.Bizlogic.Constant.ApplicationConstant.INIFILENAME}");
            // Stores the string unchanged, and ReadIniRecordSelect returns it from the same
            // section and key.
            iniPath.SetValue("AreaSelected", "AreaInfos", AreaInfos);
        }
        /// <summary>
        /// 读取系统设置区域范围选项
        /// </summary>
        /// <param name="Path">设置文件路径</param>
        /// <returns>系统设置区域范围选项</returns>
        public string ReadIniRecordSelect(string Path)
        {
            IProfile iniPath = new Ini(Path);
            return Convert.ToString(iniPath.GetValue("AreaSelected", "AreaInfos"));
        }
        /// <summary>
        /// 写入记录历史文件
        /// </summary>
        /// <param name="listResultHistory"></param>
        /// <param name="UserGuid"></param>
        public void WriteIniViewHistoryRecord(List<ResultHistoryModel> listResultHistory, String UserGuid)
        {
            IProfile prr = new Ini($"{RenmeTra.Bizlogic.@global.Environments.StartupPath + RenmeTra.Bizlogic.Constant.ApplicationConstant.HISTORYINIFUlLNAME}");
            // The user GUID is the key, so each user has one entry holding the whole serialized
            // list.
            prr.SetValue("HistoryRecord", UserGuid, JSONHelper.JsonSerializer(listResultHistory));
        }
        /// <summary>
        /// 读取记录历史文件
        /// </summary>
        /// <param name="Path">设置文件路径</param>
        /// <returns>历史记录</returns>
        public List<ResultHistoryModel> ReadIniViewHistoryRecord(string Path, string UserGuid)
        {
            IProfile prr = new Ini($"{Path}");
            string str = Convert.ToString(prr.GetValue("HistoryRecord", UserGuid));
            List<ResultHistoryModel> listResultHistory = new List<ResultHistoryModel>();
            // A missing or empty entry yields an empty list instead of attempting to deserialize.
            if (!String.IsNullOrEmpty(str))
            {
                listResultHistory = JSONHelper.DeserializeObject<List<ResultHistoryModel>>(str);
            }
            return listResultHistory;
        }
    }
}
