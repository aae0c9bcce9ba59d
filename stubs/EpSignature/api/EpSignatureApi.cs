// Stand-in for EpSignature.epsignature.api.EpSignatureApi of the signing SDK (vendor DLL, not served). The SDK's seal
// engine (sealing, seal reading, keyword search) is not here: signing calls refuse with an error, queries find no seals
// and no keywords. The viewer resources come from this assembly (Resources/generic, a plain viewer page).
using System;
using System.Collections.Generic;
using System.IO;
using EpSignature.epsignature.bean.req;
using EpSignature.epsignature.utils;

namespace EpSignature.epsignature.api
{
    public class EpSignatureApi
    {
        private const string NoEngine = "签章SDK不可用：未安装签章引擎";

        // Without the engine the server, key and document access are not used.
        public EpSignatureApi(string serverUrl, string appKey, DefaultOutImpl outImpl)
        {
        }

        /// <summary>An action of the viewer page (JSON); without the engine every action answers a failure.</summary>
        public string doAction(string action)
        {
            return "{\"success\":false,\"msg\":\"" + NoEngine + "\"}";
        }

        /// <summary>Embedded viewer resource by manifest name (EpSignature.Resources.generic....), or null.</summary>
        public static Stream getResource(string name)
        {
            return typeof(EpSignatureApi).Assembly.GetManifestResourceStream(name);
        }

        public static void setPlatFormConfig(string appKey, string appSecret)
        {
        }

        public static void setIsPreSignValid(bool isPreSignValid)
        {
        }

        public static FileStream pdfSignInfoByPosWithFileStream(string pdfPath, string signData, string sealInfo, List<MultiPageWithUnfxiedPosSignReq.Position> positions, Dictionary<string, object> config)
        {
            throw new InvalidOperationException(NoEngine);
        }

        public static FileStream pdfSignInfoByPosWithFileStream(string pdfPath, string signImg, string signData, string sealInfo, MultiPageSignReq.Position position, Dictionary<string, object> config)
        {
            throw new InvalidOperationException(NoEngine);
        }

        public static FileStream pdfSignByKeywordWithFileStream(string pdfPath, string signImg, string signData, string sealInfo, string keyWord, Dictionary<string, object> config)
        {
            throw new InvalidOperationException(NoEngine);
        }

        /// <summary>Keyword positions as {"data":[{"positions":[...]}]}; "" = none found.</summary>
        public static string getKeyWordPositions(string pdfPath, List<string> keyWords)
        {
            return "";
        }

        public static string getKeyWordPositions(string pdfPath, List<string> keyWords, List<PageRange> pageRanges)
        {
            return "";
        }

        /// <summary>Seals in the PDF as a JSON list; the stand-in reads none.</summary>
        public static string getSignInfoList(string pdfPath)
        {
            return "[]";
        }

        public static Dictionary<int, int> inspectSealCountByPage(string pdfPath)
        {
            return new Dictionary<int, int>();
        }

        public static string verifyValidOfPDFSeal(string pdfPath)
        {
            return "[]";
        }
    }
}
