// Stand-in for CefSharp's browser interfaces (IWebBrowser, IBrowser, IFrame, JavascriptResponse,
// FrameLoadEndEventArgs, the ExecuteScriptAsync extension). Without the Chromium engine no page runs:
// scripts are not run (an evaluation's response says so) and frames have no source.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CefSharp
{
    public interface IWebBrowser : IDisposable
    {
        string Address { get; }
        bool IsBrowserInitialized { get; }
        void Load(string url);
        IBrowser GetBrowser();
    }

    public interface IBrowser
    {
        IFrame MainFrame { get; }
        void Reload(bool ignoreCache = false);
        void ShowDevTools();
        List<long> GetFrameIdentifiers();
        IFrame GetFrame(long identifier);
    }

    public interface IFrame
    {
        long Identifier { get; }
        string Url { get; }
        Task<JavascriptResponse> EvaluateScriptAsync(string script, string scriptUrl = "about:blank", int startLine = 1, TimeSpan? timeout = null);
        Task<string> GetSourceAsync();
    }

    public class JavascriptResponse
    {
        public string Message { get; set; }
        public bool Success { get; set; }
        public object Result { get; set; }
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(IBrowser browser, IFrame frame, int httpStatusCode)
        {
            Browser = browser;
            Frame = frame;
            Url = frame?.Url;
            HttpStatusCode = httpStatusCode;
        }

        public IBrowser Browser { get; }
        public IFrame Frame { get; }
        public string Url { get; }
        public int HttpStatusCode { get; }
    }

    public static class WebBrowserExtensions
    {
        /// <summary>Would call the page function <paramref name="methodName"/>; there is no engine, so the call is dropped.</summary>
        public static void ExecuteScriptAsync(this IWebBrowser browser, string methodName, params object[] args)
        {
        }
    }

    /// <summary>The one browser behind a stand-in control: a single main frame and no engine.</summary>
    internal sealed class StandInBrowser : IBrowser
    {
        private readonly IWebBrowser _owner;

        public StandInBrowser(IWebBrowser owner)
        {
            _owner = owner;
            MainFrame = new StandInFrame(owner);
        }

        public IFrame MainFrame { get; }

        public void Reload(bool ignoreCache = false) => _owner.Load(_owner.Address);

        public void ShowDevTools() { }

        public List<long> GetFrameIdentifiers() => new List<long> { MainFrame.Identifier };

        public IFrame GetFrame(long identifier) => identifier == MainFrame.Identifier ? MainFrame : null;
    }

    internal sealed class StandInFrame : IFrame
    {
        private readonly IWebBrowser _owner;

        public StandInFrame(IWebBrowser owner) { _owner = owner; }

        public long Identifier => 1;

        public string Url => _owner.Address;

        public Task<JavascriptResponse> EvaluateScriptAsync(string script, string scriptUrl = "about:blank", int startLine = 1, TimeSpan? timeout = null)
        {
            return Task.FromResult(new JavascriptResponse { Success = false, Message = "No browser engine: the script was not run." });
        }

        public Task<string> GetSourceAsync() => Task.FromResult("");
    }
}
