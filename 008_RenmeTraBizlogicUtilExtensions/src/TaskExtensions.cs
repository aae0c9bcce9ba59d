/*
 * Awaits a task fire-and-forget, passing completion or any exception, including one thrown by
 * onCompleted, to optional callbacks.
 */
using System;
using System.Threading.Tasks;

namespace RenmeTra.Bizlogic.Util.Extensions;

public static class TaskExtensions
{
    public static async void Await(this Task task, Action onCompleted = null, Action<Exception> onError = null)
    {
        try
        {
            await task;
            onCompleted?.Invoke();
        }
        catch (Exception ex)
        {
            onError?.Invoke(ex);
        }
    }
}
