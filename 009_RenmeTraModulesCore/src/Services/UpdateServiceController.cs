using System;
using System.IO;
using System.Linq;

namespace RenmeTra.Modules.Core.Services
{
    /// <summary>
    /// 本机更新服务（命名管道 EpUpdatePipe 的服务端，外部程序）的状态
    /// </summary>
    public class UpdateServiceController
    {
        public const string PipeName = "EpUpdatePipe";

        /// <summary>
        /// 更新服务是否在运行：本机是否有它的命名管道
        /// </summary>
        public virtual bool IsRunning()
        {
            try
            {
                // Named pipes are listed as files under \\.\pipe\, and the name is matched
                // case-insensitively. Any error while listing them counts as not running.
                return Directory.GetFiles(@"\\.\pipe\").Any(p => p.EndsWith(@"\" + PipeName, StringComparison.OrdinalIgnoreCase));
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
