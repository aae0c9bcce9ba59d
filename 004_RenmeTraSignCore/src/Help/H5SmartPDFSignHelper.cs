using RenmeTra.Bizlogic.@global;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.EntityPro;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static RenmeTra.Bizlogic.EntitiesPro.PopplerPDFSignEntity;

namespace RenmeTra.Sign.Core.Help
{
    /// <summary>
    /// 智能签章的印章来源：CA设备或标证通（扫码），都返回 CASealInfo 列表的json，取不到时返回空串
    /// </summary>
    public static class H5SmartPDFSignHelper
    {
        /// <summary>
        /// 从CA设备读取印章（扩展参数与iWebNet的印章请求相同：LicenseKey、PDFType）
        /// </summary>
        public static string GetSealInfoByCA(string licenseKey, string pdfType)
        {
            var ca = TBContext.Instance.CAContext;
            // A failed CA init returns "", the same as having no seal, so callers cannot tell the
            // two apart.
            if (!ca.CAInit())
            {
                return "";
            }
            // This gives a JSON object with exactly the two keys LicenseKey and PDFType.
            string ext = JSONHelper.JsonSerializer(new Dictionary<string, string> { { "LicenseKey", licenseKey }, { "PDFType", pdfType } });
            return ca.cbase.GetSealInfo(ext);
        }

        /// <summary>
        /// 向标证通服务（MP_ActiveCodeURL）按锁号取印章，status.code为1时返回印章列表（index取印章GUID）
        /// </summary>
        public static string GetSealInfoByBZT(TBContext context)
        {
            // The token uses the UTF-8 bytes of AppSecret. A null secret is turned into an empty
            // byte array, so encoding it does not throw.
            var request = new BZTGetSealInfo.BZTGetSealInfoRequest
            {
                head = new BZTGetSealInfo.BZTGetSealInfoRequest.Head
                {
                    platformcode = context.ZBPlatFormCode,
                    timestamp = ComFunction.GetUTCTime(),
                    token = ComFunction.CreateToken(context.BasicDB.AppKey, Encoding.UTF8.GetBytes(context.BasicDB.AppSecret ?? ""))
                },
                @params = new BZTGetSealInfo.BZTGetSealInfoRequest.Params { dognum = context.CAContext.GetCertSN() }
            };
            string text = ComFunction.InvokePost(context.BasicDB.MP_ActiveCodeURL, JSONHelper.JsonSerializer(request));
            // An empty or null reply skips deserialization and is treated as a failure.
            var response = string.IsNullOrEmpty(text) ? null : JSONHelper.DeserializeObject<BZTGetSealInfo.BZTGetSealInfoResponse>(text);
            // A missing status, a code other than 1, or a null seal list all return "". An empty
            // seal list is not null and serializes to "[]".
            if (response?.status == null || response.status.code != 1 || response.custom?.seals == null)
            {
                return "";
            }
            return JSONHelper.JsonSerializer(response.custom.seals.Select(s => new CASealInfo
            {
                index = s.sealguid,
                sealguid = s.sealguid,
                sealname = s.sealname,
                sealtype = s.sealtype,
                sealdata = s.sealdata,
                sealimg = s.sealimg
            }).ToList());
        }
    }
}
