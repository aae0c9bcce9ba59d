using RenmeTra.Modules.Core.Contracts;
using RenmeTra.Bizlogic.@global;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using static RenmeTra.Bizlogic.Golobal;

namespace RenmeTra.Modules.Core.Services
{
    /// <summary>
    /// 软件更新：经命名管道请求本机更新服务。请求一行 JSON {mode, path}，服务回复一行 UpdateResult 的数值。
    /// </summary>
    public class SoftUpdate : ISoftUpdate
    {
        private readonly PipeClientService _pipeClient;
        private readonly UpdateServiceController _serviceController;

        public SoftUpdate(PipeClientService pipeClient, UpdateServiceController serviceController)
        {
            _pipeClient = pipeClient;
            _serviceController = serviceController;
        }

        /// <summary>
        /// 服务未运行、通讯失败或回复无法识别时为 UpdateServiceError
        /// </summary>
        public async Task<UpdateResult> CheckUpdate(UpdateMode updateMode = UpdateMode.Normal)
        {
            // Checked first, so a missing service is reported without waiting on a pipe
            // connection.
            if (!_serviceController.IsRunning())
            {
                return UpdateResult.UpdateServiceError;
            }
            try
            {
                var reply = await _pipeClient.ConnectAsync(JsonConvert.SerializeObject(new { mode = (int)updateMode, path = Environments.StartupPath }));
                // The trimmed reply must be a number that names a defined UpdateResult member. Any
                // other number is reported as a service error rather than cast.
                if (int.TryParse(reply?.Trim(), out var code) && Enum.IsDefined(typeof(UpdateResult), code))
                {
                    return (UpdateResult)code;
                }
            }
            catch (Exception ex)
            {
                Log.Error("检查更新失败", ex);
            }
            return UpdateResult.UpdateServiceError;
        }

        /// <summary>
        /// 对比本地文件版本（修复模式）
        /// </summary>
        public void CheckFileVersion()
        {
            // The task is discarded and the method returns before the check finishes. CheckUpdate
            // catches its own exceptions, so the task does not fault from them.
            _ = CheckUpdate(UpdateMode.Autorepair);
        }
    }
}
