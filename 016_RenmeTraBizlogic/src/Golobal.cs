using log4net;

namespace RenmeTra.Bizlogic
{
    /// <summary>
    /// 全局日志。调用方写 Golobal.Log.Error(...)，或 using static RenmeTra.Bizlogic.Golobal; 后写 Log.Error(...)。
    /// </summary>
    public static class Golobal
    {
        public static readonly ILog Log = LogManager.GetLogger("RenmeTra");
    }
}
