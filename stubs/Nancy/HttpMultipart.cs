// Stand-in for Nancy's Nancy.HttpMultipart (Nancy 2.x is not served): splits a multipart/form-data body into its parts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Nancy
{
    public class HttpMultipartBoundary
    {
        public string Name { get; set; }
        public string Filename { get; set; }
        public string ContentType { get; set; }
        public Stream Value { get; set; }
    }

    public class HttpMultipart
    {
        private readonly Stream requestStream;
        private readonly byte[] delimiter;

        public HttpMultipart(Stream requestStream, string boundary)
        {
            this.requestStream = requestStream;
            delimiter = Encoding.ASCII.GetBytes("--" + boundary.Trim().Trim('"'));
        }

        public IEnumerable<HttpMultipartBoundary> GetBoundaries()
        {
            var ms = new MemoryStream();
            requestStream.CopyTo(ms);
            byte[] data = ms.ToArray();
            var result = new List<HttpMultipartBoundary>();
            int pos = IndexOf(data, delimiter, 0);
            while (pos >= 0)
            {
                int start = pos + delimiter.Length;
                if (start + 1 < data.Length && data[start] == '-' && data[start + 1] == '-') break;
                int next = IndexOf(data, delimiter, start);
                if (next < 0) break;
                int headerEnd = IndexOf(data, new byte[] { 13, 10, 13, 10 }, start);
                if (headerEnd > 0 && headerEnd < next)
                {
                    string headers = Encoding.UTF8.GetString(data, start, headerEnd - start);
                    int bodyStart = headerEnd + 4;
                    int bodyEnd = next;
                    if (bodyEnd - 2 >= bodyStart && data[bodyEnd - 2] == 13 && data[bodyEnd - 1] == 10) bodyEnd -= 2;
                    result.Add(new HttpMultipartBoundary
                    {
                        Name = Header(headers, @"\bname=""([^""]*)"""),
                        Filename = Header(headers, @"\bfilename=""([^""]*)"""),
                        ContentType = Header(headers, @"Content-Type:\s*([^\r\n]*)"),
                        Value = new MemoryStream(data, bodyStart, bodyEnd - bodyStart, false)
                    });
                }
                pos = next;
            }
            return result;
        }

        private static string Header(string headers, string pattern)
        {
            Match m = Regex.Match(headers, pattern, RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[1].Value : null;
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j]) j++;
                if (j == pattern.Length) return i;
            }
            return -1;
        }
    }
}
