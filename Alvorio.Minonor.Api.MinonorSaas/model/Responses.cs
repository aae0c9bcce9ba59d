using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static Alvorio.Minonor.Api.MinonorSaas.model.SaaSResponse;

namespace Alvorio.Minonor.Api.MinonorSaas.model
{
    // Replies of the SaaS service: {"header":{"code","text"},"custom":{...}}. "custom" (an object, or JSON text of
    // one) fills the response's fields by name; a reply without a header gets code "-1" and the reply text.

    [JsonObject(MemberSerialization.Fields)]
    public class ResponseHeader
    {
        string code;
        string text;
        public ResponseHeader() { }
        public ResponseHeader(string code, string text) { this.code = code; this.text = text; }
        public string getCode() => code;
        public string getText() => text;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class SaaSResponse
    {
        /// <summary>
        /// The serializer ignores this field so a header key inside custom cannot overwrite it.
        /// Parse sets it from the reply's own header.
        /// </summary>
        [JsonIgnore] ResponseHeader header;
        public ResponseHeader getHeader() => header;

        /// <summary>
        /// This never throws on a malformed reply. Without a JSON object carrying an object header,
        /// the result has code -1 and the reply as text, null when the reply is null.
        /// </summary>
        public static T Parse<T>(string reply) where T : SaaSResponse, new()
        {
            JObject jo = null;
            try { jo = JObject.Parse(reply ?? ""); } catch (JsonException) { }
            var headerToken = jo?["header"] as JObject;
            if (headerToken == null)
            {
                return new T { header = new ResponseHeader("-1", reply) };
            }
            JToken custom = jo["custom"];
            if (custom != null && custom.Type == JTokenType.String)
            {
                // A custom given as text is parsed, and text that is not JSON leaves the response
                // with its defaults.
                try { custom = JToken.Parse((string)custom); } catch (JsonException) { custom = null; }
            }
            // A missing custom, or one that is not an object, also gives the defaults. Fields
            // absent from custom keep their initial values, so pre-filled objects and lists stay
            // non-null.
            var response = custom is JObject customObject ? customObject.ToObject<T>() : new T();
            response.header = headerToken.ToObject<ResponseHeader>();
            return response;
        }

        /// <summary>
        /// Null or JSON null gives null, a string gives its text and anything else gives its JSON
        /// text; a number 5 gives "5".
        /// </summary>
        internal static string Text(JToken token) => token == null || token.Type == JTokenType.Null ? null : token.Type == JTokenType.String ? (string)token : token.ToString();
    }

    [JsonObject(MemberSerialization.Fields)]
    public class AccessTokenResponse : SaaSResponse
    {
        string access_token;
        /// <summary>
        /// This is in seconds, and the client reuses the token for 60 seconds less.
        /// </summary>
        int expires_in;
        public string getAccess_token() => access_token;
        public int getExpires_in() => expires_in;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class ExtractAnBiaoYaoQiuResponse : SaaSResponse
    {
        /// <summary>
        /// JToken accepts either a string or a structure from the service, and the getter returns
        /// text either way.
        /// </summary>
        JToken anbiaoyaoqiuresult;
        public string getAnBiaoYaoQiuResult() => Text(anbiaoyaoqiuresult);
    }

    [JsonObject(MemberSerialization.Fields)]
    public class IPAddressResultObject
    {
        string ipaddress;
        public string getIPAddress() => ipaddress;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class IPAddressResponse : SaaSResponse
    {
        /// <summary>
        /// This is pre-filled so the getter returns an object even when custom lacks this key.
        /// </summary>
        IPAddressResultObject ipaddressresult = new IPAddressResultObject();
        public IPAddressResultObject getIDPIPAddressResultObject() => ipaddressresult;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class TBFileCheckApplyInfoObject
    {
        string applyguid;
        public string getApplyguid() => applyguid;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class TBFileCheckApplyResponse : SaaSResponse
    {
        TBFileCheckApplyInfoObject applyinfo = new TBFileCheckApplyInfoObject();
        List<TBFileCheckApplyInfoObject> applyinfos = new List<TBFileCheckApplyInfoObject>();
        public TBFileCheckApplyInfoObject getTbFileCheckApplyInfoObject() => applyinfo;
        public List<TBFileCheckApplyInfoObject> getTbFileCheckApplyInfoObjects() => applyinfos;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class TBFileCheckPointInfoObject
    {
        string checkpointname;
        public string getCheckpointname() => checkpointname;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class TBFileCheckPointListObject
    {
        string applyguid;
        List<TBFileCheckPointInfoObject> checkpoints = new List<TBFileCheckPointInfoObject>();
        public string getApplyguid() => applyguid;
        public List<TBFileCheckPointInfoObject> getCheckPointInfoObjects() => checkpoints;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class TBFileCheckPointResponse : SaaSResponse
    {
        TBFileCheckPointListObject checkpointlist = new TBFileCheckPointListObject();
        public TBFileCheckPointListObject getTbFileCheckPointListObject() => checkpointlist;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class TBFileCheckResultInfoObject
    {
        JToken checkpointname;
        public string getCheckpointname() => Text(checkpointname);
        JToken abnormalcontentlist;
        public string getAbnormalcontentlist() => Text(abnormalcontentlist);
    }

    [JsonObject(MemberSerialization.Fields)]
    public class TBFileCheckResultListObject
    {
        string applyguid;
        List<TBFileCheckResultInfoObject> checkresults = new List<TBFileCheckResultInfoObject>();
        public string getApplyguid() => applyguid;
        public List<TBFileCheckResultInfoObject> getCheckResultInfoObjects() => checkresults;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class TBFileCheckResultResponse : SaaSResponse
    {
        TBFileCheckResultListObject checkresultlist = new TBFileCheckResultListObject();
        public TBFileCheckResultListObject getTbFileCheckResultListObject() => checkresultlist;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class ScanFileObject
    {
        JToken scanfileinfo;
        public string getScanfileinfo() => Text(scanfileinfo);
    }

    [JsonObject(MemberSerialization.Fields)]
    public class ScanCheckResponse : SaaSResponse
    {
        ScanFileObject pdfcheck = new ScanFileObject();
        ScanFileObject ocrcheck = new ScanFileObject();
        public ScanFileObject getPdfCheckObject() => pdfcheck;
        public ScanFileObject getOcrCheckObject() => ocrcheck;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class SealObject
    {
        JToken person_seal, seal, sign;
        public string getPerson_seal() => Text(person_seal);
        public string getSeal() => Text(seal);
        public string getSign() => Text(sign);
    }

    [JsonObject(MemberSerialization.Fields)]
    public class SealResponse : SaaSResponse
    {
        SealObject sealobject = new SealObject();
        public SealObject getSealObject() => sealobject;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class NegativeInfoObject
    {
        string negativeno, disablecontentname, disablecontent, chaptertitle, originals, explanation, law_basis, focus, judgment_basis;
        JToken abnormalcontent, extendinfo, block;
        public string getNegativeno() => negativeno;
        public string getDisablecontentname() => disablecontentname;
        public string getDisablecontent() => disablecontent;
        public string getAbnormalcontent() => Text(abnormalcontent);
        public string getExtendinfo() => Text(extendinfo);
        public string getChaptertitle() => chaptertitle;
        public string getOriginals() => originals;
        public string getExplanation() => explanation;
        public string getLaw_basis() => law_basis;
        public string getFocus() => focus;
        public string getJudgment_basis() => judgment_basis;
        public string getBlock() => Text(block);
    }

    [JsonObject(MemberSerialization.Fields)]
    public class NegativeResponse : SaaSResponse
    {
        /// <summary>
        /// Each call fills its own list, and the others stay empty.
        /// </summary>
        List<NegativeInfoObject> negativelst = new List<NegativeInfoObject>();
        List<NegativeInfoObject> negativeyshjlst = new List<NegativeInfoObject>();
        List<NegativeInfoObject> negativeinfolst = new List<NegativeInfoObject>();
        public List<NegativeInfoObject> getNegativelst() => negativelst;
        public List<NegativeInfoObject> getNegativeYSHJlst() => negativeyshjlst;
        public List<NegativeInfoObject> getNegativeInfolst() => negativeinfolst;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class SensitiveInfoObject
    {
        string content, pagenumber;
        public string getContent() => content;
        public string getPagenumber() => pagenumber;
    }

    [JsonObject(MemberSerialization.Fields)]
    public class SensitiveResponse : SaaSResponse
    {
        List<SensitiveInfoObject> sensitivelst = new List<SensitiveInfoObject>();
        public List<SensitiveInfoObject> getSensitivelst() => sensitivelst;
    }
}
