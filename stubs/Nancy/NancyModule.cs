// Stand-in for Nancy's Nancy.NancyModule (Nancy 2.x is not served): a module declares routes in its constructor.
using System;
using System.Collections.Generic;

namespace Nancy
{
    public abstract class NancyModule
    {
        internal readonly List<Route> Routes = new List<Route>();

        public NancyContext Context { get; set; }
        public Request Request { get { return Context == null ? null : Context.Request; } }
        public IResponseFormatter Response { get { return new DefaultResponseFormatter(Context); } }

        public void Get(string path, Func<dynamic, object> action) { Add("GET", path, action); }
        public void Get<T>(string path, Func<dynamic, T> action) { Add("GET", path, p => action(p)); }
        public void Post(string path, Func<dynamic, object> action) { Add("POST", path, action); }
        public void Post<T>(string path, Func<dynamic, T> action) { Add("POST", path, p => action(p)); }
        public void Options(string path, Func<dynamic, object> action) { Add("OPTIONS", path, action); }

        private void Add(string method, string path, Func<object, object> action)
        {
            Routes.Add(new Route(method, path, action));
        }
    }

    /// <summary>One declared route: method, path pattern ("generic/{path*}", "/{name}", "/") and handler.</summary>
    internal class Route
    {
        private readonly string[] segments;

        public Route(string method, string path, Func<object, object> action)
        {
            Method = method;
            Path = path;
            Action = action;
            segments = Split(path);
        }

        public string Method { get; private set; }
        public string Path { get; private set; }
        public Func<object, object> Action { get; private set; }

        internal static string[] Split(string path)
        {
            return (path ?? "").Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Matches the request path; fills the captured parameters and returns a score (literal segments
        /// weigh most, a greedy {name*} least), or -1 when the path does not match.
        /// </summary>
        public int Match(string[] requestSegments, DynamicDictionary parameters)
        {
            int score = 0;
            for (int i = 0; i < segments.Length; i++)
            {
                string seg = segments[i];
                bool capture = seg.StartsWith("{") && seg.EndsWith("}");
                if (capture && seg.EndsWith("*}"))
                {
                    if (i != segments.Length - 1 || requestSegments.Length <= i) return -1;
                    parameters[seg.Substring(1, seg.Length - 3)] = string.Join("/", requestSegments, i, requestSegments.Length - i);
                    return score;
                }
                if (i >= requestSegments.Length) return -1;
                if (capture)
                {
                    parameters[seg.Substring(1, seg.Length - 2)] = requestSegments[i];
                    score += 100;
                }
                else if (string.Equals(seg, requestSegments[i], StringComparison.OrdinalIgnoreCase))
                {
                    score += 1000;
                }
                else return -1;
            }
            return segments.Length == requestSegments.Length ? score + 1 : -1;
        }
    }
}
