// Stand-in for CefSharp.Wpf's ChromiumWebBrowser: a plain WPF control that shows the address it was asked
// to load. It keeps the handlers and the objects registered for page script; with no Chromium engine it never
// becomes initialized and raises no load events.
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : ContentControl, IWebBrowser
    {
        private readonly Dictionary<string, object> _jsObjects = new Dictionary<string, object>();
        private readonly IBrowser _browser;
        private string _address;

        public ChromiumWebBrowser()
        {
            _browser = new StandInBrowser(this);
        }

        public string Address
        {
            get => _address;
            set
            {
                _address = value;
                Content = new TextBlock { Text = value, TextWrapping = System.Windows.TextWrapping.Wrap };
            }
        }

        public bool IsBrowserInitialized => false;

        public bool IsDisposed { get; private set; }

        public IDownloadHandler DownloadHandler { get; set; }
        public ILifeSpanHandler LifeSpanHandler { get; set; }
        public IKeyboardHandler KeyboardHandler { get; set; }
        public IContextMenuHandler MenuHandler { get; set; }

        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        public void Load(string url)
        {
            Address = url;
        }

        public IBrowser GetBrowser() => _browser;

        /// <summary>Exposes <paramref name="objectToBind"/> to page script as window.<paramref name="name"/>.</summary>
        public void RegisterJsObject(string name, object objectToBind, BindingOptions options = null)
        {
            if (_jsObjects.ContainsKey(name))
                throw new ArgumentException($"An object named {name} is already registered.", nameof(name));
            _jsObjects.Add(name, objectToBind);
        }

        public void Dispose()
        {
            IsDisposed = true;
            _jsObjects.Clear();
        }
    }
}
