/*
 * Contract for checks that take an untyped argument and yield a ChkMsg.
 */
using System;

namespace IPCCheckServer.CheckBizlogic
{
    internal interface ICheck
    {
        ChkMsg Check(Object obj);
    }
}
