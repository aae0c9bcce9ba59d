/*
 * Builds login-side items from the shared TBContext: a CA request context, its parameter
 * dictionary, QR code bitmaps and a JSON user record. GetCAContextRequest depends on
 * CAParamInstance, which takes the CA parameters from the context's CAContext and sets QrCodeType
 * to 1. It then adds one signature entry whose origin text is the Base64 of the current UTC time.
 * ConvertImage and D_UserInfo stand alone.
 */
using AlvorioCaDotNet.TBFile;
using AlvorioWinLib.Common;
using EpSignature;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.@global;
using static RenmeTra.Bizlogic.Golobal;
using RenmeTra.Bizlogic.Profile;
using RenmeTra.Login.Service.Contracts;
using RenmeTra.Login.Service.Helper;
using RenmeTra.Skin.Contracts;
using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Drawing;
using ThoughtWorks.QRCode.Codec;
using RenmeTra.Bizlogic.Util;

namespace RenmeTra.Login.Service.Services
{
    public class LoginManage : ILoginManage
    {
       
        public TBContext TBContext { get; set; }

        string STR_MP_SERVERURL = RenmeTra.Bizlogic.@global.BasicDB.Instance.MP_ServerURL;
    
        public LoginManage(TBContext context)
        {
            TBContext = context;
        }

        /// <summary>
        /// 获取注册信息     
        /// </summary>
        public TBFileCAContext GetCAContextRequest()
        {
            TBFileCAContext CaContext = TBFileCAContext.getInstance(CAParamInstance());
            CaContext.body.qrinfo.des = "获取证书信息";
            SignBean sign = new SignBean();
            // The origin text is the Base64 form of the UTC time's string representation, so it
            // changes with every request.
            sign.org = RenmeTra.Bizlogic.Common.ComFunction.EncodeBase64(RenmeTra.Bizlogic.Common.ComFunction.GetUTCTime().ToString());
            CaContext.body.qrinfo.signatureobjects.Add(sign);
            return CaContext;
        }

        public Dictionary<string, string> CAParamInstance()
        {
            Dictionary<string, string> dicParam = TBContext.CAContext.CAParamInstance();
            // The indexer overwrites any QrCodeType already present instead of throwing, as Add
            // would.
            dicParam["QrCodeType"] = "1";
            return dicParam;
        }

        

        public Bitmap ConvertImage(string strContent)
        {
            try
            {
               QRCodeEncoder qrcodeEncoder = new QRCodeEncoder();
                qrcodeEncoder.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.BYTE;
                // Scale 5 sets each QR module to 5 pixels; byte mode takes arbitrary text, and
                // level M is the medium error-correction level.
                qrcodeEncoder.QRCodeScale = 5;
                qrcodeEncoder.QRCodeVersion = 0;
                qrcodeEncoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.M;
                Bitmap excess = qrcodeEncoder.Encode(strContent);
                return excess;
            }
            catch (Exception e)
            {
                // Encoding errors are logged and reported as null, so callers must check for null
                // before drawing.
                Log.Error("ConvertImage:" + e.Message.ToString());
                return null;
            }
        }

        public string D_UserInfo(TBTool_User u)
        {
            Dictionary<string, string> dicUser = new Dictionary<string, string>();
            dicUser.Add("userguid", u.UserGuid);
            dicUser.Add("phone", u.Phone);
            dicUser.Add("passwordsha", u.Password);
            // Both dates come from SystemHelper's clock, not from DateTime.Now.
            DateTime date = new Helper.SystemHelper().NowTime();
            dicUser.Add("loginDate", date.Date.ToString());
            // Both dates are truncated to midnight and written with the current culture's DateTime
            // format. The limit is 31 days later, so a login on Jan 10 gives a limit of Feb 10.
            dicUser.Add("limitDate", date.Date.AddDays(31).ToString());
            return JsonConvert.SerializeObject(dicUser);
        }

    }
}
