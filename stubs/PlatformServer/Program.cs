// Stand-in for the maker's platform server ("BQ" user centre, the "unity" API gateway, the mobile-certificate
// QR service and the platform/area info service). It cannot be had, so this small HttpListener program answers
// the calls the suite makes, on 127.0.0.1 only. Sign-in is plain: the posted user is checked against a user file
// it is given. Every VIP / authorisation / consume / purchase answer is "not paid / refused" unless a test's own
// call (POST admin/setpaid) marks the user paid.
//
// Start:  PlatformServer.exe <port> [--users <users.json>] [--sm2key <private key hex>] [--appsecret <secret>] [--lifetime <seconds>]
//         (under Mono: mono PlatformServer.exe ...). In-process (tests): new Server(port, options).Start() / Dispose().
//
// EXTENSION CONVENTION (other helpers add endpoints WITHOUT editing this file):
//   add a NEW file Handlers/<YourArea>.cs with
//       namespace PlatformServer { public static partial class Routes {
//           [Route("some/path")]            // path after the host, no leading '/', case-insensitive;
//           [Route("some/prefix/*")]         // a trailing '*' matches every path starting with the prefix
//           public static string Name(Request r) { return "{...json...}"; }
//       } }
//   Request: Path, Query, Body (raw text), Json (parsed body or null), Headers, State (shared users/paid/...),
//   StatusCode (set to answer other than 200), ContentType. Exact routes win over prefixes, longer prefixes first.
//   Routes are found by reflection over every [Route] method in this assembly.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace PlatformServer
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class RouteAttribute : Attribute
    {
        public string Path { get; }
        public RouteAttribute(string path) { Path = path.Trim('/').ToLowerInvariant(); }
    }

    public class Request
    {
        public string Path;
        public NameValueCollection Query;
        public NameValueCollection Headers;
        public string Body;
        public JObject Json;
        public State State;
        public int StatusCode = 200;
        public string ContentType = "application/json; charset=utf-8";
    }

    public class ServerOptions
    {
        public string UsersFile;
        /// <summary>SM2 private key (hex) that opens the usercommon bodies; the client holds the public key.</summary>
        public string Sm2PrivateKey;
        /// <summary>The app secret the SM3 "sign" of usercommon calls is made with.</summary>
        public string AppSecret;
        /// <summary>The server stops by itself after this time.</summary>
        public int LifetimeSeconds = 600;
    }

    public sealed class Server : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        readonly List<KeyValuePair<string, MethodInfo>> _routes;
        Timer _stopTimer;
        public State State { get; }
        public int Port { get; }
        public string BaseUrl => "http://127.0.0.1:" + Port + "/";

        public Server(int port, ServerOptions options)
        {
            Port = port;
            State = new State(options ?? new ServerOptions());
            _routes = typeof(Server).Assembly.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
                .SelectMany(m => m.GetCustomAttributes<RouteAttribute>().Select(a => new KeyValuePair<string, MethodInfo>(a.Path, m)))
                .OrderBy(p => p.Key.EndsWith("*") ? 1 : 0).ThenByDescending(p => p.Key.Length).ToList();
            _listener.Prefixes.Add(BaseUrl);
        }

        public Server Start()
        {
            _listener.Start();
            _stopTimer = new Timer(_ => Dispose(), null, State.Options.LifetimeSeconds * 1000, Timeout.Infinite);
            new Thread(Loop) { IsBackground = true, Name = "PlatformServer" }.Start();
            return this;
        }

        void Loop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _listener.GetContext(); }
                catch { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            var req = new Request { State = State, Query = ctx.Request.QueryString, Headers = ctx.Request.Headers };
            string answer;
            try
            {
                req.Path = ctx.Request.Url.AbsolutePath.Trim('/').ToLowerInvariant();
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    req.Body = reader.ReadToEnd();
                try { req.Json = req.Body.TrimStart().StartsWith("{") ? JObject.Parse(req.Body) : null; } catch { req.Json = null; }
                var route = _routes.FirstOrDefault(p => p.Key == req.Path || (p.Key.EndsWith("*") && req.Path.StartsWith(p.Key.TrimEnd('*'))));
                if (route.Value == null)
                {
                    req.StatusCode = 404;
                    answer = "{\"status\":{\"code\":\"0\",\"text\":\"no such endpoint: " + req.Path + "\"}}";
                }
                else
                {
                    answer = (string)route.Value.Invoke(null, new object[] { req });
                }
            }
            catch (Exception ex)
            {
                req.StatusCode = 500;
                answer = "{\"status\":{\"code\":\"0\",\"text\":" + JToken.FromObject((ex.InnerException ?? ex).Message) + "}}";
            }
            try
            {
                var bytes = Encoding.UTF8.GetBytes(answer ?? "");
                ctx.Response.StatusCode = req.StatusCode;
                ctx.Response.ContentType = req.ContentType;
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch { }
        }

        public void Dispose()
        {
            _stopTimer?.Dispose();
            try { if (_listener.IsListening) _listener.Stop(); _listener.Close(); } catch { }
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: PlatformServer <port> [--users file] [--sm2key hex] [--appsecret s] [--lifetime seconds]");
                return 2;
            }
            var options = new ServerOptions();
            for (int i = 1; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--users": options.UsersFile = args[i + 1]; break;
                    case "--sm2key": options.Sm2PrivateKey = args[i + 1]; break;
                    case "--appsecret": options.AppSecret = args[i + 1]; break;
                    case "--lifetime": options.LifetimeSeconds = int.Parse(args[i + 1]); break;
                }
            }
            using (var server = new Server(port, options).Start())
            {
                Console.WriteLine("PlatformServer listening on " + server.BaseUrl);
                Thread.Sleep(options.LifetimeSeconds * 1000);
            }
            return 0;
        }
    }
}
