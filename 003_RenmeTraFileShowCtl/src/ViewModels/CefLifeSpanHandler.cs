using CefSharp;

namespace RenmeTra.FileShow.Ctl.ViewModels
{
    /// <summary>
    /// 浏览器弹出窗口处理：不打开新窗口，在当前浏览器中打开目标地址
    /// </summary>
    public class CefLifeSpanHandler : ILifeSpanHandler
    {
        public bool OnBeforePopup(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser)
        {
            // Returning true cancels the popup. The target is loaded into this browser instead, so
            // the current page is replaced and no window opens.
            newBrowser = null;
            browserControl.Load(targetUrl);
            return true;
        }

        public void OnAfterCreated(IWebBrowser browserControl, IBrowser browser)
        {
        }

        public bool DoClose(IWebBrowser browserControl, IBrowser browser)
        {
            // Returning false lets the browser close normally.
            return false;
        }

        public void OnBeforeClose(IWebBrowser browserControl, IBrowser browser)
        {
        }
    }
}
