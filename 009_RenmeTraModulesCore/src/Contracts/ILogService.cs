/*
 * Logging contract that checks the log path, records errors and renders a formatted log file into
 * a WPF TextBox.
 */
using System.Windows.Controls;

namespace RenmeTra.Modules.Core.Contracts
{
   public interface ILogService
    {
        void AssertLogPath();
        TextBox GetTextBox { get; }
        void PrintOutFormattedLogToTextBox(TextBox textBox, string filePath);
        void Error(object message);
      

    }
}
