// Stand-in for Nancy's Nancy.Request / RequestHeaders / NancyContext (Nancy 2.x is not served).
using System;
using System.Collections.Generic;
using System.IO;

namespace Nancy
{
    public class RequestHeaders
    {
        private readonly IDictionary<string, string> values;

        public RequestHeaders(IDictionary<string, string> values)
        {
            this.values = new Dictionary<string, string>(values, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>Content-Type header value, or null when the request has none.</summary>
        public string ContentType
        {
            get { string v; return values.TryGetValue("Content-Type", out v) ? v : null; }
        }

        public string this[string name]
        {
            get { string v; return values.TryGetValue(name, out v) ? v : null; }
        }
    }

    public class Request
    {
        public Request(string method, string path, IDictionary<string, string> headers, Stream body, string ip)
        {
            Method = method;
            Path = path;
            Headers = new RequestHeaders(headers);
            Body = body;
            UserHostAddress = ip;
        }

        public string Method { get; private set; }
        /// <summary>Path of the request below the host (unescaped, as the self host gives it), starting with '/'.</summary>
        public string Path { get; private set; }
        public RequestHeaders Headers { get; private set; }
        public Stream Body { get; private set; }
        /// <summary>Address of the TCP peer.</summary>
        public string UserHostAddress { get; private set; }
    }

    public class NancyContext
    {
        public Request Request { get; set; }
        /// <summary>Folder files are served from (the application folder).</summary>
        public string RootPath { get; set; }
    }
}
