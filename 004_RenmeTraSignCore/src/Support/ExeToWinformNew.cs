using System.Diagnostics;
using System.IO;

namespace RenmeTra.Sign.Core.Support
{
    /// <summary>
    /// 启动外部签章查看器（参数为参数文件路径），输出写入日志文件；Stop 结束该进程
    /// </summary>
    public class ExeToWinformNew
    {
        private Process m_Process;

        /// <summary>
        /// exe 不存在时由 Process.Start 抛出异常
        /// </summary>
        public void Start(string exePath, string argumentsFile, string workDir, string logPath)
        {
            // The arguments file path is quoted so a path with spaces arrives as one argument.
            var info = new ProcessStartInfo(exePath, "\"" + argumentsFile + "\"")
            {
                WorkingDirectory = workDir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            Process process = new Process { StartInfo = info };
            DataReceivedEventHandler toLog = (s, e) =>
            {
                if (e.Data != null)
                {
                    // Output and error lines arrive on separate threads. The lock on this Start's
                    // info keeps their appends to the log file from running at the same time.
                    lock (info) File.AppendAllText(logPath, e.Data + "\r\n");
                }
            };
            process.OutputDataReceived += toLog;
            process.ErrorDataReceived += toLog;
            process.Start();
            // Asynchronous reading can only begin after Start and needs the redirects set above.
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            m_Process = process;
        }

        public void Stop()
        {
            // Stop does nothing when no process was started. If Start ran twice, only the later
            // process can be stopped.
            if (m_Process != null && !m_Process.HasExited)
            {
                m_Process.Kill();
            }
            // The reference is dropped even when the process had already exited.
            m_Process = null;
        }
    }
}
