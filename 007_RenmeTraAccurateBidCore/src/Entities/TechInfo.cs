using System.Collections.Generic;

namespace RenmeTra.AccurateBid.Core.Entities
{
    /// <summary>
    /// 技术文件比对插件的解析请求（JSON）
    /// </summary>
    public class TechInfo
    {
        public string sim { get; set; }
        public bool needdata { get; set; } = true;
        public string biaoduanguid { get; set; }
        public List<TechNodeInfo> nodeinfos { get; set; }
    }

    public class TechFileInfos
    {
        public string danweiguid { get; set; }
        public string danweiname { get; set; }
        public string fileurl { get; set; }
    }

    public class TechNodeInfo
    {
        public List<TechFileInfos> fileinfos { get; set; }
        public string fileurl { get; set; }
        public bool needimage { get; set; }
        public bool needtable { get; set; }
        public string nodename { get; set; }
        public string nodeno { get; set; }
    }

    /// <summary>
    /// 技术文件检查插件（CheckTechFile.Execute）的请求参数
    /// </summary>
    public class AnBiaoJsonModel
    {
        public string MethodName { get; set; }
        public string XiaQuCode { get; set; }
        public string DQArea { get; set; }
        public string anbiaoFormatPath { get; set; }
        public string AlvorioValue { get; set; }
        public List<string> DanWeiNameLst { get; set; }
        public string[] filePath { get; set; }
        public List<string> pdfPath { get; set; }
        public string resultPath { get; set; }
    }
}
