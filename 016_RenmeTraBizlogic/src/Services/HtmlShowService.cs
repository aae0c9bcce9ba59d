/*
 * Implements IHtmlShowService with an InitHtml that takes a WPF WebBrowser and does nothing with
 * it.
 */
using RenmeTra.Bizlogic.Core.Contracts;
using System.Windows.Controls;
using System.Windows;


namespace RenmeTra.Bizlogic.Services
{
    public class HtmlShowService : IHtmlShowService
    {
        public void InitHtml(WebBrowser webBrowser)
        {

        }
    }
}
