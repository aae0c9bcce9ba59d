using System.Collections.Generic;
using System.Windows.Input;

namespace RenmeTra.SmartFormatting.Core.Models
{
    /// <summary>
    /// 历史结果ModelDatabean
    /// </summary>
    public class ResultHistoryModel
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
        public List<FilePathAndHash> FilePathAndHashs { get; set; }

        /// <summary>
        /// 版本
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 路径
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// 哈希计算
        /// </summary>
        public string FileHash { get; set; }

        /// <summary>
        /// 文件结果GUID
        /// </summary>
        public string ResultGuid { get; set; }

        /// <summary>
        /// 错误数目
        /// </summary>
        public string ErrorCount { get; set; }

        /// <summary>
        /// 结果步骤
        /// </summary>
        public string ResultStep { get; set; }

        /// <summary>
        /// 结果函件文件名
        /// </summary>
        public string ResultYHFileName { get; set; }

        /// <summary>
        /// 打开文件夹命令
        /// </summary>

        public ICommand ShowResultInfoCommand { get; set; }

        /// <summary>
        /// One entry per file held by a result record. Because it is nested, code outside this file
        /// refers to it as ResultHistoryModel.FilePathAndHash. The list that holds these entries is
        /// not created here, so FilePathAndHashs stays null until a caller assigns it, and readers
        /// should expect that.
        /// </summary>
        public class FilePathAndHash
        {
            /// <summary>
            /// 路径
            /// </summary>
            public string FilePath { get; set; }

            /// <summary>
            /// 哈希计算
            /// </summary>
            public string FileHash { get; set; }

            /// <summary>
            /// 文件名称
            /// </summary>
            public string FileName { get; set; }
        }
    }
}
