/*
 * Fetches the server's current timestamp by POSTing an empty body to _restUrl +
 * "tool/getCurrentTimeStamp" with the inherited _client, and stores the raw reply text in
 * TimeStamp. Do then disposes _client and sets it to null, and unlike the other services it does
 * not call base.Do first.
 */
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Core.Entities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;


namespace RenmeTra.Login.Service.Services
{
    public class Service_GetCurrentTimeStamp : Service_Base
    {
        public string TimeStamp { get; private set; }

        public Service_GetCurrentTimeStamp(Dictionary<string, object> arguments)
            : base(arguments)
        {
        }

        protected override bool Do()
        {
            try
            {
                string result = _client.UploadString(_restUrl + "tool/getCurrentTimeStamp", "POST");
                _client.Dispose();
                _client = null;
                if (!string.IsNullOrEmpty(result))
                {
                    TimeStamp = result;
                    return true;
                }
                _exceptionInfo = "返回数据为空";
                return false;
            }
            catch (Exception ex)
            {
                // The full exception text, stack trace included, becomes the failure reason.
                _exceptionInfo = ex.ToString();
                return false;
            }
        }
    }
}
