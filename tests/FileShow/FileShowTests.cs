using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using EpSignature.epsignature.bean.req;
using Newtonsoft.Json.Linq;
using RenmeTra.Bizlogic.@global;
using RenmeTra.FileShow.Core.Helper;
using Xunit;

namespace Tests.FileShow
{
    /// <summary>
    /// 010's local HTTP service as the program starts it (NancyHelper.StartService) on the first free 127.0.0.1 port
    /// of 30100-31000. Stops after the test class, at the latest after 60 s.
    /// </summary>
    public sealed class FileShowHost : IDisposable
    {
        static readonly FieldInfo BasicInstance = typeof(BasicDB).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static);
        readonly object oldBasic = BasicInstance.GetValue(null);

        public string BaseUrl { get; }

        public FileShowHost()
        {
            // The basic settings normally come from the Access config DB (not under Mono): an instance with the area set.
            var basic = (BasicDB)FormatterServices.GetUninitializedObject(typeof(BasicDB));
            typeof(BasicDB).GetProperty("SoftWareArea").SetValue(basic, "Area");
            BasicInstance.SetValue(null, basic);
            BaseUrl = FileShowContext.PDFBaseUrl;
            NancyHelper.StartService();
            Task.Delay(60000).ContinueWith(_ => NancyHelper.StopService());
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (var c = new TcpClient("127.0.0.1", FileShowContext.PDFBasePort)) break;
                }
                catch (SocketException) { Thread.Sleep(100); }
            }
        }

        public void Dispose()
        {
            NancyHelper.StopService();
            BasicInstance.SetValue(null, oldBasic);
        }
    }

    /// <summary>Runs alone: the host reads the process-wide BasicDB.Instance.</summary>
    [CollectionDefinition("FileShow", DisableParallelization = true)]
    public class FileShowCollection : ICollectionFixture<FileShowHost> { }

    internal static class Http
    {
        public static HttpWebResponse Send(string method, string url, string body = null)
        {
            var req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = method;
            req.Timeout = 10000;
            if (body != null)
            {
                byte[] data = Encoding.UTF8.GetBytes(body);
                req.ContentType = "application/json";
                using (Stream s = req.GetRequestStream()) s.Write(data, 0, data.Length);
            }
            try { return (HttpWebResponse)req.GetResponse(); }
            catch (WebException e) when (e.Response != null) { return (HttpWebResponse)e.Response; }
        }

        public static string Text(this HttpWebResponse response)
        {
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                return reader.ReadToEnd();
        }
    }

    [Collection("FileShow")]
    public class FileShowHostTests
    {
        private readonly FileShowHost host;

        public FileShowHostTests(FileShowHost host)
        {
            this.host = host;
        }

        [Fact]
        public void ServesFilesOfTheAppFolderAndTheViewerPage_MissingFileIsNotFound()
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WorkSpace");
            Directory.CreateDirectory(dir);
            string name = Guid.NewGuid().ToString("N") + ".txt";
            File.WriteAllText(Path.Combine(dir, name), "投标文件");
            try
            {
                HttpWebResponse file = Http.Send("GET", host.BaseUrl + "/WorkSpace/" + name);
                Assert.Equal(HttpStatusCode.OK, file.StatusCode);
                Assert.Equal("投标文件", file.Text());
            }
            finally
            {
                File.Delete(Path.Combine(dir, name));
            }
            HttpWebResponse missing = Http.Send("GET", host.BaseUrl + "/WorkSpace/" + Guid.NewGuid().ToString("N") + ".pdf");
            Assert.Equal(HttpStatusCode.NotFound, missing.StatusCode);
            missing.Close();

            // A file of the application folder outside the viewer's folders is not served.
            string setting = Guid.NewGuid().ToString("N") + ".config";
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, setting), "<appSettings/>");
            try
            {
                HttpWebResponse hidden = Http.Send("GET", host.BaseUrl + "/" + setting);
                Assert.Equal(HttpStatusCode.NotFound, hidden.StatusCode);
                hidden.Close();
            }
            finally
            {
                File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, setting));
            }

            HttpWebResponse viewer = Http.Send("GET", host.BaseUrl + "/generic/web/viewer.html");
            Assert.Equal(HttpStatusCode.OK, viewer.StatusCode);
            Assert.StartsWith("text/html", viewer.ContentType);
            Assert.Contains("<html", viewer.Text());
        }

        [Fact]
        public void CaBridgeAnswersLocalRequestAsJson()
        {
            // A long Chinese value: the body's 1024th byte falls inside a character.
            string pn = new string('印', 400);
            string set = "{\"body\":{\"qrinfo\":{\"qrcodetype\":\"SetOFDSignMode\",\"ext\":{\"signmode\":\"2\",\"pn\":\"" + pn + "\",\"certid\":\"c9\",\"appkey\":\"k\",\"appsecret\":\"s\"}}}}";
            HttpWebResponse setResponse = Http.Send("POST", host.BaseUrl + "/", set);
            // Only the viewer page, served here, may read the answers from a browser.
            Assert.Equal(host.BaseUrl, setResponse.Headers["Access-Control-Allow-Origin"]);
            Assert.Equal("1", (string)JObject.Parse(setResponse.Text())["body"]["qrinfo"]["ext"]["res"]);

            string get = "{\"body\":{\"qrinfo\":{\"qrcodetype\":\"GetOFDSignMode\",\"ext\":{}}}}";
            JObject answer = JObject.Parse(Http.Send("POST", host.BaseUrl + "/", get).Text());
            Assert.Equal("2&" + pn + "&c9&k&s", (string)answer["body"]["qrinfo"]["ext"]["res"]);

            // With an H5 page configured, that page is the viewer: its address is offered and its origin may read.
            BasicDB.Instance.ViewHtmlURL = "http://127.0.0.1:8090/h5/viewer.html";
            try
            {
                Assert.Equal(BasicDB.Instance.ViewHtmlURL, new PDFShowHelper().GetH5Address());
                Assert.Equal("http://127.0.0.1:8090", Http.Send("POST", host.BaseUrl + "/", get).Headers["Access-Control-Allow-Origin"]);
            }
            finally
            {
                BasicDB.Instance.ViewHtmlURL = null;
            }
        }
    }

    public class PDFShowHelperTests
    {
        [Fact]
        public void OverlappingLargeSealMovesByHalfItsHeight()
        {
            var official = new MultiPageWithUnfxiedPosSignReq.Position { page = 1, x = 300, y = 300, imgheight = 160 };
            var legal = new MultiPageWithUnfxiedPosSignReq.Position { page = 1, x = 340, y = 340, imgheight = 60 };
            var otherPage = new MultiPageWithUnfxiedPosSignReq.Position { page = 2, x = 300, y = 300, imgheight = 160 };
            var farOfficial = new MultiPageWithUnfxiedPosSignReq.Position { page = 3, x = 100, y = 100, imgheight = 160 };
            var farLegal = new MultiPageWithUnfxiedPosSignReq.Position { page = 3, x = 300, y = 300, imgheight = 60 };

            var result = new PDFShowHelper().ResetSignPosition(new List<MultiPageWithUnfxiedPosSignReq.Position> { official, legal, otherPage, farOfficial, farLegal });

            Assert.Equal(5, result.Count);
            Assert.Equal(new[] { 220f, 220f }, new[] { official.x, official.y });
            Assert.Equal(new[] { 340f, 340f }, new[] { legal.x, legal.y });
            Assert.Equal(new[] { 300f, 300f }, new[] { otherPage.x, otherPage.y });
            Assert.Equal(new[] { 100f, 100f }, new[] { farOfficial.x, farOfficial.y });
        }
    }
}
