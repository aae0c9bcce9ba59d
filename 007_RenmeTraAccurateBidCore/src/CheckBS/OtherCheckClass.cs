/*
 * Runs the miscellaneous bid-file checks for one session: external links in attached PDFs, whether
 * the tender file list matches the stored file records, PDF seal verification, and the remote
 * total-price and project-name checks. DoCheck is the entry point. It stores the parameters in a
 * field, reads the tender file list from the pbzb XML, runs each check and writes one CheckResult
 * per check into CheckBSResult.BSCheckProResult. GetResult turns those stored results into 1/0
 * flags. GetDetailData turns their content strings, several of them JSON, back into DataTables for
 * display. The path helpers find a PDF through the tender view and, when the view has no matching
 * row, unpack the original technical file into a fresh temp folder.
 */
using Alvorio.Minonor.Api.MinonorSaas;
using Alvorio.Minonor.Api.MinonorSaas.domain;
using Alvorio.Minonor.Api.MinonorSaas.model;
using RenmeTra.AccurateBid.Core.Contracts;
using RenmeTra.AccurateBid.Core.Entities;
using RenmeTra.AccurateBid.Core.Enums;
using RenmeTra.AccurateBid.Core.Helpers;
using RenmeTra.AccurateBid.Core.Models;
using RenmeTra.AccurateBid.Core.Services;
using RenmeTra.Bizlogic.Common;
using static RenmeTra.Bizlogic.Golobal;
using RenmeTra.Bizlogic.global;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;

namespace RenmeTra.AccurateBid.Core.CheckBS
{
    /// <summary>
    /// 其他检查（链接检查、投标文件格式检查、PDF签章检查）
    /// </summary>
    [CheckBS("OtherCheck")]
    public class OtherCheckClass : CheckBSBase
    {

        /// <summary>
        /// Set by DoCheck after its title check, then read by the path helpers, TbFileCheck,
        /// GetUnitOrgNum and the detail-table builders, so those need DoCheck to have run first on
        /// this instance.
        /// </summary>
        protected CheckParamModel param;//检查参数
        #region 检查结果
        /// <summary>
        /// 链接检查
        /// </summary>
        protected CheckResult linkcheck;

        /// <summary>
        /// 文件格式检查
        /// </summary>
        protected CheckResult TBFileFormcheck;

        /// <summary>
        /// 签章检查
        /// </summary>
        protected CheckResult signCheck;

        /// <summary>
        /// 投标总价检查
        /// </summary>
        protected CheckResult tbPriceCheck;

        /// <summary>
        /// 项目名称检查
        /// </summary>
        protected CheckResult tbNameCheck;
        #endregion
        #region 构造函数
        public OtherCheckClass(ICheckBSManage checkBSManage, Bizlogic.global.TBContext context) : base(checkBSManage, context)
        {
        }
        #endregion

        #region 操作方法
        /// <summary>
        /// 响应性检查模块数据执行入口
        /// </summary>
        /// <param name="checkParams"></param>
        /// <returns></returns>
        public override bool DoCheck(CheckParamModel checkParams)
        {
            #region 判断是否需要检查
            // Only titles tagged "Qicheck" enable this checker; the first one's CheckItemList
            // later decides whether the remote price and name checks run.
            List<BSCheckTitle> titleList = _checkBSManage.GetAllCheckTitles().Where(a => a.Tag == "Qicheck").ToList();
            // With no such title nothing runs and no result field or BSCheckProResult entry is
            // set, yet true is still returned.
            if(titleList.Count == 0)
            {
                return true;
            }
            BSCheckTitle model = titleList[0];
            #endregion
            // param is stored only after the title check, so an early return leaves the value from
            // any earlier call in place.
            param = checkParams;
            DataView dv = null;
            // An opened project whose check was not started from the home page uses the project's
            // own pbzb path; otherwise pbzb.xml in the tender temp folder is used. A missing file
            // leaves dv null.
            string PbzbPath = TBContext.IsOpened && !_checkBSManage.HomePageQB ? TBContext.ProjectFileInfo.PbzbPath : param.ZBTempPath + "pbzb.xml";
            if (File.Exists(PbzbPath))
            {
                // dv is the tender file list (FileName, FileCatalog, NeedQz and related columns)
                // that the link and seal checks share; CheckPdfLink clears its own RowFilter at
                // the end, so CheckSignCount then walks every row.
                dv = Bizlogic.global.ZBFileInfo.CreateFormPBZB(TBContext, PbzbPath).GetTBFileTender();
            }
            #region 链接检查
            // Each check gets a fresh CheckResult before its method runs, because the check
            // methods write failure text into these fields' content.
            linkcheck = new CheckResult();
            linkcheck.result = CheckPdfLink(dv);
            CheckBSResult.BSCheckProResult.PDFLink = linkcheck;
            #endregion
            #region TB格式检查
            TBFileFormcheck = new CheckResult();
            TBFileFormcheck.result = CheckTBFileForm();
            CheckBSResult.BSCheckProResult.TBFileForm = TBFileFormcheck;
            #endregion
            #region 签章检查
            signCheck = new CheckResult();
            string result;
            // result receives the serialized seal report, or an empty string when the detailed
            // seal check is off, and becomes the content that GetPDFSignCheckResult parses.
            signCheck.result = CheckSignCount(dv, out result);
            signCheck.content = result;
            CheckBSResult.BSCheckProResult.PDFSign = signCheck;
            #endregion
            #region 投标总价检查
            // The remote check runs at most once, and its findings serve both the price check and
            // the name check.
            List<TBFileCheckResultInfoObject> fileCheckResultInfoObjects = null;
            List<BSCheckItem> priceCheckList = model.CheckItemList.Where(a => a.ItemTag == "TBPriceCheck").ToList();
            List<BSCheckItem> nameCheckList = model.CheckItemList.Where(a => a.ItemTag == "TBNameCheck").ToList();
            if (priceCheckList.Count > 0 || nameCheckList.Count > 0)
            {
                // Only the out list is read here. A rejected application or an exception leaves it
                // null, and it is then replaced by an empty list, so both checks pass.
                TbFileCheck(out fileCheckResultInfoObjects);
                if(fileCheckResultInfoObjects == null)
                {
                    fileCheckResultInfoObjects = new List<TBFileCheckResultInfoObject>();
                }
            }
            if(priceCheckList.Count > 0)
            {
                #region 投标总价检查
                tbPriceCheck = new CheckResult();
                // Any finding whose checkpoint name is "投标总价检查" fails the price check. The first
                // such finding's abnormal content list becomes the content, which
                // GetTBPriceCheckResult later parses as JSON. For example, two matching findings
                // give false, and only the first one's text is kept.
                List<TBFileCheckResultInfoObject> noNames = fileCheckResultInfoObjects.FindAll(t => t.getCheckpointname() == "投标总价检查");
                tbPriceCheck.result = noNames.Count == 0;
                tbPriceCheck.content = tbPriceCheck.result ? "" : noNames[0].getAbnormalcontentlist();
                CheckBSResult.BSCheckProResult.TBPriceCheck = tbPriceCheck;
                #endregion

            }
            if (nameCheckList.Count > 0)
            {
                #region 项目名称检查
                tbNameCheck = new CheckResult();
                // Same rule for "项目名称检查"; the first matching finding's content is later parsed by
                // GetTBNameCheckResult as a list of name items.
                List<TBFileCheckResultInfoObject> noNames = fileCheckResultInfoObjects.FindAll(t => t.getCheckpointname() == "项目名称检查");
                tbNameCheck.result = noNames.Count == 0;
                tbNameCheck.content = tbNameCheck.result ? "" : noNames[0].getAbnormalcontentlist();
                CheckBSResult.BSCheckProResult.TBNameCheck = tbNameCheck;
                #endregion

            }
            #endregion
            // Always true; pass or fail is reported through the stored CheckResult objects, not
            // through the return value.
            return true;
        }

        /// <summary>
        /// 获取检查清单
        /// </summary>
        /// <param name="checkParams"></param>
        /// <returns>返回列表（键 ： 值 ； XML格式 ： 检查项名称）</returns>
        public override Dictionary<string, string> GetCheckList(CheckParamModel checkParams)
        {
            // Always null, so callers get no check list from this checker.
            return null;
        }

        /// <summary>
        /// 获取检查结果集
        /// </summary>
        /// <param name="checkParams"></param>
        /// <returns>返回检查结果(键 ： 值 ； XML格式 ： 1：检查通过 、0：检查不通过)</returns>
        public override Dictionary<string, int> GetResult(CheckParamModel checkParams)
        {
            // Reads the results stored by DoCheck, so DoCheck must have got past its early return.
            // The keys match those of GetDetailData. Dictionary.Add throws ArgumentException on a
            // duplicate key, so an extra result named like a fixed key would fail here.
            Dictionary<string, int> resultDic = new Dictionary<string, int>();
            // The company check result comes from the manager, not from this checker.
            resultDic.Add("CompanyCheck", _checkBSManage.IsCompanyCheckPass() ? 1 : 0);
            resultDic.Add("PDFLink", CheckBSResult.BSCheckProResult.PDFLink.result ? 1 : 0);
            resultDic.Add("PDFSign", CheckBSResult.BSCheckProResult.PDFSign.result ? 1 : 0);
            resultDic.Add("TBFileForm", CheckBSResult.BSCheckProResult.TBFileForm.result ? 1 : 0);
            // The price and name keys appear only when DoCheck ran those checks, which needs
            // matching items in the configuration.
            if (CheckBSResult.BSCheckProResult.TBPriceCheck != null)
            {
                resultDic.Add("TBPriceCheck", CheckBSResult.BSCheckProResult.TBPriceCheck.result ? 1 : 0);
            }
            if (CheckBSResult.BSCheckProResult.TBNameCheck != null)
            {
                resultDic.Add("TBNameCheck", CheckBSResult.BSCheckProResult.TBNameCheck.result ? 1 : 0);
            }
            // Each extra entry of the generic Result map is added under its own key as 1 or 0.
            foreach (var item in CheckBSResult.BSCheckProResult.Result)
            {
                resultDic.Add(item.Key, item.Value.result ? 1 : 0);
            }
            return resultDic;
        }

        /// <summary>
        /// 功能：检查pdf文件是否存在外链
        /// </summary>
        protected virtual bool CheckPdfLink(DataView dv)
        {
            // Returns true without checking unless a project is open and the check was not started
            // from the home page; it also returns true when no tender list could be read.
            if (!TBContext.IsOpened || _checkBSManage.HomePageQB)//招标端检查不需要该检查项目
            {
                return true;
            }
            if (dv == null)
            {
                return true;
            }
            List<string> links = new List<string>();
            // Only these six catalogues are scanned for links. The filter is reset to empty after
            // the loop, so later users of dv see every row again.
            dv.RowFilter = "FileCatalog IN ('SpyjbSpys','PBCheckResult','Bzwj','FilePb','FileSj','Sbwj')";
            string err = "";
            foreach (DataRowView rd in dv)
            {
                #region 获取文件路径
                string SignatureType;
                // An empty path, meaning no tender row or a missing file, skips the file.
                string pdfPath = GetPDFFile(rd["FileName"].ToString(), rd["FileCatalog"].ToString(), out SignatureType);
                #endregion
                if (!string.IsNullOrEmpty(pdfPath))
                {
                    #region 提取外链
                    // The links are read from the PDF and examined by the passes below. Each
                    // failing pass overwrites err, so only the last message found across all files
                    // survives.
                    List<string> linksTemp = Bizlogic.Common.ComFunction.GetPdfLinks(pdfPath, false);
                    foreach (string s in linksTemp)
                    {
                        // First pass: any link whose lowercase text does not contain the
                        // configured ShowZhiLiaoIP host is reported. The break stops only this
                        // pass.
                        if (!s.ToLower().Contains(TBContext.BasicDB.ShowZhiLiaoIP.ToLower()))
                        {
                            err = "附件：" + rd["FileName"].ToString() + "\r\n文件存在不属于知了的外链，无法检查！\n";
                            break;
                        }
                    }
                    #region 判断是否为知了外链附件A、附件B
                    foreach (string s in linksTemp)
                    {
                        int index = s.ToLower().IndexOf(@"ShowUrl/");
                        if (index >= 0 && string.IsNullOrEmpty(s.Substring(index + 15).TrimStart('?')))
                        {
                            err = "附件：" + rd["FileName"].ToString() + "\r\n外链中缺少相关参数，无法检查！\n";
                        }
                    }
                    foreach (string s in linksTemp)
                    {
                        // Third pass, for upload-file-service links: the query after the first '?'
                        // is lowercased and must name rguid, cguid, mid and tguid. With no '?',
                        // IndexOf gives -1 and the whole link is taken as the query.
                        if (s.ToLower().Contains("showuploadfileservicedo"))
                        {
                            int index = s.IndexOf('?');
                            var urlValue = s.Substring(index + 1).ToLower();
                            if (string.IsNullOrEmpty(urlValue) || !urlValue.Contains("rguid=") || !urlValue.Contains("cguid") || !urlValue.Contains("mid")
                                || !urlValue.Contains("tguid"))
                            {
                                err = "附件：" + rd["FileName"].ToString() + "\r\n外链中缺少相关参数，无法检查！\n";
                                break;
                            }
                            // The query is split on '&' and checked by position. It needs at least
                            // seven parts, the first two exactly 47 characters long, the third
                            // longer than 11, the fourth longer than 5, and the seventh 29 or 31
                            // characters long. The fifth and sixth parts are not length-checked.
                            string[] ps = urlValue.Split('&');
                            if (ps.Length < 7 ||
                                ps[0].Length != 47 ||
                                ps[1].Length != 47 ||
                                ps[2].Length <= 11 ||
                                ps[3].Length <= 5 ||
                                (ps[6].Length != 29 && ps[6].Length != 31))//判断参数长度
                            {
                                err = "附件：" + rd["FileName"].ToString() + "\r\n外链中缺少相关参数，无法检查！\n";
                                break;
                            }
                            // The link date must match the date the member information was
                            // fetched: the seventh part, without "time=", must contain that date
                            // as yyyy-MM-dd. If FetchHuiYuanInfoDate does not parse, TryParse
                            // leaves DateTime.MinValue, so the required text becomes 0001-01-01.
                            DateTime curTime= new DateTime();
                            DateTime.TryParse(TBContext.ProjectFileInfo.FetchHuiYuanInfoDate, out curTime);
                            if(!ps[6].ToString().Replace("time=", "").Contains(curTime.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo)))
                            {
                                err = "附件：" + rd["FileName"].ToString() + "\r\n外链日期不正确，无法检查！\n";
                                break;
                            }
                            
                            links.Add(s);
                        }
                    }
                    #endregion

                    #endregion
                }
            }
            dv.RowFilter = "";
            // The messages end in "\n", which is stripped together with any carriage return before
            // it, so the stored tip has no trailing line break.
            err = err.TrimEnd('\n').TrimEnd('\r');
            if (!string.IsNullOrEmpty(err))
            {
                // The message goes into linkcheck.content, which GetDetailData shows as the
                // PDFLink tip.
                this.linkcheck.content = err;
                Log.Info(err);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 功能：检查投标文件格式是否篡改
        /// </summary>
        protected virtual bool CheckTBFileForm()
        {
            // Same skip rule as the link check. Otherwise the stored FileInfo records of the
            // tender product are compared with the tender list in the project's pbzb file.
            if (!TBContext.IsOpened || _checkBSManage.HomePageQB)//招标端检查不需要该检查项目
            {
                return true;
            }
            Log.Info("开启格式检查");
            // The query renames columns to Correct... and derives the expected values. The seal
            // type '电子签章' maps to '200', '数字证书' to '201' and anything else to empty. The size is
            // scaled from FileSize, and the encryption and detach columns are constant text.
            // Because CompareDataTable compares cells as strings, the formatting of each value
            // must match the pbzb side exactly.
            DataView tenderInfoView = TBContext.ProjectFileInfo.ExecuteDataView(@"select FileName as CorrectFILENAME , FileCatalog as CorrectFILECATALOG , CorrectFILETYPE=(case when Signaturetype ='电子签章' then '200' when Signaturetype ='数字证书' then '201' else '' end) , 0.01*(FileSize*10/1024)  as CorrectFILESIZE ,'True'as CorrectENCRYPTION ,'true' as CorrectFILEDETACH from FileInfo where Product like '%TBWJ%'", null);//从数据库中查询文件
            // Both sides are sorted by name, then by catalogue, so rows pair up by index in
            // CompareDataTable.
            tenderInfoView.Sort = "CorrectFILENAME,CorrectFILECATALOG";
            DataTable srctable = tenderInfoView.ToTable();
            // Reloads the tender list from the project's pbzb path instead of taking DoCheck's dv.
            DataView dv = Bizlogic.global.ZBFileInfo.CreateFormPBZB(TBContext, TBContext.ProjectFileInfo.PbzbPath).GetTBFileTender();
            dv.Sort = "FILENAME,FILECATALOG";
            DataTable destable = dv.ToTable();
            // FILENAME, FILESONID and Signaturetype are dropped, so the remaining pbzb columns,
            // compared by position, must line up with srctable's six columns; differing column
            // counts fail at once.
            destable.Columns.Remove("FILENAME");
            destable.Columns.Remove("FILESONID");
            destable.Columns.Remove("Signaturetype");
            //比对
            if (!CompareDataTable(destable, srctable))
            {
                Log.Info("格式检查没通过");
                return false;
            }
            Log.Info("格式检查通过");
            return true;
        }

        /// <summary>
        /// 比较DataTable数据
        /// </summary>
        /// <param name="dtA"></param>
        /// <param name="dtB"></param>
        /// <returns></returns>
        public bool CompareDataTable(DataTable dtA, DataTable dtB)
        {
            // Tables differ when their row or column counts differ. Otherwise cells are compared
            // by row and column index as strings, after ReplaceFileName is applied to both sides.
            // Column names are never compared, only positions.
            if (dtA.Rows.Count != dtB.Rows.Count || dtA.Columns.Count != dtB.Columns.Count)
            {
                return false;
            }
            //按位比对
            for (int i = 0; i < dtA.Rows.Count; i++)
            {
                for (int j = 0; j < dtA.Columns.Count; j++)
                {
                    if (!dtA.Rows[i][j].ToString().ReplaceFileName().Equals(dtB.Rows[i][j].ToString().ReplaceFileName()))
                    {
                        // Only the first mismatch is reported: dtB's value is labelled as queried
                        // data and dtA's as stored data. It is written into
                        // TBFileFormcheck.content, so that field must be set before this call.
                        string err = "投标文件格式信息：查询到数据：" + Convert.ToString(dtB.Rows[i][j]) + "，落库数据：" + Convert.ToString(dtA.Rows[i][j]);
                        TBFileFormcheck.content = err;
                        Log.Info(err);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 功能：检查pdf文章内签章个数与签章位置
        /// </summary>
        protected virtual bool CheckSignCount(DataView dv,out string result)
        {
            result = "";
            // When ShowSignCheckDetail is off, the check passes with an empty result, and
            // GetPDFSignCheckResult then has no JSON to show.
            if (!TBContext.BasicDB.ShowSignCheckDetail)
            {
                return true;
            }
            try
            {
                SealCheckResult resultModel = new SealCheckResult();
                resultModel.ResultItem = new List<SealCheckResultItem>();
                bool allPass = false;
                foreach(DataRowView rd in dv)
                {
                    // Catalogues "Dsjbj" and "Dzbj" are skipped, and so is any catalogue with more
                    // than one '.'. For example "a.b.c" splits into three parts and is skipped,
                    // while "a.b" is kept.
                    if(rd["FileCatalog"].Equals("Dsjbj") || rd["FileCatalog"].Equals("Dzbj") || rd["FileCatalog"].ToString().Split('.').Length > 2)
                    {
                        continue;
                    }
                    Dictionary<string, SealCheckDetail> result1 = new Dictionary<string, SealCheckDetail>();
                    String signSituation = "";
                    String detail = "";
                    string Result = "";
                    // NeedQz "1" marks a file that must be sealed. Other files still get a row,
                    // with "否", "/" and "-" and no verification.
                    bool isNeedSign = rd["NeedQz"].ToString()=="1"?true:false;
                    if (isNeedSign)
                    {
                        #region 统计签章情况
                        // Catalogue "1" is handled by GetTechSignCheckResultNew, which adds a
                        // summary row plus one row per technical PDF; continue skips the
                        // single-row code below.
                        if (rd["FileCatalog"].Equals("1"))
                        {
                            // XH is the integer part of the largest Xh so far, or 0 when the list
                            // is empty. With rows "1" and "2" present it is 2, so the summary row
                            // becomes "3" and its PDFs "3.1" and "3.2".
                            decimal XH = resultModel.ResultItem.Count > 0 ? decimal.Truncate(resultModel.ResultItem.Max(t => Convert.ToDecimal(t.Xh))) : 0;
                            List<SealCheckResultItem> resultItemList = GetTechSignCheckResultNew(rd["FileName"].ToString(), rd["FileCatalog"].ToString(), XH);
                            resultModel.ResultItem.AddRange(resultItemList);
                            continue;
                        }
                        else
                        {
                            // An empty path skips the file without adding any row.
                            string pdfPath = GetPDFFile(rd["FileName"].ToString(), rd["FileCatalog"].ToString(), out string realName);
                            if (string.IsNullOrEmpty(pdfPath))
                            {
                                continue;
                            }
                            List<SignCheckPDFInfo> pDFInfos = new List<SignCheckPDFInfo>();
                            SignCheckPDFInfo pDFInfo = new SignCheckPDFInfo();
                            pDFInfo.FileName = rd["FileName"].ToString();
                            pDFInfo.FilePath = pdfPath;
                            pDFInfos.Add(pDFInfo);
                            string name = Path.GetFileName(pdfPath);
                            // Verification results are keyed by the PDF's file name, so a missing
                            // key means this file has no result; it is skipped without a row.
                            result1 = _checkBSManage.CheckFaRenPDFSign(pDFInfos);
                            if (!result1.ContainsKey(name))
                            {
                                continue;
                            }
                            // The enum name becomes a Chinese situation label, that label becomes
                            // a conclusion, and the '#'-separated detail becomes <br> segments.
                            signSituation = GetSignSituation(result1[name].SignCheckResult.ToString());
                            Result = GetSignResult(signSituation);
                            detail = GetSignCheckDetailStr(result1, name);
                        }
                        #endregion
                    }
                    #region 检查结果
                    SealCheckResultItem resultItem = new SealCheckResultItem();
                    resultItem.NodeName = rd["FileName"].ToString();
                    resultItem.IsNeedQianZhang = isNeedSign?"是":"否";
                    resultItem.Result = isNeedSign?Result:"/";
                    resultItem.SignSituation = isNeedSign?signSituation:"-";
                    resultItem.Detail = isNeedSign?detail:"";
                    // Each row gets the next whole number after the current largest Xh. After a
                    // technical block ending in "3.2", truncation gives 3 and this row becomes
                    // "4".
                    decimal maxXh = 0;
                    if (resultModel.ResultItem.Count > 0)
                    {
                        maxXh = decimal.Truncate(Convert.ToDecimal(resultModel.ResultItem.Max(t => Convert.ToDecimal(t.Xh))));
                    }
                    resultItem.Xh = (maxXh + 1).ToString();
                    resultModel.ResultItem.Add(resultItem);
                    #endregion
                }
                // The whole report is serialized as JSON into result, which DoCheck stores as the
                // PDFSign content.
                result = JSONHelper.JsonSerializer(resultModel);
                // allPass becomes true only when IsUseSignType is on and some item's Result is
                // "未检查" or "不通过"; a true value makes the method return false. With IsUseSignType
                // off, the check passes whatever the items say.
                if (TBContext.BasicDB.IsUseSignType)
                {
                    foreach (SealCheckResultItem resultItem2 in resultModel.ResultItem)
                    {
                        if (resultItem2.Result == "未检查" || resultItem2.Result == "不通过")
                        {
                            allPass = true;
                            break;
                        }
                    }
                }
                else
                {
                    allPass = false;
                }
                
                if (allPass)
                {
                    return false;
                }

            }
            catch(Exception)
            {
                return true;
            }
            return true;
        }
        /// <summary>
        /// 获取PDF签章检查的详细信息
        /// </summary>
        /// <param name="dicResult"></param>
        /// <param name="pdfName"></param>
        /// <returns></returns>
        protected string GetSignCheckDetailStr(Dictionary<string, SealCheckDetail> dicResult, string pdfName)
        {
            // The detail is split on '#' and each non-empty segment is wrapped in <br>...</br>.
            // The cases below show 2, 3, 2, 3 and 4 leading segments, so Detail must have at least
            // that many parts or Split's array is too short and indexing throws. For example
            // "a##c" under the integrity-passed, signature-failed case gives
            // "<br>a</br><br>c</br>".
            string Detail = "";
            switch (dicResult[pdfName].SignCheckResult)
            {
                case Enums.SignCheckResult.DocumentSignatureCheckPassed:
                    if (!string.IsNullOrEmpty(dicResult[pdfName].Detail.Split('#')[0]))
                    {
                        Detail = Detail + "<br>" + dicResult[pdfName].Detail.Split('#')[0] + "</br>";
                    }
                    if (!string.IsNullOrEmpty(dicResult[pdfName].Detail.Split('#')[1]))
                    {
                        Detail = Detail + "<br>" + dicResult[pdfName].Detail.Split('#')[1] + "</br>";
                    }
                    break;
                // Plain failures show the whole detail, '#' included, as a single segment.
                case Enums.SignCheckResult.DocumentSignatureCheckFailed:
                case Enums.SignCheckResult.DocumentIntegrityCheckFailed:
                    Detail = Detail + "<br>" + dicResult[pdfName].Detail + "</br>";
                    break;
                case Enums.SignCheckResult.DocumentIntegrityCheckPassedButDocumentSignatureCheckFailed:
                    if (!string.IsNullOrEmpty(dicResult[pdfName].Detail.Split('#')[0]))
                    {
                        Detail = Detail + "<br>" + dicResult[pdfName].Detail.Split('#')[0] + "</br>";
                    }
                    if (!string.IsNullOrEmpty(dicResult[pdfName].Detail.Split('#')[1]))
                    {
                        Detail = Detail + "<br>" + dicResult[pdfName].Detail.Split('#')[1] + "</br>";
                    }
                    if (!string.IsNullOrEmpty(dicResult[pdfName].Detail.Split('#')[2]))
                    {
                        Detail = Detail + "<br>" + dicResult[pdfName].Detail.Split('#')[2] + "</br>";
                    }
                    break;
                case Enums.SignCheckResult.DocumentIntegrityCheckFailedButDocumentSignatureCheckPassed:
                    if (!string.IsNullOrEmpty(dicResult[pdfName].Detail.Split('#')[0]))
                    {
                        Detail = Detail + "<br>" + dicResult[pdfName].Detail.Split('#')[0] + "</br>";
                    }
                    if (!string.IsNullOrEmpty(dicResult[pdfName].Detail.Split('#')[1]))
                    {
                        Detail = Detail + "<br>" + dicResult[pdfName].Detail.Split('#')[1] + "</br>";
                    }
                    break;
                case Enums.SignCheckResult.DocumentSignatureCheckPassedButNotLocatedOnCompatibleCA:
                    if (!string.IsNullOrEmpty(dicResult[pdfName].Detail.Split('#')[0]))
                    {
                        Detail = Detail + "<br>" + dicResult[pdfName].Detail.Split('#')[0] + "</br>";
                    }
                    if (!string.IsNullOrEmpty(dicResult[pdfName].Detail.Split('#')[1]))
                    {
                        Detail = Detail + "<br>" + dicResult[pdfName].Detail.Split('#')[1] + "</br>";
                    }
                    if (!string.IsNullOrEmpty(dicResult[pdfName].Detail.Split('#')[2]))
                    {
                        Detail = Detail + "<br>" + dicResult[pdfName].Detail.Split('#')[2] + "</br>";
                    }
                    break;
                case Enums.SignCheckResult.DocumentSignatureCheckFailedButLocatedOnCompatibleCA:
                    if (!string.IsNullOrEmpty(dicResult[pdfName].Detail.Split('#')[0]))
                    {
                        Detail = Detail + "<br>" + dicResult[pdfName].Detail.Split('#')[0] + "</br>";
                    }
                    if (!string.IsNullOrEmpty(dicResult[pdfName].Detail.Split('#')[1]))
                    {
                        Detail = Detail + "<br>" + dicResult[pdfName].Detail.Split('#')[1] + "</br>";
                    }
                    if (!string.IsNullOrEmpty(dicResult[pdfName].Detail.Split('#')[2]))
                    {
                        Detail = Detail + "<br>" + dicResult[pdfName].Detail.Split('#')[2] + "</br>";
                    }
                    if (!string.IsNullOrEmpty(dicResult[pdfName].Detail.Split('#')[3]))
                    {
                        Detail = Detail + "<br>" + dicResult[pdfName].Detail.Split('#')[3] + "</br>";
                    }
                    break;
                // Any other result returns the raw detail without markup.
                default:
                    Detail = dicResult[pdfName].Detail;
                    break;
            }
            return Detail;
        }

        /// <summary>
        /// 获取技术详解检查结果
        /// </summary>
        /// <param name="realName"></param>
        /// <param name="fileCatalog"></param>
        /// <returns></returns>
        protected SealCheckResultItem GetTechSignCheckResult(string realName,string fileCatalog)
        {
            // Builds one summary row for a technical file from each technical PDF that has a
            // verification result. The conclusion is "未检查" if any PDF is unchecked, else "不通过" if
            // any failed, else "通过". Each PDF's detail is appended with its node name and file
            // name.
            SealCheckResultItem resultItem = new SealCheckResultItem();
            resultItem.NodeName = realName;
            resultItem.IsNeedQianZhang = "是";
            List<string> SignSituations = new List<string>();
            List<string> Results = new List<string>();
            string Detail = "";
            var pdfInfos = GetTechPDFFile(realName, fileCatalog);
            var dicResult = _checkBSManage.CheckFaRenPDFSign(pdfInfos);
            foreach (var info in pdfInfos)
            {
                string name = System.IO.Path.GetFileName(info.FilePath);
                if (dicResult.ContainsKey(name))
                {
                    string signSituation = GetSignSituation(dicResult[name].SignCheckResult.ToString());
                    string Result = GetSignResult(signSituation);
                    string str = GetSignCheckDetailStr(dicResult, name);
                    SignSituations.Add(signSituation);
                    Results.Add(Result);
                    Detail += !string.IsNullOrEmpty(str) ? "文件签章详情（" + info.FileNodeName + "-" + info.FileName + ")：" + str + "。\r\n" : "";
                }
            }
            string Result1 = "通过";
            if (Results.Contains("未检查"))
            {
                Result1 = "未检查";
            }
            else if (Results.Contains("不通过"))
            {
                Result1 = "不通过";
            }
            resultItem.Result = Result1;
            string SignSituation1 = "";
            // Situations other than "通过" are joined with '；' once each. Duplicates are detected by
            // substring, so "文档签名检查通过" is skipped if "文档签名检查通过但不在兼容CA证书库中" was added earlier. When
            // there is no such situation, the field shows "-".
            foreach (var item in SignSituations.Where(s => !s.Equals("通过")))
            {
                if (!SignSituation1.Contains(item))
                {
                    SignSituation1 = SignSituation1 + item + "；";
                }
            }
            resultItem.SignSituation = !string.IsNullOrEmpty(SignSituation1) ? SignSituation1.TrimEnd('；') : "-";
            resultItem.Detail = Detail;
            return resultItem;
        }

        /// <summary>
        /// 获取技术祥解签章检查结果
        /// </summary>
        /// <param name="realName"></param>
        /// <param name="fileCatalog"></param>
        /// <param name="MaxXh"></param>
        /// <returns></returns>
        protected List<SealCheckResultItem> GetTechSignCheckResultNew(string realName, string fileCatalog,decimal MaxXh)
        {
            // Returns a summary row numbered MaxXh + 1, followed by one row per verified technical
            // PDF, numbered in tenths under it.
            List<SealCheckResultItem> techSealCheckResultItemList = new List<SealCheckResultItem>();
            SealCheckResultItem resultItem = new SealCheckResultItem();
            resultItem.NodeName = realName;
            resultItem.IsNeedQianZhang = "是";
            List<string> SignSituations = new List<string>();
            List<string> Results = new List<string>();
            var pdfInfos = GetTechPDFFile(realName, fileCatalog);
            var dicResult = _checkBSManage.CheckFaRenPDFSign(pdfInfos);
            List<SealCheckResultItem> techSealCheckResultItemList2 = new List<SealCheckResultItem>();
            decimal MaxXh2=0;
            foreach (var info in pdfInfos)
            {
                SealCheckResultItem resultItemTemp = new SealCheckResultItem();
                string name = System.IO.Path.GetFileName(info.FilePath);
                // PDFs without a verification result add nothing to the aggregate or to the child
                // rows.
                if (dicResult.ContainsKey(name))
                {
                    string signSituation = GetSignSituation(dicResult[name].SignCheckResult.ToString());
                    string Result = GetSignResult(signSituation);
                    string str = GetSignCheckDetailStr(dicResult, name);
                    SignSituations.Add(signSituation);
                    Results.Add(Result);
                    resultItemTemp.NodeName = "附件：" + info.FileNodeName + "-" + info.FileName;
                    resultItemTemp.IsNeedQianZhang = "是";
                    resultItemTemp.Result = Result;
                    resultItemTemp.SignSituation = signSituation;
                    resultItemTemp.Detail = str;
                    // Child numbers: with MaxXh 3 the children become 4.1, 4.2 and 4.3. The
                    // counter grows only for PDFs that have a result, so skipped PDFs leave no
                    // gap.
                    resultItemTemp.Xh = Convert.ToString(MaxXh + 1 + (++MaxXh2)/10);
                    techSealCheckResultItemList2.Add(resultItemTemp);
                }
            }
            // Here a failure outranks an unchecked PDF, the reverse order of
            // GetTechSignCheckResult.
            string Result1 = "通过";
            if (Results.Contains("不通过"))
            {
                Result1 = "不通过";
            }
            else if (Results.Contains("未检查"))
            {
                Result1 = "未检查";
            }
            resultItem.Result = Result1;
            string SignSituation1 = "";
            foreach (var item in SignSituations.Where(s => !s.Equals("通过")))
            {
                if (!SignSituation1.Contains(item))
                {
                    SignSituation1 = SignSituation1 + item + "；";
                }
            }
            resultItem.SignSituation = !string.IsNullOrEmpty(SignSituation1) ? SignSituation1.TrimEnd('；') : "-";
            // The summary row carries no detail; each PDF's detail sits on its own child row.
            resultItem.Detail = "";
            resultItem.Xh = (MaxXh + 1).ToString();
            techSealCheckResultItemList.Add(resultItem);
            techSealCheckResultItemList.AddRange(techSealCheckResultItemList2);
            return techSealCheckResultItemList;
        }

        /// <summary>
        /// 投标总价检查
        /// </summary>
        /// <param name="tBFileCheckResultInfoObjects"></param>
        /// <returns></returns>
        protected virtual bool TbFileCheck(out List<TBFileCheckResultInfoObject> tBFileCheckResultInfoObjects)
        {
            // Submits the unencrypted tender file to the remote check service, then polls for
            // findings. It returns false when findings come back or the application is rejected.
            // It returns true when there are no findings, when polling times out, or on an
            // exception, and in those cases the out list may be null.
            tBFileCheckResultInfoObjects = null;
            string applyguid = "";
            try
            {
                // A fresh GUID identifies this upload as its file guid; the applyguid returned by
                // the service is what the later polls use.
                string queryid = Guid.NewGuid().ToString();
                string TbFilePath = param.UnJmTbFilePath;
                TBFileCheckApplyRequest tBFileCheckApplyRequest = new TBFileCheckApplyRequest();
                TBFileCheckApplyExtInfo tBFileCheckApplyExtInfo = new TBFileCheckApplyExtInfo();
                // The company name is the trimmed TBDW result; if TBDW is null, Trim throws, and
                // the catch turns that into true.
                tBFileCheckApplyExtInfo.setDanweiname(CheckBSResult.BSCheckProResult.TBDW.Trim());
                // The credit code is also stored on BSCheckProResult as a side effect.
                CheckBSResult.BSCheckProResult.UnitOrgNum = GetUnitOrgNum();
                tBFileCheckApplyExtInfo.setUnifiedsocialcreditcode(CheckBSResult.BSCheckProResult.UnitOrgNum);
                tBFileCheckApplyRequest.setFileguid(queryid);
                tBFileCheckApplyRequest.setFilename(System.IO.Path.GetFileNameWithoutExtension(TbFilePath));
                tBFileCheckApplyRequest.setUploadtype("1");
                tBFileCheckApplyRequest.setUrl(TbFilePath);
                tBFileCheckApplyRequest.setFiletype("zip");
                tBFileCheckApplyRequest.setExtinfo(tBFileCheckApplyExtInfo);

                MinonorSaaSClient proxy = new MinonorSaaSClient();
                var applyTbCheckResponse = proxy.tbFileCheck(tBFileCheckApplyRequest);
                Log.Info("远程投标文件格式检查申请返回结果：" + applyTbCheckResponse.getHeader().getText());
                // Code "0" means the application was accepted; any other code returns false with a
                // null list.
                if (applyTbCheckResponse.getHeader().getCode().Equals("0"))
                {
                    applyguid = applyTbCheckResponse.getTbFileCheckApplyInfoObject().getApplyguid();
                    Stopwatch timer = new Stopwatch();
                    timer.Start();
                    bool checkSucceed = false;
                    // Polls every 10 seconds for up to 5 minutes (300000 ms), so about 30 polls at
                    // most, and blocks the calling thread the whole time.
                    while (timer.ElapsedMilliseconds < 1000 * 60 * 5)
                    {
                        checkSucceed = GetTBFileCheckResult(applyguid, out tBFileCheckResultInfoObjects);
                        if (checkSucceed)
                        {
                            break;
                        }
                        Thread.Sleep(1000 * 10);
                    }
                    timer.Stop();
                    // Findings mean the tender failed. A successful poll with an empty list
                    // passes, and so does a timeout.
                    if (checkSucceed && tBFileCheckResultInfoObjects.Count > 0)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Log.Error("tbFileCheck：" + applyguid, e);
                return true;
            }
        }

        /// <summary>
        /// 获取远程获取投标文件格式检查结果
        /// </summary>
        /// <param name="applyguid"></param>
        /// <param name="tBFileCheckResultInfoObjects"></param>
        /// <returns></returns>
        private bool GetTBFileCheckResult(string applyguid, out List<TBFileCheckResultInfoObject> tBFileCheckResultInfoObjects)
        {
            // Returns true when polling should stop. That happens on code "0", with the findings
            // in the out list, and also on an exception, where the list stays null. Any other code
            // returns false, so TbFileCheck polls again.
            tBFileCheckResultInfoObjects = null;
            try
            {
                TBFileCheckResultRequest tBFileCheckResultRequest = new TBFileCheckResultRequest();
                tBFileCheckResultRequest.setApplyguid(applyguid);
                MinonorSaaSClient proxy = new MinonorSaaSClient();
                var tBFileCheckResult = proxy.getTBFileCheckResult(tBFileCheckResultRequest);
                Log.Info("获取远程投标文件格式检查结果返回结果：" + tBFileCheckResult.getHeader().getText());
                if (tBFileCheckResult.getHeader().getCode().Equals("0"))
                {
                    tBFileCheckResultInfoObjects = tBFileCheckResult.getTbFileCheckResultListObject().getCheckResultInfoObjects();
                    tBFileCheckResultInfoObjects.ForEach(t => { Log.Info("获取远程投标文件格式检查结果返回结果：" + t.getAbnormalcontentlist()); });
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Log.Error("getTBFileCheckResult：" + applyguid, e);
                return true;
            }
        }

        /// <summary>
        /// 获取投标人统一社会信用代码
        /// </summary>
        /// <returns>统一社会信用代码</returns>
        protected virtual string GetUnitOrgNum()
        {
            try
            {
                // Reads the bidder table TBR_ZTBQY.xml from the tender temp folder and returns the
                // ZTB_ID of its first row. A missing file, list node or row, or any exception,
                // gives an empty string.
                string XmlPath = param.TBInfo.TmpPath + "TBR_ZTBQY.xml";
                if (File.Exists(XmlPath))
                {
                    XmlDocument Xd = new XmlDocument();
                    Xd.Load(XmlPath);
                    XmlNode XNode = Xd.SelectSingleNode("CreateDataGridViewDTO/DataGridViewBindList");
                    if (XNode == null)
                    {
                        return "";
                    }
                    XmlNode firstNode = XNode.ChildNodes[0];
                    if (firstNode == null)
                    {
                        return "";
                    }
                    else
                    {
                        return Bizlogic.Common.ComFunction.GetNodeValue(firstNode, "ZTB_ID");
                    }
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                Log.Error("远程获取投标文件格式检查投标人信息统一社会信用代码异常！", ex);
                return "";
            }
        }

        /// <summary>
        /// 获取签章检查详情
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        protected string GetSignSituation(string str)
        {
            // Maps the SignCheckResult enum name to its Chinese label. A name not listed yields an
            // empty string, which GetSignResult treats as passed.
            string SignSituation = "";
            switch (str)
            {
                case "AllChecksPassed":
                    #region 文档完整、签章全过通过
                    {
                        SignSituation = "通过";
                        break;
                    }
                #endregion
                case "DocumentIntegrityCheckFailed":
                    #region 文档完整性检查不通过
                    {
                        SignSituation = "文档完整性检查不通过";
                        break;
                    }
                #endregion
                case "DocumentSignatureCheckFailed":
                    #region 文档签名检查不通过
                    {
                        SignSituation = "文档签名检查不通过";
                        break;
                    }
                #endregion
                case "DocumentIntegrityCheckPassedButDocumentSignatureCheckFailed":
                    #region 文档完整性检查通过签章检查不通过
                    {
                        SignSituation = "文档完整性检查通过签章检查不通过";
                        break;
                    }
                #endregion
                case "DocumentIntegrityCheckFailedButDocumentSignatureCheckPassed":
                    #region 文档完整性检查不通过签章检查通过
                    {
                        SignSituation = "文档完整性检查不通过签章检查通过";
                        break;
                    }
                #endregion
                case "DocumentSignatureCheckPassed":
                    #region 文档签名检查通过
                    {
                        SignSituation = "文档签名检查通过";
                        break;
                    }
                #endregion
                case "DocumentSignatureCheckPassedButNotLocatedOnCompatibleCA":
                    #region 文档签名检查通过但不在兼容CA证书库中
                    {
                        SignSituation = "文档签名检查通过但不在兼容CA证书库中";
                        break;
                    }
                #endregion
                case "DocumentSignatureCheckFailedButLocatedOnCompatibleCA":
                    #region 文档签名检查不通过但在兼容CA证书库中
                    {
                        SignSituation = "文档签名检查不通过但在兼容CA证书库中";
                        break;
                    }
                    #endregion
            }

            return SignSituation;
        }

        /// <summary>
        /// 获取签章检查结论
        /// </summary>
        /// <param name="signSituation"></param>
        /// <returns></returns>
        protected string GetSignResult(string signSituation)
        {
            // Only "通过" and unlisted text keep the default "通过". Each listed situation, including
            // those that report a passed signature, gives "未检查", so this method never returns
            // "不通过".
            string Result = "通过";
            switch (signSituation)
            {
                case "文档签名检查不通过":
                case "文档完整性检查不通过":
                case "文档完整性检查不通过签章检查通过":
                case "文档完整性检查通过签章检查不通过":
                case "文档签名检查通过":
                case "文档签名检查通过但不在兼容CA证书库中":
                case "文档签名检查不通过但在兼容CA证书库中":
                    {
                        Result = "未检查";
                        break;
                    }
            }
            return Result;
        }

        /// <summary>
        /// 获取pdf中电子签章的个数
        /// </summary>
        /// <param name="pdfPath"></param>
        /// <returns></returns>
        public int GetSignCount(string pdfPath)
        {
            // Delegates to DoGetSignCount when it is set; with no delegate the count is taken as
            // 1.
            if (DoGetSignCount != null)
            {
                return DoGetSignCount(pdfPath);
            }
            return 1;
        }

        #endregion

        #region 私有方法
        /// <summary>
        /// 获取投标人某个文件某个节点下必须签章文件pdf的路径
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="FileCatalog"></param>
        /// <returns></returns>
        protected string GetPDFFile(string FileName, string FileCatalog, out string SignatureType)
        {
            // Looks up the tender row by name and catalogue. Single quotes are doubled, so a name
            // like a'b stays a valid RowFilter literal.
            SignatureType = "";
            DataView tenderView = param.TBInfo.GetTBFileTender();
            tenderView.RowFilter = "FILENAME='" + FileName?.Replace("'", "''") + "' and FILECATALOG='" + FileCatalog?.Replace("'", "''") + "' ";
            if (tenderView.Count > 0)
            {
                if (tenderView.Table.Columns.Contains("Signaturetype"))
                {
                    SignatureType = tenderView[0]["Signaturetype"].ToString();
                }
                // The PDF lies under TBR\ in the tender temp folder and is named by FILESONID. If
                // the row exists but the file does not, no fallback is tried and "" is returned.
                string f = param.TBTempPath + @"TBR\" + tenderView[0]["FILESONID"]?.ToString();
                if (File.Exists(f))
                {
                    return f;
                }
            }// 如果不存在检查组件信息，从原始投标文件分析数据
            else
            {
                // With no matching row, the manager's original technical file, if there is one, is
                // unpacked into a new GUID-named folder under the temp path and searched the same
                // way; each such call creates a new folder.
                var fileList = _checkBSManage.GetTBFilePath();
                if (fileList.ContainsKey(TBFileType.Origin_Tech))
                {
                    TBFileInfo tbf = new TBFileInfo(Bizlogic.global.Environments.FileTmpPath + @"\" + System.Guid.NewGuid().ToString());
                    tbf.InitTBInfo(fileList[TBFileType.Origin_Tech]);
                    tbf.SeparateTBFile();
                    tenderView = tbf.GetTBFileTender();
                    tenderView.RowFilter = "FILENAME='" + FileName?.Replace("'", "''") + "' and FILECATALOG='" + FileCatalog?.Replace("'", "''") + "' ";
                    if (tenderView.Count > 0)
                    {
                        if (tenderView.Table.Columns.Contains("Signaturetype"))
                        {
                            SignatureType = tenderView[0]["Signaturetype"].ToString();
                        }
                        string f = tbf.BiaoShuPath + tenderView[0]["FILESONID"]?.ToString();
                        if (File.Exists(f))
                        {
                            return f;
                        }
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// 获取技术详解PDF文件
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="FileCatalog"></param>
        /// <returns></returns>
        protected List<SignCheckPDFInfo> GetTechPDFFile(string FileName, string FileCatalog)
        {
            List<SignCheckPDFInfo> signCheckPDFInfos = new List<SignCheckPDFInfo>();
            DataView tenderView = param.TBInfo.GetTBFileTender();
            tenderView.RowFilter = "FILENAME='" + FileName?.Replace("'", "''") + "' and FILECATALOG='" + FileCatalog?.Replace("'", "''") + "' ";
            // Any matching row makes the method return every technical PDF listed for the tender,
            // not only those belonging to this file.
            if (tenderView.Count > 0)
            {
                var techInfo = MultiCompareHelper.GetTBFileTechInfo(param.TBInfo);
                foreach (var tPdF in techInfo.TechPDFFileList)
                {
                    foreach (var tPdFTD in tPdF.TechPDFDetailList)
                    {
                        SignCheckPDFInfo signCheckPDFInfo = new SignCheckPDFInfo();
                        signCheckPDFInfo.FileName = tPdFTD.FileName;
                        // Paths are built relative to TBR\ in the tender temp folder, and the
                        // files' existence is not checked here.
                        signCheckPDFInfo.FilePath = param.TBTempPath + @"TBR\" + tPdFTD.FilePath;
                        signCheckPDFInfo.FileNodeName = tPdF.NodeName;
                        signCheckPDFInfos.Add(signCheckPDFInfo);
                    }
                }
            }
            // 如果不存检查组件信息，从原始投标文件分析数据
            else
            {
                var fileList = _checkBSManage.GetTBFilePath();
                if (fileList.ContainsKey(TBFileType.Origin_Tech))
                {
                    // The fallback mirrors the one in GetPDFFile. Entries built here leave
                    // FileNodeName unset, so their child rows read "附件：-name".
                    TBFileInfo tbf = new TBFileInfo(Bizlogic.global.Environments.FileTmpPath + @"\" + System.Guid.NewGuid().ToString());
                    tbf.InitTBInfo(fileList[TBFileType.Origin_Tech]);
                    tbf.SeparateTBFile();
                    tenderView = tbf.GetTBFileTender();
                    tenderView.RowFilter = "FILENAME='" + FileName?.Replace("'", "''") + "' and FILECATALOG='" + FileCatalog?.Replace("'", "''") + "' ";
                    if (tenderView.Count > 0)
                    {
                        var techInfo = MultiCompareHelper.GetTBFileTechInfo(tbf);
                        foreach (var tPdF in techInfo.TechPDFFileList)
                        {
                            foreach (var tPdFTD in tPdF.TechPDFDetailList)
                            {
                                SignCheckPDFInfo signCheckPDFInfo = new SignCheckPDFInfo();
                                signCheckPDFInfo.FileName = tPdFTD.FileName;
                                signCheckPDFInfo.FilePath = tbf.BiaoShuPath + tPdFTD.FilePath;
                                signCheckPDFInfos.Add(signCheckPDFInfo);
                            }
                        }
                    }
                }
            }
            return signCheckPDFInfos;
        }

        /// <summary>
        /// 检查清单价文件
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        protected virtual bool CheckQDTBFile(out string result)
        {
            // Compares three values from the bidder's list file TBR_BIDQD.xml with the case file
            // TBQ\ANLI\BidQD.xml and serializes a three-row report into result; it returns false
            // if any pair differs.
            result = "";
            string tenderInfoPath = param.TBTempPath + @"TBR_BIDQD.xml";
            XmlDocument tenderXml = new XmlDocument();
            // Loading and attribute reads run outside the try, so a missing file, element or
            // attribute throws to the caller; only the building of the report is guarded.
            tenderXml.Load(tenderInfoPath);
            XmlNode firstResult = tenderXml.SelectSingleNode("CreateDataGridViewDTO/DataGridViewBindList/SaveResult");

            // Falls back to a SaveResult directly under DataGridViewBindList, without the
            // CreateDataGridViewDTO wrapper.
            if (firstResult == null)
            {
                firstResult = tenderXml.SelectSingleNode("DataGridViewBindList/SaveResult");
            }

            // TYPE and FILENAME come from the first SaveResult element anywhere in the document,
            // while the V attribute needs SaveResult at one of the two paths.
            string resultTBR = tenderXml.GetElementsByTagName("SaveResult")[0].Attributes["TYPE"].Value;

            string B = tenderXml.GetElementsByTagName("SaveResult")[0].Attributes["FILENAME"].Value;
            string bidVersion = "";
            if (firstResult != null)
            {
                bidVersion = firstResult.Attributes.GetNamedItem("V").Value;
            }
            string tenderInfoPath1 = param.TBTempPath + @"TBQ\ANLI\BidQD.xml";
            XmlDocument tenderXml1 = new XmlDocument();
            tenderXml1.Load(tenderInfoPath1);

            // Each of the three row nodes is optional. A missing one leaves its value empty, which
            // then fails the comparison unless the bidder's value is empty too.
            XmlNode a1 = tenderXml1.SelectSingleNode("CreateDataGridViewDTO/DataGridViewBindList/QDBH/Rows");
            XmlNode a = tenderXml1.SelectSingleNode("CreateDataGridViewDTO/DataGridViewBindList/Rows");
            XmlNode a2 = tenderXml1.SelectSingleNode("CreateDataGridViewDTO/DataGridViewBindList/TBWT/Rows");

            string AType = "";
            string BType = "";
            string VType = "";
            if (a1 != null)
            {
                // The fourth attribute of QDBH/Rows, taken by position, is compared with the
                // bidder's FILENAME.
                AType = a1.Attributes[3].Value;
            }
            if (a != null)
            {
                BType = a.Attributes["LJ"].Value;
            }
            if (a2 != null)
            {
                VType = a2.Attributes["WJM"].Value;
            }
            try
            {
                QDTBCheckResult resultModel = new QDTBCheckResult();
                resultModel.ResultItem = new List<QDTBCheckResultItem>();
                QDTBCheckResultItem resultItem = new QDTBCheckResultItem();
                resultItem.XH = "1";
                resultItem.CheckItems = "-清单校验结果-";
                resultItem.TBWJ = B;
                resultItem.QDFile = AType;
                // Row 1 pairs FILENAME with that attribute, row 2 pairs TYPE with WJM, and row 3
                // pairs version V with LJ. Each row reads "通过" only when both strings are equal.
                resultItem.Result = AType == B ? "通过" : "不通过";
                resultModel.ResultItem.Add(resultItem);
                QDTBCheckResultItem resultItem1 = new QDTBCheckResultItem();
                resultItem1.XH = "2";
                resultItem1.CheckItems = "-清单性质校验结果-";
                resultItem1.TBWJ = resultTBR;
                resultItem1.QDFile = VType;
                resultItem1.Result = resultTBR == VType ? "通过" : "不通过";
                resultModel.ResultItem.Add(resultItem1);
                QDTBCheckResultItem resultItem11 = new QDTBCheckResultItem();
                resultItem11.XH = "3";
                resultItem11.CheckItems = "-文件版本-";
                resultItem11.TBWJ = bidVersion;
                resultItem11.QDFile = BType;
                resultItem11.Result = bidVersion == BType ? "通过" : "不通过";
                resultModel.ResultItem.Add(resultItem11);
                result = JSONHelper.JsonSerializer(resultModel);
                // Repeats the row comparisons; a mismatch returns false only after result has been
                // filled, so the report is available either way.
                if (B != AType || resultTBR != VType || bidVersion != BType)
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                // An exception while building or serializing passes the check, and result may stay
                // empty.
                return true;
            }
        }

        /// <summary>
        /// 获取界面上要显示的检查项信息
        /// </summary>
        /// <param name="checkParams"></param>
        /// <returns></returns>
        public override Dictionary<string, CheckDetailDataModel> GetDetailData(CheckParamModel checkParams)
        {
            // Builds one display entry per key used by GetResult, plus QDTBFileCheck. The local
            // variables named like the fields hide them, so the fields are not changed here.
            Dictionary<string, CheckDetailDataModel> dic = new Dictionary<string, CheckDetailDataModel>();
            CheckDetailDataModel CompanyCheckClass = new CheckDetailDataModel();
            CompanyCheckClass.ViewName = "ZtbDiagnose_01";
            CompanyCheckClass.DataMode = CheckDetailDataMode.GetValue_DataTableDictionary;
            CompanyCheckClass.Tip = "";
            CompanyCheckClass.DetailDataTable = GetSpecialUseCheckResult();
            dic.Add("CompanyCheck", CompanyCheckClass);

            CheckDetailDataModel linkcheck = new CheckDetailDataModel();
            linkcheck.ViewName = "ZtbDiagnose_05";
            linkcheck.DataMode = CheckDetailDataMode.GetValue_DataTableDictionary;
            // The link and format entries have no table; their tip is the error text the checks
            // stored in content, so those results must exist.
            linkcheck.Tip = CheckBSResult.BSCheckProResult.PDFLink.content;
            linkcheck.DetailDataTable = null;
            dic.Add("PDFLink", linkcheck);

            CheckDetailDataModel signCheck = new CheckDetailDataModel();
            signCheck.ViewName = "ZtbDiagnose_09";
            signCheck.DataMode = CheckDetailDataMode.GetValue_DataTableDictionary;
            signCheck.Tip = "";
            signCheck.DetailDataTable = GetPDFSignCheckResult();
            dic.Add("PDFSign", signCheck);

            CheckDetailDataModel TBFileFormcheck = new CheckDetailDataModel();
            TBFileFormcheck.ViewName = "ZtbDiagnose_05";
            TBFileFormcheck.DataMode = CheckDetailDataMode.GetValue_DataTableDictionary;
            TBFileFormcheck.Tip = CheckBSResult.BSCheckProResult.TBFileForm.content;
            TBFileFormcheck.DetailDataTable = null;
            dic.Add("TBFileForm", TBFileFormcheck);

            // The price and name tables are built even when those checks did not run; their
            // builders then return empty tables.
            CheckDetailDataModel tbPriceCheck = new CheckDetailDataModel();
            tbPriceCheck.ViewName = "ZtbDiagnose_09";
            tbPriceCheck.DataMode = CheckDetailDataMode.GetValue_DataTableDictionary;
            tbPriceCheck.Tip = "";
            tbPriceCheck.DetailDataTable = GetTBPriceCheckResult();
            dic.Add("TBPriceCheck", tbPriceCheck);

            CheckDetailDataModel tbNameCheck = new CheckDetailDataModel();
            tbNameCheck.ViewName = "ZtbDiagnose_010";
            tbNameCheck.DataMode = CheckDetailDataMode.GetValue_DataTableDictionary;
            tbNameCheck.Tip = "";
            tbNameCheck.DetailDataTable = GetTBNameCheckResult();
            dic.Add("TBNameCheck", tbNameCheck);

            CheckDetailDataModel QDTBFileCheck = new CheckDetailDataModel();
            QDTBFileCheck.ViewName = "ZtbDiagnose_04";
            QDTBFileCheck.DataMode = CheckDetailDataMode.GetValue_DataTableDictionary;
            QDTBFileCheck.Tip = "";
            QDTBFileCheck.DetailDataTable = GetQDTBFileCheck();
            dic.Add("QDTBFileCheck", QDTBFileCheck);
            return dic;
        }

        /// <summary>
        /// 获取界面上要显示的检查项信息-特殊事项使用情况
        /// </summary>
        /// <returns></returns>
        protected virtual DataTable GetSpecialUseCheckResult()
        {
            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("Xh");
            dtResult.Columns.Add("DWMC");

            // A null TBDW is replaced by "" on the shared result, which later readers also see.
            if (CheckBSResult.BSCheckProResult.TBDW == null)
            {
                CheckBSResult.BSCheckProResult.TBDW = "";
            }

            // OrderByDescending on a bool puts the bidder's own company first and, because LINQ
            // sorting is stable, keeps the others in order. For example [B, A, C] with TBDW "A"
            // becomes [A, B, C].
            List<string> companyNameList = _checkBSManage.GetAllCompanyNameList().OrderByDescending(p => p == CheckBSResult.BSCheckProResult.TBDW).ToList();
            if (companyNameList.Count > 0)
            {
                int i = 1;
                foreach (var item in companyNameList)
                {
                    DataRow dr = dtResult.NewRow();
                    dr["Xh"] = i;
                    dr["DWMC"] = item;
                    dtResult.Rows.Add(dr);
                    i++;
                }
            }
            return dtResult;
        }

        /// <summary>
        /// 获取界面上要显示的检查项信息-签章检查
        /// </summary>
        /// <returns></returns>
        protected virtual DataTable GetPDFSignCheckResult()
        {
            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("isSlot");
            dtResult.Columns.Add("ItemName");
            dtResult.Columns.Add("NeedQz");
            dtResult.Columns.Add("Result");
            dtResult.Columns.Add("SignSituation");
            dtResult.Columns.Add("Detail");
            dtResult.Columns.Add("operateview");
            // A null PDFSign returns the empty table with its seven columns.
            if (CheckBSResult.BSCheckProResult.PDFSign == null)
            {
                return dtResult;
            }
            // Parses the JSON report that CheckSignCount serialized. Xh goes to isSlot, so
            // technical children such as "3.1" keep their numbering.
            SealCheckResult resultModel = JSONHelper.DeserializeObject<SealCheckResult>(CheckBSResult.BSCheckProResult.PDFSign.content);
            if (resultModel != null && resultModel.ResultItem.Count > 0)
            {
                int i = 1;
                foreach (var r in resultModel.ResultItem)
                {
                    DataRow dr = dtResult.NewRow();
                    dr["isSlot"] = r.Xh;
                    dr["ItemName"] = r.NodeName;
                    dr["NeedQz"] = r.IsNeedQianZhang;
                    dr["Result"] = r.Result;
                    dr["SignSituation"] = r.SignSituation;
                    dr["Detail"] = r.Detail;
                    // operateview is "none" for rows without detail text.
                    dr["operateview"] = string.IsNullOrEmpty(r.Detail) ? "none" : "";
                    dtResult.Rows.Add(dr);
                    i++;
                }
            }
            return dtResult;
        }
        /// <summary>
        /// 投标总价
        /// </summary>
        /// <returns></returns>
        protected virtual DataTable GetTBPriceCheckResult()
        {
            // The tender view maps file names in the findings back to display names through
            // GetRealFileName.
            DataView tenderView = param.TBInfo.GetTBFileTender();
            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("Xh");
            dtResult.Columns.Add("tbzj");
            dtResult.Columns.Add("tbzjdx");
            dtResult.Columns.Add("scbj");
            dtResult.Columns.Add("operateview");
            dtResult.Columns.Add("summary");
            if (CheckBSResult.BSCheckProResult.TBPriceCheck == null)
            {
                return dtResult;
            }
            // The content is the abnormal content list copied from the remote findings, parsed as
            // a list of price items.
            List<TBPriceCheckResultItem> resultModel = JSONHelper.DeserializeObject<List<TBPriceCheckResultItem>>(CheckBSResult.BSCheckProResult.TBPriceCheck.content);
            if (resultModel != null && resultModel.Count > 0)
            {
                int i = 1;
                foreach (var r in resultModel)
                {
                    DataRow dr = dtResult.NewRow();
                    dr["Xh"] = i;
                    // A ';' in pagenumber means two places: the first file and page go to tbzj,
                    // the second to scbj. The summary keeps the text before the first '；', then in
                    // brackets the second place and the text from three characters after that '；'.
                    // For "a；bcd" the tail is "d". The summary must contain '；', or Substring
                    // throws.
                    if (r.pagenumber.Contains(";"))
                    {
                        string[] filenames=r.filename.Split(';');
                        string[] pagenumbers = r.pagenumber.Split(';');
                        dr["tbzj"] = GetRealFileName(tenderView, filenames[0]) + "--第" + pagenumbers[0] + "行";
                        dr["scbj"] = GetRealFileName(tenderView, filenames[1]) + "--第" + pagenumbers[1] + "行";
                        dr["summary"] = dr["tbzj"]?.ToString() + ";" + r.summary.Substring(0, r.summary.IndexOf("；")) + "(" + dr["scbj"]?.ToString() + ";" + r.summary.Substring(r.summary.IndexOf("；") + 3) + ")";
                    }
                    else
                    {
                        // A single place fills both columns with the same text.
                        dr["tbzj"] = GetRealFileName(tenderView, r.filename) + "--第" + r.pagenumber + "行";
                        dr["scbj"] = dr["tbzj"];
                        dr["summary"] = dr["tbzj"]?.ToString() + ";" + r.summary;
                    }
                    dr["tbzjdx"] = r.uppercase;
                    dr["operateview"] = r.lowercase;
                    dtResult.Rows.Add(dr);
                    i++;
                }
            }
            return dtResult;
        }

        /// <summary>
        /// 获取真实文件名
        /// </summary>
        /// <param name="dv"></param>
        /// <param name="orgTenderName"></param>
        /// <returns></returns>
        public virtual string GetRealFileName(DataView dv, string orgTenderName)
        {
            // Filters dv on CorrectFILENAME and returns that row's FILENAME; with no view or no
            // match, the given name comes back unchanged. The view needs both columns, and the
            // filter stays set on dv after the call.
            string realTenderName = orgTenderName;
            if (dv != null)
            {
                dv.RowFilter = "CorrectFILENAME='" + orgTenderName?.Replace("'", "''") + "'";
                if (dv.Count > 0)
                {
                    realTenderName = dv[0]["FILENAME"].ToString();
                }
            }

            return realTenderName;
        }
        /// <summary>
        ///  项目名称
        /// </summary>
        /// <returns></returns>
        protected virtual DataTable GetTBNameCheckResult()
        {
            // Builds one row per name finding, numbered from 1 in list order, with file names
            // resolved through the tender view.
            DataView tenderView = param.TBInfo.GetTBFileTender();
            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("Xh");
            dtResult.Columns.Add("ProblemItem");
            dtResult.Columns.Add("AbnormalContent");
            dtResult.Columns.Add("FileName");
            dtResult.Columns.Add("PageNumber");
            dtResult.Columns.Add("summary");
            dtResult.Columns.Add("FileLX");
            if (CheckBSResult.BSCheckProResult.TBNameCheck == null)
            {
                return dtResult;
            }
            List<TBNameCheckResultItem> resultModel = JSONHelper.DeserializeObject<List<TBNameCheckResultItem>>(CheckBSResult.BSCheckProResult.TBNameCheck.content);
            if (resultModel != null && resultModel.Count > 0)
            {
                int i = 1;
                foreach (var r in resultModel)
                {
                    DataRow dr = dtResult.NewRow();
                    dr["Xh"] = i;
                    dr["ProblemItem"] = r.problemitem;
                    dr["AbnormalContent"] = r.abnormalcontent;
                    dr["FileName"] = GetRealFileName(tenderView, r.filename);
                    dr["PageNumber"] = r.pagenumber;
                    dr["summary"] = r.summary;
                    // The file type is looked up by the same name filter; an unmatched name gives
                    // "".
                    dr["FileLX"] = GetFileLX(tenderView, r.filename);
                    dtResult.Rows.Add(dr);
                    i++;
                }
            }
            return dtResult;
        }

        /// <summary>
        /// 获取附件类型
        /// </summary>
        /// <param name="dv"></param>
        /// <param name="orgTenderName"></param>
        /// <returns></returns>
        public virtual string GetFileLX(DataView dv, string orgTenderName)
        {
            // Uses the same CorrectFILENAME filter as GetRealFileName but returns the FileLX
            // column, or "" when there is no view or no match; the filter stays set on dv.
            string fileLX = "";
            if (dv != null)
            {
                dv.RowFilter = "CorrectFILENAME='" + orgTenderName?.Replace("'", "''") + "'";
                if (dv.Count > 0)
                {
                    fileLX = dv[0]["FileLX"].ToString();
                }
            }

            return fileLX;
        }

        /// <summary>
        /// 清单文件检查
        /// </summary>
        /// <returns></returns>
        protected virtual DataTable GetQDTBFileCheck()
        {
            DataView tenderView = param.TBInfo.GetTBFileTender();
            DataTable dtResult = new DataTable();
            dtResult.Columns.Add("Xh");
            dtResult.Columns.Add("CheckItems");
            dtResult.Columns.Add("QDFile");
            dtResult.Columns.Add("TBWJ");
            dtResult.Columns.Add("Result");
            // Reads the QDTBFileCheck entry of the generic Result map, whose content must have the
            // QDTBCheckResult JSON shape that CheckQDTBFile serializes. A missing map or key gives
            // the empty table.
            if (CheckBSResult.BSCheckProResult.Result == null || !CheckBSResult.BSCheckProResult.Result.ContainsKey("QDTBFileCheck"))
            {
                return dtResult;
            }
            QDTBCheckResult resultModel = JSONHelper.DeserializeObject<QDTBCheckResult>(CheckBSResult.BSCheckProResult.Result["QDTBFileCheck"].content);
            if (resultModel != null)
            {
                foreach (var r in resultModel.ResultItem)
                {
                    DataRow dr = dtResult.NewRow();
                    dr["Xh"] = r.XH;
                    dr["CheckItems"] = r.CheckItems;
                    dr["QDFile"] = r.QDFile;
                    dr["TBWJ"] = r.TBWJ;
                    dr["Result"] = r.Result;
                    dtResult.Rows.Add(dr);
                }
            }
            return dtResult;
        }
        #endregion
    }
}
