using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Runtime.CompilerServices;
using Alvorio.Minonor.Api.MinonorSaas.model;
using Alvorio.Minonor.Api.MinonorSaas.util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Alvorio.Minonor.Api.MinonorSaas
{
    /// <summary>
    /// Client of the Minonor SaaS service. Its address, app id/secret and platform code come from the host program's
    /// appSettings (MinonorCloudUrl, MinonorAppId, MinonorAppSecret, MinonorPlatformCode). Each call posts
    /// "params=&lt;request JSON&gt;" to MinonorCloudUrl + rest/trader/minonor/v1/&lt;call name in lower case&gt; with
    /// two credentials: "Authorization: Bearer &lt;access token&gt;" fetched from rest/oauth2/token (client
    /// credentials, kept until it expires) and "ClientAuthToken", a token signed with the app secret that carries
    /// the SHA-256 digest of the params. A refused token request comes back as the call's header.
    /// </summary>
    public class MinonorSaaSClient
    {
        /// <summary>
        /// This cache is shared by every instance and thread and keyed by server and app id. Each
        /// entry holds a token and the UTC time it stops being used, and it is guarded by locking
        /// the dictionary itself.
        /// </summary>
        static readonly Dictionary<string, KeyValuePair<string, DateTime>> accessTokens = new Dictionary<string, KeyValuePair<string, DateTime>>();

        readonly string serverUrl;
        readonly string appId;
        readonly string appSecret;
        readonly string platformCode;

        public MinonorSaaSClient()
        {
            var settings = ConfigurationManager.AppSettings;
            serverUrl = settings["MinonorCloudUrl"];
            if (string.IsNullOrEmpty(serverUrl))
            {
                throw new ConfigurationErrorsException("appSettings MinonorCloudUrl is not set");
            }
            // The trailing slash lets the fixed paths be appended directly.
            if (!serverUrl.EndsWith("/"))
            {
                serverUrl += "/";
            }
            // A missing id or secret becomes an empty string, so the token request still goes out
            // and its refusal is returned from each call.
            appId = settings["MinonorAppId"] ?? "";
            appSecret = settings["MinonorAppSecret"] ?? "";
            // This may stay null, and then no platformcode is added.
            platformCode = settings["MinonorPlatformCode"];
        }

        public ExtractAnBiaoYaoQiuResponse ExtractAnBiaoYaoQiu(ExtractAnBiaoYaoQiuRequest request) => Send<ExtractAnBiaoYaoQiuResponse>(request);
        /// <summary>
        /// It takes no request and posts an empty object to the common path, not the minonor one.
        /// </summary>
        public IPAddressResponse getIPAddress() => Send<IPAddressResponse>(new JObject(), "rest/trader/common/v1/getipaddress");
        public TBFileCheckApplyResponse tbFileCheck(TBFileCheckApplyRequest request) => Send<TBFileCheckApplyResponse>(request);
        public TBFileCheckApplyResponse getTBFileCheckList(TBFileCheckApplyRequest request) => Send<TBFileCheckApplyResponse>(request);
        public TBFileCheckPointResponse getTBFileCheckPointList(TBFileCheckPointRequest request) => Send<TBFileCheckPointResponse>(request);
        public TBFileCheckResultResponse getTBFileCheckResult(TBFileCheckResultRequest request) => Send<TBFileCheckResultResponse>(request);
        public ScanCheckResponse checkPDF(PDFCheckRequest request) => Send<ScanCheckResponse>(request);
        public ScanCheckResponse checkOcr(OcrCheckRequest request) => Send<ScanCheckResponse>(request);
        public SaaSResponse checkPDFAsync(PDFCheckRequest request) => Send<SaaSResponse>(request);
        /// <summary>
        /// Each request is prepared on its own and gets its own filestream. The batch then goes out
        /// as one call under requestlist.
        /// </summary>
        public SaaSResponse checkPDFBatchAsync(List<PDFCheckRequest> requests)
        {
            var list = new JArray();
            foreach (var request in requests)
            {
                list.Add(Prepare(request));
            }
            return Send<SaaSResponse>(new JObject { ["requestlist"] = list });
        }
        /// <summary>
        /// This call uses a fixed v2 path instead of the name-derived one.
        /// </summary>
        public ScanCheckResponse getAsyncPDFResult(PDFCheckRequest request) => Send<ScanCheckResponse>(request, "rest/trader/jyzj/v2/getasyncpdfresult");
        public SealResponse getSealByPDF(SealRequest request) => Send<SealResponse>(request);
        public SaaSResponse checkNegative(NegativeRequest request) => Send<SaaSResponse>(request);
        public SaaSResponse checkYSHJNegative(NegativeRequest request) => Send<SaaSResponse>(request);
        public NegativeResponse getNegativeList(NegativeRequest request) => Send<NegativeResponse>(request);
        public NegativeResponse getYSHJNegativeList(NegativeRequest request) => Send<NegativeResponse>(request);
        public NegativeResponse getNegativeInfo(NegativeRequest request) => Send<NegativeResponse>(request);
        public SensitiveResponse checkSensitive(SensitiveRequest request) => Send<SensitiveResponse>(request);
        public SensitiveResponse getSensitiveList(SensitiveRequest request) => Send<SensitiveResponse>(request);
        public SaaSResponse CheckModelTemp(ModelTempRequest request) => Send<SaaSResponse>(request);
        public SaaSResponse getClusterNumber(ClusterRequest request) => Send<SaaSResponse>(request);
        public SaaSResponse getExchangeRate(ExchangeRateRequest request) => Send<SaaSResponse>(request);
        public SaaSResponse sendGuid(GuidRequest request) => Send<SaaSResponse>(request);
        public SaaSResponse getDanWeiBasicInfo(EnterpriseRequest request) => Send<SaaSResponse>(request);
        public SaaSResponse setDanWeiBasicInfo(SetEnterpriseRequest request) => Send<SaaSResponse>(request);
        public SaaSResponse GetChainDanWei(ChainRequest request) => Send<SaaSResponse>(request);
        public SaaSResponse getChainJSGCZhongBiao(ChainRequest request) => Send<SaaSResponse>(request);
        public SaaSResponse getChainJSGCContract(ChainRequest request) => Send<SaaSResponse>(request);
        public SaaSResponse getChainZFCGZhongBiao(ChainRequest request) => Send<SaaSResponse>(request);
        public SaaSResponse addAttachInfo(AddSpaceAttachRequest request) => Send<SaaSResponse>(request);
        public SaaSResponse delAttachInfo(DelSpaceAttachRequest request) => Send<SaaSResponse>(request);
        public SaaSResponse getTracingSource(TracingSourceRequest request) => Send<SaaSResponse>(request);
        public SaaSResponse getAverageJiaoyiTime(AverageJiaoyiRequest request) => Send<SaaSResponse>(request);
        public SaaSResponse getChainTenderAnnQuaInqueryAnn(ChainAnnRequest request) => Send<SaaSResponse>(request);
        public SaaSResponse getChainTenderAnnQuaInqueryAnnDetail(ChainAnnDetailRequest request) => Send<SaaSResponse>(request);

        /// <summary>
        /// Without path, the URL comes from the calling method's name through CallerMemberName;
        /// getNegativeList posts to rest/trader/minonor/v1/getnegativelist. Renaming a public
        /// method therefore changes its endpoint, and calls must come straight from the wrapper,
        /// not through a helper.
        /// </summary>
        T Send<T>(object request, string path = null, [CallerMemberName] string call = null) where T : SaaSResponse, new()
        {
            JObject param = Prepare(request);
            // A platformcode the request already carries wins over the configured one.
            if (!string.IsNullOrEmpty(platformCode) && param["platformcode"] == null)
            {
                param["platformcode"] = platformCode;
            }
            // The digest must be taken over exactly this text, since it is what gets posted.
            // Formatting it differently would break the match.
            string paramsJson = param.ToString(Formatting.None);

            string accessToken = GetAccessToken(out string refusal);
            if (accessToken == null)
            {
                // A refusal comes back as T, with its header taken from the reply, or code -1 and
                // the reply text.
                return SaaSResponse.Parse<T>(refusal);
            }
            var headers = new Dictionary<string, string>
            {
                { "Authorization", "Bearer " + accessToken },
                { "ClientAuthToken", TokenUtil.createToken(appId, appSecret, new Dictionary<string, string> { { "digest", TokenUtil.sha256Hex(paramsJson) } }) }
            };
            string url = serverUrl + (path ?? "rest/trader/minonor/v1/" + call.ToLowerInvariant());
            return SaaSResponse.Parse<T>(HttpClientUtil.postBody(url, "params=" + Uri.EscapeDataString(paramsJson), headers));
        }

        /// <summary>The request as JSON; a local file named by filepath (or url) goes along as base64 filestream.</summary>
        static JObject Prepare(object request)
        {
            // A JObject is used as is, so a filestream added below also lands in the caller's
            // object.
            JObject param = request as JObject ?? JObject.FromObject(request);
            foreach (var key in new[] { "filepath", "url" })
            {
                string path = (string)param[key];
                // An existing filestream is kept, and filepath is tried before url, so url is read
                // only when filepath gave nothing. A url that is not an existing local file is
                // passed on unchanged.
                if (string.IsNullOrEmpty((string)param["filestream"]) && !string.IsNullOrEmpty(path) && File.Exists(path))
                {
                    param["filestream"] = Convert.ToBase64String(File.ReadAllBytes(path));
                }
            }
            return param;
        }

        /// <summary>The cached access token, or a new one; null (with the reply in refusal) when the service refuses.</summary>
        string GetAccessToken(out string refusal)
        {
            refusal = null;
            string key = serverUrl + "|" + appId;
            // The token request runs inside the lock, so concurrent callers wait for one fetch
            // rather than each fetching.
            lock (accessTokens)
            {
                if (accessTokens.TryGetValue(key, out var cached) && cached.Value > DateTime.UtcNow)
                {
                    return cached.Key;
                }
                string reply = HttpClientUtil.postBodyToken(serverUrl + "rest/oauth2/token",
                    "client_id=" + Uri.EscapeDataString(appId) + "&client_secret=" + Uri.EscapeDataString(appSecret) + "&grant_type=client_credentials");
                var token = SaaSResponse.Parse<AccessTokenResponse>(reply);
                // A refused reply is not cached, so the next call asks again.
                if (string.IsNullOrEmpty(token.getAccess_token()))
                {
                    refusal = reply;
                    return null;
                }
                // The token is kept 60 seconds short of its stated lifetime: expires_in 7200 is
                // reused for 7140 seconds, and 60 or less is never reused.
                accessTokens[key] = new KeyValuePair<string, DateTime>(token.getAccess_token(), DateTime.UtcNow.AddSeconds(Math.Max(0, token.getExpires_in() - 60)));
                return token.getAccess_token();
            }
        }
    }
}
