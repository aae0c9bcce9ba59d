/*
 * Builds a multi-sheet Excel report of bid-checking results from the global check state and writes
 * it to a file. ImportAll is the main path. It resets the shared DataSet and stores the caller's
 * list of check-info entries. It then calls a series of sheet builders, each reading lists on
 * GlobalQingBiao.gDate and appending one named DataTable to that DataSet. Sheets are chosen by
 * flags on GlobalQingBiao.gPro and by area, city and project-type codes. The finished DataSet goes
 * to ExportToExcel.Export unless the target file is open, and user messages travel only through
 * ShowMsg, which publishes a Prism event.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using log4net;
using Newtonsoft.Json;
using Prism.Events;
using System.Linq;
using Alvorio.QB.QingBiaoHelper;
using RenmeTra.Modules.Core.Events;
using RenmeTra.AccurateBid.Core.Models;
using Alvorio.ZTB.CommonHelper;
using Alvorio.QB.QingBiaoModel;
using System.Data.SQLite;
using Alvorio.QB.AnBiaoBizlogic.Common;
using RenmeTra.AccurateBid.Core.Contracts;
using static RenmeTra.Bizlogic.Golobal;

namespace RenmeTra.AccurateBid.Core.Helpers
{
    /// <summary>
    /// Keeps one DataSet per export run in the ds field, so two overlapping runs on one instance
    /// would share and replace the same DataSet; builders read their rows from the static
    /// GlobalQingBiao state rather than from arguments.
    /// </summary>
    public class ImportExcel : IImportExcel
    {
        /// <summary>
        /// Read only by ShowMsg to publish user messages.
        /// </summary>
        private readonly IEventAggregator _aggregator;
        /// <summary>
        /// Passed to CheckBSResult.GetTBTZ when Excel_Qdxx builds the bid information sheet.
        /// </summary>
        private readonly ICheckBSManage _checkBSManage;
        /// <summary>
        /// Both dependencies are stored as given with no null check, so a null aggregator only
        /// fails when ShowMsg is first called.
        /// </summary>
        public ImportExcel(IEventAggregator aggregator, ICheckBSManage checkBSManage)
        {
            _aggregator = aggregator;
            _checkBSManage = checkBSManage;
        }

        /// <summary>
        /// Backing field for importDQCheckInfoMx; it stays null until ImportAll assigns it, and
        /// Sheet_qbjghz and GetQBJGExcel call ForEach on it, so ImportAll must run first.
        /// </summary>
        List<QingBiao_Set_DQCheckInfoMx> ms;
        /// <summary>
        /// Holds the caller's own list reference rather than a copy, so later changes the caller
        /// makes to that list are seen by the builders.
        /// </summary>
        private  List<QingBiao_Set_DQCheckInfoMx> importDQCheckInfoMx
        {
            get { return ms; }
            set { ms = value; }
        }
        /// <summary>
        /// Workbook under construction, shared by every Get* builder. Each builder appends its
        /// DataTable here, and the DataSet keeps tables in the order they were added. Table names
        /// must be distinct within it, because adding a second table whose name is already present
        /// throws DuplicateNameException.
        /// </summary>
        DataSet ds = new DataSet();
        /// <summary>
        /// 校审情况
        /// </summary>
        public void ImportAll(string FilePath, List<QingBiao_Set_DQCheckInfoMx> imDQCheckInfoMx, int type = 0,CheckParamModel checkParamModel =null)
        {

            try
            {
                // A fresh DataSet per call keeps sheets from an earlier run out of this workbook
                // and avoids duplicate-name errors when the same sheets are added again.
                ds = new DataSet();
                // Must be assigned before GetQBJGExcel, which walks this list to choose both the
                // summary rows and the detail sheets.
                importDQCheckInfoMx = imDQCheckInfoMx;
                GetQBJGExcel();   
                // An areaCode of "AREA_NO_TBTZ" leaves out the bid information sheet; any other
                // value builds it.
                if (GlobalQingBiao.gDate.BphBjInfo.areaCode != "AREA_NO_TBTZ")
                {
                    GetTBTZExcel();
                }
                // All three flags are required. Every branch below adds a table named 八分化报价部分, so
                // exactly one such sheet is added.
                if (GlobalQingBiao.gPro.IsAdvanced && GlobalQingBiao.gPro.IsAllowBPHBj && GlobalQingBiao.gPro.IsKzj)
                {
                    if (GlobalQingBiao.gDate.BphBjInfo.areaCode == "54")
                    {
                        ds.Tables.Add(GetBFHBJExcelNX());
                    }
                    else if (GlobalQingBiao.gDate.BphBjInfo.areaCode == "AREA_HB")
                    {
                        ds.Tables.Add(GetBFHBJExcelHB());
                    }
                    else if ((GlobalQingBiao.gDate.BphBjInfo.areaCode == "AREA_SC" && CheckBSResult.CheckParam.XMType == "153")
                        || ((CheckBSResult.CheckParam.XMType == "153" || CheckBSResult.CheckParam.XMType == "XMTYPE_SC") && GlobalQingBiao.gPro.CityCode.StartsWith("CITY_SC")))
                    {
                        ds.Tables.Add(GetBFHBJExcelSC());
                    }
                    else
                    {
                        ds.Tables.Add(GetBFHBJExcel());
                    }
                }
                // The AnBiao sheet reads its rows from a template database file;
                // GenExcelTable_AnBiao searches several folders for it.
                if (GlobalQingBiao.gPro.IsAllowAnBiao)
                {
                    ds.Tables.Add(GenExcelTable_AnBiao());
                }
                if (GlobalQingBiao.gPro.IsKzj)
                {
                    // The test reduces to skipping only when areaCode is "54" and IsAdvanced is
                    // false. Example: areaCode "54" with IsAdvanced true adds the control-price
                    // sheets, "54" without it adds none, and any other code adds them whatever
                    // IsAdvanced is. checkParamModel may still be its null default here.
                    if ((GlobalQingBiao.gPro.IsAdvanced && GlobalQingBiao.gDate.BphBjInfo.areaCode == "54" )|| GlobalQingBiao.gDate.BphBjInfo.areaCode != "54" )
                        GetKzjbjExcel(checkParamModel);
                }
                // Adds the warning sheet only when listOriginalWarn has entries; errors there are
                // handled inside GetYJTXExcel and do not stop this export.
                GetYJTXExcel();

                // When the target exists and QingBiaoCommonHelper.IsExcelOpen reports it open, the
                // run ends with a message and the sheets built above are not written.
                if (File.Exists(FilePath) && QingBiaoCommonHelper.IsExcelOpen(FilePath))
                {
                    ShowMsg("请关闭打开的校审结果文件，再重新生成");
                }
                else
                {
                    ExportToExcel.Export(ds, FilePath);
                    if (type == 0)
                    {
                        ShowMsg("导出校审结果成功");
                        // Opens the folder holding the file, not the file itself.
                        Process.Start(Path.GetDirectoryName(FilePath));
                    }
                }

            }
            catch (Exception ex)
            {
                // Catches failures from GetQBJGExcel, GetKzjbjExcel and the other builders that
                // have no handler of their own, so one failing list stops the whole file.
                Log.Error("生成Excel文件报错", ex);
                ShowMsg("生成Excel异常，请联系管理员");
            }

        }


        /// <summary>
        /// 校审合集 校审情况
        /// </summary>
        public void ImportAB(string FilePath, int type = 0)
        {

            // Builds a workbook holding only the AnBiao sheet. It does not read or set
            // importDQCheckInfoMx, shows no success message and never opens the folder.
            try
            {
                // Replaces any DataSet left from an earlier ImportAll, so the two entry points
                // never mix sheets.
                ds = new DataSet();
                ds.Tables.Add(GenExcelTable_AnBiao());

                if (File.Exists(FilePath) && QingBiaoCommonHelper.IsExcelOpen(FilePath))
                {
                    ShowMsg("请关闭打开的校审结果文件，再重新生成");
                }
                else
                {
                    ExportToExcel.Export(ds, FilePath);
                }

            }
            catch (Exception ex)
            {
                Log.Error("生成Excel文件报错", ex);
                ShowMsg("生成Excel异常，请联系管理员");
            }

        }

        /// <summary>
        /// Builds the 清标结果汇总 sheet with one row for each entry in importDQCheckInfoMx whose Table
        /// is one of seven known check tables. Rows follow list order, and each error count comes
        /// from QingBiaoCommonHelper.getCheckItemResultCnt. Entries with any other Table value
        /// produce no row, and a table listed twice gives two rows. A null importDQCheckInfoMx
        /// throws.
        /// </summary>
        public DataTable Sheet_qbjghz()
        {
            DataTable dtExcel = new DataTable();
            dtExcel.TableName = "清标结果汇总";
            dtExcel.Columns.Add("校审类型", typeof(string));
            dtExcel.Columns.Add("异常", typeof(string));
            // One row variable is shared by the lambda, but each case calls NewRow before filling
            // it, so no two rows share cells.
            DataRow dr;
            importDQCheckInfoMx.ForEach(k =>
            {
                dr = dtExcel.NewRow();
                switch (k.Table)
                {
                    case "Alvorio_QB_QingDan_Diff":
                        dr["校审类型"] = "清单符合性检查";
                        // The count is computed per check table and converted to text, so the 异常
                        // column holds strings such as "0" or "12".
                        dr["异常"] = Convert.ToString(QingBiaoCommonHelper.getCheckItemResultCnt(k.Table));
                        dtExcel.Rows.Add(dr);
                        break;
                    case "Alvorio_QB_QingDan_DistortionAnaly":
                        dr["校审类型"] = "清单单价分析情况";
                        dr["异常"] = Convert.ToString(QingBiaoCommonHelper.getCheckItemResultCnt(k.Table));
                        dtExcel.Rows.Add(dr);
                        break;
                    case "Alvorio_QB_PM_MeasureAccording":
                        dr["校审类型"] = "措施项目符合性检查";
                        dr["异常"] = Convert.ToString(QingBiaoCommonHelper.getCheckItemResultCnt(k.Table));
                        dtExcel.Rows.Add(dr);
                        break;
                    case "Alvorio_QB_PM_MeasureOfFee":
                        dr["校审类型"] = "措施单价错误警示";
                        dr["异常"] = Convert.ToString(QingBiaoCommonHelper.getCheckItemResultCnt(k.Table));
                        dtExcel.Rows.Add(dr);
                        break;
                    case "Alvorio_QB_PM_OtherAccording":
                        dr["校审类型"] = "其他项目符合性检查";
                        dr["异常"] = Convert.ToString(QingBiaoCommonHelper.getCheckItemResultCnt(k.Table));
                        dtExcel.Rows.Add(dr);
                        break;

                    case "Alvorio_QB_PM_CostCollection":
                        dr["校审类型"] = "费用检查";
                        dr["异常"] = Convert.ToString(QingBiaoCommonHelper.getCheckItemResultCnt(k.Table));
                        dtExcel.Rows.Add(dr);
                        break;
                    case "Alvorio_QB_PM_MathematicsError":
                        dr["校审类型"] = "计算错误检查";
                        dr["异常"] = Convert.ToString(QingBiaoCommonHelper.getCheckItemResultCnt(k.Table));
                        dtExcel.Rows.Add(dr);
                        break;

                    default:
                        break;
                }
            });
            // The extra 商务文件错误 row needs both flags and takes its count from AnBiaoInfo.ErrCnt
            // rather than from the check list.
            if (GlobalQingBiao.gPro.IsAdvanced && GlobalQingBiao.gPro.IsAllowAnBiao)
            {
                dr = dtExcel.NewRow();
                dr["校审类型"] = "商务文件错误";
                dr["异常"] = Convert.ToString(GlobalQingBiao.gDate.AnBiaoInfo.ErrCnt);
                dtExcel.Rows.Add(dr);
            }
            return dtExcel;
        }

        /// <summary>
        /// Adds the summary sheet first, then one detail sheet per recognised entry, in the same
        /// order as the summary rows. The seven keys here must match those in Sheet_qbjghz, or a
        /// summary row would have no sheet. A Table value repeated in the list makes the second Add
        /// throw DuplicateNameException, because both detail tables share one name.
        /// </summary>
        public void GetQBJGExcel()
        {
            // Any failure is logged and passed on, so ImportAll reports it and writes no partial
            // workbook.
            try
            {
                DataTable QBJG = new DataTable();
                QBJG = Sheet_qbjghz();
                ds.Tables.Add(QBJG);
                importDQCheckInfoMx.ForEach(k =>
                {
                    switch (k.Table)
                    {
                        case "Alvorio_QB_QingDan_Diff":

                            DataTable dtOne = Sheet_qdfhxjc();
                            ds.Tables.Add(dtOne);

                            break;
                        case "Alvorio_QB_QingDan_DistortionAnaly":

                            DataTable dtTwo = Sheet_qddjwlylb();
                            ds.Tables.Add(dtTwo);

                            break;
                        case "Alvorio_QB_PM_MeasureAccording":

                            DataTable dtThree = Sheet_csxmfhxjc();
                            ds.Tables.Add(dtThree);

                            break;
                        case "Alvorio_QB_PM_MeasureOfFee":

                            DataTable dtFour = Sheet_csdjwljc();
                            ds.Tables.Add(dtFour);

                            break;
                        case "Alvorio_QB_PM_OtherAccording":

                            DataTable dtFive = Sheet_qtxmfhxjc();
                            ds.Tables.Add(dtFive);

                            break;

                        case "Alvorio_QB_PM_CostCollection":

                            DataTable dtSix = Sheet_qfjc();
                            ds.Tables.Add(dtSix);

                            break;
                        case "Alvorio_QB_PM_MathematicsError":

                            DataTable dtSeven = Sheet_jscwjc();
                            ds.Tables.Add(dtSeven);

                            break;

                        default:
                            break;
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Error("生成Excel报错，请联系管理员", ex);
                throw;
            }


        }

        /// <summary>
        /// Runs a fixed chain of replacements on a cell value and then trims trailing commas. Null
        /// or empty input is returned unchanged. Example: "a&amp;lt;b&amp;gt;c,," becomes
        /// "a&lt;b&gt;c". Each replacement runs on the output of the one before, so reordering them
        /// can change the result for strings whose entity text overlaps.
        /// </summary>
        public static string CleanHtmlEscapes(string input)
        {
            if (string.IsNullOrEmpty(input))
                return input;

            // 替换 HTML 转义字符
            return input
            .Replace("&nbsp;", "")   // 注意顺序
            .Replace("&amp;", "")
            .Replace("&quot;", "\"")
            .Replace("&lt;", "<")
            .Replace("&gt;", ">")
            .Replace("&#40;", "(")
            .Replace("&#41;", "")
            .TrimEnd(','); // 注意顺序
        }

        /// <summary>
        /// Detail sheet for list conformity checks. IsNewQb selects the source: either the
        /// DicQDDataErrors entry for this check or listQingDanAccordCheck. Both branches fill the
        /// same seven columns, passing every value through CleanHtmlEscapes. An empty source gives
        /// a sheet with headers only.
        /// </summary>
        public DataTable Sheet_qdfhxjc()
        {
            DataTable table = new DataTable();
            table.TableName = "清单符合性检查";

            table.Columns.Add("单位工程编码", typeof(string));
            table.Columns.Add("单位工程名称", typeof(string));
            table.Columns.Add("清单编码", typeof(string));
            table.Columns.Add("清单名称", typeof(string));
            table.Columns.Add("错误类型", typeof(string));
            table.Columns.Add("错误内容", typeof(string));
            table.Columns.Add("正确值", typeof(string));

            // In the new mode the dictionary must contain this table's key. A missing key throws
            // and, through GetQBJGExcel, stops the export.
            if (GlobalQingBiao.gPro.IsNewQb)
            {
                for (int i = 0; i < GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_QingDan_Diff"].Count; i++)
                {
                    DataRow dr = table.NewRow();
                    dr["单位工程编码"] = Convert.ToString(CleanHtmlEscapes(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_QingDan_Diff"][i].DanWeiGCNo));
                    dr["单位工程名称"] = Convert.ToString(CleanHtmlEscapes(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_QingDan_Diff"][i].DanWeiGCName));
                    dr["清单编码"] = Convert.ToString(CleanHtmlEscapes(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_QingDan_Diff"][i].Bh));
                    dr["清单名称"] = Convert.ToString(CleanHtmlEscapes(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_QingDan_Diff"][i].Mc));
                    dr["错误类型"] = Convert.ToString(CleanHtmlEscapes(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_QingDan_Diff"][i].Bz2));
                    dr["错误内容"] = Convert.ToString(CleanHtmlEscapes(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_QingDan_Diff"][i].StrError));
                    dr["正确值"] = Convert.ToString(CleanHtmlEscapes(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_QingDan_Diff"][i].StrRight));
                    table.Rows.Add(dr);
                }
            } 
            else
            {
                // The old-mode item uses other field names (QingDanNO, ErrorType, ErrorContent,
                // RightContent), but they land in the same columns as the new mode.
                for (int i = 0; i < GlobalQingBiao.gDate.listQingDanAccordCheck.Count; i++)
                {
                    DataRow dr = table.NewRow();
                    dr["单位工程编码"] = Convert.ToString(CleanHtmlEscapes(GlobalQingBiao.gDate.listQingDanAccordCheck[i].DanWeiGCNo));
                    dr["单位工程名称"] = Convert.ToString(CleanHtmlEscapes(GlobalQingBiao.gDate.listQingDanAccordCheck[i].DanWeiGCName));
                    dr["清单编码"] = Convert.ToString(CleanHtmlEscapes(GlobalQingBiao.gDate.listQingDanAccordCheck[i].QingDanNO));
                    dr["清单名称"] = Convert.ToString(CleanHtmlEscapes(GlobalQingBiao.gDate.listQingDanAccordCheck[i].QingDanName));
                    dr["错误类型"] = Convert.ToString(CleanHtmlEscapes(GlobalQingBiao.gDate.listQingDanAccordCheck[i].ErrorType));
                    dr["错误内容"] = Convert.ToString(CleanHtmlEscapes(GlobalQingBiao.gDate.listQingDanAccordCheck[i].ErrorContent));
                    dr["正确值"] = Convert.ToString(CleanHtmlEscapes(GlobalQingBiao.gDate.listQingDanAccordCheck[i].RightContent));
                    table.Rows.Add(dr);
                }
            }            

            return table;
        }

        /// <summary>
        /// Unit price sheet. Unlike the error sheets, its new-mode source is the list
        /// listQDTBQingDan rather than a DicQDDataErrors entry, so no dictionary key is needed.
        /// Each value is passed through Convert.ToString before CleanHtmlEscapes, so fields of any
        /// type are turned into text before cleaning.
        /// </summary>
        public DataTable Sheet_qddjwlylb()
        {

            DataTable table = new DataTable();
            table.TableName = "清单单价分析情况";

            table.Columns.Add("单位工程编码", typeof(string));
            table.Columns.Add("单位工程名称", typeof(string));
            table.Columns.Add("清单编码", typeof(string));
            table.Columns.Add("清单名称", typeof(string));
            table.Columns.Add("数量", typeof(string));
            table.Columns.Add("单位", typeof(string));
            table.Columns.Add("单价", typeof(string));

            if (GlobalQingBiao.gPro.IsNewQb)
            {
                for (int i = 0; i < GlobalQingBiao.gDate.listQDTBQingDan.Count; i++)
                {
                    DataRow dr = table.NewRow();
                    dr["单位工程编码"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQDTBQingDan[i].DanWeiGCNo));
                    dr["单位工程名称"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQDTBQingDan[i].DanWeiGCName));
                    dr["清单编码"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQDTBQingDan[i].Bh));
                    dr["清单名称"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQDTBQingDan[i].Mc));
                    dr["数量"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQDTBQingDan[i].Sl));
                    dr["单位"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQDTBQingDan[i].Dw));
                    dr["单价"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQDTBQingDan[i].Dj));
                    table.Rows.Add(dr);
                }
            } 
            else
            {
                // Old mode takes the unit price from ZongHeUnitPrice and the quantity and unit
                // from Quantity and Unit.
                for (int i = 0; i < GlobalQingBiao.gDate.listQingDanItem.Count; i++)
                {
                    DataRow dr = table.NewRow();
                    dr["单位工程编码"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQingDanItem[i].DanWeiGCNo));
                    dr["单位工程名称"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQingDanItem[i].DanWeiGCName));
                    dr["清单编码"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQingDanItem[i].QingDanNO));
                    dr["清单名称"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQingDanItem[i].QingDanName));
                    dr["数量"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQingDanItem[i].Quantity));
                    dr["单位"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQingDanItem[i].Unit));
                    dr["单价"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQingDanItem[i].ZongHeUnitPrice));
                    table.Rows.Add(dr);
                }
            }           

            return table;


        }

        /// <summary>
        /// Measure item conformity sheet with eight columns. In new mode the DicQDDataErrors key
        /// "Alvorio_QB_PM_MeasureAccording" must exist; 错误原因 comes from CheckType and 序号 from Xh.
        /// In old mode they come from ErrorDescription and XH.
        /// </summary>
        public DataTable Sheet_csxmfhxjc()
        {

            DataTable table = new DataTable();
            table.TableName = "措施项目符合性检查";

            table.Columns.Add("序号", typeof(string));
            table.Columns.Add("单位工程编码", typeof(string));
            table.Columns.Add("单位工程名称", typeof(string));
            table.Columns.Add("措施项目名称", typeof(string));
            table.Columns.Add("错误类型", typeof(string));
            table.Columns.Add("错误原因", typeof(string));
            table.Columns.Add("错误内容", typeof(string));
            table.Columns.Add("正确值", typeof(string));

            if (GlobalQingBiao.gPro.IsNewQb)
            {
                for (int i = 0; i < GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_MeasureAccording"].Count; i++)
                {
                    DataRow dr = table.NewRow();
                    dr["序号"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_MeasureAccording"][i].Xh));
                    dr["单位工程编码"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_MeasureAccording"][i].DanWeiGCNo));
                    dr["单位工程名称"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_MeasureAccording"][i].DanWeiGCName));
                    dr["措施项目名称"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_MeasureAccording"][i].Mc));
                    dr["错误类型"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_MeasureAccording"][i].Bz2));
                    dr["错误原因"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_MeasureAccording"][i].CheckType));
                    dr["错误内容"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_MeasureAccording"][i].StrError));
                    dr["正确值"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_MeasureAccording"][i].StrRight));
                    table.Rows.Add(dr);
                }
            } 
            else
            {
                for (int i = 0; i < GlobalQingBiao.gDate.listMeasureAccordCheck.Count; i++)
                {
                    DataRow dr = table.NewRow();
                    dr["序号"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listMeasureAccordCheck[i].XH));
                    dr["单位工程编码"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listMeasureAccordCheck[i].DanWeiGCNo));
                    dr["单位工程名称"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listMeasureAccordCheck[i].DanWeiGCName));
                    dr["措施项目名称"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listMeasureAccordCheck[i].MeasureItemName));
                    dr["错误类型"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listMeasureAccordCheck[i].ErrorType));
                    dr["错误原因"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listMeasureAccordCheck[i].ErrorDescription));
                    dr["错误内容"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listMeasureAccordCheck[i].ErrorContent));
                    dr["正确值"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listMeasureAccordCheck[i].RightContent));
                    table.Rows.Add(dr);
                }
            }

            return table;

        }


        /// <summary>
        /// Measure price warning sheet. New mode reads listQDCsXmQingDan and old mode reads
        /// listMeasuresXMCheck. The fields read are named alike in both, so the two loops differ
        /// only in their source list. 工程量 comes from fl and 合价 from je.
        /// </summary>
        public DataTable Sheet_csdjwljc()
        {

            DataTable table = new DataTable();
            table.TableName = "措施单价错误警示";

            table.Columns.Add("序号", typeof(string));
            table.Columns.Add("单位工程编码", typeof(string));
            table.Columns.Add("单位工程名称", typeof(string));
            table.Columns.Add("类别", typeof(string));
            table.Columns.Add("措施项目名称", typeof(string));
            table.Columns.Add("工程量", typeof(string));
            table.Columns.Add("单位", typeof(string));
            table.Columns.Add("合价", typeof(string));

            if (GlobalQingBiao.gPro.IsNewQb)
            {
                for (int i = 0; i < GlobalQingBiao.gDate.listQDCsXmQingDan.Count; i++)
                {
                    DataRow dr = table.NewRow();
                    // Cells are set by column name, so the order of these assignments does not
                    // change the column order in the sheet.
                    dr["单位工程编码"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQDCsXmQingDan[i].DanWeiGCNo));
                    dr["单位工程名称"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQDCsXmQingDan[i].DanWeiGCName));
                    dr["类别"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQDCsXmQingDan[i].lb));
                    dr["序号"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQDCsXmQingDan[i].xh));
                    dr["措施项目名称"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQDCsXmQingDan[i].mc));
                    dr["工程量"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQDCsXmQingDan[i].fl));
                    dr["单位"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQDCsXmQingDan[i].Unit));
                    dr["合价"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQDCsXmQingDan[i].je));
                    table.Rows.Add(dr);
                }
            } 
            else
            {
                for (int i = 0; i < GlobalQingBiao.gDate.listMeasuresXMCheck.Count; i++)
                {
                    DataRow dr = table.NewRow();
                    dr["单位工程编码"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listMeasuresXMCheck[i].DanWeiGCNo));
                    dr["单位工程名称"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listMeasuresXMCheck[i].DanWeiGCName));
                    dr["类别"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listMeasuresXMCheck[i].lb));
                    dr["序号"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listMeasuresXMCheck[i].xh));
                    dr["措施项目名称"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listMeasuresXMCheck[i].mc));
                    dr["工程量"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listMeasuresXMCheck[i].fl));
                    dr["单位"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listMeasuresXMCheck[i].Unit));
                    dr["合价"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listMeasuresXMCheck[i].je));
                    table.Rows.Add(dr);
                }
            }

            return table;

        }


        /// <summary>
        /// Other-item conformity sheet. It has the same shape as the measure conformity sheet, but
        /// its name column is 项目名称. In new mode the key "Alvorio_QB_PM_OtherAccording" must exist
        /// in DicQDDataErrors.
        /// </summary>
        public DataTable Sheet_qtxmfhxjc()
        {

            DataTable table = new DataTable();
            table.TableName = "其他项目符合性检查";

            table.Columns.Add("序号", typeof(string));
            table.Columns.Add("单位工程编码", typeof(string));
            table.Columns.Add("单位工程名称", typeof(string));
            table.Columns.Add("项目名称", typeof(string));
            table.Columns.Add("错误类型", typeof(string));
            table.Columns.Add("错误原因", typeof(string));
            table.Columns.Add("错误内容", typeof(string));
            table.Columns.Add("正确值", typeof(string));

            if (GlobalQingBiao.gPro.IsNewQb)
            {
                for (int i = 0; i < GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_OtherAccording"].Count; i++)
                {
                    DataRow dr = table.NewRow();
                    dr["单位工程编码"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_OtherAccording"][i].DanWeiGCNo));
                    dr["单位工程名称"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_OtherAccording"][i].DanWeiGCName));
                    dr["序号"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_OtherAccording"][i].Xh));
                    dr["项目名称"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_OtherAccording"][i].Mc));
                    dr["错误类型"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_OtherAccording"][i].Bz2));
                    dr["错误原因"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_OtherAccording"][i].CheckType));
                    dr["错误内容"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_OtherAccording"][i].StrError));
                    dr["正确值"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_OtherAccording"][i].StrRight));
                    table.Rows.Add(dr);
                }
            } 
            else
            {
                for (int i = 0; i < GlobalQingBiao.gDate.listOtherAccordCheck.Count; i++)
                {
                    DataRow dr = table.NewRow();
                    dr["单位工程编码"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listOtherAccordCheck[i].DanWeiGCNo));
                    dr["单位工程名称"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listOtherAccordCheck[i].DanWeiGCName));
                    dr["序号"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listOtherAccordCheck[i].XH));
                    dr["项目名称"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listOtherAccordCheck[i].ItemName));
                    dr["错误类型"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listOtherAccordCheck[i].ErrorType));
                    dr["错误原因"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listOtherAccordCheck[i].ErrorDescription));
                    dr["错误内容"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listOtherAccordCheck[i].ErrorContent));
                    dr["正确值"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listOtherAccordCheck[i].RightContent));
                    table.Rows.Add(dr);

                }
            }

            return table;

        }

        /// <summary>
        /// Fee check sheet, declared virtual so a subclass can supply its own layout. The column
        /// set depends on IsNewQb: new mode has nine columns, and old mode has ten, with 合价（元） and
        /// an extra 报价金额（元）. Code that reads this sheet by column name must handle both shapes.
        /// </summary>
        public virtual DataTable Sheet_qfjc()
        {

            DataTable table = new DataTable();
            table.TableName = "费用检查";

            if (GlobalQingBiao.gPro.IsNewQb)
            {
                table.Columns.Add("序号", typeof(string));
                table.Columns.Add("单位工程编码", typeof(string));
                table.Columns.Add("单位工程名称", typeof(string));
                table.Columns.Add("名称", typeof(string));
                table.Columns.Add("归定基数", typeof(string));
                table.Columns.Add("归定费率(%)", typeof(string));
                table.Columns.Add("合价", typeof(string));
                table.Columns.Add("报价费率", typeof(string));
                table.Columns.Add("计算费率", typeof(string));

                // New mode reads the base and rate from NumA and NumB, and the two rate columns
                // from Bz2 and StrError.
                for (int i = 0; i < GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_CostCollection"].Count; i++)
                {
                    DataRow dr = table.NewRow();
                    dr["序号"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_CostCollection"][i].Xh));
                    dr["单位工程编码"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_CostCollection"][i].DanWeiGCNo));
                    dr["单位工程名称"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_CostCollection"][i].DanWeiGCName));
                    dr["名称"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_CostCollection"][i].Mc));
                    dr["归定基数"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_CostCollection"][i].NumA));
                    dr["归定费率(%)"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_CostCollection"][i].NumB));
                    dr["合价"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_CostCollection"][i].StrRight));
                    dr["报价费率"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_CostCollection"][i].Bz2));
                    dr["计算费率"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_CostCollection"][i].StrError));
                    table.Rows.Add(dr);
                }

            } 
            else
            {
                table.Columns.Add("序号", typeof(string));
                table.Columns.Add("单位工程编码", typeof(string));
                table.Columns.Add("单位工程名称", typeof(string));
                table.Columns.Add("名称", typeof(string));
                table.Columns.Add("归定基数", typeof(string));
                table.Columns.Add("归定费率(%)", typeof(string));
                table.Columns.Add("合价（元）", typeof(string));
                table.Columns.Add("报价费率", typeof(string));
                table.Columns.Add("计算费率", typeof(string));
                table.Columns.Add("报价金额（元）", typeof(string));

                for (int i = 0; i < GlobalQingBiao.gDate.listQuFeiCheck.Count; i++)
                {
                    DataRow dr = table.NewRow();
                    dr["序号"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQuFeiCheck[i].FeiyongxLb));
                    dr["单位工程编码"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQuFeiCheck[i].DanWeiGCNo));
                    dr["单位工程名称"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQuFeiCheck[i].DanWeiGCName));
                    dr["名称"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQuFeiCheck[i].QuFeiName));
                    dr["归定基数"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQuFeiCheck[i].QuFeiJS));
                    dr["归定费率(%)"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQuFeiCheck[i].FeiYongPrice));
                    // For DQInfo "220000" the stored value is parsed as decimal and scaled by 100,
                    // so "0.035" is shown as "3.500". An empty or non-numeric value throws and
                    // ends the export through GetQBJGExcel.
                    dr["合价（元）"] = CheckBSResult.CheckParam.DQInfo == "220000" ?
                        CleanHtmlEscapes(Convert.ToString(decimal.Parse(GlobalQingBiao.gDate.listQuFeiCheck[i].FeiLv) * 100)) :
                        CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQuFeiCheck[i].FeiLv));
                    dr["报价费率"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQuFeiCheck[i].TouBiaoPriced));
                    dr["计算费率"] = CheckBSResult.CheckParam.DQInfo == "220000" ?
                        CleanHtmlEscapes(Convert.ToString(decimal.Parse(GlobalQingBiao.gDate.listQuFeiCheck[i].GuiDingFL_show) * 100)) :
                        CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQuFeiCheck[i].GuiDingFL_show));
                    dr["报价金额（元）"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listQuFeiCheck[i].CalPrice));
                    table.Rows.Add(dr);
                }
            }

            return table;

        }


        /// <summary>
        /// Calculation error sheet. In new mode, 报价金额, 计算金额 and 调整金额 are filled from StrRight,
        /// StrError and SubValue. In old mode they come from TotalPrice, CalTotalPrice and
        /// TiaoZhengPrice, with 错误原因 from ErrorDW and 错误位置 from TSXX.
        /// </summary>
        public DataTable Sheet_jscwjc()
        {

            DataTable table = new DataTable();
            table.TableName = "计算错误检查";

            table.Columns.Add("单位工程编码", typeof(string));
            table.Columns.Add("单位工程名称", typeof(string));
            table.Columns.Add("计算过程", typeof(string));
            table.Columns.Add("错误原因", typeof(string));
            table.Columns.Add("错误位置", typeof(string));
            table.Columns.Add("报价金额", typeof(string));
            table.Columns.Add("计算金额", typeof(string));
            table.Columns.Add("调整金额", typeof(string));


            if (GlobalQingBiao.gPro.IsNewQb)
            {
                for (int i = 0; i < GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_MathematicsError"].Count; i++)
                {
                    DataRow dr = table.NewRow();
                    dr["单位工程编码"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_MathematicsError"][i].DanWeiGCNo));
                    dr["单位工程名称"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_MathematicsError"][i].DanWeiGCName));
                    dr["计算过程"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_MathematicsError"][i].Summary));
                    dr["错误原因"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_MathematicsError"][i].Xh));
                    dr["错误位置"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_MathematicsError"][i].Bz));
                    dr["报价金额"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_MathematicsError"][i].StrRight));
                    dr["计算金额"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_MathematicsError"][i].StrError));
                    dr["调整金额"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.DicQDDataErrors["Alvorio_QB_PM_MathematicsError"][i].SubValue));
                    table.Rows.Add(dr);
                }
            } 
            else
            {
                for (int i = 0; i < GlobalQingBiao.gDate.listMathErrors.Count; i++)
                {
                    DataRow dr = table.NewRow();
                    dr["单位工程编码"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listMathErrors[i].DanWeiGCNo));
                    dr["单位工程名称"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listMathErrors[i].DanWeiGCName));
                    dr["计算过程"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listMathErrors[i].Formula));
                    dr["错误原因"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listMathErrors[i].ErrorDW));
                    dr["错误位置"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listMathErrors[i].TSXX));
                    dr["报价金额"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listMathErrors[i].TotalPrice));
                    dr["计算金额"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listMathErrors[i].CalTotalPrice));
                    dr["调整金额"] = CleanHtmlEscapes(Convert.ToString(GlobalQingBiao.gDate.listMathErrors[i].TiaoZhengPrice));
                    table.Rows.Add(dr);
                }
            }

            return table;

        }

        /// <summary>
        /// Builds a project sheet from listPMProject, converting each value with Convert.ToString
        /// and not passing it through CleanHtmlEscapes. ImportAll does not add this table, so a
        /// caller that wants it must add the returned table itself.
        /// </summary>
        public DataTable Sheet_xmjlzj()

        {
            DataTable table = new DataTable();
            table.TableName = "项目经理中间检查";
            table.Columns.Add("序号", typeof(string));
            table.Columns.Add("项目名称", typeof(string));
            table.Columns.Add("项目经理", typeof(string));
            table.Columns.Add("评标日期", typeof(string));
            table.Columns.Add("开标日期", typeof(string));
            table.Columns.Add("公示次数", typeof(string));
            table.Columns.Add("中标金额", typeof(string));
            table.Columns.Add("工期", typeof(string));
            for (int i = 0; i < GlobalQingBiao.gDate.listPMProject.Count; i++)
            {
                DataRow dr = table.NewRow();
                dr["序号"] = Convert.ToString(GlobalQingBiao.gDate.listPMProject[i].Xu);
                dr["项目名称"] = Convert.ToString(GlobalQingBiao.gDate.listPMProject[i].ProjectName);
                dr["项目经理"] = Convert.ToString(GlobalQingBiao.gDate.listPMProject[i].PMName);
                dr["评标日期"] = Convert.ToString(GlobalQingBiao.gDate.listPMProject[i].ZhongBiaoDate);
                dr["开标日期"] = Convert.ToString(GlobalQingBiao.gDate.listPMProject[i].PubDate);
                dr["公示次数"] = Convert.ToString(GlobalQingBiao.gDate.listPMProject[i].AreaName);
                dr["中标金额"] = Convert.ToString(GlobalQingBiao.gDate.listPMProject[i].ZhongBiaoMoneyDes);
                dr["工期"] = Convert.ToString(GlobalQingBiao.gDate.listPMProject[i].GongQi);
                table.Rows.Add(dr);
            }
            return table;
        }

        /// <summary>
        /// With IsZnQb, the comparison sheet from Excel_Bsxx is always added. Otherwise Excel_Qdxx
        /// is added only when one of the three header fields differs from the empty string or the
        /// message list has entries. Errors are logged and shown here and not passed on, so
        /// ImportAll continues without this sheet.
        /// </summary>
        public void GetTBTZExcel()
        {
            try
            {
                if (GlobalQingBiao.gPro.IsZnQb)
                {
                    DataTable excelTable = Excel_Bsxx();
                    ds.Tables.Add(excelTable);
                }
                else
                {
                    // Only the empty string counts as missing, so a null field also passes this
                    // test.
                    if ((GlobalQingBiao.gDate.gTbtz_Qdxx.qdzbdl != "" || GlobalQingBiao.gDate.gTbtz_Qdxx.qdtbdw != "" || GlobalQingBiao.gDate.gTbtz_Qdxx.qdtbzj != "") || (GlobalQingBiao.gDate.gTbtz_Qdxx.listTbTz_QingDanMessage != null && GlobalQingBiao.gDate.gTbtz_Qdxx.listTbTz_QingDanMessage.Count > 0))
                    {
                        DataTable excelTable = Excel_Qdxx();
                        ds.Tables.Add(excelTable);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("生成统表文件参数错误出现异常" + ex.Message + Environment.NewLine + ex.StackTrace);
                ShowMsg("生成外部文件信息异常，请联系管理员");
            }
        }

        /// <summary>
        /// 清单文件信息
        /// </summary>
        /// <returns>表格</returns>
        private DataTable Excel_Qdxx()
        {
            // Six columns declared without a type, which defaults to string. Their names serve as
            // headers, while later rows reuse the columns for other labels, so the sheet is laid
            // out freely rather than as one record per row.
            DataTable excelTable = new DataTable();
            excelTable.Columns.Add("项目");
            excelTable.Columns.Add("需要添加的信息");
            excelTable.Columns.Add("备注");
            excelTable.Columns.Add("投标报价");
            excelTable.Columns.Add("正确性");
            excelTable.Columns.Add("正确值");

            DataRow dr = excelTable.NewRow();
            // Same condition as GetTBTZExcel, so the two header rows appear only when one of the
            // three fields is filled.
            if (GlobalQingBiao.gDate.gTbtz_Qdxx.qdzbdl != "" || GlobalQingBiao.gDate.gTbtz_Qdxx.qdtbdw != "" || GlobalQingBiao.gDate.gTbtz_Qdxx.qdtbzj != "")
            {
                dr[0] = "代理单位";
                dr[1] = Convert.ToString(GlobalQingBiao.gDate.gTbtz_Qdxx.qdzbdl);
                dr[2] = "标段编码";
                dr[3] = Convert.ToString(GlobalQingBiao.gDate.gTbtz_Qdxx.qdbdbm);
                excelTable.Rows.Add(dr);

                dr = excelTable.NewRow();
                dr[0] = "投标单位名称";
                dr[1] = Convert.ToString(GlobalQingBiao.gDate.gTbtz_Qdxx.qdtbdw);
                dr[2] = "投标单位编码";
                dr[3] = Convert.ToString(GlobalQingBiao.gDate.gTbtz_Qdxx.qdtbzj);
                excelTable.Rows.Add(dr);
            }

            // Reads the name/value table that CheckBSResult.GetTBTZ returns for the TBXMLPath
            // file. Only rows with a non-empty value and a name containing 错误 are copied, one
            // sheet row each.
            DataTable dt = CheckBSResult.GetTBTZ(this._checkBSManage, CheckBSResult.CheckParam.TBXMLPath);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (!String.IsNullOrEmpty(dt.Rows[i]["value"].ToString()) && Convert.ToString(dt.Rows[i]["Name"]).Contains("错误"))
                {
                    dr = excelTable.NewRow();
                    dr[0] = Convert.ToString(dt.Rows[i]["Name"]);
                    dr[1] = Convert.ToString(dt.Rows[i]["value"]);
                    excelTable.Rows.Add(dr);
                }
            }

            // Empty row separating the error lines from the lock-code block.
            dr = excelTable.NewRow();
            excelTable.Rows.Add(dr);

            // The block begins with its own label row (序号 through UKeyCode) written as data,
            // followed by one row per message.
            if (GlobalQingBiao.gDate.gTbtz_Qdxx.listTbTz_QingDanMessage != null && GlobalQingBiao.gDate.gTbtz_Qdxx.listTbTz_QingDanMessage.Count > 0)
            {
                dr = excelTable.NewRow();
                dr[0] = "序号";
                dr[1] = "单位工程名称";
                dr[2] = "千户加密锁编码";
                dr[3] = "MAC地址";
                dr[4] = "UKeyCode";
                excelTable.Rows.Add(dr);
                for (int i = 0; i < GlobalQingBiao.gDate.gTbtz_Qdxx.listTbTz_QingDanMessage.Count; i++)
                {
                    dr = excelTable.NewRow();
                    dr[0] = Convert.ToString(GlobalQingBiao.gDate.gTbtz_Qdxx.listTbTz_QingDanMessage[i].Xh);
                    dr[1] = Convert.ToString(GlobalQingBiao.gDate.gTbtz_Qdxx.listTbTz_QingDanMessage[i].Dwgc);
                    dr[2] = Convert.ToString(GlobalQingBiao.gDate.gTbtz_Qdxx.listTbTz_QingDanMessage[i].Qdjmssh);
                    dr[3] = Convert.ToString(GlobalQingBiao.gDate.gTbtz_Qdxx.listTbTz_QingDanMessage[i].MachineMac);
                    dr[4] = Convert.ToString(GlobalQingBiao.gDate.gTbtz_Qdxx.listTbTz_QingDanMessage[i].Ypxlh);
                    excelTable.Rows.Add(dr);
                }
            }

            // The name is set after the rows. Excel_Bsxx uses the same name, which causes no clash
            // because GetTBTZExcel adds only one of the two tables.
            excelTable.TableName = "投标信息检查";

            return excelTable;
        }

        /// <summary>
        /// 标书比对信息
        /// </summary>
        /// <returns>表格</returns>
        private DataTable Excel_Bsxx()
        {
            // Seven columns, the first typed string and the rest defaulting to string. The first
            // block reads only the first element of listBidFeature; when that list is empty, each
            // value is written as an empty string without indexing.
            DataTable excelTable = new DataTable();
            excelTable.Columns.Add("比对项", typeof(string));
            excelTable.Columns.Add("项目");
            excelTable.Columns.Add("需要添加的信息");
            excelTable.Columns.Add("备注");
            excelTable.Columns.Add("投标报价");
            excelTable.Columns.Add("正确性");
            excelTable.Columns.Add("正确值");

            DataRow dr = excelTable.NewRow();
            dr[0] = "新版标段基本信息比对";
            // The Count check comes before the index, so short-circuit evaluation avoids reading
            // element 0 of an empty list.
            dr[1] = (GlobalQingBiao.gDate.listBidFeature.Count < 1 || string.IsNullOrEmpty(Convert.ToString(GlobalQingBiao.gDate.listBidFeature[0].PrjName))) ? "" : Convert.ToString(GlobalQingBiao.gDate.listBidFeature[0].PrjName);
            excelTable.Rows.Add(dr);

            dr = excelTable.NewRow();
            dr[0] = "投标单位名称";
            dr[1] = (GlobalQingBiao.gDate.listBidFeature.Count < 1 || string.IsNullOrEmpty(Convert.ToString(GlobalQingBiao.gDate.listBidFeature[0].DanWeiName))) ? "" : Convert.ToString(GlobalQingBiao.gDate.listBidFeature[0].DanWeiName);
            dr[2] = "建设单位";
            dr[3] = (GlobalQingBiao.gDate.listBidFeature.Count < 1 || string.IsNullOrEmpty(Convert.ToString(GlobalQingBiao.gDate.listBidFeature[0].JianSheDanWei))) ? "" : Convert.ToString(GlobalQingBiao.gDate.listBidFeature[0].JianSheDanWei);
            excelTable.Rows.Add(dr);

            dr = excelTable.NewRow();
            dr[0] = "标段名称";
            dr[1] = (GlobalQingBiao.gDate.listBidFeature.Count < 1 || string.IsNullOrEmpty(Convert.ToString(GlobalQingBiao.gDate.listBidFeature[0].BiaoDuanName))) ? "" : Convert.ToString(GlobalQingBiao.gDate.listBidFeature[0].BiaoDuanName);
            excelTable.Rows.Add(dr);

            dr = excelTable.NewRow();
            dr[0] = "标段编码";
            dr[1] = (GlobalQingBiao.gDate.listBidFeature.Count < 1 || string.IsNullOrEmpty(Convert.ToString(GlobalQingBiao.gDate.listBidFeature[0].BiaoDuanNo))) ? "" : Convert.ToString(GlobalQingBiao.gDate.listBidFeature[0].BiaoDuanNo);
            excelTable.Rows.Add(dr);

            dr = excelTable.NewRow();
            dr[0] = "代理单位";
            dr[1] = (GlobalQingBiao.gDate.listBidFeature.Count < 1 || string.IsNullOrEmpty(Convert.ToString(GlobalQingBiao.gDate.listBidFeature[0].DaiLiName))) ? "" : Convert.ToString(GlobalQingBiao.gDate.listBidFeature[0].DaiLiName);
            dr[2] = "制标截止日期";
            dr[3] = (GlobalQingBiao.gDate.listBidFeature.Count < 1 || string.IsNullOrEmpty(Convert.ToString(GlobalQingBiao.gDate.listBidFeature[0].EndBiaoShuDate))) ? "" : Convert.ToString(GlobalQingBiao.gDate.listBidFeature[0].EndBiaoShuDate);
            excelTable.Rows.Add(dr);

            dr = excelTable.NewRow();
            dr[0] = "制标地MAC";
            dr[1] = (GlobalQingBiao.gDate.listBidFeature.Count < 1 || string.IsNullOrEmpty(Convert.ToString(GlobalQingBiao.gDate.listBidFeature[0].TBMakeMacAddress))) ? "" : Convert.ToString(GlobalQingBiao.gDate.listBidFeature[0].TBMakeMacAddress);
            dr[2] = "机械唯一码";
            dr[3] = (GlobalQingBiao.gDate.listBidFeature.Count < 1 || string.IsNullOrEmpty(Convert.ToString(GlobalQingBiao.gDate.listBidFeature[0].CreateGuid))) ? "" : Convert.ToString(GlobalQingBiao.gDate.listBidFeature[0].CreateGuid);
            excelTable.Rows.Add(dr);

            // Blank rows split the sheet into the bid feature block, the list file block and the
            // lock-code block.
            dr = excelTable.NewRow();
            excelTable.Rows.Add(dr);

            dr = excelTable.NewRow();
            dr[0] = "清单文件特征码比对";
            excelTable.Rows.Add(dr);

            dr = excelTable.NewRow();
            dr[0] = "代理单位";
            // The list file fields come from gTbtz_Qdxx, so that object must be non-null here; a
            // null or empty field is written as an empty string.
            dr[1] = (string.IsNullOrEmpty(Convert.ToString(GlobalQingBiao.gDate.gTbtz_Qdxx.qdzbdl))) ? "" : Convert.ToString(GlobalQingBiao.gDate.gTbtz_Qdxx.qdzbdl);
            dr[2] = "标段编码";
            dr[3] = (string.IsNullOrEmpty(Convert.ToString(GlobalQingBiao.gDate.gTbtz_Qdxx.qdbdbm))) ? "" : Convert.ToString(GlobalQingBiao.gDate.gTbtz_Qdxx.qdbdbm);
            excelTable.Rows.Add(dr);

            dr = excelTable.NewRow();
            dr[0] = "投标单位名称";
            dr[1] = (string.IsNullOrEmpty(Convert.ToString(GlobalQingBiao.gDate.gTbtz_Qdxx.qdtbdw))) ? "" : Convert.ToString(GlobalQingBiao.gDate.gTbtz_Qdxx.qdtbdw);
            dr[2] = "投标单位编码";
            dr[3] = (string.IsNullOrEmpty(Convert.ToString(GlobalQingBiao.gDate.gTbtz_Qdxx.qdtbzj))) ? "" : Convert.ToString(GlobalQingBiao.gDate.gTbtz_Qdxx.qdtbzj);
            excelTable.Rows.Add(dr);

            dr = excelTable.NewRow();
            excelTable.Rows.Add(dr);

            dr = excelTable.NewRow();
            dr[0] = "序号";
            dr[1] = "单位工程名称";
            dr[2] = "千户加密锁编码";
            dr[3] = "MAC地址";
            dr[4] = "UKeyCode";
            excelTable.Rows.Add(dr);
            // Unlike Excel_Qdxx, this reads the message list without a null or count check, so the
            // list must be non-null when IsZnQb is set. A null list throws, and GetTBTZExcel then
            // drops the sheet and shows a message.
            for (int i = 0; i < GlobalQingBiao.gDate.gTbtz_Qdxx.listTbTz_QingDanMessage.Count; i++)
            {
                dr = excelTable.NewRow();
                dr[0] = Convert.ToString(GlobalQingBiao.gDate.gTbtz_Qdxx.listTbTz_QingDanMessage[i].Xh);
                dr[1] = Convert.ToString(GlobalQingBiao.gDate.gTbtz_Qdxx.listTbTz_QingDanMessage[i].Dwgc);
                dr[2] = Convert.ToString(GlobalQingBiao.gDate.gTbtz_Qdxx.listTbTz_QingDanMessage[i].Qdjmssh);
                dr[3] = Convert.ToString(GlobalQingBiao.gDate.gTbtz_Qdxx.listTbTz_QingDanMessage[i].MachineMac);
                dr[4] = Convert.ToString(GlobalQingBiao.gDate.gTbtz_Qdxx.listTbTz_QingDanMessage[i].Ypxlh);
                excelTable.Rows.Add(dr);
            }
            excelTable.TableName = "投标信息检查";

            return excelTable;
        }


        /// <summary>
        /// Default 八分化报价部分 sheet of three fixed rows, each pairing a ratio with a base or price
        /// from BphBjInfo. Ratios get a "%" suffix and amounts get "元"; null or empty values stay
        /// empty. Example: CSXMRatio "12" and CSXMBJ "3500" are written as "12%" and "3500元". On
        /// failure it logs and returns an unnamed empty table, which ImportAll still adds.
        /// </summary>
        public DataTable GetBFHBJExcel()
        {
            try
            {
                DataTable dt_BFHBJ = new DataTable
                {
                    TableName = "八分化报价部分",
                    Columns =
                    {
                        {"项目",typeof(string)},
                        {"需要添加的信息",typeof(string)},
                        {"备注",typeof(string)},
                        {"投标报价",typeof(string)},
                        {"正确性",typeof(string)},
                        {"正确值",typeof(string)},
                        {"总价",typeof(string)}
                    }
                };

                DataRow dr = dt_BFHBJ.NewRow();
                dr[0] = "措施项目费中分部分项的比例";
                dr[1] = string.IsNullOrEmpty(GlobalQingBiao.gDate.BphBjInfo.CSXMRatio) ? "" : GlobalQingBiao.gDate.BphBjInfo.CSXMRatio + "%";
                dr[2] = "措施项目基数";
                dr[3] = string.IsNullOrEmpty(GlobalQingBiao.gDate.BphBjInfo.CSXMBJ) ? "" : GlobalQingBiao.gDate.BphBjInfo.CSXMBJ + "元";
                dt_BFHBJ.Rows.Add(dr);

                dr = dt_BFHBJ.NewRow();
                dr[0] = "措施项目费中分部分项的比例";
                dr[1] = string.IsNullOrEmpty(GlobalQingBiao.gDate.BphBjInfo.FBFXRatio) ? "" : GlobalQingBiao.gDate.BphBjInfo.FBFXRatio + "%";
                dr[2] = "分部分项基数";
                dr[3] = string.IsNullOrEmpty(GlobalQingBiao.gDate.BphBjInfo.FBFXBJ) ? "" : GlobalQingBiao.gDate.BphBjInfo.FBFXBJ + "元";
                dt_BFHBJ.Rows.Add(dr);

                dr = dt_BFHBJ.NewRow();
                dr[0] = "暂估价中暂列金额的占比";
                dr[1] = string.IsNullOrEmpty(GlobalQingBiao.gDate.BphBjInfo.HightRatio) ? "" : GlobalQingBiao.gDate.BphBjInfo.HightRatio + "%";
                dr[2] = "暂列价格";
                dr[3] = string.IsNullOrEmpty(GlobalQingBiao.gDate.BphBjInfo.BphBJPrice) ? "" : GlobalQingBiao.gDate.BphBjInfo.BphBJPrice + "元";
                // The third row also fills the fifth and sixth columns with the share of the total
                // price; the other rows leave those columns and 总价 empty.
                dr[4] = "占总价的比例";
                dr[5] = string.IsNullOrEmpty(GlobalQingBiao.gDate.BphBjInfo.BphBJRatio) ? "" : GlobalQingBiao.gDate.BphBjInfo.BphBJRatio + "%";
                dt_BFHBJ.Rows.Add(dr);

                return dt_BFHBJ;
            }
            catch (Exception e)
            {
                Log.Error("生成八分化报价部分统表文件参数错误出现异常" + e.Message + Environment.NewLine + e.StackTrace);
                return new DataTable();
            }
        }

        /// <summary>
        /// Returns the 八分化报价部分 sheet with no columns or rows, for the branch ImportAll picks by the
        /// SC area, project type and city codes.
        /// </summary>
        public DataTable GetBFHBJExcelSC()
        {
            try
            {
                DataTable dt_BFHBJ = new DataTable
                {
                    TableName = "八分化报价部分",
                };

                return dt_BFHBJ;
            }
            catch (Exception e)
            {
                Log.Error("生成八分化报价部分统表文件参数错误出现异常" + e.Message + Environment.NewLine + e.StackTrace);
                return new DataTable();
            }
        }

        /// <summary>
        /// Returns the 八分化报价部分 sheet with no columns or rows, for the branch ImportAll picks when
        /// areaCode is "54".
        /// </summary>
        public DataTable GetBFHBJExcelNX()
        {
            try
            {
                DataTable dt_BFHBJ = new DataTable
                {
                    TableName = "八分化报价部分",
                };

                return dt_BFHBJ;
            }
            catch (Exception e)
            {
                Log.Error("生成八分化报价部分统表文件参数错误出现异常" + e.Message + Environment.NewLine + e.StackTrace);
                return new DataTable();
            }
        }

        /// <summary>
        /// Returns the 八分化报价部分 sheet with no columns or rows, for the branch ImportAll picks when
        /// areaCode is "AREA_HB".
        /// </summary>
        public DataTable GetBFHBJExcelHB()
        {
            try
            {
                DataTable dt_BFHBJ = new DataTable
                {
                    TableName = "八分化报价部分",
                };

                return dt_BFHBJ;
            }
            catch (Exception e)
            {
                Log.Error("生成八分化报价部分统表文件参数错误出现异常" + e.Message + Environment.NewLine + e.StackTrace);
                return new DataTable();
            }
        }

        /// <summary>
        /// 控制价标准
        /// </summary>
        private void GetKzjbjExcel(CheckParamModel checkInfo)
        {
            // This method tests gPro.AreaCode, not the BphBjInfo.areaCode used in ImportAll.
            // Short-circuit evaluation dereferences checkInfo only when AreaCode is "61", so a
            // null argument passes for other areas and throws for area "61".
            DataTable excelTable = new DataTable();
            // Example: AreaCode "61", a BDQDPath containing ".qdx" and XMType "153" produce only
            // the 分部分项单价 and 措施费单价 sheets. The early return stops the later area "61" step from
            // adding 措施费单价 a second time, which the DataSet would reject as a duplicate name.
            if (GlobalQingBiao.gPro.AreaCode == "61" && checkInfo.BDQDPath.Contains(".qdx") && checkInfo.XMType == "153")
            {
                excelTable = GenExcelTable_TbDj();
                ds.Tables.Add(excelTable);

                excelTable = GenExcelTable_CsfDj();
                ds.Tables.Add(excelTable);
                return;
            }

            // The full set is added in this order: 投标总价, 分部分项单价, 分部分项人材机明细, 措施费单价 (area "61"
            // only), 分部分项费用与措施费, then the two marker sheets for CityCode "130600".
            excelTable = GenExcelTable_TbZj();
            ds.Tables.Add(excelTable);

            excelTable = GenExcelTable_TbDj();
            ds.Tables.Add(excelTable);

            excelTable = GenExcelTable_Rcj();
            ds.Tables.Add(excelTable);

            if (GlobalQingBiao.gPro.AreaCode == "61")
            {
                excelTable = GenExcelTable_CsfDj();
                ds.Tables.Add(excelTable);
            }

            excelTable = GenExcelTable_CsfHj();
            ds.Tables.Add(excelTable);

            if (GlobalQingBiao.gPro.CityCode == "130600")
            {
                excelTable = GenExcelTable_QDJGFx();
                ds.Tables.Add(excelTable);
                excelTable = GenExcelTable_glffhx();
                ds.Tables.Add(excelTable);
            }
        }

        /// <summary>
        /// 序号 is an int column and both price columns are double. The column converts the strings
        /// assigned to it, so a non-numeric value throws ArgumentException. Empty prices are
        /// written as "0" to get past that conversion, but an empty Row_ID has no such default.
        /// </summary>
        private DataTable GenExcelTable_CsfDj()
        {
            DataTable excelTable = new DataTable();
            excelTable.Columns.Add("序号", typeof(int));
            excelTable.Columns.Add("清单编码", typeof(string));
            excelTable.Columns.Add("清单名称", typeof(string));
            excelTable.Columns.Add("单位工程名称", typeof(string));
            excelTable.Columns.Add("措施费单价", typeof(double));
            excelTable.Columns.Add("合价(元)", typeof(double));
            excelTable.Columns.Add("调整系数", typeof(string));
            for (int i = 0; i < GlobalQingBiao.gDate.listKzjBj_CsfDj.Count; i++)
            {
                DataRow dr = excelTable.NewRow();
                dr["序号"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_CsfDj[i].Row_ID);
                dr["清单编码"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_CsfDj[i].MeasureItemId);
                dr["清单名称"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_CsfDj[i].MeasureItemName);
                dr["单位工程名称"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_CsfDj[i].DanWeiGCName);
                dr["措施费单价"] = string.IsNullOrEmpty(Convert.ToString(GlobalQingBiao.gDate.listKzjBj_CsfDj[i].ZongHeUnitPrice)) ? "0" : Convert.ToString(GlobalQingBiao.gDate.listKzjBj_CsfDj[i].ZongHeUnitPrice);
                dr["合价(元)"] = string.IsNullOrEmpty(Convert.ToString(GlobalQingBiao.gDate.listKzjBj_CsfDj[i].ZongHeTotalPrice)) ? "0" : Convert.ToString(GlobalQingBiao.gDate.listKzjBj_CsfDj[i].ZongHeTotalPrice);
                dr["调整系数"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_CsfDj[i].ShowUnitPercent);
                excelTable.Rows.Add(dr);
            }
            excelTable.TableName = "措施费单价";
            return excelTable;
        }

        /// <summary>
        /// Two-column sheet whose values come by position from listKzjBj_TbZj. Indexes 0 and 1 are
        /// required, so a list shorter than two throws ArgumentOutOfRangeException and the run ends
        /// in ImportAll's handler. Index 2 is optional; without it, the third row keeps its label
        /// and an empty value.
        /// </summary>
        private DataTable GenExcelTable_TbZj()
        {
            DataTable excelTable = new DataTable
            {
                Columns = { "项目", "信息" }
            };
            DataRow dr = excelTable.NewRow();
            dr[0] = "投标控制价";
            dr[1] = GlobalQingBiao.gDate.listKzjBj_TbZj[0];
            excelTable.Rows.Add(dr);

            dr = excelTable.NewRow();
            dr[0] = "合格投标报价";
            dr[1] = GlobalQingBiao.gDate.listKzjBj_TbZj[1];
            excelTable.Rows.Add(dr);

            dr = excelTable.NewRow();
            dr[0] = "措施项目总价";
            if (GlobalQingBiao.gDate.listKzjBj_TbZj.Count > 2)
            {
                dr[1] = GlobalQingBiao.gDate.listKzjBj_TbZj[2];
            }
            excelTable.Rows.Add(dr);

            excelTable.TableName = "投标总价";
            return excelTable;
        }

        /// <summary>
        /// Uses listKzjBj_TbDjSx whenever it is non-null, even when it is empty, and falls back to
        /// listKzjBj_TbDj only when it is null. An empty Sx list therefore yields a sheet with
        /// headers only. Both loops fill the same eight columns with the same int and double typing
        /// as the measure price sheet.
        /// </summary>
        private DataTable GenExcelTable_TbDj()
        {
            DataTable excelTable = new DataTable();
            excelTable.Columns.Add("序号", typeof(int));
            excelTable.Columns.Add("清单编码", typeof(string));
            excelTable.Columns.Add("清单名称", typeof(string));
            excelTable.Columns.Add("项目特征", typeof(string));
            excelTable.Columns.Add("单位工程名称", typeof(string));
            excelTable.Columns.Add("分部分项单价", typeof(double));
            excelTable.Columns.Add("合价(元)", typeof(double));
            excelTable.Columns.Add("调整系数", typeof(string));
            if (GlobalQingBiao.gDate.listKzjBj_TbDjSx == null)
            {
                for (int i = 0; i < GlobalQingBiao.gDate.listKzjBj_TbDj.Count; i++)
                {
                    DataRow dr = excelTable.NewRow();
                    dr["序号"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_TbDj[i].Row_ID);
                    dr["清单编码"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_TbDj[i].QingDanNO);
                    dr["清单名称"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_TbDj[i].QingDanName);
                    dr["项目特征"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_TbDj[i].XiangMuTZ);
                    dr["单位工程名称"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_TbDj[i].DanWeiGCName);
                    dr["分部分项单价"] = string.IsNullOrEmpty(Convert.ToString(GlobalQingBiao.gDate.listKzjBj_TbDj[i].ZongHeUnitPrice)) ? "0" : Convert.ToString(GlobalQingBiao.gDate.listKzjBj_TbDj[i].ZongHeUnitPrice);
                    dr["合价(元)"] = string.IsNullOrEmpty(Convert.ToString(GlobalQingBiao.gDate.listKzjBj_TbDj[i].ZongHeTotalPrice)) ? "0" : Convert.ToString(GlobalQingBiao.gDate.listKzjBj_TbDj[i].ZongHeTotalPrice);
                    dr["调整系数"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_TbDj[i].ShowUnitPercent);
                    excelTable.Rows.Add(dr);
                }
            }
            else
            {
                for (int i = 0; i < GlobalQingBiao.gDate.listKzjBj_TbDjSx.Count; i++)
                {
                    DataRow dr = excelTable.NewRow();
                    dr["序号"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_TbDjSx[i].Row_ID);
                    dr["清单编码"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_TbDjSx[i].QingDanNO);
                    dr["清单名称"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_TbDjSx[i].QingDanName);
                    dr["项目特征"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_TbDjSx[i].XiangMuTZ);
                    dr["单位工程名称"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_TbDjSx[i].DanWeiGCName);
                    dr["分部分项单价"] = string.IsNullOrEmpty(Convert.ToString(GlobalQingBiao.gDate.listKzjBj_TbDjSx[i].ZongHeUnitPrice)) ? "0" : Convert.ToString(GlobalQingBiao.gDate.listKzjBj_TbDjSx[i].ZongHeUnitPrice);
                    // An empty total becomes "0" so the double column accepts it.
                    dr["合价(元)"] = string.IsNullOrEmpty(Convert.ToString(GlobalQingBiao.gDate.listKzjBj_TbDjSx[i].ZongHeTotalPrice)) ? "0" : Convert.ToString(GlobalQingBiao.gDate.listKzjBj_TbDjSx[i].ZongHeTotalPrice);
                    dr["调整系数"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_TbDjSx[i].ShowUnitPercent);
                    excelTable.Rows.Add(dr);
                }
            }
            excelTable.TableName = "分部分项单价";
            return excelTable;
        }

        /// <summary>
        /// Follows the same selection rule as GenExcelTable_TbDj, so listKzjBj_RcjDjSx wins
        /// whenever it is non-null. All eight columns are strings, so prices are copied as their
        /// display text, with no default of zero for empty values.
        /// </summary>
        private DataTable GenExcelTable_Rcj()
        {
            DataTable excelTable = new DataTable();
            excelTable.Columns.Add("清单编码", typeof(string));
            excelTable.Columns.Add("清单名称", typeof(string));
            excelTable.Columns.Add("项目特征", typeof(string));
            excelTable.Columns.Add("单位工程名称", typeof(string));
            excelTable.Columns.Add("人工费单价(元)", typeof(string));
            excelTable.Columns.Add("材料费单价(元)", typeof(string));
            excelTable.Columns.Add("机械费单价(元)", typeof(string));
            excelTable.Columns.Add("管理费利润(元)", typeof(string));
            if (GlobalQingBiao.gDate.listKzjBj_RcjDjSx == null)
            {
                for (int i = 0; i < GlobalQingBiao.gDate.listKzjBj_RcjDj.Count; i++)
                {
                    DataRow dr = excelTable.NewRow();
                    dr["清单编码"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_RcjDj[i].QingDanNO);
                    dr["清单名称"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_RcjDj[i].QingDanName);
                    dr["项目特征"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_RcjDj[i].XiangMuTZ);
                    dr["单位工程名称"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_RcjDj[i].DanWeiGCName);
                    dr["人工费单价(元)"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_RcjDj[i].ShowLaborUnitPrice);
                    dr["材料费单价(元)"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_RcjDj[i].ShowMaterialUnitPrice);
                    dr["机械费单价(元)"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_RcjDj[i].ShowMachineUnitPrice);
                    dr["管理费利润(元)"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_RcjDj[i].ShowOverheadUnitPrice);
                    excelTable.Rows.Add(dr);
                }
            }
            else
            {
                for (int i = 0; i < GlobalQingBiao.gDate.listKzjBj_RcjDjSx.Count; i++)
                {
                    DataRow dr = excelTable.NewRow();
                    dr["清单编码"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_RcjDjSx[i].QingDanNO);
                    dr["清单名称"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_RcjDjSx[i].QingDanName);
                    dr["项目特征"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_RcjDjSx[i].XiangMuTZ);
                    dr["单位工程名称"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_RcjDjSx[i].DanWeiGCName);
                    dr["人工费单价(元)"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_RcjDjSx[i].ShowLaborUnitPrice);
                    dr["材料费单价(元)"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_RcjDjSx[i].ShowMaterialUnitPrice);
                    dr["机械费单价(元)"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_RcjDjSx[i].ShowMachineUnitPrice);
                    dr["管理费利润(元)"] = Convert.ToString(GlobalQingBiao.gDate.listKzjBj_RcjDjSx[i].ShowOverheadUnitPrice);
                    excelTable.Rows.Add(dr);
                }
            }
            excelTable.TableName = "分部分项人材机明细";
            return excelTable;
        }

        /// <summary>
        /// Same positional layout as GenExcelTable_TbZj, read from listKzjBj_CsfHj: indexes 0 and 1
        /// must exist and index 2 is optional.
        /// </summary>
        private DataTable GenExcelTable_CsfHj()
        {
            DataTable excelTable = new DataTable
            {
                Columns = { "项目", "信息" }
            };
            DataRow dr = excelTable.NewRow();
            dr[0] = "分部分项工程费";
            dr[1] = GlobalQingBiao.gDate.listKzjBj_CsfHj[0];
            excelTable.Rows.Add(dr);

            dr = excelTable.NewRow();
            dr[0] = "措施费";
            dr[1] = GlobalQingBiao.gDate.listKzjBj_CsfHj[1];
            excelTable.Rows.Add(dr);

            dr = excelTable.NewRow();
            dr[0] = "措施项目总价";
            if (GlobalQingBiao.gDate.listKzjBj_CsfHj.Count > 2)
            {
                dr[1] = GlobalQingBiao.gDate.listKzjBj_CsfHj[2];
            }
            excelTable.Rows.Add(dr);
            excelTable.TableName = "分部分项费用与措施费";
            return excelTable;
        }

        /// <summary>
        /// 保定清单价格分析
        /// </summary>
        private DataTable GenExcelTable_QDJGFx()
        {
            //该方法无实体，只做标记显示清单价格分析结果
            DataTable excelTable = new DataTable()
            {
                TableName = "清单价格分析"
            };
            // Only the sheet name is exported. GetKzjbjExcel adds this table only when CityCode is
            // "130600".
            return excelTable;
        }


        /// <summary>
        /// Like GenExcelTable_QDJGFx, returns a named table with no columns, added only when
        /// CityCode is "130600".
        /// </summary>
        private DataTable GenExcelTable_glffhx()
        {
            //该方法无实体，只做标记显示管理费利润符合性校审
            DataTable excelTable = new DataTable()
            {
                TableName = "管理费利润符合性校审"
            };           
            return excelTable;

        }

        /// <summary>
        /// Appends the bad behaviour sheet to the shared DataSet. ImportAll does not call it, so a
        /// caller must run it after ds is set up and before export. Failures are logged and shown,
        /// not rethrown.
        /// </summary>
        public void GetQYXYExcel()
        {
            try
            {
                DataTable excelTable = GenQYXYExcelTable();
                ds.Tables.Add(excelTable);
            }
            catch (Exception ex)
            {
                Log.Error("生成不良行为与注意事项参数错误出现异常" + ex.Message + Environment.NewLine + ex.StackTrace);
                ShowMsg("生成不良行为与注意事项参数异常，请联系管理员");
            }
        }

        private DataTable GenQYXYExcelTable()
        {
            DataTable excelTable = new DataTable();
            // 序号 is an int column, so each Xu value must convert to an integer; the other three
            // columns take the values as they are.
            excelTable.Columns.Add("序号", typeof(int));
            excelTable.Columns.Add("不良行为标题", typeof(string));
            excelTable.Columns.Add("整改人", typeof(string));
            excelTable.Columns.Add("录入时间", typeof(string));
            for (int i = 0; i < GlobalQingBiao.gDate.listBadBehavior.Count; i++)
            {
                DataRow dr = excelTable.NewRow();
                dr["序号"] = Convert.ToString(GlobalQingBiao.gDate.listBadBehavior[i].Xu);
                dr["不良行为标题"] = GlobalQingBiao.gDate.listBadBehavior[i].BadBehaviorTitle;
                dr["整改人"] = GlobalQingBiao.gDate.listBadBehavior[i].Person;
                dr["录入时间"] = GlobalQingBiao.gDate.listBadBehavior[i].PubDate;
                excelTable.Rows.Add(dr);
            }
            excelTable.TableName = "不良行为与注意事项";
            return excelTable;
        }

        /// <summary>
        /// Skips the sheet when listOriginalWarn is empty. A null list throws inside the try and
        /// ends with a logged error and a message, not an aborted export.
        /// </summary>
        public void GetYJTXExcel()
        {
            try
            {
                if (GlobalQingBiao.gDate.listOriginalWarn.Count > 0)
                {
                    DataTable excelTable = GenYJTXExcelTable();
                    ds.Tables.Add(excelTable);
                }
            }
            catch (Exception ex)
            {
                Log.Error("生成原始书页警示参数错误出现异常" + ex.Message + Environment.NewLine + ex.StackTrace);
                ShowMsg("生成原始书页警示参数异常，请联系管理员");
            }
        }

        private DataTable GenYJTXExcelTable()
        {
            DataTable excelTable = new DataTable();
            // All three columns are strings, filled through Convert.ToString in list order.
            excelTable.Columns.Add("序号", typeof(string));
            excelTable.Columns.Add("页码", typeof(string));
            excelTable.Columns.Add("详情", typeof(string));
            for (int i = 0; i < GlobalQingBiao.gDate.listOriginalWarn.Count; i++)
            {
                DataRow dr = excelTable.NewRow();
                dr["序号"] = Convert.ToString(GlobalQingBiao.gDate.listOriginalWarn[i].Xu);
                dr["页码"] = Convert.ToString(GlobalQingBiao.gDate.listOriginalWarn[i].PageNo);
                dr["详情"] = Convert.ToString(GlobalQingBiao.gDate.listOriginalWarn[i].Details);
                excelTable.Rows.Add(dr);
            }
            excelTable.TableName = "原始书页警示";
            return excelTable;
        }

        /// <summary>
        /// Looks for a file named document.db directly in the AnBiao file folder;
        /// Directory.GetFiles without a search option does not search subfolders. When a file is
        /// found, the check table is appended to ds; otherwise nothing is added. Errors, including
        /// a missing folder, are only logged, with no user message.
        /// </summary>
        public void GetABYHExcel()
        {
            try
            {
                //获取暗标结果
                string[] files = Directory.GetFiles(AnBiaoHelper.GetAnBiaoFilePath().anBiaoFilePath, "document.db");//获取暗标错误数据库文件地址
                if (files.Length > 0)
                {
                    DataTable excelTable = GetAnBiaoTable(files);
                    ds.Tables.Add(excelTable);
                }
            }
            catch (Exception ex)
            {
                Log.Error("生成暗标文件参数错误出现异常" + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds the 复函通统一性检查 sheet with one row per entry of GetCheckList. The text column joins
        /// the entry's value with its requirement, looked up by that value. The done flag looks up
        /// the result by the entry's key and is 是 only when it equals "153". With an empty result
        /// dictionary the sheet has headers only, and a key missing from either lookup throws
        /// KeyNotFoundException.
        /// </summary>
        public DataTable GetAnBiaoTable(string[] anBiaoFath)
        {
            DataTable excelTable = new DataTable();
            excelTable.Columns.Add("检查项", typeof(string));
            excelTable.Columns.Add("是否完成", typeof(string));
            Dictionary<string, string> checkList = AnBiaoHelper.GetCheckList();
            Dictionary<string, string> checkLists = AnBiaoHelper.GetCheckListRequirement();
            Dictionary<string, string> checkResultList = AnBiaoHelper.GetCheckListResult(anBiaoFath);
            if (checkResultList.Count > 0)
            {
                foreach (KeyValuePair<string, string> kvp in checkList)
                {
                    DataRow dr = excelTable.NewRow();
                    dr["检查项"] = kvp.Value + "（要求:" + checkLists[kvp.Value];
                    dr["是否完成"] = (!String.IsNullOrEmpty(checkResultList[kvp.Key]) && checkResultList[kvp.Key] == "153") ? "是" : "否";
                    excelTable.Rows.Add(dr);
                }
            }

            excelTable.TableName = "复函通统一性检查";
            return excelTable;
        }

        /// <summary>
        /// 暗标结果
        /// </summary>
        private DataTable GenExcelTable_AnBiao()
        {
            // Twelve columns, with 核查时间 typed DateTime and the rest strings. Rows come from a
            // template database with a fixed file name, searched for in three folders in turn. If
            // none of them has it, the sheet keeps its headers and gets no rows.
            DataTable excelTable = new DataTable();
            excelTable.Columns.Add("序号", typeof(string));
            excelTable.Columns.Add("规则名称", typeof(string));
            excelTable.Columns.Add("规则详情", typeof(string));
            excelTable.Columns.Add("概述", typeof(string));
            excelTable.Columns.Add("错误描述", typeof(string));
            excelTable.Columns.Add("所在文件", typeof(string));
            excelTable.Columns.Add("错误内容", typeof(string));
            excelTable.Columns.Add("错误段落", typeof(string));
            excelTable.Columns.Add("错误页码", typeof(string));
            excelTable.Columns.Add("错误分类", typeof(string));
            excelTable.Columns.Add("核查时间", typeof(DateTime));
            excelTable.Columns.Add("校审人", typeof(string));

            // Search order is TemplateSavaPath, then CheckParam.TBTempPath, then StartupPath; each
            // later path is tried only when the file at the earlier one does not exist.
            string TemplatePath = Bizlogic.global.Environments.TemplateSavaPath + "/校审智能点-2.0.06.db";
            if (!File.Exists(TemplatePath))
            {
                TemplatePath = CheckBSResult.CheckParam.TBTempPath + "/校审智能点-2.0.06.db";
            }
            if (!File.Exists(TemplatePath))
            {
                TemplatePath = Bizlogic.global.Environments.StartupPath + "/校审智能点-2.0.06.db";
            }
            if (File.Exists(TemplatePath))
            {
                List<CheckPointError> importLstError = new List<CheckPointError>();
                //对暗标格式配置文件路径的判断加载个性化错误项
                if (!string.IsNullOrEmpty(CheckBSResult.CheckParam.AnbiaoFormatPath) && CheckBSResult.CheckParam.AnbiaoFormatPath.ToLower().EndsWith(".json"))
                {
                    // With a .json format file, matched case-insensitively through ToLower, errors
                    // are filtered. The 格式性 category is tried first, and all errors are used if
                    // that returns null or nothing.
                    var allLstError = new ABDBHelper(TemplatePath).GetAllErrorInfo("格式性");
                    if (allLstError == null || allLstError.Count<1)
                    {
                        allLstError = new ABDBHelper(TemplatePath).GetAllErrorInfo(null);
                    }
                    //获取功能项
                    foreach (var site in ImportExcel.GetFormatInfoNew(CheckBSResult.CheckParam.AnbiaoFormatPath).anbiaoformat.sites)
                    {
                        // Only nodes with isrengong "153" contribute, each adding every error
                        // whose CheckPointTypeCode equals its nodecode. A node code listed twice,
                        // or in two sites, adds its errors twice.
                        site.nodes.Where(s => s.isrengong == "153").ToList().ForEach(k =>
                        {
                            var lstError = allLstError.Where(s => s.CheckPointTypeCode == k.nodecode).ToList();
                            if (lstError != null && lstError.Count > 0)
                            {   
                                importLstError.AddRange(lstError);
                            }
                        });
                    }
                }
                else
                {
                    // Without a JSON format file, every error in the template database is
                    // exported.
                    importLstError = new ABDBHelper(TemplatePath).GetAllErrorInfo(null);
                }
                
                // A null result from GetAllErrorInfo is accepted here and yields no rows.
                if (importLstError != null && importLstError.Count > 0)
                {
                    for (int i = 0; i < importLstError.Count; i++)
                    {
                        DataRow dr = excelTable.NewRow();
                        // Numbering starts at 1 and follows list order, not any id stored in the
                        // database.
                        dr["序号"] = Convert.ToString(i + 1);
                        dr["规则名称"] = Convert.ToString(importLstError[i].CheckPointName);
                        dr["规则详情"] = Convert.ToString(importLstError[i].CheckPointRequirement);
                        dr["概述"] = string.IsNullOrEmpty(Convert.ToString(importLstError[i].ErrorSummary)) ? "" : Convert.ToString(importLstError[i].ErrorSummary);
                        dr["错误描述"] = string.IsNullOrEmpty(Convert.ToString(importLstError[i].ErrorSummaryDetail)) ? "" : Convert.ToString(importLstError[i].ErrorSummaryDetail);
                        dr["所在文件"] = string.IsNullOrEmpty(Convert.ToString(importLstError[i].DocName)) ? "" : Convert.ToString(importLstError[i].DocName);
                        dr["错误内容"] = string.IsNullOrEmpty(Convert.ToString(importLstError[i].ErrorRun)) ? "" : Convert.ToString(importLstError[i].ErrorRun);
                        dr["错误段落"] = string.IsNullOrEmpty(Convert.ToString(importLstError[i].ErrorParagraph)) ? "" : Convert.ToString(importLstError[i].ErrorParagraph);
                        dr["错误页码"] = string.IsNullOrEmpty(Convert.ToString(importLstError[i].ErrorPage)) ? "" : Convert.ToString(importLstError[i].ErrorPage);
                        dr["错误分类"] = string.IsNullOrEmpty(Convert.ToString(importLstError[i].CheckPointTypeCode)) ? "" : Convert.ToString(importLstError[i].CheckPointTypeCode);
                        // The time is read per row, formatted as a string and converted back by
                        // the DateTime column, so rows built across a second boundary can show
                        // different times.
                        dr["核查时间"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        // Uses the logged-in user's LoginID when gUser is set, otherwise the phone
                        // from AuthenticationItem.Instance.
                        if (GlobalQingBiao.gUser != null)
                        {
                            dr["校审人"] = GlobalQingBiao.gUser.LoginID;
                        }
                        else
                        {
                            dr["校审人"] = Bizlogic.Core.Models.AuthenticationItem.Instance.Phone;
                        }
                        excelTable.Rows.Add(dr);
                    }
                }

            }
            excelTable.TableName = "暗标检查情况";
            new ABDBHelper(TemplatePath).CloseDB();
            return excelTable;
        }

        /// <summary>
        /// Lists subfolders of the current day's folder under StartupPath. The path is built as
        /// year/month/day with no zero padding, so month three is "3", not "03". It sorts the
        /// subfolders with DirectoryLastTimeComparer, takes the last one and appends the template
        /// file name. A missing day folder throws DirectoryNotFoundException, and an empty one
        /// fails when indexing the last element.
        /// </summary>
        public string GetABDBPath()
        {
            DirectoryInfo[] dir = new DirectoryInfo(Bizlogic.global.Environments.StartupPath + "/" + DateTime.Now.Year.ToString() + "/" + DateTime.Now.Month.ToString() + "/" + DateTime.Now.Day.ToString()).GetDirectories();
            Array.Sort(dir, new DirectoryLastTimeComparer());
            return dir[dir.Length - 1].FullName + "/校审智能点-2.0.06.db";
        }

        /// <summary>
        /// Deserializes the AnBiao format file into FormatInfoNew only when its text contains both
        /// "anbiaoformat" and "i_spaceleft"; otherwise it returns a new default FormatInfoNew. Read
        /// or parse errors are logged at Info level with the text read so far, then thrown again to
        /// the caller.
        /// </summary>
        public static FormatInfoNew GetFormatInfoNew(string anbiaoformat)
        {
            string formattxt = "";
            try
            {
                formattxt = GetFormatTxtStr(anbiaoformat);
                if (formattxt.Contains("anbiaoformat") && formattxt.Contains("i_spaceleft"))
                    return JsonConvert.DeserializeObject<FormatInfoNew>(formattxt);
                else
                    return new FormatInfoNew();
            }
            catch (Exception ex)
            {
                RenmeTra.Bizlogic.Golobal.Log.Info("读取json格式文件错误：" + formattxt + "问题：" + ex.ToString());
                throw ex;
            }
        }

        /// <summary>
        /// Reads the file using the encoding FileEncodingHelper detects, then strips leading '['
        /// and trailing ']' so a one-element JSON array deserializes as a single object: "[{...}]"
        /// becomes "{...}". TrimStart and TrimEnd remove every repeated bracket at the ends, not
        /// just one. The text read is logged at Info level on success as well.
        /// </summary>
        public static string GetFormatTxtStr(string anbiaoformat)
        {
            string formattxt = "";
            try
            {
                Encoding encoding = FileEncodingHelper.GetType(anbiaoformat);
                //读取本地json文件  
                formattxt = File.ReadAllText(anbiaoformat, encoding).TrimStart('[').TrimEnd(']');
                RenmeTra.Bizlogic.Golobal.Log.Info("读取json格式文件到：" + formattxt + "问题：");
            }
            catch (Exception ex)
            {
                RenmeTra.Bizlogic.Golobal.Log.Info("读取json格式文件错误：" + formattxt + "问题：" + ex.ToString());
                throw ex;
            }
            return formattxt;
        }



        /// <summary>
        /// 生成excel所有数据
        /// </summary>
        public void ExcelBPHOutPut(string FilePath, DataSet ds)
        {
            // Exports the DataSet passed in, which hides the ds field, and does not first check
            // whether the file is open. On success, explorer.exe is started with the file path in
            // quotes, so a path with spaces stays one argument.
            try
            {
                ExportToExcel.Export(ds, FilePath);
                Process process = new Process
                {
                    StartInfo = { FileName = "explorer.exe", Arguments = "" + "\"" + FilePath + "\"" }
                };
                process.Start();
                
            }
            catch (Exception ex)
            {
                Log.Error("超长链导出excel文件报错" + ex.Message + Environment.NewLine + ex.StackTrace);
                ShowMsg("导出Excel异常，请联系管理员");
            }
        }

        protected void ShowMsg(string Message)
        {
            // Publishes the text on the Prism MessageSentEvent; displaying it is left to the
            // aggregator's subscribers, and with none the message has no effect.
            _aggregator.GetEvent<MessageSentEvent>().Publish(Message);
        }
    }
}
