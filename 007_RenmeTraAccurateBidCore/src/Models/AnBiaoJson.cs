using System.Collections.Generic;

namespace RenmeTra.AccurateBid.Core.Models
{
    /// <summary>
    /// 暗标格式检查/排版插件（CheckInterfaceInput）的请求参数，序列化后3DES加密传入
    /// </summary>
    public class AnBiaoJson
    {
        public string MethodName { get; set; }
        public string XiaQuCode { get; set; }
        public string DQArea { get; set; }
        public string DanWeiName { get; set; }
        public string file { get; set; }
        public string anbiaoFormatPath { get; set; }
        public string resultPath { get; set; }
        public string AlvorioValue { get; set; }
        public string[] filePath { get; set; }
        public string[] pdfPath { get; set; }
        public string[] UnCheckPageNumLst { get; set; }
        public List<string> DanWeiNameLst { get; set; }
    }
}
