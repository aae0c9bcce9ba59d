/*
 * Handles CefSharp downloads by letting the user pick where to save each file, with no progress
 * tracking.
 */
using System.Windows;

using System.Windows.Forms;

using CefSharp;
using CefSharp.Wpf;

namespace RenmeTra.FileShow.Ctl.ViewModels
{
    public class MyDownLoadFile : IDownloadHandler
    {
        /// <summary>
        /// 下载前弹出保存对话框，由用户选择保存位置
        /// </summary>
        public void OnBeforeDownload(IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            if (!callback.IsDisposed)
            {
                // The using block disposes the callback once the download has been started, and
                // the IsDisposed check skips a callback that was already released.
                using (callback)
                {
                    // An empty path with showDialog set to true makes Chromium open its Save As
                    // dialog, filled with the suggested file name.
                    callback.Continue(string.Empty, true);
                }
            }
        }

        /// <summary>
        /// 下载进度更新，默认为空，不显示进度条
        /// </summary>
        public void OnDownloadUpdated(IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback)
        {

        }

        public bool OnDownloadUpdated(DownloadItem downloadItem)
        {
            return false;
        }


    }

}
