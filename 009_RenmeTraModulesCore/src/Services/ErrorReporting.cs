using AlvorioWinLib.Common;
using static RenmeTra.Bizlogic.Golobal;
using log4net;
using System;
using System.Windows;
using System.Windows.Threading;

namespace RenmeTra.Modules.Core.Services
{
    /// <summary>
    /// Global handlers that log an unhandled exception and show its message to the user.
    /// </summary>
    public static class ErrorReporting
    {
        public static void DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Marks the UI-thread exception handled so the app keeps running after the message
            // box.
            e.Handled = true;
            Log.Error("Current_DispatcherUnhandledException", e.Exception);
            MessageBox.Show($"程序出现异常{Environment.NewLine}{e.Exception.Message}");
        }
        public static void UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Log.Error("CurrentDomain_UnhandledException", e.ExceptionObject as Exception);
            // The domain handler cannot stop termination; a non-Exception object makes this line
            // throw.
            MessageBox.Show($"程序出现异常{Environment.NewLine}{(e.ExceptionObject as Exception).Message}");
        }
        public static void UnobservedTaskException(object sender, System.Threading.Tasks.UnobservedTaskExceptionEventArgs e)
        {
            // The task exception is not marked observed here.
            Log.Error("TaskScheduler_UnobservedTaskException", e.Exception);
            MessageBox.Show($"程序出现异常{Environment.NewLine}{e.Exception.Message}");
        }
    }
}
