/*
 * Configures a Nancy bootstrapper so that files in several fixed folders, plus one folder named by
 * the BasicDB software area setting, are served directly as static content, and exposes a root
 * path value.
 */
using System;
using Microsoft.Win32;
using Nancy;
using Nancy.TinyIoc;
using Nancy.Hosting.Self;
using Nancy.Conventions;
using log4net.Util;
using RenmeTra.Bizlogic.@global;


namespace RenmeTra.FileShow.Core.Services
{
    public class CustomBootstrapper : DefaultNancyBootstrapper
    {
        protected override void ConfigureConventions(NancyConventions nancyConventions)
        {
            // Calling the base first keeps Nancy's default conventions alongside the folders added
            // below.
            base.ConfigureConventions(nancyConventions);
            nancyConventions.StaticContentsConventions.Add(
                StaticContentConventionBuilder.AddDirectory("WorkSpace"));
            nancyConventions.StaticContentsConventions.Add(
              StaticContentConventionBuilder.AddDirectory("FileTemp"));
            nancyConventions.StaticContentsConventions.Add(
               StaticContentConventionBuilder.AddDirectory("Temp"));
            nancyConventions.StaticContentsConventions.Add(
              StaticContentConventionBuilder.AddDirectory("SignTemp"));
            // This folder name is read only once, when conventions are configured, so it must be
            // set before the bootstrapper initializes.
            nancyConventions.StaticContentsConventions.Add(
              StaticContentConventionBuilder.AddDirectory(
                  BasicDB.Instance.SoftWareArea

                ));
        }

        public String GetRootPath()
        {
            return Environments.ROOT_PATH;
        }

     
    }
    
}
