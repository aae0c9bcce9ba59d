/*
 * Runs a technical-document conformity check for a bid project and turns the outcome into per-site
 * flags and a detail table. DoCheck chooses a path by TechCheckNewInterface. The new path sends an
 * encrypted JSON request, with bidder and tendering-party names, to a method invoked by
 * reflection, then writes the returned JSON into the temp folder. The old path sends a similar
 * request through GetCheckListResult. GetResult reads that JSON file or the PROJECT_QB table of an
 * .edb database, and on most paths stores the database path in GlobalQingBiao.gPro.DBPath.
 * GetDetailData reads from that path through GetTechCheckResult, so GetResult has to run first.
 */
using Alvorio.Data;
using Alvorio.QB.QingBiaoModel;
using RenmeTra.AccurateBid.Core.Common;
using AlvorioWinLib.Common;
using RenmeTra.AccurateBid.Core.Contracts;
using RenmeTra.AccurateBid.Core.Entities;
using RenmeTra.AccurateBid.Core.Enums;
using RenmeTra.AccurateBid.Core.Helpers;
using RenmeTra.AccurateBid.Core.Models;
using RenmeTra.Bizlogic;
using RenmeTra.Bizlogic.@global;
using RenmeTra.Bizlogic.Common;
using static RenmeTra.Bizlogic.Golobal;
using RenmeTra.Modules.Core.Events;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace RenmeTra.AccurateBid.Core.CheckBS
{
    /// <summary>
    /// The attribute tags this check with the name "TechCheck".
    /// </summary>
    [CheckBS(name: "TechCheck")]
    public class TechCheckClass : CheckBSBase
    {
        /// <summary>
        /// Used only by ShowMsg to publish user-facing messages.
        /// </summary>
        private readonly IEventAggregator _aggregator;

        /// <summary>
        /// Key handed to Trip3DES.EncryptString for every request JSON built in GetCheckList,
        /// GetCheckListResult and GetCheckResultNew.
        /// </summary>
        private string key = "<3des-key>";
        /// <summary>
        /// Copied into AlvorioValue of every request model sent through reflection.
        /// </summary>
        private string ABValue = "<anbiao-auth-value>";
        /// <summary>
        /// Passed as the second DB constructor argument whenever an .edb database is opened, in
        /// GetResult and GetTechCheckResult.
        /// </summary>
        private string SqlValue = "<db-password>";

        public TechCheckClass(ICheckBSManage checkBSManage, TBContext context, IEventAggregator aggregator) : base(checkBSManage, context)
        {
            _aggregator = aggregator;
        }

        /// <summary>
        /// Returns true and sets IsTecCheck even when the request fails, because both helpers catch
        /// their own exceptions and return an empty result.
        /// </summary>
        public override bool DoCheck(CheckParamModel checkParams)
        {
            if (checkParams.TechCheckNewInterface)
            {
                String result = this.GetCheckResultNew(checkParams);
                // The file name written here is the one GetResult reads back. A failed request
                // returns an empty string, so an empty file is written and any older result in
                // that file is overwritten.
                StreamWriter sw = new StreamWriter(checkParams.TBTempPath + "技术文件符合性返回结果.json");
                sw.Write(result);
                sw.Close();
            }
            else
            {
                // The dictionary returned on this path is not kept.
                this.GetCheckListResult(checkParams);
            }
            GlobalQingBiao.gPro.IsTecCheck = true;
            return true; 
        }

        /// <summary>
        /// On the new interface the site list comes straight from the format file: each sitename
        /// maps to itself, and a repeated sitename makes Dictionary.Add throw. Otherwise a
        /// QBCheckList request is encrypted and sent through reflection, with no try/catch, so a
        /// failure reaches the caller.
        /// </summary>
        public override Dictionary<string, string> GetCheckList(CheckParamModel checkParams)
        {
            if (checkParams.TechCheckNewInterface)
            {
                var resultNew = RenmeTra.Bizlogic.Common.JSONHelper.DeserializeObject<QBCheckResult>(File.ReadAllText(checkParams.AnbiaoFormatPath, Encoding.UTF8));
                Dictionary<string, string> list = new Dictionary<string, string>();
                foreach (var item in resultNew.anbiaoformat.sites)
                {
                    list.Add(item.sitename, item.sitename);
                }
                return list;
            }
            AnBiaoReflectionFunction reflectionFunction = new AnBiaoReflectionFunction(TBContext);
            AnBiaoJsonModel anbiaomodel = new AnBiaoJsonModel()
            {
                MethodName = "QBCheckList",
                XiaQuCode = checkParams.DQInfo,
                DQArea = checkParams.DQInfo,
                anbiaoFormatPath = checkParams.AnbiaoFormatPath,
                AlvorioValue = ABValue
            };
            // Names are added only when the format file declares a 单位名称 key.
            if (NeedCheckDanWeiName(checkParams.AnbiaoFormatPath))
            {
                List<string> DanWeiNameLst = GetDWNameListInfo(checkParams);
                anbiaomodel.DanWeiNameLst = DanWeiNameLst;
            }
            var json = JSONHelper.JsonSerializer(anbiaomodel);
            json = new Trip3DES().EncryptString(json, key);
            // The first argument names the assembly and the second the type whose method is
            // invoked with the encrypted JSON.
            return reflectionFunction.GetInvokeMethod_List("RenmeTra.AccurateBid", "RenmeTra.AccurateBid.Function.CheckTechFile", json);
        }

        /// <summary>
        /// Builds a site-name-to-flag map. The database path is taken from the branch template
        /// under TemplateSavaPath first, then from the temp folder. If neither file exists, the
        /// result is empty and DBPath keeps its previous value.
        /// </summary>
        public override Dictionary<string, int> GetResult(CheckParamModel checkParams)
        {
            Dictionary<string, int> datas = new Dictionary<string, int>();
            string dbPath = Environments.TemplateSavaPath + "分公司引入模版/符合性审查模板.edb";
            if (!File.Exists(dbPath))
            {
                dbPath = checkParams.TBTempPath + "符合性审查库.edb";
            }
            if (!File.Exists(dbPath))
            {
                return datas;
            }
            DB db = new DB(dbPath, SqlValue);
            // The query runs on both paths, but its rows are used only when the new interface is
            // off.
            String dbSql = $@"select siteName , HasValue  from PROJECT_QB";
            DataView dataGridView = db.ExecuteDataView(dbSql);
            db.CloseConn();
            //规则信息
            if (checkParams.TechCheckNewInterface)
            {
                String path = checkParams.TBTempPath + "技术文件符合性返回结果.json";
                var resultNew = RenmeTra.Bizlogic.Common.JSONHelper.DeserializeObject<QBCheckResult>(File.ReadAllText(path, Encoding.UTF8));
                // Even with no parsed result, DBPath is set so GetDetailData can still read the
                // database.
                if (resultNew == null)
                {
                    GlobalQingBiao.gPro.DBPath = dbPath;
                    return datas;
                }
                foreach (var item in resultNew.anbiaoformat.sites)
                {
                    // A site gets 0 when any of its nodes has CheckResult "符合要求", and 1 otherwise.
                    // For example, nodes with results "不符合" and "符合要求" give a count of 1, so the
                    // flag is 0. A site with no nodes gets 1.
                    int result = item.nodes.Where(errorItem => errorItem.CheckResult == "符合要求").ToList().Count > 0 ? 0 : 1;
                    // A sitename that appears twice in the JSON makes Add throw.
                    datas.Add(item.sitename,result);
                }
                GlobalQingBiao.gPro.DBPath = dbPath;
                return datas;
            }
            foreach (DataRowView item in dataGridView)
            {
                // HasValue "1" gives 1; any other text, including an empty value, gives 0.
                // Duplicate siteName rows throw.
                datas.Add(item["siteName"].ToString(), item["HasValue"].ToString() == "1" ? 1 : 0);
            }
            GlobalQingBiao.gPro.DBPath = dbPath;
            return datas;
        }

        /// <summary>
        /// Sends a QBTechCheck request carrying the Word and PDF paths, the format file and the
        /// temp folder as resultPath. Any exception, including a missing 招标文件制定.XML while gathering
        /// names, is logged, announced to the user, and turned into an empty dictionary.
        /// </summary>
        public Dictionary<string, string> GetCheckListResult(CheckParamModel checkParams)
        {
            try
            {
                AnBiaoReflectionFunction reflectionFunction = new AnBiaoReflectionFunction(TBContext);
                AnBiaoJsonModel anbiaomodel = new AnBiaoJsonModel()
                {
                    MethodName = "QBTechCheck",
                    XiaQuCode = checkParams.DQInfo,
                    DQArea = checkParams.DQInfo,
                    filePath = checkParams.TechDocPath,
                    pdfPath = checkParams.TechPDFPath,
                    anbiaoFormatPath = checkParams.AnbiaoFormatPath,
                    resultPath = checkParams.TBTempPath,
                    AlvorioValue = ABValue
                };
                if (NeedCheckDanWeiName(checkParams.AnbiaoFormatPath))
                {
                    List<string> DanWeiNameLst = GetDWNameListInfo(checkParams);
                    anbiaomodel.DanWeiNameLst = DanWeiNameLst;
                }
                var json = JSONHelper.JsonSerializer(anbiaomodel);
                json = new Trip3DES().EncryptString(json, key);
                return reflectionFunction.GetInvokeMethod_List("RenmeTra.AccurateBid", "RenmeTra.AccurateBid.Function.CheckTechFile", json);
            }
            catch (Exception ex)
            {
                Log.Error("报错" + ex.Message + Environment.NewLine + ex.StackTrace);
                ShowMsg($"说明：调用技术文件符合性失败");
                return new Dictionary<string, string>();
            }
        }

        /// <summary>
        /// Unlike the old request, this one always carries the name list from GetDWInfoListInfoNew
        /// and uses GetInvokeMethod_ListNew, which returns the raw result text. On any exception it
        /// logs, notifies the user and returns "".
        /// </summary>
        public String GetCheckResultNew(CheckParamModel checkParams)
        {
            try
            {
                AnBiaoReflectionFunction reflectionFunction = new AnBiaoReflectionFunction(TBContext);
                AnBiaoJsonModel anbiaomodel = new AnBiaoJsonModel()
                {
                    MethodName = "QBTechCheckNew",
                    XiaQuCode = checkParams.DQInfo,
                    DQArea = checkParams.DQInfo,
                    filePath = checkParams.TechDocPath,
                    pdfPath = checkParams.TechPDFPath,
                    anbiaoFormatPath = checkParams.AnbiaoFormatPath,
                    resultPath = checkParams.TBTempPath,
                    AlvorioValue = ABValue
                };
                List<string> DanWeiNameLst = GetDWInfoListInfoNew(checkParams);
                anbiaomodel.DanWeiNameLst = DanWeiNameLst;
                var json = JSONHelper.JsonSerializer(anbiaomodel);
                json = new Trip3DES().EncryptString(json, key);
                return reflectionFunction.GetInvokeMethod_ListNew("RenmeTra.AccurateBid", "RenmeTra.AccurateBid.Function.CheckTechFile", json);
            }
            catch (Exception ex)
            {
                Log.Error("报错" + ex.Message + Environment.NewLine + ex.StackTrace);
                ShowMsg($"说明：调用技术文件符合性失败");
                return "";
            }
        }

        /// <summary>
        /// 获取单位名称列表信息
        /// </summary>
        /// <param name="checkParams"></param>
        /// <returns></returns>
        private List<string> GetDWNameListInfo(CheckParamModel checkParams)
        {
            // The list starts with checkParams.TBDW. Next come the 分公司名称 segments split on ★ with
            // empty segments dropped, so "A★★B" adds A and B. Last comes each /root/DW text from
            // 清单信息.xml. Nothing is de-duplicated here. Load throws if 招标文件制定.XML is missing, and a
            // 项目信息 node without 分公司名称 throws on the attribute lookup.
            string xmlPath = checkParams.TBTempPath + "招标文件制定.XML";
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(xmlPath);
            XmlNode project = xmlDoc.SelectSingleNode("/root/项目信息");
            List<string> DWNameList = new List<string>();
            DWNameList.Add(checkParams.TBDW);
            if (project != null)
            {
                string TBDW = project.Attributes["分公司名称"].Value.ToString();
                if (!string.IsNullOrEmpty(TBDW))
                {
                    if (TBDW.Contains('★'))
                    {
                        foreach (var item in TBDW.Split('★').ToList())
                        {
                            if (!string.IsNullOrEmpty(item))
                            {
                                DWNameList.Add(item);
                            }
                        }
                    }
                    else
                        DWNameList.Add(TBDW);
                }
            }

            string qingDanXmlPath = checkParams.TBTempPath + "清单信息.xml"; // 先查询清单信息文件中是否有数据，取该条数据
            if (File.Exists(qingDanXmlPath))
            {
                XmlDocument xmlDoc1 = new XmlDocument();
                xmlDoc1.Load(qingDanXmlPath);
                foreach (XmlNode item in xmlDoc1.SelectNodes($"/root/DW"))
                {
                    DWNameList.Add(item.InnerText);
                }
            }
            return DWNameList;
        }
                
        /// <summary>
        /// 获取到单位名称列表信息
        /// </summary>
        /// <param name="checkParams"></param>
        /// <returns></returns>
        private List<string> GetDWInfoListInfoNew(CheckParamModel checkParams)
        {
            // Returns two strings: bidder names after the prefix 诉方信息★, and tendering-party names
            // after the prefix 招标方信息★, each joined by ★. For example, bidder names 甲 and 乙 give
            // "诉方信息★甲★乙".
            List<string> DanWeiNameLst = new List<string>();
            string temp = "诉方信息★";
            //1、投标单位信息
            //招标文件制定里的投标单位信息（投标单位名称）
            string xmlPath = checkParams.TBTempPath + "招标文件制定.XML";
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(xmlPath);
            XmlNode project = xmlDoc.SelectSingleNode("/root/项目信息");
            List<string> DWNameList = new List<string>();
            // The first bidder name comes from the shared CheckBSResult.BSCheckProResult.TBDW, not
            // from checkParams.TBDW as in GetDWNameListInfo.
            DWNameList.Add(CheckBSResult.BSCheckProResult.TBDW);
            if (project != null)
            {
                string TBDW = project.Attributes["分公司名称"].Value.ToString();
                if (!string.IsNullOrEmpty(TBDW))
                {
                    if (TBDW.Contains('★'))
                    {
                        foreach (var item in TBDW.Split('★').ToList())
                        {
                            if (!string.IsNullOrEmpty(item))
                            {
                                DWNameList.Add(item);
                            }
                        }
                    }
                    else
                        DWNameList.Add(TBDW);
                }
            }

            string qingDanXmlPath = checkParams.TBTempPath + "清单信息.xml"; // 先查询清单信息文件中是否有数据，取该条数据
            if (File.Exists(qingDanXmlPath))
            {
                XmlDocument xmlDoc1 = new XmlDocument();
                xmlDoc1.Load(qingDanXmlPath);
                foreach (XmlNode item in xmlDoc1.SelectNodes($"/root/DW"))
                {
                    DWNameList.Add(item.InnerText);
                }
            }
            // Distinct keeps the first occurrence of each name in its original order, so the
            // primary bidder stays first.
            DWNameList = DWNameList.Distinct().ToList();
            //拼接一下
            temp += String.Join("★", DWNameList.ToArray());
            DanWeiNameLst.Add(temp);
            //2、招标人的信息
            //基本信息里面的招标单位（招标单位名称）
            //招标文件制定（招标单位政府采购名称）
            //招标文件制定（招标人信息）
            //清单信息中招标人信息
            string temp1 = "招标方信息★";
            string qingDanXmlPath1 = checkParams.TBTempPath + "清单信息.xml";
            List<string> ZBDWNameList = new List<string>();
            if (File.Exists(qingDanXmlPath1))
            {
                XmlDocument xmlDoc1 = new XmlDocument();
                xmlDoc1.Load(qingDanXmlPath1);
                XmlNode zbrNode = xmlDoc1.SelectSingleNode($"/root/ZBRXX");
                if (zbrNode != null)
                {
                    foreach (XmlNode item in zbrNode.ChildNodes)
                    {
                        // Each child of ZBRXX contributes the text of its ZBRMC child, or "" when
                        // that child is absent.
                        ZBDWNameList.Add(GetNodeValue(item, "ZBRMC"));
                    }
                }
            }
            string basicXmlPath = checkParams.TBTempPath + "基本信息.XML";
            if (!File.Exists(basicXmlPath))
            {
                // 招标文件制定.XML is used only when 基本信息.XML is missing.
                basicXmlPath = checkParams.TBTempPath + "招标文件制定.XML";
            }
            if (File.Exists(basicXmlPath))
            {
                XmlDocument xmlDoc1 = new XmlDocument();
                xmlDoc1.Load(basicXmlPath);
                // ZFCGMBXX is consulted only when ZFCGXX is absent. A matching node that lacks the
                // 获取招标单位名称 attribute throws, because GetNamedItem returns null.
                XmlNode xmlNode = xmlDoc1.SelectSingleNode($"/root/ZFCGXX");
                if (xmlNode != null)
                {
                    string ZBDW = xmlNode.Attributes.GetNamedItem("获取招标单位名称").Value;
                    ZBDWNameList.Add(ZBDW);
                }
                else
                {
                    xmlNode = xmlDoc1.SelectSingleNode($"/root/ZFCGMBXX");
                    if (xmlNode != null)
                    {
                        string GetTBRXX = xmlNode.Attributes.GetNamedItem("获取招标单位名称").Value;
                        ZBDWNameList.Add(GetTBRXX);
                    }
                }
            }
            // The project-file lookup runs only when every other source gave no names and
            // HomePageQB is false. Any exception from it is ignored.
            if (ZBDWNameList.Count == 0)
            {
                try
                {
                    if (!_checkBSManage.HomePageQB){
                        foreach (DataRowView dr in TBContext.ProjectFileInfo.ExecuteDataView($"SELECT PROJECTFILENAME FROM ProjectFileInfo PFI LEFT JOIN ProjectFileType PFT ON PFT.PROJECTFILECODE  = PFI.ProjectFileCode WHERE  UPPER(PFT.PROJECTFILENAME) = UPPER('招标文件') AND PROJECTFILENAME LIKE '%采购人%'"))
                        {
                            ZBDWNameList.Add(dr[0].ToString());
                        }
                    }
                } catch { }
            }
            // Empty strings from missing ZBRMC nodes survive Distinct as one entry.
            ZBDWNameList = ZBDWNameList.Distinct().ToList();
            //拼接一下
            temp1 += String.Join("★", ZBDWNameList.ToArray());
            // temp1 always begins with its prefix, so the second entry is added even when no
            // tendering-party name was found.
            if (!String.IsNullOrEmpty(temp1))
                DanWeiNameLst.Add(temp1);
            return DanWeiNameLst;
        }

        /// <summary>
        /// Returns the inner text of the first child whose name matches NodeName, ignoring case. It
        /// returns "" for a null node or when no child matches.
        /// </summary>
        public string GetNodeValue(XmlNode node, string NodeName)
        {
            if (node == null)
            {
                return "";
            }
            foreach (XmlNode item in node.ChildNodes)
            {
                if (item.Name.ToLower().Equals(NodeName.ToLower()))
                {
                    return item.InnerText;
                }
            }
            return "";
        }

        public Boolean NeedCheckDanWeiName(string anbiaoFormatPath)
        {
            // Trimming the outer brackets turns a one-object JSON array into a single object; for
            // example, [{"单位名称":"x"}] becomes {"单位名称":"x"} and gives true. Only the presence of
            // the key matters, not its value.
            Dictionary<string, string> dictionary = RenmeTra.Bizlogic.Common.JSONHelper.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(anbiaoFormatPath).TrimStart('[').TrimEnd(']'));

            return dictionary.ContainsKey("单位名称");
        }

        /// <summary>
        /// Both paths show the same table under the key 技术文件符合性. The new interface uses
        /// XQPropertiesView, with the temp folder as Tip and column names left as they are. The old
        /// interface uses DataView filtered by node tag on the 文件名 header, with translated column
        /// headers.
        /// </summary>
        public override Dictionary<string, CheckDetailDataModel> GetDetailData(CheckParamModel checkParams)
        {
            Dictionary<string, CheckDetailDataModel> list = new Dictionary<string, CheckDetailDataModel>();
            CheckDetailDataModel model = new CheckDetailDataModel();
            if (checkParams.TechCheckNewInterface)
            {
                model.ViewName = "XQPropertiesView";
                model.Tip = checkParams.TBTempPath;
  
                model.DetailDataTable = GetTechCheckResult(checkParams);
                model.ReplaceHeaderDictioanry = GetResultColumnHeader(checkParams);
                list["技术文件符合性"] = model;
                return list;
            }
            model.ViewName = "DataView";
            model.DataMode = CheckDetailDataMode.FilterByNodeTag_DataTable;
            model.DetailDataTable = GetTechCheckResult(checkParams);
            model.FilterHeaderName = "文件名";
            model.ReplaceHeaderDictioanry = GetResultColumnHeader(checkParams);
            list["技术文件符合性"] = model;
            return list;
        }

        /// <summary>
        /// 获取指定列名替换对应的名称
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, string> GetResultColumnHeader(CheckParamModel checkParams)
        {
            // For the new interface each column maps to itself. Otherwise the same columns get
            // Chinese display headers. The note column and the added 招标项目名称 column have no entry.
            if (checkParams.TechCheckNewInterface)
            {
                return new Dictionary<string, string>()
                {
                    { "id", "id" },
                    { "siteName", "siteName" },
                    {"describe","describe" },
                    { "kind", "kind" },
                    { "rule", "rule" },
                    { "remark", "remark" },
                    {"type","type" },
                    { "value","value" }
                };
            }
            return new Dictionary<string, string>()
            {
                { "id", "编号" },
                { "siteName", "附件名称" },
                {"describe","检查点" },
                { "kind", "审查类型" },
                { "rule", "判断条件" },
                { "remark", "结果说明" },
                {"type","判别结果" },
                { "value","结果" }
            };
        }

        /// <summary>
        /// 获取检查结果例如：错别字-包围
        /// </summary>
        /// <returns></returns>
        private DataTable GetTechCheckResult(CheckParamModel checkParams)
        {
            // Reads from GlobalQingBiao.gPro.DBPath, which GetResult sets. Any failure, from
            // opening the database to the XML lookups in ReplaceTechFileName, is logged and
            // returns null.
            try
            {
                DB db = new DB(GlobalQingBiao.gPro.DBPath, SqlValue);
                string dbsql = $@"select id ,siteName , describe , kind , rule , remark , type , value , note from project_qb";
                DataView dataGridView = db.ExecuteDataView(dbsql);
                db.CloseConn();
                return ReplaceTechFileName(checkParams, dataGridView);
            }
            catch (Exception ex)
            {
                Log.Error("报错"+ ex.Message + Environment.NewLine + ex.StackTrace);
                return null;
            }
        }


        /// <summary>
        /// 在对话框输出提示信息
        /// </summary>
        /// <param name="Message"></param>
        protected void ShowMsg(string Message)
        {
            // Sends the text through the aggregator's MessageSentEvent for whatever view displays
            // messages.
            _aggregator.GetEvent<MessageSentEvent>().Publish(Message);
        }


        /// <summary>
        /// 把属性值更改为文件名称
        /// </summary>
        /// <param name="dvOrg"></param>
        private DataTable ReplaceTechFileName(CheckParamModel checkParams, DataView dvOrg)
        {

            // Adds a 招标项目名称 column and fills it row by row from 招标文件制定.XML. Load throws if the
            // file is missing, and that exception is caught by GetTechCheckResult.
            string ABFilePath = checkParams.TBTempPath + "招标文件制定.XML";

            //加载对应的XML文件信息
            XmlDocument xmlBiDoc = new XmlDocument();
            xmlBiDoc.Load(ABFilePath);  //加载投标的文件信息


            // ToTable keeps the view's row order, so row i of dt matches row i of dvOrg, which the
            // loop below relies on.
            DataTable dt = dvOrg.ToTable();

            //新增一个字段
            dt.Columns.Add(new DataColumn("招标项目名称"));
                 
            XmlNode xmlprojectInfo = xmlBiDoc.SelectSingleNode("/root/项目信息");  //获取项目信息
            string projectName = "";

            //判断是否存在
            if (xmlprojectInfo != null)
            {
                // Falls back to 政府采购基本信息/@项目名称, and then to "", when 项目信息 is absent. This value is
                // the default for rows whose file node is not found.
                projectName = xmlprojectInfo.Attributes["项目名称"].Value.ToString();
            }
            else
            {
                XmlNode xmlZFInfo = xmlBiDoc.SelectSingleNode("/root/政府采购基本信息");  //获取项目信息
                if (xmlZFInfo != null)
                {
                    projectName = xmlZFInfo.Attributes["项目名称"].Value.ToString();
                }
            }

            //创建数据源
            for (int i = 0; i < dvOrg.Count; i++)
            {
                //文件节点

                XmlNode xmlFileNode = xmlBiDoc.SelectSingleNode($"/root/投标文件制定/投标文件/投标文件[@文件名='{dvOrg[i]["siteName"].ToString()}']");
                // When the exact siteName has no 投标文件 entry, names ending in .pdf, .docx or .doc
                // are retried without the extension, so "技术标.pdf" is looked up as "技术标". The
                // extension test is case-sensitive, so ".PDF" is not stripped.
                if(xmlFileNode == null)
                {
                    if (dvOrg[i]["siteName"].ToString().EndsWith(".pdf") || dvOrg[i]["siteName"].ToString().EndsWith(".docx") || dvOrg[i]["siteName"].ToString().EndsWith(".doc"))
                    {
                        string name = Path.GetFileNameWithoutExtension(dvOrg[i]["siteName"].ToString());
                        xmlFileNode = xmlBiDoc.SelectSingleNode($"/root/投标文件制定/投标文件/投标文件[@文件名='{name}']");
                    }
                }
                
               
                //判断xml文件节点是否存在
                if (xmlFileNode != null)
                {
                    // A matched file node supplies its own 项目名称, which takes precedence over the
                    // project-level name.
                    dt.Rows[i]["招标项目名称"] = (xmlFileNode.Attributes["项目名称"].Value.ToString());
                }
                else
                {
                    dt.Rows[i]["招标项目名称"] = projectName;
                }
            }

            return dt;
        }
    }
}
