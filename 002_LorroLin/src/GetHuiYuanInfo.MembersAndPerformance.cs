/*
 * Rebuilds one member unit's rows in KeHu_ZJSXX and KeHu_YeJi_XinXi from an XML export. Each
 * record node becomes a level-0 row, each of its ALVORIO-Leaf children a level-1 row, and each
 * child of a leaf a level-2 row, with the level stored in SfWeiShiWuDanWeiCanBaiJiaoFuYangLao.
 * Both methods run in the same order: find the table node and stop if it is absent, read the
 * previously chosen keys and the unit's KuHu rows, build every row in memory on a DataTable read
 * from the target table, then delete the unit's old rows and insert the new ones in one batch. A
 * level-0 row is chosen when its "QYGUID★table number" key was chosen before, and only then is it
 * passed to GetDBValue with the KuHu rows.
 */
using System;
using System.Collections;
using System.Data;
using System.Xml;

namespace LorroLin
{
    public partial class GetHuiYuanInfo : AlvorioTBTool.BaseForm
    {

        /// <summary>
        /// Does nothing when the document has no QYXXK table node, so the unit's existing
        /// KeHu_ZJSXX rows are left untouched in that case.
        /// </summary>
        protected virtual void AppendMemberRecords(System.Xml.XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, Alvorio.Data.DB db)
        {
            // The XPath takes only the first NewTable element under the DataSet root whose
            // TableName attribute equals QYXXK; any later matching elements are not read.
            var target = xdoc.SelectSingleNode("DataSet/NewTable[@TableName=\"QYXXK\"]");
            if (target == null)
            {
                return;
            }

            // Read before the delete so that earlier choices survive the rebuild.
            ArrayList IsChooseGuidlst = GetIsChooseGuidlst("KeHu_ZJSXX", "ZunShouZheGuiDingGuid", "HuiYuanDanWeiGuid", new { guid = strCurrDWGuid }, db);
            // Matches KuHu rows whose right-trimmed MingCheng joined to weiyibianma by "★" equals
            // the unit guid, so "Acme  " and "0001" match "Acme★0001"; a null unit guid throws
            // here at the Split call.
            var dt = db.ExecuteDataView(@" select * from KuHu where Rtrim(MingCheng)+'★'+weiyibianma  = @guid ", new { guid = strCurrDWGuid, DWGuid = (strCurrDWGuid.Split('★')[0]) });
            // The DataTable supplies the column schema for NewRow, and all new rows are appended
            // to it.
            var dtis = db.ExecuteDataView(@"select * from KeHu_ZJSXX Where ShangJiaYuanTableName = 'QYXXK' ", null).Table;
            foreach (System.Xml.XmlNode node in target.ChildNodes)
            {
                DataRow dr = dtis.NewRow();
                dr["HuiYuanDanWeiGuid"] = strCurrDWGuid;
                dr["HuiYuanDanWeiMingCheng"] = strCurrDWName;
                // Table name and number come from the NewTable element, so every level-0 row in
                // one call shares them; a missing attribute makes the indexer return null and
                // .Value throws.
                dr["ShangJiaYuanTableName"] = target.Attributes["ShangJiaYuanTableName"].Value;
                dr["ShangJiaYuanTableBH"] = target.Attributes["ShangJiaYuanTableBH"].Value;
                // Each column is filled from the record child of the given name through
                // GetNodeValue; the export names (such as NBXXK_ZZC) and the column names differ,
                // so this mapping must be kept in step with the export.
                dr["ZunShouZheGuiDingGuid"] = GetNodeValue(node, "QYGUID"); 
                dr["NiBaoGaoNianFenJingBi"] = GetNodeValue(node, "NBXXK_NIANDU"); 
                dr["ZongZiChanZhiBiao"] = GetNodeValue(node, "NBXXK_ZZC");
                dr["QuanBuJingZiChanZhiBiao"] = GetNodeValue(node, "QuanBuJingZiChanZhiBiao");
                dr["YingYeShouRuZhiBiao"] = GetNodeValue(node, "NBXXK_YYSR");
                dr["JingLiRunZhiBiao"] = GetNodeValue(node, "JingLiRunZhiBiao");
                dr["QuanBuJingZiChanShouYiLv"] = GetNodeValue(node, "QuanBuJingZiChanShouYiLv"); 
                dr["PaiBuLajiShuiLiangQingKuang"] = GetNodeValue(node, "NBXXK_WRWPF_WSJ"); 
                dr["ZiYongDiMianJiGuDingZiChan"] = GetNodeValue(node, "ZiYongDiMianJiGuDingZiChan"); 
                dr["XinZengTuDiMianJiGuDingZiChan"] = GetNodeValue(node, "XinZengTuDiMianJiGuDingZiChan");
                // Level 0 marks a record row, 1 an attachment row and 2 a file row.
                dr["SfWeiShiWuDanWeiCanBaiJiaoFuYangLao"] = 0;
                // The key joins the enterprise guid and the table number, e.g. "Q1" and "T05" give
                // "Q1★T05", and must have the same form as the entries GetIsChooseGuidlst returns.
                dr["IsChoose"] = IsChooseGuidlst.Contains(dr["ZunShouZheGuiDingGuid"]?.ToString() + "★" + dr["ShangJiaYuanTableBH"]?.ToString());

                if (IsChooseGuidlst.Contains(dr["ZunShouZheGuiDingGuid"]?.ToString() + "★" + dr["ShangJiaYuanTableBH"]?.ToString()))
                {
                    GetDBValue(dt, "ZunShouZheGuiDingGuid", dr);
                }

                dtis.Rows.Add(dr);

                foreach (System.Xml.XmlNode childNode in node.ChildNodes)
                {
                    // The name comparison is ordinal and case-sensitive, so any other child
                    // element is skipped.
                    if (childNode.Name == "ALVORIO-Leaf")
                    {
                        DataRow dvinfoatt = dtis.NewRow();

                        dvinfoatt["HuiYuanDanWeiGuid"] = strCurrDWGuid;
                        dvinfoatt["HuiYuanDanWeiMingCheng"] = strCurrDWName;
                        // The enterprise guid is taken from the parent record node, while table
                        // name and number come from the leaf itself, which ties the attachment to
                        // its record.
                        dvinfoatt["ZunShouZheGuiDingGuid"] = GetNodeValue(node, "QYGUID");
                        dvinfoatt["ShangJiaYuanTableName"] = childNode.Attributes["ShangJiaYuanTableName"].Value;
                        dvinfoatt["ShangJiaYuanTableBH"] = childNode.Attributes["ShangJiaYuanTableBH"].Value;
                        dvinfoatt["SfWeiShiWuDanWeiCanBaiJiaoFuYangLao"] = 1;
                        dvinfoatt["IsChoose"] = true;
                        dtis.Rows.Add(dvinfoatt);

                        // Every child of a leaf, whatever its name, becomes a file row and must
                        // carry both the STableName and XiangZiSheBeiShangJiaYuanTableBH
                        // attributes.
                        foreach (System.Xml.XmlNode childNode2 in childNode.ChildNodes)
                        {
                            DataRow newrow = dtis.NewRow();
                            newrow["HuiYuanDanWeiGuid"] = strCurrDWGuid;
                            newrow["HuiYuanDanWeiMingCheng"] = strCurrDWName;
                            newrow["ZunShouZheGuiDingGuid"] = GetNodeValue(node, "QYGUID");
                            newrow["ShangJiaYuanTableBH"] = childNode.Attributes["ShangJiaYuanTableBH"].Value;
                            newrow["ShangJiaYuanTableName"] = childNode.Attributes["ShangJiaYuanTableName"].Value;
                            newrow["XiangZiSheBeiShangJiaYuanTableName"] = childNode2.Attributes["STableName"].Value;
                            newrow["XiangZiSheBeiShangJiaYuanTableBH"] = childNode2.Attributes["XiangZiSheBeiShangJiaYuanTableBH"].Value;
                            newrow["SfWeiShiWuDanWeiCanBaiJiaoFuYangLao"] = 2;
                            newrow["IsChoose"] = true;
                            dtis.Rows.Add(newrow);
                        }
                    }


                }
            }

            // Nothing is deleted or written until every node has been read.
            // Only rows with the named source table or with no source table are removed, so rows
            // from other sources stay in place.
            db.ExecuteNonQuery(@"delete from KeHu_ZJSXX where HuiYuanDanWeiGuid=@guid and (ShangJiaYuanTableName = 'QYXXK' or ShangJiaYuanTableName is null) ", new { guid = strCurrDWGuid, DWGuid = (strCurrDWGuid.Split('★')[0]) });
            // Every row collected on dtis is handed to InsertBatch in one call, after the delete
            // above.
            db.InsertBatch("KeHu_ZJSXX", dtis);
        }
        /// <summary>
        /// MyType is stored as YeJiFenLeiType on every built row and limits the second delete;
        /// IsBlockChain switches the source node, some field names and the KehuType value.
        /// </summary>
        protected virtual void AppendPerformanceRecords(System.Xml.XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, string MyType, Alvorio.Data.DB db, bool IsBlockChain = false)
        {
            // Block-chain input is read from EnterInfos/TiChuBiaoData; otherwise the same QYXXK
            // NewTable as in AppendMemberRecords is used.
            var target = xdoc.SelectSingleNode(IsBlockChain ? "EnterInfos/TiChuBiaoData" : "DataSet/NewTable[@TableName=\"QYXXK\"]");
            if (target == null)
            {
                return;
            }
            // strDB stays empty unless a block-chain address is configured; it is then
            // "_application" or "_basic" according to IsBlockChain and is appended to the third
            // GetIsChooseGuidlst argument and to the end of each SQL text below.
            string strDB = "";
            if (!string.IsNullOrEmpty(base.TBContext.BasicDB.BlockChainIP))
                strDB = IsBlockChain ? "_application" : "_basic";
            var dtis = db.ExecuteDataView(@"select * from KeHu_YeJi_XinXi Where ShangJiaYuanTableName = 'QYXXK' ", null).Table;
            // The filter object also passes MyType, so previous choices can be looked up per
            // performance type.
            ArrayList IsChooseGuidlst = GetIsChooseGuidlst("KeHu_YeJi_XinXi", "ZunShouZheGuiDingGuid", "HuiYuanDanWeiGuid" + strDB, new { guid = strCurrDWGuid, MyType = MyType }, db);

            var dt = db.ExecuteDataView(@" select * from KuHu where Rtrim(MingCheng)+'★'+weiyibianma  = @guid " + strDB, new { guid = strCurrDWGuid, DWGuid = (strCurrDWGuid.Split('★')[0]) });

            foreach (System.Xml.XmlNode node in target.ChildNodes)
            {
                DataRow dr = dtis.NewRow();

                dr["HuiYuanDanWeiGuid"] = strCurrDWGuid;
                dr["HuiYuanDanWeiMingCheng"] = strCurrDWName;
                dr["ShangJiaYuanTableName"] = target.Attributes["ShangJiaYuanTableName"].Value;
                dr["ShangJiaYuanTableBH"] = target.Attributes["ShangJiaYuanTableBH"].Value;
                dr["ZunShouZheGuiDingGuid"] = GetNodeValue(node, "QYGUID");
                dr["QiYeMingCheng"] = GetNodeValue(node, "QYMC");
                dr["TongYiSheHuiXinYongDaiMa"] = GetNodeValue(node, "UNIFSOCIALCRECODE2");
                dr["DiWangYuanTongyiBianHao"] = GetNodeValue(node, "OLDTYBM4");
                dr["QiYeJingYingQuXiangD√As"] = GetNodeValue(node, "DLQY");
                // Three cases: with DLCZ present the value is DLQY followed by DLCZ; with DLQY
                // empty it stays empty; otherwise DLQY alone is scaled.
                if (!string.IsNullOrEmpty(GetNodeValue(node, "DLCZ")))
                {
                    dr["QiYeJingYingCunShengZhen"] = GetNodeValue(node, "DLQY") + GetNodeValue(node, "DLCZ");
                }
                else if (string.IsNullOrEmpty(GetNodeValue(node, "DLQY")))
                {
                    dr["QiYeJingYingCunShengZhen"] = GetNodeValue(node, "DLQY");
                }
                else
                {
                    string v = GetNodeValue(node, "DLQY");
                    try
                    {
                        v = Convert.ToString(Convert.ToDouble(v) * 10000);
                    }
                    catch
                    {

                    }
                    dr["QiYeJingYingCunShengZhen"] = v;
                }

                dr["DiYuanQiYeJingYingCunshengJieDaoMingCheng"] = GetNodeValue(node, "DLCJ");
                dr["zuhuzhuzhudi"] = GetNodeValue(node, "zuhuzhuzhudi");
                dr["xiaojigui"] = GetNodeValue(node, "SZHY");
                dr["QiYeLeiXing"] = GetNodeValue(node, "QYLX");
                dr["YeJiFenLeiType"] = MyType;

                dr["ZiYongDiMianJiGuDingZiChan"] = GetNodeValue(node, "ZiYongDiMianJiGuDingZiChan");
                dr["XinZengTuDiMianJiGuDingZiChan"] = GetNodeValue(node, "XinZengTuDiMianJiGuDingZiChan");

                // For block-chain input the two area columns are overwritten from the ZYDMJ_GDZC
                // and XZTDMJ_GDZC nodes, replacing the values set just above, and two extra
                // columns are filled that other input leaves unset.
                if (IsBlockChain)
                {
                    dr["KehuType"] = "金融产品或服务供应者";
                    dr["ZiYongDiMianJiGuDingZiChan"] = GetNodeValue(node, "ZYDMJ_GDZC");
                    dr["XinZengTuDiMianJiGuDingZiChan"] = GetNodeValue(node, "XZTDMJ_GDZC");
                    dr["ZiYongDiMianJiGuDingZiChanSYQ"] = GetNodeValue(node, "ZYDMJ_GDZC_SYQ");
                    dr["KehuJinYeTuIS"] = GetNodeValue(node, "KHJYT");
                }

                // Same key and choice rule as in AppendMemberRecords; only level-0 rows can be
                // unchosen.
                dr["SfWeiShiWuDanWeiCanBaiJiaoFuYangLao"] = 0;
                dr["IsChoose"] = IsChooseGuidlst.Contains(dr["ZunShouZheGuiDingGuid"]?.ToString() + "★" + dr["ShangJiaYuanTableBH"]?.ToString());

                if (IsChooseGuidlst.Contains(dr["ZunShouZheGuiDingGuid"]?.ToString() + "★" + dr["ShangJiaYuanTableBH"]?.ToString()))
                {
                    GetDBValue(dt, "ZunShouZheGuiDingGuid", dr);
                }

                dtis.Rows.Add(dr);

                // Each ALVORIO-Leaf child becomes an attachment row (level 1) and each of its
                // children a file row (level 2). Both are always chosen and keep the parent's
                // enterprise guid and performance type. Other child nodes are ignored.
                foreach (System.Xml.XmlNode childNode in node.ChildNodes)
                {
                    if (childNode.Name == "ALVORIO-Leaf")
                    {
                        DataRow dvinfoatt = dtis.NewRow();

                        dvinfoatt["HuiYuanDanWeiGuid"] = strCurrDWGuid;
                        dvinfoatt["HuiYuanDanWeiMingCheng"] = strCurrDWName;
                        // Attachment and file rows reuse the parent record's QYGUID and carry
                        // MyType and, for block-chain input, the same KehuType, so the deletes
                        // below reach them like their parent.
                        dvinfoatt["ZunShouZheGuiDingGuid"] = GetNodeValue(node, "QYGUID");
                        dvinfoatt["ShangJiaYuanTableName"] = childNode.Attributes["ShangJiaYuanTableName"].Value;
                        dvinfoatt["ShangJiaYuanTableBH"] = childNode.Attributes["ShangJiaYuanTableBH"].Value;
                        dvinfoatt["YeJiFenLeiType"] = MyType;
                        if (IsBlockChain)
                        {
                            dvinfoatt["KehuType"] = "金融产品或服务供应者";
                        }
                        dvinfoatt["SfWeiShiWuDanWeiCanBaiJiaoFuYangLao"] = 1;
                        dvinfoatt["IsChoose"] = true;
                        dtis.Rows.Add(dvinfoatt);

                        foreach (System.Xml.XmlNode childNode2 in childNode.ChildNodes)
                        {
                            DataRow newrow = dtis.NewRow();
                            newrow["HuiYuanDanWeiGuid"] = strCurrDWGuid;
                            newrow["HuiYuanDanWeiMingCheng"] = strCurrDWName;
                            newrow["ZunShouZheGuiDingGuid"] = GetNodeValue(node, "QYGUID");
                            newrow["ShangJiaYuanTableName"] = childNode.Attributes["ShangJiaYuanTableName"].Value;
                            newrow["ShangJiaYuanTableBH"] = childNode.Attributes["ShangJiaYuanTableBH"].Value;
                            newrow["XiangZiSheBeiShangJiaYuanTableName"] = childNode2.Attributes["STableName"].Value;
                            newrow["XiangZiSheBeiShangJiaYuanTableBH"] = childNode2.Attributes["XiangZiSheBeiShangJiaYuanTableBH"].Value;
                            newrow["YeJiFenLeiType"] = MyType;

                            if (IsBlockChain)
                            {
                                newrow["KehuType"] = "金融产品或服务供应者";
                            }

                            newrow["SfWeiShiWuDanWeiCanBaiJiaoFuYangLao"] = 2;
                            newrow["IsChoose"] = true;
                            dtis.Rows.Add(newrow);
                        }
                    }
                }
            }

            // The deletes run only once every row is built, so an attribute missing from any node
            // fails the method before them and the old rows stay. Every row is then inserted in one batch.
            //先删除会员单位的数据
            db.ExecuteDataView(@"delete from KeHu_YeJi_XinXi where HuiYuanDanWeiGuid=@guid and (ShangJiaYuanTableName = 'QYXXK' or ShangJiaYuanTableName is null) and (YeJiFenLeiType='default' or YeJiFenLeiType = '' or YeJiFenLeiType='2' or YeJiFenLeiType is null or YeJiFenLeiType = 'YeJiFenLei_0000000052')" + strDB, new { guid = strCurrDWGuid });
            // The JiaoJie rows go first because their subquery reads guids from KeHu_YeJi_XinXi;
            // deleting the info rows first would leave it nothing to match. Rows match by transfer
            // id, unit guid, or an enterprise guid equal to the unit guid's part before the first
            // "★", within MyType.
            db.ExecuteNonQuery(@"
delete From KeHu_YeJiXinXi_JiaoJie where YeJiXinXiGuid in ( select Guid from KeHu_YeJi_XinXi Where (DIYuanHuoTuDiChuRangId=@guid or HuiYuanDanWeiGuid=@guid or ZunShouZheGuiDingGuid=@DWGuid ) and YeJiFenLeiType=@MyType);
delete From KeHu_YeJi_XinXi Where (DIYuanHuoTuDiChuRangId=@guid or HuiYuanDanWeiGuid=@guid or ZunShouZheGuiDingGuid=@DWGuid ) and YeJiFenLeiType=@MyType" + strDB, new { guid = strCurrDWGuid, DWGuid = (strCurrDWGuid.Split('★')[0]), MyType = MyType });
            // The insert follows both deletes, so rebuilt rows are not removed by them.
            db.InsertBatch("KeHu_YeJi_XinXi", dtis);
        }
    }
}
