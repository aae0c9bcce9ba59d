/*
 * Wraps a single WPF WebBrowser supplied through SetInstance; InvokeScript and Document forward to
 * it. SetInstance must be called first, or both throw a NullReferenceException.
 */
using RenmeTra.Bizlogic.Core.Contracts;
using System.Windows.Controls;

namespace RenmeTra.Bizlogic.Services
{
    public class WebBrowserService : IWebBrowserService
    {
        private WebBrowser _webBrowser = null;
        public void SetInstance(WebBrowser webBrowser)
        {
            _webBrowser = webBrowser;
        }

        public void InvokeScript(string scriptName, params object[] args)
        {
            _webBrowser.InvokeScript(scriptName, args);
        }

        public object Document
        {
            get {
                return _webBrowser.Document;
            }
        }


    }
}
