/*
 * Picks a free local port, serves PDF viewing on a loopback web address through a Nancy self-host,
 * and prepares the signing helper. FileShowContext builds the base URL on first read by scanning
 * ports 30100 to 31000, then caches it. NancyHelper reads that URL to start the host. If the start
 * fails, it clears the cache so a new port is scanned, and retries once. Once a host is up,
 * iWebNet.exe is launched or the same setup runs in-process. FileShowCtlHelper builds the control
 * HTML page from embedded resources. SwitchPath maps paths under ROOT_PATH to URLs on the base
 * address and back.
 */
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.global;
using RenmeTra.FileShow.Core.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Diagnostics;
using RenmeTra.FileShow.Core.Models;
using Nancy.Hosting.Self;
using log4net.Core;
using System.IO;

namespace RenmeTra.FileShow.Core.Helper
{
    public static class FileShowContext
    {
        /// <summary>
        /// Cached base URL. Null means no port has been chosen yet, so the next PDFBaseUrl read
        /// scans for one.
        /// </summary>
        static string _pdfbaseurl;
        /// <summary>
        /// Port picked by the last scan. It stays 0 until PDFBaseUrl is first read.
        /// </summary>
        public static int PDFBasePort = 0;
        /// <summary>
        /// Only resets the cache; a port is chosen again on the next PDFBaseUrl read. NancyHelper
        /// relies on this when its first host start fails.
        /// </summary>
        public static void ClearPDFBaseUrl()
        {
            _pdfbaseurl = null;
        }
        public static string PDFBaseUrl
        {
            get
            {
                if (_pdfbaseurl == null)
                {
                    PDFBasePort = GetAvaliablePort(30100, 31000);
                    _pdfbaseurl = string.Format("http://127.0.0.1:{0}", PDFBasePort);
                }
                return _pdfbaseurl;
            }
        }
        public static string SigntureType;
        public static string AllowSign;

        /// <summary>
        /// 获取可用的端口号
        /// </summary>
        /// <param name="startPort">起始端口号</param>
        /// <param name="endPort">结束端口号</param>
        /// <returns>返回端口号,未找到则抛出异常</returns>

        public static int GetAvaliablePort(int startPort, int endPort)
        {
            // The listener list is captured once, so a port taken during the loop is not seen.
            IPEndPoint[] ipEndPoints = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners();
            for (int port = startPort; port <= endPort; port++)
            {
                //打开防火墙端口
                INetFwManger.NetFwAddPorts("EpH5SignPageTCP" + port, port, "TCP");
                // Both rules are added for every port tried, including busy ones, before the busy
                // check runs.
                INetFwManger.NetFwAddPorts("EpH5SignPageUDP" + port, port, "");
                if (!PortInUse(port, ipEndPoints))
                {
                    return port;
                }
            }
            // Reached only when every port in the inclusive range has a TCP listener.
            throw new Exception("未找到可用端口");
        }

        /// <summary>
        /// 确定指定的端口号是否被使用
        /// </summary>
        /// <param name="port">端口号</param>
        /// <param name="ipEndPoints">待验证端口数组</param>
        /// <returns>被占用返回true，否则返回false</returns>
        public static bool PortInUse(int port, IPEndPoint[] ipEndPoints)
        {
            bool inUse = false;
            // Matches on port number alone, whatever address the listener is bound to.
            foreach (IPEndPoint endPoint in ipEndPoints)
            {
                if (endPoint.Port == port)
                {
                    inUse = true;
                    break;
                }
            }
            return inUse;
        }
    }
    public class FileShowCtlHelper
    {
        /// <summary>
        /// 手写的JS,用C#(RenmeTra)采取静态生成，并通过浏览器的HOST访问
        /// </summary>
        public static void GenControlHtml()
        {

            string targetPath = Environments.ControlHtmlPath;
            // Removes the previously generated page so each run writes it fresh.
            FileOpi.Delete(targetPath);
            string htmlTemplate = ReadResourceFile("Resources/ControlPage.html");

            System.Text.StringBuilder sb = new StringBuilder();
            // The set drops duplicate open types, so a script shared by several settings is
            // appended only once.
            HashSet<string> htmlTypes = new HashSet<string>();
            htmlTypes.Add(BasicDB.Instance.PdfOpenType);
            htmlTypes.Add(BasicDB.Instance.OrgPdfOpenType);
            htmlTypes.Add(BasicDB.Instance.BZT_PdfOpenType);
            foreach (var item in htmlTypes)
            {
                sb.Append(ReadResourceFile("Resources/PDFEvent/PDF" + item + ".js"));
            }
            string allHtml = sb.ToString();
            // Every script block bound to PDFCtr_obj events is replaced, each one by the full
            // concatenated script text. A type with no matching resource adds nothing.
            htmlTemplate = System.Text.RegularExpressions.Regex.Replace(htmlTemplate, "<script language=\"javascript\" for=\"PDFCtr_obj\" event[\\s\\S]*?</script>", allHtml, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            Directory.CreateDirectory(Path.GetDirectoryName(targetPath));
            File.WriteAllText(targetPath, htmlTemplate, Encoding.UTF8);
        }
        static string ReadResourceFile(string resourcePath)
        {
            // Relative pack URI pointing into this assembly's embedded resources.
            Uri url = new Uri("/RenmeTra.FileShow.Core;component/" + resourcePath, UriKind.Relative);
            try
            {
                var resourceInfo = System.Windows.Application.GetResourceStream(url);
                if (resourceInfo != null)
                {
                    using (StreamReader sr = new StreamReader(resourceInfo.Stream))
                    {
                        return sr.ReadToEnd();
                    }

                }
            }
            catch (Exception)
            {
                // A missing resource and a read error both give an empty string rather than an
                // exception.
                return "";
            }
            return "";
        }
    }
    public static class NancyHelper
    {
        static NancyHost host;
        public static void StartService()
        {
            Thread t = new Thread(ThreadProc);
            // The host runs on its own STA thread, so StartService returns before the host is up.
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
        }
        private static void ThreadProc()
        {
            try
            {
                host = new NancyHost(new Uri(FileShowContext.PDFBaseUrl));
                host.Start();
            }
            catch
            {
                // Clearing the cache forces a fresh port scan for the retry. A second failure is
                // not caught here.
                FileShowContext.ClearPDFBaseUrl();
                host = new NancyHost(new Uri(FileShowContext.PDFBaseUrl));
                host.Start();
            }
            // Runs only after a host has started.
            InitIWebNet();
        }
        public static void StopService()
        {
            if (host != null)
                host.Stop();
        }
        //初始化 iWebNet.exe
        static void InitIWebNet()
        {
            // If iWebNet.exe sits in the startup folder, it is launched with the CA type argument.
            // Otherwise the setup runs in-process through iWebContext and WebNetBiz.
            if (File.Exists(Environments.StartupPath + "\\iWebNet.exe"))
            {
                ProcessStartInfo processStartInfo = new ProcessStartInfo();
                processStartInfo.UseShellExecute = false;
                processStartInfo.RedirectStandardOutput = true;
                processStartInfo.FileName = Environments.StartupPath + "\\iWebNet.exe";
                processStartInfo.CreateNoWindow = true;
                processStartInfo.Verb = "RunAs";
                processStartInfo.Arguments = "-ca " + BasicDB.Instance.Bid_CAType;
                Process iWebNetProcess = new Process() { StartInfo = processStartInfo };
                iWebNetProcess.Start();
            }
            else
            {
                // Cleared first so that repeated calls do not throw on duplicate keys from Add.
                iWebContext.Instance.Dic_Param.Clear();
                iWebContext.Instance.Dic_Param.Add("CAType", BasicDB.Instance.Bid_CAType.ToString());
                if (BasicDB.Instance.IsSupportBatchSign != "0")
                {
                    // PDFType is added only when batch signing is not "0". It uses
                    // InitH5PdfOpenType unless that is empty, and falls back to PdfOpenType.
                    iWebContext.Instance.Dic_Param.Add("PDFType", string.IsNullOrEmpty(BasicDB.Instance.InitH5PdfOpenType) ? BasicDB.Instance.PdfOpenType : BasicDB.Instance.InitH5PdfOpenType);
                }
                WebNetBiz.InitLog4netCfg(Level.Info);
                WebNetBiz.InitCaType();
            }
        }

        public static string SwitchPath(string path,bool islocal)
        {
            if (islocal)
            {
                // Backslashes are turned into slashes before the comparison with ROOT_PATH.
                path = path.Replace('\\', '/');
                if (!path.StartsWith(Environments.ROOT_PATH))
                {
                    return path;
                }
                // Paths outside ROOT_PATH come back with only their slashes changed. Other paths
                // have ROOT_PATH replaced by the base URL plus "/".
                return path.Replace(Environments.ROOT_PATH, FileShowContext.PDFBaseUrl + "/");
            }
            else
            {
                // Reverse mapping: turns the base URL back into ROOT_PATH and drops any query
                // string after '?'.
                return path.Replace(FileShowContext.PDFBaseUrl + "/", Environments.ROOT_PATH).Split('?')[0];
            }
        }
    }
}
