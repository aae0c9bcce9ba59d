namespace RenmeTra.Modules.Core.Models
{
    /// <summary>
    /// 标书文件节点（导航参数 "TBFileNodeModel"）
    /// </summary>
    public class TBFileNodeModel
    {
        public string FileName { get; set; }
        public string FileCatalog { get; set; }
    }
}
