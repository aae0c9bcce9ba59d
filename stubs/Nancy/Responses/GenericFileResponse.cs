// Stand-in for Nancy's Nancy.Responses.GenericFileResponse / StreamResponse (Nancy 2.x is not served).
using System;
using System.IO;

namespace Nancy.Responses
{
    public class GenericFileResponse : Response
    {
        public GenericFileResponse(string filePath, string rootPath)
        {
            string fullPath = null;
            if (!string.IsNullOrEmpty(filePath) && !string.IsNullOrEmpty(rootPath))
            {
                string root = Path.GetFullPath(rootPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                fullPath = Path.GetFullPath(Path.Combine(root, filePath.TrimStart('/', '\\')));
                if (!fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                    fullPath = null;
            }
            if (fullPath == null || !File.Exists(fullPath))
            {
                StatusCode = HttpStatusCode.NotFound;
                return;
            }
            FullPath = fullPath;
            ContentType = MimeTypes.GetMimeType(fullPath);
            Contents = s =>
            {
                using (var fs = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    fs.CopyTo(s);
            };
        }

        public string FullPath { get; private set; }
    }

    public class StreamResponse : Response
    {
        public StreamResponse(Stream source, string contentType)
        {
            ContentType = contentType;
            Contents = s =>
            {
                using (source)
                    source.CopyTo(s);
            };
        }
    }
}
