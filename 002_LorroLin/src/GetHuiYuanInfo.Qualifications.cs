/*
 * Rebuilds a company's stored qualification rows from an imported XML document, with one method
 * per XML section, each replacing every row tied to the current company key. Each section method
 * gets a table from the database that supplies the columns for new rows, collects the keys of rows
 * the user had chosen before, and loads the current rows so that chosen entries can keep their
 * stored values. It then walks the section's child nodes, adding a main row (IsBindZJ 0), a
 * bound-company row (1) and per-major rows (2). Finally it deletes the old rows and bulk inserts
 * the new table. GetDBValue is the shared helper that copies stored values into the empty columns
 * of a new row.
 */
using DSkin;
using AlvorioCtlDSkin;
using AlvorioTBTool.BizLogic;
using AlvorioWinLib.Common;
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using Alvorio.Data;

namespace LorroLin
{
    public partial class GetHuiYuanInfo : AlvorioTBTool.BaseForm
    {
        protected virtual void SaveQualificationInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db)
        {
            // If the document has no Qydt section, the method returns before any query runs, so
            // the company's stored rows stay as they are.
            XmlNode QydtTable = xdoc.SelectSingleNode("/ROOT_DATA/ROWS/Qydt");
            if (QydtTable == null) return;
            // The table returned by the insert query supplies the columns for every new row, and
            // rows added to it here are what InsertBatch writes at the end.
            DataTable newDatatable = db.ExecuteDataView(DBLib._Insert专家来自于(), null).Table;

            // The rows chosen before are looked up before the delete. Otherwise the
            // selection would be lost.
            ArrayList isChooseGuidlst = GetIsChooseGuidlst("T_JZW_ZJLZ", "ZJLZGUID", "BUILDENTGUID", new KeyHolder<string>(strCurrDWGuid), db);

            // Stored rows are read with both the full company key and the part before the first ★
            // ("A★B" gives "A"; with no ★ it is the whole key), the same pair later passed to the
            // delete. They are read here, before that delete, so GetDBValue can still find them.
            DataView zjlzdv = db.ExecuteDataView(DBLib._Update专家来自于(), new GuidPairFilter<string, string>(strCurrDWGuid, strCurrDWGuid.Split('★')[0]));
            foreach (XmlNode QydtNode in QydtTable.ChildNodes)
            {
                DataRow dr = newDatatable.NewRow();
                dr["BUILDENTGUID"] = strCurrDWGuid;
                dr["BUILDENTNAME"] = strCurrDWName;
                // Company name and code come from the Qydt section's own attributes, not from the
                // child node, so every main row carries the same company; a missing attribute
                // throws a NullReferenceException.
                dr["ENTNAME"] = QydtTable.Attributes["ENTNAME"].Value;
                dr["EntCode"] = QydtTable.Attributes["EntCode"].Value;
                dr["PERSONNAME"] = GetNodeValue(QydtNode, "ZGMC");
                dr["REGLEVEL"] = GetNodeValue(QydtNode, "REGLEVEL");
                dr["CARDCODE"] = GetNodeValue(QydtNode, "SFZHM");
                dr["PROFESSION"] = GetNodeValue(QydtNode, "ZGLXMC");
                dr["REGCODE"] = GetNodeValue(QydtNode, "ZJBH");
                dr["SOURCE"] = GetNodeValue(QydtNode, "SOURCE");
                dr["ZGBM"] = GetNodeValue(QydtNode, "ZGBM");
                dr["Organ"] = GetNodeValue(QydtNode, "Organ");
                dr["BEGINDATE"] = GetNodeValue(QydtNode, "BEGINDATE");
                dr["ENDDATE"] = GetNodeValue(QydtNode, "ENDDATE");
                dr["IsBindZJ"] = 0;
                // A row counts as chosen when "PERSONNAME★ZGBM" is in the earlier list; for name
                // P1 and code 07 the key is "P1★07".
                dr["IsChoose"] = isChooseGuidlst.Contains(dr["PERSONNAME"]?.ToString() + "★" + dr["ZGBM"]?.ToString());
                if (isChooseGuidlst.Contains(dr["PERSONNAME"]?.ToString() + "★" + dr["ZGBM"]?.ToString()))
                {
                    // Only chosen rows are filled from stored data, matched on PERSONNAME alone;
                    // columns already set from the XML keep their values.
                    GetDBValue(zjlzdv, "PERSONNAME", dr);
                }
                newDatatable.Rows.Add(dr);

                foreach (XmlNode JzfgzryNode in QydtNode.ChildNodes)
                {
                    // Only Jzfgzry children that carry an ENTNAME attribute produce bound rows;
                    // other child nodes are skipped.
                    if (JzfgzryNode.Name == "Jzfgzry" && JzfgzryNode.Attributes["ENTNAME"] != null)
                    {
                        DataRow dr2 = newDatatable.NewRow();
                        dr2["BUILDENTGUID"] = strCurrDWGuid;
                        dr2["BUILDENTNAME"] = strCurrDWName;
                        // Bound rows repeat the person's ZGMC as PERSONNAME, which ties them to
                        // their main row; IsBindZJ 1 marks them as bound-company rows, and they
                        // are always chosen.
                        dr2["PERSONNAME"] = GetNodeValue(QydtNode, "ZGMC");
                        dr2["ENTNAME"] = JzfgzryNode.Attributes["ENTNAME"].Value;
                        dr2["EntCode"] = JzfgzryNode.Attributes["EntCode"].Value;
                        dr2["IsBindZJ"] = 1;
                        dr2["IsChoose"] = true;
                        newDatatable.Rows.Add(dr2);

                        // Each child of a Jzfgzry node becomes one major row (IsBindZJ 2) carrying
                        // that company plus the Majorcode and DISCIPLINE attributes; a child
                        // lacking either attribute throws.
                        foreach (XmlNode ZyxxNode in JzfgzryNode.ChildNodes)
                        {
                            DataRow dr3 = newDatatable.NewRow();
                            dr3["BUILDENTGUID"] = strCurrDWGuid;
                            dr3["BUILDENTNAME"] = strCurrDWName;
                            dr3["PERSONNAME"] = GetNodeValue(QydtNode, "ZGMC");
                            dr3["EntCode"] = JzfgzryNode.Attributes["EntCode"].Value;
                            dr3["ENTNAME"] = JzfgzryNode.Attributes["ENTNAME"].Value;
                            dr3["DISCIPLINEBIG"] = ZyxxNode.Attributes["Majorcode"].Value;
                            dr3["DISCIPLINE"] = ZyxxNode.Attributes["DISCIPLINE"].Value;
                            dr3["IsBindZJ"] = 2;
                            dr3["IsChoose"] = true;
                            newDatatable.Rows.Add(dr3);
                        }
                    }
                }
            }
            // The old rows are deleted and all rows go in as one batch after the loop, so an
            // exception on any node leaves the company's old rows in place.
            db.ExecuteNonQuery(DBLib._Delete专家来自于(), new GuidPairFilter<string, string>(strCurrDWGuid, strCurrDWGuid.Split('★')[0]));
            db.InsertBatch("T_JZW_ZJLZ", newDatatable);
        }

        /// <summary>
        /// Follows the same steps as SaveQualificationInfo for the QTZM section, storing the
        /// certificate type name in ENTNAME, the certificate number in PERSONNAME and the level
        /// name in CARDCODE.
        /// </summary>
        protected virtual void QyQiTaZhengMingInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db)
        {
            XmlNode QtzmTable = xdoc.SelectSingleNode("/ROOT_DATA/ROWS/QTZM");
            if (QtzmTable == null) return;
            DataTable newDatatable = db.ExecuteDataView(DBLib._Insert企业持其他证明的家数(), null).Table;

            // Unlike the Qydt case, the earlier selection is gathered from the PERSONNAME column
            // rather than a key column.
            ArrayList isChooseGuidlst = GetIsChooseGuidlst("T_JZW_BUILDENTQTZM", "PERSONNAME", "BUILDENTGUID", new KeyHolder<string>(strCurrDWGuid), db);

            // Read before the delete at the end, so that chosen certificates can take over stored
            // values through GetDBValue.
            DataView BUILDENTQTZMdv = db.ExecuteDataView(DBLib._Update企业持其他证明的家数(), new GuidPairFilter<string, string>(strCurrDWGuid, strCurrDWGuid.Split('★')[0]));
            foreach (XmlNode QtzmNode in QtzmTable.ChildNodes)
            {
                DataRow dr = newDatatable.NewRow();
                dr["BUILDENTGUID"] = strCurrDWGuid;
                dr["BUILDENTNAME"] = strCurrDWName;
                dr["ENTNAME"] = GetNodeValue(QtzmNode, "CertificateTypeName");
                dr["EntCode"] = QtzmTable.Attributes["EntCode"].Value;
                dr["PERSONNAME"] = GetNodeValue(QtzmNode, "CertificateValidNumber");
                dr["CARDCODE"] = GetNodeValue(QtzmNode, "AptitudeLevelName");
                dr["BEGINDATE"] = GetNodeValue(QtzmNode, "BEGINDATE");
                dr["ENDDATE"] = GetNodeValue(QtzmNode, "ENDDATE");
                dr["IsBindZJ"] = 0;
                dr["IsChoose"] = isChooseGuidlst.Contains(dr["PERSONNAME"]?.ToString() + "★" + dr["ZGBM"]?.ToString());
                if (isChooseGuidlst.Contains(dr["PERSONNAME"]?.ToString() + "★" + dr["ZGBM"]?.ToString()))
                {
                    GetDBValue(BUILDENTQTZMdv, "PERSONNAME", dr);
                }
                newDatatable.Rows.Add(dr);

                foreach (XmlNode JzfgzryNode in QtzmNode.ChildNodes)
                {
                    // Every Jzfgzry child yields a bound row and one row per nested major node, as
                    // in the Qydt section; a missing ENTNAME or EntCode attribute throws a
                    // NullReferenceException.
                    if (JzfgzryNode.Name == "Jzfgzry")
                    {
                        DataRow dr2 = newDatatable.NewRow();
                        dr2["BUILDENTGUID"] = strCurrDWGuid;
                        dr2["BUILDENTNAME"] = strCurrDWName;
                        dr2["PERSONNAME"] = GetNodeValue(QtzmNode, "CertificateValidNumber");
                        dr2["ENTNAME"] = JzfgzryNode.Attributes["ENTNAME"].Value;
                        dr2["EntCode"] = JzfgzryNode.Attributes["EntCode"].Value;
                        dr2["IsBindZJ"] = 1;
                        dr2["IsChoose"] = true;
                        newDatatable.Rows.Add(dr2);

                        foreach (XmlNode ZyxxNode in JzfgzryNode.ChildNodes)
                        {
                            DataRow dr3 = newDatatable.NewRow();
                            dr3["BUILDENTGUID"] = strCurrDWGuid;
                            dr3["BUILDENTNAME"] = strCurrDWName;
                            dr3["PERSONNAME"] = GetNodeValue(QtzmNode, "CertificateValidNumber");
                            dr3["EntCode"] = JzfgzryNode.Attributes["EntCode"].Value;
                            dr3["ENTNAME"] = JzfgzryNode.Attributes["ENTNAME"].Value;
                            dr3["DISCIPLINEBIG"] = ZyxxNode.Attributes["Majorcode"].Value;
                            dr3["DISCIPLINE"] = ZyxxNode.Attributes["DISCIPLINE"].Value;
                            dr3["IsBindZJ"] = 2;
                            dr3["IsChoose"] = true;
                            newDatatable.Rows.Add(dr3);
                        }
                    }
                }
            }
            // As above, old rows are deleted only after every node has been read, and then the
            // whole table is inserted in one batch.
            db.ExecuteNonQuery(DBLib._Delete企业持其他证明的家数(), new GuidPairFilter<string, string>(strCurrDWGuid, strCurrDWGuid.Split('★')[0]));
            db.InsertBatch("T_JZW_BUILDENTQTZM", newDatatable);
        }

        protected virtual void QyOtherInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db)
        {

        }

        /// <summary>
        /// Fills the empty columns of oRow from stored rows whose ChooseColumns value equals
        /// oRow's; every column of the view's table must also exist in oRow, or the indexer throws.
        /// </summary>
        public void GetDBValue(DataView dv, string ChooseColumns, DataRow oRow)
        {
            // The value is placed into the filter expression as a quoted string literal. It leaves
            // RowFilter set on the view for the caller.
            dv.RowFilter = ChooseColumns + "='" + (oRow[ChooseColumns]?.ToString() ?? "").Replace("'", "''") + "'";
            // With several matching rows, the first fills each empty column and later rows can
            // only fill columns that are still empty: if row one has CARDCODE X and row two has Y,
            // oRow gets X. With no match, oRow is unchanged.
            foreach (DataRowView dvlist in dv)
            {
                for (var i = 0; i < dvlist.Row.ItemArray.Length; i++)
                {
                    string columnName = dvlist.Row.Table.Columns[i].ColumnName;
                    // ZGGUID is never copied, so the new row keeps its own value; a DBNull cell
                    // reads as an empty string and is therefore filled.
                    if (columnName != "ZGGUID" && string.IsNullOrEmpty(oRow[columnName].ToString()))
                    {
                        oRow[columnName] = dvlist[columnName];
                    }
                }
            }
        }
    }
}
