/*
 * Performs QR-code scan login against the MP server. GetQRImage builds a request through
 * LoginManage and posts it to createQR. It keeps the returned qrcodeid and the request in fields,
 * then renders the QR content into a frozen WPF BitmapImage. picTime_Tick depends on that state:
 * it reuses the stored request head and qrcodeid to query queryQRResult. When the status is "02"
 * it fills AdvanceTBGlobalInfo.gUser from the scan result and returns it through u. GetQRImage
 * must therefore run before picTime_Tick.
 */
using AlvorioCaDotNet.TBFile;

using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.Core.Models;
using RenmeTra.Login.Service.Contracts;
using RenmeTra.Login.Service.Helper;
using RenmeTra.Login.Service.Services;
using Newtonsoft.Json;
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Media.Imaging;

namespace RenmeTra.Login.Service.Login
{
    public class ScanCodeLogin : IScanLoginService
    {
        /// <summary>
        /// Written by GetQRImage and sent by picTime_Tick to identify which QR code to poll.
        /// </summary>
        private string strQRInfoCode;
        /// <summary>
        /// Created in GetQRImage. picTime_Tick reads its head and stores the scan's qrinfo into its
        /// body.
        /// </summary>
        private TBFileCAContext request;

        private ILoginManage loginmanage;

        /// <summary>
        /// The instance builds its own LoginManage from the given context instead of receiving one.
        /// </summary>
        public ScanCodeLogin(Bizlogic.global.TBContext context)
        {
            this.loginmanage = new LoginManage(context);
        }

        /// <summary>
        /// Encodes the bitmap as PNG into memory. With OnLoad caching the pixels are read during
        /// EndInit, so the stream can be disposed when the using block ends. Freeze lets the image
        /// be used from other threads.
        /// </summary>
        private BitmapImage ConvertBitmapToBitmapImage(System.Drawing.Bitmap bitmap)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                bitmap.Save(memoryStream, ImageFormat.Png);
                memoryStream.Position = 0;

                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = memoryStream;
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();
                bitmapImage.Freeze();

                return bitmapImage;
            }
        }

        /// <summary>
        /// Read from BasicDB once, when the instance is created.
        /// </summary>
        private string STR_MP_SERVERURL = Bizlogic.global.BasicDB.Instance.MP_ServerURL;

        public BitmapImage GetQRImage()
        {
            // Each call starts from a fresh request, and its token is refreshed once before the
            // retry loop.
            request = loginmanage.GetCAContextRequest();

            BitmapImage image = null;
            // With maxRetries 2 the loop runs at most twice: retryCount goes 1, then 2, and 2 < 2
            // stops it. Each failed attempt sleeps one second, and if both fail the method returns
            // null.
            int retryCount = 0;
            int maxRetries = 2;
            request.RefreshToken();
            do
            {
                retryCount++;
                RtnMsg rtnMsg;
                string strData = ComFunction.PostMsg(string.Format("{0}/rest/mcert/frame/qrinfo/createQR", STR_MP_SERVERURL), System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(request)));
                if (string.IsNullOrEmpty(strData))
                {
                    rtnMsg = RtnMsg.Error("", "服务器返回值为空");
                }
                else
                {
                    // An empty body becomes an error RtnMsg; any non-empty body is wrapped with
                    // code "1" and then checked through IsGood.
                    rtnMsg = new RtnMsg("1", strData);
                }
                if (rtnMsg.IsGood)
                {
                    TBFileCAQRResponse caResponse = JsonConvert.DeserializeObject<TBFileCAQRResponse>(rtnMsg.RtnContent);
                    // A response without custom data waits one second. The continue jumps to the
                    // loop condition, so it still uses up an attempt.
                    if (caResponse.custom == null)
                    {
                        System.Threading.Thread.Sleep(1000);
                        continue;
                    }
                    strQRInfoCode = caResponse.custom.qrcodeid;
                    string qrContent;
                    // Without server-supplied content, the QR code carries only the id as minimal
                    // JSON. For example, id "abc" gives {"qrcodeid":"abc"}.
                    if (caResponse.custom.content == null)
                    {
                        qrContent = "{\"qrcodeid\":\"" + strQRInfoCode + "\"}";
                    }
                    else
                    {
                        qrContent = caResponse.custom.content.ToString();
                    }
                    image = ConvertBitmapToBitmapImage(loginmanage.ConvertImage(qrContent));
                    break;
                }
                else
                {
                    System.Threading.Thread.Sleep(1000);
                }
            } while (retryCount < maxRetries);

            return image;
        }

        public bool picTime_Tick(ref TBTool_User u, Bizlogic.global.BasicDB basicDB)
        {
            // A new query object carries the stored request's head, with a fresh UTC timestamp,
            // and the qrcodeid from GetQRImage.
            TBFileCAQuery request = new TBFileCAQuery();
            request.head = this.request.head;
            request.head.timestamp = ComFunction.GetUTCTime();
            request.body = new CustomBean();
            request.body.qrcodeid = strQRInfoCode;
            string strData = ComFunction.PostMsg(string.Format("{0}/rest/mcert/frame/qrinfo/queryQRResult", STR_MP_SERVERURL), System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(request)));
            RtnMsg rtnMsg;
            if (string.IsNullOrEmpty(strData))
            {
                rtnMsg = RtnMsg.Error("", "服务器返回值为空");
            }
            else
            {
                rtnMsg = new RtnMsg("1", strData);
            }
            if (rtnMsg.IsGood)
            {
                TBFileCAQRResponse caResponse = JsonConvert.DeserializeObject<TBFileCAQRResponse>(rtnMsg.RtnContent);
                // Only status "02" counts as success. An empty response, missing custom data or
                // any other status returns false, so the caller can poll again.
                if (caResponse.custom != null && caResponse.custom.qrstatus == "02")
                {
                    this.request.body.qrinfo = caResponse.custom.qrinfo;
                    var certobject = this.request.body.qrinfo.certobject;
                    var ext = this.request.body.qrinfo.ext;

                    // The global user is filled in only when it has no name or is the guest "游客".
                    // An existing named user is returned unchanged as a success.
                    if (string.IsNullOrEmpty(AdvanceTBGlobalInfo.gUser.UserName) || AdvanceTBGlobalInfo.gUser.UserName == "游客")
                    {
                        AdvanceTBGlobalInfo.gUser.CertDogNum = certobject.dognum;
                        // For BZT login the mobile number from ext becomes the LoginID. The detail
                        // lookup runs only when a user guid is already known. Name and company are
                        // taken from ext only if the lookup left the name empty, and exceptions
                        // inside that try are ignored.
                        if (basicDB.GetAdvancedLoginType().Contains(Bizlogic.Core.Enums.ProLoginType.BZT))
                        {
                            AdvanceTBGlobalInfo.gUser.LoginID = ext["usermobile"];
                            AdvanceTBGlobalInfo.gUser.LoginType = "BZT";
                            if (!string.IsNullOrEmpty(AdvanceTBGlobalInfo.gUser.UserGuid))
                            {
                                try
                                {
                                    string Gdata = "";
                                    ProLoginHelper.GetUserDetail(AdvanceTBGlobalInfo.gUser.UserGuid, ext["usermobile"], AdvanceTBGlobalInfo.gUser.CertDogNum, ref Gdata);
                                    if (string.IsNullOrEmpty(AdvanceTBGlobalInfo.gUser.UserName))
                                    {
                                        AdvanceTBGlobalInfo.gUser.UserName = ext["uname"];
                                        AdvanceTBGlobalInfo.gUser.CompanyName = ext["unitname"];
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                        // Set for every user that reaches this branch, whether or not the BZT
                        // steps ran.
                        AdvanceTBGlobalInfo.gUser.IsLogin = true;
                    }

                    // u receives the global user object itself, as held in
                    // AdvanceTBGlobalInfo.gUser.
                    u = AdvanceTBGlobalInfo.gUser;
                    return true;
                }
            }
            return false;
        }
    }
}
