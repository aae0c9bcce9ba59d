/*
 * Turns two XML query results into flattened three-level rows and writes them back to the
 * database: an enterprise row, its "项目级别_重信用列表" list rows, and the detail rows under each list.
 * Each method reads the stored rows first, builds an empty table with the target schema, marks
 * rows whose key was already chosen, then deletes the stored rows and batch-inserts the new table.
 * The read has to come before the delete, and the delete before the insert. Both methods get keys,
 * node values and earlier values from helper methods on this form.
 */
using AlvorioTBTool.Bizlogic;
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Xml;

namespace LorroLin
{
    public partial class GetHuiYuanInfo : AlvorioTBTool.BaseForm
    {
        /// <summary>
        /// 企业信用分和重信用个数
        /// </summary>
        /// <param name="xdoc"></param>
        /// <param name="strCurrDWGuid"></param>
        /// <param name="strCurrDWName"></param>
        /// <param name="db"></param>
        protected virtual void QyXinYongInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, Alvorio.Data.DB db)
        {
            // A result without this element returns at once, leaving the table untouched.
            XmlNode nodeParent = xdoc.SelectSingleNode("/查询结果/企业和项目重信用信息");
            if (nodeParent == null) { return; }

            //是否已有这企业级别数据
            ArrayList lstGuid = GetIsChooseGuidlst("TB_SCXM_QYXY", "QYGUID", "DWGUID", new { qyguid = strCurrDWGuid }, db);

            //重信用数据
            DataView dvZxy = db.ExecuteDataView(@"SELECT LXS,ZXYDJCODE,ZXYINFOGUID_COUNT,ZXYXG_COUNT,ZXYXGJZSJ,
(CASE WHEN ZXYXG_COUNT>= ZXYINFOGUID_COUNT THEN 1 ELSE 0 END) RATE,
(CASE WHEN ZXYXG_COUNT>= ZXYINFOGUID_COUNT THEN'已整治' ELSE'待整治' END) RATE_CN
FROM TB_SCXM_QYZXY WHERE QYGUID=@qyguid AND DANWEIGUID=@danweiguid", new { qyguid = strCurrDWGuid, danweiguid = strCurrDWGuid.Split('★')[0] });

            // WHERE 1=2 returns no rows, only the schema, so NewRow and InsertBatch get every
            // column; each column set below must be listed here, with SELECT bracketed because it
            // is a keyword.
            DataTable tbGet = db.ExecuteDataView(@"select QYGUID,DWGUID,DANWEIGUID,ZHZZBMGUID,LXS,ZXYDJCODE,ZXYINFOGUID_COUNT,ZXYXG_COUNT,ZXYXGJZSJ,RATE,RATE_CN,LXR,LXRPHONE,JSGCLB,JSGCLB_CN,SJDWMC,SJDWSYS,SGDWDM,SGDWMC,SGDWSYS,SGDWCH,SGDWCH_CN,JLDWDM,JLDWMC,JLDWSYS,JLDWZZ,JLDWCH,JLDWCH_CN,SGDWBAH,SGDWBAH_CN,SGSGXKZBAH,SGSGXKZBAH_CN,PD,PD_CN,CREATEUSER,CREATETIME,CX,UPDATEUSER,UPDATETIME,BZ,ISDELETE,GXSJ,[SELECT],PJ_ISCOINCIDE,SJDWDM from TB_SCXM_QYZXY WHERE 1=2", null).Table;

            foreach (XmlNode xNode in nodeParent.ChildNodes) //企业级别
            {
                DataRow insertRows = tbGet.NewRow();
                // LXS and ZXYDJCODE come from the parent element's attributes, so every enterprise
                // row gets the same pair; a missing attribute throws before the delete runs.
                insertRows["LXS"] =nodeParent.Attributes["LXS"].Value;
                insertRows["ZXYDJCODE"] =nodeParent.Attributes["ZXYDJCODE"].Value;
                insertRows["QYGUID"] = strCurrDWGuid;
                insertRows["JSGCLB"] = GetNodeValue(xNode, "PJGCLB");
                insertRows["JSGCLB_CN"] = GetNodeValue(xNode, "PJGCLB_CN");

                insertRows["SJDWMC"] = GetNodeValue(xNode, "SJDWMC");
                insertRows["SJDWSYS"] = GetNodeValue(xNode, "SJDWSYS");
                insertRows["SGDWDM"] = GetNodeValue(xNode, "SGDWDM");
                insertRows["SGDWMC"] = GetNodeValue(xNode, "SGDWMC");
                insertRows["SGDWSYS"] = GetNodeValue(xNode, "SGDWSYS");
                insertRows["SGDWCH"] = GetNodeValue(xNode, "SGDWCH");
                insertRows["SGDWCH_CN"] = GetNodeValue(xNode, "SGDWCH_CN");
                insertRows["JLDWDM"] = GetNodeValue(xNode, "JLDWDM");
                insertRows["JLDWMC"] = GetNodeValue(xNode, "JLDWMC");
                insertRows["JLDWSYS"] = GetNodeValue(xNode, "JLDWSYS");
                insertRows["JLDWZZ"] = GetNodeValue(xNode, "JLDWZZ");
                insertRows["JLDWCH"] = GetNodeValue(xNode, "JLDWCH");
                insertRows["JLDWCH_CN"] = GetNodeValue(xNode, "JLDWCH_CN");

                insertRows["SGDWBAH"] = GetNodeValue(xNode, "SGDWBAH");
                insertRows["SGDWBAH_CN"] = GetNodeValue(xNode, "SGDWBAH_CN");
                insertRows["SGSGXKZBAH"] = GetNodeValue(xNode, "SGSGXKZBAH");
                insertRows["SGSGXKZBAH_CN"] = GetNodeValue(xNode, "SGSGXKZBAH_CN");
                insertRows["PD"] = GetNodeValue(xNode, "PD");
                // GXSJ is filled from the current project's DanWeType rather than from the XML.
                insertRows["GXSJ"] =base.TBContext.ProjectFileInfo.CurrentProject.DanWeType;
                insertRows["ZHZZBMGUID"] = base.TBContext.ProjectFileInfo.CurrentProject.DanWeiType_CN;//ZHZZBMGUID

                insertRows["ZHZZBMGUID"]=GetNodeValue(xNode, "ZHZZBMGUID");
                insertRows["DWGUID"] = GetNodeValue(xNode, "DWGUID");

                insertRows["SELECT"] = 0;
                // The key joins category and unit, e.g. JSGCLB "A" and DWGUID "X" give "A#X";
                // ArrayList.Contains needs an entry equal to that string.
                insertRows["PJ_ISCOINCIDE"] = lstGuid.Contains(insertRows["JSGCLB"]+ "#" + insertRows["DWGUID"]);

                if (lstGuid.Contains(insertRows["JSGCLB"] + "#" + insertRows["DWGUID"]))
                {
                    // The rows in dvZxy carry RATE from the SQL: 1 and 已整治 when ZXYXG_COUNT >=
                    // ZXYINFOGUID_COUNT. For example, 5 of 5 gives 1, and 3 of 5 gives 0 and 待整治.
                    GetDBValue(dvZxy, "QYGUID", insertRows);
                }

                // The enterprise row is added before its lists, so table order is enterprise, then
                // each list followed by its details.
                tbGet.Rows.Add(insertRows);

                foreach (XmlNode xNodeZxy in xNode.ChildNodes)
                {
                    // Only children with this name add rows; other child elements add none here.
                    if (xNodeZxy.Name == "项目级别_重信用列表")
                    {
                        DataRow insertRowsZxy = tbGet.NewRow();
                        // JSGCLB is taken from the enterprise element, so list and detail rows
                        // share their enterprise's category.
                        insertRowsZxy["JSGCLB"]= GetNodeValue(xNode, "PJGCLB");
                        insertRowsZxy["QYGUID"] = strCurrDWGuid;
                        insertRowsZxy["LXS"] = xNodeZxy.Attributes["LXS"].Value;
                        insertRowsZxy["ZXYDJCODE"] = xNodeZxy.Attributes["ZXYDJCODE"].Value;
                        // SELECT gives the level: 0 enterprise, 1 list, 2 detail. Lower levels
                        // always get PJ_ISCOINCIDE true, whatever the chosen list holds.
                        insertRowsZxy["SELECT"] = 1;
                        insertRowsZxy["PJ_ISCOINCIDE"] = true;
                        tbGet.Rows.Add(insertRowsZxy);

                        foreach (XmlNode xNodePj in xNodeZxy.ChildNodes)
                        {
                            DataRow insertRowsPj = tbGet.NewRow();
                            insertRowsPj["JSGCLB"] = GetNodeValue(xNode, "PJGCLB");
                            insertRowsPj["QYGUID"] = strCurrDWGuid;
                            insertRowsPj["ZXYDJCODE"] = xNodeZxy.Attributes["ZXYDJCODE"].Value;
                            insertRowsPj["LXS"] = xNodeZxy.Attributes["LXS"].Value;
                            // Detail rows add only SJDWDM and SJDWMC from their own element; LXS
                            // and ZXYDJCODE are copied from the list element above them.
                            insertRowsPj["SJDWDM"] = xNodePj.Attributes["SJDWDM"].Value;
                            insertRowsPj["SJDWMC"] = xNodePj.Attributes["SJDWMC"].Value;
                            insertRowsPj["SELECT"] = 2;
                            insertRowsPj["PJ_ISCOINCIDE"] = true;
                            tbGet.Rows.Add(insertRowsPj);
                        }
                    }
                }
            }

            // The earlier rows were read into dvZxy before this delete; that view is the only
            // source for carrying old values onto rows that were already chosen, so the read must
            // stay ahead of the delete. The delete waits until every row is built, so an entry
            // that cannot be read leaves the old rows in place.
            db.ExecuteNonQuery(@"DELETE FROM TB_SCXM_QYZXY WHERE QYGUID=@qyguid AND DANWEIGUID=@danweiguid", new { qyguid = strCurrDWGuid, danweiguid = strCurrDWGuid.Split('★')[0] });

            // All levels go back into TB_SCXM_QYZXY, the table read and cleared above, in a single batch.
            db.InsertBatch("TB_SCXM_QYZXY", tbGet);

            // Read through the project-file connection, not db; the key is the part before '★',
            // e.g. "abc★def" gives "abc", and a string without '★' is used whole.
            int sMyCreateDataType = base.TBContext.ProjectFileInfo.ExecuteToInt(@"select MYCREATEDATATYPE from tb_saveproject where danweiguid=@danweidata", new { danweidata = strCurrDWGuid.Split('★')[0] });
            // This runs only when MYCREATEDATATYPE is 1 for the saved project, and only on this enterprise's rows.
            if (sMyCreateDataType == 1)
            {
                // Runs on the project-file connection after the batch insert, updating
                // tb_scxm_qyxy rows whose QYGUID is the full strCurrDWGuid.
                base.TBContext.ProjectFileInfo.ExecuteNonQuery(@"update tb_scxm_qyxy set xmjsgcgwmc=xmjsgcgwmc,quguid='222',quguid_cn='222',quname='222',xqguid_cn='1',xqmc='2',xqyz='3' where QYGUID=@qyguid", new { qyguid = strCurrDWGuid });
            }
        }
        /// <summary>
        /// 经营异常信息
        /// </summary>
        /// <param name="xdoc"></param>
        /// <param name="strCurrDWGuid"></param>
        /// <param name="strCurrDWName"></param>
        /// <param name="db"></param>
        public virtual void QyPMListInfo(XmlDocument xdoc, string strCurrDWGuid, string strCurrDWName, Alvorio.Data.DB db,string myType="")
        {
            // Reads a different element than QyXinYongInfo; if it is absent the method returns
            // before any read or delete.
            XmlNode nodeParent = xdoc.SelectSingleNode("/查询结果/结果信息");
            if (nodeParent == null) { return; }
            //是否已有这企业级别数据
            ArrayList lstGuid = GetIsChooseGuidlst("TB_SCXM_QYPM", "QYGUID", "DWGUID", new { qyguid = strCurrDWGuid }, db);

            // The stored rows are read before the delete below and serve as the source for rows
            // whose key is already chosen.
            DataView dvGet = db.ExecuteDataView(@"SELECT DANWEIGUID,DANWEIQYGUID,QYMC,DWGUID,BH,BHZXQ,DBR,DJGCSX,ZXZKNR,ZXSJ,QYLX_CN from TB_SCXM_QYPM WHERE DANWEIQYGUID=@qyguid AND DWGUID=@danweiguid",new { qyguid=strCurrDWGuid,danweiguid=strCurrDWGuid.Split('★')[0]});

            // Schema-only read, as in QyXinYongInfo; PMFL and MYTYPE are among the columns set
            // below.
            DataTable tb = db.ExecuteDataView(@"select DANWEIGUID,DANWEIQYGUID,QYMC,DWGUID,BH,BHZXQ,DBR,DJGCSX,ZXZKNR,ZXSJ,QYLX_CN,PMFL,PMFL_CN,SF_CN,XZQHGUID,QYLXFLGUID,QYLXFLGUID_CN,SFCJQ,SFCJHP,BHZXQDATE,ZXZKNRDATE,ZXZKNRBZ,ZXSJBZ,MYSTATE,LXDZ,ZYJYFW,JYQX,ZCZB,ZCZB_CN,PDLXR,PDLXR_PHONE,PDLXR_SFZJHM,MYCREATEUSERID,MYCREATETIME,MYMODIFYUSERID,MYMODIFYTIME,MYTYPE,LXS,ZXYDJCODE,QYGUID,ZHZZBMGUID,[SELECT],PJ_ISCOINCIDE,SJDWDM,SJDWMC from TB_SCXM_QYPM where 1=2", null).Table;

            foreach (XmlNode xNode in nodeParent.ChildNodes) //企业级别
            {
                DataRow insertRows = tb.NewRow();
                insertRows["DANWEIGUID"] = strCurrDWGuid;
                insertRows["DANWEIQYGUID"] = strCurrDWName;
                insertRows["LXS"] = nodeParent.Attributes["LXS"].Value;
                insertRows["ZXYDJCODE"] = nodeParent.Attributes["ZXYDJCODE"].Value;
                // QYGUID and DWGUID both take the element's DWGUID value.
                insertRows["QYGUID"] = GetNodeValue(xNode, "DWGUID");
                insertRows["BH"] = GetNodeValue(xNode, "BH");
                insertRows["BHZXQ"] = GetNodeValue(xNode, "BHZXQ");
                insertRows["DBR"] = GetNodeValue(xNode, "DBR");

                insertRows["DJGCSX"] = GetNodeValue(xNode, "DJGCSX");
                insertRows["ZXZKNR"] = GetNodeValue(xNode, "ZXZKNR");
                insertRows["ZXSJ"] = GetNodeValue(xNode, "ZXSJ");
                insertRows["QYLX_CN"] = GetNodeValue(xNode, "QYLX_CN");
                insertRows["PMFL"]=GetNodeValue(xNode, "PMFL");//PMFL
                insertRows["ZHZZBMGUID"] = GetNodeValue(xNode, "ZHZZBMGUID");
                insertRows["DWGUID"] = GetNodeValue(xNode, "DWGUID");
               
                // MYTYPE is written only when myType is given; otherwise the new row leaves it
                // unset.
                if (!string.IsNullOrEmpty(myType)) insertRows["MYTYPE"] = myType;

                insertRows["SELECT"] = 0;
                // The key here is unit plus number, e.g. DWGUID "X" and BH "7" give "X#7".
                insertRows["PJ_ISCOINCIDE"] = lstGuid.Contains(insertRows["QYGUID"] + "#" + insertRows["BH"]);


                if (lstGuid.Contains(insertRows["QYGUID"] + "#" + insertRows["BH"]))
                {
                    // Matching rows get dvGet passed with key column QYGUID.
                    GetDBValue(dvGet, "QYGUID", insertRows);
                }

                tb.Rows.Add(insertRows);

                foreach (XmlNode xNodePj in xNode.ChildNodes)
                {
                    if (xNodePj.Name == "项目级别_重信用列表")
                    {
                        DataRow insertRowsPj = tb.NewRow();
                        insertRowsPj["DANWEIGUID"] = strCurrDWGuid;
                        insertRowsPj["DANWEIQYGUID"] = strCurrDWName;
                        // List and detail rows use the enterprise element's DWGUID, so every level
                        // of one entry shares a QYGUID.
                        insertRowsPj["QYGUID"] = GetNodeValue(xNode, "DWGUID");
                        insertRowsPj["LXS"] = xNodePj.Attributes["LXS"].Value;
                        insertRowsPj["ZXYDJCODE"] = xNodePj.Attributes["ZXYDJCODE"].Value;
                        // Level markers match QyXinYongInfo: 1 for list rows, and 2 for the detail
                        // rows below.
                        insertRowsPj["SELECT"] = 1;
                        insertRowsPj["PJ_ISCOINCIDE"] = true;
                        
                        if (!string.IsNullOrEmpty(myType)) insertRowsPj["MYTYPE"] = myType;

                        tb.Rows.Add(insertRowsPj);

                        foreach (XmlNode xNodeGLR in xNodePj.ChildNodes)
                        {
                            DataRow insertRowsGLR = tb.NewRow();
                            insertRowsGLR["DANWEIGUID"] = strCurrDWGuid;
                            insertRowsGLR["DANWEIQYGUID"] = strCurrDWName;
                            insertRowsGLR["QYGUID"] = GetNodeValue(xNode, "DWGUID");
                            insertRowsGLR["ZXYDJCODE"] = xNodePj.Attributes["ZXYDJCODE"].Value;
                            insertRowsGLR["LXS"] = xNodePj.Attributes["LXS"].Value;
                            // Missing SJDWDM or SJDWMC attributes throw here; the delete has not
                            // run yet.
                            insertRowsGLR["SJDWDM"] = xNodeGLR.Attributes["SJDWDM"].Value;
                            insertRowsGLR["SJDWMC"] = xNodeGLR.Attributes["SJDWMC"].Value;
                            insertRowsGLR["SELECT"] = 2;
                            insertRowsGLR["PJ_ISCOINCIDE"] = true;
                            if (!string.IsNullOrEmpty(myType)) insertRowsGLR["MYTYPE"] = myType;

                        // Each detail row is added right after the one before it, so details
                        // follow their list row in the table.
                        tb.Rows.Add(insertRowsGLR);
                        }

                    }
                }

            }

            // The old rows are cleared only now that every level is built, so an exception partway
            // through leaves them in place.
            //清空原企业信用数据
            if (string.IsNullOrEmpty(myType))
            {
                // Without myType the delete clears every row for this enterprise, whatever its
                // MYTYPE, before the insert.
                db.ExecuteNonQuery(@"DELETE FROM TB_SCXM_QYPM WHERE DANWEIQYGUID=@qyguid AND DWGUID=@danweiguid", new { qyguid = strCurrDWGuid, danweiguid = strCurrDWGuid.Split('★')[0] });
            }
            else
            {
                // With myType, e.g. "2", only rows with MYTYPE "2" are removed, so rows of other
                // types stay next to the new ones.
                db.ExecuteNonQuery(@"DELETE FROM TB_SCXM_QYPM WHERE DANWEIQYGUID=@qyguid AND DWGUID=@danweiguid and MYTYPE=@mytype", new { qyguid = strCurrDWGuid, danweiguid = strCurrDWGuid.Split('★')[0], mytype = myType });

            }
            // All levels go in one batch into TB_SCXM_QYPM, the table read and cleared above.
            db.InsertBatch("TB_SCXM_QYPM", tb);
        }
    }
}
