/*
 * Imports member-category data for the current unit from an XML document into local database
 * tables, and backs up, starts and displays that import on the form. ImportHuiYuanDataEx walks the
 * configured categories. For each one it finds the unit's element, reads the rows it must later
 * restore, deletes the old rows, and builds new rows on three levels marked by isClose 0, 1 and 2.
 * It then inserts them in one batch. GetNodeValue supplies child-element text throughout,
 * BackUpHuiYuanInfo saves the XML under a date-named file, and btnOk_Click runs RefreshHyInfo on a
 * worker thread while SetViewStatus keeps control changes on the UI thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Xml;
using Alvorio.Data;
using AlvorioTBTool;
using AlvorioTBTool.Bizlogic;
using RenmeTra.Bizlogic;

namespace LorroLin
{
    public partial class GetHuiYuanInfo : BaseForm
    {
        #region 抓取新的会员DB数据库中的相关信息到保存到本地
        /// <summary>
        /// 企业会员资料
        /// </summary>
        protected virtual void ImportHuiYuanDataEx(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, DB db)
        {
            // Each config entry is a string dictionary for one category. HYName and DBName are
            // required (a missing key throws KeyNotFoundException); DBName builds the statement
            // names Get{DBName}Info and Del{DBName}Info and names the target table for
            // InsertBatch.
            foreach (Dictionary<string, string> list in TBContext.ProjectFileInfo.HyInfoConfig)
            {
                string HYName = list["HYName"];
                string DBName = list["DBName"];
                //动态生成的插入的字段数据
                string OtherField = "";
                if (list.ContainsKey("OtherField"))
                {
                    OtherField = list["OtherField"];
                }
                //动态生成的字段名
                string OtherFieldByName = "";
                //动态生成的字段值
                string OtherFieldByValue = "";
                string PlatformField = "";
                if (list.ContainsKey("PlatformField"))
                {
                    // PlatformField has the form name:value or name:value:mode and must contain at
                    // least one colon, or strOher[1] throws IndexOutOfRangeException.
                    string[] strOher = list["PlatformField"].Split(':');
                    OtherFieldByName = strOher[0];
                    OtherFieldByValue = strOher[1];
                    // Mode auto builds an OtherField filter from both parts around fixed text; any
                    // other three-part mode falls through to the plain branch.
                    if (strOher.Length == 3 && strOher[2] == "auto")
                    {
                        OtherField = "OtherField=\"" + strOher[0] + "＝一曾出生时随父第一年,\"" + strOher[1] + "＝1.虚拟业绩入库1,\"";
                    }
                    else if (strOher.Length == 3 && strOher[2] == "SFQby")
                    {
                        // Only mode SFQby sets PlatformField, and that value later stops the
                        // name/value pair from being written as a fixed column on every row level.
                        PlatformField = strOher[2];
                        OtherField = "OtherField=\"" + strOher[1];
                    }
                    else
                    {
                        // Default filter text is name and value joined by the full-width equals
                        // sign.
                        OtherField = "OtherField=\"" + strOher[0] + "＝" + strOher[1];
                    }
                }
                Dictionary<string, string> diclst = new Dictionary<string, string>();
                if (list.ContainsKey("PlatformField2"))
                {
                    // PlatformField2 lists column:childElement pairs separated by semicolons, e.g.
                    // "A:x;B:y" gives A→x and B→y. Parts without a colon are skipped, and a
                    // repeated column name makes Dictionary.Add throw ArgumentException.
                    foreach (string itemField in list["PlatformField2"].Split(';'))
                    {
                        if (itemField.Split(':').Length > 1)
                        {
                            diclst.Add(itemField.Split(':')[0], itemField.Split(':')[1]);
                        }
                    }
                }
                // Only the first element named HYName whose dwname equals the current unit is
                // used; if none exists the whole entry is skipped, so nothing is deleted or
                // inserted for it.
                XmlNode xmnd = xdoc.SelectSingleNode("/data/" + HYName + "[@dwname='" + strCurrDWName + "']");
                if (xmnd != null)
                {
                    ArrayList removelst = new ArrayList();
                    DataView dv1 = new DataView();
                    // The unfiltered query's table supplies the columns for NewRow, and it is the
                    // table handed to InsertBatch at the end.
                    DataTable dt = db.ExecuteDataView($"Get{DBName}Info", null).Table;
                    //分别对个人客户、职工、企事业单位做了分别处理
                    if (string.IsNullOrEmpty(OtherField))
                    {
                        if (HYName == "GeTiZiLiao")
                        {
                            removelst = GetIsChooseGuidlst(DBName, "USERID", "subdwname+\x2605+xingming+\x2605+zjhm", new KeyHolder<string>(strCurrDWGuid), db);
                            dv1 = db.ExecuteDataView($"Get{DBName}Info", new GuidPairFilter<string, string>(strCurrDWGuid, strCurrDWGuid.Split('★')[0]));
                            db.ExecuteNonQuery($"Del{DBName}Info", new GuidPairFilter<string, string>(strCurrDWGuid, strCurrDWGuid.Split('★')[0]));
                        }
                        else if (HYName == "ZgHunYinZhuangKuang")
                        {
                            removelst = GetIsChooseGuidlst(DBName, "USERID", "subdwname+\x2605+xingming+\x2605+zjhm", new SingleKey<string>(strCurrDWGuid), db);
                            dv1 = db.ExecuteDataView($"Get{DBName}Info", new GuidPairKey<string, string>(strCurrDWGuid, strCurrDWGuid.Split('★')[0]));
                            db.ExecuteNonQuery($"Del{DBName}Info", new GuidPairKey<string, string>(strCurrDWGuid, strCurrDWGuid.Split('★')[0]));
                        }
                        else
                        {
                            removelst = GetIsChooseGuidlst(DBName, "USERID", "subdwname+\x2605+xingming+\x2605+zjhm", new KeyHolder<string>(strCurrDWGuid), db);
                            dv1 = db.ExecuteDataView($"Get{DBName}Info", new GuidPairFilter<string, string>(strCurrDWGuid, strCurrDWGuid.Split('★')[0]));
                            db.ExecuteNonQuery($"Del{DBName}Info", new GuidPairFilter<string, string>(strCurrDWGuid, strCurrDWGuid.Split('★')[0]));
                        }
                    }
                    else
                    {
                        // With a filter present, the OtherField text is appended to the read and
                        // delete statement names, so only rows of that OtherField are replaced for
                        // this entry.
                        removelst = GetIsChooseGuidlst(DBName, "USERID", "OtherField=\"" + OtherField, new KeyHolder<string>(strCurrDWGuid), db);
                        dv1 = db.ExecuteDataView($"Get{DBName}Info" + " and  OtherField=\"" + OtherField, new GuidPairFilter<string, string>(strCurrDWGuid, strCurrDWGuid.Split('★')[0]));
                        db.ExecuteNonQuery($"Del{DBName}Info" + " and  OtherField=\"" + OtherField, new GuidPairFilter<string, string>(strCurrDWGuid, strCurrDWGuid.Split('★')[0]));
                    }
                    string col = "swdwguid";
                    string col2 = "swdw";
                    // ZgHunYinZhuangKuang tables keep the unit in dwguid/dwname; every other
                    // category uses swdwguid/swdw.
                    if (HYName == "ZgHunYinZhuangKuang")
                    {
                        col = "dwguid";
                        col2 = "dwname";
                    }
                    // Each child of the unit element becomes one top-level row with isClose 0.
                    foreach (XmlNode hynode in xmnd.ChildNodes)
                    {
                        DataRow row = dt.NewRow();
                        row[col] = strCurrDWGuid;
                        row[col2] = strCurrDWName;
                        // USERID comes from the Xingming child for two categories, from Zhiwu for
                        // ZgLZJL, and otherwise from the unit element's USERID attribute, so every
                        // row of that element shares it.
                        if (HYName == "ZgHunYinZhuangKuang" || HYName == "ZgLaoDongHeTong")
                        {
                            row["USERID"] = GetNodeValue(hynode, "Xingming");
                        }
                        else if (HYName == "ZgLZJL")
                        {
                            row["USERID"] = GetNodeValue(hynode, "Zhiwu");
                        }
                        else
                        {
                            row["USERID"] = xmnd.Attributes["USERID"].Value;
                        }
                        // OtherField is read from the unit element, not the child, so all
                        // top-level rows of this element get the same value; a missing attribute
                        // throws NullReferenceException.
                        row["OtherField"] = xmnd.Attributes["OtherField"].Value;
                        row["FromFlag"] = GetNodeValue(hynode, "FromFlag");
                        row["KeJiFlag"] = GetNodeValue(hynode, "KeJiFlag");
                        row["isClose"] = 0;
                        if (HYName == "ZgHunYinZhuangKuang")
                        {
                            row["dwguid2"] = TBContext.ProjectFileInfo.CurrentProject.DanWeType;
                        }
                        //写死
                        if (!string.IsNullOrEmpty(OtherFieldByName) && !string.IsNullOrEmpty(OtherFieldByValue) && PlatformField != "SFQby")
                        {
                            row[OtherFieldByName] = OtherFieldByValue;
                        }
                        // PlatformField2 columns are filled from the named child elements of the
                        // current node.
                        foreach (var item in diclst.Keys)
                        {
                            row[item] = GetNodeValue(hynode, diclst[item]);
                        }
                        if (HYName == "ZgErTongShengYuQingKuang")
                        {
                            row["statu"] = 0;
                        }
                        // Remaining config entries map a column name (the key with every "Sub"
                        // removed) to a child element name (the value). For example, the entry
                        // "XingmingSub" with value "Xm" writes the text of child Xm into column
                        // Xingming. The reserved keys are excluded here.
                        foreach (KeyValuePair<string, string> item in list)
                        {
                            if (item.Key != "DBName" && item.Key != "OtherField" && item.Key != "PlatformField" && item.Key != "swdw" && item.Key != "PlatformField2" && item.Key != "HYName")
                            {
                                // For ZgErTongShengYuQingKuang only ChuShengQK and QiTaQK children
                                // get config columns. ChuShengQK maps XingbieSub to dwguid and
                                // JieLiYiRen to USERID and ignores SubNodeName/SubNodeItem; QiTaQK
                                // does the reverse. Children with other names get none of these
                                // columns.
                                if (HYName == "ZgErTongShengYuQingKuang")
                                {
                                    if (hynode.Name == "ChuShengQK")
                                    {
                                        if (item.Key != "SubNodeName" && item.Key != "SubNodeItem")
                                        {
                                            if (item.Key == "XingbieSub")
                                            {
                                                row["dwguid"] = GetNodeValue(hynode, item.Value);
                                            }
                                            else if (item.Key == "JieLiYiRen")
                                            {
                                                row["USERID"] = GetNodeValue(hynode, item.Value);
                                            }
                                            else
                                            {
                                                row[item.Key.Replace("Sub", "")] = GetNodeValue(hynode, item.Value);
                                            }
                                        }
                                    }
                                    else if (hynode.Name == "QiTaQK")
                                    {
                                        if (item.Key != "XingbieSub" && item.Key != "JieLiYiRen")
                                        {
                                            if (item.Key == "SubNodeName")
                                            {
                                                row["dwguid"] = GetNodeValue(hynode, item.Value);
                                            }
                                            else if (item.Key == "SubNodeItem")
                                            {
                                                row["USERID"] = GetNodeValue(hynode, item.Value);
                                            }
                                            else
                                            {
                                                row[item.Key.Replace("Sub", "")] = GetNodeValue(hynode, item.Value);
                                            }

                                        }
                                    }
                                }
                                else if (item.Key.Replace("Sub", "") == "Account2")
                                {
                                    if (!string.IsNullOrEmpty(GetNodeValue(hynode, "CunkuanYue")))
                                    {
                                        // When CunkuanYue has text, the two texts are concatenated
                                        // as strings, not added.
                                        row["Account2"] = GetNodeValue(hynode, "WaihuKuanYue") + GetNodeValue(hynode, "CunkuanYue");
                                    }
                                    else if (string.IsNullOrEmpty(GetNodeValue(hynode, "WaihuKuanYue")))
                                    {
                                        // Both empty: Account2 gets the empty string.
                                        row["Account2"] = GetNodeValue(hynode, "WaihuKuanYue");
                                    }
                                    else
                                    {
                                        // Only WaihuKuanYue present: it is scaled by 10000, e.g.
                                        // "2.5" becomes "25000". Parsing uses the current culture,
                                        // and text that fails to parse is kept unchanged because
                                        // the exception is swallowed.
                                        string dyz = GetNodeValue(hynode, "WaihuKuanYue");
                                        try
                                        {
                                            dyz = Convert.ToString(Convert.ToDouble(dyz) * 10000);
                                        }
                                        catch { }
                                        row["Account2"] = dyz;
                                    }
                                }
                                else
                                {
                                    row[item.Key.Replace("Sub", "")] = GetNodeValue(hynode, item.Value);
                                }
                            }
                        }
                        // The key is built only after the config loop has filled zjhm and
                        // subdwname; it joins the unit name, zjhm and subdwname with ★, and unset
                        // columns contribute empty text. IsZY records whether that key was among
                        // the chosen entries read before the delete.
                        row["IsZY"] = removelst.Contains(row[col2]?.ToString() + "★" + row["zjhm"]?.ToString() + "★" + row["subdwname"]?.ToString());
                        if (removelst.Contains(row[col2]?.ToString() + "★" + row["zjhm"]?.ToString() + "★" + row["subdwname"]?.ToString()))
                        {
                            // For chosen rows, GetDBValue is given the rows read into dv1 before
                            // deletion, together with the new row.
                            GetDBValue(dv1, "subdwname", row);
                        }
                        // The parent row is added before its Property rows, so each parent
                        // precedes its children in dt.
                        dt.Rows.Add(row);
                        foreach (XmlNode subhyNode in hynode.ChildNodes)
                        {
                            // Only Property children produce second-level rows, marked isClose 1
                            // and always IsZY true.
                            if (subhyNode.Name == "Property")
                            {
                                DataRow subrow = dt.NewRow();
                                subrow[col] = strCurrDWGuid;
                                subrow[col2] = strCurrDWName;
                                subrow["OtherField"] = subhyNode.Attributes["OtherField"].Value;
                                subrow["isClose"] = 1;
                                subrow["IsZY"] = true;
                                //写死
                                if (!string.IsNullOrEmpty(OtherFieldByName) && !string.IsNullOrEmpty(OtherFieldByValue) && PlatformField != "SFQby")
                                {
                                    subrow[OtherFieldByName] = OtherFieldByValue;
                                }
                                foreach (var item in diclst.Keys)
                                {
                                    // These values are read from the parent node hynode, not from
                                    // the Property node, so sub rows copy the parent's values.
                                    subrow[item] = GetNodeValue(hynode, diclst[item]);
                                }
                                if (HYName == "ZgErTongShengYuQingKuang")
                                {
                                    subrow["statu"] = 0;
                                }
                                foreach (KeyValuePair<string, string> item in list)
                                {
                                    // subdwname links the sub row to the parent row's dwguid; it
                                    // is reassigned with the same value on every pass. USERID
                                    // comes from the Property attribute named by the swdw entry's
                                    // value, and stays unset if the entry has no swdw key.
                                    subrow["subdwname"] = row["dwguid"];
                                    if (item.Key == "swdw")
                                    {
                                        subrow["USERID"] = subhyNode.Attributes[item.Value].Value;
                                    }

                                }
                                dt.Rows.Add(subrow);
                                // Every child of a Property node becomes a third-level row with
                                // isClose 2. It takes OtherField from the Property node and
                                // fangwuxz and yezhuname from its own attributes, and a missing
                                // attribute throws.
                                foreach (XmlNode subPinode in subhyNode.ChildNodes)
                                {
                                    DataRow Pirow = dt.NewRow();
                                    Pirow[col] = strCurrDWGuid;
                                    Pirow[col2] = strCurrDWName;
                                    Pirow["OtherField"] = subhyNode.Attributes["OtherField"].Value;
                                    Pirow["fangwuxz"] = subPinode.Attributes["fangwuxz"].Value;
                                    Pirow["yezhuname"] = subPinode.Attributes["yezhuname"].Value;
                                    Pirow["isClose"] = 2;
                                    Pirow["IsZY"] = true;
                                    //写死
                                    if (!string.IsNullOrEmpty(OtherFieldByName) && !string.IsNullOrEmpty(OtherFieldByValue) && PlatformField != "SFQby")
                                    {
                                        Pirow[OtherFieldByName] = OtherFieldByValue;
                                    }
                                    foreach (var item in diclst.Keys)
                                    {
                                        Pirow[item] = GetNodeValue(hynode, diclst[item]);
                                    }
                                    if (HYName == "ZgErTongShengYuQingKuang")
                                    {
                                        Pirow["statu"] = 0;

                                    }
                                    foreach (KeyValuePair<string, string> item in list)
                                    {
                                        Pirow["subdwname"] = row["dwguid"];
                                        if (item.Key == "swdw")
                                        {
                                            Pirow["USERID"] = subhyNode.Attributes[item.Value].Value;
                                        }

                                    }
                                    dt.Rows.Add(Pirow);
                                }
                            }
                        }
                    }
                    // All rows for this entry are written in one batch after the whole element has
                    // been processed.
                    db.InsertBatch(DBName, dt);
                }
            }
        }

        /// <summary>
        /// Returns the inner text of the first direct child whose name matches NodeName ignoring
        /// case. A null node or no match gives the empty string, so callers cannot tell a missing
        /// child from an empty one.
        /// </summary>
        public string GetNodeValue(XmlNode node, string NodeName)
        {
            if (node == null)
            {
                return "";
            }
            else
            {
                foreach (XmlNode cnode in node.ChildNodes)
                {
                    // ToLower uses the current culture, so the match follows that culture's casing
                    // rules.
                    if (cnode.Name.ToLower().Equals(NodeName.ToLower()))
                    {
                        return cnode.InnerText;
                    }
                }

            }
            return "";
        }
        #endregion

        #region 备份通过webservice返回项目下所有单位会员资料
        /// <summary>
        /// 备份通过webservice返回项目下所有单位会员资料
        /// </summary>
        protected virtual void BackUpHuiYuanInfo(XmlDocument xdoc, DateTime dtime)
        {
            try
            {
                // The dtime argument is always overwritten. If FetchHuiYuanInfoDate does not
                // parse, TryParse sets DateTime.MinValue and the file is named 0001-01-01.xml.
                DateTime.TryParse(TBContext.ProjectFileInfo.FetchHuiYuanInfoDate, out dtime);
                // The date is appended straight to TemplateHyDataPath with no separator inserted;
                // XmlDocument.Save overwrites any file already there, so saves on the same date
                // replace each other.
                xdoc.Save(this.TBContext.TemplateHyDataPath + dtime.ToString("yyyy-MM-dd", DateTimeFormatInfo.InvariantInfo) + ".xml");
            }
            catch (Exception msg)
            {
                // Failures are only logged, so the caller continues even when no backup was
                // written.
                Golobal.Log.Error("获取web端会员资料-备份通过webservice返回项目下所有单位会员资料失败。", msg);
            }
        }
        #endregion
        #region 导出操作

        protected virtual void btnOk_Click(object sender, EventArgs e)
        {
            // RefreshHyInfo runs off the UI thread, in a single-threaded apartment as COM-based
            // components used from WinForms require. Each click starts a new thread and replaces
            // the stored reference.
            workerThread = new Thread(RefreshHyInfo);
            workerThread.SetApartmentState(ApartmentState.STA);
            workerThread.Start();
        }


        /// <summary>
        /// The base version returns null, so callers get null unless a derived form overrides it.
        /// </summary>
        public virtual string[] GetWebServiceParams(string ServiceFunType, string strValidate, string dwType)
        {
            return null;
        }


        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region 页面绘制信息显示
        /// <summary>
        /// Styles the list's vertical scroll bar and resets the progress bar.
        /// </summary>
        protected void SetDefaultView()
        {
            this.panUserList.DSkinVScrollBar.Fillet = true;
            this.panUserList.DSkinVScrollBar.ShowArrow = false;
            this.panUserList.DSkinVScrollBar.BackColor = Color.Transparent;
            this.panUserList.DSkinVScrollBar.Width = 8;
            this.panUserList.DSkinVScrollBar.ScrollBarNormalColor = Color.FromArgb(204, 204, 204);
            this.panUserList.DSkinVScrollBar.ScrollBarHoverColor = Color.FromArgb(46, 108, 249);
            this.panUserList.DSkinVScrollBar.ScrollBarPressColor = Color.FromArgb(46, 108, 249);
            // The range is 0 to 100, and ProgressBar throws ArgumentOutOfRangeException if a later
            // Value falls outside it.
            this.progressBar.Minimum = 0;
            this.progressBar.Maximum = 100;
            this.progressBar.Value = 0;
        }

        protected void SetViewStatus(bool enabled)
        {
            // The import calls this from its worker thread; the controls belong to the UI thread.
            if (this.InvokeRequired)
            {
                // Invoke blocks until the UI thread has run the call; the return stops the body
                // from running a second time on the worker thread.
                this.Invoke(new Action<bool>(SetViewStatus), enabled);
                return;
            }
            this.btnOk.Enabled = enabled;
            this.btnCancel.Enabled = enabled;
            this.panUserList.Enabled = enabled;
            // The progress bar is only shown when the controls are disabled; re-enabling leaves
            // its visibility unchanged.
            if (!enabled)
            {
                this.progressBar.Visible = !enabled;
            }
        }
        #endregion
    }
}
