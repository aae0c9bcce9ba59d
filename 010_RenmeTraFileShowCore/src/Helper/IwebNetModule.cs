/*
 * Handles requests at "/" only when iWebNet.exe is absent from the startup path. POST validates
 * the request, deserializes the JSON body into a TBFileCAQuery, lets WebNetBiz process it and
 * returns the same object serialized. GET reports the CA type and current time, and OPTIONS
 * answers CORS preflight for WebNetBiz.ViewerOrigin. Failures in POST and GET are returned through
 * the same GenResponse as success, with the exception message as the body.
 */
using Epsoft.Json;
using RenmeTra.FileShow.Core.Models;
using RenmeTra.FileShow.Core.Services;
using Nancy;
using System;
using RenmeTra.Bizlogic.global;
using AlvorioCaDotNet.TBFile;
using System.IO;

namespace RenmeTra.FileShow.Core.Helper
{
    /// <summary>
    /// webnet模块
    /// </summary>
    public class IwebNetModule : NancyModule
    {
        /// <summary>
        /// 无参构造
        /// </summary>
        public IwebNetModule()
        {
            // Returning before registration leaves this module with no routes.
            if (File.Exists(Environments.StartupPath + "\\iWebNet.exe")) {
                return;
            }
            Post("/", p =>
            {
                Response response;
                try
                {
                    WebNetBiz.IsVaildateRequest(Request);
                    string requestBody = WebNetBiz.ParseInput(Request.Body);
                    TBFileCAQuery request = JsonConvert.DeserializeObject<TBFileCAQuery>(requestBody);
                    WebNetBiz.HandleRequest(request);
                    // The object handed to HandleRequest is serialized back afterwards, so any
                    // results must be written into that object.
                    string responseBody = JsonConvert.SerializeObject(request);
                    response = WebNetBiz.GenResponse(responseBody);
                }
                catch (Exception e)
                {
                    response = WebNetBiz.GenResponse(e.Message);
                }
                return response;
            });
            Get("/", p =>
            {
                Response response;
                try
                {
                    WebNetBiz.IsVaildateRequest(Request);
                    // The JSON is built by string concatenation, and the time uses DateTime's
                    // current-culture default format.
                    response = WebNetBiz.GenResponse("{\"CAType\":\"" + iWebContext.Instance.Cabase.CAType() + "\",\"t\":\"" + DateTime.Now.ToString() + "\"}");
                }
                catch (Exception e)
                {
                    response = WebNetBiz.GenResponse(e.Message);
                }
                return response;
            });
            Options("/", p =>
            {
                // The preflight allows only the single ViewerOrigin. Browsers may cache the answer
                // for 3600 seconds.
                return new Response
                {
                    Headers = {
                    { "Access-Control-Allow-Origin", WebNetBiz.ViewerOrigin },
                    { "Access-Control-Allow-Methods", "POST, GET, OPTIONS" },
                    { "Access-Control-Max-Age", "3600" },
                    { "Access-Control-Allow-Headers", "Origin, X-Requested-With, Content-Type, Accept, Authorization, FOO" },
                    { "Content-Type", "application/json" }
                    },
                    StatusCode = HttpStatusCode.OK
                };
            });
        }
    }
}
