/*
 * Turns two XML sections into database rows and replaces the rows stored for the key
 * strCurrDWGuid. One section is /root/list, for projects under way; the other is /root/OtherList,
 * for other entries. Both methods first read the keys of earlier-chosen rows and the stored
 * values. Each child of the section then becomes a level-0 row, each of its Pros children a
 * level-1 row, and each child of a Pros element a level-2 row. Last, the old rows are deleted and
 * the new table is batch-inserted. Both methods use the caller's DB and the ZH database group.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Alvorio.Data;
using AlvorioCtlDSkin;
using AlvorioTBTool;
using AlvorioTBTool.Bizlogic;
using AlvorioWinLib.Common;

namespace LorroLin
{
    public partial class GetHuiYuanInfo : BaseForm
    {
        /// <summary>
        /// 经营主体在建项目信息(查询)
        /// </summary>
        /// <param name="xdoc"></param>
        /// <param name="strCurrDWGuid"></param>
        /// <param name="strCurrDWName"></param>
        protected virtual void QyZaiJianXMInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db)
        {
            // A document without this section leaves the stored rows untouched, because the method
            // returns before any delete.
            XmlNode xmlNode = xdoc.SelectSingleNode("/root/list");

            if (xmlNode==null)
            {
                return;
            }

            // The selections and stored values must be read before the delete; read
            // afterwards, they would be gone and every rebuilt row would come back unchosen.
            ArrayList arrayList =
                GetIsChooseGuidlst(DBGroupHelper.DatabaseGroup["ZH"], "Tel_Sel", "TelDef_Cols", new { qyGuid = strCurrDWGuid }, db);

            // shiguid is the text before the first ★ in the key, so "S1★Q7" gives "S1"; a key
            // without ★ is passed whole. This view holds the stored rows that refill chosen rows
            // below.
            DataView dataViewQyZaiJianXMInfo = db.ExecuteDataView("Tel_GetQyZaiJianXMInfo", new { qyGuid = strCurrDWGuid,shiguid = strCurrDWGuid.Split('★')[0]});
            // Rows built below are added to this table, so every column name assigned to must
            // exist in it; an unknown column name makes the row indexer throw.
            DataTable dtQyZaiJianXMInfo = db.ExecuteDataView("Tel_GetQyZaiJianXMInfoDef_List", null).Table;
            foreach (XmlNode node in xmlNode.ChildNodes)
            {
                 DataRow newRow = dtQyZaiJianXMInfo.NewRow();
                newRow["TelDef_QiYeGuid"] = strCurrDWGuid;
                newRow["TelDef_QyCode"] = strCurrDWName;
                // Attr and Value are read from the list element itself, not from the child, so
                // every level-0 row gets the same pair.
                newRow["Attr"] = xmlNode.Attributes["Attr"].Value;
                newRow["Value"] = xmlNode.Attributes["Value"].Value;
                newRow["ProId"] = GetNodeValue(node, "FeiShuiXMGuid");
                newRow["TelDef_ProName"] = GetNodeValue(node, "FeiShuiXMName"); 
                newRow["TelDef_ProJian"] = GetNodeValue(node, "ProJian");
                newRow["TelDef_ProJianGuid"] = GetNodeValue(node, "ProJianGuid");
                newRow["ProCustomName"] = GetNodeValue(node, "ProCustomName");
                newRow["ProCustomGuid"] = GetNodeValue(node, "ProCustomGuid");
                // Three cases set the amount. With a FeiShuiXMifHZZF value the two strings are
                // joined, so "50" and "A" give "50A". With no InvestmentMoney the empty value is
                // stored. Otherwise the amount is scaled by 10000, so "1.5" gives "15000".
                if (!string.IsNullOrEmpty(GetNodeValue(node, "FeiShuiXMifHZZF")))
                {
                    newRow["TelDef_CooperateMoney"] = GetNodeValue(node, "InvestmentMoney") + GetNodeValue(node, "FeiShuiXMifHZZF");
                }
                else if(string.IsNullOrEmpty(GetNodeValue(node, "InvestmentMoney")))
                {
                    newRow["TelDef_CooperateMoney"] = GetNodeValue(node, "InvestmentMoney"); 
                }
                else
                {
                    newRow["TelDef_CooperateMoney"] = Convert.ToString(Convert.ToDouble(GetNodeValue(node, "InvestmentMoney").ToString()) * 10000);
                }
                // TelDef_IfSave marks the level: 0 for a child of the section, 1 for a Pros
                // element, 2 for a child of a Pros element.
                newRow["TelDef_IfSave"] = 0;
                // The choice key is QyCode★ProId★ProJianGuid★Value, for example "A★P1★J1★V". It
                // must match an entry from GetIsChooseGuidlst exactly for the row to count as
                // chosen.
                newRow["TelDef_IsChoose"] = arrayList.Contains(newRow["TelDef_QyCode"]?.ToString() + "★" + newRow["ProId"]?.ToString() + "★" + newRow["TelDef_ProJianGuid"]?.ToString() + "★" + newRow["Value"]?.ToString());
                
                if (arrayList.Contains(newRow["TelDef_QyCode"]?.ToString() + "★" + newRow["ProId"]?.ToString() + "★" + newRow["TelDef_ProJianGuid"]?.ToString() + "★" + newRow["Value"]?.ToString()))
                {
                    // Only chosen rows go to GetDBValue, with the stored view and the key column
                    // ProId, so unchosen rows keep only the XML values.
                    GetDBValue(dataViewQyZaiJianXMInfo, "ProId", newRow);
                }

                dtQyZaiJianXMInfo.Rows.Add(newRow);

                // Only children named Pros add rows; other children add none.
                foreach (XmlNode node1 in node.ChildNodes)
                {
                    if (node1.Name == "Pros")
                    {
                        DataRow newRow_Pro = dtQyZaiJianXMInfo.NewRow();
                        newRow_Pro["TelDef_QiYeGuid"] = strCurrDWGuid;
                        newRow_Pro["TelDef_QyCode"] = strCurrDWName;
                        // Level-1 and level-2 rows carry the parent's FeiShuiXMGuid as ProId,
                        // which ties them to the level-0 row, and they are always stored as
                        // chosen.
                        newRow_Pro["ProId"] = GetNodeValue(node, "FeiShuiXMGuid");
                        newRow_Pro["Value"] = node1.Attributes["Value"].Value;
                        newRow_Pro["Attr"] = node1.Attributes["Attr"].Value;
                        newRow_Pro["TelDef_IfSave"] = 1;
                        newRow_Pro["TelDef_IsChoose"] = true;
                        dtQyZaiJianXMInfo.Rows.Add(newRow_Pro);

                        // Every child of a Pros element adds a row, whatever its name. A child
                        // without ProJianGuid or QTAttr makes the attribute lookup return null,
                        // and reading .Value then throws.
                        foreach (XmlNode node2 in node1.ChildNodes)
                        {
                            DataRow newRow_Pros = dtQyZaiJianXMInfo.NewRow();
                            newRow_Pros["TelDef_QiYeGuid"] = strCurrDWGuid;
                            newRow_Pros["TelDef_QyCode"] = strCurrDWName;
                            newRow_Pros["ProId"] = GetNodeValue(node, "FeiShuiXMGuid");
                            newRow_Pros["Attr"] = node1.Attributes["Attr"].Value;
                            newRow_Pros["Value"] = node1.Attributes["Value"].Value;
                            newRow_Pros["TelDef_ProJianGuid"] = node2.Attributes["ProJianGuid"].Value;
                            newRow_Pros["QTAttr"] = node2.Attributes["QTAttr"].Value;
                            newRow_Pros["TelDef_IfSave"] = 2;
                            newRow_Pros["TelDef_IsChoose"] = true;
                            dtQyZaiJianXMInfo.Rows.Add(newRow_Pros);
                        }
                    }
                }
            }
            // The old records go only once every row is built, so an exception while building rows,
            // such as a missing attribute, leaves them in place. All rows built from the XML are
            // then written in this single call.
            db.ExecuteNonQuery("Tel_Del_QyZaiJianXMInfo", new { qyGuid =strCurrDWGuid,shiguid = strCurrDWGuid.Split('★')[0] });
            // The insert runs against the ZH group, the same group the choices were read from.
            db.InsertBatch(DBGroupHelper.DatabaseGroup["ZH"], dtQyZaiJianXMInfo);
        }

        /// <summary>
        /// 经营主体曾用名、股东、出资人
        /// </summary>
        /// <param name="xdoc"></param>
        /// <param name="strCurrDWGuid"></param>
        /// <param name="strCurrDWName"></param>
        protected virtual void QyQiTaInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db)
        {
            // Returns before any delete when the OtherList section is absent.
            XmlNode xmlNode = xdoc.SelectSingleNode("/root/OtherList");

            if (xmlNode == null)
            {
                return;
            }

            // This method reads the table shape before the choices, the reverse of the method
            // above; the order does not matter, since nothing is deleted until the end.
            DataTable dtQyQiTaInfo = db.ExecuteDataView("Tel_GetQyQiTaInfo", null).Table;
            // The selections and stored values are read before the delete for the same reason as
            // in the method above.
            ArrayList arrayList =
                GetIsChooseGuidlst(DBGroupHelper.DatabaseGroup["ZH"], "Tel_SelQyQiTaInfo", "Tel_GetQyQiTaInfoDef_Cols",
                    new { qyGuid = strCurrDWGuid }, db);
            DataView dataViewQyQiTaInfo = db.ExecuteDataView("Tel_GetQyQiQiTaInfoDef", new { qyGuid = strCurrDWGuid,shiguid = strCurrDWGuid.Split('★')[0] });
            foreach (XmlNode node in xmlNode.ChildNodes)
            {
                DataRow newRow = dtQyQiTaInfo.NewRow();
                newRow["TelDef_QiYeGuid"] = strCurrDWGuid;
                newRow["TelDef_QyCode"] = strCurrDWName;
                newRow["Attr"] = xmlNode.Attributes["Attr"].Value;
                newRow["Value"] = xmlNode.Attributes["Value"].Value;
                // ProId takes OtherName and TelDef_ProJianGuid takes OtherGuid, so these entries
                // reuse the project columns.
                newRow["ProId"] = GetNodeValue(node, "OtherName");
                newRow["TelDef_ProJianGuid"] = GetNodeValue(node, "OtherGuid");
                newRow["ProCustomName"] = GetNodeValue(node, "ProCustomName");
                newRow["ProCustomGuid"] = GetNodeValue(node, "ProCustomGuid");
                newRow["TelDef_IfSave"] = 0;
                // The choice key here has only two parts, QyCode★ProId, for example "A★N1";
                // ProJianGuid and Value play no part in matching.
                newRow["TelDef_IsChoose"] = arrayList.Contains(newRow["TelDef_QyCode"]?.ToString() + "★" + newRow["ProId"]?.ToString());
                if (arrayList.Contains(newRow["TelDef_QyCode"]?.ToString() + "★" + newRow["ProId"]?.ToString()))
                {
                    // As above, only chosen rows are refilled from the stored view, keyed on
                    // ProId.
                    GetDBValue(dataViewQyQiTaInfo, "ProId", newRow);
                }

                dtQyQiTaInfo.Rows.Add(newRow);

                foreach (XmlNode node1 in node.ChildNodes)
                {
                    if (node1.Name == "Pros")
                    {
                        DataRow newRow_Pro = dtQyQiTaInfo.NewRow();
                        newRow_Pro["TelDef_QiYeGuid"] = strCurrDWGuid;
                        newRow_Pro["TelDef_QyCode"] = strCurrDWName;
                        // Child rows carry the parent's OtherName as ProId, which keeps them
                        // grouped with their level-0 row.
                        newRow_Pro["ProId"] = GetNodeValue(node, "OtherName");
                        newRow_Pro["Value"] = node1.Attributes["Value"].Value;
                        newRow_Pro["Attr"] = node1.Attributes["Attr"].Value;
                        newRow_Pro["TelDef_IfSave"] = 1;
                        newRow_Pro["TelDef_IsChoose"] = true;
                        dtQyQiTaInfo.Rows.Add(newRow_Pro);

                        // Each child needs both ProJianGuid and QTAttr attributes; a missing one
                        // throws, and that stops the method before the delete.
                        foreach (XmlNode node2 in node1.ChildNodes)
                        {
                            DataRow newRow_Pros = dtQyQiTaInfo.NewRow();
                            newRow_Pros["TelDef_QiYeGuid"] = strCurrDWGuid;
                            newRow_Pros["TelDef_QyCode"] = strCurrDWName;
                            newRow_Pros["ProId"] = GetNodeValue(node, "OtherName");
                            newRow_Pros["Attr"] = node1.Attributes["Attr"].Value;
                            newRow_Pros["Value"] = node1.Attributes["Value"].Value;
                            newRow_Pros["TelDef_ProJianGuid"] = node2.Attributes["ProJianGuid"].Value;
                            newRow_Pros["QTAttr"] = node2.Attributes["QTAttr"].Value;
                            newRow_Pros["TelDef_IfSave"] = 2;
                            newRow_Pros["TelDef_IsChoose"] = true;
                            dtQyQiTaInfo.Rows.Add(newRow_Pros);
                        }
                    }
                }
            }
            // The records are deleted only here, so an exception before this point leaves them in place.
            db.ExecuteNonQuery("Tel_DelQyQiQiTaInfo", new
            {
                qyGuid = strCurrDWGuid,
                shiguid = strCurrDWGuid.Split('★')[0]
            });
            // The whole rebuilt table is written in one call, so the stored set is replaced by
            // exactly what the XML held.
            db.InsertBatch(DBGroupHelper.DatabaseGroup["ZH"], dtQyQiTaInfo);
        }
    }
}
