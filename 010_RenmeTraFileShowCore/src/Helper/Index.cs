/*
 * Serves embedded "generic" resources, serves files from four folders under the application root,
 * and passes posted action payloads to an EpSignatureApi instance. The constructor registers the
 * routes first and then builds the api from BasicDB settings, with a CSToolOutImpl as its output
 * handler. Route lambdas run only when a request arrives, so every request already sees the
 * assigned api field.
 */
using EpSignature.epsignature.api;
using RenmeTra.Bizlogic.global;
using Nancy;
using Nancy.Extensions;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SteamSign = System.IO.Stream;

namespace RenmeTra.FileShow.Core.Helper
{
    public class Index : NancyModule
    {
        EpSignatureApi api;
        public Index()
        {
            Get("generic/{path*}", parameters =>
            {
                // Slashes in the captured path become dots to form the embedded resource name, so
                // "generic/js/app.js" maps to "EpSignature.Resources.generic.js.app.js".
                string path = "EpSignature.Resources.generic." +
                              ((dynamic) parameters).path.ToString().Replace('/', '.');
                return Response.FromStream(EpSignatureApi.getResource(path),
                                           MimeTypes.GetMimeType(path));
            });

            Get("/{filename*}", parameters =>
            {
                var uri = Uri.UnescapeDataString(Request.Path);
                // Only the folders the viewer's files sit in (those CSToolOutImpl reads); the rest of the application folder is not served.
                string fullPath = Path.GetFullPath(Path.Combine(Environments.ROOT_PATH, uri.Substring(1)));
                // GetFullPath resolves ".." segments before the prefix test, so "/WorkSpace/../x"
                // falls outside every folder and is rejected. The trailing separator keeps a
                // sibling such as "WorkSpaceX" from matching "WorkSpace". Case is ignored in the
                // comparison.
                if (!new[] { "WorkSpace", "FileTemp", "Temp", "SignTemp" }.Any(d => fullPath.StartsWith(Path.GetFullPath(Path.Combine(Environments.ROOT_PATH, d)) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase)))
                    return HttpStatusCode.NotFound;
                // The unescaped request path, minus its leading slash, is passed as a relative
                // path.
                return Response.AsFile(uri.Substring(1));
            });
            CSToolOutImpl outer = new CSToolOutImpl(BasicDB.Instance.AppKey, BasicDB.Instance.AppSecret);
            api = new EpSignatureApi(BasicDB.Instance.MP_ServerURL, BasicDB.Instance.AppKey, outer);
            EpSignatureApi.setPlatFormConfig(BasicDB.Instance.AppKey, BasicDB.Instance.AppSecret);
            if (BasicDB.Instance.IsPreSignValid)
            {
                EpSignatureApi.setIsPreSignValid(true);
            }
            Post("/common/doAction", parameters =>
            {
                try
                {
                    Regex regex = new Regex(@"^multipart/form-data;\s*boundary=(.*)$",
                RegexOptions.IgnoreCase);
                    SteamSign steam = null;
                    // Multipart bodies are searched for the part named "params", and any other
                    // body is read whole.
                    if (regex.IsMatch(Request.Headers.ContentType))
                    {
                        string boundary = regex.Match(Request.Headers.ContentType).Groups[1].Value;
                        HttpMultipart multipart = new HttpMultipart(Request.Body, boundary);
                        // Only the first part named "params" is used. If there is none, steam
                        // stays null, StreamReader throws, and the catch returns 500.
                        foreach (var item in multipart.GetBoundaries())
                        {
                            if (item.Name.Equals("params"))
                            {
                                steam = item.Value;
                                break;
                            }
                        }

                    }
                    else
                    {
                        steam = Request.Body;
                    }
                    string content = new StreamReader(steam).ReadToEnd();
                    Console.WriteLine("doAction:收到：{0}",content);
                    return api.doAction(content);
                }
                catch (Exception e)
                {
                    // Only the exception message is logged, and the client receives a bare 500
                    // status.
                    Console.WriteLine("Error!!!!!! {0}", e.Message);
                    return System.Net.HttpStatusCode.InternalServerError;
                }
            });
        }
    }
}
