/*
 * Creates, opens, updates and queries a bid project kept as a database file in a working folder,
 * with each file's content stored on disk and described by rows in TBFiles. CreateProject fills a
 * copy of the template database from an IZBFileInfo and zips it to the project path. OpenProject
 * unzips a project, upgrades its schema and moves stored blobs into saveData folders. ImportDYFile
 * then applies a later revision (ZBDYTimes) to the open project. All data-access helpers open a
 * new ProjectDB on ProjectFile, so Init and then CreateProject or OpenProject must run before the
 * file, PDF, signature and tech-document methods, which share the TemplateSavaPath/TemplateTmpPath
 * folder layout.
 */
using Alvorio.Data;
using AlvorioWinLib.Common;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Core.Contracts;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.Core.Enums;
using RenmeTra.Bizlogic.Exceptions;
using RenmeTra.Bizlogic.Proxy;
using RenmeTra.Bizlogic.Util.Extensions;
using static RenmeTra.Bizlogic.Golobal;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Xml;

namespace RenmeTra.Bizlogic.@global
{
    /// <summary>
    /// Implements IProjectFileInfo. Many members are virtual, so a subclass can replace single
    /// steps such as CheckProjectArea, OpenProjectExtLogic or GetListData while keeping the rest of
    /// the create and open flow.
    /// </summary>
    public class ProjectFileInfo : IProjectFileInfo
    {
        /// <summary>
        /// Stored by Init. Every member that reaches BasicDB, FileOpi, QDContext, CAContext or the
        /// progress events dereferences it, so Init has to run before any of them.
        /// </summary>
        public ITBContext context;

        /// <summary>
        /// Backs IsAutoSaveProject. SaveProject reads it to choose SowType.None rather than
        /// SowType.Save when it starts the progress bar.
        /// </summary>
        protected bool m_IsAutoSaveProject;

        /// <summary>
        /// Replaced twice during CreateProject: first by a temporary object, then by the
        /// ProjectInfor row read back from the database. OpenProject loads it the same way, and
        /// GetXiangMuBMFromPBZB can change XiangMuBM in memory only.
        /// </summary>
        protected ProjectInfor m_currentProject;

        /// <summary>
        /// This field and the collection fields after it are assigned only through their property
        /// setters. When a field is null, its property getter returns a new empty instance without
        /// storing it, so entries added to that returned collection are lost.
        /// </summary>
        private Dictionary<string, string> _dicWaterItems;

        private List<Dictionary<string, string>> _HyInfoConfig;

        private List<Dictionary<string, string>> _PaymentConfig;

        private Dictionary<string, string> _dicGetHytems;

        private List<Dictionary<string, string>> _ZiLiaoSelectConfig;

        private List<Dictionary<string, string>> _SetControlConfig;

        private Dictionary<string, string> _MsgShowConfig;

        private List<Dictionary<string, string>> _MsgTipsConfig;

        private List<Dictionary<string, string>> _lstQDTabPages;

        /// <summary>
        /// Empty string means the value has not been looked up yet; EconDisplayType fills it on
        /// first read.
        /// </summary>
        private string m_EconDisplayType = "";

        /// <summary>
        /// Written by webBrowser_DocumentCompleted as the page's where attribute prefixed with "
        /// and ". AsyncInitNetZiLiao resets it before each navigation and then passes it to
        /// UpdateNetZiLiaoState.
        /// </summary>
        private string tblwhere = "";

        /// <summary>
        /// Holds the TableName body attribute of the last loaded HTML page. AsyncInitNetZiLiao
        /// clears it before each page, so a page without the attribute leaves it empty.
        /// </summary>
        private string TableName = "";
        /// <summary>
        /// Recomputed on every read of PbzbPath; it only holds the last returned path.
        /// </summary>
        private string m_PbzbPath;

        /// <summary>
        /// null means not computed yet. IXSXF fills it once, either from BasicDB.IsSXF or with
        /// "1"/"0" from PBZB.xml. Assigning null through the setter forces a new computation.
        /// </summary>
        private string m_IXSXF;

        /// <summary>
        /// Created on first use by NavigateBrowser and reused for every page. Its dynamic type
        /// makes Navigate, Document and InvokeScript bind at run time.
        /// </summary>
        private dynamic webBrowser;

        /// <summary>
        /// Polled every 100 ms by AsyncInitNetZiLiao. It is cleared before each navigation and set
        /// in the finally block of webBrowser_DocumentCompleted, so a script error still ends the
        /// wait.
        /// </summary>
        private bool isLoadComplete;

        /// <summary>
        /// Runs the query on every read, with no caching. It returns the first column of the first
        /// ProjectInfor row as a string.
        /// </summary>
        public string FetchHuiYuanInfoDate => ExecuteToString("select FetchHuiYuanInfoDate from ProjectInfor");

        /// <summary>
        /// Path of the working database that every data-access helper opens. After a create or open
        /// it is TemplatePath\Project plus the database's extension.
        /// </summary>
        public string ProjectFile { get; set; }

        public bool IsAutoSaveProject { get => m_IsAutoSaveProject; set => m_IsAutoSaveProject = value; }

        public ProjectInfor CurrentProject { get => m_currentProject; set => m_currentProject = value; }

        public string EconDisplayType
        {
            get
            {
                // The value is cached after the first lookup. Setting an empty string makes the
                // next read query StepMenuState again.
                if (string.IsNullOrEmpty(m_EconDisplayType))
                {
                    // "3" is kept when StepMenuState has no row whose NaviName is "工程量清单".
                    var navi = "3";
                    var dv = GetStepMenuState();
                    dv.RowFilter = "NaviName='工程量清单'";
                    if (dv.Count > 0)
                        navi = dv[0]["NaviDisplayType"].ToString();
                    m_EconDisplayType = navi;
                }
                return m_EconDisplayType;
            }
            set => m_EconDisplayType = value;
        }

        /// <summary>
        /// 当前招标范本是否使用技术标手动制作
        /// </summary>
        public bool IsUseTechManualMake
        {
            get
            {
                // Reads the FB list on every call. It is true only when a row whose FBCode equals
                // the project's UseZBTempCode has IsUseTechManualMake exactly "1". An empty list
                // or no matching row gives false.
                var fbList = BasicDB.Instance.OpenFBList();
                fbList.RowFilter = "FBCode='" + CurrentProject.UseZBTempCode + "'";
                return fbList.Count > 0 && !string.IsNullOrEmpty(fbList[0]["IsUseTechManualMake"].ToString()) && fbList[0]["IsUseTechManualMake"].ToString() == "1";
            }
        }

        /// <summary>
        /// 查看是否为安标清标
        /// </summary>
        public virtual bool IsAnBiaoQB
        {
            get
            {
                //获取招标文件里面是否包含anbiaoformat.txt文件或者精简版导出的文件格式配置表
                var anbiaoFileName = "";
                // Only the newest revision is checked: the highest ZBDYTimes goes to
                // GetFilePathByFileType for FileType 912. For that type, GetFilePathByFileType
                // skips its fallback to other revisions.
                int maxDYTimes = this.ExecuteToInt("select max(ZBDYTimes) from TBFiles");
                var path = this.GetFilePathByFileType("912", out anbiaoFileName, maxDYTimes);
                // True when the ProjectInforEx key "anbiaoformat1" has a value, or when a 912 file
                // (anbiaoformat.txt or .json, stored by CreateProject and ImportDYFile) exists on
                // disk. GetFilePathByFileType returns null or "" when nothing is found, and both
                // count as absent.
                return !string.IsNullOrEmpty(this.GetProjectInforEx("anbiaoformat1")) || !string.IsNullOrEmpty(path);
            }
        }

        /// <summary>
        /// 作为路径，替换掉文件路径中非法字符
        /// </summary>
        public virtual string ProjectName
        {
            get
            {
                // ReplaceFileName makes GCMC usable as a path segment before any shortening.
                string ret = ComFunction.ReplaceFileName(CurrentProject.GCMC);
                if (context.BasicDB.GCMCSubLength > 0 && ret.Length > context.BasicDB.GCMCSubLength)
                {
                    //工程名称前后截取
                    int halfLength = context.BasicDB.GCMCSubLength / 2;
                    string firstStr = ret.Substring(0, halfLength);
                    string lastStr = ret.Substring(ret.Length - halfLength, halfLength);
                    return firstStr + "..." + lastStr;
                }
                else
                {
                    return ret;
                }

            }
        }

        /// <summary>
        /// MergeWithWater chooses its merge path by whether this dictionary has any entries.
        /// </summary>
        public Dictionary<string, string> dicWaterItems { get => _dicWaterItems ?? new Dictionary<string, string>(); set => _dicWaterItems = value; }

        public List<Dictionary<string, string>> HyInfoConfig { get => _HyInfoConfig ?? new List<Dictionary<string, string>>(); set => _HyInfoConfig = value; }

        public List<Dictionary<string, string>> PaymentConfig { get => _PaymentConfig ?? new List<Dictionary<string, string>>(); set => _PaymentConfig = value; }


        public Dictionary<string, string> dicGetHytems { get => _dicGetHytems ?? new Dictionary<string, string>(); set => _dicGetHytems = value; }

        public List<Dictionary<string, string>> ZiLiaoSelectConfig { get => _ZiLiaoSelectConfig ?? new List<Dictionary<string, string>>(); set => _ZiLiaoSelectConfig = value; }

        public List<Dictionary<string, string>> SetControlConfig { get => _SetControlConfig ?? new List<Dictionary<string, string>>(); set => _SetControlConfig = value; }

        public Dictionary<string, string> MsgShowConfig { get => _MsgShowConfig ?? new Dictionary<string, string>(); set => _MsgShowConfig = value; }

        public List<Dictionary<string, string>> MsgTipsConfig { get => _MsgTipsConfig ?? new List<Dictionary<string, string>>(); set => _MsgTipsConfig = value; }

        public List<Dictionary<string, string>> lstQDTabPages { get => _lstQDTabPages ?? new List<Dictionary<string, string>>(); set => _lstQDTabPages = value; }

        public ProjectFileInfo()
        {
        }

        /// <summary>
        /// Only stores the context; no other state is set up here.
        /// </summary>
        public void Init(ITBContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// 新建工程
        /// </summary>
        /// <param name="ProjectName"></param>
        /// <param name="zbInfo"></param>
        public virtual void CreateProject(string ProjectName, IZBFileInfo zbInfo)
        {
            // Builds a new project in steps reported from 20 to 100. It copies the template
            // database into TemplatePath, fills its tables from zbInfo, zips the database to
            // ProjectName and reloads CurrentProject. The finally block always closes the shared
            // connection and ends the progress display, including on failure.
            context.FireDoProcess("新建工程", 20);
            context.ProjectFilePathName = ProjectName; //保存工程名称位置

            // A temporary object used only for the values needed before the database exists. It is
            // replaced at the end by the row read back from ProjectInfor.
            m_currentProject = new ProjectInfor();
            m_currentProject.XiangMuMC = zbInfo.XiangMuMC;
            m_currentProject.XiangMuBM = zbInfo.XiangMuBM;
            m_currentProject.GCBH = zbInfo.BiaoDuanBM;
            m_currentProject.GCMC = zbInfo.BiaoDuanMC;
            // Reloads area and template settings first, because GetProjectDBVersion and the
            // BasicDB flags read below (JiaMi, IsNeedRelate, Bid_TB_NeedUseMapUrl) depend on them.
            context.BasicDB.ReloadBasinInfo(zbInfo.AreaName, zbInfo.UseZBTempCode);
            // Empties the working folder, so any working files of a project opened earlier in
            // TemplatePath are removed before the template is copied in.
            DirectoryOpi.TruncateDirPath(Environments.TemplatePath, true);
            ProjectFile = Environments.TemplatePath + "\\Project.db3";
            // Retries the template copy every 100 ms until Project.db3 exists. No retry limit is
            // set.
            while (!File.Exists(ProjectFile))
            {
                context.CopyTemplateDB(ProjectFile);
                Thread.Sleep(100);
            }
            //保存项目信息表
            Database db = GetDataBase();
            // Rows created through GetCommonDataRow with db and conn share this one connection.
            // The ExecuteNonQuery calls, including those inside InsertFiles, open their own
            // ProjectDB on the same file.
            DbConnection conn = db.CreateConnection();
            try
            {
                conn.Open();
                CommonDataRow oRow;
                byte[] ekeyHash = null;
                // ProjectInfor gets a single row here. OpenProject, ImportDYFile and the reload at
                // the end of this method address that row with key ID 1.
                oRow = GetCommonDataRow("ProjectInfor", db, conn);
                oRow["XiangMuMC"] = m_currentProject.XiangMuMC;
                oRow["XiangMuBM"] = m_currentProject.XiangMuBM;
                oRow["GCBH"] = zbInfo.BiaoDuanBM;
                oRow["GCMC"] = m_currentProject.GCMC;
                oRow["JSDW"] = zbInfo.JianSheDW;
                oRow["ZBDL"] = zbInfo.ZhaoBiaoDL;
                oRow["AreaName"] = zbInfo.AreaName; //地方信息
                oRow["XMType"] = zbInfo.ProjectType;
                oRow["BiaoDuanType"] = zbInfo.BiaoDuanType;
                oRow["UseZBTempCode"] = zbInfo.UseZBTempCode;
                oRow["UseZBTempName"] = zbInfo.UseZBTempName;
                // Stores the schema version this build targets for the area and template.
                // CheckDBVersion compares it against the target when the project is opened.
                oRow["DBVersion"] = GetProjectDBVersion(zbInfo.AreaName, zbInfo.UseZBTempCode);
                oRow["TBDW"] = context.TBDW;

                // A template name containing "资格预审" or "资格审查" sets IsZGYS to "1". OpenProject
                // turns that into context.IsNoZGYS = false.
                if (zbInfo.UseZBTempName.Contains("资格预审") || zbInfo.UseZBTempName.Contains("资格审查"))
                    //资格预审模板
                    oRow["IsZGYS"] = "1";
                else
                    oRow["IsZGYS"] = "0";
                oRow["BanBenHao"] = zbInfo.Version;
                oRow["UseZBFileGuid"] = zbInfo.ZBGuid;
                // The invariant culture keeps the timestamp format independent of the machine's
                // regional settings.
                oRow["CreateDate"] = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                // TechAB is written only when it is non-empty, and is normalised: "1" stays "1"
                // and any other non-empty value becomes "0".
                if (zbInfo.TechAB != "")
                    oRow["TechAB"] = zbInfo.TechAB == "1" ? "1" : "0";
                if (!string.IsNullOrEmpty(zbInfo.IsAllowZGYS))
                    oRow["IsZGHS"] = zbInfo.IsAllowZGYS;
                oRow["TechPFLX"] = zbInfo.TechPFLX;
                oRow["ZBMoBanFileName"] = zbInfo.ZBMoBanFileName;
                oRow["ZBQDFileName"] = zbInfo.ZBQDFileName;
                oRow["ZBQDPDFFileName"] = zbInfo.ZBQDPDFFileName;
                oRow["ZBDYFileName"] = zbInfo.ZBDYFileName;
                // A new GUID per created project; ImportDYFile never rewrites this column, so it
                // survives later revisions.
                string guid = Guid.NewGuid().ToString();
                oRow["CreateGuid"] = guid;
                oRow["PlatFormCode"] = zbInfo.PlatFormCode;
                oRow["ZBFileCAType"] = zbInfo.ZBFileCAType;
                oRow.Insert();

                context.FireDoProcess("新建工程", 30);
                //保存招标文件

                DataView dv = zbInfo.GetZBFileTender();

                // Each tender file from zbInfo is copied from TmpPath/ZB into the ZBGuid folder
                // with FileCatalog "-1" and revision 0, through the path-based InsertFiles
                // overload.
                foreach (DataRowView dr in dv)
                {
                    InsertFiles(dr["FileName"].ToString(),
                        dr["RealName"].ToString(),
                        zbInfo.TmpPath + "/ZB/" + dr["FileName"].ToString(),
                        dr["FileType"].ToString(),
                        dr["FileLX"].ToString(), "-1", db, conn, zbInfo.ZBGuid, 0, dr["SignatureType"].ToString());
                }
                //保存评估细则
                InsertFiles("PBZB.xml", "PBZB.xml",
                    zbInfo.TmpPath + "/ZB/PBZB.xml",
                    "199", "0", "-1", db, conn, zbInfo.ZBGuid);

                //保存工程量清单
                if (File.Exists(zbInfo.TmpPath + "/ZB/EcoMain.xml"))
                {
                    // EcoMain.xml is stored under the name "工程量清单.xml" with FileType 99. Its raw
                    // bytes are also kept in ekeyHash, so a copy can be written to TemplatePath
                    // after the project zip is built.
                    InsertFiles("工程量清单.xml", "工程量清单.xml", zbInfo.TmpPath + "/ZB/EcoMain.xml", "99", "0", "-1", db, conn, zbInfo.ZBGuid);
                    ekeyHash = File.ReadAllBytes(zbInfo.TmpPath + "/ZB/EcoMain.xml");
                }
                // Optional files use fixed FileTypes: anbiaoformat.txt and anbiaoformat.json are
                // both 912, which IsAnBiaoQB looks for, and Intelligent.xml is 913. A file missing
                // from TmpPath/ZB is simply not stored.
                if (File.Exists(zbInfo.TmpPath + "/ZB/anbiaoformat.txt"))
                {
                    InsertFiles("anbiaoformat.txt", "anbiaoformat.txt", zbInfo.TmpPath + "/ZB/anbiaoformat.txt", "912", "0", "-1", db, conn, zbInfo.ZBGuid);
                }

                if (File.Exists(zbInfo.TmpPath + "/ZB/anbiaoformat.json"))
                {
                    InsertFiles("anbiaoformat.json", "anbiaoformat.json", zbInfo.TmpPath + "/ZB/anbiaoformat.json", "912", "0", "-1", db, conn, zbInfo.ZBGuid);
                }

                if (File.Exists(zbInfo.TmpPath + "/ZB/Intelligent.xml"))
                {
                    InsertFiles("Intelligent.xml", "Intelligent.xml", zbInfo.TmpPath + "/ZB/Intelligent.xml", "913", "0", "-1", db, conn, zbInfo.ZBGuid);
                }

                // Progress steps through the build: 35 bid files, 40 forms, 50 keys, 60 CAD, 70
                // net material, 80 tech tree, 85 control details, 90 packaging.
                context.FireDoProcess("新建工程", 35);
                //保存投标文件
                DataView tbInfo = zbInfo.GetTBFileTender();
                // Holds the extra multi-file uploads. Whether it is empty decides below whether
                // DisplayType 10 entries get a file row and a form row.
                DataView tbOtherInfo = zbInfo.GetTBFileTenderOther();
                foreach (DataRowView dr in tbInfo)
                {
                    byte[] binFile = null;
                    // DisplayType 31 entries never get a file row. DisplayType 10 entries are
                    // skipped only when there are no extra uploads, so the default multi-file
                    // container row exists only alongside extra uploads.
                    if ((dr["DisplayType"].ToString() == "10" && tbOtherInfo.Count == 0) ||
                        dr["DisplayType"].ToString() == "31")
                        //如果有多文件上传且设置了受润函授权委托书等，则不需要创建默认多文件需要上传的合同文件（没有设置时需要创建）
                        continue;
                    // DisplayType 3 rows keep binFile null, so InsertFiles inserts the row but
                    // writes no file for them.
                    if (dr["DisplayType"].ToString() != "3")
                        //技术标图纸文件不保存字节文件
                        binFile = dr["BinFile"] as byte[];
                    // These rows get FileType 0 and no ZBGuid, so the byte-array overload writes
                    // the content into the entry's FileCatalog folder.
                    InsertFiles(dr["FileName"].ToString(), dr["RealName"].ToString(), binFile, "0", dr["FileLX"].ToString(), dr["FileCatalog"].ToString(), db, conn);
                }

                foreach (DataRowView dr in tbOtherInfo)
                {
                    byte[] binFile = null;
                    binFile = dr["BinFile"] as byte[];
                    // Extra uploads are stored with FileLX "0" under their own FileCatalog, with
                    // content taken from BinFile.
                    InsertFiles(dr["FileName"].ToString(), dr["RealName"].ToString(), binFile, "0", "0", dr["FileCatalog"].ToString(), db, conn);
                }

                //保存投标所需材料目录及格式要求
                context.FireDoProcess("新建工程", 40);
                // Adds one TBFileForm row per tender entry. It uses the same DisplayType 10 rule
                // as the file loop above, but unlike that loop it keeps DisplayType 31 entries.
                foreach (DataRowView dr in zbInfo.GetTBFileTender())
                {
                    if (dr["DisplayType"].ToString() == "10" && tbOtherInfo.Count == 0)
                        //没有多文件上传时，不需要创建默认多文件需要上传的合同文件目录
                        continue;
                    oRow = GetCommonDataRow("TBFileForm", db, conn);
                    oRow["FileName"] = dr["RealName"];
                    oRow["FileLX"] = dr["FileLx"];
                    oRow["FileCatalog"] = dr["FileCatalog"];
                    oRow["DisplayType"] = dr["DisplayType"];
                    oRow["IsNeedQianZhang"] = dr["IsNeedQianZhang"];
                    oRow.Insert();
                }

                //更新招标文件的FileGuid
                ExecuteNonQuery("update TBFiles set FileGuid=@FileGuid where ZBDYTimes=0 and FileType<>0", new
                {
                    FileGuid = zbInfo.ZBGuid
                });

                context.FireDoProcess("新建工程", 50);
                //保存招投标公钥
                oRow = GetCommonDataRow("ZBRPubKey", db, conn);
                // With BasicDB.JiaMi at 2 or more, an empty encryption key aborts the creation.
                // The finally block still closes the connection, and the partly filled Project.db3
                // stays in TemplatePath until the next truncation.
                if (BasicDB.Instance.JiaMi >= 2 && string.IsNullOrEmpty(zbInfo.ZBREncryptPublicKey))
                {
                    throw new Exception("您使用的招标文件加密证书有误，请联系代理！");
                }
                // The keys arrive base64-encoded and are stored as bytes. Convert.FromBase64String
                // throws on malformed or null input, which aborts the creation through the
                // rethrowing catch.
                oRow["ZBREncryptPubKey"] = Convert.FromBase64String(zbInfo.ZBREncryptPublicKey);
                oRow["ZBRPubKey"] = Convert.FromBase64String(zbInfo.ZBRPublicKey);
                oRow["ZBRQianMingBase64"] = Convert.FromBase64String(zbInfo.ZBRQianMingBase64);
                oRow.Insert();


                context.FireDoProcess("新建工程", 60);

                // 保存电子招标书信息
                XmlNode cadNodes = zbInfo.GetZBFileCAD();
                // CADFile is emptied before it is rebuilt. Each top-level node becomes a depth-1
                // row keyed by its Xh. Each child becomes a depth-2 row whose Realxh is the
                // parent's Xh, a dot and the child's NO; for example Xh 2 and NO 3 give "2.3".
                ExecuteNonQuery("delete from CADFile");
                foreach (XmlNode node in cadNodes.ChildNodes)
                {
                    oRow = GetCommonDataRow("CADFile", "RealName", db, conn);
                    oRow["RealName"] = node.Attributes["MuLuName"].Value;
                    oRow["NodeDepth"] = "1";
                    oRow["IsDaoRu"] = "0";
                    oRow["MotherXh"] = node.Attributes["Xh"].Value;
                    oRow["Realxh"] = node.Attributes["Xh"].Value;
                    oRow["ZBDYTimes"] = 0;
                    oRow.Insert();
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        oRow = GetCommonDataRow("CADFile", "RealName", db, conn);
                        oRow["RealName"] = childNode.Attributes["CADTenderName"].Value;
                        oRow["FileName"] = childNode.Attributes["CADFileName"].Value;
                        oRow["NodeDepth"] = "2";
                        oRow["IsDaoRu"] = "1";
                        oRow["MotherXh"] = node.Attributes["Xh"].Value;
                        oRow["Realxh"] = node.Attributes["Xh"].Value + "." + childNode.Attributes["NO"].Value;
                        oRow["ZBDYTimes"] = 0;
                        // A CADFileLx of "9" sets IsUrl to "1". For other entries the file bytes
                        // are read from TmpPath/ZB below.
                        oRow["IsUrl"] = childNode.Attributes["CADFileLx"].Value == "9" ? "1" : "0";

                        if (oRow["IsUrl"] == "0")
                        {
                            byte[] binFile = null;
                            string cadPath = zbInfo.TmpPath + "/ZB/" + childNode.Attributes["CADTenderName"].Value;
                            // The CAD file name comes from the tender XML. The file is read only
                            // if its full path resolves inside TmpPath/ZB and it exists; otherwise
                            // BinFile is stored as null.
                            if (IsUnderFolder(zbInfo.TmpPath + "/ZB/", cadPath) && File.Exists(cadPath))
                            {
                                binFile = File.ReadAllBytes(cadPath);
                            }
                            oRow["BinFile"] = binFile;
                        }

                        oRow.Insert();
                    }
                }
                //保存网络资料
                context.FireDoProcess("新建工程", 70);

                XmlNode netFileNodes = zbInfo.GetNetFile();
                // Builds a two-level NetZiLiao tree. Parent rows carry NetType and an empty
                // BeiZhu; child rows carry the Remark attribute as BeiZhu. A missing attribute
                // throws, because .Value is read directly.
                foreach (XmlNode node in netFileNodes.ChildNodes)
                {
                    oRow = oRow = GetCommonDataRow("NetZiLiao", "CLMC", db, conn);
                    oRow["CLMC"] = node.Attributes["ZLMC"].Value;
                    oRow["CLBM"] = node.Attributes["ZLLX"].Value;
                    oRow["Depth"] = "1";
                    oRow["NetType"] = node.Attributes["NetType"].Value;
                    oRow["BeiZhu"] = "";
                    oRow.Insert();
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        oRow = GetCommonDataRow("NetZiLiao", "CLMC", db, conn);
                        oRow["CLMC"] = childNode.Attributes["ZLMC"].Value;
                        oRow["CLBM"] = childNode.Attributes["ZLLX"].Value;
                        oRow["Depth"] = "2";
                        oRow["BeiZhu"] = childNode.Attributes["Remark"].Value;
                        oRow.Insert();

                    }
                }

                //保存技术标文件目录
                context.FireDoProcess("新建工程", 80);

                //获取技术标章节标题
                DataView dvPS = zbInfo.GetTBFileTender();
                // The title of the tech tree root is the RealName of the first tender entry with
                // DisplayType 1, 17 or 37. "施工组织设计" is kept when there is no such entry.
                dvPS.RowFilter = "DisplayType ='1' or DisplayType ='17' or DisplayType ='37'";
                string psys = "施工组织设计";
                if (dvPS.Count > 0)
                {
                    psys = dvPS[0]["RealName"].ToString();
                }
                //技术标目录树
                oRow = GetCommonDataRow("TechTreeList", "BookMark", db, conn);
                oRow["NodeName"] = psys;
                oRow["NodeType"] = "0";
                oRow["NodeDepth"] = "0";
                oRow["BookMark"] = Guid.NewGuid().ToString();
                oRow["FileType"] = "1";
                oRow["NodePage"] = "0";
                oRow["IsZBHave"] = "1";
                oRow.Insert();

                // The fixed depth-1 nodes are NodeType 1 here, NodeType 2 next, then 3 and 4 after
                // the scoring items. GetListData and GetUnBandedTechNode look at the NodeType 2
                // branch.
                oRow = GetCommonDataRow("TechTreeList", "BookMark", db, conn);
                oRow["NodeName"] = "编制说明";
                oRow["NodeType"] = "1";
                oRow["NodeDepth"] = "1";
                oRow["BookMark"] = Guid.NewGuid().ToString();
                oRow["FileType"] = "1";
                oRow["NodePage"] = "0";
                oRow["IsZBHave"] = "1";
                oRow.Insert();

                oRow = GetCommonDataRow("TechTreeList", "BookMark", db, conn);
                oRow["NodeName"] = "正文内容";
                oRow["NodeType"] = "2";
                oRow["NodeDepth"] = "1";
                oRow["BookMark"] = Guid.NewGuid().ToString();
                oRow["FileType"] = "1";
                oRow["NodePage"] = "0";
                oRow["IsZBHave"] = "1";
                oRow.Insert();


                DataView dvTechPS = zbInfo.GetTechPS();
                // Reads the FileCatalog of the tech entry from the TBFileForm rows inserted above,
                // so the form loop has to run before this query.
                string fileCatalog = ExecuteToString("select FileCatalog from TBFileForm where DisplayType in (1,17,37)");
                if (!string.IsNullOrEmpty(fileCatalog) && BasicDB.Instance.Bid_TB_NeedUseMapUrl)
                {
                    // When the area flag Bid_TB_NeedUseMapUrl is set and a catalog was found, only
                    // scoring items whose MapUrl contains that catalog and whose PFDMapDesp is not
                    // "1" become depth-2 nodes. Otherwise every row of GetTechPS is used.
                    dvTechPS.RowFilter = "MapUrl like '%" + fileCatalog + "%' and PFDMapDesp<>'1'";
                }
                foreach (DataRowView dcr in dvTechPS)
                {
                    // Each scoring item becomes a depth-2 chapter, NodeType 2, named from PSYS.
                    // GetListData uses these rows to decide whether the tech entry is generated.
                    oRow = GetCommonDataRow("TechTreeList", "BookMark", db, conn);
                    oRow["NodeName"] = dcr["PSYS"];
                    oRow["NodeType"] = "2";
                    oRow["NodeDepth"] = "2";
                    oRow["BookMark"] = Guid.NewGuid().ToString();
                    oRow["FileType"] = "1";
                    oRow["NodePage"] = "0";
                    oRow["IsZBHave"] = "1";
                    oRow.Insert();
                }

                oRow = GetCommonDataRow("TechTreeList", "BookMark", db, conn);
                oRow["NodeName"] = "其他内容";
                oRow["NodeType"] = "3";
                oRow["NodeDepth"] = "1";
                oRow["BookMark"] = Guid.NewGuid().ToString();
                oRow["FileType"] = "1";
                oRow["NodePage"] = "0";
                oRow["IsZBHave"] = "1";
                oRow.Insert();

                // The "附件部分" node is the only node built here with FileType 2; the others use 1.
                oRow = GetCommonDataRow("TechTreeList", "BookMark", db, conn);
                oRow["NodeName"] = "附件部分";
                oRow["NodeType"] = "4";
                oRow["NodeDepth"] = "1";
                oRow["BookMark"] = Guid.NewGuid().ToString();
                oRow["FileType"] = "2";
                oRow["NodePage"] = "0";
                oRow["IsZBHave"] = "1";
                oRow.Insert();

                // Builds the scoring relations only when the area needs them. InsertRelateInfo
                // creates its own rows, so the oRow passed in is not changed.
                if (context.BasicDB.IsNeedRelate)
                {
                    //保存评分办法关联章节。
                    InsertRelateInfo(zbInfo, oRow);
                }

                context.FireDoProcess("新建工程", 85);
                //保存控标细则

                XmlNode kbNode = zbInfo.GetKBInfo();
                // Control details are optional. Without a KB node, TBYiLanBiao keeps whatever rows
                // the template database already had.
                if (kbNode != null)
                {
                    ExecuteNonQuery("delete from TBYiLanBiao");
                    foreach (XmlNode node in kbNode.ChildNodes)
                    {
                        oRow = GetCommonDataRow("TBYiLanBiao", db, conn);
                        oRow["MC"] = node.Attributes["MC"].Value;
                        oRow["DW"] = node.Attributes["DW"].Value;
                        oRow["Type"] = node.Attributes["Type"].Value;
                        oRow["AttributeBeiZhu"] = node.Attributes["AttributeBeiZhu"].Value;
                        // istblr and kbinfotype are optional attributes. IsTblr later reports true
                        // when any row has Istblr set.
                        if (node.Attributes["istblr"] != null)
                        {
                            oRow["Istblr"] = node.Attributes["istblr"].Value;
                        }
                        if (node.Attributes["kbinfotype"] != null)
                        {
                            oRow["XFType"] = node.Attributes["kbinfotype"].Value;
                        }
                        oRow.Insert();
                    }
                }

                //保存其它控标信息            
                foreach (DataRowView dcr in zbInfo.GetZBExInfo())
                {
                    // SaveProjectExInfor skips its reserved key names, so those keys from the
                    // tender are never stored in ProjectInforEx.
                    SaveProjectExInfor(dcr["KeyName"].ToString(), dcr["Value"].ToString());
                }

                // Runs after the ex-info loop, because it reads the "ismultqd" key that the loop
                // stores in ProjectInforEx.
                InsertMutipleQDFiles(zbInfo);

                // The database is copied to ZTBProjectDB.db3 and only that copy goes into the
                // archive, under the same password OpenProject passes to UnZipFile. File contents
                // under TemplateSavaPath are not added here.
                context.FileOpi.Copy(Environments.TemplatePath + "\\Project.db3", Environments.TemplatePath + "\\ZTBProjectDB.db3");
                context.ZipFile.MakeZipFile(Environments.TemplatePath + "\\", new string[] { Environments.TemplatePath + "\\ZTBProjectDB.db3" }, Environments.TemplatePath + "\\tmp.zip", 6, "<project-zip-password>");
                context.FireDoProcess("新建工程", 90);

                // Deletes any file already at ProjectName first, so creating a project over an
                // existing path replaces it.
                FileOpi.Delete(ProjectName);
                context.FileOpi.Copy(Environments.TemplatePath + "\\tmp.zip", ProjectName);
                FileOpi.Delete(Environments.TemplatePath + "\\tmp.zip");
                FileOpi.Delete(Environments.TemplatePath + "\\ZTBProjectDB.db3");

                #region 更新工程信息                

                // Reloads CurrentProject from the ProjectInfor row with ID 1, so it reflects every
                // column written above, including DBVersion and CreateGuid.
                CommonDataRow2<ProjectInfor> prjRow = new ProjectDB2<ProjectInfor>(ProjectFile).GetCommonDataRow("ProjectInfor", new DataField("ID", typeof(string), 1));
                prjRow.Init();
                m_currentProject = prjRow.POCO_Entity;
                #endregion

                // 这里必须要调用关闭招标文件，否则文件file对象会被占用，直接删除报错
                zbInfo.Close();

                // Keeps the original EcoMain bytes as "招标工程量清单.xml" in TemplatePath. The Exists
                // call on TemplatePath comes first to ensure the folder is there.
                if (ekeyHash != null && ekeyHash.Length > 0)
                {
                    DirectoryOpi.Exists(Environments.TemplatePath);
                    File.WriteAllBytes(Environments.TemplatePath + "\\招标工程量清单.xml", ekeyHash);
                }
                context.CanExpQD = true;

                context.FireDoProcess("即将打开工程文件中，请稍候", 100);

                return;
            }
            catch
            {
                throw; // 改为throw，可以回退到我们在上一层进行了判断和提示，否则这里提示的是错误信息，而不是提示信息
            }
            finally
            {
                // Runs on success and on failure alike; FireProcessEnd closes the progress display
                // that the FireDoProcess calls advanced.
                conn.Close();
                context.FireProcessEnd();
            }
        }

        /// <summary>
        /// 打开工程
        /// </summary>
        /// <param name="FileName"></param>
        /// <returns></returns>
        public virtual bool OpenProject(string FileName, bool IfNewPrj = false)
        {
            // Opens in a fixed order: unzip to FileTmpPath, copy the database under a GUID name,
            // load ProjectInfor, check area and template, move the database to TemplatePath,
            // restore saveData, upgrade the schema, move blobs to files, then reload area, bill,
            // multi-bill and net-material state. It returns false only when CheckProjectArea or
            // OpenProjectExtLogic refuses. Other failures propagate, and the finally block always
            // ends the progress display.
            try
            {
                if (!IfNewPrj)//保存工程再打开工程时，重复初始化报错。
                {
                    context.FireInitProcessBar("打开工程", 0, 100);
                }
                context.ProjectFilePathName = FileName; //刷新工程名称位置

                string TmpPath = Environments.FileTmpPath;
                // FileTmpPath is emptied first, so leftovers of an earlier open cannot be taken
                // for this project's database or saveData.
                RenmeTra.Bizlogic.Common.DirectoryOpi.TruncateDirPath(TmpPath, true);

                try
                {
                    // Any unzip failure, including a wrong password, is reported as "文件已经损坏!" with
                    // the original exception as its inner exception.
                    context.ZipFile.UnZipFile(FileName, TmpPath, "<project-zip-password>");
                }
                catch (Exception ex)
                {
                    throw new Exception("文件已经损坏!", ex);
                }
                string saveDataPath = "";
                // Scans the unzipped files. A name containing ".zip" after its first character is
                // the saveData archive. A .db3 or .accdb file becomes ProjectFile; if several
                // exist, the one enumerated last wins.
                foreach (string tmpFile in Directory.GetFiles(TmpPath))
                {
                    if (tmpFile.ToLower().IndexOf(".zip") > 0)
                    {
                        saveDataPath = tmpFile;
                        continue;
                    }
                    if (tmpFile.ToLower().EndsWith(".db3"))
                    {
                        ProjectFile = tmpFile;
                    }
                    if (tmpFile.ToLower().EndsWith(".accdb"))
                    {
                        ProjectFile = tmpFile;
                    }
                }
                // The database is copied to a sibling file named with a new GUID, and ProjectFile
                // is switched to it. For example, ...\ZTBProjectDB.db3 becomes ...\<guid>.db3.
                if (File.Exists(ProjectFile))
                {
                    var fileName = Path.GetFileNameWithoutExtension(ProjectFile);
                    var newFile = ProjectFile.Replace(fileName, Guid.NewGuid().ToString());
                    File.Copy(ProjectFile, newFile);
                    ProjectFile = newFile;
                }

                // Without an embedded archive, saveData is expected as a plain folder inside the
                // unzip directory.
                if (string.IsNullOrEmpty(saveDataPath))
                {
                    saveDataPath = TmpPath + "\\saveData";
                }

                #region 更新工程信息                

                // Loads the ProjectInfor row with ID 1 into CurrentProject. TBDW is then mirrored
                // into context.
                CommonDataRow2<ProjectInfor> prjRow = new ProjectDB2<ProjectInfor>(ProjectFile).GetCommonDataRow("ProjectInfor", new DataField("ID", typeof(string), 1));
                prjRow.Init();
                m_currentProject = prjRow.POCO_Entity;

                context.TBDW = m_currentProject.TBDW;//临时保存文件编制单位
                #endregion

                // A refusal returns false before TemplatePath is touched, so the working folder of
                // any previously opened project stays intact.
                if (!CheckProjectArea())
                {
                    return false;
                }

                //将数据库文件转移到模板目录
                TmpPath = Environments.TemplatePath;
                RenmeTra.Bizlogic.Common.DirectoryOpi.Exists(Environments.TemplateSavaPath);
                RenmeTra.Bizlogic.Common.DirectoryOpi.Exists(Environments.TemplateTmpPath);
                string sb_fileName = "Project" + System.IO.Path.GetExtension(ProjectFile);
                context.FireDoProcess("打开工程", 40);
                RenmeTra.Bizlogic.Common.DirectoryOpi.TruncateDirPath(TmpPath, true);
                File.Move(ProjectFile, TmpPath + "\\" + sb_fileName);

                //投标文件数据文件操作
                if (!string.IsNullOrEmpty(saveDataPath) && saveDataPath.ToLower().IndexOf(".zip") > 0)
                {
                    // A zipped saveData is moved to TemplatePath\saveDate.zip, unpacked into
                    // TemplatePath\saveData and then deleted. This inner UnZipFile call passes no
                    // password.
                    if (FileOpi.Exists(saveDataPath))
                    {
                        FileOpi.Delete(TmpPath + "\\saveDate.zip");
                        File.Move(saveDataPath, TmpPath + "\\saveDate.zip");
                        try
                        {
                            context.ZipFile.UnZipFile(TmpPath + "\\saveDate.zip", TmpPath + "\\saveData");
                            File.Delete(TmpPath + "\\saveDate.zip");
                        }
                        catch (Exception)
                        {

                            throw;
                        }
                    }
                }
                else if (Directory.Exists(saveDataPath))
                {
                    // A plain saveData folder is copied into TemplatePath after
                    // TemplatePath\saveData has been cleared.
                    DirectoryOpi.TruncateDirPath(TmpPath + "\\saveData", false);
                    DirectoryOpi.Copy(saveDataPath, TmpPath, true);
                }

                FileOpi.Delete(ProjectFile);

                context.FireDoProcess("检查工程文件版本", 60);
                //检查数据文件结构，是否修复
                ProjectFile = Environments.TemplatePath + "\\" + sb_fileName;

                // Runs the upgrade scripts on the moved database before any other query is made on
                // it, comparing against the version stored in the project.
                CheckDBVersion(ProjectFile, this.m_currentProject.DBVersion);
                // This DB object is used only for the blob migration and is closed straight after
                // it.
                DB db = new ProjectDB(ProjectFile).GetProjectDB();

                //将投标文件转移为文件存储方式
                RenmeTra.Bizlogic.Common.DirectoryOpi.Exists(TmpPath + "\\tmp");
                RenmeTra.Bizlogic.Common.DirectoryOpi.Exists(TmpPath + "\\saveData\\Tech");
                context.FireDoProcess("打开工程", 80);

                // Writes BinFile and PDFFile blobs out into the saveData folders and clears them
                // in the database.
                SwitchDBToFileMode(db, TmpPath);
                db.CloseConn();

                // These steps run in order: fill XiangMuBM from PBZB.xml if it is missing, reload
                // area settings with the template code, initialise the bill context, then set the
                // multi-bill type.
                this.GetXiangMuBMFromPBZB();
                context.BasicDB.ReloadBasinInfo(context.DQInfo, CurrentProject.UseZBTempCode);
                context.QDContext.QDInit(CurrentProject);
                this.InitMutipleQDInfo();

                //小程序模板
                context.CopyTempCtyle();

                //下载网络资料
                AwaitAsyncInitNetZiLiao();

                // Hook for subclasses; the base version returns true. A false result aborts the
                // open after all data has already been loaded.
                if (!this.OpenProjectExtLogic())
                {
                    return false;
                }

                context.IsOpened = true;
                // IsZGYS was set at creation from the template name; any value other than 1 counts
                // as not prequalification.
                if (this.m_currentProject.IsZGYS == 1)
                {
                    context.IsNoZGYS = false;
                }
                else
                {
                    context.IsNoZGYS = true;
                }
                context.CanExpQD = true;
                context.FireDoProcess("打开成功", 100);
                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                context.FireProcessEnd();
            }
        }

        protected virtual void SwitchDBToFileMode(DB db, string TmpPath)
        {
            // Moves file content held as blobs in TBFiles into TemplatePath\saveData. Rows with a
            // FileGuid go to saveData\<FileGuid>, other rows to saveData itself. Rows are read
            // with the newest revision first.
            string pdftpj_path = TmpPath + "\\saveData";
            //先校验saveData文件夹是否有tmp数据文件，有则覆盖到对应文件夹后再删除原tmp
            DataView finfo = db.ExecuteDataView("select ID,FileName,RealName,FileGuid,BinFile,PDFFile from TBFiles order by ZBDYTimes desc", null);
            foreach (DataRowView fdrv in finfo)
            {
                string tarDir = string.IsNullOrEmpty(fdrv["FileGuid"].ToString()) ? pdftpj_path : pdftpj_path + "\\" + fdrv["FileGuid"].ToString();
                // Both candidate paths must stay inside saveData. If either leaves it, the row is
                // skipped entirely, including its PDF blob.
                if (!IsUnderFolder(pdftpj_path, tarDir + "\\" + fdrv["RealName"].ToString()) ||
                    !IsUnderFolder(pdftpj_path, pdftpj_path + "\\" + fdrv["RealName"].ToString()))
                    continue;
                RenmeTra.Bizlogic.Common.DirectoryOpi.Exists(tarDir);
                byte[] filebin = fdrv["BinFile"] as byte[];
                // A non-empty BinFile is written to disk and then set to null in the database, so
                // the migration does not repeat on the next open. The update runs through
                // ExecuteNonQuery on a separate connection to the same file.
                if (filebin != null && filebin.Length != 0)
                {
                    File.WriteAllBytes(tarDir + "\\" + fdrv["RealName"].ToString(), filebin);
                    ExecuteNonQuery("update TBFiles set BinFile=null where ID=@ID", new { ID = fdrv["ID"] });
                }
                else
                {
                    // Without a blob, a row with a FileGuid whose file sits only in the saveData
                    // root is moved into its FileGuid folder. Files already in place are left
                    // alone.
                    if (!string.IsNullOrEmpty(fdrv["FileGuid"].ToString()))
                    {
                        if (!System.IO.File.Exists(tarDir + "\\" + fdrv["RealName"].ToString()))
                        {
                            if (System.IO.File.Exists(pdftpj_path + "\\" + fdrv["RealName"].ToString()))
                                //没有guid路径文件，并且存在根saveData目录，转移生成对应guid文件
                                RenmeTra.Bizlogic.Common.FileOpi.Move(pdftpj_path + "\\" + fdrv["RealName"].ToString(), tarDir + "\\" + fdrv["RealName"].ToString());
                        }
                    }
                }
                // A PDFFile blob is written as "<RealName>.pdf" next to the content and then
                // cleared in the same way.
                filebin = fdrv["PDFFile"] as byte[];
                if (filebin != null && filebin.Length != 0)
                {
                    File.WriteAllBytes(tarDir + "\\" + fdrv["RealName"].ToString() + ".pdf", filebin);
                    ExecuteNonQuery("update TBFiles set PDFFile=null where ID=@ID", new { ID = fdrv["ID"] });
                }
            }

            //把其它材料文件中的缓存数据文件转移走（卡宾标书右侧TabIndex=10，但FileCatalog不是-1的需转移）
            DataView dvTbForm = db.ExecuteDataView("select * from TBFileForm where DisplayType=11", null);
            foreach (DataRowView drv in dvTbForm)
            {
                string fn = drv["FileName"].ToString();
                string fcl = drv["FileCatalog"].ToString();
                if (db.ExecuteToInt("select count(*) from TBFiles where RealName=@RealName and FileCatalog=@FileCatalog", new
                {
                    RealName = fn,
                    FileCatalog = fcl
                }) == 0)
                    continue;
                // A folder named FileName plus "库" receives the files extracted from the table.
                string quyfilepath = pdftpj_path + "\\" + fn + "库";
                if (!IsUnderFolder(pdftpj_path, quyfilepath) ||
                    !IsUnderFolder(pdftpj_path, pdftpj_path + "\\" + fcl + "\\" + fn) ||
                    !IsUnderFolder(pdftpj_path, pdftpj_path + "\\" + fn))
                    continue;
                RenmeTra.Bizlogic.Common.DirectoryOpi.Exists(quyfilepath);
                string yfFile = pdftpj_path + "\\" + fcl + "\\" + fn;
                if (!System.IO.File.Exists(yfFile))
                    //file不存在，移动预览文件
                    yfFile = pdftpj_path + "\\" + fn;
                if (System.IO.File.Exists(yfFile))
                {
                    //自定义表格普通表格和本地表格类型解析xml文件内容
                    try
                    {
                        DataTable dt = new DataTable();
                        dt.ReadXml(yfFile);
                        // Only tables with a "bin" column are rewritten. GetLHTTable writes each
                        // bin into the "库" folder, and the XML is replaced by an LHTXY table with
                        // schema and no bin data. Already converted files lack "bin" and stay
                        // unchanged.
                        if (dt.Columns.Contains("bin"))
                        {
                            DataTable lhTxydt = GetLHTTable(quyfilepath, yfFile);
                            // The table is written with schema into memory, and the stream is read
                            // back from position 0 into a buffer of its full length.
                            MemoryStream stream = new MemoryStream();
                            lhTxydt.WriteXml(stream, XmlWriteMode.WriteSchema);
                            stream.Position = 0;
                            byte[] buffer = new byte[stream.Length];
                            stream.Read(buffer, 0, buffer.Length);
                            // The result is always written under the FileCatalog folder, even when
                            // the source was the copy in the saveData root.
                            System.IO.File.WriteAllBytes(pdftpj_path + "\\" + fcl + "\\" + fn, buffer);
                        }
                    }
                    catch { }
                }
            }
        }

        protected virtual bool CheckProjectArea()
        {

            #region 更新工程信息
            // The project passes when context.DQInfo equals the software's area or its alias,
            // ignoring case, or appears as a SoftWare entry of GetSoftWares. Otherwise the refusal
            // is logged, a message names the matching software when one is known, and false is
            // returned.
            var allareas = BasicDB.GetdvAreaSouse();
            var zbarea = context.DQInfo;
            var softwarearea = BasicDB.GetSoftWareArea(context.Area, allareas);
            var aliasarea = BasicDB.GetSoftWareArea(context.BasicDB.AreaAliasName, allareas);
            var dv = context.BasicDB.GetSoftWares();
            dv.RowFilter = "SoftWare ='" + zbarea + "'";
            if (zbarea.ToUpper() != softwarearea.ToUpper() && zbarea.ToUpper() != aliasarea.ToUpper() && dv.Count <= 0)
            {
                Golobal.Log.Error("此投标文件制作软件不能打开此文件 - 招标文件地区:" + zbarea);
                string zbsoftwarename = BasicDB.GetSoftWareName(zbarea, allareas);
                MsgBox.ShowInformation(string.Format("此投标文件制作软件不能打开此文件，请选择{0}投标文件制作软件!", string.IsNullOrEmpty(zbsoftwarename) ? "对应的" : "【" + zbsoftwarename + "】"));
                // Progress is pushed to 100 before the refusal is returned.
                context.FireDoProcess("", 100);
                return false;
            }

            // The template check applies only when the local FB list is not empty. In that case
            // the project's UseZBTempCode must appear as an FBCode, or the open is refused.
            var FBlistview = BasicDB.Instance.OpenFBList();
            if (FBlistview.Count > 0)
            {//本地范本文件不为空时验证范本文件
                FBlistview.RowFilter = "FBCode='" + CurrentProject.UseZBTempCode + "'";
                if (FBlistview.Count == 0)
                {
                    Golobal.Log.Info("UseZBTempCode：" + CurrentProject.UseZBTempCode);
                    MsgBox.ShowInformation("目前版本不支持接受该招标文件，请联系客服人员！");
                    context.FireDoProcess("", 100);
                    return false;
                }
            }
            #endregion
            return true;
        }

        public virtual bool SaveProject(string ProjectName, bool isAutoSave)
        {
            // The progress style comes from the IsAutoSaveProject property, while error reporting
            // depends on the isAutoSave argument; the two are independent of each other.
            var sowType = IsAutoSaveProject ? ProcessEventArgs.SowType.None : ProcessEventArgs.SowType.Save;
            context.FireInitProcessBar("保存工程中...", 0, 100, sowType);

            // Without a working database there is nothing to save: the method returns false
            // without a message and closes the progress display.
            if (!File.Exists(ProjectFile))
            {
                context.FireProcessEnd();
                return false;
            }
            try
            {
                // Packing is handed to ZtbSaveProxy, with a fresh GUID scratch folder under
                // FileTmpPath. A non-empty ErrorInfo is turned into an exception, so it takes the
                // same logging and message path as a thrown error.
                var ret = new ZtbSaveProxy().SaveProject(ProjectName, ProjectFile, Environments.FileTmpPath + "\\" + Guid.NewGuid().ToString(), Environments.TemplatePath);
                if (!string.IsNullOrEmpty(ret.ErrorInfo))
                {
                    throw new Exception(ret.ErrorInfo);
                }
                return true;
            }
            catch (Exception ex)
            {
                Golobal.Log.Error("保存出错", ex);
                // Manual saves show the error message, while auto saves only log it. Both return
                // false, and the finally block completes the progress display.
                if (!isAutoSave)
                {
                    MsgBox.ShowError("保存工程失败:" + ex.Message + "！");
                }
                return false;
            }
            finally
            {
                context.FireDoProcess("保存工程", 100);
                context.FireProcessEnd();
            }
        }

        public virtual void ImportDYFile(IZBFileInfo dyFileInfo, int dyNum, DataTable tbFileChgInfo)
        {
            // Applies revision dyNum of the tender to the open project. It overwrites
            // ProjectInfor, adds the revision's tender files, resets work tied to the changes in
            // tbFileChgInfo, then rebuilds TBFileForm, keys, CAD, net material, control details
            // and ex-info. Unlike CreateProject, every row goes through its own connection.
            Golobal.Log.Info("导入答疑 - " + dyFileInfo.ZBGuid);
            CommonDataRow oRow = null;
            // The old keys are removed first; the revision's keys are inserted in step 4.
            ExecuteNonQuery("delete from ZBRPubKey");

            // Updates the existing ProjectInfor row with key 1 in place. Init loads it before
            // fields are overwritten, so columns not set here, such as TBDW, DBVersion and
            // CreateGuid, keep their values.
            oRow = GetCommonDataRow("ProjectInfor");
            oRow.R_KeyField.FieldValue = 1;
            oRow.Init();
            oRow["XiangMuMC"] = dyFileInfo.XiangMuMC;
            oRow["XiangMuBM"] = dyFileInfo.XiangMuBM;
            oRow["GCBH"] = dyFileInfo.BiaoDuanBM;
            oRow["GCMC"] = dyFileInfo.BiaoDuanMC;
            oRow["JSDW"] = dyFileInfo.JianSheDW;
            oRow["ZBDL"] = dyFileInfo.ZhaoBiaoDL;
            oRow["XMType"] = dyFileInfo.ProjectType;
            oRow["BiaoDuanType"] = dyFileInfo.BiaoDuanType;
            oRow["AreaName"] = dyFileInfo.AreaName;

            if (dyFileInfo.UseZBTempName.Contains("资格预审") || dyFileInfo.UseZBTempName.Contains("资格审查"))
                //资格预审模板
                oRow["IsZGYS"] = "1";
            else
                oRow["IsZGYS"] = "0";
            oRow["BanBenHao"] = dyFileInfo.Version;
            oRow["UseZBFileGuid"] = dyFileInfo.ZBGuid;
            oRow["CreateDate"] = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo);
            // Unlike CreateProject, TechAB is copied as it is rather than normalised to "1" or
            // "0".
            if (dyFileInfo.TechAB != "")
                oRow["TechAB"] = dyFileInfo.TechAB;
            if (!string.IsNullOrEmpty(dyFileInfo.IsAllowZGYS))
                oRow["IsZGHS"] = dyFileInfo.IsAllowZGYS;
            oRow["TechPFLX"] = dyFileInfo.TechPFLX;
            oRow["ZBMoBanFileName"] = dyFileInfo.ZBMoBanFileName;
            oRow["ZBQDFileName"] = dyFileInfo.ZBQDFileName;
            oRow["ZBQDPDFFileName"] = dyFileInfo.ZBQDPDFFileName;
            oRow["ZBDYFileName"] = dyFileInfo.ZBDYFileName;
            oRow["PlatFormCode"] = dyFileInfo.PlatFormCode;
            oRow["ZBFileCAType"] = dyFileInfo.ZBFileCAType;
            oRow.Update();

            // 1.更新招标文件数据
            DataView tbInfo = dyFileInfo.GetZBFileTender();
            byte[] binFile = null;
            // Tender files are stored with ZBDYTimes equal to dyNum. The path overload first
            // deletes any row with the same FileName, FileType, catalog and revision, so importing
            // the same revision twice replaces its files.
            foreach (DataRowView dr in tbInfo)
            {
                InsertFiles(dr["FileName"].ToString(),
                    dr["RealName"].ToString(),
                    dyFileInfo.TmpPath + "/ZB/" + dr["FileName"].ToString(),
                    dr["FileType"].ToString(),
                    dr["FileLX"].ToString(), "-1", dyFileInfo.ZBGuid, dyNum, dr["SignatureType"].ToString());
            }

            //保存评估细则
            InsertFiles("PBZB.xml", "PBZB.xml",
                dyFileInfo.TmpPath + "/ZB/PBZB.xml",
                "199", "0", "-1", dyFileInfo.ZBGuid, dyNum);

            // 保存工程量清单
            if (File.Exists(dyFileInfo.TmpPath + "/ZB/EcoMain.xml"))
            {
                InsertFiles("工程量清单.xml", "工程量清单.xml", dyFileInfo.TmpPath + "/ZB/EcoMain.xml", "99", "0", "-1", dyFileInfo.ZBGuid, dyNum);
            }
            if (File.Exists(dyFileInfo.TmpPath + "/ZB/anbiaoformat.txt"))
            {
                InsertFiles("anbiaoformat.txt", "anbiaoformat.txt", dyFileInfo.TmpPath + "/ZB/anbiaoformat.txt", "912", "0", "-1", dyFileInfo.ZBGuid, dyNum);
            }

            if (File.Exists(dyFileInfo.TmpPath + "/ZB/anbiaoformat.json"))
            {
                InsertFiles("anbiaoformat.json", "anbiaoformat.json", dyFileInfo.TmpPath + "/ZB/anbiaoformat.json", "912", "0", "-1", dyFileInfo.ZBGuid, dyNum);
            }

            if (File.Exists(dyFileInfo.TmpPath + "/ZB/Intelligent.xml"))
            {
                InsertFiles("Intelligent.xml", "Intelligent.xml", dyFileInfo.TmpPath + "/ZB/Intelligent.xml", "913", "0", "-1", dyFileInfo.ZBGuid, dyNum);
            }

            context.FireDoProcess("更新基本信息", 20);
            // 2.更新投标所需材料目录及格式要求
            DataView tbFileChgInfoView = new DataView(tbFileChgInfo);
            // For each changed requirement, the existing bid file with that RealName and catalog
            // and FileType "0" is deleted, then the work tied to its DisplayType is reset.
            tbFileChgInfoView.RowFilter = "NeedChange=true";
            foreach (DataRowView dr in tbFileChgInfoView)
            {
                DeleteFiles(dr["RealName"].ToString(), dr["FileCatalog"].ToString(), "0");

                // DisplayType 1 or 17: tech PDFs, page bindings, nodes not taken from the tender
                // and TechTreeList1 are cleared, and the saved Tech folder is emptied. DisplayType
                // 37 does not take this branch.
                if (dr["DisplayType"].ToString() == "1" || dr["DisplayType"].ToString() == "17")
                {
                    ExecuteNonQuery("delete from TechPDFFile");
                    ExecuteNonQuery("update TechTreeList set FileName=null, NodePage=0");
                    ExecuteNonQuery("delete from TechTreeList where isZBHave<>1");
                    ExecuteNonQuery("delete from TechTreeList1");
                    RenmeTra.Bizlogic.Common.DirectoryOpi.TruncateDirPath(Environments.TemplateSavaPath + "\\Tech", false);

                }
                else if (dr["DisplayType"].ToString() == "3" || dr["DisplayType"].ToString() == "12")
                {
                    // DisplayType 3 or 12: every TBFiles row with FileType 330, 105 or 108 is
                    // removed along with its file in the catalog folder.
                    DeleteFilesByFileType("FileType=330");
                    DeleteFilesByFileType("FileType=105");
                    DeleteFilesByFileType("FileType=108");
                }
                else if (dr["DisplayType"].ToString() == "4")
                {
                    // DisplayType 4: EconHWQingDanCS is emptied.
                    ExecuteNonQuery("delete from EconHWQingDanCS");
                }
                else if (dr["DisplayType"].ToString() == "11")
                {
                    // DisplayType 11: the folder named RealName plus "库" under TemplateSavaPath is
                    // emptied.
                    RenmeTra.Bizlogic.Common.DirectoryOpi.TruncateDirPath(Environments.TemplateSavaPath + dr["RealName"].ToString() + "库", false);
                }
                else if (dr["DisplayType"].ToString() == "9" || dr["DisplayType"].ToString() == "19")
                {
                    // DisplayType 9 or 19: every TBYiLanBiao Value is reset to empty. This runs
                    // before step 6 copies old values back, so those values come back empty as
                    // well.
                    ExecuteNonQuery("update TBYiLanBiao set Value = ''");
                }
            }

            DataView dvNewForm = dyFileInfo.GetTBFileTender();
            // The second pass re-adds a file row for every change other than "删除". The new tender
            // list is filtered on RealName, DisplayType and FileCatalog to find the replacement
            // entry.
            tbFileChgInfoView.RowFilter = "NeedChange=true and ChangeDesc<>'删除'";
            for (int i = 0; i < tbFileChgInfoView.Count; i++)
            {
                dvNewForm.RowFilter = "RealName='" + tbFileChgInfoView[i]["RealName"].ToString() + "' and DisplayType='" + tbFileChgInfoView[i]["DisplayType"].ToString() + "' and FileCatalog='" + tbFileChgInfoView[i]["FileCatalog"].ToString() + "'";

                byte[] chgBinFile = null;
                string fileType = "0";
                string fileLX = "0";
                string fileCatalog = "";
                string fileName = "";
                string realName = "";
                if (dvNewForm.Count > 0)
                {
                    // DisplayType 3 gets an empty array, so InsertFiles inserts only the row.
                    // Other types take the new entry's BinFile.
                    if (dvNewForm[0]["DisplayType"].ToString() == "3")
                    {
                        chgBinFile = new byte[] { };
                    }
                    else
                    {
                        chgBinFile = dvNewForm[0]["BinFile"] as byte[];
                    }

                    fileLX = dvNewForm[0]["FileLX"].ToString();
                    fileCatalog = dvNewForm[0]["FileCatalog"].ToString();
                    fileName = dvNewForm[0]["FileName"].ToString();
                    realName = dvNewForm[0]["RealName"].ToString();
                }
                else
                {
                    //修改过的没有 图纸数据库数据 故临时处理
                    chgBinFile = Encoding.Default.GetBytes("");

                    // When the new tender list has no match, the change view itself is narrowed to
                    // that RealName, and its first row supplies the catalog and the name.
                    tbFileChgInfoView.RowFilter = "NeedChange=true and ChangeDesc<>'删除' and RealName='" + tbFileChgInfoView[i]["RealName"].ToString() + "'";
                    fileCatalog = tbFileChgInfoView[0]["FileCatalog"].ToString();
                    fileName = tbFileChgInfoView[0]["RealName"].ToString();
                    realName = tbFileChgInfoView[0]["RealName"].ToString();
                }

                // All these rows get FileType "0", no ZBGuid and revision 0, so their content is
                // written under the catalog folder.
                InsertFiles(fileName, realName, chgBinFile, fileType, fileLX, fileCatalog, "", 0);
            }

            context.FireDoProcess("更新投标材料", 40);
            // 3.保存投标所需材料
            tbInfo = dyFileInfo.GetTBFileTender();
            DataView tbOtherInfo = dyFileInfo.GetTBFileTenderOther();

            //删除旧投标所需材料目录及格式要求
            ExecuteNonQuery("delete from TBFileForm");
            // TBFileForm is rebuilt from scratch. For a DisplayType 10 entry, every extra upload
            // is stored under that entry's FileCatalog before its form row is added.
            foreach (DataRowView dr in tbInfo)
            {
                //保存多附件受润函授权委托书
                if (dr["DisplayType"].ToString() == "10")
                {
                    foreach (DataRowView drOther in tbOtherInfo)
                    {
                        binFile = drOther["BinFile"] as byte[];
                        // Here the RealName of each extra upload is passed through
                        // ReplaceFileName, which CreateProject does not do.
                        InsertFiles(drOther["FileName"].ToString(), ComFunction.ReplaceFileName(drOther["RealName"].ToString()), binFile, "0", "0", dr["FileCatalog"].ToString(), "", 0);
                    }
                }
                //保存投标所需材料目录及格式要求
                oRow = GetCommonDataRow("TBFileForm");
                oRow["FileName"] = dr["RealName"];
                oRow["FileLX"] = dr["FileLx"];
                oRow["FileCatalog"] = dr["FileCatalog"];
                oRow["DisplayType"] = dr["DisplayType"];
                oRow["IsNeedQianZhang"] = dr["IsNeedQianZhang"];

                oRow.Insert();
            }

            string sql = "select RealName from TBFiles where FileCatalog not in (select FileCatalog from TBFileForm) and FileType=0";
            DataView dvPdfFiles = ExecuteDataView(sql);
            //更新FileGuid
            ExecuteNonQuery("update TBFiles set FileGuid=@FileGuid where ZBDYTimes=@ZBDYTimes and FileCatalog='-1'", new
            {
                FileGuid = dyFileInfo.ZBGuid,
                ZBDYTimes = dyNum
            });

            context.FireDoProcess("更新投标所需材料", 50);

            //4.保存招投标公钥
            oRow = GetCommonDataRow("ZBRPubKey");
            // Uses the same base64 decoding as CreateProject, without the JiaMi check on an empty
            // encryption key.
            oRow["ZBREncryptPubKey"] = Convert.FromBase64String(dyFileInfo.ZBREncryptPublicKey);
            oRow["ZBRPubKey"] = Convert.FromBase64String(dyFileInfo.ZBRPublicKey);
            oRow["ZBRQianMingBase64"] = Convert.FromBase64String(dyFileInfo.ZBRQianMingBase64);
            oRow.Insert();

            context.FireDoProcess("更新招标人公钥", 60);
            // 5.保存电子招标书信息
            XmlNode cadNodes = dyFileInfo.GetZBFileCAD();

            // Only the CAD rows of this revision are replaced; rows of earlier revisions stay.
            ExecuteNonQuery("delete from CADFile where ZBDYTimes=@ZBDYTimes", new
            {
                ZBDYTimes = dyNum
            });
            foreach (XmlNode node in cadNodes.ChildNodes)
            {
                oRow = GetCommonDataRow("CADFile", "RealName");
                oRow["RealName"] = node.Attributes["MuLuName"].Value;
                oRow["NodeDepth"] = "1";
                oRow["IsDaoRu"] = "0";

                oRow["MotherXh"] = node.Attributes["Xh"].Value;
                oRow["Realxh"] = node.Attributes["Xh"].Value;
                oRow["ZBDYTimes"] = dyNum;
                oRow.Insert();
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    oRow = GetCommonDataRow("CADFile", "RealName");
                    oRow["RealName"] = childNode.Attributes["CADTenderName"].Value;
                    oRow["FileName"] = childNode.Attributes["CADFileName"].Value;
                    oRow["NodeDepth"] = "2";
                    oRow["IsDaoRu"] = "1";
                    oRow["MotherXh"] = node.Attributes["Xh"].Value;
                    oRow["Realxh"] = node.Attributes["Xh"].Value + "." + childNode.Attributes["NO"].Value;
                    oRow["IsUrl"] = childNode.Attributes["CADFileLx"].Value == "9" ? "1" : "0";
                    if (oRow["IsUrl"] == "0")
                    {
                        byte[] binFile2 = null;
                        string cadPath = dyFileInfo.TmpPath + "/ZB/" + childNode.Attributes["CADTenderName"].Value;
                        if (IsUnderFolder(dyFileInfo.TmpPath + "/ZB/", cadPath) && File.Exists(cadPath))
                        {
                            binFile2 = File.ReadAllBytes(cadPath);
                        }
                        oRow["BinFile"] = binFile2;
                    }
                    oRow["ZBDYTimes"] = dyNum;
                    oRow.Insert();
                }
            }

            context.FireDoProcess("更新CAD", 70);

            //保存网络资料
            XmlNode netFileNodes = dyFileInfo.GetNetFile();
            // Net material is replaced entirely by the new revision's tree.
            ExecuteNonQuery("delete from NetZiLiao");
            foreach (XmlNode node in netFileNodes.ChildNodes)
            {
                oRow = GetCommonDataRow("NetZiLiao", "CLMC");
                oRow["CLMC"] = node.Attributes["ZLMC"].Value;
                oRow["CLBM"] = node.Attributes["ZLLX"].Value;
                oRow["Depth"] = "1";
                oRow["NetType"] = node.Attributes["NetType"].Value;
                oRow["BeiZhu"] = "";
                oRow.Insert();
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    oRow = GetCommonDataRow("NetZiLiao", "CLMC");
                    oRow["CLMC"] = childNode.Attributes["ZLMC"].Value;
                    oRow["CLBM"] = childNode.Attributes["ZLLX"].Value;
                    oRow["Depth"] = "2";
                    oRow["BeiZhu"] = childNode.Attributes["Remark"].Value;
                    oRow.Insert();
                }
            }
            context.FireDoProcess("更新网上会员资料", 80);

            // Depth-2 tech chapters are rebuilt only when a tech requirement (DisplayType 1, 17 or
            // 37) was changed or added. The deleted chapters go regardless of any FileName bound
            // to them.
            if (tbFileChgInfo.Select("DisplayType in (1,17,37) and ChangeDesc in('修改','新增')").Length > 0)
            {
                ExecuteNonQuery("delete from TechTreeList where NodeType=2 and NodeDepth=2");
                var dvPS = dyFileInfo.GetTechPS();
                // Reads the catalog from the TBFileForm rows rebuilt in step 3.
                var fileCatalog = ExecuteToString("select FileCatalog from TBFileForm where DisplayType in (1,17,37)");
                if (!string.IsNullOrEmpty(fileCatalog) && BasicDB.Instance.Bid_TB_NeedUseMapUrl)
                {
                    dvPS.RowFilter = "MapUrl like '%" + fileCatalog + "%' and PFDMapDesp<>'1'";
                }
                foreach (DataRowView dcr in dvPS)
                {
                    oRow = GetCommonDataRow("TechTreeList");
                    oRow["NodeName"] = dcr["Psys"];
                    oRow["NodeType"] = "2";
                    oRow["NodeDepth"] = "2";
                    oRow["BookMark"] = Guid.NewGuid().ToString();
                    oRow["FileType"] = "1";
                    oRow["NodePage"] = "0";
                    oRow["IsZBHave"] = "1";
                    oRow.Insert();
                }
            }

            // When the area needs scoring relations, RelateTerm is emptied and refilled from the
            // revision's PBZB.
            if (context.BasicDB.IsNeedRelate)
            {
                //出现参数变更清除原关联信息。
                ExecuteNonQuery("delete from RelateTerm");
                //保存评分办法关联章节
                InsertRelateInfo(dyFileInfo, oRow);
            }
            //保存控标细则
            XmlNode kbNode = dyFileInfo.GetKBInfo();
            // Current values are captured before TBYiLanBiao is emptied, then copied onto new rows
            // whose MC matches, so bidder input survives a revision when the item name is
            // unchanged. Items dropped by the revision lose their values. Without a KB node the
            // table stays empty.
            var kbhz = ExecuteDataView("SELECT MC,Value from TBYiLanBiao");
            ExecuteNonQuery("delete from TBYiLanBiao");
            if (kbNode != null)
            {
                foreach (XmlNode node in kbNode.ChildNodes)
                {
                    oRow = GetCommonDataRow("TBYiLanBiao");

                    oRow["MC"] = node.Attributes["MC"].Value;
                    oRow["DW"] = node.Attributes["DW"].Value;
                    oRow["Type"] = node.Attributes["Type"].Value;
                    oRow["AttributeBeiZhu"] = node.Attributes["AttributeBeiZhu"].Value;
                    if (node.Attributes["istblr"] != null)
                    {
                        oRow["Istblr"] = node.Attributes["istblr"].Value;
                    }
                    if (node.Attributes["kbinfotype"] != null)
                    {
                        oRow["XFType"] = node.Attributes["kbinfotype"].Value;
                    }
                    oRow.Insert();

                    foreach (DataRowView dr in kbhz)
                    {
                        if (dr["MC"].Equals(oRow["MC"]))
                        {
                            // The value is written through a row keyed on MC, loaded by Init right
                            // after the insert.
                            var rRow = GetCommonDataRow("TBYiLanBiao", "MC");
                            rRow.R_KeyField.FieldValue = oRow["MC"];
                            rRow.Init();
                            rRow["Value"] = dr["Value"].ToString();
                            rRow.Update();
                        }
                    }
                }
            }

            // Ex-info keys from the previously stored PBZB.xml are deleted before the revision's
            // keys are saved, so keys dropped by the revision disappear. CurrentProject has not
            // been reloaded, so UseZBFileGuid still names the previous tender folder.
            var PBZBPath1 = Environments.TemplateSavaPath + CurrentProject.UseZBFileGuid + "\\PBZB.xml";
            IZBFileInfo zBFileInfo = ZBFileInfo.CreateFormPBZB(context, PBZBPath1);
            foreach (DataRowView dcr in zBFileInfo.GetZBExInfo())
            {
                ExecuteNonQuery("Delete From ProjectInforEx where KeyName=@KeyName", new
                {
                    KeyName = dcr["KeyName"].ToString()
                });
            }
            //保存其它控标信息
            foreach (DataRowView dcr in dyFileInfo.GetZBExInfo())
            {
                SaveProjectExInfor(dcr["KeyName"].ToString(), dcr["Value"].ToString());
            }


            // Stores the multi-bill files of this revision, when the project is multi-bill, under
            // dyNum.
            InsertMutipleQDFiles(dyFileInfo, dyNum);
            dyFileInfo.Close();//解密答疑文件结束后要关闭对象，否则无法移动招标文件
        }

        public virtual void InsertQDZBFile(string ProjectName, IZBFileInfo zbInfo)
        {
            // Separates the ZB file, then stores its tender files and its EcoMain.xml under
            // catalog "-1" with no ZBGuid and revision 0, so their content lands in the "-1"
            // catalog folder.
            context.FireDoProcess("导入初始化", 10);
            zbInfo.SeparateZBFile();

            //保存项目信息表
            Database db = GetDataBase();
            DbConnection conn = db.CreateConnection();
            try
            {
                conn.Open();

                //保存招标文件
                context.FireDoProcess("解析文件", 30);
                DataView dvView = zbInfo.GetZBFileTender();
                for (int i = 0; i < dvView.Count; i++)
                {
                    InsertFiles(dvView[i]["FileName"].ToString(),
                        dvView[i]["RealName"].ToString(),
                        zbInfo.TmpPath + "/ZB/" + dvView[i]["FileName"].ToString(),
                        dvView[i]["FileType"].ToString(),
                        dvView[i]["FileLX"].ToString(), "-1", db, conn);
                }
                //保存工程量清单
                context.FireDoProcess("解析文件", 70);
                // EcoMain.xml must exist; ReadAllBytes throws otherwise, before the bill row is
                // stored.
                byte[] cs = File.ReadAllBytes(zbInfo.TmpPath + "/ZB/EcoMain.xml");
                InsertFiles("工程量清单.xml", "工程量清单.xml", zbInfo.TmpPath + "/ZB/EcoMain.xml", "99", "0", "-1", db, conn);
                context.FireDoProcess("解析文件", 90);

                context.FireDoProcess("成功", 100);
                return;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                conn.Close();
            }
        }

        public virtual bool FilterByTemplate4InsertQDZBFile()
        {
            // True only for the template code "BZBJSGC_1", matched exactly and case-sensitively.
            if (CurrentProject.UseZBTempCode == "BZBJSGC_1")
            {
                return true;
            }
            return false;
        }

        #region 普通文件操作

        private static bool IsUnderFolder(string baseDir, string path)
        {
            // Resolves baseDir (empty means the current directory), strips trailing separators and
            // appends one, then requires the full form of path to start with it, ignoring case.
            // Example: base "C:\a" and path "C:\a\..\b" resolve to "C:\a\" and "C:\b", giving
            // false. "C:\ab\x" also fails because of the appended separator, and "C:\a" itself is
            // not counted as under "C:\a".
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        public DataTable GetLHTTable(string saveFilePath, string path)
        {
            // XML that cannot be read leaves dt empty, so the result is an empty LHTXY table.
            DataTable dt = new DataTable();
            try
            {
                dt.ReadXml(path);
            }
            catch
            {
            }

            // Builds the LHTXY layout that GetListData and SwitchDBToFileMode expect: XH, Name,
            // Path inside saveFilePath, and Hash.
            DataTable dataTable = new DataTable();
            dataTable.TableName = "LHTXY";
            dataTable.Columns.Add("XH");
            dataTable.Columns.Add("Name");
            dataTable.Columns.Add("Path");
            dataTable.Columns.Add("Hash");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dataTable.NewRow();
                dr["XH"] = dt.Rows[i]["Xh"];
                string dtName = dt.Rows[i]["Name"].ToString();
                if (dtName == "无联合体投标")//双人确认的说明文件名字后面要加.jpg处理
                {
                    // The name gets ".jpg" appended, so the extracted file carries an image
                    // extension.
                    dtName = dtName + ".jpg";
                }
                dr["Name"] = dtName;
                string newPath = saveFilePath + "\\" + dtName;
                if (dt.Columns.Contains("bin"))
                {
                    byte[] binFile = dt.Rows[i]["bin"] as byte[];
                    // bin is written only when it is non-empty and the target stays inside
                    // saveFilePath. Path is recorded even when nothing was written.
                    if (binFile != null && binFile.Length > 0 && IsUnderFolder(saveFilePath, newPath))
                    {
                        File.WriteAllBytes(newPath, binFile);
                    }
                }
                dr["Path"] = newPath;
                // The hash is taken over the whole source XML, so every row gets the same value.
                dr["Hash"] = FileOpi.HashFile(path);
                dataTable.Rows.Add(dr);
            }
            return dataTable;
        }

        /// <summary>
        /// 插入标书文件信息表数据
        /// </summary>
        /// <param name="FileName">文件名称</param>
        /// <param name="RealName">实际文件名称</param>
        /// <param name="binFile">文件</param>
        /// <param name="FileType">文件类型</param>
        public void InsertFiles(string FileName, string RealName, byte[] binFile, string FileType, string FileLX, string FileCatalog, string ZBGiud = "", int ZBDYTimes = 0, string SignatureType = "")
        {
            // Passes null for db and conn, so the row helper is created without a caller's shared
            // connection.
            InsertFiles(FileName, RealName, binFile, FileType, FileLX, FileCatalog, null, null, ZBGiud, ZBDYTimes,SignatureType);

        }

        /// <summary>
        /// 插入标书文件信息表数据-重载interval
        /// </summary>
        /// <param name="FileName">文件名称</param>
        /// <param name="RealName">实际文件名称</param>
        /// <param name="binFile">文件</param>
        /// <param name="FileType">文件类型</param>
        public void InsertFiles(string FileName, string RealName, byte[] binFile, string FileType, string FileLX, string FileCatalog, Database db, DbConnection conn, string ZBGiud = "", int ZBDYTimes = 0, string SignatureType = "")
        {
            // Replaces by RealName, FileType, FileCatalog and revision: a row with the same four
            // values is deleted first, then a new row is inserted. The binFile column is always
            // null, because the content lives on disk.
            ExecuteNonQuery("delete from TBFiles where RealName=@RealName and FileType=@FileType and FileCatalog=@FileCatalog and ZBDYTimes=@ZBDYTimes",
            new
            {
                RealName = RealName,
                FileType = FileType,
                FileCatalog = FileCatalog,
                ZBDYTimes = ZBDYTimes
            });
            var oRow = GetCommonDataRow("TBFiles", db, conn);
            oRow["FileName"] = FileName;
            oRow["RealName"] = RealName;
            oRow["binFile"] = null;
            oRow["FileType"] = FileType;
            oRow["FileLX"] = FileLX;
            oRow["FileCatalog"] = FileCatalog;
            oRow["ZBDYTimes"] = ZBDYTimes;
            oRow["isPdfMarked"] = false;
            oRow["SignatureType"] = SignatureType;
            // Target folder: TemplateSavaPath\<ZBGuid>\ when a ZBGuid is given, else
            // TemplateSavaPath\<FileCatalog>\, else TemplateSavaPath itself. The readers reach a
            // ZBGuid folder through the FileGuid column, which CreateProject, ImportDYFile and
            // InsertMutipleQDFiles set with separate updates.
            string tmpPath = Environments.TemplateSavaPath;
            if (!string.IsNullOrEmpty(ZBGiud))
            {
                tmpPath = Environments.TemplateSavaPath + ZBGiud + "\\";
            }
            else if (!string.IsNullOrEmpty(FileCatalog))
            {
                tmpPath = Environments.TemplateSavaPath + FileCatalog + "\\";
            }

            DirectoryOpi.Exists(tmpPath);
            string savePath = tmpPath + RealName;
            // A RealName whose resolved path leaves the target folder, for example one containing
            // "..", is refused with an exception before anything is deleted or written.
            if (!IsUnderFolder(tmpPath, savePath))
            {
                throw new Exception("文件名称无效：" + RealName);
            }
            // For revisions after 0, an existing PBZB.xml at the target is copied beside it before
            // being replaced. For example, revision 2 makes "PBZB修改第2次文件.xml".
            if (ZBDYTimes > 0 && FileName == "PBZB.xml")
            {
                //保存第一次，第二次... 和 PBZB比较生成删除列表增量
                string buckupPath = savePath.Substring(0, savePath.LastIndexOf("\\") + 1) + "PBZB修改第" + ZBDYTimes.ToString() + "次文件.xml";
                if (File.Exists(savePath))
                {
                    var result = context.FileOpi.Copy(savePath, buckupPath, true);
                }
            }
            // Both the content file and its ".pdf" companion are removed, so a PDF generated from
            // the old content does not survive.
            FileOpi.Delete(savePath);
            FileOpi.Delete(savePath + ".pdf");
            // Null or empty content inserts only the row; every call ends with exactly one insert.
            if (binFile != null && binFile.Length > 0)//有图生产的file文件都会有字节，无字节数据的从外部File目录拿取读取
            {
                File.WriteAllBytes(savePath, binFile);
                oRow.Insert();
            }
            else
            {
                oRow.Insert();
            }
        }

        public void InsertFiles(string FileName, string RealName, string binFilePath, string FileType, string FileLX, string FileCatalog, string ZBGiud = "", int ZBDYTimes = 0, string SignatureType = "")
        {
            // Passes null for db and conn, like the byte-array forwarder above.
            InsertFiles(FileName, RealName, binFilePath, FileType, FileLX, FileCatalog, null, null, ZBGiud, ZBDYTimes,SignatureType);
        }

        public void InsertFiles(string FileName, string RealName, string binFilePath, string FileType, string FileLX, string FileCatalog, Database db, DbConnection conn, string ZBGiud = "", int ZBDYTimes = 0, string SignatureType = "")
        {
            // This overload matches on FileName, not RealName, when it deletes the earlier row.
            ExecuteNonQuery("delete from TBFiles where FileName=@FileName and FileType=@FileType and FileCatalog=@FileCatalog and ZBDYTimes=@ZBDYTimes",
            new
            {
                FileName = FileName,
                FileType = FileType,
                FileCatalog = FileCatalog,
                ZBDYTimes = ZBDYTimes
            });
            var oRow = GetCommonDataRow("TBFiles", db, conn);
            oRow["FileName"] = FileName;
            oRow["binFile"] = null;
            oRow["FileType"] = FileType;
            oRow["FileLX"] = FileLX;
            oRow["FileCatalog"] = FileCatalog;
            oRow["ZBDYTimes"] = ZBDYTimes;
            oRow["isPdfMarked"] = false;
            oRow["SignatureType"] = SignatureType;
            string tmpPath = Environments.TemplateSavaPath;
            if (!string.IsNullOrEmpty(ZBGiud))
            {
                tmpPath = Environments.TemplateSavaPath + ZBGiud + "\\";
            }
            else if (!string.IsNullOrEmpty(FileCatalog))
            {
                tmpPath = Environments.TemplateSavaPath + FileCatalog + "\\";
            }

            DirectoryOpi.Exists(tmpPath);
            // The RealName column gets the file name GetAvailableFileName returns for the target,
            // which may differ from the requested RealName.
            string savePath = FileOpi.GetAvailableFileName(tmpPath + RealName);
            if (!IsUnderFolder(tmpPath, savePath))
            {
                throw new Exception("文件名称无效：" + RealName);
            }
            oRow["RealName"] = Path.GetFileName(savePath);

            // The target and its ".pdf" are removed, then the source is copied with overwrite set
            // to false.
            FileOpi.Delete(savePath);
            FileOpi.Delete(savePath + ".pdf");
            context.FileOpi.Copy(binFilePath, savePath, false);
            oRow.Insert();

        }

        public void DeleteFilesByFileType(string condition)
        {
            // condition is appended to the SQL text as it is given, for example "FileType=330". An
            // empty condition selects every TBFiles row. Each hit is removed through DeleteFiles
            // with its own FileType.
            string sql = "select RealName,FileCatalog,FileType from TBFiles";
            if (!string.IsNullOrEmpty(condition))
            {
                sql = sql + " where " + condition;
            }
            DataView dvFiles = ExecuteDataView(sql);
            for (int i = 0; i < dvFiles.Count; i++)
            {
                DeleteFiles(dvFiles[i]["RealName"].ToString(), dvFiles[i]["FileCatalog"].ToString(), dvFiles[i]["FileType"].ToString());
            }
        }

        /// <summary>
        /// 删除一组标书文件
        /// </summary>
        public void DeleteFiles(string RealName, string FileCatalog, string FileType = "")
        {
            // FileType narrows the delete only when it is given. The removed file is always
            // TemplateSavaPath\<FileCatalog>\<RealName> and its .pdf; files stored under a
            // FileGuid folder are not touched.
            string sql = "delete from TBFiles where RealName=@RealName and FileCatalog=@FileCatalog";
            if (!string.IsNullOrEmpty(FileType))
            {
                sql += " and FileType=@FileType";
            }
            if (!string.IsNullOrEmpty(FileType))
            {
                ExecuteNonQuery(sql,
               new
               {
                   RealName,
                   FileCatalog,
                   FileType
               });
            }
            else
            {
                ExecuteNonQuery(sql,
              new
              {
                  RealName, FileCatalog
              });
            }
            string filePath = Environments.TemplateSavaPath + FileCatalog + "\\" + RealName;
            FileOpi.Delete(filePath);
            FileOpi.Delete(filePath + ".pdf");
        }
        #endregion

        /// <summary>
        /// 合并水印到pdf文件
        /// </summary>
        /// <param name="Path"></param>
        /// <param name="WaterPath"></param>
        /// <returns></returns>
        public string MergeWithWater(string Path, string WaterPath, ITBContext context, bool IsNeedLink = false)
        {
            string ret;
            // The output goes to a new GUID-named PDF in TemplatePath, unless the
            // watermark-content path below supplies its own.
            string bidPath = Environments.TemplatePath + "\\" + Guid.NewGuid().ToString() + ".pdf";
            // Without watermark items, a missing WaterPath returns the input path unchanged.
            // Otherwise the single PDF is merged with the watermark file. With items,
            // MergePDFWithWaterContent produces the output path.
            if (dicWaterItems.Count == 0)
            {
                if (!File.Exists(WaterPath))
                {
                    return Path;
                }
                string files = "<files>";
                files = files + "<file id='1' bname='pdf'>" + Path + "</file>";
                files += "</files>";
                var ret1 = MergePdfFiles.MergePDF(bidPath, files, IsNeedLink, false, "", WaterPath);
                // A non-empty return from MergePDF is an error text and is raised as
                // AlvorioMergePDFException.
                if (!string.IsNullOrEmpty(ret1))
                {
                    throw new AlvorioMergePDFException(ret1);
                }
            }
            else
            {
                bidPath = MergePdfFiles.MergePDFWithWaterContent(Path);
            }
            ret = bidPath;
            return ret;
        }

        protected void ClearUnUsedParentNode()
        {
            // Removes group entries (DisplayType -1) of TBFileForm that have no children. A child
            // is any FileCatalog that starts with the group's catalog plus a dot; for example,
            // group "3" is kept while "3.1" exists.
            DataView dvForms = ExecuteDataView("SELECT Filecatalog from TBFileForm where DisplayType=-1");
            foreach (DataRowView dDrv in dvForms)
            {
                string Filecatalog = dDrv["Filecatalog"].ToString();
                int count = ExecuteToInt("SELECT count(*) from TBFileForm where filecatalog like @Filecatalog", new
                {
                    Filecatalog = Filecatalog + ".%"
                });
                if (count == 0)
                {
                    ExecuteNonQuery("delete from TBFileForm where filecatalog=@filecatalog and DisplayType=-1", new
                    {
                        filecatalog = Filecatalog
                    });
                }
            }
        }

        #region 临时路径文件操作

        public void TruncateTempPath(bool newCreate = true)
        {
            // Empties the working folder TemplatePath that holds the open project's database and
            // working files.
            RenmeTra.Bizlogic.Common.DirectoryOpi.TruncateDirPath(Environments.TemplatePath, false);
        }
        #endregion
        protected virtual void CheckDBVersion(string ProjectFile, string DBVersion)
        {
            if (string.IsNullOrEmpty(DBVersion))
                DBVersion = "7.0.0.00";
            // The version this build targets for the project's area and template; see
            // GetProjectDBVersion.
            var newDBVersion = GetProjectDBVersion(context.DQInfo, CurrentProject.UseZBTempCode);
            try
            {
                // A project newer than this build is refused with AlvorioDBException unless
                // ProjectAllowOpen accepts its version. Equal versions that also equal
                // BasicDB.BanBenHao skip the upgrade. A version that cannot be parsed is logged
                // and falls through to the upgrade.
                if (new Version(DBVersion) > new Version(newDBVersion) && !ProjectAllowOpen(DBVersion))
                {
                    throw new AlvorioDBException(DBVersion);
                }
                if (new Version(DBVersion) == new Version(newDBVersion) && new Version(newDBVersion) == new Version(BasicDB.Instance.BanBenHao))
                {
                    return;
                }
            }
            catch (AlvorioDBException e1)
            {
                throw e1;
            }
            catch (Exception ex)
            {
                Golobal.Log.Debug("数据库版本号比较", ex);
                //非正常退出产生的异常，继续往下走
            }


            ProjectDB db = new ProjectDB(ProjectFile);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(RenmeTra.Bizlogic.Properties.Resources.sql);
            XmlNodeList nodeList = xmlDoc.SelectNodes("/sqls/item");
            foreach (XmlNode node in nodeList)
            {
                string version = node.Attributes["version"].InnerText;
                try
                {
                    // If either version cannot be parsed, the skip is not applied and the item's
                    // scripts run.
                    if (new Version(version) <= new Version(DBVersion))
                    {
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    Golobal.Log.Debug("更新文件版本号比较", ex);
                    //非正常退出产生的异常，继续往下走
                }
                List<string> sqlList = new List<string>();
                foreach (XmlNode innerNode in node.ChildNodes)
                {
                    if (!string.IsNullOrEmpty(innerNode.InnerText))
                    {
                        sqlList.Add(innerNode.InnerText);
                    }
                }
                try
                {
                    db.ExecuteSqlTran(sqlList);
                }
                catch (Exception ex)
                {
                    // Errors mentioning an object that already exists or a duplicate column are
                    // ignored silently. Any other error is only logged at debug level, and the
                    // loop goes on to the next item.
                    if (!ex.Message.Contains("已经存") && !ex.Message.Contains("already exists") && !ex.Message.Contains("已存在") && !ex.Message.Contains("duplicate column"))
                    {
                        Golobal.Log.Debug("升级脚本执行出错", ex);
                    }
                }
            }
            // After the loop, the stored DBVersion is always set to the target version.
            ExecuteNonQuery("update ProjectInfor set DBVersion=@DBVersion", new
            {
                DBVersion = newDBVersion
            });
        }

        protected bool ProjectAllowOpen(string ProjectVersion)
        {
            // An empty AllowOpenVersion allows no newer project to open.
            if (string.IsNullOrEmpty(context.BasicDB.AllowOpenVersion))
                return false;
            Version version = new Version(context.BasicDB.AllowOpenVersion);
            Version version2 = new Version(version.Major, version.Minor, 0, 0);
            if (new Version(ProjectVersion) >= version2 && new Version(ProjectVersion) <= new Version(context.BasicDB.AllowOpenVersion))
                return true;
            return false;
        }

        #region 数据访问操作

        public DataView ExecuteDataView(string sql, object param = null)
        {
            // Each helper below builds a new ProjectDB on the current ProjectFile and caches
            // nothing, so after ProjectFile changes every later call reaches the new file.
            return new ProjectDB(ProjectFile).ExecuteDataView(sql, param);
        }

        public Database GetDataBase()
        {
            return new ProjectDB(ProjectFile).GetDataBase();
        }

        public IDbConnection GetDbConnection()
        {
            return new ProjectDB(ProjectFile).GetDbConnection();
        }

        public CommonDataRow GetCommonDataRow(string TableName)
        {
            // The GetCommonDataRow overloads return a row helper for the table. The Field variants
            // name the column that R_KeyField then addresses, and the db/conn variants run on a
            // caller's open connection.
            return new ProjectDB(ProjectFile).GetCommonDataRow(TableName);
        }

        public CommonDataRow GetCommonDataRow(string TableName, Database db, DbConnection conn)
        {
            return new ProjectDB(ProjectFile).GetCommonDataRow(TableName, db, conn);
        }

        public CommonDataRow GetCommonDataRow(string TableName, string Field)
        {
            return new ProjectDB(ProjectFile).GetCommonDataRow(TableName, Field);
        }

        public CommonDataRow GetCommonDataRow(string TableName, string Field, Database db, DbConnection conn)
        {
            return new ProjectDB(ProjectFile).GetCommonDataRow(TableName, Field, db, conn);
        }
        public DB GetProjectDB()
        {
            return new ProjectDB(ProjectFile).GetProjectDB();
        }

        public CommonDataRow GetCommonDataRow(string TableName, Dictionary<string, string> dicField)
        {
            return new ProjectDB(ProjectFile).GetCommonDataRow(TableName, dicField);
        }

        public void ExecuteUpdate(string TableName, Dictionary<string, string> param, Dictionary<string, string> conditon = null)
        {
            // Loads the row matching conditon, assigns every param entry, and saves them with a
            // single Update.
            CommonDataRow cOrow = GetCommonDataRow(TableName, conditon);
            cOrow.Init();
            foreach (KeyValuePair<string, string> p in param)
            {
                cOrow[p.Key] = p.Value;
            }
            cOrow.Update();
        }

        public void ExecuteDelete(string TableName, Dictionary<string, string> conditon)
        {
            // Loads the row matching conditon and deletes it.
            CommonDataRow cOrow = GetCommonDataRow(TableName, conditon);
            cOrow.Init();
            cOrow.Delete();
        }

        public string ExecuteToString(string sql, object param = null)
        {
            return new ProjectDB(ProjectFile).ExecuteToString(sql, param);
        }

        public int ExecuteToInt(string sql, object param = null)
        {
            return new ProjectDB(ProjectFile).ExecuteToInt(sql, param);
        }

        public void ExecuteNonQuery(string sql, object param = null)
        {
            new ProjectDB(ProjectFile).ExecuteNonQuery(sql, param);
        }
        public void ExecuteSqlTran(List<string> sqlList)
        {
            new ProjectDB(ProjectFile).ExecuteSqlTran(sqlList);
        }

        public string GetFileCatalogOrderStr()
        {
            // Sorts catalogs numerically on their leading part, then as text. For OleDB only the
            // part before the first dot is converted with CInt, so "10.2" sorts after "9.1". Other
            // providers cast the whole catalog to numeric.
            if (GetProjectDB().DBProviderType == ProviderType.OleDB)
            {
                return "CInt(Left(FileCatalog,InStr(FileCatalog+'.','.')-1)),FileCatalog";
            }
            return "cast(FileCatalog as numeric),FileCatalog";
        }
        #endregion
        #region 招标文件操作
        /// <summary>
        /// 获取所属分组内容，并排序
        /// </summary>
        /// <returns></returns>
        public virtual DataView GetTBFileForm(bool exceptThirdNode = true)
        {
            // By default, DisplayType 24 entries, which hold net-material state, are excluded and
            // the rows are sorted by catalog. With exceptThirdNode false, all rows are returned
            // without sorting in SQL, and TransformationDV adds blank group rows.
            string sql = "select * from TBFileForm where DisPlayType <>24 order by " + GetFileCatalogOrderStr();
            //公共资源交易平台增加对第三方表格不受筛选条件限制
            if (!exceptThirdNode)
            {
                sql = "select * from TBFileForm";
            }

            DataView dvForm = ExecuteDataView(sql);

            if (!exceptThirdNode)
            {
                //添加空白分组节点
                dvForm = ComFunction.TransformationDV(dvForm, "FileCatalog");
            }
            return dvForm;
        }
        public virtual DataView GetZBFileForm(int ZBDYTimes = 0)
        {

            // Lists the tender files of catalog "-1", excluding FileTypes 99, 199, 911, 912, 1000
            // and 1001. For revision 0, rows with a null ZBDYTimes also match.
            string sqlFormat = "select FileName,RealName,FileType,FileLX,SignatureType from TBFiles where FileType<>99 and FileType<>199 and FileType<>911 and FileType<>912 and FileType<>1000 and FileType<>1001 and FileCatalog='-1'";
            if (ZBDYTimes == 0)
            {
                sqlFormat += " and (ZBDYTimes=@ZBDYTimes or ZBDYTimes is null) ";
            }
            else
            {
                sqlFormat += " and ZBDYTimes=@ZBDYTimes";
            }
            sqlFormat += " order by ZBDYTimes desc";
            DataView dvFiles = ExecuteDataView(sqlFormat,
           new
           {
               ZBDYTimes = ZBDYTimes
           });
            // Returns null rather than an empty view when nothing matches, so callers must check
            // for null.
            if (dvFiles.Count == 0)
            {
                return null;
            }
            return dvFiles;
        }

        #endregion

        #region 标书文件操作

        public bool ContainsFile(string RealName, string FileCatalog, string FileType = "")
        {
            // True when a row with that RealName and catalog (and FileType, if given) exists;
            // ExecuteToString returns the first ID it finds.
            string sql = "select ID from TBFiles where RealName=@RealName and FileCatalog=@FileCatalog";
            string ret = null;
            if (!string.IsNullOrEmpty(FileType))
            {
                sql += " and FileType=@FileType";
                ret = ExecuteToString(sql,
               new
               {
                   RealName,
                   FileCatalog,
                   FileType
               });
            }
            else
            {
                ret = ExecuteToString(sql,
               new
               {
                   RealName, FileCatalog
               });
            }
            return !string.IsNullOrEmpty(ret);
        }

        public string GetFile(string RealName, string FileCatalog, bool ReLoad)
        {
            // FileType "" becomes "0", so this overload searches any type at revision 0 and resets
            // the PDF open type.
            return GetFile(RealName, FileCatalog, "", ReLoad, 0, true);
        }

        public string GetFile(string RealName, string FileCatalog, bool ReLoad, int ZBDYTimes)
        {
            return GetFile(RealName, FileCatalog, "", ReLoad, ZBDYTimes);
        }

        /// <summary>
        /// 获取文件的临时路径
        /// </summary>
        /// <param name="RealName"></param>
        /// <param name="FileCatalog"></param>
        /// <returns></returns>
        public virtual string GetFile(string RealName, string FileCatalog, string FileType = "0", bool ReLoad = true, int ZBDYTimes = 0, bool IsResetPdfOpenType = true)
        {
            // Lookup order: with a non-zero FileType, an exact match on type and revision. With
            // type 0, any type at that revision, then rows with a null revision, then the same
            // name plus ".pdf". An empty catalog means "-1".
            FileCatalog = string.IsNullOrEmpty(FileCatalog) ? "-1" : FileCatalog;
            FileType = string.IsNullOrEmpty(FileType) ? "0" : FileType;
            DataView dv = null;
            if (FileType != "0")
            {
                dv = ExecuteDataView("select FileName,BinFile,FileGuid,SignatureType from TBFiles where RealName=@RealName and FileType=@FileType and FileCatalog=@FileCatalog and ZBDYTimes=@ZBDYTimes order by ZBDYTimes desc",
                    new
                    {
                        RealName = RealName,
                        FileType = FileType,
                        FileCatalog = FileCatalog,
                        ZBDYTimes = ZBDYTimes
                    });
            }
            else
            {
                dv = ExecuteDataView("select FileName,BinFile,FileGuid,SignatureType from TBFiles where RealName=@RealName and FileCatalog=@FileCatalog and ZBDYTimes=@ZBDYTimes order by ZBDYTimes desc",
                new
                {
                    RealName = RealName,
                    FileCatalog = FileCatalog,
                    ZBDYTimes = ZBDYTimes
                });
                if (dv.Count == 0)
                {
                    dv = ExecuteDataView("select FileName,BinFile,FileGuid,SignatureType from TBFiles where RealName=@RealName and FileCatalog=@FileCatalog and ZBDYTimes is null order by ZBDYTimes desc",
                new
                {
                    RealName = RealName,
                    FileCatalog = FileCatalog
                });
                }
                if (dv.Count == 0)
                {
                    dv = ExecuteDataView("select FileName,BinFile,FileGuid,SignatureType from TBFiles where RealName=@RealName and FileCatalog=@FileCatalog and ZBDYTimes=@ZBDYTimes order by ZBDYTimes desc",
                new
                {
                    RealName = RealName + ".pdf",
                    FileCatalog = FileCatalog,
                    ZBDYTimes = ZBDYTimes
                });
                }
            }
            if (dv.Count == 0)
            {
                return "";
            }
            // The matched row's signature type decides how PDFs open from now on; see
            // ResetPdfOpenType.
            if (IsResetPdfOpenType)
                ResetPdfOpenType(dv[0]["SignatureType"].ToString());
            // The cache copy in TemplateTmpPath is named by the row's FileName, which SaveFile and
            // SaveFileBinary set to a GUID, not by RealName. With ReLoad false, an existing cache
            // copy is returned as it is.
            string fileFullPath = Environments.TemplateTmpPath + dv[0]["FileName"].ToString();
            //基本逻辑，先复制到缓存，再从缓存中读取。
            //如果noRefresh=true,方便外部读取文件，最终均是从缓存中读取，方便统一话统一。
            if (!ReLoad && File.Exists(fileFullPath))
            {
                return fileFullPath;
            }
            // Source folder: the FileGuid folder when set, else the catalog folder, falling back
            // to the TemplateSavaPath root when the file is not in the catalog folder. Returns ""
            // when no source file exists.
            string savePath = Environments.TemplateSavaPath + RealName;
            if (!string.IsNullOrEmpty(dv[0]["FileGuid"].ToString()))
            {
                savePath = Environments.TemplateSavaPath + dv[0]["FileGuid"].ToString() + "\\" + RealName;
            }
            else if (!string.IsNullOrEmpty(FileCatalog))
            {
                savePath = Environments.TemplateSavaPath + FileCatalog + "\\" + RealName;
                if (!File.Exists(savePath))
                {
                    savePath = Environments.TemplateSavaPath + RealName;
                }
            }
            if (!File.Exists(savePath))
            {
                return "";
            }
            context.FileOpi.Copy(savePath, fileFullPath, true);
            return fileFullPath;
        }

        /// <summary>
        /// 获取文件的二进制
        /// </summary>
        /// <param name="RealName"></param>
        /// <param name="FileCatalog"></param>
        /// <returns></returns>
        public byte[] GetFileBinary(string RealName, string FileCatalog, int ZBDYTimes = 0, string FileType = "0")
        {
            // Same lookup order as GetFile, but returns bytes read straight from storage, without
            // touching the cache or the PDF open type. FileCatalog is not defaulted here, so an
            // empty catalog reads from the TemplateSavaPath root.
            DataView dv = null;
            if (FileType != "0")
            {
                dv = ExecuteDataView("select BinFile,FileGuid from TBFiles where RealName=@RealName and FileType=@FileType and FileCatalog=@FileCatalog and ZBDYTimes=@ZBDYTimes order by ZBDYTimes desc",
                    new
                    {
                        RealName = RealName,
                        FileType = FileType,
                        FileCatalog = FileCatalog,
                        ZBDYTimes = ZBDYTimes
                    });
            }
            else
            {
                dv = ExecuteDataView("select BinFile,FileGuid from TBFiles where RealName=@RealName and FileCatalog=@FileCatalog and ZBDYTimes=@ZBDYTimes order by ZBDYTimes desc",
                new
                {
                    RealName = RealName,
                    FileCatalog = FileCatalog,
                    ZBDYTimes = ZBDYTimes
                });
                if (dv.Count == 0)
                {
                    dv = ExecuteDataView("select BinFile,FileGuid from TBFiles where RealName=@RealName and FileCatalog=@FileCatalog and ZBDYTimes is null order by ZBDYTimes desc",
                new
                {
                    RealName = RealName,
                    FileCatalog = FileCatalog
                });
                }
                if (dv.Count == 0)
                {
                    dv = ExecuteDataView("select BinFile,FileGuid from TBFiles where RealName=@RealName and FileCatalog=@FileCatalog and ZBDYTimes=@ZBDYTimes order by ZBDYTimes desc",
                new
                {
                    RealName = RealName + ".pdf",
                    FileCatalog = FileCatalog,
                    ZBDYTimes = ZBDYTimes
                });
                }
                if (dv.Count == 0)
                {
                    return null;
                }
            }
            string savePath = Environments.TemplateSavaPath + RealName;
            if (!string.IsNullOrEmpty(dv[0]["FileGuid"].ToString()))
            {
                savePath = Environments.TemplateSavaPath + dv[0]["FileGuid"].ToString() + "\\" + RealName;
            }
            else if (!string.IsNullOrEmpty(FileCatalog))
            {
                savePath = Environments.TemplateSavaPath + FileCatalog + "\\" + RealName;
                if (!File.Exists(savePath))
                {
                    savePath = Environments.TemplateSavaPath + RealName;
                }
            }
            if (!File.Exists(savePath))
            {
                return null;
            }

            return File.ReadAllBytes(savePath);
        }

        /// <summary>
        /// 保存文件
        /// </summary>
        /// <param name="RealName"></param>
        /// <param name="FileCatalog"></param>
        /// <param name="bts"></param>
        public virtual void SaveFileBinary(string RealName, string FileCatalog, byte[] bts, string ZBGuid = "", string FileType = "0")
        {
            try
            {
                // Upsert keyed on RealName and catalog. A new row gets a GUID FileName, the given
                // FileType and revision 0. An existing row keeps its FileName and type but loses
                // its PDF and signature flags and its Ehash, and is moved to revision 0.
                string ret = ExecuteToString("select ID from TBFiles where RealName=@RealName and FileCatalog=@FileCatalog",
                new
                {
                    RealName = RealName,
                    FileCatalog = FileCatalog
                });
                CommonDataRow oRow = GetCommonDataRow("TBFiles");
                if (string.IsNullOrEmpty(ret))
                {
                    oRow["FileName"] = Guid.NewGuid().ToString();
                    oRow["RealName"] = RealName;
                    oRow["FileCatalog"] = FileCatalog;
                    oRow["FileType"] = FileType;
                    oRow["ZBDYTimes"] = 0;
                    oRow.Insert();
                }
                else
                {
                    oRow.R_KeyField.FieldValue = ret;
                    oRow.Init();
                    oRow["FileCatalog"] = FileCatalog;
                    oRow["isPDFMarked"] = false;//保存二进制URL文件，修正pdf标记为false
                    oRow["PdfFile"] = null;//清理pdf二进制文件
                    oRow["IsQianZhang"] = false;//修正签章为false;
                    oRow["Ehash"] = null;
                    oRow["ZBDYTimes"] = 0;
                    oRow.Update();
                }
                // Content goes to the ZBGuid folder when one is given, otherwise to the catalog
                // folder. The row's FileGuid column is not written here.
                string tmpPath = Environments.TemplateSavaPath;
                if (!string.IsNullOrEmpty(ZBGuid))
                {
                    tmpPath = Environments.TemplateSavaPath + ZBGuid + "\\";
                }
                else if (!string.IsNullOrEmpty(FileCatalog))
                {
                    tmpPath = Environments.TemplateSavaPath + FileCatalog + "\\";
                }
                DirectoryOpi.Exists(tmpPath);
                string savePath = tmpPath + RealName;
                // The old .pdf is deleted along with the content, matching the PDF flags cleared
                // above.
                FileOpi.Delete(savePath);
                FileOpi.Delete(savePath + ".pdf");
                File.WriteAllBytes(savePath, bts);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 保存换行文件
        /// </summary>
        /// <param name="RealName"></param>
        /// <param name="FileCatalog"></param>
        /// <param name="path"></param>
        public void SaveFile(string RealName, string FileCatalog, string path, string FileType = "0", string ZBGuid = "", bool FirstMark = true)
        {
            try
            {
                // Same upsert as SaveFileBinary. With FirstMark, it also stores the ASCII byte "1"
                // in FirstPDFFile, which IsNodeComplete treats as complete. For FileTypes in
                // OrgEconFileTypeList, the hash of the source file goes into Ehash.
                string ret = ExecuteToString("select ID from TBFiles where RealName=@RealName and FileCatalog=@FileCatalog",
                new
                {
                    RealName = RealName,
                    FileCatalog = FileCatalog
                });
                CommonDataRow oRow = GetCommonDataRow("TBFiles");
                if (string.IsNullOrEmpty(ret))
                {
                    oRow["FileName"] = Guid.NewGuid().ToString();
                    oRow["RealName"] = RealName;
                    oRow["FileCatalog"] = FileCatalog;
                    oRow["FileType"] = FileType;
                    oRow["ZBDYTimes"] = 0;
                    if (FirstMark)
                    {
                        oRow["FirstPDFFile"] = Encoding.ASCII.GetBytes("1");
                    }

                    if (context.OrgEconFileTypeList().Contains(FileType) && File.Exists(path))
                    {
                        oRow["Ehash"] = FileOpi.HashFile(path);
                    }
                    oRow.Insert();
                }
                else
                {
                    oRow.R_KeyField.FieldValue = ret;
                    oRow.Init();
                    oRow["FileCatalog"] = FileCatalog;
                    oRow["isPDFMarked"] = false;//保存二进制URL文件，修正pdf标记为false
                    oRow["PdfFile"] = null;//清理pdf二进制文件
                    oRow["IsQianZhang"] = false;//修正签章为false;
                    oRow["Ehash"] = null;
                    oRow["ZBDYTimes"] = 0;
                    if (FirstMark)
                    {
                        oRow["FirstPDFFile"] = Encoding.ASCII.GetBytes("1");
                    }
                    if (context.OrgEconFileTypeList().Contains(FileType) && File.Exists(path))
                    {
                        oRow["Ehash"] = FileOpi.HashFile(path);
                    }
                    oRow.Update();
                }
                // A null or empty path updates only the row; no file is copied.
                if (string.IsNullOrEmpty(path))
                {
                    return;
                }
                string tmpPath = Environments.TemplateSavaPath;
                if (!string.IsNullOrEmpty(ZBGuid))
                {
                    tmpPath = Environments.TemplateSavaPath + ZBGuid + "\\";
                }
                else if (!string.IsNullOrEmpty(FileCatalog))
                {
                    tmpPath = Environments.TemplateSavaPath + FileCatalog + "\\";
                }
                DirectoryOpi.Exists(tmpPath);
                string savePath = tmpPath + RealName;
                FileOpi.Delete(savePath);
                FileOpi.Delete(savePath + ".pdf");
                context.FileOpi.Copy(path, savePath);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void ClearFirstPDFFile(string RealName, string FileCatalog)
        {
            // Clears FirstPDFFile for that entry, so IsNodeComplete returns false for it again.
            ExecuteToString("update TBFiles set FirstPDFFile=null where RealName=@RealName and FileCatalog=@FileCatalog",
            new
            {
                RealName = RealName,
                FileCatalog = FileCatalog
            });
        }

        /// <summary>
        /// 通过FileType读取投标文件字节文件
        /// </summary>
        /// <param name="FileType"></param>
        /// <returns></returns>
        public byte[] GetFileByFileType(string FileType)
        {
            string FileName;
            return GetFileByFileType(FileType, out FileName);
        }

        /// <summary>
        /// 通过FileType读取投标文件字节文件
        /// </summary>
        /// <param name="FileType"></param>
        /// <returns></returns>
        public byte[] GetFileByFileType(string FileType, out string FileName, int DYTimes = 0)
        {
            // Returns null when no row matches, and also when a row is found but its file is
            // missing (empty path).
            string savePath = GetFilePathByFileType(FileType, out FileName, DYTimes);
            if (string.IsNullOrEmpty(savePath))
            {
                return null;
            }
            return File.ReadAllBytes(savePath);
        }

        public virtual string GetFilePathByFileType(string FileType, out string FileName, int DYTimes = 0)
        {
            // Picks the newest matching row; for DYTimes 0, rows with a null revision also match.
            // If nothing matches at that revision, any revision is tried, except for FileType 912.
            // Returns null when no row exists and "" when the file is missing.
            string sql = "select BinFile,RealName,FileGuid,FileCatalog,SignatureType from TBFiles where FileType=@FileType";
            string sqlTime = " and ZBDYTimes=@ZBDYTimes";
            if (DYTimes == 0)
            {
                sqlTime = " and (ZBDYTimes=@ZBDYTimes or ZBDYTimes is null) ";
            }

            FileName = "";
            DataView dv = ExecuteDataView(sql + sqlTime + " order by ZBDYTimes desc",
           new
           {
               FileType = FileType,
               ZBDYTimes = DYTimes
           });
            if (dv.Count == 0 && !FileType.Equals("912"))
            {
                dv = ExecuteDataView(sql + " order by ZBDYTimes desc",
               new
               {
                   FileType = FileType
               });
            }
            if (dv.Count == 0)
            {
                return null;
            }

            // As a side effect, the PDF open type follows the matched row's signature type.
            ResetPdfOpenType(dv[0]["SignatureType"].ToString());
            FileName = dv[0]["RealName"].ToString();
            // Folder order: FileGuid, then catalog, and finally the TemplateSavaPath root when the
            // chosen path does not exist.
            string savePath = Environments.TemplateSavaPath + FileName;
            if (!string.IsNullOrEmpty(dv[0]["FileGuid"].ToString()))
            {
                savePath = Environments.TemplateSavaPath + dv[0]["FileGuid"].ToString() + "\\" + FileName;
            }
            else if (!string.IsNullOrEmpty(dv[0]["FileCatalog"].ToString()))
            {
                savePath = Environments.TemplateSavaPath + dv[0]["FileCatalog"].ToString() + "\\" + FileName;
            }
            if (!File.Exists(savePath))
            {

                savePath = Environments.TemplateSavaPath + FileName;
            }

            if (!File.Exists(savePath))
            {
                return "";
            }

            return savePath;
        }

        public byte[] GetFileByFileType(string FileType, int DYTimes)
        {
            string FileName;
            return GetFileByFileType(FileType, out FileName, DYTimes);
        }

        public virtual string GetPBZBFile(int ZBDYTimes = 0)
        {
            // Looks only at rows of catalog "-1" named PBZB.xml at the given revision, then rows
            // with a null revision. The folder is the FileGuid folder or the root, never a catalog
            // folder.
            var dv = ExecuteDataView("select RealName,BinFile,FileGuid,SignatureType from TBFiles where FileName='PBZB.xml' and FileCatalog='-1'" +
                " and ZBDYTimes=@ZBDYTimes" +
                " order by ZBDYTimes desc",
            new
            {
                ZBDYTimes = ZBDYTimes,
            });
            if (dv.Count == 0)
            {
                dv = ExecuteDataView("select RealName,BinFile,FileGuid,SignatureType from TBFiles where FileName='PBZB.xml' and FileCatalog='-1'" +
                " and ZBDYTimes is null" +
                " order by ZBDYTimes desc",
                new
                {
                });
                if (dv.Count == 0)
                {
                    return "";
                }
            }
            var savePath = Environments.TemplateSavaPath + dv[0]["RealName"].ToString();
            if (!string.IsNullOrEmpty(dv[0]["FileGuid"].ToString()))
            {
                savePath = Environments.TemplateSavaPath + dv[0]["FileGuid"].ToString() + "\\" + dv[0]["RealName"].ToString();
            }

            if (!File.Exists(savePath))
            {
                return "";
            }

            return savePath;
        }
        #endregion
        #region PDF文件操作

        public bool PDFIsGen(string RealName, string FileCatalog)
        {
            string ret = ExecuteToString("select isPDFMarked from TBFiles where RealName=@RealName and FileCatalog=@FileCatalog",
            new
            {
                RealName = RealName,
                FileCatalog = FileCatalog
            });
            // Both "1" and "true" in any case count as generated, to match how the provider
            // returns the flag.
            if (ret == "1" || ret.ToLower() == "true")
                return true;
            return false;
        }
        /// <summary>
        /// 获取文件的临时路径
        /// </summary>
        /// <param name="RealName"></param>
        /// <param name="FileCatalog"></param>
        /// <returns></returns>
        public string GetPDFFile(string RealName, string FileCatalog, bool IsResetPdfOpenType = true)
        {
            return GetPDFFile(RealName, FileCatalog, "0", IsResetPdfOpenType);
        }

        public virtual string GetPDFFile(string RealName, string FileCatalog, string FileType, bool IsResetPdfOpenType = true)
        {
            // Requires a TBFiles row matching name, catalog and FileType exactly. The PDF is then
            // taken as "<RealName>.pdf" from the catalog folder or the root, and copied to
            // TemplateTmpPath under the same name, replacing any earlier copy. FileGuid folders
            // are not searched.
            DataView dv = ExecuteDataView("select SignatureType from TBFiles where RealName=@RealName and FileCatalog=@FileCatalog and FileType=@FileType",
            new
            {
                RealName = RealName,
                FileCatalog = FileCatalog,
                FileType = FileType
            });
            if (dv.Count == 0)
            {
                return "";
            }
            if (IsResetPdfOpenType)
                ResetPdfOpenType(dv[0]["SignatureType"].ToString());
            string fileFullPath = Environments.TemplateTmpPath + RealName + ".pdf";
            string savePath = Environments.TemplateSavaPath + FileCatalog + "\\" + RealName + ".pdf";
            if (!File.Exists(savePath))
            {
                savePath = Environments.TemplateSavaPath + RealName + ".pdf";
                if (!File.Exists(savePath))
                    return "";
            }

            FileOpi.Delete(fileFullPath);
            context.FileOpi.Copy(savePath, fileFullPath);
            return fileFullPath;
        }

        public string GetPDFFileReName(string RealName, string FileCatalog)
        {
            return GetPDFFileReName(RealName, FileCatalog, "0");
        }

        /// <summary>
        /// 获取签章类型
        /// </summary>
        /// <param name="RealName"></param>
        /// <param name="FileCatalog"></param>
        /// <param name="FileType"></param>
        /// <returns></returns>
        public string GetSignatureType(string RealName, string FileCatalog, string FileType = "0")
        {
            // Returns "" when no row matches name, catalog and type.
            DataView dv = ExecuteDataView("select SignatureType from TBFiles where RealName=@RealName and FileCatalog=@FileCatalog and FileType=@FileType",
            new
            {
                RealName = RealName,
                FileCatalog = FileCatalog,
                FileType = FileType
            });
            if (dv.Count == 0)
            {
                return "";
            }

            return dv[0]["SignatureType"].ToString();
        }


        /// <summary>
        /// 获取签章类型
        /// </summary>
        /// <param name="FileName"></param>
        /// <returns></returns>
        public string GetTechSignatureType(string FileName)
        {
            // Only FileType 1 rows of TechPDFFile are considered; their FileName is the tech PDF's
            // GUID.
            DataView dv = ExecuteDataView("select SignatureType from TechPDFFile where FileName=@FileName and FileType=1",
            new
            {
                FileName = FileName,
            });
            if (dv.Count == 0)
            {
                return "";
            }

            return dv[0]["SignatureType"].ToString();
        }


        /// <summary>
        /// 获取文件的临时路径
        /// </summary>
        /// <param name="RealName"></param>
        /// <param name="FileCatalog"></param>
        /// <returns></returns>
        public virtual string GetPDFFileReName(string RealName, string FileCatalog, string FileType)
        {
            // Searches the same sources as GetPDFFile, but each call copies to a new GUID-named
            // file in TemplateTmpPath, so callers never share a copy. The PDF open type is always
            // reset here.
            DataView dv = ExecuteDataView("select SignatureType from TBFiles where RealName=@RealName and FileCatalog=@FileCatalog and FileType=@FileType",
            new
            {
                RealName = RealName,
                FileCatalog = FileCatalog,
                FileType = FileType
            });
            if (dv.Count == 0)
            {
                return "";
            }
            ResetPdfOpenType(dv[0]["SignatureType"].ToString());

            string fileFullPath = Environments.TemplateTmpPath + Guid.NewGuid().ToString() + ".pdf";
            string savePath = Environments.TemplateSavaPath + FileCatalog + "\\" + RealName + ".pdf";
            if (!File.Exists(savePath))
            {
                savePath = Environments.TemplateSavaPath + RealName + ".pdf";
                if (!File.Exists(savePath))
                    return "";
            }

            FileOpi.Delete(fileFullPath);
            context.FileOpi.Copy(savePath, fileFullPath);
            return fileFullPath;
        }

        /// <summary>
        /// 保存技术标pdf
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="FileType"></param>
        /// <param name="path"></param>
        public void SaveTechPDF(string FileName, string FileType, string path, string Ehash, string fileGuid = "")
        {
            // The PDF is stored as Tech\<fileGuid> when a GUID is given, else as Tech\<FileName>.
            // The row's FileName column is always fileGuid, the key that GetTechPDF, DeleteTechPDF
            // and the signature methods use. Each call inserts a new row.
            string savePath = Environments.TemplateSavaPath + "Tech\\" + FileName;
            if (fileGuid != "")
            {
                savePath = Environments.TemplateSavaPath + "Tech\\" + fileGuid;
            }
            context.FileOpi.Copy(path, savePath, true);
            CommonDataRow oRow = GetCommonDataRow("TechPDFFile");
            oRow["PdfFile"] = null;
            oRow["FileName"] = fileGuid;
            oRow["FileType"] = FileType;
            oRow["Ehash"] = Ehash;
            oRow.Insert();
        }

        public void SaveSignedTechPDF(string FileName, string FileType, string path, string signatureType = "")
        {
            // Finds the TechPDFFile row by name and type and overwrites Tech\<FileName> with the
            // signed PDF. Only if that copy succeeds does it record the signature type and flag
            // the TechTreeList1 entries of that NodeType as signed. Preview caches are dropped
            // either way.
            var sql = "select ID from TechPDFFile where FileName=@FileName and FileType=@FileType";
            var ret = ExecuteToString(sql, new
            {
                FileName = FileName,
                FileType = FileType
            });
            CommonDataRow oRow = GetCommonDataRow("TechPDFFile");
            oRow.R_KeyField.FieldValue = ret;
            oRow.Init();
            var savePath = Environments.TemplateSavaPath + "Tech\\" + FileName;
            if (context.FileOpi.Copy(path, savePath, true))
            {
                oRow["SignatureType"] = signatureType;
                oRow.Update();
                ExecuteToString("update TechTreeList1 set IsQianZhang=1 where FileName=@FileName and NodeType=@NodeType", new
                {
                    FileName = FileName,
                    NodeType = FileType
                });
            }
            DeleteGenInfo();
        }

        public void ClearSignedTechPDF(string FileName, string FileType, string path, bool isneedcopy = true)
        {
            // With isneedcopy, the unsigned PDF is copied back and, on success, the signed flags
            // are cleared for that NodeType. Without it, flags are cleared for every type of that
            // FileName.
            string savePath = Environments.TemplateSavaPath + "Tech\\" + FileName;
            if (isneedcopy)
            {
                if (context.FileOpi.Copy(path, savePath, true))
                {
                    ExecuteToString("update TechTreeList1 set IsQianZhang=0  where FileName=@FileName and NodeType=@NodeType", new
                    {
                        FileName = FileName,
                        NodeType = FileType
                    });

                    ExecuteToString("update TechPDFFile set SignatureType=''  where FileName=@FileName and NodeType=@NodeType", new
                    {
                        FileName = FileName,
                        NodeType = FileType
                    });
                }
            }
            else
            {//丢失相关pdf源文件时
                ExecuteToString("update TechTreeList1 set IsQianZhang=0  where FileName=@FileName", new
                {
                    FileName = FileName
                });

                ExecuteToString("update TechPDFFile set SignatureType=''  where FileName=@FileName", new
                {
                    FileName = FileName,
                });
            }
            DeleteGenInfo();
        }

        /// <summary>
        /// 删除技术标pdf
        /// </summary>
        /// <param name="fileGuid"></param>
        public void DeleteTechPDF(string fileGuid)
        {
            // Removes the TechTreeList1 bindings and the TechPDFFile row for the GUID, deletes
            // Tech\<guid>, then deletes any tech document with that base name.
            string deleteTreeSql = "delete from TechTreeList1 where FileName=@FileName";
            string delectTreeSql2 = "delete from TechPDFFile where FileName=@FileName";
            ExecuteNonQuery(deleteTreeSql, new
            {
                FileName = fileGuid
            });
            ExecuteNonQuery(delectTreeSql2, new
            {
                FileName = fileGuid
            });
            string savePath = Environments.TemplateSavaPath + "Tech\\" + fileGuid;
            RenmeTra.Bizlogic.Common.FileOpi.Delete(savePath);
            DeleteTechDoc(fileGuid);
        }

        /// <summary>
        /// 删除技术标pdf
        /// </summary>
        /// <param name="fileGuid"></param>
        public void DeleteTechAndCanAddPDF(string fileGuid, string id)
        {
            // Like DeleteTechPDF, but the tree row removed is the TechTreeList row with the given
            // ID rather than the TechTreeList1 entries.
            string deleteTreeSql = "delete from TechTreeList where ID=@ID";
            string delectTreeSql2 = "delete from TechPDFFile where FileName=@FileName";
            ExecuteNonQuery(deleteTreeSql, new
            {
                ID = id
            });
            ExecuteNonQuery(delectTreeSql2, new
            {
                FileName = fileGuid
            });
            string savePath = Environments.TemplateSavaPath + "Tech\\" + fileGuid;
            RenmeTra.Bizlogic.Common.FileOpi.Delete(savePath);
            DeleteTechDoc(fileGuid);
        }

        /// <summary>
        /// 获取技术标pdf
        /// </summary>
        /// <param name="FileName"></param>
        public void GetTechPDF(string FileName, string FilePath)
        {
            // Copies the stored tech PDF to FilePath, overwriting it. The open type is reset only
            // when a FileType 1 row exists.
            string savePath = Environments.TemplateSavaPath + "Tech\\" + FileName;
            context.FileOpi.Copy(savePath, FilePath, true);
            DataView dv = ExecuteDataView("select SignatureType from TechPDFFile where FileName=@FileName and FileType=1",
            new
            {
                FileName = FileName
            });
            if (dv.Count == 0)
            {
                return;
            }
            ResetPdfOpenType(dv[0]["SignatureType"].ToString());
        }

        public virtual void ResetPdfOpenType(string signatureType)
        {
            // Without a signature type, or with MutualRecognitionSign on, the type comes from
            // configuration. In scan-code mode that is the EBUS type when the CA is EBUS and one
            // is configured, else the BZT type; otherwise it is OrgPdfOpenType. A signed file
            // otherwise forces its own type. SwitchPdfOpenType then applies the choice.
            if (string.IsNullOrEmpty(signatureType) || context.BasicDB.MutualRecognitionSign)
            {
                if (context.IsScanCode)
                {
                    context.BasicDB.PdfOpenType = context.CAContext.IsEBUSCA && !string.IsNullOrEmpty(context.BasicDB.EBUS_PdfOpenType) ? context.BasicDB.EBUS_PdfOpenType : context.BasicDB.BZT_PdfOpenType;
                }
                else
                {
                    //签章类型一致时，复用相应的环境打开文件
                    context.BasicDB.PdfOpenType = context.BasicDB.OrgPdfOpenType;
                }
            }
            else
            {
                context.BasicDB.PdfOpenType = signatureType;
            }
            context.BasicDB.SwitchPdfOpenType();
        }

        /// <summary>
        /// 获取技术标pdf
        /// </summary>
        /// <param name="FileName"></param>
        public virtual string GetTechPDFFile(string FileName)
        {
            // Prefers Tech\<FileName>, falling back to "<FileName>.pdf" in the root. The copy in
            // TemplateTmpPath gets ".pdf" appended and replaces any earlier copy.
            string fileFullPath = Environments.TemplateTmpPath + FileName + ".pdf";

            string savePath = Environments.TemplateSavaPath + "Tech\\" + FileName;
            if (!File.Exists(savePath))
            {
                savePath = Environments.TemplateSavaPath + FileName + ".pdf";
                if (!File.Exists(savePath))
                {
                    return "";
                }
            }
            FileOpi.Delete(fileFullPath);
            context.FileOpi.Copy(savePath, fileFullPath);

            return fileFullPath;
        }


        /// <summary>
        /// 保存PDF文件
        /// </summary>
        /// <param name="RealName"></param>
        /// <param name="FileCatalog"></param>
        /// <param name="path"></param>
        public void SavePDF(string RealName, string FileCatalog, string path)
        {
            // Uses FileType "0" and no signature type.
            SavePDF(RealName, FileCatalog, path, "0");
        }

        /// <summary>
        /// 保存文件
        /// </summary>
        /// <param name="RealName"></param>
        /// <param name="FileCatalog"></param>
        /// <param name="path"></param>
        public virtual void SavePDF(string RealName, string FileCatalog, string path, string FileType, string signatureType = "")
        {
            // Upsert keyed on RealName and catalog. It marks the entry as having a PDF, resets the
            // signed flag, stores the source PDF's hash and the given signature type, and clears
            // the PdfFile column because the PDF lives on disk.
            string ret = ExecuteToString("select ID from TBFiles where RealName=@RealName and FileCatalog=@FileCatalog",
            new
            {
                RealName = RealName,
                FileCatalog = FileCatalog
            });
            CommonDataRow oRow = GetCommonDataRow("TBFiles");
            if (string.IsNullOrEmpty(ret))
            {
                oRow["FileName"] = Guid.NewGuid().ToString();
                oRow["RealName"] = RealName;
                oRow["PdfFile"] = null;//存在路径中，这里保存个空字节
                oRow["Ehash"] = FileOpi.HashFile(path);//Hash值
                oRow["isPDFMarked"] = true;
                oRow["FileType"] = FileType;
                oRow["FileCatalog"] = FileCatalog;
                oRow["IsQianZhang"] = false;//修正签章标记为false
                oRow["SignatureType"] = signatureType;
                oRow.Insert();
            }
            else
            {
                oRow.R_KeyField.FieldValue = ret;
                oRow.Init();
                oRow["PdfFile"] = null;//存在路径中，这里保存个空字节
                oRow["Ehash"] = FileOpi.HashFile(path);//Hash值               
                oRow["FileCatalog"] = FileCatalog;
                oRow["isPDFMarked"] = true;
                oRow["FileType"] = FileType;
                oRow["IsQianZhang"] = false;
                oRow["SignatureType"] = signatureType;
                oRow.Update();
            }

            // The PDF goes to <catalog>\<RealName>.pdf. DeleteGenInfo then drops the combined
            // preview and the backups.
            string rootPath = Environments.TemplateSavaPath + FileCatalog;
            DirectoryOpi.Exists(rootPath);
            context.FileOpi.Copy(path, rootPath + "\\" + RealName + ".pdf", true);
            DeleteGenInfo();
        }


        /// <summary>
        /// 保存PDF文件
        /// </summary>
        /// <param name="RealName"></param>
        /// <param name="FileCatalog"></param>
        /// <param name="path"></param>
        public virtual void SaveSignedPDF(string RealName, string FileCatalog, string path, string signatureType = "")
        {
            // Expects the row to exist. The hash is taken from the stored copy after copying, and
            // the flags change only when the copy succeeds.
            string ret = ExecuteToString("select ID from TBFiles where RealName=@RealName and FileCatalog=@FileCatalog",
            new
            {
                RealName = RealName,
                FileCatalog = FileCatalog
            });
            CommonDataRow oRow = GetCommonDataRow("TBFiles");
            oRow.R_KeyField.FieldValue = ret;
            oRow.Init();
            string rootPath = Environments.TemplateSavaPath + FileCatalog;
            DirectoryOpi.Exists(rootPath);

            string savefilePath = rootPath + "\\" + RealName + ".pdf";
            if (context.FileOpi.Copy(path, savefilePath, true))
            {
                oRow["Ehash"] = FileOpi.HashFile(savefilePath);//Hash值     
                oRow["isPDFMarked"] = true;
                oRow["IsQianZhang"] = true;//标记该文件签过章
                oRow["SignatureType"] = signatureType;
                oRow.Update();
            }

            DeleteGenInfo();
        }

        /// <summary>
        /// 获取数字证书
        /// </summary>
        /// <returns></returns>
        public DataView GetSignatureInfo()
        {
            // Pending batch-sign entries, those with IsSign 0.
            return ExecuteDataView("select * from BatchSignInfo where IsSign=0");
        }

        /// <summary>
        /// 获取数字证书
        /// </summary>
        /// <returns></returns>
        public List<string> GetSignatureInfo(string RealName, string FileCatalog, bool IsTech = false)
        {
            DataView dv;
            List<string> strlist = new List<string>();
            if (!IsTech)
            {
                // For bid files, the BatchSignInfo key is the row's FileName, found from RealName
                // and catalog. For tech files, RealName is already that key.
                var ret = ExecuteToString("select FileName from TBFiles where RealName=@RealName and FileCatalog=@FileCatalog",
                new
                {
                    RealName = RealName,
                    FileCatalog = FileCatalog
                });
                dv = ExecuteDataView("select SignatureInfo from BatchSignInfo where FileGuid=@FileGuid and IsSign=0", new
                {
                    FileGuid = ret
                });
            }
            else
            {
                dv = ExecuteDataView("select SignatureInfo from BatchSignInfo where FileGuid=@FileGuid and IsSign=0 and IsTech=1", new
                {
                    FileGuid = RealName
                });
            }
            for (int i = 0; i < dv.Count; i++)
            {
                strlist.Add(dv[i]["SignatureInfo"].ToString());
            }
            return strlist;
        }

        public void SaveSignaturePDF(string FileGuid, string path, string signatureType, string IsTech)
        {
            // For bid files, FileGuid is the TBFiles FileName. The signed PDF replaces
            // <catalog>\<RealName>.pdf and, on success, the row is flagged signed and every batch
            // entry for that key is marked done. Tech files go through SaveSignedTechPDF with
            // FileType "1".
            if (IsTech != "1")
            {
                DataView dv = ExecuteDataView("select ID,FileCatalog,RealName from TBFiles where FileName=@FileName", new
                {
                    FileName = FileGuid
                });
                CommonDataRow oRow = GetCommonDataRow("TBFiles");
                oRow.R_KeyField.FieldValue = dv[0]["ID"].ToString();
                oRow.Init();
                string rootPath = Environments.TemplateSavaPath + dv[0]["FileCatalog"].ToString();
                DirectoryOpi.Exists(rootPath);

                string savefilePath = rootPath + "\\" + dv[0]["RealName"].ToString() + ".pdf";
                if (context.FileOpi.Copy(path, savefilePath, true))
                {
                    oRow["Ehash"] = FileOpi.HashFile(savefilePath);//Hash值     
                    oRow["isPDFMarked"] = true;
                    oRow["IsQianZhang"] = true;//标记该文件签过章
                    oRow["SignatureType"] = signatureType;
                    oRow.Update();

                    ExecuteToString("update BatchSignInfo set IsSign = 1 where FileGuid=@FileGuid", new
                    {
                        FileGuid = FileGuid
                    });
                }
                DeleteGenInfo();

            }
            else
            {
                SaveSignedTechPDF(FileGuid, "1", path, signatureType);
            }
        }

        public void DeleteGenInfo()
        {
            // Removes the combined preview PDF, empties the backup folder named by this project's
            // GCBH under StartupPath, and sets context.IsReCheckBS.
            FileOpi.Delete(Environments.TemplateSavaPath + "投标文件(预览).pdf");
            DirectoryOpi.TruncateDirPath(Environments.StartupPath + "\\标书备份\\" + ComFunction.ReplaceFileName(CurrentProject.GCBH), false);
            //删除预览，否则重复签章文件也不会被刷新，目前把判断逻辑从定位PDFView关闭到点击按钮。
            context.IsReCheckBS = true;
        }

        public virtual void SaveSignatureInfo(string RealName, string FileCatalog, string signatureInfo, bool IsTech = false)
        {
            // Queues a pending batch-sign entry. Each call inserts a new row, so repeated calls
            // queue duplicates.
            CommonDataRow oRow = GetCommonDataRow("BatchSignInfo");
            if (IsTech)
            {
                oRow["FileGuid"] = RealName;
                oRow["SignatureInfo"] = signatureInfo;
                oRow["IsSign"] = false;
                oRow["IsDelete"] = false;
                oRow["IsTech"] = IsTech;
            }
            else
            {
                var ret = ExecuteToString("select FileName from TBFiles where RealName=@RealName and FileCatalog=@FileCatalog",
                new
                {
                    RealName = RealName,
                    FileCatalog = FileCatalog
                });
                oRow["FileGuid"] = ret;
                oRow["SignatureInfo"] = signatureInfo;
                oRow["IsSign"] = false;
                oRow["IsDelete"] = false;
                oRow["IsTech"] = IsTech;
            }
            oRow.Insert();
        }

        public void ClearSigntureInfo()
        {
            // For pending tech entries whose PDF has no signature type, resets the TechTreeList1
            // signed flag of NodeType 1. Then every BatchSignInfo row is marked signed and
            // deleted, and the shared SignatureInfo string is cleared.
            DataView drv = ExecuteDataView("select FileGuid from BatchSignInfo where IsSign=0 and IsDelete=0 and IsTech=1");
            foreach (DataRowView drv1 in drv)
            {
                var dv = ExecuteToString("select SignatureType from TechPDFFile where FileName=@FileName and FileType='1'", new
                {
                    FileName = drv1["FileGuid"]
                });
                //技术标没有签章时，清理预览标识，签章方用
                if (string.IsNullOrEmpty(dv))
                {
                    ExecuteToString("update TechTreeList1 set IsQianZhang=0  where FileName=@FileName and NodeType = 1", new
                    {
                        FileName = drv1["FileGuid"]
                    });
                }
            }
            ExecuteToString("update BatchSignInfo set IsSign=1, IsDelete=1");
            TBContext.Instance.SignatureInfo = "";
        }
        /// <summary>
        /// 清除PDF签章信息，由于概要模块不允许对单文件签章，暂时不添加对单文件的处理逻辑
        /// </summary>
        /// <param name="RealName"></param>
        /// <param name="FileCatalog"></param>
        public void ClearSignedPDF(string RealName, string FileCatalog)
        {
            // Only the flags are reset; the signed PDF on disk and the Ehash are kept.
            string ret = ExecuteToString("select ID from TBFiles where RealName=@RealName and FileCatalog=@FileCatalog",
            new
            {
                RealName = RealName,
                FileCatalog = FileCatalog
            });
            CommonDataRow oRow = GetCommonDataRow("TBFiles");
            oRow.R_KeyField.FieldValue = ret;
            oRow.Init();
            oRow["SignatureType"] = "";
            oRow["IsQianZhang"] = false;

            oRow.Update();
            DeleteGenInfo();
        }

        public virtual void DeletePDF(string RealName, string FileCatalog)
        {
            // No row means nothing to do. Otherwise the PDF flags and hash are cleared and
            // <catalog>\<RealName>.pdf is deleted; a PDF in the root folder, which GetPDFFile can
            // fall back to, is not deleted.
            string ret = ExecuteToString("select ID from TBFiles where RealName=@RealName and FileCatalog=@FileCatalog",
            new
            {
                RealName = RealName,
                FileCatalog = FileCatalog
            });
            if (string.IsNullOrEmpty(ret))
            {
                return;
            }

            CommonDataRow oRow = GetCommonDataRow("TBFiles");
            oRow.R_KeyField.FieldValue = ret;
            oRow.Init();
            oRow["PdfFile"] = null;
            oRow["Ehash"] = null;
            oRow["isPDFMarked"] = false;
            oRow["IsQianZhang"] = false;
            oRow.Update();

            string savePath = Environments.TemplateSavaPath + FileCatalog + "\\" + RealName + ".pdf";
            FileOpi.Delete(savePath);
            DeleteGenInfo();
        }
        #endregion
        #region 技术标文档操作

        public string GetTechDoc(string fileName)
        {
            // Matches on the file name without extension, case-sensitively, and returns the first
            // hit in enumeration order; "" when none.
            foreach (string f in Directory.GetFiles(Environments.TemplateTechDocPath))
            {
                if (Path.GetFileNameWithoutExtension(f).Equals(fileName))
                {
                    return f;
                }
            }
            return "";
        }

        public virtual void CopyTechDoc(string nodeName, string tempPath, bool changeFileName = false)
        {
            string doc;
            // The document name comes from the root TechTreeList node named nodeName when that
            // node has a FileName, otherwise from nodeName itself.
            DataView dv = ExecuteDataView("select * from TechTreeList where NodeName=@NodeName and NodeType=0 and NodeDepth=0", new
            {
                NodeName = nodeName
            });
            if (dv.Count > 0 && !string.IsNullOrEmpty(dv[0]["FileName"].ToString()))
            {
                doc = GetTechDoc(dv[0]["FileName"].ToString());
            }
            else
            {
                doc = GetTechDoc(nodeName);
            }

            // The TechDoc folder is created under tempPath even when no document is found.
            DirectoryOpi.Exists(tempPath + "\\TechDoc\\", true);
            if (string.IsNullOrEmpty(doc))
            {
                return;
            }
            // An empty document aborts with an exception, while a missing one is skipped silently.
            if (new System.IO.FileInfo(doc).Length == 0)
            {
                throw new Exception("您导入的技术标文档中存在空文档，请检查重新导入后再次生成！");
            }
            // With changeFileName the copy is named nodeName alone, with no extension.
            System.IO.File.Copy(doc, tempPath + "\\TechDoc\\" + (changeFileName ? nodeName : System.IO.Path.GetFileName(doc)), true);
        }

        public void SaveTechDoc(string filePath, string destPath)
        {
            // Only .doc and .docx sources are copied, overwriting the target; other extensions are
            // ignored without notice. A copy also removes error.db3 from TemplateTmpPath.
            if (System.IO.Path.GetExtension(filePath).ToLower().Equals(".doc") || System.IO.Path.GetExtension(filePath).ToLower().Equals(".docx"))
            {
                System.IO.File.Copy(filePath, destPath, true);
                //保存技术标文档后，清理错误文件
                FileOpi.Delete(Environments.TemplateTmpPath + "error.db3");
            }
        }

        public void DeleteTechDoc(string fileName)
        {
            // Every file whose base name equals fileName is deleted, whatever its extension.
            foreach (string f in Directory.GetFiles(Environments.TemplateTechDocPath))
            {
                if (Path.GetFileNameWithoutExtension(f).Equals(fileName))
                {
                    FileOpi.Delete(f);
                    //删除技术标文档后，清理错误文件
                    FileOpi.Delete(Environments.TemplateTmpPath + "error.db3");
                }
            }
        }

        /// <summary>
        /// 重新制作技术目录
        /// </summary>
        /// <param name="oldGuid"></param>
        public virtual void RemakeTechManual(string oldGuid = "")
        {
            // With oldGuid, only nodes of types 0–3 bound to that file are unbound. Without it,
            // all tech PDFs, page bindings, nodes not taken from the tender (isZBHave<>1) and the
            // tech-document folder are cleared.
            if (!string.IsNullOrEmpty(oldGuid))
            {
                ExecuteNonQuery("update TechTreeList set FileName=null,NodePage=0 where FileName=@FileName and NodeType in(0,1,2,3)", new
                {
                    FileName = oldGuid
                });
                return;
            }
            ExecuteNonQuery("delete from TechPDFFile");
            ExecuteNonQuery("update TechTreeList set FileName=null, NodePage=0");
            ExecuteNonQuery("delete from TechTreeList where isZBHave<>1");//清理编制说明目录
            RenmeTra.Bizlogic.Common.DirectoryOpi.TruncateDirPath(Environments.TemplateTechDocPath, false);
            FileOpi.Delete(Environments.TemplateTmpPath + "error.db3");         
        }
        #endregion
        #region FileLX文件操作
        public string GetFileLX(string RealName, string FileCatalog, int ZBDYTimes = 0)
        {
            if (string.IsNullOrEmpty(FileCatalog))
            {
                FileCatalog = "-1";
            }

            // An empty catalog means "-1". The result is the FileLx of the matching row at that
            // revision.
            return GetProjectDB().ExecuteToString("select FileLx from TBFiles where RealName=@RealName and FileCatalog=@FileCatalog and ZBDYTimes=@ZBDYTimes order by ZBDYTimes desc",
                new Dictionary<string, object>()
                {
                    {"RealName",RealName },
                    {"FileCatalog",FileCatalog },
                    {"ZBDYTimes",ZBDYTimes }});
        }

        public string GetFileLXByFileTag(string FileTag)
        {
            // Maps a file extension, without its dot and ignoring case, to a FileLX code; unknown
            // extensions give "6". Example: "PDF" gives "4" and "txt" gives "6".
            // GetFileTagByFileLx is the inverse mapping.
            FileTag = FileTag.ToLower();
            if (FileTag == "doc")
            {
                return "1";
            }
            if (FileTag == "jpg")
            {
                return "3";
            }
            if (FileTag == "pdf")
            {
                return "4";
            }
            if (FileTag == "docx")
            {
                return "7";
            }
            if (FileTag == "xls")
            {
                return "8";
            }
            if (FileTag == "xlsx")
            {
                return "9";
            }
            if (FileTag == "mpp")
            {
                return "10";
            }
            if (FileTag == "png")
            {
                return "90";
            }
            if (FileTag == "bmp")
            {
                return "91";
            }
            if (FileTag == "ofd")
            {
                return "92";
            }
            if (FileTag == "wps")
            {
                return "93";
            }
            if (FileTag == "et")
            {
                return "94";
            }
            if (FileTag == "jpeg")
            {
                return "98";
            }
            return "6";
        }

        public string GetFileTagByFileLx(string FileLx)
        {
            // Exact string match; "6" and any unknown code give "".
            if (FileLx == "1")
            {
                return "doc";
            }
            if (FileLx == "3")
            {
                return "jpg";
            }
            if (FileLx == "4")
            {
                return "pdf";
            }
            if (FileLx == "7")
            {
                return "docx";
            }
            if (FileLx == "8")
            {
                return "xls";
            }
            if (FileLx == "9")
            {
                return "xlsx";
            }
            if (FileLx == "10")
            {
                return "mpp";
            }
            if (FileLx == "90")
            {
                return "png";
            }
            if (FileLx == "91")
            {
                return "bmp";
            }
            if (FileLx == "92")
            {
                return "ofd";
            }
            if (FileLx == "93")
            {
                return "wps";
            }
            if (FileLx == "94")
            {
                return "et";
            }
            if (FileLx == "98")
            {
                return "jpeg";
            }
            return "";
        }
        #endregion
        #region 文件辅助函数

        public string PbzbPath
        {
            get
            {
                // TemplateTmpPath\PBZB.xml is filled once from the UseZBFileGuid folder when it is
                // missing. An existing copy is never refreshed, and the path is returned even when
                // neither file exists.
                m_PbzbPath = Environments.TemplateTmpPath + "PBZB.xml";
                if (!File.Exists(m_PbzbPath) && File.Exists(Environments.TemplateSavaPath + m_currentProject.UseZBFileGuid + "\\PBZB.xml"))
                {
                    //从设定目录复制到TmpPath
                    context.FileOpi.Copy(Environments.TemplateSavaPath + m_currentProject.UseZBFileGuid + "\\PBZB.xml", m_PbzbPath);
                }
                return m_PbzbPath;
            }
        }

        public string IXSXF
        {
            get
            {
                // Computed once: a non-empty BasicDB.IsSXF wins; otherwise the value is "1" when
                // PBZB.xml has a PBBFSet with bIsNeedShuangXinFeng="1", else "0". Loading throws
                // when PBZB.xml is missing.
                if (null == m_IXSXF)
                {
                    if (!string.IsNullOrEmpty(context.BasicDB.IsSXF))
                    {
                        m_IXSXF = context.BasicDB.IsSXF;
                        return m_IXSXF;
                    }
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.Load(PbzbPath);
                    //判断是否使用双信封
                    if (xmldoc.SelectSingleNode("/XiangMuInfo/BiaoShu/PFMethod/PBBFSet[@bIsNeedShuangXinFeng='1']") != null)
                    {
                        m_IXSXF = "1";
                    }
                    else
                    {
                        m_IXSXF = "0";
                    }
                }
                return m_IXSXF;
            }
            set
            {
                m_IXSXF = value;
            }
        }
        #endregion
        #region 扩展文件操作

        public DataView GetProjectInforEx()
        {
            return ExecuteDataView("Select * From ProjectInforEx");
        }

        public string GetProjectInforEx(string KeyName)
        {
            // Reads a single KeyValue by KeyName from ProjectInforEx.
            return ExecuteToString("select KeyValue from ProjectInforEx where KeyName=@KeyName",
            new
            {
                KeyName = KeyName
            });
        }

        public void SaveProjectExInfor(string KeyName, string value)
        {
            // These key names are ignored, matched case-sensitively: ProjectName, ProjectNo,
            // ZBRName, JSDW, BiaoDuanName, TBDW and BiaoDuanNo. Any other key is updated when
            // present and inserted otherwise.
            if ("ProjectName;ProjectNo;ZBRName;JSDW;BiaoDuanName;TBDW;BiaoDuanNo".Split(';').Contains(KeyName))
            {
                return;
            }
            if (ExecuteToInt("Select Count(*) From ProjectInforEx Where KeyName=@KeyName", new
            {
                KeyName = KeyName
            }) > 0)
            {
                ExecuteNonQuery("Update ProjectInforEx Set KeyValue=@KeyValue Where KeyName=@KeyName", new
                {
                    KeyValue = value,
                    KeyName = KeyName
                });
                return;
            }
            ExecuteNonQuery("Insert Into ProjectInforEx (KeyName,KeyValue) Values (@KeyName,@KeyValue)", new
            {
                KeyName = KeyName,
                KeyValue = value
            });
        }

        public DataView GetEptInfor()
        {
            return ExecuteDataView("Select * From EptInfor");
        }

        public void SaveEptInfor(string KeyName, string KeyValue, string KeyType = "")
        {
            // Upsert by KeyName. An update also overwrites KeyType, with "" when none is given.
            if (ExecuteToInt("Select Count(*) From EptInfor Where KeyName=@KeyName", new
            {
                KeyName = KeyName
            }) > 0)
            {
                ExecuteNonQuery("Update EptInfor Set KeyValue=@KeyValue,KeyType=@KeyType Where KeyName=@KeyName", new
                {
                    KeyValue = KeyValue,
                    KeyName = KeyName,
                    KeyType = KeyType
                });
                return;
            }
            ExecuteNonQuery("Insert Into EptInfor (KeyName,KeyValue,KeyType) Values (@KeyName,@KeyValue,@KeyType)", new
            {
                KeyName = KeyName,
                KeyValue = KeyValue,
                KeyType = KeyType
            });
        }

        /// <summary>
        /// 根据条件清理容器表
        /// </summary>
        /// <param name="KeyType"></param>
        public void ClearEptInfor(string KeyType)
        {
            // Removes every EptInfor row of that KeyType.
            ExecuteNonQuery("delete from EptInfor where KeyType=@KeyType",
            new
            {
                KeyType = KeyType
            });

        }
        #endregion

        #region 技术标操作
        public string GetUnBandedTechNode()
        {
            // Lists the names of depth-2 tech nodes with no bound file, in ID order, each followed
            // by " \n". The final newline is trimmed, leaving a trailing space, and the result is
            // "" when every node is bound.
            DataView dv = ExecuteDataView("select NodeName,(select FileType from TechPDFFile where FileName=TechTreeList.FileName) as RealType from TechTreeList where (FileName is null or FileName='') and NodeDepth=2  order by ID");
            string str = "";
            foreach (DataRowView drv in dv)
            {
                str += drv["NodeName"].ToString() + " \n";
            }
            return str.TrimEnd('\n');
        }
        #endregion

        #region 控标信息操作

        public void UpdateTBYiLanBiao(int ID, string Value)
        {
            // Loads the row by ID and writes only Value.
            CommonDataRow oRow = GetCommonDataRow("TBYiLanBiao");
            oRow.R_KeyField.FieldValue = ID;
            oRow.Init();
            oRow["Value"] = Value;
            oRow.Update();
        }

        #endregion

        #region 自定义图片操作

        public byte[] GetFileByFileName(string FileName)
        {
            // Returns the BinFile column of the first row with that RealName. Rows written by
            // InsertFiles or migrated by SwitchDBToFileMode hold null there.
            DataView dv = ExecuteDataView("select BinFile,RealName from TBFiles where RealName=@RealName",
            new
            {
                RealName = FileName
            });
            if (dv.Count == 0)
            {
                return null;
            }
            return dv[0][0] as byte[];
        }

        #endregion

        #region 专用数据库操作

        /// <summary>
        /// 保存非文件的模型信息
        /// </summary>
        /// <param name="dt"></param>
        public virtual void SaveZhiShengSelectInfo(DataTable dt, string TableName)
        {
            // Writes IsChoose by ID for every leaf row (IsNode "0") of dt over one connection,
            // with an empty value becoming false. CmdSwitch adapts the SQL text to the provider.
            var db = GetProjectDB();
            Database db2 = GetDataBase();
            DbConnection conn2 = db2.CreateConnection();
            try
            {
                conn2.Open();
                // 保存关停项配置
                DbCommand cmd = conn2.CreateCommand();
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr["IsNode"].ToString() == "0")
                    {
                        string Ischoose = dr["IsChoose"].ToString();
                        if (string.IsNullOrEmpty(Ischoose))
                        {
                            Ischoose = "false";
                        }
                        cmd.CommandText =
                            db.CmdSwitch("update " + TableName + " set IsChoose=" + Ischoose + " where ID=" + dr["ID"].ToString());
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                conn2.Close();
            }
        }


        #endregion


        /// <summary>
        /// 获取网络资料
        /// </summary>
        public async Task<bool> AsyncInitNetZiLiao()
        {
            //查看前置章节信息，如果存在未生成时默认取消勾选，需要重新跳转HTML方式判断。
            DataView dv = ExecuteDataView("select FileName,FileCatalog,State from TBFileForm where DisplayType = 24");
            // When ComFunction.DataViewContainsVal finds a value in the State column of the
            // DisplayType 24 entries, nothing is recomputed and true is returned.
            if (ComFunction.DataViewContainsVal(dv, "State"))
            {
                return true;
            }

            DataView netDv = ExecuteDataView("select * from NetZiLiao where CLMC order by ClBM");
            // For each entry, the material code is its FileName, unless a NetZiLiao row whose CLMC
            // equals the entry's FileCatalog supplies CLBM. Only entries that resolve to an HTML
            // page are loaded, one at a time, each awaited before the next.
            foreach (DataRowView dr in dv)
            {
                TableName = "";
                var clbm = dr["FileName"].ToString();
                netDv.RowFilter = "CLMC='" + dr["FileCatalog"].ToString() + "'";
                if (netDv.Count > 0)
                {
                    // 获取得当前清单得科目编码
                    clbm = netDv[0]["CLBM"].ToString();
                }
                // The shared load state is reset before each page, so values from the previous
                // page cannot carry over.
                isLoadComplete = false;
                tblwhere = "";
                var path = GetDocOrHtmlPath(Environments.TemplateTmpPath, dr["FileName"].ToString(), clbm, dr["FileCatalog"].ToString());
                if (!path.EndsWith("htm") && !path.EndsWith("html"))
                {
                    continue;
                }
                NavigateBrowser(path);
                // Polls every 100 ms until the load handler sets the flag. No timeout is applied.
                while (!isLoadComplete)
                {
                    await Task.Delay(100);
                }
                // TableName and tblwhere now hold what the handler read from this page.
                UpdateNetZiLiaoState(TableName, tblwhere, dr["FileName"].ToString(), dr["FileCatalog"].ToString());
            }
            return true;

        }

        /// <summary>
        /// The WPF browser is made and used here, outside the async method, so that opening a
        /// project without HTML material never loads WPF.
        /// </summary>
        private void NavigateBrowser(string path)
        {
            // A single browser instance serves every page of the scan; it is created on first use.
            if (webBrowser == null)
                webBrowser = new WebBrowser();
            webBrowser.Navigate(new Uri(path));
            webBrowser.LoadCompleted += new System.Windows.Navigation.LoadCompletedEventHandler(webBrowser_DocumentCompleted);
        }

        public void UpdateNetZiLiaoState(string tableName, string tblWhere, string fileName, string fileCatalog)
        {
            // The state is Hidden when the table has no CLBM mapping, Redo when the mapped table
            // has chosen leaf rows under tblWhere, and Disabled otherwise. Its integer value is
            // stored on the TBFileForm entry.
            var state = ProcessEntity.ProcessType.Disabled;
            var CLBM = context.HyZhiLiaoManage.GetCLBMByTableName(tableName);
            if (!string.IsNullOrEmpty(CLBM)) // 使用CLBM方式取值
            {
                if (IsSelectCLBM(CLBM, tblWhere))
                {
                    state = ProcessEntity.ProcessType.Redo;
                }
            }
            else
            {
                //没有采多采少只能走隐藏方式
                state = ProcessEntity.ProcessType.Hidden;
            }
            //详细信息更新-文件表
            ExecuteNonQuery("update TBFileForm set State=@State where FileName=@FileName and FileCatalog=@FileCatalog", new
            {
                State = (int)state,
                FileName = fileName,
                FileCatalog = fileCatalog
            });

        }
        protected void AwaitAsyncInitNetZiLiao()
        {
            // Blocks the caller until the async scan finishes, through
            // ComFunction.AwaitByPushFrame.
            ComFunction.AwaitByPushFrame(AsyncInitNetZiLiao());
        }

        #region 获取模板路径

        public virtual string GetDocPath(string tmpFile, string RealName, string NodeType, string NodeCatalogy)
        {
            // Resolution order: an existing generated PDF; the stored file when it is Word, moved
            // to tmpFile+RealName with its detected Word extension; a ".doc" template from the
            // area's TbWordFile\<template>, TbWordFile or TBNetFileTemplate; finally the
            // FileBase64 of the matching TBFileMx in PBZB.xml when it is Word. Returns "" when all
            // fail.
            string path = GetPDFFile(RealName, NodeCatalogy);
            if (FileOpi.Exists(path))
            {
                return path;
            }

            string docPath = tmpFile + RealName + ".doc";
            string tmpPath = GetFile(RealName, NodeCatalogy);
            if (tmpPath.IsWord())
            {
                //判断是否真的是word文件
                docPath = tmpFile + RealName + ComFunction.GetDocprefx(tmpPath);
                // The cache copy from GetFile is moved rather than copied, so the next GetFile
                // call refreshes the cache.
                FileOpi.Move(tmpPath, docPath);
            }
            if (!File.Exists(docPath))
            {
                //从项目文件中复制文件：文件如果不存在
                path = Environments.StartupPath + "\\" + context.Area + "\\TbWordFile\\" + CurrentProject.UseZBTempCode +
                    "\\" + NodeType + ".doc";
                if (!File.Exists(path))
                {
                    path = Environments.StartupPath + "\\" + context.Area + "\\TbWordFile\\" + NodeType + ".doc";
                }
                if (!File.Exists(path))
                {
                    path = Environments.StartupPath + "\\" + context.Area + "\\TBNetFileTemplate\\" + NodeType + ".doc";
                }
                if (File.Exists(path))
                {
                    File.Copy(path, docPath);
                }
            }

            if (!File.Exists(docPath))
            {
                //从招标文件中复制文件
                string pbzbFn = PbzbPath;
                if (File.Exists(pbzbFn))
                {
                    XmlDocument pbzbDoc = new XmlDocument();
                    pbzbDoc.Load(pbzbFn);
                    byte[] bs = null;
                    // The first TBFileMx whose FileCatalog equals NodeCatalogy wins.
                    foreach (XmlNode nd in pbzbDoc.SelectNodes("/XiangMuInfo/BiaoShu/TBFileTender/TBFileMx"))
                    {
                        if (nd.Attributes["FileCatalog"] != null && nd.Attributes["FileCatalog"].Value == NodeCatalogy)
                        {
                            bs = Convert.FromBase64String(nd.Attributes["FileBase64"].Value);
                            break;
                        }
                    }
                    if (bs.IsWord())
                    {
                        File.WriteAllBytes(docPath, bs);
                    }
                }
            }
            if (!File.Exists(docPath))
            {
                return "";
            }
            return docPath;
        }

        public virtual string GetHTMLPath(string tmpFile, string RealName, string NodeType, string NodeCatalogy)
        {
            // Uses the same sources as GetDocPath, for ".html": a stored non-Word file is copied,
            // then the templates, then the PBZB payload when it is longer than 2 bytes and not
            // Word. The last block searches the templates again and shows an error returning ""
            // when none exists.
            string htmlPath = tmpFile + RealName + ".html";
            string tmpPath = GetFile(RealName, NodeCatalogy);
            if (!tmpPath.IsWord() && FileOpi.Exists(tmpPath))
            {
                context.FileOpi.Copy(tmpPath, htmlPath, true);
            }
            if (!File.Exists(htmlPath))
            {
                //从项目文件中复制文件：文件如果不存在
                string path = Environments.StartupPath + "\\" + context.Area + "\\TbWordFile\\" + CurrentProject.UseZBTempCode +
                    "\\" + NodeType + ".html";

                if (!File.Exists(path))
                {
                    path = Environments.StartupPath + "\\" + context.Area + "\\TbWordFile\\" + NodeType + ".html";
                }
                if (!File.Exists(path))
                {
                    path = Environments.StartupPath + "\\" + context.Area + "\\TBNetFileTemplate\\" + NodeType + ".html";
                }
                context.FileOpi.Copy(path, htmlPath);
            }
            if (!File.Exists(htmlPath))
            {
                //从招标文件中复制文件
                string pbzbFn = PbzbPath;
                if (File.Exists(pbzbFn))
                {
                    XmlDocument pbzbDoc = new XmlDocument();
                    pbzbDoc.Load(pbzbFn);
                    byte[] bs = null;
                    foreach (XmlNode nd in pbzbDoc.SelectNodes("/XiangMuInfo/BiaoShu/TBFileTender/TBFileMx"))
                    {
                        if (nd.Attributes["FileCatalog"] != null && nd.Attributes["FileCatalog"].Value == NodeCatalogy)
                        {
                            bs = System.Convert.FromBase64String(nd.Attributes["FileBase64"].Value);
                            break;
                        }
                    }
                    if (bs != null && bs.Length > 2 && !bs.IsWord())
                    {
                        File.WriteAllBytes(htmlPath, bs);
                    }
                }
            }
            if (!File.Exists(htmlPath))
            {
                //检查template目录下模板
                string temp1Path = Environments.StartupPath + "\\" + context.Area + "\\TbWordFile\\" + CurrentProject.UseZBTempCode +
                    "\\" + NodeType + ".html";
                if (!File.Exists(temp1Path))
                {
                    temp1Path = Environments.StartupPath + "\\" + context.Area + "\\TbWordFile\\" + NodeType + ".html";
                }
                if (!File.Exists(temp1Path))
                {
                    temp1Path = Environments.StartupPath + "\\" + context.Area + "\\TBNetFileTemplate\\" + NodeType + ".html";
                }
                if (!File.Exists(temp1Path))
                {
                    AlvorioWinLib.Common.MsgBox.ShowError("该模板类型不存在，请与公司客服联系!");
                    return "";
                }
                File.Copy(temp1Path, htmlPath);
            }
            return htmlPath;
        }

        public string GetDocOrHtmlPath(string tmpFile, string RealName, string NodeType, string NodeCatalogy)
        {
            // Takes the stored file, else the first existing template, trying ".doc" then ".html"
            // across the three folders, else the PBZB payload written to tmpFile+RealName. The
            // result is copied to tmpFile+RealName plus ".doc" for Word content and ".html"
            // otherwise; AsyncInitNetZiLiao loads only the ".html" results.
            string path = GetFile(RealName, NodeCatalogy);

            if (!File.Exists(path))
            {
                //从项目文件中复制文件：文件如果不存在
                path = Environments.StartupPath + "\\" + context.Area + "\\TbWordFile\\" + CurrentProject.UseZBTempCode +
                    "\\" + NodeType + ".doc";

                if (!File.Exists(path))
                {
                    path = Environments.StartupPath + "\\" + context.Area + "\\TbWordFile\\" + NodeType + ".doc";
                }
                if (!File.Exists(path))
                {
                    path = Environments.StartupPath + "\\" + context.Area + "\\TBNetFileTemplate\\" + NodeType + ".doc";
                }
                if (!File.Exists(path))
                {
                    path = Environments.StartupPath + "\\" + context.Area + "\\TbWordFile\\" + CurrentProject.UseZBTempCode +
            "\\" + NodeType + ".html";
                }
                if (!File.Exists(path))
                {
                    path = Environments.StartupPath + "\\" + context.Area + "\\TbWordFile\\" + NodeType + ".html";
                }
                if (!File.Exists(path))
                {
                    path = Environments.StartupPath + "\\" + context.Area + "\\TBNetFileTemplate\\" + NodeType + ".html";
                }
            }
            if (!File.Exists(path))
            {
                //从招标文件中复制文件
                string pbzbFn = PbzbPath;
                if (File.Exists(pbzbFn))
                {
                    XmlDocument pbzbDoc = new XmlDocument();
                    pbzbDoc.Load(pbzbFn);
                    byte[] bs = null;
                    foreach (XmlNode nd in pbzbDoc.SelectNodes("/XiangMuInfo/BiaoShu/TBFileTender/TBFileMx"))
                    {
                        if (nd.Attributes["FileCatalog"] != null && nd.Attributes["FileCatalog"].Value == NodeCatalogy)
                        {
                            bs = Convert.FromBase64String(nd.Attributes["FileBase64"].Value);
                            break;
                        }
                    }
                    path = tmpFile + RealName;
                    File.WriteAllBytes(path, bs);
                }
            }
            if (!File.Exists(path))
            {
                return "";
            }
            string isHtml = ".html";
            if (path.IsWord())
            {
                isHtml = ".doc";
            }
            string browserPath = tmpFile + RealName + isHtml;
            File.Copy(path, browserPath, true);
            return browserPath;
        }

        protected virtual void webBrowser_DocumentCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // Reads the TableName and where body attributes from the loaded page through eval. A
            // page without TableName leaves tblwhere empty. A non-empty where is prefixed with "
            // and " so IsSelectCLBM can append it after "where 1=1". Errors are logged and shown,
            // and the finally block always releases the waiting loop.
            isLoadComplete = false;
            try
            {
                dynamic document = webBrowser.Document;
                string evalScript = "document.body.getAttribute('TableName')";
                TableName = (string)document.InvokeScript("eval", new object[] { evalScript });
                if (string.IsNullOrEmpty(TableName))
                {
                    //没有配置表名称直接忽略
                    return;
                }
                //防踩坑：需要判断String是不是null或者空
                evalScript = "document.body.getAttribute('where')";
                tblwhere = (string)document.InvokeScript("eval", new object[] { evalScript });
                if (!string.IsNullOrEmpty(tblwhere))
                {
                    tblwhere = " and " + tblwhere;
                }
            }
            catch (Exception ex)
            {
                Golobal.Log.Error("获取Html数据出错", ex);
                MsgBox.ShowError(ex.ToString());
            }
            finally
            {
                isLoadComplete = true;
            }

        }

        public virtual bool IsSelectCLBM(string CLBM, string where = "")
        {
            // Maps the CLBM to a table name; an unknown code counts as not selected.
            string tableName = new HyZhiLiaoManage().GetTableNameByCLBM(CLBM);

            if (string.IsNullOrEmpty(tableName))
            {
                return false;
            }
            string sql = "select * from " + tableName;
            if (!string.IsNullOrEmpty(where))
            {
                // A condition starting with "and" goes after "where 1=1", anything else after
                // "where". Example: " and A=1" on table T gives "select * from T where 1=1  and
                // A=1".
                if (where.TrimStart().StartsWith("and"))
                {
                    sql = sql + " where 1=1 " + where;
                }
                else
                {
                    sql = sql + " where " + where;
                }
            }
            DataView dv = ExecuteDataView(sql);
            //法定代表人身份证只有A2类型企业考虑B证情况。
            if (CLBM.Equals("A2"))
            {
                dv.RowFilter = "IsNode=0 and ischoose=true and HeGeZhengType not like 'B证'";
            }
            else
            {
                dv.RowFilter = "IsNode=0 and ischoose=true";
            }
            return dv.Count > 0;
        }

        public void GetXiangMuBMFromPBZB()
        {
            // Only fills an empty XiangMuBM, in memory. It streams PBZB.xml and keeps the
            // XiangMuBM attribute of the last XiangMuInfo element seen.
            if (!string.IsNullOrEmpty(this.m_currentProject.XiangMuBM))
            {
                return;
            }

            string XiangMuBM = "";
            XmlReader xmlReader = XmlReader.Create(PbzbPath);
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (xmlReader.Name == "XiangMuInfo")
                    {
                        if (xmlReader["XiangMuBM"] != null)
                        {
                            XiangMuBM = xmlReader["XiangMuBM"].ToString();
                        }
                    }
                }
            }
            xmlReader.Close();
            this.m_currentProject.XiangMuBM = XiangMuBM;
        }

        public bool IsCheckTechFileNode(string nodeName, string fileCatalog)
        {
            // False unless the project is in AnBiao mode. Then it is true when nodeName is in the
            // ";"-separated TechCheckNodeName list, or when PBZB gives its FileLx as "7" or "9",
            // which GetFileTagByFileLx maps to docx and xlsx.
            if(!IsAnBiaoQB)
            {
                return false;
            }
            if (!string.IsNullOrEmpty(context.BasicDB.TechCheckNodeName))
            {
                var lst = ComFunction.GetSplitList(context.BasicDB.TechCheckNodeName, ';');
                if (lst.Contains(nodeName))
                {
                    return true;
                }
            }
            string fileLx = GetFileLxFromPBZB(nodeName, fileCatalog);
            if (fileLx.Equals("7") || fileLx.Equals("9"))
            {
                return true;
            }
            return false;
        }

        public string GetFileLxFromPBZB(string nodeName, string fileCatalog)
        {
            string fileLx = "";
            // Returns the FileLx of the first TBFileMx with matching FileName and FileCatalog, or
            // "" when none matches. An element missing either attribute throws.
            XmlReader xmlReader = XmlReader.Create(PbzbPath);
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (xmlReader.Name != "TBFileMx")
                    {
                        continue;
                    }
                    if (xmlReader["FileName"].ToString().Equals(nodeName) && xmlReader["FileCatalog"].ToString().Equals(fileCatalog))
                    {
                        fileLx = xmlReader["FileLx"].ToString();
                        break;
                    }
                }
            }
            xmlReader.Close();
            return fileLx;
        }

        public bool IsTblr()
        {
            // True when any TBYiLanBiao row has a non-empty Istblr, which comes only from the
            // istblr attribute of the KB info.
            DataView dv = ExecuteDataView("select * from TBYiLanBiao");
            foreach (DataRowView drv in dv)
            {
                if (!string.IsNullOrEmpty(drv["Istblr"].ToString()))
                {
                    return true;
                }
            }
            return false;
        }

        public bool CheckEhash(string newEhash, string oldEhash, string strOutPath, string RealName, string FileCatalog)
        {
            // An empty old hash or an unchanged hash gives true. Otherwise the file at strOutPath
            // is hashed in Normal mode; if that equals the old hash, the stored Ehash becomes
            // newEhash and true is returned, else false. The row is found by RealName and catalog.
            if (!string.IsNullOrEmpty(oldEhash) && newEhash != oldEhash)
            {
                if (oldEhash == AlvorioCaDotNet.ComFunction.HashFile(strOutPath, AlvorioCaDotNet.AlvorioCAType.EpCreateTBFileHashMode.Normal))
                {
                    string ret = ExecuteToString("select ID from TBFiles where RealName=@RealName and FileCatalog=@FileCatalog",
                    new
                    {
                        RealName = RealName,
                        FileCatalog = FileCatalog
                    });
                    CommonDataRow oRow = GetCommonDataRow("TBFiles");
                    oRow.R_KeyField.FieldValue = ret;
                    oRow.Init();
                    oRow["Ehash"] = newEhash;
                    oRow.Update();
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        ///  获取原始工程量清单
        /// </summary>
        /// <returns>原始文件路径</returns>
        public virtual string GetOrgEconZBFile()
        {
            // A previously decompressed "招标解密清单.xml" in TemplateTmpPath is reused. Otherwise the
            // newest revision's FileType 911 file, or its 99 file when 911 is missing, is written
            // to "招标工程量清单.xml". If that file is zlib-compressed it is decompressed into
            // "招标解密清单.xml"; a failed decompression returns the raw file.
            string ekeyFilePath = Environments.TemplateTmpPath + "招标工程量清单.xml";
            string ekeyUnzipPath = Environments.TemplateTmpPath + "招标解密清单.xml";
            if (File.Exists(ekeyUnzipPath))
            {
                return ekeyUnzipPath;
            }

            int maxDYTimes = ExecuteToInt("select max(ZBDYTimes) from TBFiles");
            byte[] CSEkeyHash = GetFileByFileType("911", maxDYTimes);
            if (CSEkeyHash == null || CSEkeyHash.Length == 0)
            {
                CSEkeyHash = GetFileByFileType("99", maxDYTimes);
            }
            if (File.Exists(ekeyFilePath))
            {
                File.Delete(ekeyFilePath);
            }
            // Throws when neither file type exists, because the byte array is then null.
            File.WriteAllBytes(ekeyFilePath, CSEkeyHash);
            if (ekeyFilePath.IsZlibFile())
            {
                try
                {
                    DelSole.DotZLibCompressor.DotZLib.Decompress(ekeyFilePath, ekeyUnzipPath);
                    ekeyFilePath = ekeyUnzipPath;
                }
                catch { }
            }
            return ekeyFilePath;
        }
        public TechMakeType GetTechMakeType(string DisplayType)
        {
            // With template manual making, DisplayType 1 and 37 map to TechManualMake and
            // everything else to None. Otherwise 1 and 37 may be redirected through
            // BasicDB.TechManualMakeType, then 1 gives TechDoc, 17 ZBCADReader and 77
            // IntelligentTechDoc. Example: TechManualMakeType "77" turns 37 into
            // IntelligentTechDoc.
            if (IsUseTechManualMake)
            {
                if (DisplayType == "1" || DisplayType == "37")
                {
                    return TechMakeType.TechManualMake;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(context.BasicDB.TechManualMakeType))
                {
                    if (DisplayType == "1" || DisplayType == "37")
                    {
                        DisplayType = context.BasicDB.TechManualMakeType;
                    }
                }
                switch (DisplayType)
                {
                    case "1":
                        return TechMakeType.TechDoc;
                    case "17":
                        return TechMakeType.ZBCADReader;
                    case "77":
                        return TechMakeType.IntelligentTechDoc;
                    default:
                        break;
                }
            }

            return TechMakeType.None;
        }

        public virtual string GetDisplayTypeConfig(string DisplayType)
        {
            // A SwitchDisplayType of "a:b" maps DisplayType a to b directly; for example, "37:1"
            // returns "1" for "37". Otherwise a make type other than None is returned as its
            // integer value, and any other DisplayType unchanged.
            if (!string.IsNullOrEmpty(context.BasicDB.SwitchDisplayType) && DisplayType.Equals(context.BasicDB.SwitchDisplayType.Split(':')[0]))
            {
                return context.BasicDB.SwitchDisplayType.Split(':')[1];
            }
            var TechMakeType = GetTechMakeType(DisplayType);
            if (TechMakeType == RenmeTra.Bizlogic.Core.Enums.TechMakeType.None)
            {
                return DisplayType;
            }
            DisplayType = ((int)TechMakeType).ToString();
            return DisplayType;
        }

        /// <summary>
        /// 数字证书签章变灰判断
        /// </summary>
        /// <param name="RealName"></param>
        /// <param name="FileCatalog"></param>
        /// <returns></returns>
        public bool IsNodeComplete(string RealName, string FileCatalog, int ZBDYTimes = 0)
        {
            // An entry counts as complete when FirstPDFFile is non-empty at that revision; an
            // empty catalog means "-1".
            if (string.IsNullOrEmpty(FileCatalog))
            {
                FileCatalog = "-1";
            }
            string ret = ExecuteToString("select FirstPDFFile from TBFiles where RealName=@RealName and FileCatalog=@FileCatalog and ZBDYTimes=@ZBDYTimes " +
                " order by ZBDYTimes desc",
            new
            {
                RealName = RealName,
                FileCatalog = FileCatalog,
                ZBDYTimes = ZBDYTimes
            });
            return !string.IsNullOrEmpty(ret);
        }

        public void NodeCompleteMarked(string OpenNodeName, string FileCatalog)
        {
            // Writes FirstPDFFile "1" only once. The update targets whichever row ExecuteToString
            // returns first, regardless of revision.
            if (IsNodeComplete(OpenNodeName, FileCatalog, 0))
            {//已经打开标记完成，无需重复标记
                return;
            }
            string ret = ExecuteToString("select ID from TBFiles where RealName=@RealName and FileCatalog=@FileCatalog", new { RealName = OpenNodeName, FileCatalog = FileCatalog });
            if (!string.IsNullOrEmpty(ret))
            {
                CommonDataRow oRow = GetCommonDataRow("TBFiles");
                oRow.R_KeyField.FieldValue = ret;
                oRow.Init();
                oRow["FirstPDFFile"] = Encoding.ASCII.GetBytes("1");
                oRow.Update();
            }
        }
        #endregion

        /// <summary>
        /// 获取清单文件对应的表的对应字段的值
        /// </summary>
        /// <param name="filePath">清单全路径</param>
        /// <param name="QdConfig">[0]表名[1]字段名[2]where条件名</param>
        /// <param name="id">是否需要根据前置规则对数值再进行修改</param>
        /// <returns></returns>
        public virtual string GetQDAttributeValueByPath(string filePath, string[] QdConfig, ref XmlDocument qdxml, string id = "", string keyName = "")
        {
            string val = "";
            // A config of exactly ["PERSONAL"] reads keyName from the file's special key/value
            // map, giving "" when the map or key is missing.
            if (QdConfig.Length == 1 && QdConfig[0] == "PERSONAL")
            {
                var dict = context.QDContext.GetSpecialKeyValue(filePath);
                if (dict == null || !dict.ContainsKey(keyName)) return "";
                return dict[keyName];
            }
            else if (context.QDContext.GetQDType() == "3")
            {
                // Bill type "3" is an OleDB database. QdConfig[0] is "Table/Column" and
                // QdConfig[2] the Gcxxbh value; for example ["T/C", "", "1"] reads column C of the
                // T row whose Gcxxbh is "1".
                Alvorio.Data.DB db = new Alvorio.Data.DB(filePath, "", ProviderType.OleDB);
                var qddt = db.ExecuteDataView("select * from " + QdConfig[0].Split('/')[0], null).Table;
                db.CloseConn();
                var dr = qddt.Select("Gcxxbh='" + QdConfig[2] + "'");
                if (dr.Length > 0)
                {
                    val = dr[0][QdConfig[0].Split('/')[1]].ToString();
                }
            }
            else
            {
                try
                {
                    // XML bills are parsed once and handed back through qdxml for reuse by later
                    // calls. Any failure falls back to a streaming read.
                    if (qdxml == null)
                    {
                        qdxml = new XmlDocument();
                        qdxml.Load(filePath);
                    }

                    val = GetQDAttributeValue(qdxml, QdConfig);
                }
                catch (Exception ex)
                {
                    Golobal.Log.Error("清单读取失败，尝试使用XmlReader读取-" + ex.ToString());
                    //当文档很大时用dom默认读取解决方案
                    val = GetQDAttributeValueXmlReader(filePath, QdConfig);
                }
            }
            // A non-empty id scales the value by the area factor from
            // GetQDAttributeValueByConfigure.
            if (string.IsNullOrEmpty(id))
            {
                return val;
            }

            return GetQDAttributeValueByConfigure(val, id);
        }

        public virtual string GetQDAttributeValueByPath(string filePath, string[] QdConfig)
        {
            XmlDocument document = null;
            return GetQDAttributeValueByPath(filePath, QdConfig, ref document, "", "");
        }

        /// <summary>
        /// 通过前置规划对数量调整处理
        /// </summary>
        /// <param name="value"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual string GetQDAttributeValueByConfigure(string value, string id)
        {
            //URI/MXGcxxbh:1;JL:2,10101
            var xsd = context.BasicDB.GetKaiBiaoInfoByID(id, "QDTimes");
            // Without a QDTimes setting the value is returned unchanged.
            if (string.IsNullOrEmpty(xsd))
            {
                return value;
            }
            // Accepts "area:factor;area:factor", a single "area:factor", or a bare factor for
            // every area. A duplicate area throws when it is added to the dictionary, and parsing
            // uses the current culture.
            Dictionary<string, decimal> dic = new Dictionary<string, decimal>();
            if (xsd.Contains(";"))
            {
                foreach (var item in xsd.Split(';'))
                {
                    dic.Add(item.Split(':')[0], Convert.ToDecimal(item.Split(':')[1]));
                }
            }
            else if (!xsd.Contains(";") && xsd.Contains(":"))
            {
                dic.Add(xsd.Split(':')[0], Convert.ToDecimal(xsd.Split(':')[1]));
            }
            else
            {
                dic.Add("AllXSDCode", Convert.ToDecimal(xsd));
            }

            // The factor for GetXSDCheckArea wins over the bare one. Example: "1:2;JL:10" with
            // area "JL" and value "3" gives "30".
            if (dic.ContainsKey(context.QDContext.GetXSDCheckArea()))
            {
                value = (Convert.ToDecimal(value) * dic[context.QDContext.GetXSDCheckArea()]).ToString();
            }
            else if (dic.ContainsKey("AllXSDCode"))
            {
                value = (Convert.ToDecimal(value) * dic["AllXSDCode"]).ToString();
            }
            return value;
        }

        public virtual string GetQDAttributeValueXmlReader(string qdPath, string[] qdConfig)
        {
            string val = "";
            // Uses the last segment of QdConfig[0] as the element name, for example "/A/B/C" gives
            // "C". Returns attribute QdConfig[1] of the first such element: null when the
            // attribute is missing, "" when no such element exists.
            var TableName = qdConfig[0];
            if (TableName.Contains("/"))
            {
                TableName = TableName.Split('/')[TableName.Split('/').Length - 1];
            }
            XmlReader xmlReader = XmlReader.Create(qdPath);
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (xmlReader.Name == TableName)
                    {
                        val = xmlReader[qdConfig[1]];
                        break;
                    }
                }
            }
            xmlReader.Close();
            return val;
        }

        public virtual string GetQDAttributeValue(XmlDocument xmldoc, string[] QdConfig)
        {
            // QdConfig[0] is an XPath. An empty attribute name returns the node's InnerText;
            // otherwise the attribute value is returned, or "" when the node or the attribute is
            // missing.
            XmlNode nd = xmldoc.SelectSingleNode(QdConfig[0]);
            if (string.IsNullOrEmpty(QdConfig[1]))
            {//不存在则返回Innertext
                return nd.InnerText;
            }
            if (nd != null)
            {
                if (nd.Attributes[QdConfig[1]] != null)
                {
                    return nd.Attributes[QdConfig[1]].Value;
                }
                return "";
            }
            return "";
        }
        /// <summary>
        /// 获取CA相关信息，由于概要需要让签章客户端调用，独立成函数
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public virtual string GetInfoFromCA(string name)
        {
            // Only "CertUnitName" and "CertSN" are recognised; any other name gives "".
            switch (name)
            {
                case "CertUnitName":
                    return context.CAContext.GetCertUnitName();
                case "CertSN":
                    return context.CAContext.GetCertSN();
            }
            return "";
        }
        #region 评分办法关联信息操作

        public virtual DataView GetRelateData(IZBFileInfo zbInfo)
        {
            DataTable dt = new DataTable();
            XmlDocument xmldoc = new XmlDocument();
            // Reads zbInfo.PBZBPath, or TmpPath\ZB\PBZB.xml when that is empty.
            if (string.IsNullOrEmpty(zbInfo.PBZBPath))
            {
                xmldoc.Load(zbInfo.TmpPath + "\\ZB\\PBZB.xml");
            }
            else
            {
                xmldoc.Load(zbInfo.PBZBPath);
            }
            // Builds a two-level table: each CBPS group gives a header row (NodeDept 0) followed
            // by its CBPSMX items (NodeDept 1), then the economic (1), technical (2), combined (3)
            // and other (9) sections. Each section gets a header only when it has items. The
            // Related column is added but not filled here.
            dt.Columns.Add("PFDType");
            dt.Columns.Add("PFDXh");
            dt.Columns.Add("PFDMapDesp");
            dt.Columns.Add("PFDName");
            dt.Columns.Add("NodeDept");
            dt.Columns.Add("Related");
            DataView dv = dt.DefaultView;

            XmlNodeList pfMethodNodeList = xmldoc.SelectNodes("/XiangMuInfo/BiaoShu/PFMethod/CBPS");
            XmlNode PBBFSetNode = xmldoc.SelectSingleNode("/XiangMuInfo/BiaoShu/PFMethod/PBBFSet");
            foreach (XmlNode node in pfMethodNodeList)
            {
                DataRow dr = dv.Table.NewRow();
                string PFDType = node.Attributes["PSType"].Value;
                dr["PFDType"] = PFDType;
                dr["PFDName"] = GetRadioButton(node.Attributes["PSType"].Value, GetNodeAttribValue(PBBFSetNode, "Remark", ""));
                dr["NodeDept"] = "0";
                dv.Table.Rows.Add(dr);
                foreach (XmlNode childnode in node.SelectNodes("CBPSMX"))
                {
                    dr = dv.Table.NewRow();
                    dr["PFDType"] = PFDType;
                    dr["PFDXh"] = childnode.Attributes["Xh"].Value;
                    dr["PFDName"] = childnode.Attributes["PSYS"].Value;
                    dr["NodeDept"] = "1";
                    // Either attribute spelling, PSBZ or Psbz, is accepted; when neither exists,
                    // reading .Value throws.
                    if (childnode.Attributes["PSBZ"] != null)
                    {
                        dr["PFDMapDesp"] = childnode.Attributes["PSBZ"].Value;
                    }
                    else
                    {
                        dr["PFDMapDesp"] = childnode.Attributes["Psbz"].Value;
                    }
                    dv.Table.Rows.Add(dr);
                }
            }
            //经济部分
            pfMethodNodeList = xmldoc.SelectNodes("/XiangMuInfo/BiaoShu/PFMethod/XXPS/EconomicPS/EconomicCS");
            if (pfMethodNodeList.Count > 0)
            {
                DataRow dr = dv.Table.NewRow();
                dr["PFDType"] = "1";
                dr["PFDName"] = GetRadioButton("1", GetNodeAttribValue(PBBFSetNode, "Remark", ""));
                dr["NodeDept"] = "0";
                dv.Table.Rows.Add(dr);
            }
            foreach (XmlNode node in pfMethodNodeList)
            {
                DataRow dr = dv.Table.NewRow();
                dr["PFDType"] = "1";
                dr["PFDXh"] = node.Attributes["Xh"].Value;
                if (node.Attributes["PSBZ"] != null)
                {
                    dr["PFDMapDesp"] = node.Attributes["PSBZ"].Value;
                }
                else
                {
                    dr["PFDMapDesp"] = node.Attributes["Psbz"].Value;
                }

                dr["PFDName"] = node.Attributes["Psys"].Value;
                dr["NodeDept"] = "1";
                dv.Table.Rows.Add(dr);
            }
            pfMethodNodeList = xmldoc.SelectNodes("/XiangMuInfo/BiaoShu/PFMethod/XXPS/TechPS/TechCS");
            if (pfMethodNodeList.Count > 0)
            {
                DataRow dr = dv.Table.NewRow();
                dr["PFDType"] = "2";
                dr["PFDName"] = GetRadioButton("2", GetNodeAttribValue(PBBFSetNode, "Remark", ""));
                dr["NodeDept"] = "0";
                dv.Table.Rows.Add(dr);
            }
            foreach (XmlNode node in pfMethodNodeList)
            {
                DataRow dr = dv.Table.NewRow();
                dr["PFDType"] = "2";
                dr["PFDXh"] = node.Attributes["Xh"].Value;
                if (node.Attributes["PSBZ"] != null)
                {
                    dr["PFDMapDesp"] = node.Attributes["PSBZ"].Value;
                }
                else
                {
                    dr["PFDMapDesp"] = node.Attributes["Psbz"].Value;
                }


                dr["PFDName"] = node.Attributes["Psys"].Value;
                dr["NodeDept"] = "1";
                dv.Table.Rows.Add(dr);
            }
            pfMethodNodeList = xmldoc.SelectNodes("/XiangMuInfo/BiaoShu/PFMethod/XXPS/Zhps/ZhCS");
            if (pfMethodNodeList.Count > 0)
            {
                DataRow dr = dv.Table.NewRow();
                dr["PFDType"] = "3";
                dr["PFDName"] = GetRadioButton("3", GetNodeAttribValue(PBBFSetNode, "Remark", ""));
                dr["NodeDept"] = "0";
                dv.Table.Rows.Add(dr);
            }

            foreach (XmlNode node in pfMethodNodeList)
            {
                DataRow dr = dv.Table.NewRow();
                dr["PFDType"] = "3";
                dr["PFDXh"] = node.Attributes["Xh"].Value;
                if (node.Attributes["PSBZ"] != null)
                {
                    dr["PFDMapDesp"] = node.Attributes["PSBZ"].Value;
                }
                else
                {
                    dr["PFDMapDesp"] = node.Attributes["Psbz"].Value;
                }

                dr["PFDName"] = node.Attributes["Psys"].Value;
                dr["NodeDept"] = "1";
                dv.Table.Rows.Add(dr);
            }

            pfMethodNodeList = xmldoc.SelectNodes("/XiangMuInfo/BiaoShu/PFMethod/XXPS/Qtps/QtCS");
            // With no "other" items the view is returned before AcceptChanges, so its rows stay in
            // the Added state.
            if (pfMethodNodeList.Count == 0)
            {
                return dv;
            }
            DataRow headRow = dv.Table.NewRow();
            headRow["PFDType"] = "9";
            headRow["PFDName"] = GetRadioButton("9", GetNodeAttribValue(PBBFSetNode, "Remark", ""));
            headRow["NodeDept"] = "0";
            dv.Table.Rows.Add(headRow);

            foreach (XmlNode node in pfMethodNodeList)
            {
                DataRow dr = dv.Table.NewRow();
                dr["PFDType"] = "9";
                dr["PFDXh"] = node.Attributes["Xh"].Value;
                if (node.Attributes["PSBZ"] != null)
                {
                    dr["PFDMapDesp"] = node.Attributes["PSBZ"].Value;
                }
                else
                {
                    dr["PFDMapDesp"] = node.Attributes["Psbz"].Value;
                }

                dr["PFDName"] = node.Attributes["Psys"].Value;
                dr["NodeDept"] = "1";
                dv.Table.Rows.Add(dr);
            }
            dt.AcceptChanges();
            return dv;
        }

        /// <summary>
        /// 评分参数名称获取
        /// </summary>
        /// <param name="LX">类型</param>
        /// <returns></returns>
        protected string GetRadioButton(string LX, string Remark)
        {
            // Remark can override labels as "type:label;type:label"; for example, "2:Tech" makes
            // type 2 read "Tech". Otherwise the built-in label for the type code is used, or ""
            // for unknown codes. An entry without ":" throws only when its first part matches.
            foreach (string item in Remark.Split(';'))
            {
                if (item.Split(':')[0].Trim() == LX)
                {
                    return item.Split(':')[1].Trim();
                }
            }
            switch (LX)
            {
                case "1":
                    return "经济标评分参数";
                case "2":
                    return "技术标评分参数";
                case "3":
                    return "综合标评分参数";
                case "4":
                    return "形式评审";
                case "5":
                    return "资格评审";
                case "6":
                    return "响应性评审";
                case "7":
                    return "施工组织设计评审";
                case "8":
                    return "有效性评审";
                case "9":
                    return "其他评分参数";
                case "11":
                    return "初步评审";
                case "15":
                    return "报价合理性分析";
                default:
                    return "";
            }
        }

        protected virtual string GetNodeAttribValue(XmlNode node, string AttribName, string DefaultValue = "")
        {
            // node must not be null, so a PBZB.xml without a PBBFSet element makes callers throw
            // here.
            if (node.Attributes[AttribName] == null)
            {
                return DefaultValue;
            }
            return node.Attributes[AttribName].Value;
        }

        public virtual void InsertRelateInfo(IZBFileInfo zbInfo, CommonDataRow oRow)
        {
            // Inserts one RelateTerm row per item of GetRelateDv. The oRow argument is reassigned
            // locally, so the caller's row is unchanged.
            DataView dv = GetRelateDv(zbInfo);
            foreach (DataRowView dvr in dv)
            {
                oRow = GetCommonDataRow("RelateTerm");
                oRow["PFDType"] = dvr["PFDType"];
                oRow["PFDXh"] = dvr["PFDXh"];
                oRow["PFDMapDesp"] = dvr["PFDMapDesp"];
                oRow["NodeDept"] = dvr["NodeDept"];
                oRow["PFDName"] = dvr["PFDName"];
                oRow.Insert();
            }
        }

        public virtual DataView GetRelateDv(IZBFileInfo zbInfo)
        {
            // Reads zbInfo.PBZBPath, or TmpPath\ZB\PBZB.xml when that is empty.
            string pbzbPath = zbInfo.PBZBPath;
            if (string.IsNullOrEmpty(zbInfo.PBZBPath))
            {
                pbzbPath = zbInfo.TmpPath + "\\ZB\\PBZB.xml";
            }
            return GetRelateDvNew(pbzbPath);
        }

        public virtual DataView GetRelateDvNew(string zbInfoPath)
        {

            // Builds the same table as GetRelateData without the Related column, from the given
            // file.
            DataTable dt = new DataTable();
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(zbInfoPath);
            dt.Columns.Add("PFDType");
            dt.Columns.Add("PFDXh");
            dt.Columns.Add("PFDMapDesp");
            dt.Columns.Add("PFDName");
            dt.Columns.Add("NodeDept");
            DataView dv = dt.DefaultView;
            XmlNodeList pfMethodNodeList = xmldoc.SelectNodes("/XiangMuInfo/BiaoShu/PFMethod/CBPS");
            XmlNode PBBFSetNode = xmldoc.SelectSingleNode("/XiangMuInfo/BiaoShu/PFMethod/PBBFSet");
            string PBBFCode = GetNodeAttribValue(PBBFSetNode, "PBBFCode", "");
            foreach (XmlNode node in pfMethodNodeList)
            {
                DataRow dr = dv.Table.NewRow();
                string PFDType = node.Attributes["PSType"].Value;
                dr["PFDType"] = PFDType;
                dr["PFDName"] = GetRadioButton(node.Attributes["PSType"].Value, GetNodeAttribValue(PBBFSetNode, "Remark", ""));
                dr["NodeDept"] = "0";
                dv.Table.Rows.Add(dr);
                foreach (XmlNode childnode in node.SelectNodes("CBPSMX"))
                {
                    dr = dv.Table.NewRow();
                    dr["PFDType"] = PFDType;
                    dr["PFDXh"] = childnode.Attributes["Xh"].Value;
                    dr["PFDName"] = childnode.Attributes["PSYS"].Value;
                    dr["NodeDept"] = "1";
                    if (childnode.Attributes["PSBZ"] != null)
                    {
                        dr["PFDMapDesp"] = childnode.Attributes["PSBZ"].Value;
                    }
                    else
                    {
                        dr["PFDMapDesp"] = childnode.Attributes["Psbz"].Value;
                    }
                    dv.Table.Rows.Add(dr);
                }
            }
            //经济部分
            pfMethodNodeList = xmldoc.SelectNodes("/XiangMuInfo/BiaoShu/PFMethod/XXPS/EconomicPS/EconomicCS");
            if (pfMethodNodeList.Count > 0)
            {
                DataRow dr = dv.Table.NewRow();
                dr["PFDType"] = "1";
                dr["PFDName"] = GetRadioButton("1", GetNodeAttribValue(PBBFSetNode, "Remark", ""));
                dr["NodeDept"] = "0";
                dv.Table.Rows.Add(dr);
            }
            foreach (XmlNode node in pfMethodNodeList)
            {
                DataRow dr = dv.Table.NewRow();
                dr["PFDType"] = "1";
                dr["PFDXh"] = node.Attributes["Xh"].Value;
                if (node.Attributes["PSBZ"] != null)
                {
                    dr["PFDMapDesp"] = node.Attributes["PSBZ"].Value;
                }
                else
                {
                    dr["PFDMapDesp"] = node.Attributes["Psbz"].Value;
                }

                dr["PFDName"] = node.Attributes["Psys"].Value;
                dr["NodeDept"] = "1";
                dv.Table.Rows.Add(dr);
            }
            pfMethodNodeList = xmldoc.SelectNodes("/XiangMuInfo/BiaoShu/PFMethod/XXPS/TechPS/TechCS");
            if (pfMethodNodeList.Count > 0)
            {
                DataRow dr = dv.Table.NewRow();
                dr["PFDType"] = "2";
                dr["PFDName"] = GetRadioButton("2", GetNodeAttribValue(PBBFSetNode, "Remark", ""));
                dr["NodeDept"] = "0";
                dv.Table.Rows.Add(dr);
            }
            foreach (XmlNode node in pfMethodNodeList)
            {
                DataRow dr = dv.Table.NewRow();
                dr["PFDType"] = "2";
                dr["PFDXh"] = node.Attributes["Xh"].Value;
                if (node.Attributes["PSBZ"] != null)
                {
                    dr["PFDMapDesp"] = node.Attributes["PSBZ"].Value;
                }
                else
                {
                    dr["PFDMapDesp"] = node.Attributes["Psbz"].Value;
                }


                dr["PFDName"] = node.Attributes["Psys"].Value;
                dr["NodeDept"] = "1";
                dv.Table.Rows.Add(dr);
            }
            pfMethodNodeList = xmldoc.SelectNodes("/XiangMuInfo/BiaoShu/PFMethod/XXPS/Zhps/ZhCS");
            if (pfMethodNodeList.Count > 0)
            {
                DataRow dr = dv.Table.NewRow();
                dr["PFDType"] = "3";
                dr["PFDName"] = GetRadioButton("3", GetNodeAttribValue(PBBFSetNode, "Remark", ""));
                dr["NodeDept"] = "0";
                dv.Table.Rows.Add(dr);
            }

            foreach (XmlNode node in pfMethodNodeList)
            {
                DataRow dr = dv.Table.NewRow();
                dr["PFDType"] = "3";
                dr["PFDXh"] = node.Attributes["Xh"].Value;
                if (node.Attributes["PSBZ"] != null)
                {
                    dr["PFDMapDesp"] = node.Attributes["PSBZ"].Value;
                }
                else
                {
                    dr["PFDMapDesp"] = node.Attributes["Psbz"].Value;
                }

                dr["PFDName"] = node.Attributes["Psys"].Value;
                dr["NodeDept"] = "1";
                dv.Table.Rows.Add(dr);
            }

            pfMethodNodeList = xmldoc.SelectNodes("/XiangMuInfo/BiaoShu/PFMethod/XXPS/Qtps/QtCS");
            if (pfMethodNodeList.Count == 0)
            {
                return dv;
            }
            DataRow headRow = dv.Table.NewRow();
            headRow["PFDType"] = "9";
            headRow["PFDName"] = GetRadioButton("9", GetNodeAttribValue(PBBFSetNode, "Remark", ""));
            headRow["NodeDept"] = "0";
            dv.Table.Rows.Add(headRow);

            foreach (XmlNode node in pfMethodNodeList)
            {
                DataRow dr = dv.Table.NewRow();
                dr["PFDType"] = "9";
                dr["PFDXh"] = node.Attributes["Xh"].Value;
                if (node.Attributes["PSBZ"] != null)
                {
                    dr["PFDMapDesp"] = node.Attributes["PSBZ"].Value;
                }
                else
                {
                    dr["PFDMapDesp"] = node.Attributes["Psbz"].Value;
                }

                dr["PFDName"] = node.Attributes["Psys"].Value;
                dr["NodeDept"] = "1";
                dv.Table.Rows.Add(dr);
            }
            dt.AcceptChanges();
            return dv;
        }

        protected void InsertMutipleQDFiles(IZBFileInfo zbInfo, int ZBDYTimes = 0)
        {
            //通过业务字段判断是否是多清单，如果是调整菜单显示状态
            if (GetProjectInforEx("ismultqd").ToLower() == "true")
            {
                var file = ExecuteToString("select FileName from TBFiles where FileType=911 and ZBDYTimes=@ZBDYTimes",
                    new
                    {
                        ZBDYTimes = ZBDYTimes
                    });
                if (!string.IsNullOrEmpty(file))
                {
                    // 解压csv到当前目录
                    new ZipFile().UnZipFile(zbInfo.TmpPath + "\\ZB\\" + file, zbInfo.TmpPath + "\\ZB\\");

                    // 把汇总表和所有清单都保存到数据库
                    XmlDocument xmldoc = new XmlDocument();
                    var dir = zbInfo.TmpPath + "\\ZB\\";
                    byte[] csHzb = File.ReadAllBytes(dir + "工程量清单汇总表.xml");

                    // The summary XML is stored as FileType 1000, and each listed bill as 1000+Xh,
                    // for example Xh 3 gives "1003". All are stored under ZBGuid with FileGuid
                    // set, so the readers find them in that folder.
                    InsertFiles("工程量清单汇总表.xml", "工程量清单汇总表.xml", csHzb, "1000", "0", "-1", zbInfo.ZBGuid, ZBDYTimes);
                    ExecuteNonQuery("update TBFiles set FileGuid=@FileGuid where FileCatalog='-1' and FileType='1000' and ZBDYTimes=@ZBDYTimes", new { FileGuid = zbInfo.ZBGuid, ZBDYTimes });

                    xmldoc.Load(dir + "工程量清单汇总表.xml");
                    foreach (XmlNode node in xmldoc.SelectNodes("/HuiZongBiao/HuiZongBiaoMx"))
                    {
                        // Each qdname must resolve inside TmpPath\ZB, or the import aborts with an
                        // exception.
                        if (!IsUnderFolder(dir, dir + node.Attributes["qdname"].Value))
                        {
                            throw new Exception("清单文件名称无效：" + node.Attributes["qdname"].Value);
                        }
                        csHzb = File.ReadAllBytes(dir + node.Attributes["qdname"].Value);
                        InsertFiles(node.Attributes["qdname"].Value, node.Attributes["qdname"].Value, csHzb, (1000 + int.Parse(node.Attributes["Xh"].Value)).ToString(), "0", "-1", zbInfo.ZBGuid, ZBDYTimes);
                        ExecuteNonQuery("update TBFiles set FileGuid=@FileGuid where FileCatalog='-1' and FileType=@FileType and ZBDYTimes=@ZBDYTimes",
                                new
                                {
                                    FileGuid = zbInfo.ZBGuid,
                                    FileType = (1000 + int.Parse(node.Attributes["Xh"].Value)).ToString(),
                                    ZBDYTimes = ZBDYTimes
                                });
                    }
                }
            }

        }

        protected virtual void InitMutipleQDInfo()
        {
            // MQDType is None without "ismultqd", AB when the newest revision has a 911 archive,
            // and Solo otherwise.
            context.MQDType = MultiQDType.None;
            //通过业务字段判断是否是多清单，如果是调整菜单显示状态
            if (GetProjectInforEx("ismultqd").ToLower() == "true")
            {
                int maxDY = ExecuteToInt("select max(ZBDYTimes) from TBFiles");
                var file = ExecuteToString("select FileName from TBFiles where FileType=911 and ZBDYTimes=@ZBDYTimes", new
                    {
                        ZBDYTimes = maxDY
                    });

                context.MQDType = (!string.IsNullOrEmpty(file)) ? MultiQDType.AB : MultiQDType.Solo;
            }
        }
        #endregion

        #region 清单相关方法操作
        public DataView GetStepMenuState()
        {
            DataView dv = new DataView();
            try
            {
                // When the select fails, the table is created with SQLite-style AUTOINCREMENT
                // syntax and an empty DataView without a table is returned.
                dv = ExecuteDataView("Select * from StepMenuState order by NaviGroup asc,ID asc");
                return dv;
            }
            catch
            {
                ExecuteNonQuery(@"create table StepMenuState(ID INTEGER PRIMARY KEY AUTOINCREMENT, NaviName TEXT, NaviDisplayType TEXT, NaviState TEXT, NaviGroup TEXT)");
                return dv;
            }
        }

        public virtual void DeleteStepMenu(string NaviDisplayType = "")
        {
            CommonDataRow oRow;
            // With a NaviDisplayType, the StepMenuState row keyed by that value is deleted.
            if (!string.IsNullOrEmpty(NaviDisplayType))
            {
                oRow = GetCommonDataRow("StepMenuState", "NaviDisplayType");
                oRow.R_KeyField.FieldValue = NaviDisplayType;
            }
            else
            {
                oRow = GetCommonDataRow("StepMenuState");
            }
            oRow.Init();
            oRow.Delete();
        }

        public virtual DataView GetListData(bool IsOnGen = false)
        {
            // Returns every TBFileForm entry except groups (-1) and DisplayType 24, with computed
            // columns: xh (the 1-based position after TransformationDV), IsGen (content exists),
            // and isPDFMarked and IsQianZhang copied from the matching FileType 0 row in TBFiles.
            DataView dvsForm = ExecuteDataView("select 0 as xh,FileName,FileName as RealName,FileCatalog,DisplayType, 0 as IsGen,0 as isPDFMarked,0 as IsQianZhang,IsNeedQianZhang,FileLX from TBFileForm where DisplayType not in (-1,24)");//24隔离前置状态变量，不再参与菜单操作与清理
            DataView dvsTbFiles = ExecuteDataView("select FileName,SignatureType,RealName,isPDFMarked,IsQianZhang,FileCatalog,FirstPDFFile from TBFiles where FileType=0");
            dvsForm = ComFunction.TransformationDV(dvsForm, "FileCatalog");
            DataTable newTable = dvsForm.Table;
            for (int i = 0; i < dvsForm.Count; i++)
            {
                dvsForm[i]["xh"] = i + 1;
                // By default the matching file has the entry's catalog and a RealName equal to the
                // entry's FileName; some branches below change this filter.
                dvsTbFiles.RowFilter = "FileCatalog='" + dvsForm[i]["FileCatalog"].ToString() + "' and RealName='" + dvsForm[i]["FileName"].ToString() + "'";
                if (dvsForm[i]["DisplayType"].ToString() == "10")
                {
                    // DisplayType 10: not generated while any other file in the catalog lacks a
                    // PDF. Otherwise it is generated, and the flags come from the container's own
                    // row.
                    dvsTbFiles.RowFilter = "FileCatalog='" + dvsForm[i]["FileCatalog"].ToString() + "' and isPDFMarked=false and RealName<>'" + dvsForm[i]["FileName"].ToString() + "'";
                    if (dvsTbFiles.Count > 0)
                    {
                        dvsForm[i]["IsGen"] = 0;//多附件容器表存在pdf标记=false时认为是未生成
                    }
                    else
                    {
                        dvsForm[i]["IsGen"] = 1;
                        //多附件容器表没有pdf标记=false的文件时，取容器表pdf标记状态从多文件中取值
                        dvsTbFiles.RowFilter = "FileCatalog='" + dvsForm[i]["FileCatalog"].ToString() + "' and RealName='" + dvsForm[i]["FileName"].ToString() + "'";
                        if (dvsTbFiles.Count > 0)
                        {
                            dvsForm[i]["isPDFMarked"] = dvsTbFiles[0]["isPDFMarked"];
                            dvsForm[i]["IsQianZhang"] = dvsTbFiles[0]["IsQianZhang"];
                        }
                    }
                }
                else if (GetTechMakeType(dvsForm[i]["DisplayType"].ToString()) == TechMakeType.TechDoc)
                {
                    //如果技术标没有子目录，判断上级目录是否有未签章节点
                    if (ExecuteToInt("select count(*) from TechTreeList where NodeType=2 and NodeDepth=2") > 0)
                    {
                        // TechDoc: with depth-2 chapters present, the entry is generated only when
                        // each chapter has a TechTreeList1 entry whose TreeName equals its
                        // NodeName. Without chapters, the depth-1 nodes are checked instead.
                        string sql = "select a.NodeName, (select count(b.TreeName) from TechTreeList1 b where a.NodeName=b.TreeName) as NodeCount from TechTreeList a where a.NodeDepth=2 and a.NodeType=2 and NodeCount=0";
                        dvsForm[i]["IsGen"] = ExecuteDataView(sql).Count > 0 ? "0" : "1";
                    }
                    else
                    {
                        string sql = "select a.NodeName, (select count(b.TreeName) from TechTreeList1 b where a.NodeName=b.TreeName) as NodeCount from TechTreeList a where a.NodeDepth=1 and NodeCount=0";
                        dvsForm[i]["IsGen"] = ExecuteDataView(sql).Count > 0 ? "0" : "1";
                    }
                    //增加实际生成的文件的标记状态，脚本生成的文件中显示未标记
                    if (dvsTbFiles.Count > 0)
                    {
                        dvsForm[i]["isPDFMarked"] = dvsTbFiles[0]["isPDFMarked"];
                        dvsForm[i]["IsQianZhang"] = dvsTbFiles[0]["IsQianZhang"];
                    }
                }
                else if (GetTechMakeType(dvsForm[i]["DisplayType"].ToString()) == TechMakeType.TechManualMake || GetTechMakeType(dvsForm[i]["DisplayType"].ToString()) == TechMakeType.ZBCADReader)
                {
                    // Manual making or CAD: counts depth-2 nodes without a FileName, or, when
                    // there are none, roots without one. Any gap means not generated.
                    int EmptyPage = ExecuteToInt("select count(*) from techTreeList where NodeDepth=2");
                    if (EmptyPage == 0)
                    {
                        EmptyPage = ExecuteToInt("select count(*) from techTreeList where NodeDepth=0 and FileName is null");
                    }
                    else
                    {
                        EmptyPage = ExecuteToInt("select count(*) from techTreeList where NodeDepth=2 and FileName is null");
                    }

                    if (EmptyPage > 0)
                    {
                        dvsForm[i]["IsGen"] = 0;
                    }
                    else
                    {
                        dvsForm[i]["IsGen"] = 1;
                        //增加实际生成文件的pdf标记和签章状态，脚本生成的文件中直接显示未生成。
                        if (dvsTbFiles.Count > 0)
                        {
                            dvsForm[i]["isPDFMarked"] = dvsTbFiles[0]["isPDFMarked"];
                            dvsForm[i]["IsQianZhang"] = dvsTbFiles[0]["IsQianZhang"];
                        }
                    }
                }
                else if (GetTechMakeType(dvsForm[i]["DisplayType"].ToString()) == TechMakeType.IntelligentTechDoc)
                {
                    //判断text是否标记在TechTreeList1，未标记则在word里新建并标记
                    List<string> techTreeList1 = new List<string>();
                    // Intelligent documents: collects every name listed in the TreeName values.
                    // The entry is generated only when every depth-2 chapter appears among them,
                    // and IsGen doubles as isPDFMarked.
                    foreach (DataRowView drv in ExecuteDataView("select TreeName from TechTreeList1"))
                    {
                        if (!string.IsNullOrEmpty(drv["TreeName"].ToString()))
                        {
                            foreach (string str in ComFunction.GetSplitList(drv["TreeName"].ToString()))
                            {
                                if (!techTreeList1.Contains(str))
                                {
                                    techTreeList1.Add(str);
                                }
                            }
                        }
                    }
                    int EmptyPage = 1;
                    foreach (DataRowView drv in ExecuteDataView("select * from TechTreeList where NodeType=2 and NodeDepth=2"))
                    {
                        if (!techTreeList1.Contains(drv["NodeName"].ToString()))
                        {
                            EmptyPage = 0;
                            break;
                        }
                    }

                    dvsForm[i]["IsGen"] = EmptyPage;
                    dvsForm[i]["isPDFMarked"] = EmptyPage;
                    if (dvsTbFiles.Count > 0)
                    {
                        dvsForm[i]["IsQianZhang"] = dvsTbFiles[0]["IsQianZhang"];
                    }
                }
                else if (dvsForm[i]["DisplayType"].ToString() == "11")
                {
                    // DisplayType 11: generated when the table file reads as a non-empty LHTXY
                    // table. GetFile is told not to reset the PDF open type.
                    string path = GetFile(dvsForm[i]["FileName"].ToString(), dvsForm[i]["FileCatalog"].ToString(), "0", true, 0, false);
                    DataTable lhtxy_hz = new DataTable();
                    lhtxy_hz.TableName = "LHTXY";
                    lhtxy_hz.Columns.Add("XH");
                    lhtxy_hz.Columns.Add("Name");
                    lhtxy_hz.Columns.Add("Path");
                    lhtxy_hz.Columns.Add("Hash");
                    if (FileOpi.Exists(path))
                    {
                        try
                        {
                            lhtxy_hz.ReadXml(path);
                        }
                        catch (Exception)
                        {

                        }
                    }
                    if (lhtxy_hz.Rows.Count == 0)
                    {
                        dvsForm[i]["IsGen"] = 0;
                    }
                    else
                    {
                        dvsForm[i]["IsGen"] = 1;
                        //增加pdf标记和签章状态
                        if (dvsTbFiles.Count > 0)
                        {
                            dvsForm[i]["isPDFMarked"] = dvsTbFiles[0]["isPDFMarked"];
                            dvsForm[i]["IsQianZhang"] = dvsTbFiles[0]["IsQianZhang"];
                        }
                    }
                }
                else if (dvsForm[i]["DisplayType"].ToString() == "25" || dvsForm[i]["DisplayType"].ToString() == "8")
                {
                    // DisplayType 25 and 8: generated when FirstPDFFile is set, or failing that
                    // when a PDF exists.
                    dvsForm[i]["IsGen"] = 0;
                    if (dvsTbFiles.Count > 0)
                    {
                        //标记未生成其实应根据containsfile判断，但暂时不想修改下级执行逻辑，只将页面状态影响去掉（两处）
                        if (string.IsNullOrEmpty(dvsTbFiles[0]["FirstPDFFile"].ToString()))
                        {                            
                            //排除dll无图情况
                            dvsForm[i]["IsGen"] = string.IsNullOrEmpty(GetPDFFile(dvsTbFiles[0]["RealName"].ToString(), dvsTbFiles[0]["FileCatalog"].ToString(), false))?0:1;                         
                        }
                        else
                        {
                            dvsForm[i]["IsGen"] = 1;
                        }
                        dvsForm[i]["isPDFMarked"] = dvsTbFiles[0]["isPDFMarked"];
                        dvsForm[i]["IsQianZhang"] = dvsTbFiles[0]["IsQianZhang"];
                    }
                }
                else if (dvsForm[i]["DisplayType"].ToString() == "22" || dvsForm[i]["DisplayType"].ToString() == "23" ||
                    dvsForm[i]["DisplayType"].ToString() == "5" || dvsForm[i]["DisplayType"].ToString() == "7" ||
                    dvsForm[i]["DisplayType"].ToString() == "19" || dvsForm[i]["DisplayType"].ToString() == "9" || dvsForm[i]["DisplayType"].ToString() == "4")
                {
                    // DisplayTypes 22, 23, 5, 7, 19, 9 and 4: FirstPDFFile decides, and 22 and 23
                    // also accept an existing PDF.
                    if (dvsTbFiles.Count > 0)
                    {
                        //多附件不存pdf，改由FirstPdfFile是否存储判断
                        dvsForm[i]["IsGen"] = string.IsNullOrEmpty(dvsTbFiles[0]["FirstPDFFile"].ToString()) ? 0 : 1;
                        if (dvsForm[i]["DisplayType"].ToString() == "22" || dvsForm[i]["DisplayType"].ToString() == "23")
                        {
                            //标记未生成其实应根据containsfile判断，但暂时不想修改下级执行逻辑，只将页面状态影响去掉
                            if (string.IsNullOrEmpty(dvsTbFiles[0]["FirstPDFFile"].ToString()))
                            {
                                //排除dll无图情况
                                dvsForm[i]["IsGen"] = string.IsNullOrEmpty(GetPDFFile(dvsTbFiles[0]["RealName"].ToString(), dvsTbFiles[0]["FileCatalog"].ToString(), false)) ? 0:1;
                            }
                        }
                        dvsForm[i]["isPDFMarked"] = dvsTbFiles[0]["isPDFMarked"];
                        dvsForm[i]["IsQianZhang"] = dvsTbFiles[0]["IsQianZhang"];
                    }
                }
                else if (dvsForm[i]["DisplayType"].ToString() == "18")
                {
                    dvsForm[i]["IsGen"] = 0;
                    // DisplayType 18: generated only when files of sub-catalogs ("<catalog>.%")
                    // exist and the entry's own file exists.
                    int filecatecnt = ExecuteToInt("select count(*) from TBFiles where FileCatalog like @Filecatalog", new
                    {
                        Filecatalog = dvsForm[i]["FileCatalog"].ToString() + ".%"
                    });
                    if (filecatecnt > 0)
                    {
                        if (dvsTbFiles.Count > 0)
                        {
                            //装修台账按照附件是否生成判断数据是否生成
                            dvsForm[i]["IsGen"] = 1;
                            dvsForm[i]["isPDFMarked"] = dvsTbFiles[0]["isPDFMarked"];
                            dvsForm[i]["IsQianZhang"] = dvsTbFiles[0]["IsQianZhang"];
                        }
                    }
                }
                else if (dvsForm[i]["DisplayType"].ToString() == "-109")
                {
                    // DisplayType -109: generated when NoNeedImportAttachment is set or when
                    // Attachment has rows for this catalog and node name.
                    dvsForm[i]["IsGen"] = 0;
                    if (context.BasicDB.NoNeedImportAttachment)
                    {
                        //配置项，不需要附件时直接表示已生成
                        dvsForm[i]["IsGen"] = 1;
                    }
                    else if (ExecuteToInt("select count(*) from Attachment where FileCatalog = @FileCatalog and OpenNodeName=@OpenNodeName ", new
                    {
                        FileCatalog = dvsForm[i]["FileCatalog"],
                        OpenNodeName = dvsForm[i]["FileName"],
                    }) > 0)
                    {
                        dvsForm[i]["IsGen"] = 1;
                    }
                    dvsForm[i]["isPDFMarked"] = dvsForm[i]["IsGen"];
                    if (dvsTbFiles.Count > 0)
                    {
                        dvsForm[i]["IsQianZhang"] = dvsTbFiles[0]["IsQianZhang"];
                    }
                }
                else if (dvsTbFiles.Count > 0)
                {
                    // Any other type: generated when its file row exists.
                    dvsForm[i]["IsGen"] = 1;
                    dvsForm[i]["isPDFMarked"] = dvsTbFiles[0]["isPDFMarked"];
                    dvsForm[i]["IsQianZhang"] = dvsTbFiles[0]["IsQianZhang"];
                }
                else
                {
                    dvsForm[i]["IsGen"] = 0;
                }
            }
            // PdfOpenType "1" clears the need-to-sign flag on every entry.
            if (context.BasicDB.PdfOpenType == "1")
            {
                //安徽安标非签章客户端打开时不需要显示需要签章
                foreach (DataRowView drv in dvsForm)
                {
                    drv["IsNeedQianZhang"] = 0;
                }
            }
            return dvsForm;
        }

        #endregion

        #region 清单DLL相关

        public virtual string GetQDdllPath(string DllName)
        {
            // Searches for "<DllName>.dll" under SoftWareAreaPath\清单 in the folders of the bill
            // context's area, the bill base's XSDCheckArea, the open project's AreaName and
            // context.DQInfo, then in 清单 itself, SoftWareAreaPath and finally StartupPath. The
            // last candidate is returned even when it is missing.
            string path = Environments.SoftWareAreaPath;
            string js_path = "";
            if (context.QDContext.qdBase != null)
            {
                //先取-entity-清单编码
                js_path = Path.Combine(path, "清单\\" + context.QDContext.ProjectInfor.AreaName + "\\" + DllName + ".dll");
            }
            if (!File.Exists(js_path) && context.QDContext.qdBase != null)
            {
                //再取-qdbase-类库定义编码
                js_path = Path.Combine(path, "清单\\" + context.QDContext.qdBase.context.XSDCheckArea + "\\" + DllName + ".dll");
            }
            if (!File.Exists(js_path) && context.IsOpened)
            {
                //再取-父类项目信息-清单编码
                js_path = Path.Combine(path, "清单\\" + CurrentProject.AreaName + "\\" + DllName + ".dll");
            }
            if (!File.Exists(js_path) && !string.IsNullOrEmpty(context.DQInfo))
            {
                //再取-全局-类库定义编码
                js_path = Path.Combine(path, "清单\\" + context.DQInfo + "\\" + DllName + ".dll");
            }
            if (!File.Exists(js_path))
            {
                //最终取SoftwareArea根目录
                js_path = Path.Combine(path, "清单\\" + DllName + ".dll");
            }
            if (!File.Exists(js_path))
            {
                //如果SoftwareArea清单目录下也不存在，尝试从SoftwareArea根目录下寻找
                js_path = Path.Combine(path, DllName + ".dll");
            }
            if (!File.Exists(js_path))
            {
                //上述方式均失败，则直接从程序目录下寻找
                js_path = Path.Combine(Environments.StartupPath, DllName + ".dll");
            }
            return js_path;
        }

        #endregion

        /// <summary>
        /// 复制附件下数据文件
        /// </summary>
        /// <param name="tempPath"></param>
        public virtual void CopyAttachmentFile(string tempPath)
        {
            // Only attachments with an empty FileCatalog are copied, each flat into tempPath +
            // AttachmentName; tempPath is concatenated directly, so it has to end with a
            // separator.
            foreach (DataRowView drv in ExecuteDataView("select * from Attachment where FileCatalog=''"))
            {
                var sourcefile = Environments.TemplateSavaPath + drv["FilePath"].ToString();
                context.FileOpi.Copy(sourcefile, tempPath + context.BasicDB.AttachmentName + "\\" + Path.GetFileName(sourcefile));
            }
        }

        /// <summary>
        /// 复制智能化数据文件
        /// </summary>
        public virtual void CopyintelligentFile(string tempPath)
        {
            //浙江需要复制资质资格对应的智能化相关文件
            if (string.IsNullOrEmpty(context.BasicDB.ZiZhiCodes))
            {
                // Skipped without ZiZhiCodes or an Intelligent folder. Every PDF in that folder
                // and its subfolders is copied flat into tempPath + "Intelligent\", overwriting
                // same-named files.
                return;
            }
            //获取Intelligent目录下的所有文件
            string IntelligentPath = Environments.TemplateSavaPath + "Intelligent";
            if (!DirectoryOpi.Exists(IntelligentPath, false))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(IntelligentPath, "*.pdf", System.IO.SearchOption.AllDirectories))
            {
                //已经确认存在的文件直接复制过去，不需要检查表中容器表中文件不存在的情况。（安徽地区要往智能化表中添加对应的资质资格名称和code的配置。）
                context.FileOpi.Copy(file, tempPath + "Intelligent\\" + Path.GetFileName(file), true);
            }
        }

        /// <summary>
        /// 复制支付凭据数据文件
        /// </summary>
        /// <param name="tempPath"></param>
        public virtual void CopyPaymentOrderFile(string tempPath)
        {
            //多地区配置项控制，需要时才打包支付凭证文件
            if (!context.BasicDB.IsNeedPaymentOrder)
            {
                // Skipped unless the area needs a payment order; a missing 支付凭证.pdf is skipped
                // silently.
                return;
            }
            var sourcefile = Environments.PaymentOrderPath + "支付凭证.pdf";
            if (File.Exists(sourcefile))
            {
                context.FileOpi.Copy(sourcefile, tempPath + "PaymentOrder\\" + Path.GetFileName(sourcefile), true);
            }
        }

        #region 地区业务通用封装代码
        public virtual string MsgBoxConfig(string msgCode)
        {
            // Keys are stored with a leading "@", so code "A1" reads the entry "@A1". Returns null
            // when absent or when no config was set.
            if (MsgShowConfig.ContainsKey("@" + msgCode))
            {
                return MsgShowConfig["@" + msgCode];
            }
            return null;
        }
        #endregion

        #region 打开工程逻辑扩展
        /// <summary>
        /// 打开工程扩展逻辑判断
        /// </summary>
        /// <returns>成功返回true</returns>
        public virtual bool OpenProjectExtLogic()
        {
            // The base hook accepts every project; OpenProject stops with false when an override
            // returns false.
            return true;
        }
        #endregion

        #region 小程序模板操作

        /// <summary>
        /// 获取工程的最低制作软件版本
        /// </summary>
        public virtual string GetProjectDBVersion(string AreaName, string UseZBTempCode)
        {
            // Starts from BasicDB.BanBenHao. With area info, the ZfTBTool minimum comes from the
            // area row and is overridden by the FB list entry for the template. Only in
            // AdvancedEdition is that minimum used, taking its first run of digits and dots; for
            // example, "v8.1.2 beta" gives "8.1.2".
            var ProjectDBVersion = BasicDB.Instance.BanBenHao;//数据文件版本要求
            var softWareInfo = context.BasicDB.SoftWameAreaInfo(AreaName);
            if (softWareInfo == null || softWareInfo.Count == 0)
            {
                return ProjectDBVersion;
            }
            string minZfTBToolVersion = "";
            if (softWareInfo.Table.Columns.Contains("ZfTBTool"))
            {
                minZfTBToolVersion = softWareInfo[0]["ZfTBTool"].ToString();
            }
            var fbminVersion = context.BasicDB.GetConfigFromFBList("ZfTBTool", UseZBTempCode);
            if (!string.IsNullOrEmpty(fbminVersion))
            {
                minZfTBToolVersion = fbminVersion;
            }
            if (context.BasicDB.AdvancedEdition && !string.IsNullOrEmpty(minZfTBToolVersion))//只有是超级版本才有可能是小程序模板定制的工程版本号
            {
                Regex versionRg = new Regex(@"(\d\.?)+");
                Match versionMatch = versionRg.Match(minZfTBToolVersion);
                if (!string.IsNullOrEmpty(versionMatch.Value.Trim()))
                {
                    ProjectDBVersion = versionMatch.Value.Trim();
                }
            }
            return ProjectDBVersion;
        }
        #endregion


        /// <summary>
        /// 取当前的扫描格式配置文件，如果没有，返回默认字典
        /// </summary>
        /// <returns></returns>
        public XmlDocument GetScanFileConfig()
        {
            var StringXmldoc = new XmlDocument();
            string ret;
            // When the ScanFileResource setting is present, its first ";"-separated part names the
            // assembly to load, and the named string resource is parsed as XML. Otherwise the
            // built-in ScanFileTable resource is used.
            var config = AppSetting.ConfigGetValue("ScanFileResource");
            if (!string.IsNullOrEmpty(config))
            {
                var assembly = Reflect.LoadAssembly(config.Split(';')[0]);
                ResourceManager resourceManager = new ResourceManager(ResourceHelper.getResouceClassNameFromResourceUrl(config), assembly);
                ret = resourceManager.GetString(ResourceHelper.getNameFromFullName(config));
                StringXmldoc.LoadXml(ret);
            }
            else
            {
                StringXmldoc.LoadXml(RenmeTra.Bizlogic.Properties.Resources.ScanFileTable);
            }

            return StringXmldoc;
        }

        /// <summary>
        /// 取当前的扫描格式，如果没有，返回默认字典
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, string>> GetScanFileInfo(bool ScanCode = false)
        {
            var xmldoc = GetScanFileConfig();
            var ScanFileInfo = new Dictionary<string, Dictionary<string, string>>();
            // Each child of ScanFileTable becomes a dictionary of its attributes, keyed by element
            // name when ScanCode is true and by inner text otherwise. A duplicate key throws.
            foreach (XmlNode nd in xmldoc.SelectSingleNode("ScanFileTable"))
            {
                var child = new Dictionary<string, string>();
                foreach (XmlAttribute xa in nd.Attributes)
                {
                    child.Add(xa.Name, xa.Value);
                }
                ScanFileInfo.Add(ScanCode ? nd.Name : nd.InnerText, child);
            }
            return ScanFileInfo;
        }

        public string GetZiZhiNameByCode(string code)
        {
            var xmldoc = GetScanFileConfig();

            // Returns the text of the child element whose name equals code, or "" when none does.
            foreach (XmlNode nd in xmldoc.SelectSingleNode("ScanFileTable"))
            {
                if (nd.Name.Equals(code))
                {
                    return nd.InnerText;
                }
            }
            return "";
        }

        /// <summary>
        /// 获取清单过滤器
        /// </summary>
        /// <returns></returns>
        public virtual string GetOrgEconZBFileFilter()
        {
            // Returns the extension, without its dot, of the newest revision's 911 file, else of
            // its 99 file; for example, "工程量清单.xml" gives "xml". Returns "" when there is no file
            // or no extension.
            int maxDYTimes = ExecuteToInt("select max(ZBDYTimes) from TBFiles");
            string filename = ExecuteToString("select FileName from TBFiles where FileType=911 and ZBDYTimes='" + maxDYTimes.ToString() + "'");
            if (string.IsNullOrEmpty(filename))
            {
                filename = ExecuteToString("select FileName from TBFiles where FileType=99 and ZBDYTimes='" + maxDYTimes.ToString() + "'");
            }
            if (!string.IsNullOrEmpty(filename) && !string.IsNullOrEmpty(Path.GetExtension(filename)))
            {
                return Path.GetExtension(filename).Substring(1);
            }
            return "";
        }
    }
}
