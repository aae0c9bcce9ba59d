/*
 * Base class for services that do their work as a background task and post encrypted form requests
 * to a configured REST endpoint. The public constructor stores the arguments and starts a
 * Task<bool> that runs the virtual Do, whose base version only checks network connectivity.
 * Callers await GetTask for the result and read ExceptionInfo when it is false. GetUserArea builds
 * a URL from the configured base address and hands it to DoHttpPost. DoHttpPost serializes the
 * parameters to JSON, encrypts them, posts them as the params field, and returns either the
 * reply's status object or its custom payload.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Alvorio.QB.QingBiaoCommon;
using Newtonsoft.Json.Linq;
using RenmeTra.Bizlogic;
using System.Web;
using Newtonsoft.Json;
using RenmeTra.Bizlogic.Core.Entities;

namespace RenmeTra.Login.Service.Services
{
    public class Service_Base
    {
        protected WebClient _client;
        protected string _exceptionInfo;
        public string ExceptionInfo { get { return _exceptionInfo; } }
        protected Task<bool> _task;
        protected Dictionary<string, object> _arguments;
        /// <summary>
        /// Read from global settings when each instance is created; GetUserArea appends the
        /// interface name directly, so this value must already end with any separator it needs.
        /// </summary>
        protected string _restUrl = AdvanceTBGlobalInfo.gSet.tempInfoDetail.PostUrl.Trim();

        /// <summary>
        /// 执行任务（异步执行）
        /// </summary>
        /// <returns></returns>
        public Task<bool> GetTask()
        {
            return _task;
        }

        /// <summary>
        /// 默认的私有化构造方法，防止在类外创建
        /// </summary>
        private Service_Base()
        {
            _client = new WebClient();
            _client.Headers["Content-Type"] = "application/x-www-form-urlencoded";
            _client.Encoding = Encoding.UTF8;
        }

        /// <summary>
        /// 构造方法，设置新的任务参数
        /// </summary>
        /// <param name="arguments">任务参数集合</param>
        public Service_Base(Dictionary<string, object> arguments)
        {
            _client = new WebClient();
            _client.Headers["Content-Type"] = "application/x-www-form-urlencoded";
            _client.Encoding = Encoding.UTF8;
            this._arguments = arguments;
            // Do is virtual, so the task runs the subclass override; it is started here, before
            // any subclass constructor body has run.
            _task = new Task<bool>(Do);
            _task.Start();
        }

        /// <summary>
        /// 执行当前任务，包含子类所有方法的实现
        /// </summary>
        /// <returns>执行结果</returns>
        protected virtual bool Do()
        {
            // Overrides can call this first and stop on false, leaving the message below in
            // ExceptionInfo.
            if (SysManage.NetWorkStatus())
            {
                return true; //网络连通 
            }
            else
            {
                _exceptionInfo = "无法连接服务器，请检查网络是否正常……";
                return false;
            }
        }

        /// <summary>
        /// 获取所需地域列表新
        /// </summary>
        /// <param name="paras"></param>
        /// <returns></returns>
        protected Dictionary<string, object> GetUserArea(string interfaceName, string methodName, Dictionary<string, string> paras)
        {
            // For example, if _restUrl is "X/", interfaceName is "User" and methodName is
            // "GetArea", the request goes to "X/User/GetArea".
            string restUrl = _restUrl + interfaceName + "/" + methodName;

            return DoHttpPost(restUrl, methodName, paras);
        }

        /// <summary>
        /// 执行HTTP POST请求。
        /// </summary>
        /// <param name="url">请求地址</param>
        /// <param name="methodName">方法名</param>
        /// <param name="paras">请求参数</param>
        /// <returns>HTTP响应</returns>
        protected Dictionary<string, object> DoHttpPost(string url, string methodName, Dictionary<string, string> paras)
        {
            try
            {
                string jsonstring = Newtonsoft.Json.JsonConvert.SerializeObject(paras);
                jsonstring = TripleDES.DES3Encrypt(Encoding.UTF8.GetBytes(jsonstring), TripleDES.GetSK192());
                string strParas1 = "params=" + jsonstring;
                // The body is sent with the form Content-Type and UTF-8 encoding set on the client
                // in the constructor.
                string result = _client.UploadString(url, "POST", strParas1);
                // The client is released after one request, so each instance is set up for a
                // single post.
                _client.Dispose();
                _client = null;
                dynamic arr1 = Newtonsoft.Json.JsonConvert.DeserializeObject<dynamic>(result);
                Dictionary<string, object> status = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(arr1["status"].ToString());
                // A status code of "0" marks a server-side error: it is logged with the status
                // text, and the status dictionary is returned in place of the payload.
                if (status["code"].ToString() == "0")
                {
                    RenmeTra.Bizlogic.Golobal.Log.Error(methodName + "投标服务程序部分出错" + Convert.ToString(status["text"]));
                    return status;
                }
                // Any other code returns the custom member of the reply, parsed as a dictionary.
                return Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(arr1["custom"].ToString());
            }
            catch (Exception ex1)
            {
                RenmeTra.Bizlogic.Golobal.Log.Error("投标服务程序部分出错" + url + "：" + ex1.Message + Environment.NewLine + ex1.StackTrace);

                // Any exception, including a reply without a status or custom member, is logged
                // with the URL and gives an empty dictionary, so callers must handle missing keys.
                return new Dictionary<string, object>();
            }
        }
    }

}
