using System.Collections.Generic;

namespace RenmeTra.SmartFormatting.Core.Models
{
    /// <summary>
    /// 暗标格式文件（anbiaoformat json）
    /// </summary>
    public class AnBiaoFormatModel
    {
        public anbiaoformat anbiaoformat { get; set; }
    }

    public class anbiaoformat
    {
        public List<Site> sites { get; set; } = new List<Site>();
    }

    public class Site
    {
        public string sitename { get; set; }
        public List<Node> nodes { get; set; } = new List<Node>();
    }

    public class Node
    {
        public string NodeCode { get; set; }
        public string NodeName { get; set; }
        public string NodeValue { get; set; }
        public string isRenGong { get; set; }
    }
}
