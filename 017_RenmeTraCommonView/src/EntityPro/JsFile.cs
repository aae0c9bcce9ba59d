/*
 * Declares the delegate types behind the file-filter, upload and CA-check events in JsEvents.
 */
using CefSharp.Wpf;

namespace RenmeTra.CommonView.EntityPro
{
    public class JsFile
    {
        public delegate string GetFileFileter(string FileType);

        public delegate string DoUploadFile(object FileInfo, ChromiumWebBrowser web);

        public delegate object DoCheckCaInfo();
    }
}
