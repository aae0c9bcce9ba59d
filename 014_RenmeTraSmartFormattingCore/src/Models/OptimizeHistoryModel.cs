using System.Windows.Input;

namespace RenmeTra.SmartFormatting.Core.Models
{
    /// <summary>
    /// 智能排版历史记录ModelDataBean
    /// </summary>
    public class OptimizeHistoryModel
    {
        /// <summary>
        /// 序号
        /// </summary>
        public string Xh { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public string EditTime { get; set; }

        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 路径
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// 哈希计算
        /// </summary>
        public string FileHash { get; set; }

        /// <summary>
        /// 错误数目
        /// </summary>
        public string ErrorCount { get; set; }

        /// <summary>
        /// 结果步骤
        /// </summary>
        public string ResultStep { get; set; }

        /// <summary>
        /// 打开文件夹命令
        /// </summary>

        public ICommand ShowResultInfoCommand { get; set; }
    }
}
