// Stand-in for Nancy's Nancy.Response / HttpStatusCode (Nancy 2.x is not served): what a route hands back to the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Nancy
{
    public enum HttpStatusCode
    {
        OK = 200,
        NotFound = 404,
        MethodNotAllowed = 405,
        InternalServerError = 500
    }

    public class Response
    {
        public static readonly Action<Stream> NoBody = s => { };

        public Response()
        {
            ContentType = "text/html";
            StatusCode = HttpStatusCode.OK;
            Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            Contents = NoBody;
        }

        public IDictionary<string, string> Headers { get; set; }
        public string ContentType { get; set; }
        public HttpStatusCode StatusCode { get; set; }
        public Action<Stream> Contents { get; set; }

        public static implicit operator Response(HttpStatusCode statusCode)
        {
            return new Response { StatusCode = statusCode };
        }

        public static implicit operator Response(int statusCode)
        {
            return new Response { StatusCode = (HttpStatusCode)statusCode };
        }

        public static implicit operator Response(string contents)
        {
            return new Response
            {
                ContentType = "text/html; charset=utf-8",
                Contents = s => { var b = Encoding.UTF8.GetBytes(contents ?? ""); s.Write(b, 0, b.Length); }
            };
        }

        public static implicit operator Response(Action<Stream> contents)
        {
            return new Response { Contents = contents };
        }
    }
}
