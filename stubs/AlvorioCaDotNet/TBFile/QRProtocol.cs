// Stand-in for the QR / mobile-certificate protocol classes of the CA library AlvorioCaDotNet.TBFile: the JSON
// messages posted to the mobile-certificate service (createQR / queryQRResult) and to the local CA web service.
// Only the members the suite uses; serialised with Newtonsoft.Json.
using System;
using System.Collections.Generic;

namespace AlvorioCaDotNet.TBFile
{
    public class HeadBean
    {
        public string appkey { get; set; }
        public string token { get; set; }
        public long timestamp { get; set; }
    }

    public class SignBean
    {
        public string org { get; set; }
        public string signed { get; set; }
        public string cert { get; set; }
        public string desc { get; set; }
    }

    public class DecryBean
    {
        public string org { get; set; }
        public string encryed { get; set; }
    }

    public class CertObject
    {
        public string dognum { get; set; }
        public string sn { get; set; }
        public string cn { get; set; }
        public string dn { get; set; }
        public string yxq { get; set; }
        public string skid { get; set; }
        public string signcert { get; set; }
        public string decryptcert { get; set; }
        public string devicenum { get; set; }
        public string GetSealInfo { get; set; }
    }

    public class QRInfo
    {
        public string des { get; set; }
        public string qrcodetype { get; set; }
        public string platformcode { get; set; }
        public CertObject certobject { get; set; }
        public List<SignBean> signatureobjects { get; set; } = new List<SignBean>();
        public List<DecryBean> decryptobjects { get; set; } = new List<DecryBean>();
        public Dictionary<string, string> ext { get; set; } = new Dictionary<string, string>();
    }

    public class CustomBean
    {
        public string qrcodeid { get; set; }
        public string qrstatus { get; set; }
        public object content { get; set; }
        public QRInfo qrinfo { get; set; }
    }

    public class StatusBean
    {
        public string code { get; set; }
        public string text { get; set; }
    }

    /// <summary>A request: head plus the QR body.</summary>
    public class TBFileCAQuery
    {
        public HeadBean head { get; set; }
        public CustomBean body { get; set; }
    }

    /// <summary>The service's answer: status plus the QR record.</summary>
    public class TBFileCAQRResponse
    {
        public StatusBean status { get; set; }
        public CustomBean custom { get; set; }
    }

    /// <summary>A QR request made from the CA parameters (QrCodeType, PlatformCode, AppKey; the rest go to ext).</summary>
    public class TBFileCAContext : TBFileCAQuery
    {
        public static TBFileCAContext getInstance(Dictionary<string, string> param)
        {
            param = param ?? new Dictionary<string, string>();
            var context = new TBFileCAContext
            {
                head = new HeadBean { appkey = Get(param, "AppKey") },
                body = new CustomBean { qrinfo = new QRInfo { qrcodetype = Get(param, "QrCodeType"), platformcode = Get(param, "PlatformCode") } }
            };
            foreach (var p in param)
            {
                if (p.Key != "AppKey" && p.Key != "QrCodeType" && p.Key != "PlatformCode")
                {
                    context.body.qrinfo.ext[p.Key] = p.Value;
                }
            }
            context.RefreshToken();
            return context;
        }

        /// <summary>New request token and time stamp (UTC seconds).</summary>
        public void RefreshToken()
        {
            head.token = Guid.NewGuid().ToString("N");
            head.timestamp = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        static string Get(Dictionary<string, string> d, string k) => d.TryGetValue(k, out var v) ? v : null;
    }
}
