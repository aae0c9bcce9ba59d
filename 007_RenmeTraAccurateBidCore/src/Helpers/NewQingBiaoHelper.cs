/*
 * Loads bid-checking data from a project database into the shared GlobalQingBiao state, driven by
 * SQL rules that are picked by table or report type and by area code. GetQingBiaoDate is the entry
 * point: it reads every data error type once, then for each visible check item it looks up that
 * item's rule and either filters the error types into DicQDDataErrors or loads item rows. When the
 * control-price report is requested, it then runs the report builders in a fixed order; these
 * compare BD001 figures against the other bid section's figures as percentages. The three static
 * lists hold the item rows that those builders read, so the builders depend on GetQingBiaoDate
 * having filled them first.
 */
using Alvorio.QB.QingBiaoModel;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Core.Entities.ProxyEntity;
using static RenmeTra.Bizlogic.Golobal;
using RenmeTra.Bizlogic.Proxy;
using RenmeTra.Bizlogic.@global;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using RenmeTra.AccurateBid.Core.Models;

namespace RenmeTra.AccurateBid.Core.Helpers
{
    /// <summary>
    /// All members are static and write into GlobalQingBiao.gDate, so the results of one run stay
    /// there until the next run overwrites or clears them.
    /// </summary>
    public class NewQingBiaoHelper
    {
        /// <summary>
        /// Item rows from the rule's SQL, with an extra kzjcs='正式' filter applied in the
        /// test-project case; these rows are added to the global item list.
        /// </summary>
        private static List<QD_TB_QingDan> LstQDTBQingDan;
        /// <summary>
        /// Item rows from the unfiltered rule SQL, holding both BD001 and BD003 rows;
        /// GetQingBiaoZongHeUnitPrice and GetQingBiaoLaborUnitPrice read them.
        /// </summary>
        private static List<QD_TB_QingDan> LstQDTBQingDanKZJ;
        /// <summary>
        /// Measure-fee item rows, read by GetQingBiaoCSZongHeUnitPrice.
        /// </summary>
        private static List<QD_TB_QingDan> LstQDCsfQingDan;

        /// <summary>
        /// Returns the first rule for the table whose XiaQu contains the area code, or else the
        /// first rule marked 通用 (general), or else null.
        /// </summary>
        public static QingBiao_Sql_BSJC GetBsjcSqlInfo(string tableName, string AreaCode)
        {
            var listBsjc = GlobalQingBiao.gSql.newCheckSql.listNewCheckSqlBsjc.Where(k => k.Table == tableName && k.XiaQu.Contains(AreaCode)).ToList();
            // The general-rule query runs only when no rule matched the area, so area-specific
            // rules take priority.
            listBsjc = listBsjc != null && listBsjc.Count > 0 ? listBsjc : GlobalQingBiao.gSql.newCheckSql.listNewCheckSqlBsjc.Where(k => k.Table == tableName && k.XiaQu.Contains("通用")).ToList();
            if (listBsjc != null && listBsjc.Count > 0)
            {
                return listBsjc.First();
            }
            return null;
        }

        /// <summary>
        /// Same lookup as GetBsjcSqlInfo, but by report type and using the area code stored in
        /// gPro. That is why GetQingBiaoDate sets gPro.AreaCode before it calls the report
        /// builders.
        /// </summary>
        public static QingBiao_Sql_KZJ GetKzjSqlInfo(string type)
        {
            var listBsjc = GlobalQingBiao.gSql.newCheckSql.listNewCheckSqlKzj.Where(k => k.Type == type && k.XiaQu.Contains(GlobalQingBiao.gPro.AreaCode)).ToList();
            listBsjc = listBsjc != null && listBsjc.Count > 0 ? listBsjc : GlobalQingBiao.gSql.newCheckSql.listNewCheckSqlKzj.Where(k => k.Type == type && k.XiaQu.Contains("通用")).ToList();
            if (listBsjc != null && listBsjc.Count > 0)
            {
                return listBsjc.First();
            }
            return null;
        }

        public static QingBiao_Sql_TBTZ GetTbtzSqlInfo(string type)
        {
            // A null area code is replaced with 通用. As a result, the first query already returns
            // the general rules and the fallback query returns the same set.
            var listBsjc = GlobalQingBiao.gSql.newCheckSql.listNewCheckSqlTbtz.Where(
                k =>
                k.Type == type && k.XiaQu.Contains(GlobalQingBiao.gPro.AreaCode == null ? "通用" : GlobalQingBiao.gPro.AreaCode))
                            .ToList();
            listBsjc = listBsjc != null && listBsjc.Count > 0 ? listBsjc : GlobalQingBiao.gSql.newCheckSql.listNewCheckSqlTbtz.Where(k => k.Type == type && k.XiaQu.Contains("通用")).ToList();
            if (listBsjc != null && listBsjc.Count > 0)
            {
                return listBsjc.First();
            }
            return null;
        }

        /// <summary>
        /// Errors are caught and logged here instead of thrown, so a failure at any point leaves
        /// gDate only partly filled. Items that come after the failing one are not processed.
        /// </summary>
        public static void GetQingBiaoDate(Database db, string AreaCode, bool IsShowKzj, string DBPath = "", bool GetErrorTypeFromAssembly = false)
        {
            try
            {
                QingBiao_Sql_BSJC bsjcSqlInfo = null;
                var sql = "";
                if (GetErrorTypeFromAssembly)
                {
                    GetQingBiaoDateFromAssembly(DBPath);
                }
                sql = QB_Database_Constants.DATAERROR_QINGBIAO;
                // Every error type is read once here; the switch then narrows this list for each
                // check table using the rule's ErrorCode.
                DataTable dtErrorType = GetDataTable(db, sql);
                List<QD_Data_Errors> dataErrorsPeoject = OldQingBiaoHelper.DatabTableToList<QD_Data_Errors>(dtErrorType);

                // Only visible items whose ItemFrom is IntelligentBidCheck are processed, and each
                // one is handled by the case for its table name.
                var tableListMx = GlobalQingBiao.gSet.showDQCheckInfo.Where(f => f.IsVisibility && f.ItemFrom == "IntelligentBidCheck").ToList();
                foreach (var item in tableListMx)
                {
                    bsjcSqlInfo = GetBsjcSqlInfo(item.Table, AreaCode);
                    if (bsjcSqlInfo == null)
                    {
                        Log.Info("检测项【" + item.Mc + "】未找到要获取数据的sql");
                        continue;
                    }
                    switch (item.Table)
                    {
                        case QB_Database_Constants.gbTable_BDFenBu:
                            // Keeps only error types whose code equals the rule's ErrorCode
                            // exactly. The later cases instead test whether the rule's ErrorCode
                            // contains the code, or whether the code starts with it.
                            GlobalQingBiao.gDate.DicQDDataErrors[QB_Database_Constants.gbTable_BDFenBu] = dataErrorsPeoject.Where(s => s.ErrorCode == bsjcSqlInfo.ErrorCode).ToList();
                            Log.Info("QingBiaoHelper.GetQingBiaoDate无标段数据错误类型为null");
                            break;
                        case QB_Database_Constants.gbTable_JingJiCuoShi:
                            //清单数据
                            string SqlQingDan = CheckBSResult.CheckParam.DQInfo == CommonProperties.intelligentCheck && CheckBSResult.CheckParam.XMType == "测试" ? bsjcSqlInfo.Sql + " and kzjcs='正式'" : bsjcSqlInfo.Sql;
                            dtErrorType = GetDataTable(db, SqlQingDan);
                            LstQDTBQingDan = DatabTableToList<QD_TB_QingDan>(dtErrorType);
                            LstQDTBQingDanKZJ = DatabTableToList<QD_TB_QingDan>(GetDataTable(db, bsjcSqlInfo.Sql));
                            GlobalQingBiao.gDate.listQDTBQingDan.AddRange(LstQDTBQingDan);
                            //措施费
                            bsjcSqlInfo = GetBsjcSqlInfo(QB_Database_Constants.gbTable_QingDan, AreaCode);
                            if (bsjcSqlInfo != null)
                            {
                                dtErrorType = GetDataTable(db, bsjcSqlInfo.Sql);
                                LstQDCsfQingDan = DatabTableToList<QD_TB_QingDan>(dtErrorType);
                                GlobalQingBiao.gDate.listQDTBQingDan.AddRange(LstQDCsfQingDan);
                            }
                            else
                            {
                                // An empty list is set here rather than leaving null, so
                                // GetQingBiaoCSZongHeUnitPrice can still tell that this step ran.
                                LstQDCsfQingDan = new List<QD_TB_QingDan>();
                            }
                            // Narrows the combined global list to BD001 items with a unit price of
                            // 0. This covers both item sources and anything that was already in
                            // the list.
                            GlobalQingBiao.gDate.listQDTBQingDan = GlobalQingBiao.gDate.listQDTBQingDan.Where(x => x.Dj == 0 && x.DanWeiGuid == "BD001").ToList();

                            #region 控制价报表数据获取(清单投报价)
                            // The lists are created fresh here and then filled by the builders in
                            // this order; GetQingBiaoLaborUnitPrice appends to its list without
                            // clearing it, so it relies on this reset.
                            if (IsShowKzj)
                            {
                                GlobalQingBiao.gPro.AreaCode = AreaCode;
                                GlobalQingBiao.gDate.listKzjBj_TbZj = new List<string>();
                                GlobalQingBiao.gDate.listKzjBj_CsfHj = new List<string>();
                                GlobalQingBiao.gDate.listKzjBj_TbDj = new List<QingBiao_Data_KzjBj_TbDj>();
                                GlobalQingBiao.gDate.listKzjBj_RcjDj = new List<QingBiao_Data_KzjBj_RcjDj>();
                                GetQingBiaoTbZj(db);//投标值获取
                                GetQingBiaoZongHeUnitPrice(db);//清单数据获取
                                GetQingBiaoLaborUnitPrice(db);//人材机数据获取
                                GetQingBiaoCSZongHeUnitPrice(db);//措施费数据获取
                                GetQingBiaoCsfHj(db);//获取措施费合计
                                GlobalQingBiao.gPro.IsKzj = true;
                            }
                            #endregion

                            Log.Info("QingBiaoHelper.GetQingBiaoDate无标段清单信息错误类型获取sql完成");
                            break;

                        case QB_Database_Constants.gbTable_ShuBiaoNeiRong:
                            GlobalQingBiao.gDate.DicQDDataErrors[QB_Database_Constants.gbTable_ShuBiaoNeiRong] = dataErrorsPeoject.Where(s => bsjcSqlInfo.ErrorCode.Contains(s.ErrorCode)).ToList();
                            Log.Info("QingBiaoHelper.GetQingBiaoDate无标段数据错误类型get完成");
                            break;

                        case QB_Database_Constants.gbTable_BaoJiaShouXuXingCuoShi:
                            dtErrorType = GetDataTable(db, bsjcSqlInfo.Sql);
                            GlobalQingBiao.gDate.listQDCsXmQingDan = OldQingBiaoHelper.DatabTableToList<QD_CsXm_QingDan>(dtErrorType);
                            Log.Info("QingBiaoHelper.GetQingBiaoDate无标段措施项目清单获取完成");
                            break;

                        case QB_Database_Constants.gbTable_ZiXunJiBenXinXi:
                            GlobalQingBiao.gDate.DicQDDataErrors[QB_Database_Constants.gbTable_ZiXunJiBenXinXi] = dataErrorsPeoject.Where(s => bsjcSqlInfo.ErrorCode.Contains(s.ErrorCode)).ToList();
                            Log.Info("QingBiaoHelper.GetQingBiaoDate无标段基本错误类型获取sql完成");
                            break;

                        case QB_Database_Constants.gbTable_JingJiBaoJia:
                            // In 精准清标 mode for a 正式 (formal) project, all matching error types are
                            // kept. In every other mode only those with IsOK equal to 0 are kept.
                            if (CheckBSResult.CheckParam.DQInfo == "精准清标" && CheckBSResult.CheckParam.XMType == "正式")
                            {
                                GlobalQingBiao.gDate.DicQDDataErrors[QB_Database_Constants.gbTable_JingJiBaoJia] = dataErrorsPeoject.Where(s => bsjcSqlInfo.ErrorCode.Contains(s.ErrorCode)).ToList();
                                Log.Info("QingBiaoHelper.GetQingBiaoDate无标段报价错误类型获取完成");
                                break;
                            }
                            GlobalQingBiao.gDate.DicQDDataErrors[QB_Database_Constants.gbTable_JingJiBaoJia] = dataErrorsPeoject.Where(s => bsjcSqlInfo.ErrorCode.Contains(s.ErrorCode) && s.IsOK == 0).ToList();
                            Log.Info("QingBiaoHelper.GetQingBiaoDate无标段报价错误类型获取完成");
                            break;

                        case QB_Database_Constants.gbTable_ChengBoRenZiGe:
                            // The rule's ErrorCode works as a prefix here, so every error type
                            // whose code begins with it is kept.
                            GlobalQingBiao.gDate.DicQDDataErrors[QB_Database_Constants.gbTable_ChengBoRenZiGe] = dataErrorsPeoject.Where(s => s.ErrorCode.StartsWith(bsjcSqlInfo.ErrorCode)).ToList();
                            Log.Info("QingBiaoHelper.GetQingBiaoDate无标段其他错误类型获取完成");
                            break;

                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Info("QingBiaoHelper.GetQingBiaoDate Exception:" + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Asks the proxy for error types and parses its JSON message into a map from key to code
        /// list. If the proxy reports an error, it logs it and returns an empty map.
        /// </summary>
        public static Dictionary<string, List<string>> GetQingBiaoDateFromAssembly(string DBPath)
        {
            Dictionary<string, List<string>> keyValues = new Dictionary<string, List<string>>();
            var service = new ZtbQingBiaoProxy();
            var errortypeResult = service.GetErrorTypes(Environments.QDHandAreaPath, DBPath, "", "MASTER");
            if (!string.IsNullOrEmpty(errortypeResult.ErrorInfo))
            {
                Log.Error(errortypeResult.ErrorInfo);
                return keyValues;
            }
            keyValues = JSONHelper.DeserializeObject<Dictionary<string, List<string>>>(errortypeResult.Message);
            return keyValues;
        }

        /// <summary>
        /// Runs the SQL through the Enterprise Library database and returns the resulting view as a
        /// new DataTable.
        /// </summary>
        public static DataTable GetDataTable(Database db, string sql)
        {
            //创建查询
            DbCommand dbCommand = db.GetSqlStringCommand(sql);
            //调用查询得到一个视图
            DataView dataView = db.ExecuteDataView(dbCommand);
            //将视图转成表
            return dataView.ToTable();
        }

        /// <summary>
        /// Maps rows to objects by matching property names to column names. Properties with no
        /// matching column keep their defaults, and DBNull cells are skipped.
        /// </summary>
        public static List<TResult> DatabTableToList<TResult>(DataTable dt) where TResult : class, new()
        {
            var prlist = new List<PropertyInfo>();
            // The column match is worked out once, before the rows are read, so each row only sets
            // the properties that were found.
            Array.ForEach(typeof(TResult).GetProperties(), p => { if (dt.Columns.IndexOf(p.Name) != -1) prlist.Add(p); });
            var oblist = new List<TResult>();

            foreach (DataRow row in dt.Rows)
            {
                var ob = new TResult();
                // SetValue passes the raw cell value on, so a column type that cannot be assigned
                // to the property type throws and stops the conversion.
                prlist.ForEach(p => { if (row[p.Name] != DBNull.Value) p.SetValue(ob, row[p.Name], null); });
                oblist.Add(ob);
            }
            return oblist;
        }

        #region 投标特征材料

        //获取文件信息项
        public static void BiddingFeature(Database _db)
        {
            // The summary fields start as 查询异常 (query error). A field the queries never assign
            // therefore keeps that marker.
            try
            {
                GlobalQingBiao.gDate.gTbtz_Qdxx = new QingBiao_Data_TbTz_Qdxx();
                GlobalQingBiao.gDate.gTbtz_Qdxx.listTbTz_QingDanMessage = new List<QingBiao_Data_TbTz_QingDanMessage>();
                GlobalQingBiao.gDate.gTbtz_Qdxx.qdxmmc = "查询异常";
                GlobalQingBiao.gDate.gTbtz_Qdxx.qdzbdl = "查询异常";
                GlobalQingBiao.gDate.gTbtz_Qdxx.qdtbdw = "查询异常";
                GlobalQingBiao.gDate.gTbtz_Qdxx.qdtbzj = "查询异常";
                GlobalQingBiao.gDate.gTbtz_Qdxx.qdbdbm = "查询异常";
                // Project information is queried only when the area code is not 无 (none);
                // otherwise the project fields keep the error marker.
                if(GlobalQingBiao.gPro.AreaCode != "无")
                {
                    //项目信息
                    QingBiao_Sql_TBTZ bsjcSqlInfo = GetTbtzSqlInfo("投标特征材料-项目");
                    if (bsjcSqlInfo == null)
                    {
                        throw new Exception("bdata_projectInfo表检测规则异常,请查看规则库!");
                    }
                    DataTable dt = GetDataTable(_db, bsjcSqlInfo.Sql);
                    if (dt.Rows.Count > 0)
                    {
                        // The project name is always taken from column 1 of the first row. In
                        // every row, column 0 holds a label and column 2 holds its value.
                        GlobalQingBiao.gDate.gTbtz_Qdxx.qdxmmc = dt.Rows[0][1].ToString();
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            if (dt.Rows[i][0].ToString() == "投标总价")
                            {
                                GlobalQingBiao.gDate.gTbtz_Qdxx.qdtbzj = dt.Rows[i][2].ToString();
                            }
                            else if (dt.Rows[i][0].ToString() == "招标代理机构")
                            {
                                GlobalQingBiao.gDate.gTbtz_Qdxx.qdzbdl = dt.Rows[i][2].ToString();
                            }
                            else if (dt.Rows[i][0].ToString() == "投标单位")
                            {
                                GlobalQingBiao.gDate.gTbtz_Qdxx.qdtbdw = dt.Rows[i][2].ToString();
                            }
                        }
                    }
                    else
                    {
                        GlobalQingBiao.gDate.gTbtz_Qdxx.qdxmmc = "未找到该信息";
                        GlobalQingBiao.gDate.gTbtz_Qdxx.qdzbdl = "未找到该信息";
                        GlobalQingBiao.gDate.gTbtz_Qdxx.qdtbdw = "未找到该信息";
                        GlobalQingBiao.gDate.gTbtz_Qdxx.qdtbzj = "未找到该信息";
                    }

                    // qdbdbm is set to "not found" whatever the query returned, because no row
                    // here supplies it.
                    GlobalQingBiao.gDate.gTbtz_Qdxx.qdbdbm = "未找到该信息";
                }

                //清单文件信息
                QingBiao_Sql_TBTZ bsjcSqlInfo1 = GetTbtzSqlInfo("投标特征材料-清单文件信息");
                if (bsjcSqlInfo1 == null)
                {
                    throw new Exception("bdata_qdfileinfo表检测规则异常,请查看规则库!");
                }
                DataTable dt1 = GetDataTable(_db, bsjcSqlInfo1.Sql);
                // Each file-info row becomes a message numbered from 1. Columns 0 to 3 are unit
                // project number, unit project name, lock value and machine key.
                for (int i = 0; i <= dt1.Rows.Count - 1; i++)
                {
                    QingBiao_Data_TbTz_QingDanMessage mx = new QingBiao_Data_TbTz_QingDanMessage();
                    mx.Xh = i + 1;
                    mx.DwgcNo = dt1.Rows[i][0].ToString();
                    mx.Dwgc = dt1.Rows[i][1].ToString();
                    mx.Qdjmssh = dt1.Rows[i][2].ToString();
                    // qdLock and qdMackey are overwritten on each row, so after the loop they hold
                    // the last row's values.
                    GlobalQingBiao.gDate.gTbtz_Qdxx.qdLock = dt1.Rows[i][2].ToString();
                    mx.MachineMac = dt1.Rows[i][3].ToString();
                    GlobalQingBiao.gDate.gTbtz_Qdxx.qdMackey = dt1.Rows[i][3].ToString();
                    GlobalQingBiao.gDate.gTbtz_Qdxx.listTbTz_QingDanMessage.Add(mx);
                }
            }
            catch (Exception ex)
            {
                // The marker reset does not undo messages already added to listTbTz_QingDanMessage
                // before the failure.
                Log.Info("BiddingFeature Exception:" + ex.Message + Environment.NewLine + ex.StackTrace);
                GlobalQingBiao.gDate.gTbtz_Qdxx.qdzbdl = "查询异常";
                GlobalQingBiao.gDate.gTbtz_Qdxx.qdxmmc = "查询异常";
                GlobalQingBiao.gDate.gTbtz_Qdxx.qdtbdw = "查询异常";
                GlobalQingBiao.gDate.gTbtz_Qdxx.qdtbzj = "查询异常";
                GlobalQingBiao.gDate.gTbtz_Qdxx.qdbdbm = "查询异常";
            }
        }

        #endregion 投标特征材料

        #region 控制价报表

        /// <summary>
        /// Builds the cover comparison list. The BD001 total comes first, then each other section's
        /// total, then a percentage or the marker P.
        /// </summary>
        public static void GetQingBiaoTbZj(Database _db)
        {
            try
            {
                GlobalQingBiao.gDate.listKzjBj_TbZj.Clear();
                QingBiao_Sql_KZJ bsjcSqlInfo = GetKzjSqlInfo("控制价报表-封面");
                if (bsjcSqlInfo == null)
                {
                    throw new Exception("无标段封面没有数据!");
                }
                // Column 0 of each row is the bid section code and column 1 is the total price.
                DataTable dt = GetDataTable(_db, string.Format(bsjcSqlInfo.Sql));
                int rcount = dt.Rows.Count - 1;
                double douZhongBiaoJia = 0, doulastZongBiaoJia = 0;
                for (int i = 0; i <= rcount; i++)
                {
                    if (dt.Rows[i][0].ToString() == "BD001")
                    {
                        // Inserting at index 0 keeps the BD001 value first, whatever its row
                        // position.
                        GlobalQingBiao.gDate.listKzjBj_TbZj.Insert(0, dt.Rows[i][1].ToString());
                        if (!string.IsNullOrEmpty(dt.Rows[i][1].ToString()))
                            douZhongBiaoJia = Convert.ToDouble(dt.Rows[i][1].ToString());
                    }
                    else
                    {
                        GlobalQingBiao.gDate.listKzjBj_TbZj.Add(dt.Rows[i][1].ToString());
                        if (!string.IsNullOrEmpty(dt.Rows[i][1].ToString()))
                            doulastZongBiaoJia = Convert.ToDouble(dt.Rows[i][1].ToString());
                    }
                }
                if (doulastZongBiaoJia != 0)
                {
                    // Gives the BD001 deviation from the baseline. For example, 110 against 100
                    // gives (110 - 100) / 100 = 0.1, which is formatted as a percentage such as
                    // 10.00%.
                    string ZongHeUnitPricePercent = ((douZhongBiaoJia - doulastZongBiaoJia) / doulastZongBiaoJia).ToString("P");
                    GlobalQingBiao.gDate.listKzjBj_TbZj.Add(ZongHeUnitPricePercent);
                }
                else
                {
                    // P marks a comparison that could not be made because the baseline is zero or
                    // missing.
                    GlobalQingBiao.gDate.listKzjBj_TbZj.Add("P");
                }
            }
            catch (Exception ex)
            {
                Log.Info("QingBiaoHelper.GetQingBiaoTbZj Exception:" + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Needs LstQDTBQingDanKZJ to have been loaded by GetQingBiaoDate. If it is null, the Count
        /// check throws and the error is only logged.
        /// </summary>
        public static void GetQingBiaoZongHeUnitPrice(Database _db)
        {
            try
            {
                GlobalQingBiao.gDate.listKzjBj_TbDj.Clear();
                #region 表格数据获取
                int row_ID = 1;
                if (LstQDTBQingDanKZJ.Count > 0)
                {
                    // Each BD001 item becomes a report row, numbered from 1 in list order, with
                    // its own unit price.
                    LstQDTBQingDanKZJ.Where(x => x.DanWeiGuid == "BD001").ToList().ForEach(s =>
                    {
                        GlobalQingBiao.gDate.listKzjBj_TbDj.Add(new QingBiao_Data_KzjBj_TbDj { Row_ID = row_ID++, DanWeiGCName = s.DanWeiGCName, DanWeiGCNO = s.DanWeiGCNo, XiangMuTZ = s.Xmtz, QingDanName = s.Mc, QingDanNO = s.Bh, ZongHeUnitPrice = Convert.ToString(s.Dj) });
                    });

                    LstQDTBQingDanKZJ.Where(x => x.DanWeiGuid == "BD003").ToList().ForEach(s =>
                    {
                        // BD003 items are matched by item number only. Where the same number
                        // appears in several unit projects, every matching row takes the value of
                        // the last BD003 item with that number.
                        GlobalQingBiao.gDate.listKzjBj_TbDj.Where(f => f.QingDanNO == s.Bh).ToList().ForEach(f =>
                        {
                            f.ZongHeTotalPrice = string.IsNullOrEmpty(Convert.ToString(s.Dj)) ? "0" : Convert.ToString(s.Dj);
                            // For example, a unit price of 120 against a BD003 price of 100 gives
                            // 20.00%. A baseline of zero gives P.
                            f.ShowUnitPercent = (Convert.ToDouble(f.ZongHeTotalPrice) == 0.0) ? "P" : ((Convert.ToDouble(f.ZongHeUnitPrice) - Convert.ToDouble(f.ZongHeTotalPrice)) / Convert.ToDouble(f.ZongHeTotalPrice)).ToString("P");
                        });
                    });

                    // Rows that no BD003 item matched get P, so every row ends up with a display
                    // value.
                    GlobalQingBiao.gDate.listKzjBj_TbDj.Where(y => string.IsNullOrEmpty(y.ShowUnitPercent)).ToList().ForEach(x => { x.ShowUnitPercent = "P"; });

                }
                #endregion
            }
            catch (Exception ex)
            {
                Log.Info("QingBiaoHelper.GetQingBiaoZongHeUnitPrice Exception:" + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Compares BD001 labor, material, machine and overhead unit prices against the matching
        /// BD003 row. Only rows in bid section MASTER are used.
        /// </summary>
        public static void GetQingBiaoLaborUnitPrice(Database _db)
        {
            try
            {
                var listQDTBQingDan = new List<QD_TB_QingDan>();
                LstQDTBQingDanKZJ.ForEach(g =>
                {
                    if (g.DanWeiGuid == "BD001" && g.BiaoDuanGuid == "MASTER")
                    {
                        listQDTBQingDan.Add(g);
                    }
                });
                listQDTBQingDan.ForEach(s =>
                {
                    GlobalQingBiao.gDate.listKzjBj_RcjDj.Add(new QingBiao_Data_KzjBj_RcjDj { DanWeiGCName = s.DanWeiGCName, DanWeiGCNO = s.DanWeiGCNo, QingDanName = s.Mc, QingDanNO = s.Bh, XiangMuTZ = s.Xmtz, LaborUnitPrice = Convert.ToString(s.Rgf), MaterialUnitPrice = Convert.ToString(s.Clf), MachineUnitPrice = Convert.ToString(s.Jxf), OverheadUnitPrice = Convert.ToString(s.Glf) });
                });

                // Despite its name, this list collects the BD003 MASTER rows, which serve as the
                // baseline.
                var LstQDTBQingDanBD001 = new List<QD_TB_QingDan>();
                LstQDTBQingDanKZJ.ForEach(g =>
                {
                    if (g.DanWeiGuid == "BD003" && g.BiaoDuanGuid == "MASTER")
                    {
                        LstQDTBQingDanBD001.Add(g);
                    }
                });
                foreach (var item in GlobalQingBiao.gDate.listKzjBj_RcjDj)
                {
                    // Matches on both item number and unit project number. When there is no match,
                    // all four baselines become 0.
                    var itemS = LstQDTBQingDanBD001.FirstOrDefault(o => o.Bh == item.QingDanNO && o.DanWeiGCNo == item.DanWeiGCNO);

                    var LaborUnitPrice = Convert.ToDouble(string.IsNullOrEmpty(Convert.ToString(item.LaborUnitPrice)) ? "0" : Convert.ToString(item.LaborUnitPrice));
                    var MachineUnitPrice = Convert.ToDouble(string.IsNullOrEmpty(Convert.ToString(item.MachineUnitPrice)) ? "0" : Convert.ToString(item.MachineUnitPrice));
                    var MaterialUnitPrice = Convert.ToDouble(string.IsNullOrEmpty(Convert.ToString(item.MaterialUnitPrice)) ? "0" : Convert.ToString(item.MaterialUnitPrice));
                    var OverheadUnitPrice = Convert.ToDouble(string.IsNullOrEmpty(Convert.ToString(item.OverheadUnitPrice)) ? "0" : Convert.ToString(item.OverheadUnitPrice));
                    var lallr2 = Convert.ToDouble(itemS == null || string.IsNullOrEmpty(Convert.ToString(itemS.Rgf)) ? "0" : itemS.Rgf.ToString());
                    var mallr3 = Convert.ToDouble(itemS == null || string.IsNullOrEmpty(Convert.ToString(itemS.Jxf)) ? "0" : itemS.Jxf.ToString());
                    var nallr2 = Convert.ToDouble(itemS == null || string.IsNullOrEmpty(Convert.ToString(itemS.Clf)) ? "0" : itemS.Clf.ToString());
                    var oallr2 = Convert.ToDouble(itemS == null || string.IsNullOrEmpty(Convert.ToString(itemS.Glf)) ? "0" : itemS.Glf.ToString());

                    // For example, a labor price of 55 against 50 gives a ShowLaborUnitPrice of
                    // 10.00%. A zero baseline gives P.
                    item.ShowLaborUnitPrice = lallr2 == 0 ? "P" : ((LaborUnitPrice - lallr2) / lallr2).ToString("P");
                    item.ShowMachineUnitPrice = mallr3 == 0 ? "P" : ((MachineUnitPrice - mallr3) / mallr3).ToString("P");
                    item.ShowMaterialUnitPrice = nallr2 == 0 ? "P" : ((MaterialUnitPrice - nallr2) / nallr2).ToString("P");
                    item.ShowOverheadUnitPrice = oallr2 == 0 ? "P" : ((OverheadUnitPrice - oallr2) / oallr2).ToString("P");

                    // The raw fields are overwritten with the fractional deviation, such as "0.1"
                    // for the example above. From here on they hold ratios, not prices.
                    item.LaborUnitPrice = lallr2 == 0 ? "0" : Convert.ToString((LaborUnitPrice - lallr2) / lallr2);
                    item.MachineUnitPrice = mallr3 == 0 ? "0" : Convert.ToString((MachineUnitPrice - mallr3) / mallr3);
                    item.MaterialUnitPrice = nallr2 == 0 ? "0" : Convert.ToString((MaterialUnitPrice - nallr2) / nallr2);
                    item.OverheadUnitPrice = oallr2 == 0 ? "0" : Convert.ToString((OverheadUnitPrice - oallr2) / oallr2);
                }
            }
            catch (Exception ex)
            {
                Log.Info("QingBiaoHelper.GetQingBiaoLaborUnitPrice Exception:" + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        public static void GetQingBiaoCSZongHeUnitPrice(Database _db)
        {
            try
            {
                // This stays null until GetQingBiaoDate has reached the measure-fee step, and is
                // empty when no measure-fee rule was found there.
                if (LstQDCsfQingDan != null)
                {
                    //清单数据
                    GlobalQingBiao.gDate.listKzjBj_CsfDj.Clear();
                    int id = 1;
                    foreach (var s in LstQDCsfQingDan)
                    {
                        // Only BD001 rows whose JjcxId is 正式 become report rows, numbered from 1.
                        if (s.DanWeiGuid == "BD001" && s.JjcxId == "正式")
                        {
                            QingBiao_Data_KzjBj_CsfDj item = new QingBiao_Data_KzjBj_CsfDj();
                            item.DanWeiGCName = s.DanWeiGCName;
                            item.DanWeiGCNO = s.DanWeiGCNo;
                            item.MeasureItemName = s.Mc;
                            item.MeasureItemId = s.Bh;
                            item.Row_ID = id++;
                            item.Xmtz = s.Xmtz;
                            item.ZongHeUnitPrice = (double)s.Dj;
                            GlobalQingBiao.gDate.listKzjBj_CsfDj.Add(item);
                        }
                    }

                    foreach (var s in LstQDCsfQingDan)
                    {
                        if (s.DanWeiGuid == "BD003" && s.JjcxId == "正式")
                        {
                            // Every report row with the same measure item number takes this BD003
                            // price as its baseline.
                            foreach (QingBiao_Data_KzjBj_CsfDj item in GlobalQingBiao.gDate.listKzjBj_CsfDj)
                            {
                                if (item.MeasureItemId == s.Bh)
                                {
                                    item.ZongHeTotalPrice = (double)s.Dj;
                                    // Unlike the other reports, a zero baseline gives an empty
                                    // string here, not P. Rows with no BD003 match keep
                                    // ShowUnitPercent unset.
                                    item.ShowUnitPercent = (item.ZongHeTotalPrice == 0) ? "" : ((item.ZongHeUnitPrice - item.ZongHeTotalPrice) / item.ZongHeTotalPrice).ToString("P");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Info("QingBiaoHelper.GetQingBiaoCSZongHeUnitPrice Exception:" + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds a three-entry list: the BD001 measure-fee total, the total of all other sections,
        /// and their percentage deviation or P.
        /// </summary>
        public static void GetQingBiaoCsfHj(Database _db)
        {
            try
            {
                GlobalQingBiao.gDate.listKzjBj_CsfHj.Clear();
                QingBiao_Sql_KZJ bsjcSqlInfo = GetKzjSqlInfo("控制价报表-措施项目");
                if (bsjcSqlInfo == null)
                {
                    throw new Exception("无标段措施项目没有数据!");
                }
                DataTable dtCsfhj = GetDataTable(_db, bsjcSqlInfo.Sql);
                if (dtCsfhj.Rows.Count == 0)
                {
                    throw new Exception("措施项目信息没有取到数据！");
                }
                double douCsf, doulastCsf;
                douCsf = 0; doulastCsf = 0;
                string douZhCsfPercent;
                string strTagName;
                for (int i = 0; i < dtCsfhj.Rows.Count; i++)
                {
                    // 获取标段名称
                    strTagName = dtCsfhj.Rows[i][0]?.ToString();
                    // 获取值
                    double temp = 0;
                    if (dtCsfhj.Rows[i][1] != DBNull.Value && !string.IsNullOrWhiteSpace(dtCsfhj.Rows[i][1].ToString()))
                    {
                        // Blank, DBNull or unparseable values count as 0, because TryParse leaves
                        // temp at 0 when it fails.
                        double.TryParse(dtCsfhj.Rows[i][1].ToString(), out temp);
                    }

                    if (strTagName == "BD001")
                    {
                        douCsf += temp;
                    }
                    else
                    {
                        // Unlike GetQingBiaoTbZj, all non-BD001 rows are summed into the baseline
                        // rather than the last one being taken.
                        doulastCsf += temp;
                    }
                }
                GlobalQingBiao.gDate.listKzjBj_CsfHj.Add(douCsf.ToString());
                GlobalQingBiao.gDate.listKzjBj_CsfHj.Add(doulastCsf.ToString());
                // For example, BD001 rows of 30 and 20 sum to 50, which against a baseline of 40
                // gives (50 - 40) / 40 = 25.00%.
                douZhCsfPercent = doulastCsf == 0 ? "P" : ((douCsf - doulastCsf) / doulastCsf).ToString("P");
                GlobalQingBiao.gDate.listKzjBj_CsfHj.Add(douZhCsfPercent);
            }
            catch (Exception ex)
            {
                Log.Info("QingBiaoHelper.GetQingBiaoCsfHj Exception:" + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        #endregion 控制价报表
    }
}
