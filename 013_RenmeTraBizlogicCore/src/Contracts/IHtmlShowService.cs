/*
 * Declares InitHtml, which receives a WPF WebBrowser control for implementations to set up.
 */
namespace RenmeTra.Bizlogic.Core.Contracts
{
    /// <summary>
    /// WebBrowser相关的就是调用这个.
    /// </summary>
    public interface IHtmlShowService
    {
        void InitHtml(System.Windows.Controls.WebBrowser webBrowser);
    }
}
