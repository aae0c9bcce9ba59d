/*
 * Finds a locally installed detection tool through the Windows App Paths registry, then launches
 * it or restarts a companion CLT process. IsSupportDetection resolves the tool path and stores it
 * in strToolPath, which DoDetection and ReStartCLTExe both read. Both return silently when that
 * path does not name an existing file, so IsSupportDetection has to run first on the same
 * instance.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Util;



namespace RenmeTra.Bizlogic.Proxy
{
    /// <summary>
    /// 对外开放接口
    /// </summary>
    public class ZtbDetectionProxy
    {
        /// <summary>
        /// 检测工具路径
        /// </summary>
        string strToolPath = "";

        /// <summary>
        /// 判断是否支持检测
        /// </summary>
        /// <returns></returns>
        public bool IsSupportDetection(string AreaAliasName)
        {
            try
            {

                // When no tool code is registered for the area, the App Paths entry name is built
                // from the CA type and PDF open type. For example, CA type 2 and open type A give
                // "DetectionTool2 for 2;A".
                string strAppName = RenmeTra.Bizlogic.@global.BasicDB.GetDetectionToolCodeByAreaName(AreaAliasName);
                if (string.IsNullOrEmpty(strAppName))
                {
                    int bd = RenmeTra.Bizlogic.@global.BasicDB.Instance.Bid_CAType;
                    string pdfType = RenmeTra.Bizlogic.@global.BasicDB.Instance.PdfOpenType;
                    strAppName = "DetectionTool2 for " + bd + ";" + pdfType;
                }

                // The key is opened read-only under HKLM; a failure
                // lands in the catch and empties the path.
                RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\" + strAppName, false);
                // If the key or its App Path value is absent, strToolPath is not touched and keeps
                // any value from an earlier call.
                if (key != null)
                {
                    object path = key.GetValue("App Path");
                    if (path != null)
                    {
                        // The exe is expected in a DetectionTool2 subfolder of the registered
                        // folder; a missing file clears the path.
                        strToolPath = path.ToString() + "\\DetectionTool2\\DetectionTool2.exe";
                        if (!File.Exists(strToolPath))
                        {
                            strToolPath = "";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                strToolPath = "";
                Golobal.Log.Error("获取检测工具路径出错：", ex);
            }
            return FileOpi.Exists(strToolPath);
        }

        /// <summary>
        /// 进行检测
        /// </summary>
        public void DoDetection()
        {
            if (!System.IO.File.Exists(strToolPath))
            {
                return;
            }
            Process p = new Process();
            p.StartInfo.FileName = strToolPath;
            // The process is started without waiting, so this method never sees the detection
            // result.
            p.StartInfo.Arguments = "-CheckRun";
            p.StartInfo.UseShellExecute = false;
            p.Start();
        }

        /// <summary>
        /// 重启CLT
        /// </summary>
        public void ReStartCLTExe()
        {
            if (!System.IO.File.Exists(strToolPath))
            {
                return;
            }


            try
            {

                // Resolves to the registered App Path folder itself:
                // ...\DetectionTool2\DetectionTool2.exe\..\..\Alvorio_CLT.exe becomes
                // ...\Alvorio_CLT.exe.
                string cltPath = Path.Combine(strToolPath, "..\\..\\Alvorio_CLT.exe");
                if (!System.IO.File.Exists(cltPath))
                    return;
                Process[] procs = System.Diagnostics.Process.GetProcessesByName("Alvorio_CLT");
                // A running copy from this exact path ends the method without a restart. Copies
                // from other paths are killed, and any killed before the match was found stay
                // killed. Reading MainModule can throw, and the catch only logs it.
                foreach (Process proc in procs)
                {
                    string proName = proc.MainModule.FileName.ToString();
                    if (string.Equals(proName, Path.GetFullPath(cltPath), StringComparison.OrdinalIgnoreCase)) return;

                    proc.Kill();
                    Golobal.Log.Info("CLT开始杀掉了进程：" + proName);
                }
                StartCLTProcess(cltPath);
                Golobal.Log.Info("启动CLT成功！");
            }
            catch (Exception ex)
            {
                Golobal.Log.Error("启动CLT失败！错误信息：", ex);
            }



        }

        public void StartCLTProcess(string CltPath)
        {
            Process p = new Process();
            p.StartInfo.FileName = CltPath;
            p.StartInfo.UseShellExecute = false;
            p.Start();
        }
    }
}
