// Stand-in for Nancy's Nancy.Conventions (Nancy 2.x is not served): static content folders served before the routes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Nancy.Responses;

namespace Nancy.Conventions
{
    public class NancyConventions
    {
        public NancyConventions()
        {
            StaticContentsConventions = new List<Func<NancyContext, string, Response>>();
        }

        /// <summary>Each entry gets the context and the root path; it returns a response or null to pass the request on.</summary>
        public IList<Func<NancyContext, string, Response>> StaticContentsConventions { get; set; }
    }

    public static class StaticContentConventionBuilder
    {
        /// <summary>
        /// Serves files of the folder <paramref name="contentPath"/> (default: the same name) below the root path
        /// for request paths starting with /<paramref name="requestedPath"/>; only the given extensions when any are given.
        /// </summary>
        public static Func<NancyContext, string, Response> AddDirectory(string requestedPath, string contentPath = null, params string[] allowedExtensions)
        {
            if (!requestedPath.StartsWith("/"))
                requestedPath = "/" + requestedPath;
            string folder = (contentPath ?? requestedPath).Trim('/');
            string prefix = requestedPath.TrimEnd('/') + "/";
            return (context, rootPath) =>
            {
                string path = context.Request.Path;
                if (!path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                    return null;
                string file = Path.Combine(folder, path.Substring(prefix.Length));
                if (allowedExtensions != null && allowedExtensions.Length > 0 &&
                    !allowedExtensions.Any(e => file.EndsWith(e.StartsWith(".") ? e : "." + e, StringComparison.OrdinalIgnoreCase)))
                    return null;
                var response = new GenericFileResponse(path.Substring(prefix.Length), Path.Combine(rootPath, folder));
                return response.StatusCode == HttpStatusCode.NotFound ? null : response;
            };
        }
    }
}
