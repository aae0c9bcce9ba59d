/*
 * Formats request details, timings and exception data into single log entries and hands them to
 * LogUtil, at Info level for responses and Error level for exceptions. Each method URL-decodes the
 * parameter text first and appends caller details from the current HTTP session. Each also
 * swallows any exception of its own, so logging cannot break the request that triggered it.
 * HttpClient calls the timed exception overload from its failure paths.
 */
using Alvorio.WebRequestClient.Utils;
using System;
using System.Text;
using System.Web;

namespace Alvorio.WebRequestClient
{
    /// <summary>
    /// 日志助手类
    /// </summary>
    public class LogHelper
    {
        #region Interface - 日志接口，可根据需要扩展

        /// <summary>
        /// 日志接口-记录请求信息
        /// </summary>
        /// <param name="requestUrl"></param>
        /// <param name="requestParam"></param>
        /// <param name="responseContent"></param>
        /// <param name="headers"></param>
        public void WriteLog(string requestUrl, string requestParam, string responseContent, string headers = "")
        {
            try
            {
                // Decoding turns query or form text such as "name=a%20b" back into "name=a b", so
                // the logged parameters are readable.
                requestParam = HttpUtility.UrlDecode(requestParam);
                var logStr = $"请求Url：{requestUrl}，请求参数：{requestParam}，响应信息：{responseContent}，请求时间：{DateTime.Now}，请求头：{headers}{GetOperatorInfo()}";

                LogUtil.LogInfo(logStr);
            }
            catch { }
        }

        /// <summary>
        /// 日志接口-记录应心跳出异常的请求信息
        /// </summary>
        /// <param name="requestUrl"></param>
        /// <param name="requestParam"></param>
        /// <param name="ex"></param>
        /// <param name="headers"></param>
        public void WriteLog(string requestUrl, string requestParam, Exception ex, string headers = "")
        {
            try
            {
                requestParam = HttpUtility.UrlDecode(requestParam);

                // This block lists the inner exception, source, target site, stack trace and
                // message line by line. LogUtil.LogException then appends the full exception text
                // after it as well.
                StringBuilder exMsgContent = new StringBuilder();
                exMsgContent.Append("【异常情况】：");
                exMsgContent.AppendFormat("\r\n 请求时间：{0}", DateTime.Now);
                exMsgContent.AppendFormat("\r\n 异常类型：{0}", ex.InnerException);
                exMsgContent.AppendFormat("\r\n 异常对象：{0}", ex.Source);
                exMsgContent.AppendFormat("\r\n 节点对象：{0}", ex.TargetSite);
                exMsgContent.AppendFormat("\r\n 堆栈跟踪：{0}", ex.StackTrace);
                exMsgContent.AppendFormat("\r\n 异常描述：{0}", ex.Message);
                exMsgContent.Append("\r\n--------------------异常结束----------------------");
                var logStr = $"请求Url：{requestUrl}，请求参数：{requestParam}，请求头：{headers}异常信息：{exMsgContent}{GetOperatorInfo()}";

                // Routed through LogException, so the entry is written at Error level and only
                // while LogUtil.LogEnable is true.
                LogUtil.LogException(ex, logStr);
            }
            catch { }
        }

        /// <summary>
        /// 日志接口-记录请求信息，包括花费时间
        /// </summary>
        /// <param name="requestUrl"></param>
        /// <param name="requestParam"></param>
        /// <param name="responseContent"></param>
        /// <param name="spendTime">秒</param>
        /// <param name="headers"></param>
        public void WriteLogWithSpendTime(string requestUrl, string requestParam, string responseContent, double spendTime, string headers = "")
        {
            try
            {
                requestParam = HttpUtility.UrlDecode(requestParam);
                // spendTime is whatever the caller measured. HttpClient passes
                // Stopwatch.Elapsed.TotalSeconds, so a 1500 ms request shows as 1.5.
                var logStr = $"请求时间：{DateTime.Now}，花费时间：{spendTime}秒，请求Url：{requestUrl}，请求参数：{requestParam}，请求头：{headers}，响应信息：{responseContent}{GetOperatorInfo()}";

                LogUtil.LogInfo(logStr);
            }
            catch { }
        }

        /// <summary>
        /// 日志接口-记录应心跳出异常的请求信息，包括花费时间
        /// </summary>
        /// <param name="requestUrl"></param>
        /// <param name="requestParam"></param>
        /// <param name="spendTime">秒</param>
        /// <param name="ex"></param>
        /// <param name="headers"></param>
        public void WriteLogWithSpendTime(string requestUrl, string requestParam, double spendTime, Exception ex, string headers = "")
        {
            try
            {
                requestParam = HttpUtility.UrlDecode(requestParam);

                StringBuilder exMsgContent = new StringBuilder();
                exMsgContent.Append("【异常情况】：");
                exMsgContent.AppendFormat("\r\n 请求时间：{0}", DateTime.Now);
                exMsgContent.AppendFormat("\r\n 异常类型：{0}", ex.InnerException);
                exMsgContent.AppendFormat("\r\n 异常对象：{0}", ex.Source);
                exMsgContent.AppendFormat("\r\n 节点对象：{0}", ex.TargetSite);
                exMsgContent.AppendFormat("\r\n 堆栈跟踪：{0}", ex.StackTrace);
                exMsgContent.AppendFormat("\r\n 异常描述：{0}", ex.Message);
                exMsgContent.Append("\r\n--------------------异常结束----------------------");
                // Mirrors the untimed exception overload, with the elapsed seconds placed near the
                // start of the entry.
                var logStr = $"请求时间：{DateTime.Now}，花费时间：{spendTime}秒，请求Url：{requestUrl}，请求参数：{requestParam}，请求头：{headers}，异常信息：{exMsgContent}{GetOperatorInfo()}";

                LogUtil.LogException(ex, logStr);
            }
            catch { }
        }

        #endregion


        /// <summary>
        /// 获取调用者基本信息
        /// </summary>
        /// <returns></returns>
        public string GetOperatorInfo()
        {
            string orginfo = "";
            try
            {
                // HttpContext.Current is null outside an ASP.NET request, for example in a console
                // host or on a thread without a request, and the result then stays empty.
                HttpContext context = HttpContext.Current;
                if (context != null)
                {
                    // Missing session keys print as empty text. If the session itself is
                    // unavailable, this access throws and the catch returns what was built so far,
                    // which is empty when this first line fails.
                    orginfo = $"。操作人：{context.Session["PersonName"]}[{context.Session["UserGuid"]}]";
                    orginfo += $"。客户端信息：{context.Session["ClientInfo"]}[IP：{context.Session["ClientIP"]}]";
                }
            }
            catch
            {
            }

            return orginfo;
        }
    }
}
