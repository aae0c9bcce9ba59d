/*
 * Declares the callback type that JsEvents and CtrBrowserViewModel use to fetch configuration
 * text.
 */
namespace RenmeTra.WebShow.Ctl.EntityPro
{
    public class Del
    {
        public delegate string DelGetConfig();
    }
}
