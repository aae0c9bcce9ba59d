/*
 * Answers CA queries on "/" as JSON, but only when iWebNet.exe is not in the startup folder. POST
 * validates the request, deserializes the body into a TBFileCAQuery, lets WebNetBiz.HandleRequest
 * work on it and returns it serialized; GET reports the CA type and the current time. OPTIONS
 * answers CORS preflight for WebNetBiz.ViewerOrigin. Exceptions come back as a response carrying
 * their message.
 */
using log4net;
using Nancy;
using System;
using System.Net;
using Newtonsoft.Json;
using AlvorioCaDotNet.TBFile;
using Nancy.Extensions;
using Nancy.Helpers;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using RenmeTra.Bizlogic.@global;
using RenmeTra.FileShow.Core.Models;
using Log4NetHelper = RenmeTra.Bizlogic.@global.Log4NetHelper;

namespace RenmeTra.FileShow.Core.Services
{
    public class IwebNetModule : NancyModule
    {


        public IwebNetModule()
        {
            // Returning early leaves this module without any routes.
            if (File.Exists(Environments.StartupPath + "\\iWebNet.exe"))
                return;
            Post("/", p =>
            {
                try
                {
                    
                    WebNetBiz.IsVaildateRequest(this.Request);
                    TBFileCAQuery fileCaQurey = JsonConvert.DeserializeObject<TBFileCAQuery>(WebNetBiz.ParseInput(Request.Body));

                    WebNetBiz.HandleRequest(fileCaQurey);
                    // Serialized after HandleRequest, so whatever it set on the object is
                    // returned.
                    return WebNetBiz.GenResponse(JsonConvert.SerializeObject(fileCaQurey));
                    

                }
                catch (Exception e)
                {
                    return WebNetBiz.GenResponse(e.Message);
                }
            });
        
            Get("/", p =>
            {

                try
                {
                    WebNetBiz.IsVaildateRequest(this.Request);

                    // The time uses the current culture's default format.
                    return WebNetBiz.GenResponse("{\"CAType\":\"" + iWebContext.Instance.Cabase.CAType().ToString() + "\""
                    +",\"t\":\""+DateTime.Now.ToString() +"\"}");
                    
                      
                }
                catch (Exception e)
                {
                    return WebNetBiz.GenResponse(e.Message);
                }
            });

            Options("/", p =>
            {
                // Preflight allows POST, GET and OPTIONS and may be cached for 3600 seconds.
                return new Response()
                {
                    Headers = {
                    { "Access-Control-Allow-Origin", WebNetBiz.ViewerOrigin },
                    { "Access-Control-Allow-Methods","POST, GET, OPTIONS" },
                    { "Access-Control-Max-Age","3600" },
                    { "Access-Control-Allow-Headers","Origin, X-Requested-With, Content-Type, Accept, Authorization, FOO" },
                    { "Content-Type","application/json" },

                    },
                    StatusCode = Nancy.HttpStatusCode.OK
                };
            });

            
          
        }


    }
}
