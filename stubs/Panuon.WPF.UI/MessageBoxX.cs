// Stand-in for Panuon.WPF.UI's MessageBoxX / NoticeBox / Toast: hands on to the framework's MessageBox,
// and shows notices and toasts as small self-closing windows.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Panuon.WPF.UI
{
    public enum MessageBoxIcon
    {
        Info,
        Error,
        Success,
        Question,
        Warning,
    }

    public enum DefaultButton
    {
        YesOK,
    }

    public enum ToastIcon
    {
        Error,
    }

    public static class MessageBoxX
    {
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxIcon icon, DefaultButton defaultButton)
        {
            return Show(owner, messageBoxText, caption, MessageBoxButton.OK, icon, defaultButton);
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxIcon icon, DefaultButton defaultButton)
        {
            // YesOK: the Yes button for Yes/No boxes, otherwise OK.
            var defaultResult = button == MessageBoxButton.YesNo || button == MessageBoxButton.YesNoCancel ? MessageBoxResult.Yes : MessageBoxResult.OK;
            return owner == null
                ? MessageBox.Show(messageBoxText, caption, button, ToImage(icon), defaultResult)
                : MessageBox.Show(owner, messageBoxText, caption, button, ToImage(icon), defaultResult);
        }

        internal static MessageBoxImage ToImage(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Error: return MessageBoxImage.Error;
                case MessageBoxIcon.Question: return MessageBoxImage.Question;
                case MessageBoxIcon.Warning: return MessageBoxImage.Warning;
                default: return MessageBoxImage.Information;
            }
        }
    }

    public static class NoticeBox
    {
        /// <summary>A notice in the lower right corner of the work area; it closes itself after 5 s.</summary>
        public static void Show(string message, string caption, MessageBoxIcon icon)
        {
            var window = Popup.Create(caption + "\r\n" + message, 5000);
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Loaded += (s, e) =>
            {
                var area = SystemParameters.WorkArea;
                window.Left = area.Right - window.ActualWidth - 10;
                window.Top = area.Bottom - window.ActualHeight - 10;
            };
            window.Show();
        }
    }

    public static class Toast
    {
        public static void Show(string message, MessageBoxIcon icon, int displayTime)
        {
            Popup.Create(message, displayTime).Show();
        }

        public static void Show(string message, int displayTime, ToastIcon icon)
        {
            Popup.Create(message, displayTime).Show();
        }
    }

    internal static class Popup
    {
        /// <summary>A borderless, topmost text window that closes after displayTime milliseconds.</summary>
        internal static Window Create(string message, int displayTime)
        {
            var window = new Window
            {
                Content = new TextBlock { Text = message, Margin = new Thickness(16, 10, 16, 10), TextWrapping = TextWrapping.Wrap, MaxWidth = 400 },
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                SizeToContent = SizeToContent.WidthAndHeight,
                ShowInTaskbar = false,
                ShowActivated = false,
                Topmost = true,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
            };
            var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(Math.Max(displayTime, 1)) };
            timer.Tick += (s, e) => { timer.Stop(); window.Close(); };
            window.Loaded += (s, e) => timer.Start();
            return window;
        }
    }
}
