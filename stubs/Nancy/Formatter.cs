// Stand-in for Nancy's IResponseFormatter and its FormatterExtensions (Nancy 2.x is not served).
using System.IO;
using Nancy.Responses;

namespace Nancy
{
    public interface IResponseFormatter
    {
        NancyContext Context { get; }
        string RootPath { get; }
    }

    public class DefaultResponseFormatter : IResponseFormatter
    {
        public DefaultResponseFormatter(NancyContext context)
        {
            Context = context;
        }

        public NancyContext Context { get; private set; }
        public string RootPath { get { return Context == null ? null : Context.RootPath; } }
    }

    public static class FormatterExtensions
    {
        /// <summary>A file below the root path; 404 when it is missing or lies outside the root.</summary>
        public static Response AsFile(this IResponseFormatter formatter, string applicationRelativeFilePath)
        {
            return new GenericFileResponse(applicationRelativeFilePath, formatter.RootPath);
        }

        public static Response FromStream(this IResponseFormatter formatter, Stream stream, string contentType)
        {
            return new StreamResponse(stream, contentType);
        }
    }
}
