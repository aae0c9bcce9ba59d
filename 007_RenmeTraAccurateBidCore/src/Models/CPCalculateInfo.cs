namespace RenmeTra.AccurateBid.Core.Models
{
    /// <summary>
    /// 检测点信息
    /// </summary>
    public class CPCalculateInfo
    {
    }
}
