/*
 * Delegate type for handlers that map an arbitrary object to a ChkMsg.
 */
using IPCCheckServer.CheckBizlogic;

namespace IPCCheckServer.Bizlogic
{
    public delegate ChkMsg DoHandler(object obj);
}
