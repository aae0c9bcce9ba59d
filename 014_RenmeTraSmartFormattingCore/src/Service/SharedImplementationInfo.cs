using RenmeTra.SmartFormatting.Core.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace RenmeTra.SmartFormatting.Core.Service
{
    /// <summary>
    /// 一次智能排版审查共用的信息
    /// </summary>
    public class SharedImplementationInfo
    {
        /// <summary>加密的检测点设置文件</summary>
        public string iniPath { get; set; }
        public string ResultJsonPath { get; set; }
        public string TBRName { get; set; }
        public string XMRYName { get; set; }
        public string Version { get; set; }
        public int ErrorCount { get; set; }
        public ObservableCollection<FileInfoEntity> WordItems { get; set; } = new ObservableCollection<FileInfoEntity>();
        public List<FirstLevelModel> definedAnBiaoMenuInfoList { get; set; } = new List<FirstLevelModel>();
    }
}
