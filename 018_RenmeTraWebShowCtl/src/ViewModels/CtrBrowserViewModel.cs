/*
 * Backs a dialog that shows a page URL in an embedded browser and lets that page call the host
 * through a shared JsEvents instance registered as jsObj. When the dialog opens, the parameters
 * set the URL, title and size. Then either WebView2, when the configuration enables it and the OS
 * is Windows 11 or later, or a CefSharp ChromiumWebBrowser is created and published through the
 * WebBrowser property for the view to host. Page requests arrive as JsEvents events, which this
 * class re-raises through its own lower-case public events with the payload as sender. A close
 * request from the page, or CloseCommand, ends the dialog with Yes.
 */
using CefSharp;
using CefSharp.Wpf;
using RenmeTra.Bizlogic.@global;
using RenmeTra.Bizlogic.Helper;
using RenmeTra.WebShow.Ctl.EntityPro;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;
using System.Windows;
using System.Windows.Input;
using RenmeTra.Bizlogic.Core.Entities;
using System.Windows.Threading;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using RenmeTra.Bizlogic.Core.Entities.ProxyEntity;
using RenmeTra.Bizlogic.Common;

namespace RenmeTra.WebShow.Ctl.ViewModels
{
    public class CtrBrowserViewModel : BindableBase, IDialogAware
    {
        /// <summary>
        /// webBrowser1
        /// </summary>
        private object webBrowser;
        /// <summary>
        /// webBrowser1
        /// </summary>
        public object WebBrowser
        {
            get { return webBrowser; }
            set { SetProperty(ref webBrowser, value); }
        }
        private readonly IDialogService _dialogService;
        public ICommand CloseCommand { get; }
        private readonly TBContext TBContext;
        /// <summary>
        /// webBroswerUrl
        /// </summary>
        private string BrowserUrl;
        private string WebType;
        private bool AddJsEvent;
        public string PageTitle
        {
            get { return _pageTitle; }
            set { SetProperty(ref _pageTitle, value); }
        }

        public string PageWidth
        {
            get { return _pageWidth; }
            set { SetProperty(ref _pageWidth, value); }
        }

        public string PageHeight
        {
            get { return _pageHeight; }
            set { SetProperty(ref _pageHeight, value); }
        }

        private string _pageTitle;
        /// <summary>
        /// Fallback size, kept when the PageWidth or PageHeight parameter is empty.
        /// </summary>
        private string _pageWidth = "1350";
        private string _pageHeight = "750";

        public CtrBrowserViewModel(TBContext context, IDialogService dialogService)
        {
            _dialogService = dialogService;
            CloseCommand = new DelegateCommand(CloseThisWindow);
            TBContext = context;
        }
        /// <summary>
        /// ChromiumWebBrowser
        /// </summary>
        private ChromiumWebBrowser _cefwebBrowser;
        /// <summary>
        /// One instance per dialog, shared by whichever browser is created; LoadJsEvent wires its
        /// events to this view model.
        /// </summary>
        private JsEvents _jsEvent = new JsEvents();
        private void OnFrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
        }

        private WebView2 _webShowwebBrowser;
        /// <summary>
        /// Declared async void, so failures cannot reach the caller; they are caught and only
        /// written to the console. The order matters: CoreWebView2 exists only after
        /// EnsureCoreWebView2Async completes, and the host object is added before Source is set so
        /// it is available to the first page load.
        /// </summary>
        public async void InitWebViewer()
        {
            try
            {
                _webShowwebBrowser = new WebView2();
                WebBrowser = _webShowwebBrowser;
                // Null arguments select the default runtime, user-data folder and options.
                var env = await CoreWebView2Environment.CreateAsync(null, null, null);
                await _webShowwebBrowser.EnsureCoreWebView2Async(env);

                _webShowwebBrowser.NavigationCompleted += OnNavigationCompleted;
                // Disk cache and cookies are cleared on every open, so the page starts without
                // cookies from an earlier session.
                await _webShowwebBrowser.CoreWebView2.Profile.ClearBrowsingDataAsync(
                    CoreWebView2BrowsingDataKinds.DiskCache | CoreWebView2BrowsingDataKinds.Cookies
                );
                LoadJsEvent();
                _webShowwebBrowser.CoreWebView2.AddHostObjectToScript("jsObj", _jsEvent);
                // Backslashes become forward slashes and spaces become %20; for example, C:\Web
                // Pages\index.html becomes C:/Web%20Pages/index.html.
                _webShowwebBrowser.Source = new Uri(BrowserUrl.Replace("\\", "/").Replace(" ", "%20"));

                if (_webShowwebBrowser != null)
                {
                    _webShowwebBrowser.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                    _webShowwebBrowser.Name = $"browser1";
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"WebView2 初始化失败: {ex.Message}");
            }
        }
        /// <summary>
        /// Runs after each navigation and does nothing when it failed. ExecuteScriptAsync returns
        /// the script's result as JSON, so the flag check compares against the text true. The page
        /// gets a global jsObj alias for the host object. The webview2Initialized event is
        /// dispatched last, so page code listening for it can then start calling jsObj.
        /// </summary>
        private async void OnNavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            if (e.IsSuccess)
            {
                // 检查对象是否已逻辑绑定
                string isInitialized = await _webShowwebBrowser.ExecuteScriptAsync(
                    "window.webView2Initialized === true"
                );

                // 创建本地对象代理（关键步骤）
                var createProxyScript = @"const jsObj = window.chrome.webview.hostObjects.jsObj;";
                await _webShowwebBrowser.CoreWebView2.ExecuteScriptAsync(createProxyScript);

                // 首次绑定需主动触发事件
                if (isInitialized != "true")
                {
                    await _webShowwebBrowser.CoreWebView2.ExecuteScriptAsync(
                        "window.webView2Initialized = true;"
                    );
                    await _webShowwebBrowser.CoreWebView2.ExecuteScriptAsync(createProxyScript);
                }

                // 通知页面可用
                await _webShowwebBrowser.ExecuteScriptAsync(
                    "window.dispatchEvent(new Event('webview2Initialized'))"
                );
            }
        }

        /// <summary>
        /// Builds the CefSharp browser with the same URL normalization as InitWebViewer, the
        /// desktop download handler, and a handler that empties the context menu.
        /// </summary>
        public void InitChromViewer()
        {
            _cefwebBrowser = new ChromiumWebBrowser
            {
                Address = BrowserUrl.Replace("\\", "/").Replace(" ", "%20"),
                DownloadHandler = new CustomDownloadHandler()
            };
            LoadJsEvent();
            _cefwebBrowser.MenuHandler = new MenuHandler();
            _cefwebBrowser.FrameLoadEnd += OnFrameLoadEnd;
            _cefwebBrowser.Name = $"browser{"1"}";

            // CamelCaseJavascriptNames is off, so script calls the methods with their C# casing,
            // such as jsObj.OpenForm and jsObj.getConfig.
            var options = new BindingOptions { CamelCaseJavascriptNames = false };
            _cefwebBrowser.RegisterJsObject("jsObj", _jsEvent, options);
            WebBrowser = _cefwebBrowser;
        }
        /// <summary>
        /// Also hands TBContext to the bridge for GetCAInfo. Each call adds another subscription,
        /// so calling it twice on the same instance would raise every relayed event twice; each
        /// OnDialogOpened call runs exactly one initializer, and each initializer calls this once.
        /// </summary>
        private void LoadJsEvent()
        {
            _jsEvent.TBContext = TBContext;
            _jsEvent.DoOpenForm += DoOpenForm;
            _jsEvent.DoAddTab += DoAddTab;
            _jsEvent.DoCloseForm += DoClose;
            _jsEvent.DoGetSCK += DoGetSCK;
            _jsEvent.DoDownLoadSCK += DoDownLoadSCK;
            _jsEvent.DoWeiHuSCK += DoWeiHuSCK;
            _jsEvent.DoGetConfig += DoGetConfig;
            _jsEvent.DoCopyText += DoCopyText;
        }

        public event EventHandler doOpenForm;
        private void DoOpenForm(object sender, EventArgs e)
        {
            if (doOpenForm != null)
            {
                doOpenForm(sender, e);
            }
        }
        public event EventHandler doAddTab;
        private void DoAddTab(object sender, EventArgs e)
        {
            if (doAddTab != null)
            {
                doAddTab(sender, e);
            }
        }

        public event EventHandler doGetSCK;
        /// <summary>
        /// The payload arrives as sender and is forwarded as a string with null EventArgs, so a
        /// null sender would throw on ToString. The download, maintenance and copy relays below
        /// follow the same pattern.
        /// </summary>
        private void DoGetSCK(object sender, EventArgs e)
        {
            string strSCKJson = sender.ToString();
            if (doGetSCK != null)
            {
                doGetSCK(strSCKJson, null);
            }
        }

        public event EventHandler doDownLoadSCK;
        private void DoDownLoadSCK(object sender, EventArgs e)
        {
            string ActUrl = sender.ToString();
            if (doDownLoadSCK != null)
            {
                doDownLoadSCK(ActUrl, null);
            }
        }

        public event EventHandler doWeiHuSCK;
        private void DoWeiHuSCK(object sender, EventArgs e)
        {
            string ActUrl = sender.ToString();
            if (doWeiHuSCK != null)
            {
                doWeiHuSCK(ActUrl, null);
            }
        }

        public event EventHandler doCopyText;
        private void DoCopyText(object sender, EventArgs e)
        {
            if (doCopyText != null)
            {
                doCopyText(sender.ToString(), null);
            }
        }
        public event Del.DelGetConfig doGetConfig;
        /// <summary>
        /// Returns the outer subscriber's configuration string, or null when none is attached;
        /// JsEvents.getConfig passes this back to the page.
        /// </summary>
        private string DoGetConfig()
        {
            if (doGetConfig != null)
            {
                return doGetConfig();
            }
            return null;
        }
        public event EventHandler doGetDW;
        private void DoGetDW(object sender, EventArgs e)
        {
            if (doGetDW != null)
            {
                doGetDW(sender, null);
            }
        }
        /// <summary>
        /// Page calls can arrive off the UI thread, so closing is marshalled to the application
        /// dispatcher before RequestClose is raised.
        /// </summary>
        private void DoClose(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                RaiseRequestClose(new DialogResult(ButtonResult.Yes));
            });
        }

        private void CloseThisWindow()
        {
            RaiseRequestClose(new DialogResult(ButtonResult.Yes));
        }

        #region SetValue·ÖÏí
        private string _title = "";
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public event Action<IDialogResult> RequestClose;

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {

        }

        /// <summary>
        /// Reads the parameters before creating the browser, because both initializers use
        /// BrowserUrl; empty title or size values keep the current ones.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            BrowserUrl = parameters.GetValue<string>("BrowserUrl");
            WebType = parameters.GetValue<string>("WebType");
            string titleicon = parameters.GetValue<string>("PageTitle");
            string titlewidth = parameters.GetValue<string>("PageWidth");
            string titleheight = parameters.GetValue<string>("PageHeight");
            if (!string.IsNullOrEmpty(titleicon))
            {
                Title = titleicon;
            }
            if (!string.IsNullOrEmpty(titlewidth))
            {
                PageWidth = titlewidth;
            }
            if (!string.IsNullOrEmpty(titleheight))
            {
                PageHeight = titleheight;
            }
            // WebView2 is chosen only when the configuration flag is set and the OS check reports
            // Windows 11 or later; otherwise CefSharp is used.
            if (BasicDB.Instance.IsUseWebViewTwo && CheckWinVersionHelper.IsWindows11OrGreater())
            {
                InitWebViewer();
            }
            else
            {
                InitChromViewer();
            }
        }
        #endregion

        public virtual void RaiseRequestClose(IDialogResult dialogResult)
        {
            RequestClose?.Invoke(dialogResult);
        }
    }
}
