/*
 * Imports the finance, credit and lawsuit sections of an XML document into one database table
 * each, replacing the rows stored for one unit. Each method finds its section node and returns
 * early if it is absent. Otherwise it reads the keys the page has marked as chosen and the rows
 * already stored, then builds a flat list of rows in memory at three levels (ERRORNO 0, 1 and 2).
 * Only after that does it delete the unit's old rows and insert the new ones in one batch. The
 * three methods share only the helpers GetIsChooseGuidlst, GetNodeValue and GetDBValue and the db
 * passed in, and none depends on another having run.
 */
using AlvorioCtlDSkin;
using AlvorioTBTool;
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Windows.Forms;
using System.Xml;

namespace LorroLin
{
    public partial class GetHuiYuanInfo : BaseForm
    {/// <summary>
     /// 企业财务信息
     /// </summary>
     /// <param name="strCurrDWGuid"></param>
     /// <param name="strCurrDWName"></param>
        protected virtual void QyCaiWuInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, Alvorio.Data.DB db)
        {

            // Only the first node matching this absolute path is used; further caiWuXx sections
            // are ignored.
            XmlNode xnChuQuanRen = xdoc.SelectSingleNode("/info/dzzzinfo/caiWuXx");
            // Returning here skips the delete at the end, so a document without this section
            // leaves the unit's stored finance rows untouched.
            if (xnChuQuanRen == null)
                return;


            // The returned entries are matched below against strings of the form name★date built
            // for each top-level row.
            ArrayList alIsChoose = this.GetIsChooseGuidlst("G_SYS_QY_YY_CWXXB_CWBB", "SEARCHGUID", "V_DWNAME", new KeyHolder<string>(strCurrDWGuid), db);//当前页面 已选择的记录


            // The old rows are read before the delete at the end, so GetDBValue can still draw
            // values from them while the new rows are built.
            DataView dvOld = db.ExecuteDataView("select HYDWXXB_GUID,HYDWXXB_NAME,XINYONGJIBIE,XINYONGBAOGAOJIGOU,XINYONGBAOGAORIQI,XINYONGZHUANGKUANGLEIXING,BAOGAOYINHEBIERIQI from G_SYS_QY_YY_CWXXB_CWBB where CHAIXIE_GUID = ?", new GuidPairFilter<string, string>(strCurrDWGuid, strCurrDWGuid.Split(new char[] { '★' })[0]));//查询库中的记录
            // The "1=0" condition returns no rows but yields the table's columns, so dtM.NewRow
            // produces rows with the target schema. Every new row is collected here before
            // anything is written.
            DataTable dtM = db.ExecuteDataView("SELECT * from G_SYS_QY_YY_CWXXB_CWBB where 1=0").Table;


            // Each child of the section becomes one top-level row. Its chart and item rows are
            // added straight after it, so dtM keeps document order: parent, chart, items, then the
            // next parent.
            foreach (XmlNode xn in xnChuQuanRen.ChildNodes)
            {
                DataRow newrow = dtM.NewRow();
                newrow["CHAIXIE_GUID"] = strCurrDWGuid;
                newrow["V_DWNAME"] = strCurrDWName;
                // Both credit attributes are read from the section node, not from the child, so
                // every top-level row gets the same two values. If either attribute is missing,
                // .Value is called on null and throws before the delete runs.
                newrow["XINYONGJIBIE"] = xnChuQuanRen.Attributes["XINYONGJIBIE"].Value;
                newrow["XINYONGBAOGAOJIGOU"] = xnChuQuanRen.Attributes["XINYONGBAOGAOJIGOU"].Value;

                newrow["BAOGAOYINHEBIERIQI"] = GetNodeValue(xn, "baoGaoYinHeBieRiQi");
                newrow["XINYONGZHUANGKUANGLEIXING"] = GetNodeValue(xn, "xinYongZhuangKuangLeiXing");
                newrow["XINYONGBAOGAORIQI"] = GetNodeValue(xn, "xinYongBaoGaoRiQi");

                newrow["HYDWXXB_GUID"] = GetNodeValue(xn, "HYDWXXB_GUID");
                newrow["HYDWXXB_NAME"] = GetNodeValue(xn, "HYDWXXB_NAME");
                newrow["ERRORNO"] = 0;
                // For unit name "Unit1" and date "2021-06-30" the key is "Unit1★2021-06-30". A row
                // is active only if exactly that string is among the chosen entries.
                newrow["ACTIVE"] = alIsChoose.Contains(newrow["V_DWNAME"]?.ToString() + "★" + newrow["BAOGAOYINHEBIERIQI"]?.ToString());

                if (alIsChoose.Contains(newrow["V_DWNAME"]?.ToString() + "★" + newrow["BAOGAOYINHEBIERIQI"]?.ToString()))
                {
                    // Only chosen rows are passed to GetDBValue, together with the old rows and
                    // the column that identifies the record.
                    GetDBValue(dvOld, "BAOGAOYINHEBIERIQI", newrow);
                }

                dtM.Rows.Add(newrow);

                // Only children named listChart produce rows; any other child, such as the value
                // nodes read above, is skipped here.
                foreach (XmlNode xn1 in xn.ChildNodes)
                {
                    if (xn1.Name == "listChart")
                    {
                        DataRow newrow1 = dtM.NewRow();
                        newrow1["CHAIXIE_GUID"] = strCurrDWGuid;
                        newrow1["V_DWNAME"] = strCurrDWName;
                        // Chart and item rows have no column that points to their parent. They are
                        // tied to it only by unit guid, unit name and the parent's date.
                        newrow1["BAOGAOYINHEBIERIQI"] = GetNodeValue(xn, "baoGaoYinHeBieRiQi");
                        newrow1["XINYONGJIBIE"] = xn1.Attributes["XINYONGJIBIE"].Value;
                        newrow1["XINYONGBAOGAOJIGOU"] = xn1.Attributes["XINYONGBAOGAOJIGOU"].Value;
                        newrow1["ERRORNO"] = 1; //表示图表项
                        newrow1["ACTIVE"] = true;
                        dtM.Rows.Add(newrow1);
                        foreach (XmlNode xn2 in xn1.ChildNodes)
                        {
                            DataRow newrow2 = dtM.NewRow();
                            newrow2["CHAIXIE_GUID"] = strCurrDWGuid;
                            newrow2["V_DWNAME"] = strCurrDWName;
                            newrow2["BAOGAOYINHEBIERIQI"] = GetNodeValue(xn, "baoGaoYinHeBieRiQi");
                            newrow2["XINYONGBAOGAOJIGOU"] = xn1.Attributes["XINYONGBAOGAOJIGOU"].Value;
                            newrow2["XINYONGJIBIE"] = xn1.Attributes["XINYONGJIBIE"].Value;
                            // The year comes from the attribute nianfen and the month from V_MON.
                            // A missing attribute on any item node throws and stops the whole
                            // import.
                            newrow2["V_YEAR"] = xn2.Attributes["nianfen"].Value;
                            newrow2["V_MON"] = xn2.Attributes["V_MON"].Value;
                            newrow2["ERRORNO"] = 2;//子项
                            newrow2["ACTIVE"] = true;
                            dtM.Rows.Add(newrow2);
                        }
                    }
                }

            }
            // The old rows are deleted only after the loop, so an exception in it leaves them in
            // place. All rows are then written in one batch.
            // The filter gets the full guid and the part before the first '★'. For "A★B" that is
            // "A★B" and "A". A guid without '★' yields the same string twice.
            db.ExecuteNonQuery("DELETE from G_SYS_QY_YY_CWXXB_CWBB  where CHAIXIE_GUID = ?", new GuidPairFilter<string, string>(strCurrDWGuid, strCurrDWGuid.Split(new char[] { '★' })[0]));
            // A section with two children, each holding one listChart with three items, gives 2 ×
            // (1 + 1 + 3) = 10 rows in this batch.
            db.InsertBatch("G_SYS_QY_YY_CWXXB_CWBB", dtM);
        }

        /// <summary>
        /// 企业信用信息
        /// </summary>
        /// <param name="strCurrDWGuid"></param>
        /// <param name="strCurrDWName"></param>
        protected virtual void QyXinYuInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, Alvorio.Data.DB db)
        {

            // A missing credit section returns here, so no rows are deleted and nothing is
            // inserted.
            XmlNode xnChuQuanRen = xdoc.SelectSingleNode("/info/dzzzinfo/xinYongXx");
            if (xnChuQuanRen == null)
                return;

            ArrayList alIsChoose = this.GetIsChooseGuidlst("G_SYS_QY_YY_XYXXB_XYBB", "SEARCHGUID", "V_DWNAME", new KeyHolder<string>(strCurrDWGuid), db);//当前页面 已选择的记录

            // Unlike the finance import, only rows stored with ACTIVE = '1' are read back, so
            // GetDBValue can draw only on rows that were active before.
            DataView dvOld = db.ExecuteDataView("select HYDWXXB_GUID,HYDWXXB_NAME,XINYONGJIBIE,XINYONGBAOGAOJIGOU,XINYONGBAOGAORIQI,XINYONGZHUANGKUANGLEIXING,BAOGAOYINHEBIEXINGSHI,ACTIVE from G_SYS_QY_YY_XYXXB_XYBB where CHAIXIE_GUID = ? and ACTIVE = '1'", new GuidPairFilter<string, string>(strCurrDWGuid, strCurrDWGuid.Split(new char[] { '★' })[0]));//查询库中的记录
            DataTable dtM = db.ExecuteDataView("SELECT * from G_SYS_QY_YY_XYXXB_XYBB where 1=0").Table;


            foreach (XmlNode xn in xnChuQuanRen.ChildNodes)
            {

                DataRow newrow = dtM.NewRow();
                newrow["CHAIXIE_GUID"] = strCurrDWGuid;
                newrow["V_DWNAME"] = strCurrDWName;
                // Business credit reports take their date from baoGaoRiQi and every other report
                // type takes it from deiYuRiQi. Both take the report number from baoGaoBianHao.
                if (xn.Name == "gongShangXyBaogao")
                {
                    newrow["BAOGAOYINHEBIERIQI"] = GetNodeValue(xn, "baoGaoRiQi");
                    newrow["BAOGAOYINHEBIEXINGSHI"] = GetNodeValue(xn, "baoGaoBianHao");
                }
                else
                {
                    newrow["BAOGAOYINHEBIERIQI"] = GetNodeValue(xn, "deiYuRiQi");
                    newrow["BAOGAOYINHEBIEXINGSHI"] = GetNodeValue(xn, "baoGaoBianHao");
                }
                newrow["XINYONGBAOGAORIQI"] = GetNodeValue(xn, "XINYONGBAOGAORIQI");
                newrow["HYDWXXB_GUID"] = GetNodeValue(xn, "HYDWXXB_GUID");
                newrow["HYDWXXB_NAME"] = GetNodeValue(xn, "HYDWXXB_NAME");

                // The top-level row gets fixed values for these two columns, and XINYONGJIBIE is
                // left unset.
                newrow["XINYONGBAOGAOJIGOU"] = "0";
                newrow["XINYONGZHUANGKUANGLEIXING"] = 0;
                newrow["ERRORNO"] = 0;
                // Here the key pairs the unit name with the report number rather than the date,
                // for example "Unit1★R-001".
                newrow["ACTIVE"] = alIsChoose.Contains(newrow["V_DWNAME"]?.ToString() + "★" + newrow["BAOGAOYINHEBIEXINGSHI"]?.ToString());

                if (alIsChoose.Contains(newrow["V_DWNAME"]?.ToString() + "★" + newrow["BAOGAOYINHEBIEXINGSHI"]?.ToString()))
                {
                    // The old rows are matched on the report number column, the same value used in
                    // the key above.
                    GetDBValue(dvOld, "BAOGAOYINHEBIEXINGSHI", newrow);
                }


                dtM.Rows.Add(newrow);//第一级

                foreach (XmlNode xn1 in xn.ChildNodes)
                {
                    if (xn1.Name == "listChart")
                    {
                        DataRow newrow1 = dtM.NewRow();
                        newrow1["CHAIXIE_GUID"] = strCurrDWGuid;
                        newrow1["V_DWNAME"] = strCurrDWName;
                        // Chart and item rows copy the date already stored in the parent row, so
                        // they follow whichever source the branch above chose.
                        newrow1["BAOGAOYINHEBIERIQI"] = newrow["BAOGAOYINHEBIERIQI"];
                        newrow1["XINYONGJIBIE"] = xn1.Attributes["XINYONGJIBIE"].Value;
                        newrow1["XINYONGBAOGAOJIGOU"] = xn1.Attributes["XINYONGBAOGAOJIGOU"].Value;
                        newrow1["XINYONGZHUANGKUANGLEIXING"] = 0;
                        newrow1["ERRORNO"] = 1;
                        newrow1["ACTIVE"] = true;
                        dtM.Rows.Add(newrow1);//第二级
                        foreach (XmlNode xn2 in xn1.ChildNodes)
                        {
                            DataRow newrow2 = dtM.NewRow();
                            newrow2["CHAIXIE_GUID"] = strCurrDWGuid;
                            newrow2["V_DWNAME"] = strCurrDWName;
                            newrow2["BAOGAOYINHEBIERIQI"] = newrow["BAOGAOYINHEBIERIQI"];
                            newrow2["XINYONGBAOGAOJIGOU"] = xn1.Attributes["XINYONGBAOGAOJIGOU"].Value;
                            newrow2["XINYONGJIBIE"] = xn1.Attributes["XINYONGJIBIE"].Value;
                            // A missing nianfen or V_MON attribute throws here, before the delete,
                            // so the stored credit rows stay as they were.
                            newrow2["V_YEAR"] = xn2.Attributes["nianfen"].Value;
                            newrow2["V_MON"] = xn2.Attributes["V_MON"].Value;
                            newrow2["XINYONGZHUANGKUANGLEIXING"] = 0;
                            newrow2["ERRORNO"] = 2;
                            newrow2["ACTIVE"] = true;
                            dtM.Rows.Add(newrow2);//第三级
                        }
                    }
                }

            }
            // The old rows are deleted only here, so an error before this line leaves them in place.
            db.ExecuteNonQuery("DELETE from G_SYS_QY_YY_XYXXB_XYBB  where CHAIXIE_GUID = ?", new GuidPairFilter<string, string>(strCurrDWGuid, strCurrDWGuid.Split(new char[] { '★' })[0]));
            // Every level is inserted in one batch in the order the rows were added, so each
            // top-level row is followed by its charts and their items.
            db.InsertBatch("G_SYS_QY_YY_XYXXB_XYBB", dtM);
        }

        /// <summary>
        /// 企业诉讼
        /// </summary>
        /// <param name="strCurrDWGuid"></param>
        /// <param name="strCurrDWName"></param>
        protected virtual void QySuSongInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, Alvorio.Data.DB db)
        {

            XmlNode xnChuQuanRen = xdoc.SelectSingleNode("/info/dzzzinfo/susongXx");
            if (xnChuQuanRen == null)
                return;

            // This empty result gives the lawsuit table's schema. It is built before the chosen
            // keys are read, but nothing depends on that order.
            DataTable dtM = db.ExecuteDataView("SELECT * from G_SYS_QY_YY_SSXXB_SSXYBB where 1=0").Table;//子表数据集

            ArrayList alIsChoose = this.GetIsChooseGuidlst("G_SYS_QY_YY_SSXXB_SSXYBB", "SEARCHGUID", "V_DWNAME", new KeyHolder<string>(strCurrDWGuid), db);//当前页面 已选择的记录

            // The old lawsuit rows are read with no ACTIVE filter, so rows that were inactive are
            // also available to GetDBValue.
            DataView dvOld = db.ExecuteDataView("select HYDWXXB_GUID,HYDWXXB_NAME,ANJIANMINGCHEN,ANJIANBIANHAO,ANJIANBAOGAORIQI,ACTIVE,PINGGUYIJIA from G_SYS_QY_YY_SSXXB_SSXYBB where CHAIXIE_GUID = ?", new GuidPairFilter<string, string>(strCurrDWGuid, strCurrDWGuid.Split(new char[] { '★' })[0]));//查询库中的记录


            foreach (XmlNode xn in xnChuQuanRen.ChildNodes)
            {

                DataRow newrow = dtM.NewRow();
                newrow["CHAIXIE_GUID"] = strCurrDWGuid;
                newrow["V_DWNAME"] = strCurrDWName;
                // As in the finance import, both credit attributes come from the section node and
                // are the same on every top-level row.
                newrow["XINYONGJIBIE"] = xnChuQuanRen.Attributes["XINYONGJIBIE"].Value;
                newrow["XINYONGBAOGAOJIGOU"] = xnChuQuanRen.Attributes["XINYONGBAOGAOJIGOU"].Value;
                // The column that holds the date in the other tables holds the case name from
                // anjianmingchen here, and the chosen key is built from it.
                newrow["BAOGAOYINHEBIERIQI"] = GetNodeValue(xn, "anjianmingchen");
                newrow["XINYONGBAOGAORIQI"] = GetNodeValue(xn, "xinYongBaoGaoRiQi");
                newrow["HYDWXXB_GUID"] = GetNodeValue(xn, "HYDWXXB_GUID");
                newrow["HYDWXXB_NAME"] = GetNodeValue(xn, "HYDWXXB_NAME");
                newrow["ERRORNO"] = 0;
                // With unit name "Unit1" and case name "CaseA" the key is "Unit1★CaseA". Two cases
                // with the same name in one unit share one key.
                newrow["ACTIVE"] = alIsChoose.Contains(newrow["V_DWNAME"]?.ToString() + "★" + newrow["BAOGAOYINHEBIERIQI"]?.ToString());
                if (alIsChoose.Contains(newrow["V_DWNAME"]?.ToString() + "★" + newrow["BAOGAOYINHEBIERIQI"]?.ToString()))
                {
                    // Chosen rows are matched against the old rows on the column holding the case
                    // name.
                    GetDBValue(dvOld, "BAOGAOYINHEBIERIQI", newrow);
                }
                dtM.Rows.Add(newrow);

                foreach (XmlNode xn1 in xn.ChildNodes)
                {
                    if (xn1.Name == "listChart")
                    {
                        DataRow newrow1 = dtM.NewRow();
                        newrow1["CHAIXIE_GUID"] = strCurrDWGuid;
                        newrow1["V_DWNAME"] = strCurrDWName;
                        // Chart and item rows read the case name again from the parent node rather
                        // than copying it from the parent row; both give the same value.
                        newrow1["BAOGAOYINHEBIERIQI"] = GetNodeValue(xn, "anjianmingchen");
                        newrow1["XINYONGJIBIE"] = xn1.Attributes["XINYONGJIBIE"].Value;
                        newrow1["XINYONGBAOGAOJIGOU"] = xn1.Attributes["XINYONGBAOGAOJIGOU"].Value;
                        newrow1["ERRORNO"] =1;
                        newrow1["ACTIVE"] = true;
                        dtM.Rows.Add(newrow1);
                        foreach (XmlNode xn2 in xn1.ChildNodes)
                        {
                            DataRow newrow2 = dtM.NewRow();
                            newrow2["CHAIXIE_GUID"] = strCurrDWGuid;
                            newrow2["V_DWNAME"] = strCurrDWName;
                            newrow2["BAOGAOYINHEBIERIQI"] = GetNodeValue(xn, "anjianmingchen");
                            newrow2["XINYONGBAOGAOJIGOU"] = xn1.Attributes["XINYONGBAOGAOJIGOU"].Value;
                            newrow2["XINYONGJIBIE"] = xn1.Attributes["XINYONGJIBIE"].Value;
                            newrow2["V_YEAR"] = xn2.Attributes["nianfen"].Value;
                            newrow2["V_MON"] = xn2.Attributes["V_MON"].Value;
                            newrow2["ERRORNO"] =2;
                            newrow2["ACTIVE"] = true;
                            dtM.Rows.Add(newrow2);
                        }
                    }
                }

            }
            // The old rows are deleted, and one batch inserted, only after all three levels are built.
            db.ExecuteNonQuery("DELETE from G_SYS_QY_YY_SSXXB_SSXYBB  where CHAIXIE_GUID = ?", new GuidPairFilter<string, string>(strCurrDWGuid, strCurrDWGuid.Split(new char[] { '★' })[0]));
            // All rows for every case, at all three levels, are written in this single batch after
            // the delete above.
            db.InsertBatch("G_SYS_QY_YY_SSXXB_SSXYBB", dtM);//入库

        }
    }
}
