/*
 * Runs one task in an external helper executable by exchanging JSON files. ExecuteZtbTool writes
 * the request to a fresh file path, starts the helper with that path as its only argument and
 * polls until the helper exits. It then reads the reply from the same path with "_Output"
 * appended. ZtbToolPath and ZtbToolExeName must be set first, and ZtbLogPath, when set, replaces
 * the default log folder. Helper-reported failures and missing replies come back as a string
 * starting with the service-error prefix, which callers test with StartsWith.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Core.Entities.ProxyEntity;
using RenmeTra.Bizlogic.Exceptions;
using RenmeTra.Bizlogic.@global;
using RenmeTra.Bizlogic.Util;

namespace RenmeTra.Bizlogic.Proxy
{
    /// <summary>
    /// 对外开放接口
    /// </summary>
    public class ZtbCommonProxy
    {

        private string m_ZtbToolPath;

        /// <summary>
        /// 代理所在路径，如果有TaskName的话，只需要转到该Task所在路径即可
        /// </summary>
        public string ZtbToolPath
        {
            get { return m_ZtbToolPath; }
            set { m_ZtbToolPath = value; }
        }

        private string m_ZtbToolExeName;

        /// <summary>
        /// 代理名称
        /// </summary>
        public string ZtbToolExeName
        {
            get { return m_ZtbToolExeName; }
            set { m_ZtbToolExeName = value; }
        }

        public string ExecuteZtbTool(InteraInfo interinfo, int timeout = 3000)
        {

            // LogFilePath is set before serialising, so the input file also carries its own
            // request path.
            interinfo.LogFilePath = GetExMsgLogPath();
            File.WriteAllText(interinfo.LogFilePath + "_Input", JSONHelper.JsonSerializer(interinfo), Encoding.UTF8);

            string toolExeName = m_ZtbToolPath + m_ZtbToolExeName;
            ProcessStartInfo StartInfo = new ProcessStartInfo();
            StartInfo.UseShellExecute = false;//隐藏InfoExchange.exe窗口
            StartInfo.RedirectStandardOutput = true;
            StartInfo.FileName = toolExeName;
            StartInfo.CreateNoWindow = true;//这里进程将窗体关闭后进程不会自动关闭
            StartInfo.Verb = "runas";
            // The path is quoted so that folders with spaces reach the helper as a single
            // argument.
            StartInfo.Arguments = "\"" + interinfo.LogFilePath + "\"";
            Process InfoExchangeProc = new Process();
            InfoExchangeProc.StartInfo = StartInfo;
            InfoExchangeProc.Start();

            // Each tick sleeps 100 ms, so timeout counts ticks, not milliseconds: 3000 waits about
            // 300 seconds before Kill. After that the loop keeps polling until the process reports
            // it has exited.
            int timespan = 0;
            while (!InfoExchangeProc.HasExited)
            {
                Thread.Sleep(100);
                timespan++;
                if (timespan > timeout)
                {
                    if (!InfoExchangeProc.HasExited)
                    {
                        InfoExchangeProc.Kill();
                    }
                }
            }

            string exMsg = "";
            if (File.Exists(interinfo.LogFilePath + "_Output"))
            {
                exMsg = File.ReadAllText(interinfo.LogFilePath + "_Output", Encoding.UTF8);
            }

            // Reply text before the first {"Message": is dropped. A missing reply file or a
            // missing marker gives the bare error prefix.
            string exmsgstr = GetExmsg(exMsg);
            if (string.IsNullOrEmpty(exmsgstr))
            {
                return "调用服务出现异常，请联系系统管理员！";
            }
            InteraInfo outinfo = JSONHelper.DeserializeObject<InteraInfo>(exmsgstr);
            // Message 1 means success and returns Content, or an empty string when Content is
            // empty. Any other value returns the prefix, a line break and Content.
            if (outinfo.Message == 1)
            {
                if (!string.IsNullOrEmpty(outinfo.Content))
                {
                    return outinfo.Content;
                }
                return "";
            }

            return "调用服务出现异常，请联系系统管理员！" + "\r\n" + outinfo.Content;
        }

        private string GetExMsgLogPath()
        {
            // The default folder is a ResultLogs subfolder of the tool folder, named for today in
            // yyyyMMdd form. It is formatted with the invariant culture so the name does not
            // depend on the user's calendar settings.
            string logPath = string.IsNullOrEmpty(ZtbLogPath) ? m_ZtbToolPath + "ResultLogs\\" + DateTime.Now.ToString("yyyyMMdd", System.Globalization.DateTimeFormatInfo.InvariantInfo) : ZtbLogPath;
            if (!Directory.Exists(logPath))
            {
                Directory.CreateDirectory(logPath);
            }
            // A new GUID per call keeps each request's input and output files apart.
            return logPath + "\\" + Guid.NewGuid().ToString() + ".json";
        }

        private string GetExmsg(string exmsg)
        {
            string mark = "{\"Message\":";
            int errorindex = exmsg.IndexOf(mark);
            if (errorindex < 0)
                return "";

            return exmsg.Substring(errorindex);
        }

        public string ZtbLogPath { get; set; }
    }
}
