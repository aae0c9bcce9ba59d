namespace RenmeTra.Bizlogic.@global
{
    /// <summary>
    /// Log helper named by 010 (`using Log4NetHelper = RenmeTra.Bizlogic.@global.Log4NetHelper;`). The callers log through
    /// log4net directly and call none of its members.
    /// </summary>
    public static class Log4NetHelper
    {
    }
}
