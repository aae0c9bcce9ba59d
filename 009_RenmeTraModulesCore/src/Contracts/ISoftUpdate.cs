/*
 * Declares the software-update contract, the modes a check can run in, and the result codes it
 * reports.
 */
using System.Threading.Tasks;

namespace RenmeTra.Modules.Core.Contracts
{
    public enum UpdateMode
    {
        Normal = 0,
        Background = 1,
        /// <summary>
        /// DownloadFull has no explicit value, so it takes 2, one more than Background.
        /// </summary>
        DownloadFull,
        //自动修复
        Repair = 3,
        //独立下载升级
        Independence = 4,
        //检测更新
        DetectUpdates = 5,
        //等待更新  窗口启动时检测更新
        WaitingUpdate = 6,
        //修复模式用于对比更新的
        Autorepair = 7
    }
    public enum UpdateResult
    {
        //无需升级
        NoNeedUpdate = 101,
        //服务错误
        UpdateServiceError = 102,
        //升级完成不关闭
        NeedUpdate = 200,
        //升级后关闭
        NeedUpdateAndClose = 201
    }
    public interface ISoftUpdate
    {
        /// <summary>
        /// Runs in Normal mode when no mode is passed.
        /// </summary>
        Task<UpdateResult> CheckUpdate(UpdateMode updateMode = UpdateMode.Normal);
        void CheckFileVersion();
    }
}
