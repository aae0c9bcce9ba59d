// Stand-in for CefSharp.WinForms' ChromiumWebBrowser: a plain WinForms control that shows the address it was
// asked to load (no Chromium engine).
using System.Windows.Forms;

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control
    {
        public ChromiumWebBrowser(string address)
        {
            Address = address;
        }

        public string Address
        {
            get => Text;
            set => Text = value;
        }

        public void Load(string url)
        {
            Address = url;
        }
    }
}
