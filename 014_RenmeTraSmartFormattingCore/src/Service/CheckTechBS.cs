/*
 * Checks a set of documents against a formatting template and stores the findings in a SQLite
 * result database. DoCheck stores its inputs in fields, stops if any file is open, then runs
 * DoCheckResult. DoCheckResult resets the database and gathers a PDF for each document. It sends
 * paths, region and name data as encrypted JSON to a method invoked through ReflectionFunction.
 * Flagged nodes are inserted into FormatErrorInfo one at a time, and the Get methods read the
 * database afterwards, relying on the fields DoCheck set.
 */
using EpSignature;
using RenmeTra.AccurateBid.Core.Models;
using RenmeTra.Bizlogic;
using RenmeTra.Bizlogic.Common;
using static RenmeTra.Bizlogic.Golobal;
using RenmeTra.Bizlogic.Helper;
using RenmeTra.Bizlogic.Proxy;
using RenmeTra.Bizlogic.@global;
using RenmeTra.SmartFormatting.Core.Contracts;
using RenmeTra.SmartFormatting.Core.Models;
using Alvorio.Data;
using Alvorio.QB;
using Alvorio.QB.ZLGLCommon;
using AlvorioWinLib.Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace RenmeTra.SmartFormatting.Core.Service
{
    /// <summary>
    /// 检查技术标智能格式化文件
    /// </summary> 
    public class CheckTechBS : ICheckTechBS
    {
        private TBContext _tbcontext;
        /// <summary>
        /// Every database path is built by appending "Data" straight onto this string, so it is
        /// used as an exact prefix and no separator is added.
        /// </summary>
        public string TemplateFilePath = Environments.StartupPath + "";
        private string formatPath = "";
        private string tbrName = "";
        private string xmryName = "";
        private string key = "<3DES_KEY>";
        private string ABValue = "<AB_VALUE>";
        private string SqlValue = "<SQLITE_PASSWORD>";
        /// <summary>
        /// Replaced on each DoCheck call; GetErrorInfo later writes ErrorCount back onto these same
        /// items.
        /// </summary>
        private ObservableCollection<FileInfoEntity> fileDataItems = new ObservableCollection<FileInfoEntity>();
        private List<FormatResultModel> FileResultDataList;
        /// <summary>
        /// Returns one of three status strings rather than throwing, and overwrites the shared
        /// fields on every call.
        /// </summary>
        public async Task<string> DoCheck(ObservableCollection<FileInfoEntity> FileDataItems, TBContext tbcontext, string FormatPath, string TBRName = "", string XMRYName = "", string Version = "")
        {
            fileDataItems = FileDataItems;
            formatPath = FormatPath;
            tbrName = TBRName;
            xmryName = XMRYName;
            _tbcontext = tbcontext;

            //文件是否被打开
            foreach (FileInfoEntity item in fileDataItems.ToList())
            {
                // This check runs before anything is deleted, so an open file leaves the previous
                // database and PDFs untouched.
                if (ComFunction.IsFileOpen(item.FilePath))
                {
                    return "FileIsOpenErr";
                }
            }
            // A null result means GetCheckResultNew caught and logged an exception.
            var result = await DoCheckResult(Version);
            if (result != null)
            {
                // Flattens every site's nodes and keeps only those whose result is "有误" or "存在".
                foreach (QBCheckResultItemNode node in result.sites.SelectMany(item => item.nodes).Where(node => node.CheckResult == "有误" || node.CheckResult == "存在"))
                {
                    // Each flagged node opens and closes its own connection, so ten flagged nodes
                    // mean ten separate inserts.
                    SetErrorInfo(node);
                }
                return "CheckResultSuccess";
            }
            return "CheckResultFail";
        }
        /// <summary>
        /// Doubling single quotes keeps a value inside its SQL literal, so O'Neil becomes O''Neil.
        /// A null stays null, and string.Format renders it as empty text.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value?.Replace("'", "''");
        }
        private void SetErrorInfo(QBCheckResultItemNode node)
        {
            string conn = TemplateFilePath + @"Data" + @"\QBCheckResult.db";
            DB db;
            // The password is used only when this flag is set; otherwise the database is opened
            // with an empty password.
            if (BasicDB.Instance.QBDllVersionCheckIsNeedEncrypt)
            {
                db = new DB(conn, SqlValue, ProviderType.Sqlite);
            }
            else
            {
                db = new DB(conn, "", ProviderType.Sqlite);
            }
            // NodeValue is written to the CheckResult column, and the timestamp uses local time in
            // a sortable 24-hour format.
            db.ExecuteNonQuery(string.Format("insert into FormatErrorInfo (NodeCode, NodeName, guid, CreateTime, CheckResult) values('{0}', '{1}', '{2}', '{3}', '{4}')", EscapeSql(node.NodeCode), EscapeSql(node.NodeName), Guid.NewGuid().ToString().ToLower(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSql(node.NodeValue)), null);
            db.CloseConn();
        }
        public List<FormatResultModel> GetExErrorInfo(string docName)
        {
            string conn = TemplateFilePath + @"Data" + @"\QBCheckResult.db";
            DB db;
            if (BasicDB.Instance.QBDllVersionCheckIsNeedEncrypt)
            {
                db = new DB(conn, SqlValue, ProviderType.Sqlite);
            }
            else
            {
                db = new DB(conn, "", ProviderType.Sqlite);
            }
            // Limits rows to one document and drops checkpoints whose type code is '00001'.
            DataView dv = db.ExecuteDataView(string.Format(@"select * from SpecialCheckPoint where DocName = '{0}'  and CheckPointTypeCode != '00001'", EscapeSql(docName)), null);
            db.CloseConn();
            // Maps the table's columns onto FormatResultModel properties, one model per row.
            return ConvertHelper<FormatResultModel>.ConvertToList(dv.ToTable());
        }
        public async Task<Anbiaoformat> DoCheckResult(string Versionstr)
        {
            // Both this array and pdfPream are built from fileDataItems in the same order, so
            // index i in each refers to the same document.
            string[] docpaths = fileDataItems.ToList().Select(item => item.FilePath).ToArray();
            string path = TemplateFilePath + @"Data";
            string dbpath = path + @"\QBCheckResult.db";
            // Removes the previous run's results; if the delete throws, the exception is swallowed
            // and the old file stays.
            if (File.Exists(dbpath))
            {
                try
                {
                    File.Delete(dbpath);
                }
                catch { }
            }
            List<string> pdfPream = new List<string>();
            DirectoryOpi.TruncateDirPath(path + @"\pdf", true);
            foreach (var item in fileDataItems)
            {
                // The PDF is named after the document's base name, so two documents with the same
                // name in different folders map to one target. File.Copy without overwrite then
                // throws for the second.
                string pdfBackPath = path + @"\pdf\" + Path.GetFileNameWithoutExtension(item.FilePath) + ".pdf";

                //先判断pdf已有的路径存不存在，存在就用它
                string errorStr = "";
                // An existing PDF is copied rather than regenerated, which leaves errorStr empty.
                if (File.Exists(item.PdfPath))
                {
                    File.Copy(item.PdfPath, pdfBackPath);
                }
                else
                {
                    errorStr = new ZtbFileExternalProxy().ConvertFile2PDFWithoutLinkNotice(item.FilePath, pdfBackPath);
                }

                if (!string.IsNullOrEmpty(errorStr))
                {
                    Log.Error(Path.GetFileName(item.FilePath) + "转换PDF异常,详细信息：" + errorStr);
                    // An empty entry is added instead of skipping the document, so the PDF list
                    // stays index-aligned with docpaths.
                    pdfPream.Add("");
                }
                else
                {
                    pdfPream.Add(pdfBackPath);
                }
            }
            List<string> pdfbake = new List<string>();
            foreach (var item in fileDataItems)
            {
                // Only documents marked IsFMChecked contribute a name, prefixed with "算量格式化_", and
                // this list is sent as UnCheckPageNum.
                if (item.IsFMChecked)
                {
                    pdfbake.Add(@"算量格式化_" + Path.GetFileNameWithoutExtension(item.FilePath));
                }
            }
            string[] pagenum = pdfbake.ToArray();
            // The Data folder doubles as the result path, which is where the database is expected
            // to be created.
            var checkResult = GetCheckResultNew(docpaths, pdfPream.ToArray(), formatPath, path, pagenum, Versionstr);
            var result = await checkResult;
            return result;
        }
        private async Task<Anbiaoformat> GetCheckResultNew(string[] CheckFilePath, string[] CheckPdfPath, string anbiaoFormatPath, string TemplateTmpPath, string[] UnCheckPageNum, string Versionstr = "")
        {
            try
            {
                CheckTech.ReflectionFunction rf = new CheckTech.ReflectionFunction();
                AnBiaoJson ajson = new AnBiaoJson();
                ajson.MethodName = "GetCheckResultNew";
                // Both the area code and the region code come from the same context value.
                ajson.XiaQuCode = _tbcontext.DQInfo;//区域编码
                ajson.DQArea = _tbcontext.DQInfo;//区域编码
                ajson.filePath = CheckFilePath;//待检查文档路径列表，文档路径为模板xml下的文件路径；
                ajson.anbiaoFormatPath = anbiaoFormatPath;//读取模板路径
                ajson.resultPath = TemplateTmpPath;//结果保存路径
                ajson.pdfPath = CheckPdfPath;
                ajson.AlvorioValue = ABValue;
                // GetDWInfo reads only tbrName, so a call with only xmryName set still sends a
                // list holding one empty string.
                if (!string.IsNullOrEmpty(tbrName) || !string.IsNullOrEmpty(xmryName))
                {
                    List<string> DWNameInfo = GetDWInfo(anbiaoFormatPath, tbrName, xmryName);
                    ajson.DanWeiNameLst = DWNameInfo;
                }
                // A null or empty array leaves UnCheckPageNumLst unset in the payload.
                if (UnCheckPageNum != null && UnCheckPageNum.Length != 0)
                {
                    ajson.UnCheckPageNumLst = UnCheckPageNum;
                }
                string jsonstr = JSONHelper.JsonSerializer(ajson);
                //参数加密
                Trip3DES enc = new Trip3DES();
                // The serialized parameters are encrypted with the key field before being passed
                // as a single string.
                jsonstr = enc.EncryptString(jsonstr, key);
                // Only the anbiaoformat part of the reply is returned to the caller.
                return rf.GetInvokeMethod_ListNew("ANBiaoFormatingClassXML", "NewBiaoGe", jsonstr, Versionstr).anbiaoformat;
            }
            catch (Exception e)
            {
                // Any exception, including one from a missing context, is logged with its stack
                // trace and turned into null, which DoCheck reports as CheckResultFail.
                Log.Error("GetCheckResultNew方法执行报错:" + e.Message + Environment.NewLine + e.StackTrace);
                return null;

            }
        }
        /// <summary>
        /// 无关注书名号等解析结果 (dll方法调用停用)新的算法不能识别书名号等问题
        /// </summary>
        /// <param name="anbiaoFormatPath"></param>
        /// <returns></returns>
        private List<string> GetDWInfoListInfoNew(string anbiaoFormatPath)
        {
            List<string> outArr = new List<string>();
            string title = "";
            string jsonstr = File.ReadAllText(anbiaoFormatPath);
            AnBiaoFormatModel model = JSONHelper.DeserializeObject<AnBiaoFormatModel>(jsonstr);
            foreach (Node n in model.anbiaoformat.sites[0].nodes)
            {
                if (n.NodeCode == "02039")
                {
                    //移除 默认添加书名号
                    title += n.NodeValue.Replace("<br> ", "<br>").Replace("<br/> ", "<br>").TrimEnd(';');
                    model.anbiaoformat.sites[0].nodes.Remove(n);
                    jsonstr = JSONHelper.JsonSerializer(model);
                    File.WriteAllText(anbiaoFormatPath, jsonstr);
                    break;
                }
            }
            string tblead = "";
            jsonstr = File.ReadAllText(anbiaoFormatPath);
            model = JSONHelper.DeserializeObject<AnBiaoFormatModel>(jsonstr);
            foreach (Node n in model.anbiaoformat.sites[0].nodes)
            {
                if (n.NodeCode == "02040")
                {
                    //移除 默认添加书名号
                    tblead += n.NodeValue.Replace("<br> ", "<br>").Replace("<br/> ", "<br>").TrimEnd(';');
                    model.anbiaoformat.sites[0].nodes.Remove(n);
                    jsonstr = JSONHelper.JsonSerializer(model);
                    File.WriteAllText(anbiaoFormatPath, jsonstr);
                    break;
                }
            }
            outArr.Add(tblead);
            outArr.Add(title);
            return outArr;
        }
        private List<string> GetDWInfo(string anbiaoFormatPath, string tbrName, string xmryName)
        {
            List<string> outArr = new List<string>();
            string tbr = "";
            if (!string.IsNullOrEmpty(tbrName))
            {
                // Normalizes line-break markers and strips all trailing semicolons, so "A<br> B;;"
                // becomes "A<br>B".
                tbr = tbrName.Replace("<br> ", "<br>").Replace("<br/> ", "<br>").TrimEnd(';');//修改功能删除抬头和之间添加的空格引起的异常，关注时Dll未删除引起
            }
            // The list always has exactly one element, which is empty when no tbrName is given.
            outArr.Add(tbr);
            return outArr;
        }
        /// <summary>
        /// 获取自动检查结果
        /// </summary>
        /// <returns></returns>
        public List<FormatResultModel> GetExErrorInfo()
        {
            string conn = TemplateFilePath + @"Data" + @"\QBCheckResult.db";
            DB db;
            if (BasicDB.Instance.QBDllVersionCheckIsNeedEncrypt)
            {
                db = new DB(conn, SqlValue, ProviderType.Sqlite);
            }
            else
            {
                db = new DB(conn, "", ProviderType.Sqlite);
            }
            // Same query as the docName overload but without any filter, returning every
            // checkpoint row.
            DataView dv = db.ExecuteDataView("select * from SpecialCheckPoint", null);
            db.CloseConn();
            return ConvertHelper<FormatResultModel>.ConvertToList(dv.ToTable());
        }
        public List<FormatResultModel> GetErrorInfo()
        {
            string conn = TemplateFilePath + @"Data" + @"\QBCheckResult.db";
            // Like the other reads, this read passes the password only when the encryption flag
            // asks for it.
            DB db = new DB(conn, BasicDB.Instance.QBDllVersionCheckIsNeedEncrypt ? SqlValue : "", ProviderType.Sqlite);
            DataView dv = db.ExecuteDataView("select * from FormatErrorInfo", null);
            db.CloseConn();
            DataTable dt = dv.ToTable();
            // The result is kept in FileResultDataList as well as returned, replacing any earlier
            // list.
            FileResultDataList = ConvertHelper<FormatResultModel>.ConvertToList(dt);
            //去除表头样式的背景色批次（CheckPointTypeCode为空的元素）
            FileResultDataList.RemoveAll(p => p.CheckPointTypeCode == null || p.CheckPointTypeCode == "");
            // Counts the remaining rows whose DocName equals each file's FileName. Three matching
            // rows give ErrorCount 3, and a file with no rows gets 0.
            foreach (FileInfoEntity p in fileDataItems.ToList())
            {
                string filename = p.FileName;
                p.ErrorCount = FileResultDataList.FindAll(x => x.DocName == filename).Count;
            }
            return FileResultDataList;
        }
    }
}
