/*
 * Sets up the Nancy host to serve static content from the WorkSpace, FileTemp, Temp and SignTemp
 * folders, plus the folder named by TBContext.Instance.Area, at request paths of the same names.
 * These are the folders whose URLs the PDF output hooks map back to local paths.
 */
using Nancy;
using Nancy.Conventions;
using RenmeTra.Bizlogic.global;
using System;

namespace RenmeTra.FileShow.Core.Helper
{
    public class CustomBootstrapper : DefaultNancyBootstrapper
    {
        protected override void ConfigureConventions(NancyConventions nancyConventions)
        {
            base.ConfigureConventions(nancyConventions);
            // A null content path makes Nancy use the requested folder name as the directory,
            // relative to the root path. The empty extension array puts no limit on file types.
            nancyConventions.StaticContentsConventions.Add(
                 StaticContentConventionBuilder.AddDirectory("WorkSpace", (string)null, Array.Empty<string>()));
            nancyConventions.StaticContentsConventions.Add(
                StaticContentConventionBuilder.AddDirectory("FileTemp", (string)null, Array.Empty<string>()));
            nancyConventions.StaticContentsConventions.Add(
                StaticContentConventionBuilder.AddDirectory("Temp", (string)null, Array.Empty<string>()));
            nancyConventions.StaticContentsConventions.Add(
                StaticContentConventionBuilder.AddDirectory("SignTemp", (string)null, Array.Empty<string>()));
            nancyConventions.StaticContentsConventions.Add(
                StaticContentConventionBuilder.AddDirectory(TBContext.Instance.Area, (string)null, Array.Empty<string>()));
        }
        public string GetRootPath()
        {
            return Environments.ROOT_PATH;
        }
    }
}
