/*
 * Runs a batch of document files through a formatting step and a check step, then compares the
 * check results and stores the check standards as JSON. DoOptimize stores its inputs in fields,
 * refuses to run while any file is open, and then drives FormatAndExport. FormatAndExport formats
 * each file through YHWordFormat, converts each result to PDF, and passes the paths to
 * GetCheckResultNew. Both of those calls build an AnBiaoJson payload, encrypt it with Trip3DES and
 * hand it to a method called through CheckTech.ReflectionFunction. GetOptimizeInfo,
 * SaveStandardsJson and GetStandardsJson work on files under the startup path and can be called on
 * their own.
 */
using RenmeTra.AccurateBid.Core.Models;
using RenmeTra.Bizlogic.@global;
using RenmeTra.Bizlogic.Common;
using static RenmeTra.Bizlogic.Golobal;
using RenmeTra.Bizlogic.Helper;
using RenmeTra.Bizlogic.Proxy;
using RenmeTra.SmartFormatting.Core.Contracts;
using RenmeTra.SmartFormatting.Core.Models;
using RenmeTra.Skin.Contracts;
using Alvorio.Data;
using AlvorioWinLib.Common;
using l2vD8Fitdl8qSVEp19;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace RenmeTra.SmartFormatting.Core.Service
{
    /// <summary>
    /// The _tbcontext, fileDataItems, _tbrName and _xmryName fields are set only by DoOptimize, so
    /// FormatAndExport, YHWordFormat and GetCheckResultNew need a DoOptimize call first; without
    /// it, reading _tbcontext.DQInfo throws NullReferenceException.
    /// </summary>
    public class OptimizeTech : IOptimizeTech
    {

        /// <summary>
        /// Holds the rows read by GetOptimizeInfo from the database in the cache folder, after
        /// empty check codes are dropped and DocName is trimmed; they are used only as the lookup
        /// side of the comparison.
        /// </summary>
        List<FormatResultModel> lstResultNew;
        /// <summary>
        /// Holds the rows read by GetOptimizeInfo from the second database; each row gets an
        /// OptimizeResult, and this list is what the method returns.
        /// </summary>
        List<FormatResultModel> lstResultOld;

        /// <summary>
        /// DQInfo from this context fills both XiaQuCode and DQArea in every payload.
        /// </summary>
        private RenmeTra.Bizlogic.@global.TBContext _tbcontext;
        /// <summary>
        /// Joined with a fixed prefix into the second entry of the name list that
        /// GetDWInfoListInfoNew builds.
        /// </summary>
        public string _tbrName = "";
        /// <summary>
        /// Joined with a fixed prefix into the first entry of the name list that
        /// GetDWInfoListInfoNew builds.
        /// </summary>
        public string _xmryName = "";

        /// <summary>
        /// The key given to Trip3DES.EncryptString for every serialized payload, before it is
        /// passed to the reflective call.
        /// </summary>
        private string key = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2984);

        /// <summary>
        /// Copied into AlvorioValue of both payloads.
        /// </summary>
        private string ABValue = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3012);
        /// <summary>
        /// Passed to the DB constructor when GetOptimizeInfo opens each of its two Access files.
        /// </summary>
        private string SqlValue = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3042);

        /// <summary>
        /// The root for the cache folder, both result databases, and the converted standards file
        /// written by GetStandardsJson.
        /// </summary>
        public string TemplateFilePath = Environments.StartupPath + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2944);

        /// <summary>
        /// DoOptimize replaces this with the caller's collection, so the tempNewPath values written
        /// in FormatAndExport land on the caller's own items.
        /// </summary>
        ObservableCollection<FileInfoEntity> fileDataItems = new ObservableCollection<FileInfoEntity>();
        /// <summary>   
        /// 格式优化
        /// </summary>    
        public async Task<string> DoOptimize(ObservableCollection<FileInfoEntity> FileDataItems, RenmeTra.Bizlogic.@global.TBContext tbcontext, string anbiaoformatpath, string TBRName, string XMRYName, string Version = "")
        {
            // These values are kept in fields because the later steps read them from there and
            // never take them as parameters.
            _tbcontext = tbcontext;
            fileDataItems = FileDataItems;
            _tbrName = TBRName;
            _xmryName = XMRYName;
            //判断是否有文件打开
            foreach (var item in FileDataItems.ToList())
            {
                // The loop runs over a ToList snapshot and returns at the first open file, before
                // any cache folder is cleared or any file is formatted.
                if (ComFunction.IsFileOpen(item.FilePath))
                {
                    return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7684);

                }
            }
            // FormatAndExport gives null when any step throws or when the check returns null. The
            // caller only receives one of two fixed strings, and the Anbiaoformat object itself is
            // discarded here.
            Anbiaoformat Anbiaoformat = await FormatAndExport(anbiaoformatpath, Version);
            if (Anbiaoformat == null)
            {
                return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7732);
            }
            return l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7936);
        }

        /// <summary>
        /// 格式化+导出PDF
        /// </summary>
        /// <returns></returns>
        public async Task<Anbiaoformat> FormatAndExport(string anbiaoformatpath, string Versionstr)
        {
            // Any exception from formatting, conversion or checking is logged in the catch below
            // and turned into a null result, so DoOptimize never sees the exception.
            try
            {
                //删除缓存文件夹
                string FileTempPath = TemplateFilePath + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4208);
                // This folder is also passed as resultPath in GetCheckResultNew, and
                // GetOptimizeInfo opens its first database inside it, so this clears the location
                // that both of them use.
                DirectoryOpi.TruncateDirPath(FileTempPath, true);
                List<string> listFormatFilePath = new List<string>();
                // One entry is added per file in collection order, so listFormatFilePath lines up
                // by index with fileDataItems.
                foreach (var item in fileDataItems.ToList())
                {
                    string path = item.FilePath;
                    string YHFilePath = YHWordFormat(path, anbiaoformatpath);
                    // A null reply from the reflective call falls back to the untouched source
                    // path, so the file is still converted and checked; any non-null reply is
                    // taken as a path.
                    if (YHFilePath == null)
                    {
                        YHFilePath = path;
                    }
                    // The path actually used (formatted or original) is written back onto the
                    // caller's item.
                    item.tempNewPath = YHFilePath;
                    listFormatFilePath.Add(YHFilePath);
                }
                List<string> listPdfFilePath = new List<string>();
                //删除已经存在的临时PDF文件
                DirectoryOpi.TruncateDirPath(FileTempPath + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7948), true);
                foreach (var item in listFormatFilePath)
                {
                    // The PDF name is the formatted file's base name plus a fixed suffix, so two
                    // inputs with the same base name (for example a.doc and a.docx) both target
                    // one PDF path.
                    string PdfPath = FileTempPath + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7960) + Path.GetFileNameWithoutExtension(item) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(7974);
                    string result = new ZtbFileExternalProxy().ConvertFile2PDFWithoutLinkNotice(item, PdfPath);
                    // A non-empty string from the converter means failure. An empty entry is still
                    // added so that listPdfFilePath keeps one slot per formatted file, and
                    // pdfPath[i] stays paired with filePath[i].
                    if (!string.IsNullOrEmpty(result))
                    {
                        Log.Error(Path.GetFileName(item) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8030) + result);
                        listPdfFilePath.Add("");
                    }
                    else
                    {
                        listPdfFilePath.Add(PdfPath);
                    }
                }

                //判断不校验的页面
                List<string> NoCheckPageList = new List<string>();
                // Only items with IsFMChecked become entries, each made of a fixed prefix plus the
                // source file's base name without its extension; this loop reads the live
                // collection rather than a snapshot.
                foreach (var item in fileDataItems)
                {
                    //判断已经选中需要格式化校验的作为除外项
                    if (item.IsFMChecked)
                    {
                        NoCheckPageList.Add(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8008) + Path.GetFileNameWithoutExtension(item.FilePath));
                    }
                }

                // The three arrays passed here are index-parallel; the excluded-page array may be
                // empty, and GetCheckResultNew then leaves UnCheckPageNumLst unset.
                Anbiaoformat anbiaoformat = GetCheckResultNew(listFormatFilePath.ToArray(), listPdfFilePath.ToArray(), anbiaoformatpath, NoCheckPageList.ToArray(), Versionstr);
                return anbiaoformat;
            }
            catch (Exception ex)
            {
                Log.Error(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8056) + ex.Message + Environment.NewLine + ex.StackTrace);
                return null;
            }
        }

        #region  进行优化
        /// <summary>
        /// 格式优化
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public string YHWordFormat(string file, string anbiaoformatpath)
        {
            // A new ReflectionFunction instance is built per file, because FormatAndExport calls
            // this method once per item.
            CheckTech.ReflectionFunction ReflectionFunction = new CheckTech.ReflectionFunction();
            // The payload covers a single file, with an empty DanWeiName and DQInfo used for both
            // area fields; it reads _tbcontext, which DoOptimize must have set.
            string jsondata = JSONHelper.JsonSerializer(new AnBiaoJson()
            {
                MethodName = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3996),
                XiaQuCode = _tbcontext.DQInfo,
                DQArea = _tbcontext.DQInfo,
                DanWeiName = "",
                file = file,
                anbiaoFormatPath = anbiaoformatpath,
                AlvorioValue = ABValue
            });
            // The payload travels to the reflective call only as 3DES ciphertext made with the
            // class key.
            jsondata = new Trip3DES().EncryptString(jsondata, key);
            // The same two fixed strings name the target in GetCheckResultNew. The reply is
            // returned unchanged, and FormatAndExport reads null as "no formatted file".
            string result = ReflectionFunction.GetInvokeMethod(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4024), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4064), jsondata);
            return result;
        }
        #endregion
        /// <summary>
        /// 一次性返回所有检测结果
        /// </summary>
        /// <returns></returns>
        public Anbiaoformat GetCheckResultNew(string[] CheckFilePath, string[] CheckPdfPath, string anbiaoformatpath, string[] UnCheckPageNum, string Versionstr = "")
        {
            try
            {
                // Only the method name and the array-valued fields differ from the YHWordFormat
                // payload.
                CheckTech.ReflectionFunction ReflectionFunction = new CheckTech.ReflectionFunction();
                AnBiaoJson AnBiaoJson = new AnBiaoJson();
                AnBiaoJson.MethodName = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4170);
                AnBiaoJson.XiaQuCode = _tbcontext.DQInfo;
                AnBiaoJson.DQArea = _tbcontext.DQInfo;
                AnBiaoJson.filePath = CheckFilePath;
                AnBiaoJson.anbiaoFormatPath = anbiaoformatpath;
                // The result path is the same cache folder that FormatAndExport cleared at its
                // start.
                AnBiaoJson.resultPath = TemplateFilePath + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4208);
                AnBiaoJson.pdfPath = CheckPdfPath;
                AnBiaoJson.AlvorioValue = ABValue;

                // Always a two-element list: the maker entry first and the tender-name entry
                // second.
                List<string> DanWeiNameLst = GetDWInfoListInfoNew();
                AnBiaoJson.DanWeiNameLst = DanWeiNameLst;
                // A null or empty array leaves UnCheckPageNumLst at its default rather than
                // sending an empty array.
                if (UnCheckPageNum != null && UnCheckPageNum.Length > 0)
                {
                    AnBiaoJson.UnCheckPageNumLst = UnCheckPageNum;
                }
                string jsondata = JSONHelper.JsonSerializer(AnBiaoJson);
                jsondata = new Trip3DES().EncryptString(jsondata, key);
                // This variant also takes Versionstr. If it returns null, reading anbiaoformat
                // throws, and the catch below turns that into null.
                var pp = ReflectionFunction.GetInvokeMethod_ListNew(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4024), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4064), jsondata, Versionstr);
                return pp.anbiaoformat;
            }
            catch (Exception ex)
            {
                // Logs the message together with the stack trace, then reports failure to
                // FormatAndExport as null.
                Log.Error(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4242) + ex.Message + Environment.NewLine + ex.StackTrace);
                return null;
            }

        }



        /// <summary>
        /// 获取多个单位名称的分隔字符串
        /// </summary>
        /// <returns></returns>
        private List<string> GetDWInfoListInfoNew()
        {
            // Both entries are always added; when a name field is empty, its entry is just the
            // fixed prefix.
            List<string> AllNameList = new List<string>();

            string TenderNameStr = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2896);
            if (!String.IsNullOrEmpty(_tbrName))
            {

                // Two fixed substrings are replaced by a third, and then trailing semicolons are
                // removed; a name such as "A;B;;" ends as "A;B". The same normalisation is applied
                // to _xmryName below and in GetAnBiaoValue.
                var tbrName = _tbrName.Replace(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(666), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(1090))
                .Replace(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(1096), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(1090)).TrimEnd(';');
                TenderNameStr = TenderNameStr + tbrName;
            }

            string TenderfileRYStr = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2912); //投标文件制作人特征码
            if (!string.IsNullOrEmpty(_xmryName))
            {
                var xmryName = _xmryName.Replace(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(666), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(1090))
                    .Replace(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(1096), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(1090)).TrimEnd(';');
                TenderfileRYStr = TenderfileRYStr + xmryName;
            }
            // The order matters to whatever reads DanWeiNameLst: the maker entry comes first and
            // the tender names second.
            AllNameList.Add(TenderfileRYStr);
            AllNameList.Add(TenderNameStr);
            return AllNameList;
        }

        #region  优化结果
        /// <summary>
        /// 返回一个分组后的
        /// 优化数据
        /// </summary>
        /// <returns></returns>
        public List<FormatResultModel> GetOptimizeInfo()
        {
            // The first database file sits in the cache folder that GetCheckResultNew passes as
            // resultPath.
            string filepath = TemplateFilePath + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4208) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(1252);
            string sql = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4256);
            // The connection is closed right after the query; the DataView still produces a table
            // afterwards, because ToTable works on the rows already held in memory.
            DB dB = new DB(filepath, SqlValue, ProviderType.Access);
            DataView dv = dB.ExecuteDataView(sql, null);
            dB.CloseConn();
            DataTable dt = dv.ToTable();
            lstResultNew = ConvertHelper<FormatResultModel>.ConvertToList(dt);
            //修改之前的错误提示
            lstResultNew.RemoveAll(p => p.CheckPointTypeCode == null || p.CheckPointTypeCode == "");
            // When DocName contains both markers, the text between the last first marker and the
            // last second marker is cut out. For example, "abcM1xyzM2.doc" becomes "abc" followed
            // by "M2.doc". The comparison below uses this trimmed name.
            lstResultNew.ForEach(p =>
            {
                if (!string.IsNullOrEmpty(p.DocName) && p.DocName.Contains(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8018)) && p.DocName.Contains(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8024)))
                {
                    p.DocName = p.DocName.Substring(0, p.DocName.LastIndexOf(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8018))) + p.DocName.Substring(p.DocName.LastIndexOf(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(8024)));
                }
            });
            // The second database is opened with the same query and the same SqlValue, and its
            // rows get the same empty-code filter.
            string filepathOld = TemplateFilePath + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4820);
            DB dBOld = new DB(filepathOld, SqlValue, ProviderType.Access);
            dv = dBOld.ExecuteDataView(sql, null);
            dBOld.CloseConn();
            DataTable dtOld = dv.ToTable();
            lstResultOld = ConvertHelper<FormatResultModel>.ConvertToList(dtOld);
            lstResultOld.RemoveAll(p => p.CheckPointTypeCode == null || p.CheckPointTypeCode == "");
            lstResultOld.ForEach(p =>
            {
                // An old row counts as still present when some new row matches it on all four of
                // DocName, CheckPointTypeCode, ErrorSummaryDetail and ErrorParagraph. Such a row
                // gets the first fixed result string, and every other old row gets the second.
                if (lstResultNew.FindAll(n => n.DocName == p.DocName && n.CheckPointTypeCode == p.CheckPointTypeCode && n.ErrorSummaryDetail == p.ErrorSummaryDetail && n.ErrorParagraph == p.ErrorParagraph).Count > 0)
                {
                    p.OptimizeResult = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5174);
                }
                else
                {
                    p.OptimizeResult = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5184);
                }
            });
            // Only the old list is returned; lstResultNew stays in the field and serves only for
            // the lookup.
            return lstResultOld;
        }
        #endregion

        #region 格式校验
        /// <summary>
        /// 返回分组数据
        /// </summary>
        /// <returns></returns>
        public AnBiaoFormatModel OptimizeJsonToAnBiaoFormat(List<CheckMenu1> AnBiaoMenuList)
        {
            // Flattens the three-level menu into a single site whose sitename stays empty. Only
            // check points with a non-empty value from GetAnBiaoValue become nodes, and each node
            // gets the same fixed isRenGong string.
            AnBiaoFormatModel AnBiaoFormatModel = new AnBiaoFormatModel();
            anbiaoformat anbiaoformat = new anbiaoformat();
            Site site = new Site();
            List<Node> NodeList = new List<Node>();
            //获取项目名称
            string sitename = "";
            foreach (var item in AnBiaoMenuList)
            {
                #region 获取格式校验内容列表
                foreach (var item2 in item.二级目录)
                {
                    foreach (var item3 in item2.检测点)
                    {
                        //通过检测点信息，得到值格式
                        string NodeValue1 = GetAnBiaoValue(item3);
                        if (!string.IsNullOrEmpty(NodeValue1))
                        {
                            Node nn = new Node
                            {
                                NodeCode = item3.NodeCode,
                                NodeName = item3.NodeName,
                                isRenGong = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3272),
                                NodeValue = NodeValue1
                            };
                            NodeList.Add(nn);
                        }
                    }
                }
                #endregion
            }
            site.nodes = NodeList;
            site.sitename = sitename;
            anbiaoformat.sites.Add(site);
            AnBiaoFormatModel.anbiaoformat = anbiaoformat;
            return AnBiaoFormatModel;
        }


        /// <summary>             
        /// 返回检测点的值
        /// </summary>
        /// <param name="PointInfo"></param>
        /// <returns></returns>
        public string GetAnBiaoValue(CheckPoint PointInfo)
        {
            string nodevalue = "";
            // Each branch below indexes these semicolon-separated segments by fixed positions, so
            // NodeInfo must be non-null and must have as many segments as that branch reads.
            string[] NodeInfoList = PointInfo.NodeInfo.Split(';');
            string PointType = PointInfo.Type;

            if (PointType == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3200))
            {
                //投标函
                if (NodeInfoList.Length != 0)
                {
                    // A first segment equal to the fixed skip value yields "", which
                    // OptimizeJsonToAnBiaoFormat then leaves out of the node list.
                    if (NodeInfoList[0] == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3244))
                    {
                        return "";
                    }
                    if (PointInfo.NodeCode == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(1076))
                    {
                        // For this node code the value is the second segment, normalised like the
                        // names in GetDWInfoListInfoNew; "X;Acme;" splits into ["X","Acme",""] and
                        // yields "Acme".
                        nodevalue = NodeInfoList[1].Replace(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(666), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(1090)).Replace(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(1096), l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(1090)).TrimEnd(';');
                    }
                    else if (PointInfo.NodeCode == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3258))
                    {
                        nodevalue = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3272);
                    }
                    else
                    {
                        nodevalue = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3278);
                    }
                    return nodevalue;
                }
                else
                {
                    return "";
                }
            }
            else if (PointType == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3208))
            {
                //下拉框判断
                if (NodeInfoList.Length != 0)
                {
                    if (NodeInfoList[0] == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3284))
                    {
                        return "";
                    }
                    // NodeValue holds the option list as JSON. The loop does not stop at the first
                    // match, so the last option whose codeText equals the second segment wins, and
                    // with no match the result stays "".
                    List<CodeItem> CodeItemInfo = JsonConvert.DeserializeObject<List<CodeItem>>(PointInfo.NodeValue);
                    
                    foreach (var item in CodeItemInfo)
                    {
                        if (NodeInfoList[1] == item.codeText)
                        {
                            nodevalue = JSONHelper.JsonSerializer(new NodeValues()
                            {
                                keyname = item.codeText,
                                kvalue = item.codeValue
                            });
                        }
                    }
                }
                else
                {
                    return "";
                }
            }
            else if (PointType == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3216))
            {
                // An empty first segment means no duration was entered, so no node is produced.
                if (string.IsNullOrEmpty(NodeInfoList[0]))
                {
                    return "";
                }
                //工期
                List<CodeItem> KuoHaoCodeItemInfo = JsonConvert.DeserializeObject<List<CodeItem>>(PointInfo.NodeUnit);
                // The first unit in NodeUnit is always used; for example, "30" followed by the
                // first unit's codeText. NodeUnit must deserialize to a list with at least one
                // item.
                nodevalue = NodeInfoList[0] + KuoHaoCodeItemInfo[0].codeText;
            }
            else if (PointType == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3224))
            {
                //预算价格+大小写判断
                if (string.IsNullOrEmpty(NodeInfoList[0]) || NodeInfoList[0] == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4858))
                {
                    return "";
                }
                List<CodeItem> MoneyDigitalitems = JsonConvert.DeserializeObject<List<CodeItem>>(PointInfo.NodeUnit);
                foreach (var item in MoneyDigitalitems)
                {
                    // The third segment picks the unit. For NodeInfo "100;x;U" and a unit item
                    // with codeText "U" and codeValue "u1", keyname is "100U", kvalue is "100" and
                    // kvunit is "u1".
                    if (NodeInfoList[2] == item.codeText)
                    {
                        nodevalue = JSONHelper.JsonSerializer(new NodeValues()
                        {
                            keyname = NodeInfoList[0] + NodeInfoList[2],
                            kvalue = NodeInfoList[0],
                            kvunit = item.codeValue
                        });
                    }
                }
            }
            else if (PointType == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3236))
            {
                //投标报价汇总
                if (NodeInfoList[0] == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3284))
                {
                    return "";
                }
                // Here the second segment is matched against the NodeValue options and the third
                // segment is the amount.
                List<CodeItem> moneyCoinCodeitems = JsonConvert.DeserializeObject<List<CodeItem>>(PointInfo.NodeValue);
                string moneyType = "";
                // moneyType becomes the amount plus one of two suffixes, depending on which fixed
                // option the second segment equals; for any other option it stays empty, and
                // keyname is then just codeText.
                if (NodeInfoList[1].ToString() == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3292))
                {
                    moneyType = NodeInfoList[2].ToString() + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3302);
                }
                if (NodeInfoList[1].ToString() == l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3308))
                {
                    moneyType = NodeInfoList[2].ToString() + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(3320);
                }
                foreach (var item in moneyCoinCodeitems)
                {
                    if (NodeInfoList[1] == item.codeText)
                    {
                        nodevalue = JSONHelper.JsonSerializer(new NodeValues()
                        {
                            keyname = item.codeText + moneyType,
                            kvalue = NodeInfoList[2].ToString(),
                            kvunit = item.codeValue
                        });
                    }
                }
            }
            // Point types that match no branch return "", so they never become nodes.
            return nodevalue;
        }
        #endregion
        #region  保存格式校验标准到本地JSON
        /// <summary>
        /// 将内存中的标准保存到本地格式
        /// </summary>
        /// <param name="AnBiaoMenuList"></param>

        public void SaveStandardsJson(List<CheckMenu1> AnBiaoMenuList, IMsgBoxService _msgBoxService)
        {
            string filepath = Environments.StartupPath + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2944);
            string tempPath = Environments.StartupPath + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4864);
            // Makes sure the subfolder under the template root exists before anything is saved.
            if (!Directory.Exists(filepath + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4890)))
            {
                Directory.CreateDirectory(filepath + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4890));
            }
            string LocalAnBiaoMenuList = JSONHelper.JsonSerializer(AnBiaoMenuList);
            string TempFileFormat = "";
            if (!string.IsNullOrEmpty(BasicDB.Instance.OptimizeFormatVersion))
            {
                // When a format version is set, the serialized list is wrapped between fixed
                // strings around that version. GetStandardsJson later reads a wrapped file as an
                // OptimizeFormatIni, with version and lstCheck.
                LocalAnBiaoMenuList = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4902) + BasicDB.Instance.OptimizeFormatVersion + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4938) + LocalAnBiaoMenuList + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4968);
            }
            if (File.Exists(tempPath))
            {
                TempFileFormat = File.ReadAllText(tempPath);
            }
            // The file is written, and the message shown, only when the new text differs from what
            // is already on disk; an unchanged standard causes neither a prompt nor a write.
            if (LocalAnBiaoMenuList != TempFileFormat)
            {
                string tsMessage = l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4974);
                // The success message is shown before the write, so it still appears if
                // WriteAllText then throws.
                _msgBoxService.ShowSuccess(tsMessage);
                File.WriteAllText(tempPath, LocalAnBiaoMenuList);
            }
        }
        #endregion
        #region 获取本地的格式校验标准
        /// <summary>
        /// 获取本地保存的格式标准
        /// </summary>
        public void GetStandardsJson()
        {
            // The converted output goes under the same root that TemplateFilePath uses. Nothing is
            // written when the saved standards file is missing.
            string filepath = Environments.StartupPath + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(2944) + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5092);
            string tempPath = Environments.StartupPath + l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(4864);
            if (File.Exists(tempPath))
            {
                //json是原来的立体树格式
                string AnBiaoformatJson = File.ReadAllText(tempPath);
                //如果是字典格式
                if (AnBiaoformatJson.StartsWith(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5140)) && AnBiaoformatJson.Contains(l2vD8Fitdl8qSVEp19.mEqmoE9UxRmX9ogcto.qZdWvqGMnV(5146)))
                {
                    var OptimizeFormatIni = JSONHelper.DeserializeObject<OptimizeFormatIni>(AnBiaoformatJson);
                    // A stored version that differs from the current non-empty version makes the
                    // saved file get deleted, and no converted output is written. When the current
                    // version is empty, any stored version is accepted.
                    if (!string.IsNullOrEmpty(BasicDB.Instance.OptimizeFormatVersion) && BasicDB.Instance.OptimizeFormatVersion != OptimizeFormatIni.version)
                    {
                        File.Delete(tempPath);
                    }
                    else
                    {
                        // The inner list is converted to the check format through
                        // OptimizeJsonToAnBiaoFormat, as the plain-list branch is.
                        var NewAnBiaoformatJson = JSONHelper.JsonSerializer(OptimizeJsonToAnBiaoFormat(OptimizeFormatIni.lstCheck));
                        File.WriteAllText(filepath, NewAnBiaoformatJson);
                    }
                }
                else
                {
                    // A file that is not in the wrapped form is read as a plain CheckMenu1 list,
                    // which is the form SaveStandardsJson writes when no version is set.
                    List<CheckMenu1> AnBiaoMenuList = JSONHelper.DeserializeObject<List<CheckMenu1>>(AnBiaoformatJson);
                    //进行格式转换
                    string Json = JSONHelper.JsonSerializer(OptimizeJsonToAnBiaoFormat(AnBiaoMenuList));
                    File.WriteAllText(filepath, Json);
                }
            }

        }
        #endregion



    }
}
