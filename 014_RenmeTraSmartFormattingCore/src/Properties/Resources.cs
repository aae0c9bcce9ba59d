using System.IO;

namespace RenmeTra.SmartFormatting.Core.Properties
{
    /// <summary>
    /// 嵌入资源。Conflict：冲突规则列表 json，形如 [{"Conflict":"左侧code,右侧code1;右侧code2"}]。
    /// </summary>
    internal static class Resources
    {
        internal static byte[] Conflict
        {
            get
            {
                using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("RenmeTra.SmartFormatting.Core.Properties.Conflict.json"))
                using (MemoryStream ms = new MemoryStream())
                {
                    stream.CopyTo(ms);
                    return ms.ToArray();
                }
            }
        }
    }
}
