/*
 * Serves the viewer's web side through Nancy: embedded "generic" resources, files from four
 * working folders under the application root, and a POST endpoint that hands a request's text to
 * EpSignatureApi.doAction. The constructor registers the routes, then builds the one
 * EpSignatureApi the action route uses, giving it a CSToolOutImpl and the key and secret from
 * BasicDB. CSToolOutImpl supplies the file hooks for that API: it reads PDFs whose src starts with
 * FileShowContext.PDFBaseUrl plus one of the same four folders, writes PDFs back to the local path
 * NancyHelper.SwitchPath maps src to, and keeps the latest seal info in TBContext.
 */
using System;
using System.Linq;
using System.Net;
using System.IO;
using Nancy;
using EpSignature.epsignature.api;
using EpSignature.epsignature.bean;
using EpSignature.Resources;
using RenmeTra.Bizlogic.@global;
using RenmeTra.FileShow.Core.Helper;
using Log4NetHelper = RenmeTra.Bizlogic.@global.Log4NetHelper;
using Nancy.Conventions;

namespace RenmeTra.FileShow.Core.Services
{
    public class Index : Nancy.NancyModule
    {

     
        /// <summary>
        /// Assigned in the constructor after the routes are registered; the lambdas only read it
        /// when a request arrives, so it is set by then.
        /// </summary>
        private EpSignatureApi api;
        public Index()
        {
            //加载数据的始化
            Get<Response>("generic/{path*}", parameters =>
            {
                string visualPath = parameters.path;
                // Maps a URL path to an embedded resource name, e.g. "css/a.css" becomes
                // "EpSignature.Resources.generic.css.a.css"; the MIME type comes from that name's
                // extension.
                var resourceFile = "EpSignature.Resources.generic." + visualPath.Replace('/', '.');
                return this.Response.FromStream(EpSignatureApi.getResource(resourceFile), Nancy.MimeTypes.GetMimeType(resourceFile));
            });
            #region 静态加载数据
            Get<Response>("/{filename*}", parameters =>
            {
                // Request.Path keeps its leading slash, which Substring(1) drops so the path
                // combines under ROOT_PATH.
                string visualPath = Uri.UnescapeDataString(this.Request.Path);
                // Only the folders the viewer's files sit in (those CSToolOutImpl reads); the rest of the application folder is not served.
                string fullPath = Path.GetFullPath(Path.Combine(Environments.ROOT_PATH, visualPath.Substring(1)));
                // GetFullPath resolves "..", and the trailing separator stops a prefix match on a
                // sibling name: "/WorkSpace/a.pdf" passes, while "/WorkSpaceX/a.pdf" and "/../x"
                // give 404. The comparison ignores case.
                if (!new[] { "WorkSpace", "FileTemp", "Temp", "SignTemp" }.Any(d => fullPath.StartsWith(Path.GetFullPath(Path.Combine(Environments.ROOT_PATH, d)) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase)))
                    return Nancy.HttpStatusCode.NotFound;
                return this.Response.AsFile(visualPath.Substring(1));
            });
            #endregion


            CSToolOutImpl outImpl = new CSToolOutImpl(BasicDB.Instance.AppKey,
                BasicDB.Instance.AppSecret);
            api = new EpSignatureApi(BasicDB.Instance.MP_ServerURL, BasicDB.Instance.AppKey, outImpl);
            // Sets the platform key and secret on the API type itself.
            EpSignatureApi.setPlatFormConfig(BasicDB.Instance.AppKey, BasicDB.Instance.AppSecret);
            // The flag is only ever switched on here.
            if (BasicDB.Instance.IsPreSignValid)
                EpSignature.epsignature.api.EpSignatureApi.setIsPreSignValid(true);




            //业务处理
            Post("/common/doAction", parameters =>
            {
                try
                {
                    // Group 1 captures the boundary text after "boundary=".
                    var re = new System.Text.RegularExpressions.Regex(@"^multipart/form-data;\s*boundary=(.*)$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    Stream ms = null;
                    if (re.IsMatch(Request.Headers.ContentType))
                    {
                        var bd = re.Match(Request.Headers.ContentType).Groups[1].Value;
                        HttpMultipart mp = new HttpMultipart(this.Request.Body, bd);
                        // First throws if no part is named "params"; the catch turns that into a
                        // 500.
                        ms = mp.GetBoundaries().First(b => b.Name.Equals("params")).Value;
                    }
                    else ms = Request.Body;
                    StreamReader sr = new StreamReader(ms);
                    String inputing = sr.ReadToEnd();

                    Console.WriteLine("doAction:收到：{0}", inputing);
                    return api.doAction(inputing);
                }
                catch (Exception e)
                {
                    // Any failure, including reading or parsing the body, yields a bare 500 with
                    // the message written to the console.
                    Console.WriteLine("Error!!!!!! {0}", e.Message);
                    return Nancy.HttpStatusCode.InternalServerError;
                }



            });
        }
    }

    public class CSToolOutImpl : DefaultOutImpl
    {

        public CSToolOutImpl(string AppKey, string AppSecret) : base(AppKey, AppSecret)
        {


        }
      
        public override byte[] getPDF(Pdf pdf)
        {
            string src = pdf.src;
            // A src outside these four folders yields null.
            if (src.StartsWith(FileShowContext.PDFBaseUrl + "/WorkSpace") || src.StartsWith(FileShowContext.PDFBaseUrl + "/FileTemp")
                || src.StartsWith(FileShowContext.PDFBaseUrl + "/Temp") || src.StartsWith(FileShowContext.PDFBaseUrl + "/SignTemp"))
            {
                FileStream fs = new FileStream(Helper.NancyHelper.SwitchPath(src, false), FileMode.Open, FileAccess.Read);
                try
                {
                    byte[] file = new byte[fs.Length];
                    // The whole file is read in one call into a buffer sized from fs.Length.
                    fs.Read(file, 0, (int)fs.Length);
                    return file;
                }
                catch (Exception e)
                {
                    return null;
                }
                finally
                {
                    if (fs != null)
                        fs.Close();
                }
            }
            return null;
        }

        /// <summary>
        /// Same folder rule as getPDF, but returns the mapped local path instead of the bytes.
        /// </summary>
        public override string getPDFPath(Pdf pdf)
        {
            string src = pdf.src;
            if (src.StartsWith(FileShowContext.PDFBaseUrl + "/WorkSpace") || src.StartsWith(FileShowContext.PDFBaseUrl + "/FileTemp")
                || src.StartsWith(FileShowContext.PDFBaseUrl + "/Temp") || src.StartsWith(FileShowContext.PDFBaseUrl + "/SignTemp"))
            {
                return Helper.NancyHelper.SwitchPath(src, false);

            }
            return null;
        }

        public override void dealPDF(Pdf pdf, byte[] file)
        {
            // FileMode.Create replaces any existing file at the mapped path.
            FileStream outStream = new FileStream(Helper.NancyHelper.SwitchPath(pdf.src, false), FileMode.Create);
            outStream.Write(file, 0, file.Length);
            outStream.Close();
        }
        public override void dealPDFOs(Pdf pdf, FileStream stream)
        {
            // Rewinds so the copy starts at byte 0 whatever position the caller left.
            stream.Seek(0, SeekOrigin.Begin);
            FileStream outStream = new FileStream(Helper.NancyHelper.SwitchPath(pdf.src, false), FileMode.Create);
            using (Stream destination = outStream)
            {
                byte[] buffer = new byte[1024];
                int len;
                // Copies in 1024-byte chunks until Read returns 0.
                while ((len = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    destination.Write(buffer, 0, len);
                }
            }
            outStream.Close();
            // The caller's stream is closed here too.
            stream.Close();
        }
        public override void dealSealInfo(Pdf pdf, string sealInfo)
        {
            // Kept in a shared singleton, so each call overwrites the previous value.
            RenmeTra.Bizlogic.@global.TBContext.Instance.SignatureInfo = sealInfo;
        }
    }

}
