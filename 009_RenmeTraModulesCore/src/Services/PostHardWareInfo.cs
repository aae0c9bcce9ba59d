using RenmeTra.Bizlogic.Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using static RenmeTra.Bizlogic.Golobal;

namespace RenmeTra.Modules.Core.Services
{
    /// <summary>
    /// 汇报本机硬件信息：以 JSON POST 到 appSettings "HardWareInfoUrl"（未配置时不汇报）
    /// </summary>
    public static class PostHardWareInfo
    {
        /// <summary>
        /// Keyed by CLSIDKey, so registering the same key again keeps only the latest time. Every
        /// access takes the lock because registering and reporting may run on different threads.
        /// </summary>
        private static readonly Dictionary<string, DateTime> StartTimes = new Dictionary<string, DateTime>();

        /// <summary>
        /// 记录模块（OCX 标识）的启动时间
        /// </summary>
        public static void RegistTime(string CLSIDKey)
        {
            lock (StartTimes)
            {
                StartTimes[CLSIDKey] = DateTime.Now;
            }
        }

        public static void PostHardWare(string CLSIDKey, string Title)
        {
            var url = ConfigurationManager.AppSettings["HardWareInfoUrl"];
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            try
            {
                DateTime startTime;
                lock (StartTimes)
                {
                    // For a key that was never registered, TryGetValue leaves startTime as
                    // DateTime.MinValue, and starttime is then sent as "0001-01-01 00:00:00".
                    StartTimes.TryGetValue(CLSIDKey, out startTime);
                }
                var info = new
                {
                    clsidkey = CLSIDKey,
                    title = Title,
                    machinename = Environment.MachineName,
                    osversion = Environment.OSVersion.VersionString,
                    is64bit = Environment.Is64BitOperatingSystem,
                    processorcount = Environment.ProcessorCount,
                    mac = ComFunction.GetLoginMacAddress(),
                    starttime = startTime.ToString("yyyy-MM-dd HH:mm:ss"),
                };
                // Any failure inside the try, including this POST, is logged and not rethrown, so
                // reporting never stops the caller.
                ComFunction.InvokePost(url, JsonConvert.SerializeObject(info));
            }
            catch (Exception ex)
            {
                Log.Error("汇报硬件信息失败", ex);
            }
        }
    }
}
