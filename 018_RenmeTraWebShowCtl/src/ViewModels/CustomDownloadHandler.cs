/*
 * Handles CefSharp downloads: each one is offered through a save dialog that defaults to the
 * desktop, and the outcome is reported in a message box over the main window.
 */
using System;
using System.IO;
using System.Windows;
using CefSharp;

namespace RenmeTra.WebShow.Ctl.ViewModels
{
    public class CustomDownloadHandler : IDownloadHandler
    {
        public event EventHandler<DownloadItem> OnDownloadStarted;

        /// <summary>
        /// Allows every download.
        /// </summary>
        public bool CanDownload(IBrowser browser, string url, string requestMethod) => true;

        public void OnBeforeDownload(IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            if (callback != null && !callback.IsDisposed)
            {
                // The using block disposes the callback after Continue, and the IsDisposed check
                // skips a callback that is already gone.
                using (callback)
                {
                    string savePath = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
                        downloadItem.SuggestedFileName
                    );

                    // With showDialog set to true, the user can change the suggested desktop path
                    // before saving.
                    callback.Continue(savePath, showDialog: true);
                    OnDownloadStarted?.Invoke(this, downloadItem);
                }
            }
        }

        public void OnDownloadUpdated(IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback)
        {
            // Called repeatedly as progress changes and off the UI thread, so the work is
            // marshalled to the dispatcher; only completion and cancellation show a message.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var window = Application.Current.MainWindow;
                if (window == null) return;

                bool originalTopmost = window.Topmost;
                try
                {
                    // Topmost is raised so the message box appears above other windows, and the
                    // finally block restores the original value even if showing the box fails.
                    window.Topmost = true;

                    if (downloadItem.IsComplete)
                    {
                        MessageBox.Show(window,
                            $"下载完成：{downloadItem.FullPath}\n文件大小：{FormatFileSize(downloadItem.TotalBytes)}",
                            "下载成功", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else if (downloadItem.IsCancelled)
                    {
                        MessageBox.Show(window, "下载已取消",
                            "下载提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
                finally
                {
                    window.Topmost = originalTopmost;
                }
            });
        }

        /// <summary>
        /// Uses binary units with two decimals: 512 gives "512 B", 1536 gives "1.50 KB" and 3145728
        /// gives "3.00 MB".
        /// </summary>
        private string FormatFileSize(long bytes)
        {
            if (bytes < 1024) return $"{bytes} B";
            if (bytes < 1024 * 1024)
                return $"{bytes / 1024.0:F2} KB";
            return $"{bytes / (1024.0 * 1024):F2} MB";
        }
    }
}
