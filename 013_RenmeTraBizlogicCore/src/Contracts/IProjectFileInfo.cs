/*
 * Declares the project-file service of the bid tool. It holds the loaded project and the
 * configuration read for it, and it stores, reads and removes file records addressed by a node
 * name (RealName) and a catalog (FileCatalog). It also exposes SQL helpers over the project
 * database. Init receives the shared ITBContext, CreateProject and OpenProject bring a project in,
 * and SaveProject writes it back with a flag that tells manual saves from automatic ones. File
 * members come in matching groups: Save* and Insert* put a file or its bytes in, Get* reads it
 * back, and Delete* or Clear* remove it, addressed by RealName and FileCatalog (or, for the
 * tech-file members, FileName) and often narrowed by FileType and ZBDYTimes. Several members also
 * accept an Enterprise Library Database with a DbConnection, so a caller can pass a database and
 * connection it already holds.
 */
using Alvorio.Data;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.Core.Enums;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Threading.Tasks;
using System.Xml;

namespace RenmeTra.Bizlogic.Core.Contracts
{
    /// <summary>
    /// Interface IProjectFileInfo
    /// </summary>
    public interface IProjectFileInfo
    {
        #region 属性

        #region 获取配置信息

        /// <summary>
        /// Record of the project currently loaded; it has a setter, so the whole record can be
        /// replaced rather than edited field by field.
        /// </summary>
        ProjectInfor CurrentProject { get; set; }

        /// <summary>
        /// 回圆配置项
        /// </summary>
        Dictionary<string, string> dicGetHytems { get; set; }

        /// <summary>
        /// 打印水印集合
        /// </summary>
        Dictionary<string, string> dicWaterItems { get; set; }

        /// <summary>
        /// 指标
        /// </summary>
        string EconDisplayType { get; set; }
        //序行字符
        string FetchHuiYuanInfoDate { get; }

        /// <summary>
        /// 工程文件名称
        /// </summary>
        string ProjectFile { get; set; }

        /// <summary>
        /// 会员信息配置集合
        /// </summary>
        List<Dictionary<string, string>> HyInfoConfig { get; set; }

        /// <summary>
        /// Read-only flag; unlike most settings in this region it has no setter, so its value comes
        /// from the implementation.
        /// </summary>
        bool IsAnBiaoQB { get; }

        /// <summary>
        /// 是否自动保存工程
        /// </summary>
        bool IsAutoSaveProject { get; set; }

        /// <summary>
        /// 是否为技术文件手动制作
        /// </summary>
        bool IsUseTechManualMake { get; }

        string IXSXF { get; set; }

        /// <summary>
        /// 清单相关菜单集合
        /// </summary>
        List<Dictionary<string, string>> lstQDTabPages { get; set; }

        /// <summary>
        /// 消息中心配置项
        /// </summary>
        Dictionary<string, string> MsgShowConfig { get; set; }

        /// <summary>
        /// 消息中心配置项
        /// </summary>
        List<Dictionary<string, string>> MsgTipsConfig { get; set; }

        /// <summary>
        /// 支付配置文本
        /// </summary>
        List<Dictionary<string, string>> PaymentConfig { get; set; }

        /// <summary>
        /// 文件定标
        /// </summary>
        string PbzbPath { get; }

        /// <summary>
        /// Read-only, while ProjectFile above can be assigned; callers read the name here but
        /// cannot set it through this member.
        /// </summary>
        string ProjectName { get; }

        /// <summary>
        /// 设置菜单状态配置文本
        /// </summary>
        List<Dictionary<string, string>> SetControlConfig { get; set; }

        /// <summary>
        /// As with the other List&lt;Dictionary&lt;string, string&gt;&gt; settings, each list item
        /// is a separate dictionary of string keys and values.
        /// </summary>
        List<Dictionary<string, string>> ZiLiaoSelectConfig { get; set; }

        #endregion 获取配置信息

        #endregion 属性

        #region IProjectInfo 接口方法声明
        /// <summary>
        /// The only Task-returning member here; its bool result is available only once the task
        /// completes, so callers await it rather than reading a value straight away.
        /// </summary>
        Task<bool> AsyncInitNetZiLiao();

        /// <summary>
        /// 判断另存文件是否重复
        /// </summary>
        /// <param name="newEhash"></param>
        /// <param name="oldEhash"></param>
        /// <param name="strOutPath"></param>
        /// <param name="RealName"></param>
        /// <param name="FileCatalog"></param>
        /// <returns></returns>
        bool CheckEhash(string newEhash, string oldEhash, string strOutPath, string RealName, string FileCatalog);

        /// <summary>
        /// Takes the same KeyType that SaveEptInfor accepts as an optional argument; GetEptInfor
        /// reads those entries back as a DataView.
        /// </summary>
        void ClearEptInfor(string KeyType);

        /// <summary>
        /// 清除FirstPdf
        /// </summary>
        /// <param name="RealName"></param>
        /// <param name="FileCatalog"></param>
        void ClearFirstPDFFile(string RealName, string FileCatalog);

        /// <summary>
        /// Uses the same RealName and FileCatalog pair as SaveSignedPDF and GetPDFFile.
        /// </summary>
        void ClearSignedPDF(string RealName, string FileCatalog);

        /// <summary>
        /// Takes no arguments, unlike SaveSignatureInfo and the list-returning GetSignatureInfo,
        /// which address a single RealName and FileCatalog node.
        /// </summary>
        void ClearSigntureInfo();

        /// <summary>
        /// FileType defaults to an empty string here and in DeleteFiles, but to "0" in GetFile,
        /// GetFileBinary, SaveFile, SaveFileBinary and GetSignatureType, so leaving it out passes a
        /// different value depending on the member.
        /// </summary>
        bool ContainsFile(string RealName, string FileCatalog, string FileType = "");

        /// <summary>
        /// Like CopyintelligentFile and CopyPaymentOrderFile, takes only a temp directory path as
        /// its argument.
        /// </summary>
        void CopyAttachmentFile(string tempPath);

        void CopyintelligentFile(string tempPath);

        void CopyPaymentOrderFile(string tempPath);

        void CopyTechDoc(string nodeName, string tempPath, bool changeFileName = false);

        /// <summary>
        /// Takes a project name plus a parsed tender file; InsertQDZBFile has the same signature,
        /// and GetRelateData and GetRelateDv take the tender file alone.
        /// </summary>
        void CreateProject(string ProjectName, IZBFileInfo zbInfo);

        /// <summary>
        /// 根据文件类型删除文件记录
        /// </summary>
        /// <param name="RealName">节点类型</param>
        /// <param name="FileCatalog">节点分类</param>
        /// <param name="FileType">文件类型</param>
        void DeleteFiles(string RealName, string FileCatalog, string FileType = "");

        /// <summary>
        /// 删除指定的文件
        /// </summary>
        /// <param name="condition">删除条件</param>
        void DeleteFilesByFileType(string condition);

        /// <summary>
        /// 删除会员登录状态
        /// </summary>
        void DeleteGenInfo();

        /// <summary>
        /// 根据节点拼接条件
        /// </summary>
        /// <param name="RealName"></param>
        /// <param name="FileCatalog"></param>
        void DeletePDF(string RealName, string FileCatalog);

        /// <summary>
        /// NaviDisplayType defaults to an empty string; GetStepMenuState is the matching reader and
        /// returns a DataView.
        /// </summary>
        void DeleteStepMenu(string NaviDisplayType = "");

        /// <summary>
        /// 删除文件对应的印章
        /// </summary>
        /// <param name="fileGuid"></param>
        void DeleteTechAndCanAddPDF(string fileGuid, string id);

        /// <summary>
        /// 删除技术标文件方法
        /// </summary>
        /// <param name="fileName"></param>
        void DeleteTechDoc(string fileName);

        /// <summary>
        /// 删除技术文件附件
        /// </summary>
        /// <param name="fileGuid"></param>
        void DeleteTechPDF(string fileGuid);

        /// <summary>
        /// 执行sql语句返回dataview
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <param name="param">参数</param>
        /// <returns></returns>
        DataView ExecuteDataView(string sql, object param = null);

        /// <summary>
        /// 数据库删除
        /// </summary>
        /// <param name="TableName"></param>
        /// <param name="conditon"></param>
        void ExecuteDelete(string TableName, Dictionary<string, string> conditon);

        /// <summary>
        /// 执行sql语句
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <param name="param">参数</param>
        void ExecuteNonQuery(string sql, object param = null);

        /// <summary>
        /// 批量执行SQL事务语句
        /// </summary>
        /// <param name="sqlList"></param>
        void ExecuteSqlTran(List<string> sqlList);

        /// <summary>
        /// Scalar forms of ExecuteDataView with the same optional param object, which defaults to
        /// null; ExecuteToString next to it returns the value as a string.
        /// </summary>
        int ExecuteToInt(string sql, object param = null);

        string ExecuteToString(string sql, object param = null);

        /// <summary>
        ///  数据库更新
        /// </summary>
        /// <param name="TableName"></param>
        void ExecuteUpdate(string TableName, Dictionary<string, string> param, Dictionary<string, string> conditon = null);

        bool FilterByTemplate4InsertQDZBFile();

        /// <summary>
        /// The five GetCommonDataRow overloads differ by what follows the table name: nothing, a
        /// field string, a field dictionary, or a Database and DbConnection with or without a field
        /// string.
        /// </summary>
        CommonDataRow GetCommonDataRow(string TableName);

        CommonDataRow GetCommonDataRow(string TableName, Database db, DbConnection conn);

        CommonDataRow GetCommonDataRow(string TableName, Dictionary<string, string> dicField);

        CommonDataRow GetCommonDataRow(string TableName, string Field);

        CommonDataRow GetCommonDataRow(string TableName, string Field, Database db, DbConnection conn);

        /// <summary>
        /// GetDataBase returns an Enterprise Library Database, but GetDbConnection below returns
        /// IDbConnection, whereas the overloads taking a connection want DbConnection, so that
        /// result must be cast before it is passed there.
        /// </summary>
        Database GetDataBase();

        IDbConnection GetDbConnection();

        /// <summary>
        /// 获取类别对应的配置文件
        /// </summary>
        /// <param name="DisplayType">类型</param>
        /// <returns></returns>
        string GetDisplayTypeConfig(string DisplayType);

        string GetDocOrHtmlPath(string tmpFile, string RealName, string NodeType, string NodeCatalogy);

        string GetDocPath(string tmpFile, string RealName, string NodeType, string NodeCatalogy);

        DataView GetEptInfor();

        /// <summary>
        /// A call with two arguments binds here, taking FileType "0", ReLoad true, ZBDYTimes 0 and
        /// IsResetPdfOpenType true; GetFile(a, b, false) instead binds to the overload below
        /// because false is a bool, not a string.
        /// </summary>
        string GetFile(string RealName, string FileCatalog, string FileType = "0", bool ReLoad = true, int ZBDYTimes = 0, bool IsResetPdfOpenType = true);

        string GetFile(string RealName, string FileCatalog, bool ReLoad);

        string GetFile(string RealName, string FileCatalog, bool ReLoad, int ZBDYTimes);

        /// <summary>
        /// Returns the file bytes; ZBDYTimes comes before FileType here, the reverse of GetFile, so
        /// positional calls must follow each member's own order.
        /// </summary>
        byte[] GetFileBinary(string RealName, string FileCatalog, int ZBDYTimes = 0, string FileType = "0");

        byte[] GetFileByFileName(string FileName);

        byte[] GetFileByFileType(string FileType);

        /// <summary>
        /// GetFileByFileType("x", 2) binds here; the overload after it returns the file name
        /// through an out argument and makes DYTimes optional with a default of 0.
        /// </summary>
        byte[] GetFileByFileType(string FileType, int DYTimes);

        /// <summary>
        /// 根据文件类型获取文件
        /// </summary>
        /// <param name="FileType"></param>
        /// <param name="DYTimes"></param>
        /// <returns></returns>
        byte[] GetFileByFileType(string FileType, out string FileName, int DYTimes = 0);

        string GetFileCatalogOrderStr();

        string GetFileLX(string RealName, string FileCatalog, int ZBDYTimes = 0);

        string GetFileLXByFileTag(string FileTag);

        string GetFileLxFromPBZB(string nodeName, string fileCatalog);

        /// <summary>
        /// Same arguments as the out-name GetFileByFileType overload, but returns a path string
        /// instead of the bytes.
        /// </summary>
        string GetFilePathByFileType(string FileType, out string FileName, int DYTimes = 0);

        string GetFileTagByFileLx(string FileLx);

        string GetHTMLPath(string tmpFile, string RealName, string NodeType, string NodeCatalogy);

        string GetInfoFromCA(string name);

        DataTable GetLHTTable(string saveFilePath, string path);

        DataView GetListData(bool IsOnGen = false);

        string GetOrgEconZBFile();

        string GetOrgEconZBFileFilter();

        string GetPBZBFile(int ZBDYTimes = 0);

        /// <summary>
        /// 获取PDF文件
        /// </summary>
        /// <param name="RealName">节点类型</param>
        /// <param name="FileCatalog">节点目录</param>
        /// <returns>返回本地PDF文件路径</returns>
        string GetPDFFile(string RealName, string FileCatalog, bool IsResetPdfOpenType = true);

        /// <summary>
        /// A third string argument binds here as FileType, while a third bool binds to the overload
        /// above as IsResetPdfOpenType.
        /// </summary>
        string GetPDFFile(string RealName, string FileCatalog, string FileType, bool IsResetPdfOpenType = true);

        /// <summary>
        /// 根据节点信息获取PDF文件安名称复制到新文件目录
        /// </summary>
        /// <param name="RealName"></param>
        /// <param name="FileCatalog"></param>
        /// <returns></returns>
        string GetPDFFileReName(string RealName, string FileCatalog);

        string GetSignatureType(string RealName, string FileCatalog, string FileType = "0");

        string GetTechSignatureType(string FileName);

        string GetPDFFileReName(string RealName, string FileCatalog, string FileType);

        DB GetProjectDB();

        string GetProjectDBVersion(string AreaName, string UseZBTempCode);

        DataView GetProjectInforEx();

        string GetProjectInforEx(string KeyName);

        string GetQDAttributeValue(XmlDocument xmldoc, string[] QdConfig);

        string GetQDAttributeValueByConfigure(string value, string id);

        string GetQDAttributeValueByPath(string filePath, string[] QdConfig);

        /// <summary>
        /// qdxml is passed by ref, so the implementation can hand the caller the XmlDocument it
        /// used; id and keyName default to empty strings.
        /// </summary>
        string GetQDAttributeValueByPath(string filePath, string[] QdConfig, ref XmlDocument qdxml, string id = "", string keyName = "");

        string GetQDAttributeValueXmlReader(string qdPath, string[] qdConfig);

        string GetQDdllPath(string DllName);

        DataView GetRelateData(IZBFileInfo zbInfo);

        DataView GetRelateDv(IZBFileInfo zbInfo);

        DataView GetRelateDvNew(string zbInfoPath);

        /// <summary>
        /// isneedcopy defaults to true; SaveSignedTechPDF takes the same FileName, FileType and
        /// path arguments.
        /// </summary>
        void ClearSignedTechPDF(string FileName, string FileType, string path, bool isneedcopy = true);

        /// <summary>
        /// 获取扫描文件配置文件
        /// </summary>
        /// <returns></returns>
        XmlDocument GetScanFileConfig();

        /// <summary>
        /// 获取扫描信息
        /// </summary>
        /// <returns></returns>
        Dictionary<string, Dictionary<string, string>> GetScanFileInfo(bool ScanCode = false);

        DataView GetSignatureInfo();

        /// <summary>
        /// The parameterless overload returns a DataView, while this one returns a list for one
        /// node; IsTech mirrors the flag on SaveSignatureInfo.
        /// </summary>
        List<string> GetSignatureInfo(string RealName, string FileCatalog, bool IsTech = false);

        DataView GetStepMenuState();

        DataView GetTBFileForm(bool exceptThirdNode = true);

        string GetTechDoc(string fileName);

        /// <summary>
        ///显示类型获取制作方式
        /// </summary>
        /// <param name="DisplayType"></param>
        /// <returns></returns>
        TechMakeType GetTechMakeType(string DisplayType);

        void GetTechPDF(string FileName, string FilePath);

        /// <summary>
        /// 获取技术文件
        /// </summary>
        string GetTechPDFFile(string FileName);

        string GetUnBandedTechNode();

        void GetXiangMuBMFromPBZB();

        DataView GetZBFileForm(int ZBDYTimes = 0);

        string GetZiZhiNameByCode(string code);

        void ImportDYFile(IZBFileInfo dyFileInfo, int dyNum, DataTable tbFileChgInfo);

        /// <summary>
        /// 窗体初始化
        /// </summary>
        /// <param name="context"></param>
        void Init(ITBContext context);

        /// <summary>
        /// There are four InsertFiles overloads: the third argument is either the file bytes or a
        /// file path, and each form exists with and without a Database and DbConnection; ZBGiud and
        /// SignatureType default to empty strings and ZBDYTimes to 0.
        /// </summary>
        void InsertFiles(string FileName, string RealName, byte[] binFile, string FileType, string FileLX, string FileCatalog, string ZBGiud = "", int ZBDYTimes = 0, string SignatureType = "");

        void InsertFiles(string FileName, string RealName, byte[] binFile, string FileType, string FileLX, string FileCatalog, Database db, DbConnection conn, string ZBGiud = "", int ZBDYTimes = 0, string SignatureType = "");

        void InsertFiles(string FileName, string RealName, string binFilePath, string FileType, string FileLX, string FileCatalog, string ZBGiud = "", int ZBDYTimes = 0, string SignatureType = "");

        void InsertFiles(string FileName, string RealName, string binFilePath, string FileType, string FileLX, string FileCatalog, Database db, DbConnection conn, string ZBGiud = "", int ZBDYTimes = 0, string SignatureType = "");

        void InsertQDZBFile(string ProjectName, IZBFileInfo zbInfo);

        void InsertRelateInfo(IZBFileInfo zbInfo, CommonDataRow oRow);

        bool IsCheckTechFileNode(string nodeName, string fileCatalog);

        /// <summary>
        /// Takes the same node pair that NodeCompleteMarked takes, plus an optional ZBDYTimes
        /// defaulting to 0.
        /// </summary>
        bool IsNodeComplete(string RealName, string FileCatalog, int ZBDYTimes = 0);

        bool IsSelectCLBM(string CLBM, string where = "");

        bool IsTblr();

        /// <summary>
        /// Takes the context explicitly as an argument; IsNeedLink defaults to false, and the
        /// result comes back as a string.
        /// </summary>
        string MergeWithWater(string Path, string WaterPath, ITBContext context, bool IsNeedLink = false);

        /// <summary>
        /// SingleMessage Tag获取254操作
        /// </summary>
        /// <param name="msgCode"></param>
        /// <returns></returns>
        string MsgBoxConfig(string msgCode);

        void NodeCompleteMarked(string OpenNodeName, string FileCatalog);

        /// <summary>
        /// IfNewPrj defaults to false; OpenProjectExtLogic, declared next, is a separate
        /// parameterless call returning its own bool.
        /// </summary>
        bool OpenProject(string FileName, bool IfNewPrj = false);

        /// <summary>
        /// 扩展打开时的工作
        /// </summary>
        /// <returns></returns>
        bool OpenProjectExtLogic();

        /// <summary>
        /// 判断是否已经存在PDF或者PDF文件是否为空
        /// </summary>
        /// <param name="RealName">节点类型</param>
        /// <param name="FileCatalog">节点目录</param>
        /// <returns>是否已经生成</returns>
        bool PDFIsGen(string RealName, string FileCatalog);

        void RemakeTechManual(string oldGuid = "");

        void ResetPdfOpenType(string signatureType);

        void SaveEptInfor(string KeyName, string KeyValue, string KeyType = "");

        /// <summary>
        /// FileType defaults to "0" and FirstMark to true; SaveFileBinary below takes bytes instead
        /// of a path and puts ZBGuid before FileType, the reverse of this order.
        /// </summary>
        void SaveFile(string RealName, string FileCatalog, string path, string FileType = "0", string ZBGuid = "", bool FirstMark = true);

        void SaveFileBinary(string RealName, string FileCatalog, byte[] bts, string ZBGuid = "", string FileType = "0");

        void SavePDF(string RealName, string FileCatalog, string path);

        void SavePDF(string RealName, string FileCatalog, string path, string FileType, string signatureType = "");

        /// <summary>
        /// Both arguments are required here, unlike ITBContext.SaveProject, whose isAutoSave is
        /// optional and defaults to false.
        /// </summary>
        bool SaveProject(string ProjectName, bool isAutoSave);

        void SaveProjectExInfor(string KeyName, string value);

        void SaveSignatureInfo(string RealName, string FileCatalog, string signatureInfo, bool IsTech = false);

        void SaveSignaturePDF(string FileGuid, string path, string signatureType, string IsTech);

        void SaveSignedPDF(string RealName, string FileCatalog, string path, string signatureType = "");

        void SaveSignedTechPDF(string FileName, string FileType, string path, string signatureType = "");

        void SaveTechDoc(string filePath, string destPath);

        void SaveTechPDF(string FileName, string FileType, string path, string Ehash, string fileGuid = "");

        void SaveZhiShengSelectInfo(DataTable dt, string TableName);

        /// <summary>
        /// newCreate defaults to true, so a parameterless call passes true.
        /// </summary>
        void TruncateTempPath(bool newCreate = true);

        void UpdateNetZiLiaoState(string tableName, string tblWhere, string fileName, string fileCatalog);

        /// <summary>
        /// Takes an integer ID and a string value; it is the only update member here keyed by an
        /// int.
        /// </summary>
        void UpdateTBYiLanBiao(int ID, string Value);

        #endregion IProjectInfo 接口方法声明
    }
}
