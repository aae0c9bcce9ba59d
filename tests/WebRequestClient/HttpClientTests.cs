using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Alvorio.WebRequestClient;
using Newtonsoft.Json;
using Xunit;

namespace Tests.WebRequestClient
{
    public class Echo
    {
        public string Method { get; set; }
        public string Name { get; set; }
        public string City { get; set; }
        public string ContentType { get; set; }
        public string Body { get; set; }
    }

    public class Order
    {
        public string Name { get; set; }
        public int Count { get; set; }
    }

    /// <summary>
    /// Marks the type for runtime binary serialization, which the Raw/Binary round-trip test sends.
    /// </summary>
    [Serializable]
    public class Parcel
    {
        public string Label { get; set; }
        public int[] Sizes { get; set; }
    }

    /// <summary>A listener on 127.0.0.1 and a free port that answers until disposed (at most 30 s).</summary>
    internal sealed class EchoServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        public string Url { get; }

        public EchoServer()
        {
            int port = FreePort.Next();
            Url = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            // Serving runs on a pool thread so the constructor returns as soon as the listener is
            // started.
            Task.Run(Serve);
            // Stops the listener even if a test never disposes the server, so Dispose can run
            // twice and must tolerate a second Close.
            Task.Delay(30000).ContinueWith(_ => Dispose());
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                // GetContext throws once the listener is closed, and returning here is what ends
                // the serving thread.
                try { ctx = _listener.GetContext(); } catch { return; }
                var req = ctx.Request;
                string body;
                using (var reader = new StreamReader(req.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                string reply;
                var path = req.Url.AbsolutePath;
                if (path == "/raw")
                {
                    // The request body goes back unchanged so a binary-serialized object can be
                    // deserialized on the client.
                    reply = body;
                }
                else if (path == "/fail")
                {
                    // Status 500 with a JSON body lets a test check that the error body is
                    // returned to the caller.
                    ctx.Response.StatusCode = 500;
                    reply = "{\"error\":\"bad order\"}";
                }
                else
                {
                    reply = JsonConvert.SerializeObject(new Echo
                    {
                        Method = req.HttpMethod,
                        Name = req.QueryString["name"],
                        City = req.QueryString["city"],
                        ContentType = req.ContentType,
                        Body = body
                    });
                }
                var bytes = Encoding.UTF8.GetBytes(reply);
                // HttpListener needs the length set before the first write to the output stream.
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                // The client waits until Close sends the response.
                ctx.Response.Close();
            }
        }

        public void Dispose()
        {
            try { _listener.Close(); } catch { }
        }
    }

    public class HttpClientTests
    {
        [Fact]
        public void GetSendsQueryAndPostSendsJson_RepliesDeserialized()
        {
            using (var server = new EchoServer())
            {
                var client = new HttpClient(ReqParamType.Json, SerializeType.Json);

                var got = client.Request<Echo>(ReqMethodType.Get, server.Url + "echo",
                    new Dictionary<string, string> { { "name", "张 三&李" }, { "city", "济南" } });
                Assert.Equal("GET", got.Method);
                Assert.Equal("张 三&李", got.Name);
                Assert.Equal("济南", got.City);

                var posted = client.Request<Echo, Order>(ReqMethodType.Post, server.Url + "echo", new Order { Name = "钢筋", Count = 3 });
                Assert.Equal("POST", posted.Method);
                Assert.Equal("application/json", posted.ContentType);
                var order = JsonConvert.DeserializeObject<Order>(posted.Body);
                Assert.Equal("钢筋", order.Name);
                Assert.Equal(3, order.Count);
            }
        }

        [Fact]
        public void RawBinaryPost_RoundTripsTheObject()
        {
            using (var server = new EchoServer())
            {
                var client = new HttpClient(ReqParamType.Raw, SerializeType.Binary);
                // 70000 does not fit in 16 bits, so the round trip proves whole ints survive, not
                // just bytes.
                var back = client.Request<Parcel, Parcel>(ReqMethodType.Post, server.Url + "raw", new Parcel { Label = "箱", Sizes = new[] { 1, 255, 70000 } });
                Assert.Equal("箱", back.Label);
                Assert.Equal(new[] { 1, 255, 70000 }, back.Sizes);
            }
        }

        [Fact]
        public void EmptyUrlThrows_ErrorReplyIsReturned_RefusedPostThrows()
        {
            var client = new HttpClient(ReqParamType.Json, SerializeType.Json);
            Assert.Throws<ArgumentNullException>(() => client.Request(ReqMethodType.Get, "", "a=1"));

            string closedUrl;
            using (var server = new EchoServer())
            {
                Assert.Equal("{\"error\":\"bad order\"}", client.Request(ReqMethodType.Post, server.Url + "fail", "{}"));
                // The URL is kept after disposal so the calls below reach a port that no longer
                // accepts connections.
                closedUrl = server.Url;
            }
            // A refused connection is expected to throw from Post but to make Get return null.
            Assert.Throws<WebException>(() => client.Post(closedUrl + "echo", "{}"));
            Assert.Null(client.Get(closedUrl + "echo", "a=1"));
        }
    }
}
