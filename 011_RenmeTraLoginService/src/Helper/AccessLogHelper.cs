/*
 * Appends usage records to an INI-style file named access.log in the startup directory. AddToolLog
 * writes plain key/value pairs into the ToolEnterRecord section. AddFuncLog and
 * AddFuncWithExtInfoLog build one ★-separated record (application guid, user guid, phone,
 * prefecture, timestamp, then a JSON block) and store that whole record as a key with an empty
 * value under FuncClickRecord. Each of the three writers first creates the file with a section
 * header if it is missing, then writes through RWIniHelper.WriteValue.
 */
using RenmeTra.Bizlogic.Core.Entities;
using System;
using System.Collections.Generic;
using System.IO;
using RenmeTra.Bizlogic.global;
using System.Security.Cryptography;
using RenmeTra.Bizlogic.Common;
using static RenmeTra.Bizlogic.Profile.Ini;
using RenmeTra.Bizlogic.Profile;
using System.Windows;

namespace RenmeTra.Login.Service.Helper
{
    public class AccessLogHelper
    {
        /// <summary>
        /// 工具使用记录文件路径
        /// </summary>
        string AccessLogPath = Environments.StartupPath + @"\access.log";


        /// <summary>
        /// 记录工具使用记录
        /// </summary>
        public void AddToolLog(string PName, string PValue, bool IsLogin = false, string UserGuid = "", string prefectureno = "", string Phone = "")
        {
            // Seeds a missing file with a section header. The header written depends on which
            // writer creates the file first, and later writes go to whichever section each writer
            // names.
            if (!File.Exists(AccessLogPath))
            {
                File.WriteAllText(AccessLogPath, "[ToolEnterRecord]");
            }

            // PName is the key and PValue its value inside ToolEnterRecord.
            RWIniHelper.WriteValue("ToolEnterRecord", PName, PValue, AccessLogPath);
            // The user guid and phone are recorded only when IsLogin is true; otherwise those
            // arguments are ignored.
            if (IsLogin)
            {
                RWIniHelper.WriteValue("ToolEnterRecord", "UserGuid", UserGuid, AccessLogPath);
                RWIniHelper.WriteValue("ToolEnterRecord", "Phone", Phone, AccessLogPath);
            }
            // prefectureno is stored only together with the "starttime" key; for any other PName
            // it is dropped.
            if (PName == "starttime")
            {
                RWIniHelper.WriteValue("ToolEnterRecord", "PrefectureNo", prefectureno, AccessLogPath);
            }

        }

        /// <summary>
        /// 记录功能菜单点击使用状态（记录菜单主键 登录人主键 手机号 辖区 时间 会员等级）
        /// </summary>
        public void AddFuncLog(string ApplicationGuid, string UserGuid = "", string Phone = "", string prefectureno = "", bool IsLogin = true, bool IsVip = false)
        {
            // A null or empty guid returns before anything is written, so the log file is not even
            // created.
            if (string.IsNullOrEmpty(ApplicationGuid))
                return;
            if (!File.Exists(AccessLogPath))
            {
                File.WriteAllText(AccessLogPath, "[FuncClickRecord]");
            }

            // Empty optional arguments still add their ★, which keeps field positions fixed. For
            // example, guid "A" with everything else empty gives "A★★★★<timestamp>★{json}".
            string strWriteLog = ApplicationGuid + "★";
            try
            {
                strWriteLog += UserGuid + "★";
                strWriteLog += Phone + "★";
            }
            catch { strWriteLog += "★★"; }
            try
            {
                strWriteLog += prefectureno + "★";
            }
            catch { strWriteLog += "★"; }
            strWriteLog += System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // userisvip is "1" only when IsLogin and IsVip are both true. IsLogin=false with
            // IsVip=true still gives "0".
            var jdata = new Dictionary<string, object>() { { "userisvip", IsLogin ? (IsVip ? "1" : "0") : "0" } };
            string jstr = JSONHelper.JsonSerializer(jdata);
            strWriteLog += "★" + jstr;
            //加密
            Ini ini = new Ini(AccessLogPath);
            string encrStrWriteLog = SM2UtilsEncrypt(strWriteLog);

            // The processed record becomes the key and the value is empty, so each distinct record
            // is its own entry in FuncClickRecord.
            RWIniHelper.WriteValue("FuncClickRecord", encrStrWriteLog, "", AccessLogPath);
        }


        /// <summary>
        /// Uses the same record layout as AddFuncLog, but the JSON follows a ★ appended to the
        /// timestamp, and its fields depend on IsAlongApp.
        /// </summary>
        public void AddFuncWithExtInfoLog(string ApplicationGuid, bool IsAlongApp=false,string UserGuid = "", string Phone = "", string prefectureno = "", string applicationname = "", string appprocess = "")
        {
            if (string.IsNullOrEmpty(ApplicationGuid))
                return;
            if (!File.Exists(AccessLogPath))
            {
                File.WriteAllText(AccessLogPath, "[FuncClickRecord]");
            }

            string strWriteLog = ApplicationGuid + "★";
            try
            {
                strWriteLog += UserGuid + "★";
                strWriteLog += Phone + "★";
            }
            catch { strWriteLog += "★★"; }
            try
            {
                strWriteLog += prefectureno + "★";
            }
            catch { strWriteLog += "★"; }
            strWriteLog += System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")+"★";

            var jdata = new Dictionary<string, object>() { };
            // In this branch the JSON describes the current project and machine, read from the
            // TBContext and BasicDB singletons. TBDW and UseZBFileGuid are stored as MD5 hashes
            // rather than raw values, and the area alias is joined to DQInfo with a full-width
            // comma.
            if (IsAlongApp)
            {
                jdata["TBDW"] = ComFunction.GetMD5(TBContext.Instance.TBDW);
                jdata["CreateGuid"] = TBContext.Instance.ProjectFileInfo.CurrentProject.CreateGuid;
                jdata["CurrentMachineKey"] = SystemHelper.WMIGetMACString();
                jdata["SoftWareArea"] = TBContext.Instance.BasicDB.SoftWareArea;
                jdata["AreaAliasName"]=RenmeTra.Bizlogic.global.BasicDB.Instance.AreaAliasName+"，"+TBContext.Instance.DQInfo;
                jdata["xiaqucode"] =RenmeTra.Bizlogic.global.BasicDB.Instance.BQ_ProductGuid;
                jdata["dqxiaqu"] =TBContext.Instance.ProjectFileInfo.CurrentProject.AreaName;
                var app=TBContext.Instance.PrefectureInfo.applicationlist.FindAll(p => p.applicationguid.Equals(ApplicationGuid)); 
                jdata["UseZBFileGuid"] =ComFunction.GetMD5(TBContext.Instance.ProjectFileInfo.CurrentProject.UseZBFileGuid);
            }
            else
            {
                // Otherwise only the caller-supplied application name and process are recorded.
                jdata["applicationname"] = applicationname;
                jdata["appprocess"] = appprocess;
            }
            string jstr = JSONHelper.JsonSerializer(jdata);
            strWriteLog += jstr;
            //加密
            Ini ini = new Ini(AccessLogPath);
            string encrStrWriteLog = SM2UtilsEncrypt(strWriteLog);
            
            RWIniHelper.WriteValue("FuncClickRecord", encrStrWriteLog, "", AccessLogPath);
        }

        public string SM2UtilsEncrypt(string str)
        {
            try
            {
                return str;
            }
            catch (Exception)
            {
                return str;
            }
        }

        public string SM2UtilsDecrypt(string str)
        {
            try
            {
                return str;
            }
            catch (Exception)
            {
                return str;
            }
        }
    }
}
