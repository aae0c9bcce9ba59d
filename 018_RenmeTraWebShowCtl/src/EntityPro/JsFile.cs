/*
 * Declares the delegate types JsEvents uses for file filters, file uploads and CA checks.
 */
namespace RenmeTra.WebShow.Ctl.EntityPro
{
    public class JsFile
    {

        public delegate string GetFileFileter(string FileType);
        public delegate string DoUploadFile(object FileInfo, CefSharp.Wpf.ChromiumWebBrowser web);
        public delegate object DoCheckCaInfo();
    }
}
