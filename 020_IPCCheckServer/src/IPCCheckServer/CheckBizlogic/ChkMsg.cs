namespace IPCCheckServer.CheckBizlogic
{
    /// <summary>
    /// The result of one check, as ICheck.Check and DoHandler return it.
    /// </summary>
    public class ChkMsg
    {
    }
}
