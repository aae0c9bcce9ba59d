// Stand-in for Nancy.Hosting.Self.NancyHost (Nancy 2.x is not served): serves the Nancy routes on System.Net.HttpListener.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;

namespace Nancy.Hosting.Self
{
    public class NancyHost : IDisposable
    {
        private readonly Uri[] baseUris;
        private readonly DefaultNancyBootstrapper bootstrapper;
        private HttpListener listener;

        public NancyHost(params Uri[] baseUris) : this(DefaultNancyBootstrapper.Locate(), baseUris)
        {
        }

        public NancyHost(DefaultNancyBootstrapper bootstrapper, params Uri[] baseUris)
        {
            this.bootstrapper = bootstrapper;
            this.baseUris = baseUris;
            bootstrapper.Initialise();
        }

        public void Start()
        {
            listener = new HttpListener();
            foreach (Uri uri in baseUris)
                listener.Prefixes.Add(uri.ToString().TrimEnd('/') + "/");
            listener.Start();
            var loop = new Thread(Listen) { IsBackground = true, Name = "NancyHost" };
            loop.Start(listener);
        }

        public void Stop()
        {
            if (listener == null) return;
            try { listener.Close(); } catch (ObjectDisposedException) { }
            listener = null;
        }

        public void Dispose()
        {
            Stop();
        }

        private void Listen(object state)
        {
            var l = (HttpListener)state;
            while (l.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = l.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Process(ctx));
            }
        }

        private string BasePath()
        {
            return baseUris[0].AbsolutePath.TrimEnd('/');
        }

        private void Process(HttpListenerContext ctx)
        {
            HttpListenerResponse output = ctx.Response;
            try
            {
                HttpListenerRequest input = ctx.Request;
                string path = Uri.UnescapeDataString(input.Url.AbsolutePath);
                string basePath = BasePath();
                if (basePath.Length > 0 && path.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                    path = path.Substring(basePath.Length);
                if (!path.StartsWith("/")) path = "/" + path;
                var headers = input.Headers.AllKeys.ToDictionary(k => k, k => input.Headers[k], StringComparer.OrdinalIgnoreCase);
                var body = new MemoryStream();
                if (input.HasEntityBody)
                    input.InputStream.CopyTo(body);
                body.Position = 0;
                var request = new Request(input.HttpMethod, path, headers, body, input.RemoteEndPoint.Address.ToString());

                Response response = bootstrapper.HandleRequest(request);
                var buffer = new MemoryStream();
                response.Contents(buffer);
                byte[] bytes = buffer.ToArray();

                output.StatusCode = (int)response.StatusCode;
                foreach (KeyValuePair<string, string> header in response.Headers)
                {
                    if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                        response.ContentType = header.Value;
                    else
                        output.AddHeader(header.Key, header.Value);
                }
                if (response.ContentType != null)
                    output.ContentType = response.ContentType;
                output.ContentLength64 = bytes.Length;
                output.OutputStream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception)
            {
                try { output.StatusCode = 500; } catch (Exception) { }
            }
            finally
            {
                try { output.Close(); } catch (Exception) { }
            }
        }
    }
}
