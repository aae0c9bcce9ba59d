// Stand-in for Nancy's Nancy.MimeTypes (Nancy 2.x is not served): MIME type by file extension.
using System;
using System.Collections.Generic;
using System.IO;

namespace Nancy
{
    public static class MimeTypes
    {
        private static readonly Dictionary<string, string> map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".htm", "text/html" }, { ".html", "text/html" }, { ".js", "application/javascript" }, { ".mjs", "application/javascript" },
            { ".css", "text/css" }, { ".json", "application/json" }, { ".txt", "text/plain" }, { ".xml", "text/xml" },
            { ".properties", "text/plain" }, { ".ftl", "text/plain" }, { ".map", "application/json" },
            { ".png", "image/png" }, { ".gif", "image/gif" }, { ".jpg", "image/jpeg" }, { ".jpeg", "image/jpeg" },
            { ".svg", "image/svg+xml" }, { ".ico", "image/x-icon" }, { ".bmp", "image/bmp" },
            { ".pdf", "application/pdf" }, { ".ofd", "application/ofd" }, { ".bcmap", "application/octet-stream" },
            { ".woff", "font/woff" }, { ".woff2", "font/woff2" }, { ".ttf", "font/ttf" }, { ".otf", "font/otf" },
            { ".wasm", "application/wasm" }, { ".zip", "application/zip" },
            { ".doc", "application/msword" }, { ".docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
            { ".xls", "application/vnd.ms-excel" }, { ".xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" }
        };

        public static string GetMimeType(string fileName)
        {
            string type;
            return map.TryGetValue(Path.GetExtension(fileName ?? "") ?? "", out type) ? type : "application/octet-stream";
        }
    }
}
