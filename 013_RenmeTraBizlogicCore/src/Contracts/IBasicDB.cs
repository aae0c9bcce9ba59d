/*
 * Declares a contract with one property per named value, mostly strings and bools with a few ints,
 * longs and enums, followed by lookup methods and a few void methods. The lookup methods return
 * DataView tables, strings, an int or a list. Get-only properties can be read but not assigned
 * through the contract, while get/set ones can be changed by any holder of the reference. Many
 * lookups take the same UseZBTempCode string, and a DQInfo string recurs in GetKaiBiaoInfo, the
 * reload methods and SoftWameAreaInfo.
 */
using Alvorio.Data;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.Core.Enums;
using System.Collections.Generic;
using System.Data;

namespace RenmeTra.Bizlogic.Core.Contracts
{
    /// <summary>
    /// An implementing class must provide every member below with the exact name, type and
    /// accessors. A get-only property here may still have a setter on the class, but code holding
    /// only an IBasicDB cannot use it.
    /// </summary>
    public interface IBasicDB
    {
        /// <summary>
        /// Writable through the interface, like every member declared with get and set. Code that
        /// reads it must allow for another holder of the same object having assigned it earlier.
        /// </summary>
        string StartAgreementUrl { get; set; }
        /// <summary>
        /// Read-only here, so callers can branch on it but cannot change it through this contract.
        /// </summary>
        bool AdvancedEdition { get; }
        /// <summary>
        /// A string, separate from GetAdvancedLoginType(), which returns a
        /// List&lt;ProLoginType&gt;. The contract itself does not link the two, so any agreement
        /// between them rests on the implementation.
        /// </summary>
        string AdvancedLoginType { get; set; }
        string AdvancedRollImagePath { get; set; }
        string AllowOpenVersion { get; }
        string Api_AutoLoginUrl { get; set; }
        string AppKey { get; set; }
        string AppName { get; }
        string AppSecret { get; set; }
        string AreaAliasName { get; }
        string AttachmentConfig { get; set; }
        string AttachmentFileTotalSize { get; set; }
        string AttachmentName { get; set; }
        string AttachmentNum { get; set; }
        string BanBenHao { get; }
        string BaoHanPlatCode { get; set; }
        string BaoHanRestUrl { get; set; }
        string BasicDBVersion { get; }
        bool BatchSignPositionSelect { get; }
        string BCShowZhiLiaoIP { get; set; }
        /// <summary>
        /// The BH_ members are writable. The T_BH_ members further down have some of the same
        /// suffixes (AppKey, AppSecret, RestUrl, YWAppKey, YWAppSecret, YWRestUrl) but are
        /// get-only, so only the BH_ set can be changed through this interface.
        /// </summary>
        string BH_AppKey { get; set; }
        string BH_AppSecret { get; set; }
        string BH_ProductCode { get; set; }
        string BH_RestUrl { get; set; }
        bool BH_ShowButton { get; set; }
        string BH_TBToolType { get; set; }
        string BH_YWAppKey { get; set; }
        string BH_YWAppSecret { get; set; }
        string BH_YWRestUrl { get; set; }
        string BiaoDuanTypeReset { get; set; }
        string BiaoQiaoLink { get; }
        string BiaoXunUrl { get; set; }
        /// <summary>
        /// One of several int-typed CAType members: Bid_CAType, BZT_CAType and EBUS_CAType are
        /// writable, whereas Origin_CAType is get-only.
        /// </summary>
        int Bid_CAType { get; set; }
        string Bid_KeyType { get; }
        string Bid_TB_CheckQDType { get; set; }
        bool Bid_TB_NeedUseMapUrl { get; set; }
        string BkContent { get; set; }
        string BkDetail { get; set; }
        string BkTitle { get; set; }
        string BlockChainIP { get; set; }
        string BQ_BuyVipUrl { get; set; }
        string BQ_ExchangeVIPUrl { get; set; }
        string BQ_OrderUrl { get; set; }
        string BQ_ProductGuid { get; set; }
        string BQ_RestUrl { get; set; }
        string BQ_Url { get; set; }
        string BqbkAllUrl { get; set; }
        string BQServiceUrl { get; set; }
        string BQUrlOpenType { get; set; }
        string BSCheckExcludeFilter { get; set; }
        string BZT_AppName { get; set; }
        string BZT_AppName_Frame { get; set; }
        string BZT_AppUrl { get; set; }
        int BZT_CAType { get; set; }
        string BZT_CreateTip { get; }
        bool BZT_IWebNetMode { get; set; }
        string BZT_PdfOpenType { get; set; }
        string BZT_SignMode { get; set; }
        string CA_CreateTip { get; }
        string CA_RestUrl { get; set; }
        string CA_VipResultUrl { get; set; }
        string CAApplyUrl { get; set; }
        string CADType { get; }
        /// <summary>
        /// Typed as the EpCAModeType enum rather than a string, so an assignment is checked at
        /// compile time against that enum. A cast can still store a numeric value that is not one
        /// of its named members.
        /// </summary>
        EpCAModeType CAModeType { get; set; }
        string CAProgressName { get; set; }
        bool CentralizedConfiguration { get; set; }
        string CheckBSMsgEx { get; set; }
        string CheckBSSelectType { get; }
        bool CheckNetZiLiao { get; set; }
        bool CompareXMJL { get; set; }
        string CompareXMJLExtName { get; set; }
        bool ConvertOriginalFile { get; }
        string CP_CalculateUrl { get; }
        string CryptType { get; set; }
        string DataFileVersion { get; }
        string DB_ProjectPassword { get; }
        /// <summary>
        /// Get-only and typed as ProviderType, so a caller cannot change it through this contract.
        /// </summary>
        ProviderType DB_ProviderType { get; }
        bool DisableRemoteJM { get; }
        int EBUS_CAType { get; set; }
        string EBUS_PdfOpenType { get; set; }
        string EconBDFileFilter { get; set; }
        string EconCheckSupportXMType { get; set; }
        string EconTBFileFilter { get; set; }
        string EconTBFileName { get; set; }
        string EconZBFileFilter { get; set; }
        string Emall_AppKey { get; set; }
        string Emall_AppSecret { get; set; }
        string EMPInitCAType { get; set; }
        bool EnableAsposeConvert { get; set; }
        bool EnableAutobakSetting { get; set; }
        bool EnableBSCheckCompanyNameLimit { get; set; }
        bool EnableCallEdgeFirst { get; set; }
        bool EnableCompressWordImage { get; set; }
        bool EnableEconFileHashCheck { get; set; }
        bool EnableFormatSetting { get; set; }
        bool EnableIWebNetThread { get; set; }
        bool EnableNewHtmlReplace { get; set; }
        bool EnableNodeShowNewMode { get; set; }
        bool EnableOFD { get; }
        bool EnableProjectFileOpenLimit { get; set; }
        bool EnableSilentDownLoadAssembly { get; set; }
        bool EnableTechOptimize { get; }
        bool EnableWPSSuffix { get; set; }
        string ENCAuthcode { get; set; }
        string ENCPort { get; set; }
        string ENCPostUrl { get; set; }
        string EncryMode { get; set; }
        string ENCSyscode { get; set; }
        string EnvelopeAlgorithm { get; set; }
        bool ExchangeModeButton { get; }
        string ExtendFileName { get; }
        string ExtWebserviceUrl { get; set; }
        string Fast_RestUrl { get; set; }
        string FileFilter { get; set; }
        /// <summary>
        /// An int, so it tops out at 2,147,483,647. ProjectBakSize and TbFileBakSize are long and
        /// can hold larger values, so copying one of them into this property needs an explicit cast
        /// that can overflow.
        /// </summary>
        int FileSize { get; set; }
        string FMQDAnalysisURL { get; }
        bool ForceStartNancy { get; }
        string FrmHomeType { get; set; }
        /// <summary>
        /// C# member names are case-sensitive, so lower-case names such as this one, isNewSign,
        /// nEconTBFileName, nTechTBFileName and sealsizeadjust must be matched with exactly this
        /// casing. An implementation spelled differently would not satisfy the interface.
        /// </summary>
        string frmNewNotice { get; set; }
        int GCMCSubLength { get; set; }
        bool GenDirectoryByFileCatalog { get; set; }
        string GetAllQyFunName { get; set; }
        string GetFastMakeUrl { get; set; }
        string GetSCKUrl { get; set; }
        int GoToPagePosOffset { get; set; }
        string H5_SignTip { get; set; }
        bool H5BatchSign { get; }
        string H5CommonSetButton { get; }
        bool H5HiddenSignContent { get; }
        bool H5HideLogo { get; set; }
        string H5PreSmartSignUrl { get; set; }
        bool H5SaveAsButton { get; }
        bool HandleTemplate { get; }
        bool HideExportZBQD { get; }
        bool HideHuiYuanButton { get; }
        bool HideImportDY { get; }
        bool HidePMYeJiSelector { get; set; }
        bool HideProjectBSCheck { get; }
        string HideProjectExport { get; set; }
        bool HideSaveAsEtbp { get; set; }
        bool HideScoreRequirementsBtn { get; }
        bool HideSignCheck { get; }
        bool HideUploadFile { get; }
        bool HideUserCompanyName { get; set; }
        bool HideZfTBTool { get; set; }
        string HomeDeskExtInfo { get; set; }
        string HuiYuanIP { get; set; }
        bool IfHideCADUrlShowCtl { get; set; }
        bool IfHideUserInfo { get; set; }
        bool IfHideVipInfo { get; set; }
        bool IfImportHistory { get; }
        bool IfIntelligentCheck { get; }
        bool IfLightPro { get; set; }
        bool IfNewVIPSystem { get; set; }
        bool IfProjectCheckVip { get; set; }
        bool IfReadDWForWDYH { get; set; }
        bool IfRecordUserPwd { get; set; }
        bool IfShowCustomerPM { get; set; }
        bool IfShowKZJCheckItem { get; set; }
        bool IfUsePopplerPdfSign { get; set; }
        string ImportSCKUrl { get; set; }
        string InitH5PdfOpenType { get; set; }
        string InitKeyWord { get; set; }
        string IntelligentAuthcode { get; }
        string IsCopyFromTBFile { get; }
        string IsFastMakeBS { get; set; }
        bool IsLocalHuiYuan { get; set; }
        bool IsMustOffice { get; }
        /// <summary>
        /// Typed as string although most Is-prefixed members here are bool, so callers compare its
        /// text instead of testing a flag. IsCopyFromTBFile, IsFastMakeBS, IsNeedCADogNum,
        /// IsNeedCheckAB, IsNeedTBRCertInfo, IsShowPBBF, IsShowRecord, IsSupportBatchImport,
        /// IsSupportBatchSign and IsSXF are strings too.
        /// </summary>
        string IsNeedAttachment { get; set; }
        bool IsDraveTroProject { get; }
        string IsNeedCADogNum { get; }
        string IsNeedCheckAB { get; set; }
        bool IsNeedCheckBS { get; }
        bool IsNeedCheckCA { get; }
        bool IsNeedCheckTech { get; }
        bool IsNeedMultiFilesAndByTech { get; }
        bool IsNeedErrorCompare { get; set; }
        bool IsNeedPaymentOrder { get; set; }
        bool IsNeedRelate { get; set; }
        bool IsNeedShowCatalog { get; }
        bool IsNeedShowPageNum { get; }
        string IsNeedTBRCertInfo { get; }
        string isNewSign { get; set; }
        bool IsNoNeedRLCompany { get; set; }
        bool IsNoNeedSelectPlatform { get; set; }
        bool IsNoNetShowDel { get; set; }
        bool IsNoShowBindComReadCA { get; set; }
        bool IsNotShowRegister { get; set; }
        bool IsPreSignValid { get; set; }
        bool IsPreviewBsShowSign { get; set; }
        bool IsSetSignTime { get; }
        bool IsShowCAMode { get; set; }
        bool IsShowHideRisk { get; }
        bool IsShowHomepageNotice { get; set; }
        string IsShowPBBF { get; }
        bool IsShowQiaoFaq { get; }
        string IsShowRecord { get; }
        bool IsShowScanFileUploadItem { get; }
        bool IsSMAlgorithm { get; }
        bool IsSpliteQB { get; }
        string IsSupportBatchImport { get; set; }
        string IsSupportBatchSign { get; set; }
        string IsSXF { get; }
        bool IsUploadBugLog { get; set; }
        bool IsUseCacheInfo { get; }
        bool IsUseEpReadFile { get; }
        bool IsUseQdModule { get; set; }
        bool IsUseSignType { get; set; }
        /// <summary>
        /// An int, not a bool, so any test on it is a numeric comparison.
        /// </summary>
        int IsZGYS { get; }
        bool IsZhongZhaoProject { get; }
        /// <summary>
        /// Get-only, while OrgIWebNetMode and BZT_IWebNetMode are writable bools, so only those two
        /// can be changed through this contract.
        /// </summary>
        bool IWebNetMode { get; }
        int JiaMi { get; set; }
        string JzTbCheck { get; set; }
        string KszjExt { get; set; }
        string LightCompareRegName { get; set; }
        string LightRootGuid { get; set; }
        string LightType { get; set; }
        string LYT_DomainName { get; set; }
        string LYT_RestUrl { get; set; }
        bool MachineKeyType { get; set; }
        string MainFormTitle { get; set; }
        string ManualUrl { get; set; }
        string MP_ActiveCodeURL { get; }
        string MP_BZTDownloadURL { get; }
        string MP_CAHtmlURL { get; }
        string MP_ServerURL { get; }
        string MultiZBQD { get; set; }
        bool MutualRecognitionSign { get; }
        string nEconTBFileName { get; set; }
        bool NeedAutoLogin { get; set; }
        bool NeedCheckLogin { get; set; }
        bool NeedLogUseRecord { get; set; }
        bool NeedShowLastLoginTime { get; set; }
        bool NeedStartLogin { get; set; }
        string NoCheckFBCodeArea { get; }
        bool NoNeedImportAttachment { get; }
        string nTechTBFileName { get; set; }
        string OptimizeFormatVersion { get; set; }
        bool OrgIWebNetMode { get; set; }
        string OrgPdfOpenType { get; set; }
        /// <summary>
        /// OrgTBFileSize and TBFileSize are writable ints. Each is paired with a get-only string,
        /// OrgTBFileSizeStage or TBFileSizeStage, so the stage text cannot be updated through the
        /// interface along with the size.
        /// </summary>
        int OrgTBFileSize { get; set; }
        string OrgTBFileSizeStage { get; }
        int Origin_CAType { get; }
        string PaymentType { get; set; }
        string PB_AssessitemResultUrl { get; set; }
        string PB_CalculateUrl { get; set; }
        string PdfDisplayCode { get; set; }
        string PdfOpenType { get; set; }
        int PDFStartPageIndex { get; set; }
        string PhoneNumber { get; set; }
        int PicHeight { get; }
        int PicMinDPI { get; }
        int PicWidth { get; }
        bool PostHardInfo { get; set; }
        string PreSmartSignType { get; set; }
        string ProductMainExe { get; }
        /// <summary>
        /// A long, unlike the int FileSize, TBFileSize and OrgTBFileSize, so it can hold sizes
        /// above 2,147,483,647.
        /// </summary>
        long ProjectBakSize { get; set; }
        string ProjectName { get; }
        bool ProjectNoAssignXiangMuBM { get; set; }
        string QdRuleCheck { get; set; }
        string QDZBFileExt { get; }
        string QZauthcode { get; set; }
        string QZSyscode { get; set; }
        string QZUrl { get; set; }
        string RealNameRest { get; set; }
        bool RepeatInitCA { get; set; }
        bool SaveOuterInfoLog { get; set; }
        bool ScanFileUploadMultipleImport { get; set; }
        string SCK_RestUrl { get; set; }
        string sealsizeadjust { get; set; }
        bool SendOutHyData { get; set; }
        bool SendOutOrgTBEcon { get; set; }
        string ShowAgreement { get; set; }
        string ShowAgreement_TimeLimit { get; set; }
        bool ShowExportTech { get; }
        bool ShowMergePdfButton { get; set; }
        string ShowNewsType { get; set; }
        bool ShowSCKButtons { get; set; }
        bool ShowSignCheckDetail { get; }
        string ShowZhiLiaoIP { get; set; }
        string SignfrmViewPDFTip { get; set; }
        string SignImgageResizeBaseWidth { get; set; }
        string SignMode { get; set; }
        string SmartSignDefaultSignPositions { get; set; }
        string SmartSignKeyWord { get; set; }
        string SmartSignPageRange { get; set; }
        string SmartSignType { get; set; }
        string SoftName { get; set; }
        string SoftWareArea { get; }
        string SoftWareAreaName { get; }
        bool StartTBDQParam { get; }
        int StepButtonType { get; }
        string SWB_RegLocation { get; set; }
        string SWB_RegLocation2 { get; set; }
        string SWB_SoftGuid { get; set; }
        string SWB_SoftName { get; set; }
        string SwitchDisplayType { get; set; }
        string SwitchSignMode { get; }
        string SXF_FirstName { get; }
        string SXF_SecondName { get; }
        string SynchronizeButtonName { get; set; }
        string SysName { get; }
        string SysSupport { get; }
        string T_Area_Name { get; }
        string T_BH_AppKey { get; }
        string T_BH_AppSecret { get; }
        string T_BH_RestUrl { get; }
        string T_BH_YWAppKey { get; }
        string T_BH_YWAppSecret { get; }
        string T_BH_YWRestUrl { get; }
        string T_CADDriver_Url { get; }
        string T_CADDriver_Version { get; }
        string T_CADName { get; }
        string T_Driver_Check { get; }
        string T_Driver_Name { get; }
        string T_Driver_Url { get; }
        string T_Driver_Version { get; }
        string T_H5_SignTip { get; }
        string T_Hide_HandSign { get; }
        string T_Hide_ViewHandSign { get; }
        string T_Login_AgreementUrl { get; set; }
        string T_Login_ForgetPwdUrl { get; set; }
        string T_Login_RegisterUrl { get; set; }
        string T_Login_SecretUrl { get; set; }
        string T_SHOW_Devtools { get; }
        string T_SHOW_Logo { get; }
        string T_SHOW_QUrl { get; }
        string T_SupportUrl { get; }
        string T_Url_BJMKB { get; set; }
        string T_XiaoQiaoLink { get; }
        long TbFileBakSize { get; set; }
        string TBFileCount { get; set; }
        int TBFileSize { get; set; }
        string TBFileSizeStage { get; }
        string TBFileUploadIP { get; }
        string TechABFilter { get; set; }
        string TechAnalysisUrl { get; set; }
        string EpSimilarityUrl { get; set; }
        string EpSimilarityAppKey { get; set; }
        string EpSimilarityAppSecret { get; set; }
        string MinonorCloudUrl { get; set; }
        string TechCheckNodeName { get; set; }
        string TechManualMakeType { get; }
        string TechTBFileName { get; set; }
        string ThemeType { get; set; }
        /// <summary>
        /// A writable int, whereas WebServiceTimeout is get-only, so only this timeout value can be
        /// adjusted through the contract.
        /// </summary>
        int TimeoutSecond { get; set; }
        string TP_PaymentRestUrl { get; set; }
        string TP_PaymentWebServiceUrl { get; set; }
        string TP_ToolOrderRestUrl { get; set; }
        string UnionCenferNodeName { get; set; }
        string UpdateVersion { get; }
        string UploadJudgeIP { get; }
        string ViewHtmlURL { get; set; }
        bool ViewPDFHideSignButton { get; }
        /// <summary>
        /// Typed as the ProVipBuyType enum, like CAModeType, so it takes that enum's values rather
        /// than free text.
        /// </summary>
        ProVipBuyType Vip_BuyType { get; set; }
        string VipCheckFunction { get; set; }
        string VipName { get; set; }
        string WeakenedFunctionType { get; set; }
        string WebFrontUrl { get; }
        string WebServiceCertIP { get; set; }
        string WebServiceIP { get; set; }
        int WebServiceTimeout { get; }
        string WordToPdfUrl { get; }
        string WXServiceAddress { get; set; }
        bool XiaQuChanged { get; }
        string XiaQuCode { get; }
        string XSDCheckArea { get; set; }
        string ZBAnalysisURL { get; }
        string ZBDUrl { get; set; }
        string ZBEconType { get; set; }
        string ZfTBTool { get; }
        string ZhQ_AreaCode { get; set; }
        string ZhQ_AreaName { get; set; }
        string ZhQ_Guid { get; set; }
        string ZhQ_ProvinceCode { get; set; }
        string ZiZhiCodes { get; set; }
        string ZJYInterfaceUrl { get; set; }
        bool SmartSignIsNotEnterPassWord { get; set; }
        bool IsUseWebViewTwo { get; set; }

        /// <summary>
        /// Returns a List&lt;ProLoginType&gt;, the only lookup here that yields a generic list
        /// instead of a DataView or a scalar.
        /// </summary>
        List<ProLoginType> GetAdvancedLoginType();

        /// <summary>
        /// The optional parameters default to IsUnJMFile = true and areaName = "". C# compiles
        /// default values into each call site, so changing a default here only affects callers
        /// after they are recompiled.
        /// </summary>
        string GetAllFileFilter(string[] endFilter, bool IsUnJMFile = true,string areaName="");

        /// <summary>
        /// Takes a config name, an orgConfigVal, the UseZBTempCode and a
        /// CommonDataRow2&lt;SoftBasicInfo&gt; row, and returns a string. It is the only member
        /// that takes that generic row type.
        /// </summary>
        string GetBasinConfig(string configName, string orgConfigVal, string UseZBTempCode, CommonDataRow2<SoftBasicInfo> oRow);

        /// <summary>
        /// Parameterless, like GetFileSuffixs, GetFrameConfig, GetPdfOpenTypeSwitch, GetSoftWares
        /// and OpenFBList, and each of them returns a DataView. Callers can narrow or order a
        /// DataView through its RowFilter and Sort properties.
        /// </summary>
        DataView GetCheckBSInfo();

        /// <summary>
        /// Shares the configName and UseZBTempCode parameters with GetBasinConfig, but takes no row
        /// or original value.
        /// </summary>
        string GetConfigFromFBList(string configName, string UseZBTempCode);

        /// <summary>
        /// GetFileFilter and GetFileSizeLimit take the same UseZBTempCode and DisplayType pair; the
        /// first returns a string and the second an int.
        /// </summary>
        string GetFileFilter(string UseZBTempCode, string DisplayType);

        /// <summary>
        /// The optional tag defaults to an empty string. The int result has the same 2,147,483,647
        /// ceiling as FileSize.
        /// </summary>
        int GetFileSizeLimit(string UseZBTempCode, string DisplayType, string tag = "");

        DataView GetFileSuffixs();

        DataView GetFrameConfig();

        /// <summary>
        /// UseZBTempCode defaults to an empty string and compareType to CompareType.NONE. A
        /// four-argument call therefore passes only Area, DQInfo, BDType and XMType.
        /// </summary>
        DataView GetKaiBiaoInfo(string Area, string DQInfo, string BDType, string XMType, string UseZBTempCode = "",CompareType compareType = CompareType.NONE);

        /// <summary>
        /// Overloaded by parameter count: with only id it returns a DataView, and with id plus
        /// keyName the overload below returns a single string.
        /// </summary>
        DataView GetKaiBiaoInfoByID(string id);

        string GetKaiBiaoInfoByID(string id, string keyName);

        /// <summary>
        /// GetNaviInfo and GetNaviType take the same strTemplateCode, returning a DataView and a
        /// string respectively.
        /// </summary>
        DataView GetNaviInfo(string strTemplateCode);

        string GetNaviType(string strTemplateCode);

        DataView GetPdfOpenTypeSwitch();

        DataView GetSaveItems(string UseZBTempCode);

        DataView GetSoftWares();

        DataView GetSXFKBInfo(string UseZBTempCode);

        DataView OpenFBList();

        /// <summary>
        /// Returns nothing, as do the other reload methods and SwitchPdfOpenType, so any effect
        /// they have can only be seen through other members of the implementation.
        /// </summary>
        void ReloadBasicInfoExt();

        /// <summary>
        /// Same (DQInfo, UseZBTempCode = "") signature as ReloadBasinInfo below, so a one-argument
        /// call leaves UseZBTempCode empty.
        /// </summary>
        void ReloadBasicInfoOnStepNew(string DQInfo, string UseZBTempCode = "");

        void ReloadBasinInfo(string DQInfo, string UseZBTempCode = "");

        /// <summary>
        /// DQInfo is optional here and defaults to an empty string, unlike in the reload methods,
        /// where it is required.
        /// </summary>
        DataView SoftWameAreaInfo(string DQInfo = "");

        /// <summary>
        /// Takes no arguments and returns nothing, unlike GetPdfOpenTypeSwitch, which returns a
        /// DataView.
        /// </summary>
        void SwitchPdfOpenType();
    }
}
