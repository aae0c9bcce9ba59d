/*
 * Imports two kinds of XML reply into database tables for one unit, keyed by strCurrDWGuid and
 * strCurrDWName. Both methods take the same path. Each finds its list node or returns, loads the
 * earlier selection keys and the stored rows, and builds an empty table with the target schema. It
 * then turns each child node and its LIST children into rows marked with depth 0, 1 or 2, deletes
 * the unit's old rows and batch inserts the new ones. QyRyListInfo can also tag the rows with a
 * type and limit the delete to that type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Xml;

namespace LorroLin
{
    public partial class GetHuiYuanInfo : AlvorioTBTool.BaseForm
    {
        /// <summary>
        /// 安全生产
        /// </summary>
        protected virtual void SaveXmlNodeRecords(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, Alvorio.Data.DB db)
        {
            // A reply without a Result/Object node leaves the table untouched, because the method
            // returns before any lookup, delete or insert runs.
            XmlNode xNode = xdoc.SelectSingleNode("Result/Object");
            if (xNode == null)
            {
                return;
            }
            //投标函建设单位人员信息
            ArrayList arryGUID = GetIsChooseGuidlst("B_TBHJSDWRY", LookupStrings.StringResources.qZdWvqGMnV(36354), LookupStrings.StringResources.qZdWvqGMnV(35204),
                new KeyHolder<string>(strCurrDWGuid), db);
            // This lookup and the selection list above are both read before the delete at the end,
            // so they hold the rows as stored before this import. They feed ISCHECK and the
            // GetDBValue call below.
            DataView dataViewTemp = db.ExecuteDataView(LookupStrings.StringResources.qZdWvqGMnV(36400)
                , new GuidPairFilter<string, string>(strCurrDWGuid, strCurrDWGuid.Split('★')[0]));

            // The always-false condition returns no rows but gives an empty table with every
            // column of B_TBHJSDWRY. The rows built below therefore match the schema that
            // InsertBatch writes.
            DataTable dtTemp = db.ExecuteDataView("SELECT * FROM B_TBHJSDWRY where 1=0", null).Table;

            // Each child of the Object node becomes one depth-0 row, followed at once by the rows
            // of its LIST children, so one person's rows stay together in table order.
            foreach (XmlNode item in xNode.ChildNodes)
            {
                DataRow drTemp = dtTemp.NewRow();
                drTemp["AREACODE"] = strCurrDWGuid;
                drTemp["AREANAME"] = strCurrDWName;
                // The top row's two attribute values come from the Object node itself, not from
                // the child, so every depth-0 row of one reply carries the same pair. A missing
                // attribute throws here.
                drTemp[LookupStrings.StringResources.qZdWvqGMnV(33710)] = xNode.Attributes[LookupStrings.StringResources.qZdWvqGMnV(33710)].Value;
                drTemp[LookupStrings.StringResources.qZdWvqGMnV(33718)] = xNode.Attributes[LookupStrings.StringResources.qZdWvqGMnV(33718)].Value;
                // PERSONNAME comes from the child's ZYJGXM element and is repeated on the depth 1
                // and 2 rows below, which ties them to this person.
                drTemp["PERSONNAME"] = GetNodeValue(item, "ZYJGXM");
                drTemp[LookupStrings.StringResources.qZdWvqGMnV(36882)] = GetNodeValue(item, LookupStrings.StringResources.qZdWvqGMnV(36882));
                drTemp[LookupStrings.StringResources.qZdWvqGMnV(36898)] = GetNodeValue(item, LookupStrings.StringResources.qZdWvqGMnV(36898));
                drTemp[LookupStrings.StringResources.qZdWvqGMnV(36912)] = GetNodeValue(item, LookupStrings.StringResources.qZdWvqGMnV(36928));
                drTemp[LookupStrings.StringResources.qZdWvqGMnV(36952)] = GetNodeValue(item, LookupStrings.StringResources.qZdWvqGMnV(36090));
                drTemp[LookupStrings.StringResources.qZdWvqGMnV(36974)] = GetNodeValue(item, LookupStrings.StringResources.qZdWvqGMnV(36128));
                drTemp[LookupStrings.StringResources.qZdWvqGMnV(36992)] = GetNodeValue(item, LookupStrings.StringResources.qZdWvqGMnV(37022));
                drTemp[LookupStrings.StringResources.qZdWvqGMnV(37042)] = GetNodeValue(item, LookupStrings.StringResources.qZdWvqGMnV(37066));
                drTemp[LookupStrings.StringResources.qZdWvqGMnV(37100)] = GetNodeValue(item, LookupStrings.StringResources.qZdWvqGMnV(37100));
                drTemp[LookupStrings.StringResources.qZdWvqGMnV(37130)] = GetNodeValue(item, LookupStrings.StringResources.qZdWvqGMnV(37130));
                drTemp[LookupStrings.StringResources.qZdWvqGMnV(37156)] = GetNodeValue(item, LookupStrings.StringResources.qZdWvqGMnV(37182));
                drTemp[LookupStrings.StringResources.qZdWvqGMnV(34746)] = GetNodeValue(item, LookupStrings.StringResources.qZdWvqGMnV(34746));
                drTemp[LookupStrings.StringResources.qZdWvqGMnV(34762)] = GetNodeValue(item, LookupStrings.StringResources.qZdWvqGMnV(34762));
                // The value 0 marks a top-level row; LIST rows get 1 and their children get 2.
                drTemp[LookupStrings.StringResources.qZdWvqGMnV(34794)] = 0;
                // ISCHECK is true only if the saved list holds the exact three-part key: name A,
                // second value B and third value C give "A★B★C". Contains uses Equals, so a string
                // entry must match exactly, including case.
                drTemp["ISCHECK"] = arryGUID.
                    Contains(drTemp["PERSONNAME"]?.ToString() + "★" + drTemp[LookupStrings.StringResources.qZdWvqGMnV(34830)]?.ToString() + "★" + drTemp[LookupStrings.StringResources.qZdWvqGMnV(36992)]?.ToString()) ? true : false;

                // GetDBValue is called on the looser two-part key "A★B", so it can run for a row
                // whose ISCHECK is false.
                if (arryGUID.Contains(drTemp["PERSONNAME"]?.ToString() + "★" + drTemp[LookupStrings.StringResources.qZdWvqGMnV(34830)]?.ToString()))
                {
                    GetDBValue(dataViewTemp, "PERSONNAME", drTemp);
                }
                // The row is added before its LIST rows, so it comes first in the table.
                dtTemp.Rows.Add(drTemp);

                foreach (XmlNode node in item.ChildNodes)
                {
                    // Child elements with any other name add no rows here.
                    if (node.Name == "LIST")
                    {
                        DataRow drChildTemp = dtTemp.NewRow();
                        drChildTemp["AREACODE"] = strCurrDWGuid;
                        drChildTemp["AREANAME"] = strCurrDWName;
                        drChildTemp["PERSONNAME"] = GetNodeValue(item, "ZYJGXM");
                        // Child rows take the two attribute values from the LIST node, not from
                        // the Object node.
                        drChildTemp[LookupStrings.StringResources.qZdWvqGMnV(33710)] = node.Attributes[LookupStrings.StringResources.qZdWvqGMnV(33710)].Value;
                        drChildTemp[LookupStrings.StringResources.qZdWvqGMnV(33718)] = node.Attributes[LookupStrings.StringResources.qZdWvqGMnV(33718)].Value;

                        drChildTemp[LookupStrings.StringResources.qZdWvqGMnV(34794)] = 1;
                        // Depth 1 and 2 rows are always marked checked, whatever the saved
                        // selection holds.
                        drChildTemp["ISCHECK"] = true;
                        dtTemp.Rows.Add(drChildTemp);

                        foreach (XmlNode itemNode in node.ChildNodes)
                        {
                            DataRow drGrandTemp = dtTemp.NewRow();
                            drGrandTemp["AREACODE"] = strCurrDWGuid;
                            drGrandTemp["AREANAME"] = strCurrDWName;
                            drGrandTemp["PERSONNAME"] = GetNodeValue(item, "ZYJGXM");
                            drGrandTemp[LookupStrings.StringResources.qZdWvqGMnV(33710)] = node.Attributes[LookupStrings.StringResources.qZdWvqGMnV(33710)].Value;
                            drGrandTemp[LookupStrings.StringResources.qZdWvqGMnV(33718)] = node.Attributes[LookupStrings.StringResources.qZdWvqGMnV(33718)].Value;

                            // The grandchild's attribute is read under one name and stored under a
                            // different column, while the next line uses the same name for both. A
                            // missing attribute on either line throws.
                            drGrandTemp[LookupStrings.StringResources.qZdWvqGMnV(34864)] = itemNode.Attributes[LookupStrings.StringResources.qZdWvqGMnV(34880)].Value;
                            drGrandTemp[LookupStrings.StringResources.qZdWvqGMnV(34896)] = itemNode.Attributes[LookupStrings.StringResources.qZdWvqGMnV(34896)].Value;

                            drGrandTemp[LookupStrings.StringResources.qZdWvqGMnV(34794)] = 2;
                            drGrandTemp["ISCHECK"] = true;
                            dtTemp.Rows.Add(drGrandTemp);
                        }
                    }
                }
            }

            // Old rows are removed once the new ones are built, so a repeated import replaces
            // the unit's rows instead of adding to them, and a node that cannot be read leaves them
            // in place. The second key is the text before the first ★; for a key with no ★ it is
            // the whole key. All rows then go in with one batch insert. If the reply has no
            // children, the delete still runs and nothing is inserted.
            db.ExecuteNonQuery(LookupStrings.StringResources.qZdWvqGMnV(36706)
                , new GuidPairFilter<string, string>(strCurrDWGuid, strCurrDWGuid.Split('★')[0]));
            db.InsertBatch("B_TBHJSDWRY", dtTemp);
        }

        /// <summary>
        /// 单位及项目负责人
        /// </summary>
        protected virtual void QyRyListInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, Alvorio.Data.DB db, string myType = "")
        {
            // Here the list sits under Result/List. Without it, the method returns before any
            // lookup or delete.
            XmlNode xNode = xdoc.SelectSingleNode("Result/List");
            if (xNode == null)
            {
                return;
            }
            // tableName is used for the selection lookup, the empty-schema query and the final
            // insert, so all three refer to one table.
            var tableName = LookupStrings.StringResources.qZdWvqGMnV(37262);
            var fldZwm = LookupStrings.StringResources.qZdWvqGMnV(37294);
            ArrayList arryGUID = GetIsChooseGuidlst(tableName, fldZwm, LookupStrings.StringResources.qZdWvqGMnV(35204),
                new KeyHolder<string>(strCurrDWGuid), db);

            // This is the same empty-schema pattern as in SaveXmlNodeRecords, so the built rows
            // match the insert target.
            DataTable dtTemp = db.ExecuteDataView("SELECT * FROM " + tableName + " where 1=0", null).Table;
            DataView dataViewTemp = db.ExecuteDataView(LookupStrings.StringResources.qZdWvqGMnV(37396)
                , new GuidPairFilter<string, string>(strCurrDWGuid, strCurrDWGuid.Split('★')[0]));

            foreach (XmlNode item in xNode.ChildNodes)
            {
                DataRow drTemp = dtTemp.NewRow();
                drTemp["AREACODE"] = strCurrDWGuid;
                drTemp["AREANAME"] = strCurrDWName;
                // As in SaveXmlNodeRecords, the top row's two attribute values come from the List
                // node, so every child's row carries the same pair.
                drTemp[LookupStrings.StringResources.qZdWvqGMnV(33710)] = xNode.Attributes[LookupStrings.StringResources.qZdWvqGMnV(33710)].Value;
                drTemp[LookupStrings.StringResources.qZdWvqGMnV(33718)] = xNode.Attributes[LookupStrings.StringResources.qZdWvqGMnV(33718)].Value;
                drTemp["PERSONNAME"] = GetNodeValue(item, "XM");
                drTemp[LookupStrings.StringResources.qZdWvqGMnV(38036)] = GetNodeValue(item, "ZJZW");
                drTemp[LookupStrings.StringResources.qZdWvqGMnV(38072)] = GetNodeValue(item, LookupStrings.StringResources.qZdWvqGMnV(36090));
                drTemp[LookupStrings.StringResources.qZdWvqGMnV(36128)] = GetNodeValue(item, LookupStrings.StringResources.qZdWvqGMnV(36128));
                drTemp[LookupStrings.StringResources.qZdWvqGMnV(34746)] = GetNodeValue(item, LookupStrings.StringResources.qZdWvqGMnV(34746));
                drTemp[LookupStrings.StringResources.qZdWvqGMnV(34762)] = GetNodeValue(item, LookupStrings.StringResources.qZdWvqGMnV(34762));
                // Depth-0 row; the LIST rows below get 1 and their children get 2.
                drTemp[LookupStrings.StringResources.qZdWvqGMnV(34794)] = 0;
                // Unlike SaveXmlNodeRecords, ISCHECK and the GetDBValue call test the same
                // two-part key. Name A and value B give "A★B", so a match both checks the row and
                // triggers GetDBValue.
                drTemp["ISCHECK"] = arryGUID.Contains(drTemp["PERSONNAME"]?.ToString() + "★" + drTemp[LookupStrings.StringResources.qZdWvqGMnV(34830)]?.ToString()) ? true : false;
                // The type goes on rows of all three depths only when it is given. With a null or
                // empty myType, ZWMYTPE is left unset and the delete at the end covers the whole
                // unit.
                if (!string.IsNullOrEmpty(myType))
                {
                    drTemp["ZWMYTPE"] = myType;
                }

                if (arryGUID.Contains(drTemp["PERSONNAME"]?.ToString() + "★" + drTemp[LookupStrings.StringResources.qZdWvqGMnV(34830)]?.ToString()))
                {
                    GetDBValue(dataViewTemp, "PERSONNAME", drTemp);
                }
                dtTemp.Rows.Add(drTemp);

                foreach (XmlNode node in item.ChildNodes)
                {
                    if (node.Name == "LIST")
                    {
                        DataRow drChildTemp = dtTemp.NewRow();
                        drChildTemp["AREACODE"] = strCurrDWGuid;
                        drChildTemp["AREANAME"] = strCurrDWName;
                        // Child and grandchild rows take both attribute values from the LIST node.
                        drChildTemp[LookupStrings.StringResources.qZdWvqGMnV(33710)] = node.Attributes[LookupStrings.StringResources.qZdWvqGMnV(33710)].Value;
                        drChildTemp[LookupStrings.StringResources.qZdWvqGMnV(33718)] = node.Attributes[LookupStrings.StringResources.qZdWvqGMnV(33718)].Value;
                        drChildTemp["PERSONNAME"] = GetNodeValue(item, "XM");
                        drChildTemp[LookupStrings.StringResources.qZdWvqGMnV(34794)] = 1;
                        drChildTemp["ISCHECK"] = true;
                        if (!string.IsNullOrEmpty(myType))
                        {
                            drChildTemp["ZWMYTPE"] = myType;
                        }
                        dtTemp.Rows.Add(drChildTemp);

                        foreach (XmlNode itemNode in node.ChildNodes)
                        {
                            DataRow drGrandTemp = dtTemp.NewRow();
                            drGrandTemp["AREACODE"] = strCurrDWGuid;
                            drGrandTemp["AREANAME"] = strCurrDWName;
                            drGrandTemp[LookupStrings.StringResources.qZdWvqGMnV(33710)] = node.Attributes[LookupStrings.StringResources.qZdWvqGMnV(33710)].Value;
                            drGrandTemp[LookupStrings.StringResources.qZdWvqGMnV(33718)] = node.Attributes[LookupStrings.StringResources.qZdWvqGMnV(33718)].Value;
                            drGrandTemp["PERSONNAME"] = GetNodeValue(item, "XM");
                            // As in SaveXmlNodeRecords, the grandchild's attribute is read under
                            // one name and written to a column under another.
                            drGrandTemp[LookupStrings.StringResources.qZdWvqGMnV(34864)] = itemNode.Attributes[LookupStrings.StringResources.qZdWvqGMnV(34880)].Value;
                            drGrandTemp[LookupStrings.StringResources.qZdWvqGMnV(34896)] = itemNode.Attributes[LookupStrings.StringResources.qZdWvqGMnV(34896)].Value;
                            drGrandTemp[LookupStrings.StringResources.qZdWvqGMnV(34794)] = 2;
                            drGrandTemp["ISCHECK"] = true;
                            if (!string.IsNullOrEmpty(myType))
                            {
                                drGrandTemp["ZWMYTPE"] = myType;
                            }
                            dtTemp.Rows.Add(drGrandTemp);
                        }
                    }
                }
            }

            // The old rows are deleted only now that every row is built, so a node that cannot be
            // read leaves them in place.
            // With no type given, every row of the unit is deleted. With a type, only the rows of
            // that type are deleted, so other types stay.
            if (string.IsNullOrEmpty(myType))
            {
                // The untyped delete uses the same filter pair as the lookup above.
                db.ExecuteNonQuery(LookupStrings.StringResources.qZdWvqGMnV(37634)
               , new GuidPairFilter<string, string>(strCurrDWGuid, strCurrDWGuid.Split('★')[0]));
            }
            else
            {
                // The typed delete adds myType as a third value to the same pair.
                db.ExecuteNonQuery(LookupStrings.StringResources.qZdWvqGMnV(37802)
             , new GuidTypeKey<string, string, string>(strCurrDWGuid, strCurrDWGuid.Split('★')[0], myType));
            }
            // One batch insert writes every row of this import to the same table that was just
            // cleared.
            db.InsertBatch(tableName, dtTemp);
        }
    }
}
