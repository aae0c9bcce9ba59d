using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Alvorio.QB.QingBiaoModel;
using RenmeTra.AccurateBid.Core.Contracts;
using RenmeTra.AccurateBid.Core.Enums;
using RenmeTra.AccurateBid.Core.Models;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.EntitiesPro;
using RenmeTra.Bizlogic.@global;
using static RenmeTra.Bizlogic.Golobal;

namespace RenmeTra.AccurateBid.Core.Services
{
    /// <summary>
    /// 投标文件精准评判的管理者：检查标题配置、文件分离、签章检查、智能评审服务
    /// </summary>
    public class CheckBSManage : ICheckBSManage
    {
        /// <summary>评审因素类型与检查模块</summary>
        private static readonly Dictionary<BSCheckFile, string> IntelligentPSTypes = new Dictionary<BSCheckFile, string>
        {
            { BSCheckFile.Qualification, "资格要求" },
            { BSCheckFile.Responsiveness, "符合性" },
            { BSCheckFile.Modality, "Modality" }
        };

        public CheckBSManage(TBContext context)
        {
            TBContext = context;
        }

        #region 属性
        public bool AutoShowSignForm { get; set; }
        public bool HomePageQB { get; set; }
        public bool IsInvokeAssessItemResultService { get; set; }
        public bool IsInvokeCalculateService { get; set; }
        public string LastCheckFuncCode { get; set; }
        public List<OcrData> OcrDataList { get; set; } = new List<OcrData>();
        public TBContext TBContext { get; set; }
        #endregion

        #region 检查标题
        /// <summary>
        /// 全部检查标题（内嵌配置 Properties/BSCheckTitles.xml）
        /// </summary>
        public List<BSCheckTitle> GetAllCheckTitles()
        {
            return GetTitles().Select(t => t.Item2).ToList();
        }

        /// <summary>
        /// 按检查文件重排检查标题：标题的 Tag 改为检查模块标记，检查项按项目类型筛选；
        /// 只检查清单时只留清单标题；控制价标题随检查文件给出（预处理只在允许时给出控制价检查）
        /// </summary>
        public List<BSCheckTitle> ResetCheckTitles(List<BSCheckFile> listCheckFile, string XMType, bool IsCheckQD, bool ifShowKZJ = false)
        {
            List<BSCheckTitle> titles = new List<BSCheckTitle>();
            foreach (var (node, title) in GetTitles())
            {
                if (!Enum.TryParse(node.GetAttribute("FileType"), out BSCheckFile fileType) || !listCheckFile.Contains(fileType))
                    continue;
                if (IsCheckQD && fileType != BSCheckFile.Econ)
                    continue;
                title.Tag = node.GetAttribute("Module");
                foreach (BSCheckItem item in title.CheckItemList.Where(i => !string.IsNullOrEmpty(i.XMType) && !i.XMType.Split(',').Contains(XMType)).ToList())
                {
                    title.CheckItemList.Remove(item);
                }
                titles.Add(title);
            }
            return titles;
        }

        public List<QingBiao_Set_DQCheckInfoMx> GetAllQBTitles()
        {
            return GlobalQingBiao.gSet.showDQCheckInfo;
        }

        /// <summary>
        /// 配置的标题节点与读出的标题（按配置顺序一一对应）
        /// </summary>
        private static List<(XmlElement, BSCheckTitle)> GetTitles()
        {
            XmlDocument doc = new XmlDocument();
            using (Stream s = typeof(CheckBSManage).Assembly.GetManifestResourceStream("RenmeTra.AccurateBid.Core.Properties.BSCheckTitles.xml"))
            {
                doc.Load(s);
            }
            XmlNodeList nodes = doc.SelectNodes("/BSCheckTitles/Title");
            return nodes.Cast<XmlElement>().Zip(CheckBSFunction.GetCheckBSTitles(nodes, true), (n, t) => (n, t)).ToList();
        }
        #endregion

        #region 文件
        public string ValidProjectInfo(CheckParamModel checkInfo)
        {
            if (string.IsNullOrEmpty(checkInfo.UnJmTbFilePath) && !(TBContext.IsOpened && !HomePageQB))
                return "请选择投标文件。";
            if (!string.IsNullOrEmpty(checkInfo.UnJmTbFilePath) && !File.Exists(checkInfo.UnJmTbFilePath))
                return "投标文件不存在。";
            if (!string.IsNullOrEmpty(checkInfo.ZBQDPath) && !File.Exists(checkInfo.ZBQDPath))
                return "招标文件清单不存在。";
            return "";
        }

        public string CheckFile(CheckParamModel checkInfo)
        {
            return ValidProjectInfo(checkInfo);
        }

        public bool ExistsZBQD(string zbqdPath)
        {
            return !string.IsNullOrEmpty(zbqdPath) && File.Exists(zbqdPath);
        }

        public bool IsCheckQD(CheckParamModel checkInfo)
        {
            return ExistsZBQD(checkInfo.ZBQDPath) && File.Exists(checkInfo.TBQDPath);
        }

        public bool IsCheckedEcon()
        {
            return GlobalQingBiao.gSet.showDQCheckInfo != null && GlobalQingBiao.gSet.showDQCheckInfo.Count > 0;
        }

        public bool EndsWithFilter(string filePath, string qdFilter)
        {
            string ext = Path.GetExtension(filePath).ToLower();
            return qdFilter.Split(';').Select(f => f.Trim().TrimStart('*').ToLower()).Any(f => f.Length > 0 && ext.EndsWith(f.TrimStart('.')));
        }

        public bool ValiSelectFile(string filepath, string openFilefiler)
        {
            return File.Exists(filepath) && EndsWithFilter(filepath, openFilefiler.Contains("|") ? openFilefiler.Substring(openFilefiler.IndexOf('|') + 1) : openFilefiler);
        }

        /// <summary>
        /// 检查用的投标文件：从首页检查时为选择的文件（返回空），打开工程时为工程的投标文件
        /// </summary>
        public string GetBSCheckTBFilePath()
        {
            if (HomePageQB || !TBContext.IsOpened)
                return "";
            GetTBFilePath().TryGetValue(TBFileType.Origin, out string path);
            return path ?? "";
        }

        /// <summary>
        /// 当前检查的投标文件（未加密的投标文件同时含经济标与技术标）
        /// </summary>
        public Dictionary<TBFileType, string> GetTBFilePath()
        {
            Dictionary<TBFileType, string> files = new Dictionary<TBFileType, string>();
            string path = CheckBSResult.CheckParam.UnJmTbFilePath;
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                files.Add(TBFileType.Origin, path);
                files.Add(TBFileType.Origin_Econ, path);
                files.Add(TBFileType.Origin_Tech, path);
            }
            return files;
        }

        public List<string> GetUploadTBFilePath()
        {
            return GetTBFilePath().Values.Distinct().ToList();
        }

        /// <summary>
        /// 分离招标文件，返回招标清单路径（无清单时为空）
        /// </summary>
        public string SeparateZB(string ZBFilePath, out ZBFileInfo zbInfo)
        {
            // 临时目录以分隔符结尾，评标文件另存为其下的 pbzb.xml（检查类按 ZBTempPath + "pbzb.xml" 读取）
            zbInfo = ZBFileInfo.CreateInstance(TBContext.Area, Environments.TempPath + "\\" + Guid.NewGuid().ToString() + "\\");
            zbInfo.InitFormFile(ZBFilePath);
            zbInfo.SeparateZBFile();
            if (File.Exists(zbInfo.TmpPath + "ZB\\PBZB.xml"))
                File.Copy(zbInfo.TmpPath + "ZB\\PBZB.xml", zbInfo.TmpPath + "pbzb.xml", true);
            if (string.IsNullOrEmpty(zbInfo.ZBQDFileName))
                return "";
            string qdPath = zbInfo.TmpPath + "\\ZB\\" + zbInfo.ZBQDFileName;
            return File.Exists(qdPath) ? qdPath : "";
        }

        public string SeparateBD(string BDFilePath)
        {
            ZBFileInfo bdInfo = ZBFileInfo.CreateInstance(TBContext.Area, Environments.TempPath + "\\" + Guid.NewGuid().ToString());
            bdInfo.InitFormFile(BDFilePath);
            bdInfo.SeparateBDFile();
            return bdInfo.TmpPath;
        }

        /// <summary>
        /// 读取投标文件目录（tbobject.xml）中的最高投标限价与投标时间
        /// </summary>
        public void ReadTBXmlInfo(string TBXmlPath, out string bsCreateGuid, out string bsJqm)
        {
            bsCreateGuid = "";
            bsJqm = "";
            if (string.IsNullOrEmpty(TBXmlPath) || !File.Exists(TBXmlPath))
                return;
            XmlDocument doc = new XmlDocument();
            doc.Load(TBXmlPath);
            bsCreateGuid = doc.SelectSingleNode("//LimitPrice")?.InnerText ?? "";
            bsJqm = doc.SelectSingleNode("//TBTime")?.InnerText ?? "";
        }

        public string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            if (!File.Exists(XMLPath))
                return "投标清单不存在。";
            if (!string.IsNullOrEmpty(ZBQDPath) && !File.Exists(ZBQDPath))
                return "招标清单不存在。";
            return "";
        }
        #endregion

        #region 投标单位
        /// <summary>
        /// 投标文件的投标单位须为当前登录的单位
        /// </summary>
        public bool IsCompanyCheckPass()
        {
            string company = AdvanceTBGlobalInfo.gUser.BQCompanyName;
            string tbdw = CheckBSResult.BSCheckProResult.TBDW;
            return !string.IsNullOrEmpty(company) && !string.IsNullOrEmpty(tbdw) && tbdw.Trim().StartsWith(company.Trim());
        }

        public List<string> GetAllCompanyNameList()
        {
            return new[] { CheckBSResult.BSCheckProResult.TBDW, AdvanceTBGlobalInfo.gUser.BQCompanyName }
                .Concat(GlobalQingBiao.gDate.listBidFeature.Select(f => f.DanWeiName))
                .Where(n => !string.IsNullOrWhiteSpace(n)).Select(n => n.Trim()).Distinct().ToList();
        }

        public LoginParams GetLoginParams(bool obtainFromEcon, string filePath = "")
        {
            LoginParams loginParams = CheckBSResult.CheckParam.loginParams;
            if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
            {
                TBFileInfo tbInfo = TBFileInfo.CreateInstance(TBContext.Area, Environments.TempPath + "\\" + Guid.NewGuid().ToString());
                tbInfo.InitTBInfo(filePath);
                loginParams.BiaoDuanBM = tbInfo.BiaoDuanBM;
                loginParams.BiaoDuanName = tbInfo.BiaoDuanMC;
                loginParams.CertDW = tbInfo.TBDW;
            }
            else if (obtainFromEcon)
            {
                loginParams.BiaoDuanBM = GlobalQingBiao.gDate.gTbtz_Qdxx.qdbdbm;
                loginParams.CertDW = GlobalQingBiao.gDate.gTbtz_Qdxx.qdtbdw;
            }
            return loginParams;
        }
        #endregion

        #region 签章检查
        public Dictionary<string, SealCheckDetail> CheckFaRenPDFSign(List<SignCheckPDFInfo> signCheckPDFInfos)
        {
            return CheckPDFSign(signCheckPDFInfos);
        }

        public Dictionary<string, SealCheckDetail> CheckPDFSign(Dictionary<string, string> pdfDictionary)
        {
            return CheckPDFSign(pdfDictionary.Select(kv => new SignCheckPDFInfo { FileName = kv.Key, FilePath = kv.Value }).ToList());
        }

        /// <summary>
        /// 验证PDF中的签章（键为PDF文件名）：签名是否有效、最后一个签名是否覆盖整个文档。
        /// Detail 为 "签章情况#完整性情况#"（读取方按三段读取，第三段为空）。
        /// </summary>
        public Dictionary<string, SealCheckDetail> CheckPDFSign(List<SignCheckPDFInfo> signCheckPDFInfos)
        {
            Dictionary<string, SealCheckDetail> result = new Dictionary<string, SealCheckDetail>();
            foreach (SignCheckPDFInfo info in signCheckPDFInfos)
            {
                if (string.IsNullOrEmpty(info.FilePath) || !File.Exists(info.FilePath))
                    continue;
                SealCheckDetail detail = new SealCheckDetail();
                try
                {
                    var reader = new iTextSharp.text.pdf.PdfReader(info.FilePath);
                    try
                    {
                        var fields = reader.AcroFields;
                        var names = fields.GetSignatureNames();
                        if (names.Count == 0)
                        {
                            detail.SignCheckResult = SignCheckResult.DocumentSignatureCheckFailed;
                            detail.Detail = "文件未签章";
                        }
                        else
                        {
                            var invalid = names.Cast<string>().Where(n => !fields.VerifySignature(n).Verify()).ToList();
                            bool whole = fields.SignatureCoversWholeDocument((string)names[names.Count - 1]);
                            string sealInfo = invalid.Count == 0 ? "" : "签章无效：" + string.Join("、", invalid);
                            string integrityInfo = whole ? "" : "签章后文档被修改";
                            detail.Detail = sealInfo + "#" + integrityInfo + "#";
                            detail.SignCheckResult = invalid.Count == 0
                                ? (whole ? SignCheckResult.AllChecksPassed : SignCheckResult.DocumentIntegrityCheckFailedButDocumentSignatureCheckPassed)
                                : (whole ? SignCheckResult.DocumentIntegrityCheckPassedButDocumentSignatureCheckFailed : SignCheckResult.DocumentSignatureCheckFailed);
                        }
                    }
                    finally
                    {
                        reader.Close();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("签章检查失败：" + info.FilePath, ex);
                    detail.SignCheckResult = SignCheckResult.DocumentIntegrityCheckFailed;
                    detail.Detail = "文件无法读取";
                }
                result[Path.GetFileName(info.FilePath)] = detail;
            }
            return result;
        }
        #endregion

        #region 智能评审
        /// <summary>
        /// 招标文件（pbzb.xml）中有对应评审因素的，加入资格、响应性、形式审查
        /// </summary>
        public List<BSCheckFile> IntelligentCheckPrepare(CheckParamModel checkInfo, out string intelligentPath)
        {
            List<BSCheckFile> list = new List<BSCheckFile>();
            intelligentPath = new[] { checkInfo.ZBTempPath + "pbzb.xml", checkInfo.ZBTempPath + "\\ZB\\PBZB.xml" }.FirstOrDefault(File.Exists) ?? "";
            if (string.IsNullOrEmpty(intelligentPath))
                return list;
            foreach (var kv in IntelligentPSTypes)
            {
                if (GetCheckListByPSType(intelligentPath, kv.Value).Count > 0)
                    list.Add(kv.Key);
            }
            return list;
        }

        /// <summary>
        /// 招标文件评审办法中某类评审因素（CBPS 的 PSType 或 PSName）的检查项：序号 → 评审因素
        /// </summary>
        public Dictionary<string, string> GetCheckListByPSType(string IntelligentPath, string PSType)
        {
            Dictionary<string, string> list = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(IntelligentPath) || !File.Exists(IntelligentPath))
                return list;
            XmlDocument doc = new XmlDocument();
            doc.Load(IntelligentPath);
            foreach (XmlElement cbps in doc.SelectNodes("/XiangMuInfo/BiaoShu/PFMethod/CBPS"))
            {
                if (cbps.GetAttribute("PSType") != PSType && cbps.GetAttribute("PSName") != PSType)
                    continue;
                foreach (XmlElement mx in cbps.SelectNodes("CBPSMX"))
                {
                    list[mx.GetAttribute("Xh")] = mx.HasAttribute("PSYS") ? mx.GetAttribute("PSYS") : mx.GetAttribute("Psys");
                }
            }
            return list;
        }

        public Dictionary<string, string> GetAllIntelligentCheck(string IntelligentPath)
        {
            Dictionary<string, string> all = new Dictionary<string, string>();
            foreach (string psType in IntelligentPSTypes.Values)
            {
                foreach (var kv in GetCheckListByPSType(IntelligentPath, psType))
                    all[kv.Key] = kv.Value;
            }
            return all;
        }

        /// <summary>
        /// 投标数据：投标单位、投标总价
        /// </summary>
        public Dictionary<string, string> GetBidDataByPSType(string IntelligentPath)
        {
            return new Dictionary<string, string>
            {
                { "TenderName", CheckBSResult.BSCheckProResult.TBDW ?? "" },
                { "TenderPrice", GlobalQingBiao.gDate.gTbtz_Qdxx.qdtbzj ?? "" }
            };
        }

        public CalculateInfo InitCalculateInfo(CheckParamModel checkParams)
        {
            return new CalculateInfo
            {
                bidSectionGuid = checkParams.ZBGuid,
                period = "1",
                isRestart = "1",
                bidData = GetBidDataByPSType(checkParams.IntelligentXML),
                tenderList = new List<TenderList>
                {
                    new TenderList
                    {
                        tenderGuid = checkParams.TBInfo?.TBGuid,
                        tenderName = CheckBSResult.BSCheckProResult.TBDW,
                        tenderData = new TenderDate { TenderName = CheckBSResult.BSCheckProResult.TBDW, TenderPrice = GlobalQingBiao.gDate.gTbtz_Qdxx.qdtbzj },
                        subjectData = new List<object>()
                    }
                },
                assessItems = GetAllIntelligentCheck(checkParams.IntelligentXML).Keys.Select(k => new AssessItems { assessItemCode = k, period = "1" }).ToList()
            };
        }

        public AssessitemResult InitAssessitemResult(CheckParamModel checkParams)
        {
            return new AssessitemResult
            {
                bidSectionGuid = checkParams.ZBGuid,
                period = "1",
                tenderGuid = checkParams.TBInfo?.TBGuid,
                operateUserGuid = AdvanceTBGlobalInfo.gUser.UserGuid
            };
        }

        /// <summary>
        /// 调用评审计算服务（BasicDB.PB_CalculateUrl）
        /// </summary>
        public bool InvokeCalculateService(CheckParamModel checkParams)
        {
            ReturnMsg msg = PostService(TBContext.BasicDB.PB_CalculateUrl, InitCalculateInfo(checkParams));
            IsInvokeCalculateService = msg?.status != null && msg.status.success;
            return IsInvokeCalculateService;
        }

        /// <summary>
        /// 取评审结果（BasicDB.PB_AssessitemResultUrl）
        /// </summary>
        public List<MarkList> InvokeAssessItemResultService(CheckParamModel checkParams)
        {
            ReturnMsg msg = PostService(TBContext.BasicDB.PB_AssessitemResultUrl, InitAssessitemResult(checkParams));
            IsInvokeAssessItemResultService = msg?.status != null && msg.status.success;
            return msg?.custom?.markList ?? new List<MarkList>();
        }

        private ReturnMsg PostService(string url, object param)
        {
            if (string.IsNullOrEmpty(url))
                return null;
            try
            {
                return JSONHelper.DeserializeObject<ReturnMsg>(ComFunction.InvokePost(url, JSONHelper.JsonSerializer(param)));
            }
            catch (Exception ex)
            {
                Log.Error("调用评审服务失败：" + url, ex);
                return null;
            }
        }

        public Dictionary<string, string> GetKBInfo(CheckParamModel checkParams)
        {
            Dictionary<string, string> info = new Dictionary<string, string>();
            string limitPrice, tbTime;
            ReadTBXmlInfo(checkParams.TBXMLPath, out limitPrice, out tbTime);
            info.Add("投标单位", checkParams.TBDW ?? "");
            info.Add("最高投标限价", limitPrice);
            info.Add("投标时间", tbTime);
            return info;
        }

        public string GetReviewStandard(CheckParamModel checkInfo, string chkItemName)
        {
            return GetAllIntelligentCheck(checkInfo.IntelligentXML).FirstOrDefault(kv => kv.Value == chkItemName).Value ?? "";
        }
        #endregion

        #region 识别数据
        public OcrData DeserializeOcrJsonData(string OcrJson)
        {
            return JSONHelper.DeserializeObject<OcrData>(OcrJson);
        }

        public HyChooseInfo GetOcrjsonData(CheckParamModel checkParams)
        {
            return new HyChooseInfo { DanWeiGuid = AdvanceTBGlobalInfo.gUser.DanWeiGuid, OcrjsonData = new List<object>(), DeserializedOcrjsonData = OcrDataList };
        }
        #endregion
    }
}
