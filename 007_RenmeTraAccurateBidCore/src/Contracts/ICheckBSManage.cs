/*
 * Declares the manager contract for bid-document checks. It holds settable flags, OCR data and a
 * shared TBContext. Its operations locate and separate BD and ZB files, verify PDF signatures,
 * read OCR, XML and project data, build check titles, and call assessment and calculation
 * services. Many operations take either a CheckParamModel or a file path.
 */
using RenmeTra.AccurateBid.Core.Common;
using RenmeTra.Bizlogic.EntitiesPro;
using RenmeTra.Bizlogic.@global;
using System.Collections.Generic;
using Alvorio.QB.QingBiaoModel;
using RenmeTra.AccurateBid.Core.Models;
using RenmeTra.Modules.Core.Enums;

namespace RenmeTra.AccurateBid.Core.Contracts
{
    /// <summary>
    /// 投标文件精准评判的管理者接口
    /// </summary>
    public interface ICheckBSManage
    {
        #region 属性
        /// <summary>
        /// Seven settable members follow. As interface members they fix no backing storage or
        /// defaults, so each implementation supplies those.
        /// </summary>
        bool AutoShowSignForm { get; set; }
        bool HomePageQB { get; set; }
        bool IsInvokeAssessItemResultService { get; set; }
        bool IsInvokeCalculateService { get; set; }
        string LastCheckFuncCode { get; set; }
        List<OcrData> OcrDataList { get; set; }
        TBContext TBContext { get; set; }
        #endregion

        #region 规范重构后的

        /// <summary>
        /// 单个PDFSign SealCheck
        /// </summary>
        /// <param name="signCheckPDFInfos"></param>
        /// <returns></returns>
        Dictionary<string, Models.SealCheckDetail> CheckFaRenPDFSign(
            List<Models.SignCheckPDFInfo> signCheckPDFInfos);
        /// <summary>
        /// These overloads differ only in input: this one takes a string-to-string dictionary, the
        /// one below a SignCheckPDFInfo list. Both return seal check details keyed by string.
        /// </summary>
        Dictionary<string, Models.SealCheckDetail> CheckPDFSign(
            Dictionary<string, string> pdfDictionary);
        Dictionary<string, Models.SealCheckDetail> CheckPDFSign(List<SignCheckPDFInfo> signCheckPDFInfos);
        OcrData DeserializeOcrJsonData(string OcrJson);
        bool EndsWithFilter(string filePath, string qdFilter);
        bool ExistsZBQD(string zbqdPath);
        bool IsCheckQD(CheckParamModel checkInfo);
        List<Models.BSCheckTitle> GetAllCheckTitles();
        List<QingBiao_Set_DQCheckInfoMx> GetAllQBTitles();
        List<string> GetAllCompanyNameList();
        Dictionary<string, string> GetAllIntelligentCheck(string IntelligentPath);
        Dictionary<string, string> GetBidDataByPSType(string IntelligentPath);
        string GetBSCheckTBFilePath();

        /// <summary>
        /// GetCheckListByPSType(智能化项目) 获取对应Proj的检查项
        /// </summary>
        /// <param name="IntelligentPath"></param>
        /// <param name="PSType"></param>
        /// <returns></returns>
        Dictionary<string, string> GetCheckListByPSType(string IntelligentPath, string PSType);

        Dictionary<string, string> GetKBInfo(CheckParamModel checkParams);
        /// <summary>
        /// filePath is optional and defaults to an empty string, so callers may pass only
        /// obtainFromEcon.
        /// </summary>
        LoginParams GetLoginParams(bool obtainFromEcon, string filePath = "");
        HyChooseInfo GetOcrjsonData(CheckParamModel checkParams);
        string GetReviewStandard(CheckParamModel checkInfo, string chkItemName);
        /// <summary>
        /// Because the result is a dictionary keyed by TBFileType, it holds at most one path per
        /// file type, for example a single entry for Encrpt_Econ.
        /// </summary>
        Dictionary<Enums.TBFileType, string> GetTBFilePath();
        List<string> GetUploadTBFilePath();
        AssessitemResult InitAssessitemResult(CheckParamModel checkParams);
        CalculateInfo InitCalculateInfo(CheckParamModel checkParams);
        /// <summary>
        /// Returns the list of check files and also hands back a path through the out parameter
        /// intelligentPath.
        /// </summary>
        List<Enums.BSCheckFile> IntelligentCheckPrepare(CheckParamModel checkInfo, out string intelligentPath);
        List<MarkList> InvokeAssessItemResultService(CheckParamModel checkParams);
        bool InvokeCalculateService(CheckParamModel checkParams);
        bool IsCheckedEcon();
        bool IsCompanyCheckPass();
        /// <summary>
        /// ZBQDPath is optional and defaults to an empty string.
        /// </summary>
        string QDImportCheck(string XMLPath, string ZBQDPath = "");
        /// <summary>
        /// Returns nothing directly. Both values read from the XML come back through out
        /// parameters, so callers must declare both.
        /// </summary>
        void ReadTBXmlInfo(string TBXmlPath, out string bsCreateGuid, out string bsJqm);
        /// <summary>
        /// ifShowKZJ is optional and defaults to false, so callers that omit it get the false case.
        /// </summary>
        List<Models.BSCheckTitle> ResetCheckTitles(List<Enums.BSCheckFile> listCheckFile, string XMType, bool IsCheckQD, bool ifShowKZJ = false);
        /// <summary>
        /// 对标段文件进行文件分离
        /// </summary>
        /// <param name="BDFilePath"></param>
        /// <returns>返回分离后的始末文件路径</returns>
        string SeparateBD(string BDFilePath);
        /// <summary>
        /// Returns a string and also fills zbInfo through an out parameter.
        /// </summary>
        string SeparateZB(string ZBFilePath, out ZBFileInfo zbInfo);
        string ValidProjectInfo(CheckParamModel checkInfo);
        bool ValiSelectFile(string filepath, string openFilefiler);
        #endregion
        /// <summary>
        /// Declared after the region, it takes the same CheckParamModel as ValidProjectInfo and
        /// also returns a string.
        /// </summary>
        string CheckFile(CheckParamModel checkInfo);
    }
}
