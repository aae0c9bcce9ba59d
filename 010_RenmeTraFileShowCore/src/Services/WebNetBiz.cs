/*
 * Bridges browser requests to a local CA (certificate) library and a PDF seal component. Startup
 * code reads "CAType" and "PDFType" from the shared iWebContext parameters to create those
 * components. HandleRequest then runs the operation named by a query's qrcodetype and writes
 * results back into the same request object. Results are stored in its certobject, signature or
 * decrypt lists, or ext dictionary. Calls into the CA library can be forced onto a dedicated STA
 * thread. Responses carry a CORS header tied to the viewer page, callers are limited to loopback,
 * and log4net output goes to dated files.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using RenmeTra.FileShow.Core.Models;
using RenmeTra.Bizlogic.global;
using Nancy;
using log4net;
using log4net.Appender;
using log4net.Layout;
using RenmeTra.FileShow.Core.Helper;

using AlvorioCaDotNet;
using AlvorioCaDotNet.TBFile;
using static Alvorio.ZTB.WebControls.EpDocShowCtl;
using System.Reflection;
using Nancy.Responses;
using Nancy.Json;
using log4net.Config;
using System.Text;

namespace RenmeTra.FileShow.Core.Services
{
    /// <summary>
    /// Holds no per-instance state; every member is static, so the CA type, sign-mode string and
    /// component instances are shared by all requests handled by the process.
    /// </summary>
    public class WebNetBiz
    {
        /// <summary>
        /// Set only by the "SetOFDSignMode" request and read back by "GetOFDSignMode"; it stays
        /// null until the first set.
        /// </summary>
        public static string strOSignInfo;
        /// <summary>
        /// Logger of the default log4net repository; InitLog4netCfg attaches the same file appender
        /// there, so these messages reach the iWebNet log files.
        /// </summary>
        public static log4net.ILog EpCALogger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Numeric CA type shared by all requests; it keeps 999 until InitCaType or a "CAType"
        /// request sets it, and CAInit and VerifyData pass it to the CA library.
        /// </summary>
        static int intCaType = 999;

        /// <summary>
        /// Call once at startup, before requests arrive, so that Cabase and PDFBase exist. Each key
        /// is optional and a missing key leaves the matching component unset.
        /// </summary>
        public static void InitCaType()
        {
            if (iWebContext.Instance.Dic_Param.ContainsKey("CAType"))
            {
                EpCALogger.InfoFormat("HttpServer init CaType is {0}", iWebContext.Instance.Dic_Param["CAType"]);
                // int.Parse throws on a non-numeric value, which aborts the rest of
                // initialization, including the PDF setup below.
                intCaType = int.Parse(iWebContext.Instance.Dic_Param["CAType"]);
                iWebContext.Instance.Cabase = AlvoRioCA.GetCAInstance(intCaType);
                // Routes the CA library's own log messages into EpCALogger through Cabase_LogInfo.
                iWebContext.Instance.Cabase.LogInfo += Cabase_LogInfo;
            }
            if (iWebContext.Instance.Dic_Param.ContainsKey("PDFType"))
            {
                EpCALogger.InfoFormat("HttpServer init PDFType is {0}", iWebContext.Instance.Dic_Param["PDFType"]);
                // The '+' is reflection syntax for a nested type, so "PDF" plus the configured
                // suffix names a class nested inside EpDocShowCtl.
                string typeName = "Alvorio.ZTB.WebControls.EpDocShowCtl+PDF" + iWebContext.Instance.Dic_Param["PDFType"];
                Type ttype = Assembly.Load("AlvorioCaDotNet").GetType(typeName);
                // The empty string array is passed as the constructor argument array, so the
                // parameterless constructor is used; "as IPdf" yields null when the type does not
                // implement IPdf.
                if (ttype != null)
                    iWebContext.Instance.PDFBase = Activator.CreateInstance(ttype, new string[0]) as IPdf;
            }

        }

        /* 本地接收到 CA 库的日志*/
        private static void Cabase_LogInfo(CABase.LogLevel loglevel, string info)
        {
            // Maps CA library levels onto log4net levels: Down_Req goes to Debug and Up_Rsp to
            // Error, while any level not listed is dropped.
            switch (loglevel)
            {
                case CABase.LogLevel.Down_Req:
                    EpCALogger.Debug(info);
                    break;
                case CABase.LogLevel.Info:
                    EpCALogger.Info(info);
                    break;
                case CABase.LogLevel.Warn:
                    EpCALogger.Warn(info);
                    break;
                case CABase.LogLevel.Up_Rsp:
                    EpCALogger.Error(info);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reads the whole stream as UTF-8 text in 1024-byte chunks and closes the stream, so it
        /// can be read only once.
        /// </summary>
        public static string ParseInput(System.IO.Stream s)
        {
            try
            {
                int byteCount = 0;
                byte[] body = new byte[1024];
                StringBuilder sb = new StringBuilder();
                // A single stateful Decoder is kept across reads, so a multi-byte UTF-8 character
                // split between two chunks is still decoded correctly instead of turning into
                // replacement characters.
                System.Text.Decoder decoder = System.Text.Encoding.UTF8.GetDecoder();
                // Sized for the worst case of one 1024-byte chunk, so GetChars never overruns the
                // buffer.
                char[] chars = new char[System.Text.Encoding.UTF8.GetMaxCharCount(body.Length)];
                while ((byteCount = s.Read(body, 0, 1024)) > 0)
                {
                    int charCount = decoder.GetChars(body, 0, byteCount, chars, 0);
                    sb.Append(chars, 0, charCount);
                }
                s.Flush();
                s.Close();
                s.Dispose();
                return sb.ToString();
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Runs the operation named by qrinfo.qrcodetype on the current Cabase or on AlvoRioCA, and
        /// fills the answer into the same request object, which the caller serializes back. A
        /// request without body or qrinfo is ignored. Unknown names fall to the default branch.
        /// </summary>
        public static void HandleRequest(TBFileCAQuery request)
        {
            if (request.body == null || request.body.qrinfo == null)
            {
                return;
            }
            string qrcodetype = request.body.qrinfo.qrcodetype;
            switch (qrcodetype)
            {
                case "CAType":
                    intCaType = int.Parse(request.body.qrinfo.platformcode);
                    // Reuses the CA instance already held by TBContext when it has the same type;
                    // otherwise a new instance is created. Unlike InitCaType, this branch attaches
                    // no LogInfo handler.
                    if (TBContext.Instance.CAContext.CAType == intCaType)
                    {
                        iWebContext.Instance.Cabase = TBContext.Instance.CAContext.cbase;
                    }
                    else
                    {
                        iWebContext.Instance.Cabase = AlvoRioCA.GetCAInstance(intCaType);
                    }
                    EpCALogger.Info("Change CAType To:" + intCaType);
                    break;

                case "CAInit":

                    // Both initializations run before the check, so CertInit is attempted even if
                    // CAInit fails; qrstatus becomes "1" only when both return 1.
                    int retCode = RunFunc(() => iWebContext.Instance.Cabase.CAInit(intCaType));
                    int initCert = RunFunc(() => iWebContext.Instance.Cabase.CertInit(0, "", ""));
                    if (retCode == 1 && initCert == 1)
                    {
                        request.body.qrstatus = "1";
                    }
                    else
                    {
                        request.body.qrstatus = "0";
                    }
                    break;

                case "ClientSignCertSN":
                    // This null check recurs in most branches so the single requested field can be
                    // written without the caller sending an empty certobject.
                    if (request.body.qrinfo.certobject == null)
                    {
                        request.body.qrinfo.certobject = new CertObject();
                    }
                    request.body.qrinfo.certobject.sn = iWebContext.Instance.Cabase.GetCertSN();
                    break;

                case "ClientSignCertCN":
                    if (request.body.qrinfo.certobject == null)
                    {
                        request.body.qrinfo.certobject = new CertObject();
                    }
                    request.body.qrinfo.certobject.cn = iWebContext.Instance.Cabase.GetCertUnitName();
                    break;

                case "SignCert":
                    if (request.body.qrinfo.certobject == null)
                    {
                        request.body.qrinfo.certobject = new CertObject();
                    }
                    request.body.qrinfo.certobject.signcert = iWebContext.Instance.Cabase.GetCertConext();
                    break;

                case "EncCert":
                    if (request.body.qrinfo.certobject == null)
                    {
                        request.body.qrinfo.certobject = new CertObject();
                    }
                    request.body.qrinfo.certobject.decryptcert = iWebContext.Instance.Cabase.GetCertEncrypt();
                    break;

                case "DeviceNum":
                    if (request.body.qrinfo.certobject == null)
                    {
                        request.body.qrinfo.certobject = new CertObject();
                    }
                    request.body.qrinfo.certobject.devicenum = iWebContext.Instance.Cabase.GetDeviceNum();
                    break;

                case "CertSubjectKeyID":
                    if (request.body.qrinfo.certobject == null)
                    {
                        request.body.qrinfo.certobject = new CertObject();
                    }
                    request.body.qrinfo.certobject.skid = iWebContext.Instance.Cabase.GetCertSKID();
                    break;

                case "QianZhangInfo":
                    string SealType = Convert.ToString(request.body.qrinfo.ext["PDFType"]);
                    // Several seal types may be joined with '@'. For example, "A@B" tries "A"
                    // first and tries "B" only if "A" gives no image.
                    if (SealType.Contains("@"))
                    {
                        string[] sealtypelist = SealType.Split('@');
                        for (int i = 0; i < sealtypelist.Length; i++)
                        {
                            // The lambda reads the loop variable i, but RuninSTAThread joins its
                            // thread before returning, so i cannot advance while GetSeal runs.
                            if (RuninSTAThread(() => GetSeal(sealtypelist[i].ToString(), request)) == true)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        bool res2 = RuninSTAThread(() => GetSeal(SealType, request));
                    }
                    break;

                case "CertYouXiaoQi":
                    if (request.body.qrinfo.certobject == null)
                    {
                        request.body.qrinfo.certobject = new CertObject();
                    }
                    request.body.qrinfo.certobject.yxq = iWebContext.Instance.Cabase.GetCertValidDate();
                    break;

                case "SignData":

                    // Each entry's org text is signed and the result is stored in signed on the
                    // same object; the signing certificate is then returned alongside. A null
                    // signatureobjects list throws here.
                    for (int i = 0; i < request.body.qrinfo.signatureobjects.Count; i++)
                    {
                        SignBean signa = request.body.qrinfo.signatureobjects[i];
                        signa.signed = RunFunc(() => iWebContext.Instance.Cabase.SignData(signa.org, (short)0));
                    }
                    if (request.body.qrinfo.certobject == null)
                    {
                        request.body.qrinfo.certobject = new CertObject();
                    }
                    request.body.qrinfo.certobject.signcert = iWebContext.Instance.Cabase.GetCertConext();
                    break;

                case "VerifyData":
                    // CAInit is called directly here, not through RunFunc, and its return value is
                    // not checked before verifying.
                    iWebContext.Instance.Cabase.CAInit(intCaType);
                    for (int i = 0; i < request.body.qrinfo.signatureobjects.Count; i++)
                    {
                        SignBean signa = request.body.qrinfo.signatureobjects[i];
                        // desc receives the verification result for each entry, which pairs its
                        // org data, cert and signed value.
                        signa.desc = RunFunc(() =>
                             iWebContext.Instance.Cabase.DataVerify(signa.org, signa.cert, signa.signed, (short)0, "", (short)0, (short)0));
                    }
                    break;

                case "Encrypt":
                    if (request.body.qrinfo.certobject == null)
                    {
                        request.body.qrinfo.certobject = new CertObject();
                    }
                    request.body.qrinfo.certobject.decryptcert = iWebContext.Instance.Cabase.GetCertEncrypt();
                    for (int i = 0; i < request.body.qrinfo.decryptobjects.Count; i++)
                    {
                        // CertPath is read once per entry and is the same for all of them; with an
                        // empty decryptobjects list it is never read.
                        string strCertPath = Convert.ToString(request.body.qrinfo.ext["CertPath"]);
                        DecryBean decry = request.body.qrinfo.decryptobjects[i];
                        decry.encryed = iWebContext.Instance.Cabase.GetEncryptSK(decry.org, strCertPath);
                    }
                    break;

                case "Decrypt":
                    for (int i = 0; i < request.body.qrinfo.decryptobjects.Count; i++)
                    {
                        DecryBean decry = request.body.qrinfo.decryptobjects[i];
                        // Reverses the Encrypt branch: each entry's encryed value is decrypted
                        // into org.
                        decry.org = iWebContext.Instance.Cabase.GetDecryptSK(decry.encryed);
                    }
                    break;

                case "Bfjg":
                    if (request.body.qrinfo.certobject == null)
                    {
                        request.body.qrinfo.certobject = new CertObject();
                    }
                    request.body.qrinfo.certobject.dn = iWebContext.Instance.Cabase.GetCertDN("");
                    break;

                case "CheckPin":
                    string pwd = request.body.qrinfo.ext["pwd"];
                    string ret = null;
                    // Runs on an STA thread; the "pwd" entry is then overwritten with the check
                    // result, so the caller receives the result under the key it used to send the
                    // PIN.
                    ret = WebNetBiz.RuninSTAThread(() => iWebContext.Instance.Cabase.CheckUserPin(pwd).ToString());
                    request.body.qrinfo.ext["pwd"] = ret;
                    break;

                case "SetOFDSignMode":
                    strOSignInfo = "";
                    string signmode = Convert.ToString(request.body.qrinfo.ext["signmode"]);
                    string pn = Convert.ToString(request.body.qrinfo.ext["pn"]);
                    string certid = Convert.ToString(request.body.qrinfo.ext["certid"]);
                    string appkey = Convert.ToString(request.body.qrinfo.ext["appkey"]);
                    string appsecret = Convert.ToString(request.body.qrinfo.ext["appsecret"]);
                    // The five values are stored as one '&'-joined string in the shared static
                    // field. Every later GetOFDSignMode request, from any caller, reads this value
                    // until the next set.
                    strOSignInfo = signmode + "&" + pn + "&" + certid + "&" + appkey + "&" + appsecret;
                    request.body.qrinfo.ext["res"] = "1";
                    break;

                case "GetOFDSignMode":
                    request.body.qrinfo.ext["res"] = strOSignInfo;
                    break;

                case "CheckTempPwd":
                    try
                    {
                        // res is written only on the two failure paths: "1000" when no certificate
                        // SN is returned and "2000" when the library throws. On success ext["res"]
                        // keeps whatever value the caller sent.
                        AlvoRioCA.EpCertInit(0, "", "");
                        string SN= AlvoRioCA.GetCertSN();    //判断临时口令是否可用
                        if (string.IsNullOrEmpty(SN))
                        {
                            request.body.qrinfo.ext["res"] = "1000";
                        }
                    }
                    catch (Exception)
                    {
                        request.body.qrinfo.ext["res"] = "2000";
                    }
                    
                    break;
                case "GetSealInfo":
                    if (request.body.qrinfo.certobject == null)
                    {
                        request.body.qrinfo.certobject = new CertObject();
                    }
                    // ToString throws if "sealinfoext" is present with a null value; the lookup
                    // itself depends on the ext collection's indexer.
                    string sealinfoext = request.body.qrinfo.ext["sealinfoext"].ToString();
                    string res = WebNetBiz.RuninSTAThread(() => iWebContext.Instance.Cabase.GetSealInfo(sealinfoext));
                    request.body.qrinfo.certobject.GetSealInfo = res;
                    break;

                case "iWebOAMac":
                    // This branch and the ones after it call static AlvoRioCA helpers and do not
                    // touch Cabase. Their inputs and outputs pass only through ext keys.
                    string iWebOAMac = AlvoRioCA.GetiWebOAMac(request.body.qrinfo.ext["MacMode"]);
                    request.body.qrinfo.ext["Mac"] = iWebOAMac;
                    break;

                case "Mac":
                    string Mac = AlvoRioCA.GetMac(request.body.qrinfo.ext["MacMode"]);
                    request.body.qrinfo.ext["Mac"] = Mac;
                    break;

                case "iWebOAIp":
                    string OAIp = AlvoRioCA.GetiWebOAIp();
                    request.body.qrinfo.ext["Ip"] = OAIp;
                    break;

                case "ActiveIp":
                    string ActiveIp = AlvoRioCA.GetActiveIp();
                    request.body.qrinfo.ext["Ip"] = ActiveIp;
                    break;

                case "HardID":
                    string HardID = AlvoRioCA.EpGetHardDiskID();
                    request.body.qrinfo.ext["HardID"] = HardID;
                    break;
                case "HostName":
                    string HostName = AlvoRioCA.GetHostName();
                    request.body.qrinfo.ext["HostName"] = HostName;
                    break;

                case "DriverVersion":
                    string DriverVersion = AlvoRioCA.GetDriverVersion(request.body.qrinfo.ext["DQCode"]);
                    request.body.qrinfo.ext["DriverVersion"] = DriverVersion;
                    break;

                default:
                    // Fills several certobject fields, signs every signature entry and decrypts
                    // every decrypt entry in one pass. Any exception, including a null certobject
                    // or list, is swallowed, so fields set before the failure stay filled and the
                    // rest are left as sent.
                    try
                    {
                        request.body.qrinfo.certobject.devicenum = iWebContext.Instance.Cabase.GetDeviceNum();
                        request.body.qrinfo.certobject.dognum = iWebContext.Instance.Cabase.GetCertSN();
                        request.body.qrinfo.certobject.signcert = iWebContext.Instance.Cabase.GetCertConext();
                        request.body.qrinfo.certobject.decryptcert = iWebContext.Instance.Cabase.GetCertEncrypt();
                        for (int i = 0; i < request.body.qrinfo.signatureobjects.Count; i++)
                        {
                            SignBean signa = request.body.qrinfo.signatureobjects[i];
                            signa.signed = iWebContext.Instance.Cabase.SignData(signa.org, (short)0);
                        }
                        for (int i = 0; i < request.body.qrinfo.decryptobjects.Count; i++)
                        {
                            DecryBean decry = request.body.qrinfo.decryptobjects[i];
                            decry.org = iWebContext.Instance.Cabase.GetDecryptSK(decry.encryed);
                        }
                    }
                    catch
                    {

                    }

                    break;
            }
        }

        /// <summary>
        /// Makes sure PDFBase matches pdftype and then writes the seal end time and image into ext.
        /// It returns true only when an image string is obtained.
        /// </summary>
        public static bool GetSeal(string pdftype, TBFileCAQuery request)
        {
            // An empty pdftype keeps the current PDFBase. A new instance is created only when none
            // exists or the current class name does not end with "PDF" plus pdftype, so repeated
            // calls with the same type reuse one instance.
            if (!string.IsNullOrEmpty(pdftype) && (iWebContext.Instance.PDFBase == null || !iWebContext.Instance.PDFBase.GetType().Name.EndsWith(("PDF" + pdftype))))
            {
                string typeName = "Alvorio.ZTB.WebControls.EpDocShowCtl+PDF" + pdftype;
                Type ttype = Assembly.Load("AlvorioCaDotNet").GetType(typeName);
                if (ttype != null)
                    iWebContext.Instance.PDFBase = Activator.CreateInstance(ttype, new string[0]) as IPdf;
            }
            string LicenseKey = Convert.ToString(request.body.qrinfo.ext["LicenseKey"]);
            // Clears values left by an earlier attempt, such as the previous type in an '@' list,
            // so the Add calls below find no existing keys. The removal is keyed on "QZEndTime"
            // alone.
            if (request.body.qrinfo.ext.ContainsKey("QZEndTime"))
            {
                request.body.qrinfo.ext.Remove("QZEndTime");
                request.body.qrinfo.ext.Remove("Image");
            }
            if (iWebContext.Instance.PDFBase != null)
            {
                string endTime = iWebContext.Instance.PDFBase.GetQZEndTime(LicenseKey);
                request.body.qrinfo.ext.Add("QZEndTime", endTime);
                string img1 = iWebContext.Instance.PDFBase.GetImgStr(0, LicenseKey);
                request.body.qrinfo.ext.Add("Image", img1);
                // The end time is added even when the image is empty, so a failed attempt still
                // leaves its QZEndTime and Image entries in ext.
                if (string.IsNullOrEmpty(img1))
                {
                    return false;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Chooses by a global switch whether the call runs on a dedicated STA thread or directly
        /// on the calling thread; the result is the same either way.
        /// </summary>
        public static T RunFunc<T>(Func<T> func)
        {
            T result=default(T);
            if (BasicDB.Instance.EnableIWebNetThread)
            {
                result = RuninSTAThread(() => func());
            }
            else
            {
                result = func();
            }
            return result;
        }
        /// <summary>
        /// Runs func on a new background thread in a single-threaded apartment and blocks until it
        /// finishes. Components that require STA can then be used from request threads, and the
        /// background flag keeps the thread from holding the process open.
        /// </summary>
        public static T RuninSTAThread<T>(Func<T> func)
        {
            T result = default(T);
            Exception error = null;
            // The result and any exception are captured through the closure, because a thread
            // cannot return a value or propagate an exception to its starter.
            Thread thread1 = new Thread(new ThreadStart(() => { try { result = func(); } catch (Exception ex) { error = ex; } }));
            thread1.IsBackground = true;
            thread1.SetApartmentState(ApartmentState.STA);
            thread1.Start();
            thread1.Join();
            if (error != null)
            {
                // The wrapping keeps the original message and sets the original exception as
                // InnerException, so its stack trace can still be inspected.
                throw new Exception(error.Message, error);
            }
            return result;
        }
        /// <summary>The origin of the viewer page (PDFShowHelper.GetH5Address), the one page that calls this service from the browser.</summary>
        public static string ViewerOrigin
        {
            get { return new Uri(new PDFShowHelper().GetH5Address()).GetLeftPart(UriPartial.Authority); }
        }
        /// <summary>
        /// Builds a 200 JSON response whose body is written lazily by Nancy through the Contents
        /// delegate. The CORS header lets only the viewer origin read the response in a browser.
        /// </summary>
        public static Response GenResponse(string str)
        {
            //搜索CORS，Chrome、Firefox、Opera、Safari、IE10进行说明
            Response response = new Response() { Headers = { { "Access-Control-Allow-Origin", ViewerOrigin } }, ContentType = "application/json", StatusCode = HttpStatusCode.OK, Contents = stream =>
                    {
                        // Disposing the StreamWriter also disposes the response stream it wraps,
                        // so nothing can be written to the stream after this block.
                        using (
                            var writer = new StreamWriter(stream))
                        {
                            writer.Write(str);
                            writer.Flush();


                        }
                    } };

            return response;
        }
        /// <summary>
        /// Exact addresses allowed to call the service; only the IPv4 loopback is listed.
        /// </summary>
        private static string[] ALLOW_HOST = { "127.0.0.1" };
        public static void IsVaildateRequest(Request request)
        {
            bool isAllowed = false;
            string host = request.UserHostAddress.Split(':')[0];
            foreach (string str in ALLOW_HOST)
            {
                if (host.Equals(str))
                {
                    isAllowed = true;
                    break;
                }
            }
            if (!isAllowed)
            {
                throw new Exception("access denied.");
            }
        }
        #region 日志

        /// <summary>
        /// Creates a separate log4net repository with a daily rolling file. Call it once per
        /// process, since log4net refuses to create the same repository name twice.
        /// </summary>
        public static void InitLog4netCfg(log4net.Core.Level level)
        {
            var hierarchy = (log4net.Repository.Hierarchy.Hierarchy)LogManager.CreateRepository("Rep_iWebNet");
            RollingFileAppender appender = new RollingFileAppender();

            appender.Name = "App_File_iWebNet";

            appender.AppendToFile = true;
            // With StaticLogFileName false, this folder is combined with DatePattern, so each file
            // is named from the date digits followed by iWebNet.log inside LogFiles.
            appender.File = string.Format($@"LogFiles/");
            appender.ImmediateFlush = true;
            // With date rolling, this caps how many old files are kept at 30.
            appender.MaxSizeRollBackups = 30;
            appender.StaticLogFileName = false;
            appender.DatePattern = @"yyyyMMdd'iWebNet.log'";
            appender.RollingStyle = RollingFileAppender.RollingMode.Date;

            PatternLayout patternLayout = new PatternLayout();

            patternLayout.ConversionPattern = "%d %-5p - %m%n";  //格式

            // Layouts and appenders apply their settings only in ActivateOptions, so it must run
            // after all properties are set and before the appender is used.
            patternLayout.ActivateOptions();
            appender.Layout = patternLayout;
            appender.Encoding = Encoding.UTF8;
            appender.ActivateOptions();
            hierarchy.Root.Level = level;

            hierarchy.Root.AddAppender(appender);
            hierarchy.Configured = true;
            // Attaches the same appender to the default repository as well, so EpCALogger and the
            // logger fetched below write to the same file.
            BasicConfigurator.Configure(appender);
            iWebContext.Instance.myLogger = LogManager.GetLogger("Logger");
        }
        #endregion

    }

}
