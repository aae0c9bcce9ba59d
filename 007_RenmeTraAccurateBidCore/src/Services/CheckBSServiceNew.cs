/*
 * Prepares bid-document checks, runs them and builds the result titles. CheckBSPrepare initialises
 * a helper and works out which bid and list files are present. When a bid file is given, it
 * unpacks it and gathers the technical documents, then returns the list of check categories it
 * found. Everything it finds is written onto the shared CheckInfo object, which each resolved
 * check module later receives. Checks, results, detail data and item lists come from a module
 * resolved from the container under the name checkTag + "CheckBS", so CheckInfo must be set and
 * prepared before DoCheckBS, GetResult or GetDetailData. GetCheckTitles then rebuilds the title
 * tree using each module's own item list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using RenmeTra.AccurateBid.Core.Contracts;
using RenmeTra.AccurateBid.Core.Enums;
using RenmeTra.AccurateBid.Core.Helpers;
using RenmeTra.AccurateBid.Core.Models;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.@global;
using RenmeTra.Skin.Contracts;
using Alvorio.Data;
using static RenmeTra.AccurateBid.Core.Models.CheckBSResult;
using Prism.Ioc;

namespace RenmeTra.AccurateBid.Core.Services
{
    public class CheckBSServiceNew : ICheckBSServiceNew
    {
        /// <summary>
        /// Parameter object for the current run: the preparation methods fill it in step by step,
        /// and it is passed to every module resolved by name below.
        /// </summary>
        private CheckParamModel _checkInfo;

        private bool _econCheckOnly;

        private readonly IContainerProvider _containerProvider;

        public readonly ICheckBSManage _checkBSManage;

        public readonly TBContext context;

        private readonly IMsgBoxService _msgbox;

        public CheckParamModel CheckInfo
        {
            get
            {
                return this._checkInfo;
            }
            set
            {
                this._checkInfo = value;
                // The check modules and the export read the run's parameters through CheckBSResult.CheckParam.
                CheckParam = value;
            }
        }

        public bool EconCheckOnly
        {
            get
            {
                return this._econCheckOnly;
            }
            set
            {
                this._econCheckOnly = value;
            }
        }

        public IMsgBoxService MsgBox => _msgbox;

        public CheckBSServiceNew(IContainerProvider containerProvider, ICheckBSManage checkBSManage, TBContext tBContext)
        {
            this._containerProvider = containerProvider;
            this._checkBSManage = checkBSManage;
            this.context = tBContext;
            // The message box service is resolved once here and reused, for example for the
            // missing-file warning in CheckBSPrepare.
            _msgbox = containerProvider.Resolve<IMsgBoxService>();
        }

        public string ValidProjectInfo()
        {
            return this._checkBSManage.ValidProjectInfo(CheckInfo);
        }
        /// <summary>
        /// 预处理文件,验证本地是否有对应的清单
        /// </summary>
        /// <returns></returns>
        public async Task<List<BSCheckFile>> CheckBSPrepare()
        {
            List<BSCheckFile> parseResult = new List<BSCheckFile>();
            // QBInit runs on a worker thread, and any non-empty return is treated as an error
            // message: it is thrown, so nothing else gets prepared.
            string result = await Task.Run(()=> { return QingBiaoHelper.QBInit(); });
            if (!string.IsNullOrEmpty(result))
            {
                throw new Exception(result);
            }
            // A path returned by the manager replaces any UnJmTbFilePath set earlier, while an
            // empty return leaves the existing value in place.
            string unjmtbfile = _checkBSManage.GetBSCheckTBFilePath();
            if (!string.IsNullOrEmpty(unjmtbfile))
            {
                CheckInfo.UnJmTbFilePath = unjmtbfile;
            }
            if (string.IsNullOrEmpty(CheckInfo.ZBQDPath))
            {
                List<BSCheckFile> list = ParseZBFile();
                parseResult = parseResult.Concat(list).ToList();
            }
            // Two branches follow. With a bid file path, the file must exist and is unpacked by
            // ParseTBFile, and a missing file throws. Without one, the economic check works from a
            // list file at TBQDPath, which is copied from the project when absent.
            if (!string.IsNullOrEmpty(CheckInfo.UnJmTbFilePath))
            {
                if (File.Exists(CheckInfo.UnJmTbFilePath))
                {
                    List<BSCheckFile> list2 = ParseTBFile();
                    parseResult = parseResult.Concat(list2).ToList();
                }
                else
                {
                    throw new Exception("文件错误");
                }
            }
            else 
            {
                if (string.IsNullOrEmpty(CheckInfo.TBQDPath) || !File.Exists(CheckInfo.TBQDPath))
                {
                    // TBQDPath is pointed at a fixed file in the template temp folder before the
                    // lookup below, so it holds that path even if nothing gets copied.
                    CheckInfo.TBQDPath = Environments.TemplateTmpPath + "CheckExists.qd";

                    // The project lookup is keyed on type code "5" together with the column count
                    // read here.
                    int filecols2 = (int)context.ProjectFileInfo.ExecuteToInt(TBProjectFileInfo.fieldFileCols, null);
                    string filepath7 = context.ProjectFileInfo.GetFilePathByFileType("5", out _, filecols2);
                    // When the project has no such file, the user is warned and the result carries
                    // BSCheckFile.Error instead of Econ.
                    if (string.IsNullOrEmpty(filepath7))
                    {
                        _msgbox.ShowWarning("文件不存在");
                        parseResult.Add(BSCheckFile.Error);
                        return parseResult;
                    }
                    if (File.Exists(CheckInfo.TBQDPath))
                    {
                        File.Delete(CheckInfo.TBQDPath);
                    }
                    context.FileOpi.Copy(filepath7, CheckInfo.TBQDPath, overwrite: true);
                }
                // Econ is added whether the list file was already present or has just been copied.
                parseResult.Add(BSCheckFile.Econ);
            }
            // KZJCheck needs both the global display flag and a non-empty BDQDPath.
            if (BasicDB.Instance.IfShowKZJCheckItem && !string.IsNullOrEmpty(CheckInfo.BDQDPath))
            {
                parseResult.Add(BSCheckFile.KZJCheck);
            }
            return parseResult;
        }

        /// <summary>
        /// 预处理投标文件
        /// </summary>
        /// <returns></returns>
        public virtual List<BSCheckFile> ParseTBFile()
        {
            List<BSCheckFile> parseResult = new List<BSCheckFile>();
            // Each parse unpacks into a new GUID-named temp folder, so repeated runs never share
            // files; the readers append file names to it, so it ends with a separator.
            CheckInfo.TBTempPath = Environments.TempPath + "\\" + Guid.NewGuid().ToString() + "\\";
            // The TBFileInfo implementation is chosen by software area and unpacks into
            // TBTempPath. InitTBInfo must run before SeparateTBFile, after which org.qd and
            // tbobject.xml are looked for under tBInfo.TmpPath.
            TBFileInfo tBInfo = TBFileInfo.CreateInstance(BasicDB.Instance.SoftWareArea, CheckInfo.TBTempPath);
            tBInfo.InitTBInfo(CheckInfo.UnJmTbFilePath);
            tBInfo.SeparateTBFile();
            CheckInfo.TBInfo = tBInfo;
            CheckInfo.TBDW = tBInfo.TBDW;
            //设置投标单位名称
            BSCheckProResult.TBDW = tBInfo.TBDW;
            string orgQDPath = tBInfo.TmpPath + "org.qd";
            string orgTbXmlPath = tBInfo.TmpPath + "tbobject.xml";
            // TBXMLPath is only overwritten when the XML exists; otherwise any earlier value
            // stays.
            if (File.Exists(orgTbXmlPath))
            {
                CheckInfo.TBXMLPath = orgTbXmlPath;
            }
            //预处理评标系统的清单
            try
            {
                // An untouched copy named bid.qd is stored as OrgTBQDPath before GetOrgEconTBFile
                // returns the path of a processed file. Any exception in this block is swallowed,
                // so orgQDPath keeps the raw org.qd path and OrgTBQDPath may keep its earlier
                // value.
                string dest = tBInfo.TmpPath + "bid.qd";
                context.FileOpi.Copy(orgQDPath, dest, overwrite: false);
                CheckInfo.OrgTBQDPath = dest;
                //除去有换行的清单
                orgQDPath = context.QDContext.GetOrgEconTBFile(orgQDPath);
            }
            catch
            {
            }
            // TBFile is reported once unpacking has got this far, whatever the steps below find.
            parseResult.Add(BSCheckFile.TBFile);
            // The bid's own list becomes TBQDPath only when a tender list exists, the (possibly
            // processed) file exists and IsMultipleEcon is false.
            if (_checkBSManage.ExistsZBQD(CheckInfo.ZBQDPath) && File.Exists(orgQDPath) && !context.QDContext.IsMultipleEcon)
            {
                CheckInfo.TBQDPath = orgQDPath;
                parseResult.Add(BSCheckFile.Econ);
            }
            if (TechCheckPrepare())
            {
                parseResult.Add(BSCheckFile.Tech);
            }
            string xmlstr;
            // One manager call yields both extra check categories and an XML string; the
            // categories are appended in the order given and the XML is kept on CheckInfo for
            // later modules.
            List<BSCheckFile> list = _checkBSManage.IntelligentCheckPrepare(CheckInfo, out xmlstr);
            foreach (BSCheckFile item in list)
            {
                parseResult.Add(item);
            }
            CheckInfo.IntelligentXML = xmlstr;

            return parseResult;
        }


        /// <summary>
        /// 预处理技术标及格式文件
        /// </summary>
        /// <returns></returns>
        protected virtual bool TechCheckPrepare()
        {
            Dictionary<string, string> techDocNames = new Dictionary<string, string>();
            string inputPath = "";
            // With an open project and HomePageQB unset, the archive is the project's type "19"
            // file copied into the template temp folder. Otherwise 799.zip is tried in ZBTempPath,
            // then 807.zip.
            if (context.IsOpened && !_checkBSManage.HomePageQB)
            {
                int filecols = (int)context.ProjectFileInfo.ExecuteToInt(TBProjectFileInfo.fieldFileCols, null);
                string filepath = context.ProjectFileInfo.GetFilePathByFileType("19", out _, filecols);
                if (!string.IsNullOrEmpty(filepath))
                {
                    inputPath = Environments.TemplateTmpPath + Path.GetFileName(filepath);
                    File.Copy(filepath, inputPath, overwrite: true);
                }
            }
            else
            {
                inputPath = CheckInfo.ZBTempPath + "\\799.zip";
                if (!File.Exists(inputPath))
                {
                    inputPath = CheckInfo.ZBTempPath + "\\807.zip";
                }
            }
            // Each fallback is tried only while the current path still does not exist: two bundled
            // folders, then the same two prefixed by UseZBTempCode. If none exists, no technical
            // check is prepared and AnbiaoFormatPath is left untouched.
            if (!File.Exists(inputPath))
            {
                inputPath = Environments.SoftWareAreaPath + "AccurateBid.Bizlogic\\安币标书编制程序\\格式文档、规范测试\\V2.6.0.0及以上版本\\技术标.zip";
            }
            if (!File.Exists(inputPath))
            {
                inputPath = Environments.SoftWareAreaPath + "AccurateBid.Bizlogic\\安币标书编制程序\\格式文档、规范测试\\V2.0.0-V2.6.0.0版本\\技术标.zip";
            }
            if (!File.Exists(inputPath))
            {
                inputPath = Environments.SoftWareAreaPath + "\\" + CheckInfo.UseZBTempCode + "AccurateBid.Bizlogic\\安币标书编制程序\\格式文档、规范测试\\V2.6.0.0及以上版本\\技术标.zip";
            }
            if (!File.Exists(inputPath))
            {
                inputPath = Environments.SoftWareAreaPath + "\\" + CheckInfo.UseZBTempCode + "AccurateBid.Bizlogic\\安币标书编制程序\\格式文档、规范测试\\V2.0.0-V2.6.0.0版本\\技术标.zip";
            }
            if (!File.Exists(inputPath))
            {
                return false;
            }
            CheckInfo.AnbiaoFormatPath = inputPath;

            CheckInfo.TechCheckNewInterface = false;
            // TechCheckNewInterface is true only when the chosen file is named exactly 技术标.qd.
            // None of the bundled fallbacks or zip names match this, so only the project's type
            // "19" file can set it.
            if (Path.GetFileName(inputPath).Equals("技术标.qd"))
            {
                CheckInfo.TechCheckNewInterface = true;
            }


            // The documents are expected in this fixed subfolder of the unpacked bid. If it is
            // absent, it is taken from a separately unpacked Origin_Tech file instead.
            string outputPath = CheckInfo.TBTempPath + "\\技术标检测剔除技术标检测";
            if (!Directory.Exists(outputPath))
            {
                Dictionary<TBFileType, string> filePath = _checkBSManage.GetTBFilePath();
                if (!filePath.ContainsKey(TBFileType.Origin_Tech))
                {
                    return false;
                }
                // The Origin_Tech file is unpacked into its own GUID folder; if that folder also
                // lacks the subfolder, there is nothing to check.
                TBFileInfo otherTBInfo = new TBFileInfo(Environments.TempPath + "\\" + Guid.NewGuid().ToString());
                otherTBInfo.InitTBInfo(filePath[TBFileType.Origin_Tech]);
                otherTBInfo.SeparateTBFile();
                if (!Directory.Exists(otherTBInfo.TmpPath + "\\技术标检测剔除技术标检测"))
                {
                    return false;
                }

                // The copy is given TBTempPath as its destination, and GetFiles below reads
                // outputPath, so this step relies on the subfolder ending up under TBTempPath.
                DirectoryOpi.Copy(otherTBInfo.TmpPath + "\\技术标检测剔除技术标检测", CheckInfo.TBTempPath, true);
            }
            // Only files lying directly in the folder are taken; subfolders are not searched.
            string[] techDocPaths = Directory.GetFiles(outputPath);
            CheckInfo.TechPDFPath = GetTechPDFPath(techDocPaths);
            foreach (string techDocPath in techDocPaths)
            {
                techDocNames.Add(Path.GetFileNameWithoutExtension(techDocPath), techDocPath);
            }
            CheckInfo.TechDocPath = techDocPaths;

            // An empty folder still sets TechDocPath and an empty TechPDFPath, but reports no
            // technical check.
            if (techDocPaths.Length == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取技术标的pdf文档路径
        /// </summary>
        /// <param name="docPaths"></param>
        /// <returns></returns>
        public List<string> GetTechPDFPath(string[] docPaths)
        {
            // For each document, the PDF is looked for in sibling folders of the document's own
            // folder. For example, X\sub\a.docx first checks X\转PDF\a (no extension added), then
            // X\原始PDF\a.pdf. Documents with neither are skipped, so the result can be shorter than
            // docPaths and positions need not line up.
            List<string> pdfPaths = new List<string>();
            foreach (var item in docPaths)
            {
                var parentDir = Directory.GetParent(Path.GetDirectoryName(item)).FullName;
                var pdfFile1 = Path.Combine(parentDir, "转PDF") + "\\" + Path.GetFileNameWithoutExtension(item);
                if (File.Exists(pdfFile1))
                {
                    pdfPaths.Add(pdfFile1);
                    continue;
                }
                var pdfFile2 = Path.Combine(parentDir, "原始PDF") + "\\" + Path.GetFileNameWithoutExtension(item) + ".pdf";
                if (File.Exists(pdfFile2))
                {
                    pdfPaths.Add(pdfFile2);
                }
            }
            return pdfPaths;
        }

        /// <summary>
        /// 预处理招标文件
        /// </summary>
        /// <returns></returns>
        public List<BSCheckFile> ParseZBFile()
        {
            return new List<BSCheckFile>();
        }

        /// <summary>
        /// 执行校验核对
        /// </summary>
        /// <param name="checkTag"></param>
        /// <returns></returns>
        public async Task<bool> DoCheckBS(string checkTag)
        {
            // The module is looked up by name: for example, a checkTag of "Tech" resolves the
            // registration "TechCheckBS". DoCheck runs on a thread-pool thread, and false is
            // returned when nothing resolves.
            var checkBS = _containerProvider.Resolve<ICheckBSBase>(checkTag + "CheckBS");
            if (checkBS != null)
            {
                return await Task.Run(() => checkBS.DoCheck(this.CheckInfo));
            }
            return false;
        }

        /// <summary>
        /// 获取校验结果
        /// </summary>
        /// <param name="checkTag"></param>
        /// <returns></returns>
        public async Task<Dictionary<string, int>> GetResult(string checkTag)
        {
            // Null, not an empty dictionary, comes back when no module resolves, so callers must
            // check for it.
            var checkBS = _containerProvider.Resolve<ICheckBSBase>(checkTag + "CheckBS");
            if (checkBS != null)
            {
                return await Task.Run(() => checkBS.GetResult(this.CheckInfo));
            }
            return null;
        }

        /// <summary>
        /// 获取详细数据
        /// </summary>
        /// <param name="checkTag"></param>
        /// <returns></returns>
        public async Task<Dictionary<string, CheckDetailDataModel>> GetDetailData(string checkTag)
        {
            // Same lookup as GetResult: the detail call runs off the calling thread, and the
            // method returns null when no module resolves.
            var checkBS = _containerProvider.Resolve<ICheckBSBase>(checkTag + "CheckBS");
            if (checkBS != null)
            {
                return await Task.Run(() => checkBS.GetDetailData(this.CheckInfo));
            }
            return null;
        }


        /// <summary>
        /// Unlike the lookups above, this runs synchronously on the caller's thread; GetCheckTitles
        /// calls it once per title.
        /// </summary>
        private Dictionary<string, string> GetCheckList(string checkTag)
        {
            var checkBS = _containerProvider.Resolve<ICheckBSBase>(checkTag + "CheckBS");
            if (checkBS != null)
            {
                return checkBS.GetCheckList(this.CheckInfo);
            }
            return null;
        }

        /// <summary>
        /// 重置校验结果的顺序
        /// </summary>
        /// <param name="checkPointList"></param>
        /// <returns></returns>
        public ObservableCollection<BSCheckTitle> GetCheckTitles(List<BSCheckFile> checkPointList)
        {
            // The manager builds the base title tree from the prepared categories, the project
            // type and the EconCheckOnly flag.
            List<BSCheckTitle> titles = _checkBSManage.ResetCheckTitles(checkPointList, CheckInfo.XMType, EconCheckOnly, false);
            foreach (var item in titles)
            {
                Dictionary<string, string> checkList = GetCheckList(item.Tag);
                if (checkList != null)
                {
                    // Only titles whose module supplies a list are rebuilt; the others keep the
                    // manager's items unchanged.
                    item.CheckItemList = ResetCheckItemList(item.CheckItemList, checkList);
                }
                foreach (var checkItem in item.CheckItemList)
                {
                    // Items still lacking an icon get a default icon name, including those
                    // ResetCheckItemList creates for keys with no matching item.
                    if (string.IsNullOrEmpty(checkItem.Icon))
                    {
                        checkItem.Icon = "icon_ts_wz";
                    }
                }
            }
            return new ObservableCollection<BSCheckTitle>(titles);
        }

        /// <summary>
        /// 根据指定的集合重置列表
        /// </summary>
        /// <param name="checkItemList"></param>
        /// <param name="checkList"></param>
        /// <returns></returns>
        private ObservableCollection<BSCheckItem> ResetCheckItemList(ObservableCollection<BSCheckItem> checkItemList, Dictionary<string, string> checkList)
        {
            // The output follows the enumeration order of checkList, not the order of the original
            // items, and contains only what checkList names.
            ObservableCollection<BSCheckItem> resultList = new ObservableCollection<BSCheckItem>();
            foreach (KeyValuePair<string, string> item in checkList)
            {
                // A key matching a child code is grouped under a copy of that child's parent, made
                // once; later children of the same parent are appended to it. Example: keys A1, B,
                // A2, where A1 and A2 are children of item A, give [A{A1, A2}, B].
                BSCheckItem parentItem = checkItemList.FirstOrDefault((BSCheckItem x) => x.ItemChildList.Any((BSCheckItemChild y) => y.ItemCode == item.Key));
                if (parentItem != null)
                {
                    BSCheckItemChild bSCheckItemChild = new BSCheckItemChild
                    {
                        ItemCode = item.Key,
                        ItemName = item.Value
                    };
                    BSCheckItem bSCheckItem = resultList.FirstOrDefault((BSCheckItem x) => x.ItemTag == parentItem.ItemTag);
                    if (bSCheckItem != null)
                    {
                        bSCheckItem.ItemChildList.Add(bSCheckItemChild);
                        continue;
                    }
                    // The parent copy keeps its tag, name, icon, check time and default state, but
                    // starts with only this child, so original children absent from checkList are
                    // dropped.
                    BSCheckItem item2 = new BSCheckItem
                    {
                        ItemTag = parentItem.ItemTag,
                        ItemName = parentItem.ItemName,
                        Icon = parentItem.Icon,
                        CheckTime = parentItem.CheckTime,
                        DefaultState = parentItem.DefaultState,
                        ItemChildList = new List<BSCheckItemChild> { bSCheckItemChild }
                    };
                    resultList.Add(item2);
                    continue;
                }
                // A key that is not a child code becomes a top-level item of its own. It takes
                // only the icon of an original item whose tag equals the key; CheckTime,
                // DefaultState and children are not carried over.
                BSCheckItem bSCheckItem2 = new BSCheckItem
                {
                    ItemTag = item.Key,
                    ItemName = item.Value
                };
                BSCheckItem bSCheckItem3 = checkItemList.FirstOrDefault((BSCheckItem x) => x.ItemTag == item.Key);
                if (bSCheckItem3 != null)
                {
                    bSCheckItem2.Icon = bSCheckItem3.Icon;
                }
                resultList.Add(bSCheckItem2);
            }
            return resultList;
        }
    }
}
