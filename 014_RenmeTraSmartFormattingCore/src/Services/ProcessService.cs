/*
 * Runs a format check over the shared document list and turns its outcome into user messages, an
 * Excel report, per-document error counts and a posted review record. It also builds a check-point
 * menu tree from a results JSON file. DoCheck is the main path: it runs the checker off the
 * caller's thread and exports the report to resultPath. It then checks authorization, counts
 * errors through GetErrorCount, which first drops check points flagged for manual review, and
 * hands the pass/fail flag to PostQKL. GetDWInfoListInfoNew sets ResultJsonPath and rewrites that
 * file, and LoadAnBiaoContentXML returns an empty list until ResultJsonPath is set.
 */
using RenmeTra.AccurateBid.Core.Contracts;
using RenmeTra.AccurateBid.Core.Services;
using RenmeTra.Bizlogic;
using RenmeTra.Bizlogic.@global;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.CST;
using RenmeTra.Bizlogic.Helper;
using RenmeTra.AccurateBid.Core.Models;
using RenmeTra.SmartFormatting.Core.Contracts;
using RenmeTra.SmartFormatting.Core.Models;
using RenmeTra.SmartFormatting.Core.Service;
using RenmeTra.Skin.Contracts;
using Newtonsoft.Json;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using System.Threading.Tasks;
using RenmeTra.Login.Service.Contracts;
using RenmeTra.Login.Service.Models;
using RenmeTra.Login.Service;
namespace RenmeTra.SmartFormatting.Core.Services
{
    public class ProcessService : IProcessService
    {
        public async Task<bool> DoResult(IExportService exportservice, ICheckTechBS checkTechBS, TBContext tbcontext, SharedImplementationInfo sharedService, IMsgBoxService msgBoxService, ICtrLoginBase ctrloginbase, ICheckBSManage checkBSManage, IEventAggregator eventAggregator,
                                         string isorno = "", string filehash = "")
        {
            // Delegates with hasAccess false, so DoCheck always makes the isauthorized call; the
            // result is DoCheck's own.
            bool result = await DoCheck(exportservice, checkTechBS, tbcontext, sharedService, msgBoxService, ctrloginbase, checkBSManage, eventAggregator, "", "", false);
            return result;
        }
        public async Task<bool> DoCheck(IExportService exportservice, ICheckTechBS checkTechBS, TBContext tbcontext, SharedImplementationInfo sharedService, IMsgBoxService msgBoxService, ICtrLoginBase ctrloginbase, ICheckBSManage checkBSManage, IEventAggregator eventAggregator,
                                        string isorno = "", string filehash = "", bool hasAccess = false,string clientGuid="")
        {
            try
            {
                // Task.Run moves the synchronous checker off the caller's thread. The checker
                // reports its busy and no-access outcomes as strings equal to ResultEnum member
                // names, which are compared below.
                string _checkResult = await Task.Run(() => checkTechBS.DoCheck(sharedService.WordItems, tbcontext, sharedService.ResultJsonPath, sharedService.TBRName, sharedService.XMRYName, sharedService.Version));
                if (_checkResult == ResultEnum.OverTime.ToString())
                {
                    msgBoxService.ShowError("当前设备已存在其他操作，请稍后再试！");
                    return false;
                }
                else if (_checkResult == ResultEnum.NoAccess.ToString())
                {
                    msgBoxService.ShowError("您当前无使用权限，此次审查操作失败，请重新完成人机交互确认！");
                    return false;
                }
                else
                {
                    try
                    {
                        // An existing report is deleted so the export writes a fresh file. Any
                        // exception here or in the export, such as the file being held open
                        // elsewhere, is only logged, and the check continues.
                        if (File.Exists(resultPath))
                        {
                            File.Delete(resultPath);
                        }
                        exportservice.ExportExcel(resultPath, "标准格式审查");
                    }
                    catch
                    {
                        Golobal.Log.Info("文件正在被使用");
                    }
                    // Reset before the authorization check, so a refused run leaves zero in shared
                    // state.
                    sharedService.ErrorCount = 0;
                    // When hasAccess is true, short-circuiting skips the isauthorized call
                    // entirely.
                    if (!hasAccess && !ctrloginbase.isauthorized(isorno, filehash, clientGuid))
                    {
                        msgBoxService.ShowInfo("您无使用权限，此次标准格式审查操作失败，如有疑问请联系技术服务人员进行操作！");
                        return false;
                    }
                    else
                    {
                        bool IsCheckOK = true;
                        // GetErrorCount also writes each word item's ErrorCount, so this call
                        // matters beyond setting the flag.
                        if (GetErrorCount(checkTechBS, sharedService) > 0)
                        {
                            IsCheckOK = false;
                        }

                        // 数据存储及上传
                        PostQKL(IsCheckOK, sharedService, checkBSManage, eventAggregator);

                        // Returns true whenever the check ran and was authorized, even when errors
                        // were found; the pass/fail outcome reaches only PostQKL.
                        return true;


                    }
                }
            }
            catch
            {
                // Any exception in the block above, whether from the checker, authorization or
                // posting, lands here and shows the same no-access message.
                msgBoxService.ShowInfo("您当前无使用权限，此次审查操作失败，请重新完成人机交互确认！");
                return false;
            }
        }
        /// <summary>
        /// 计算问题数量
        /// </summary>
        /// <param name="checkTechBS"></param>
        /// <param name="sharedService"></param>
        /// <returns></returns>
        public int GetErrorCount(ICheckTechBS checkTechBS, SharedImplementationInfo sharedService)
        {
            // Errors are matched to documents by exact DocName == FileName. For example, 3 results
            // for a.docx and none for b.docx set a.docx to 3 and b.docx to 0, for a total of 3.
            // Results whose DocName matches no item are not counted.
            int errCount = 0;
            var wordItems = sharedService.WordItems;
            var ErrorDataList = checkTechBS.GetErrorInfo();
            RemoveRenGongData(sharedService, ref ErrorDataList);//通过标志去移除人工审核特殊处理
            foreach (var item in wordItems)
            {
                var filename = item.FileName;
                item.ErrorCount = ErrorDataList.FindAll(p => p.DocName == filename).Count;
                if (item.ErrorCount > 0)
                {
                    errCount += item.ErrorCount;
                }
            }
            return errCount;
        }
        private void RemoveRenGongData(SharedImplementationInfo sharedService, ref List<FormatResultModel> ErrorDataList)
        {
            // Flattens every menu entry across both levels whose IsRenGong is exactly "yes".
            foreach (var ListInfo in sharedService.definedAnBiaoMenuInfoList.SelectMany(FirstNode => FirstNode.SecondLevel.SelectMany(SecondNode => SecondNode.aniBiaoMenuList.Where(ListInfo => ListInfo.IsRenGong == "yes"))))
            {
                // RemoveAll changes the list in place, dropping every error whose
                // CheckPointTypeCode equals that entry's NodeCode.
                ErrorDataList.RemoveAll(fr => fr.CheckPointTypeCode == ListInfo.NodeCode);
            }
        }
        public void PostQKL(bool IsCheckOK, SharedImplementationInfo sharedService, ICheckBSManage checkBSManage, IEventAggregator eventAggregator)
        {
            List<string> filesinfo = new List<string>();
            foreach (var item in sharedService.WordItems)
            {
                // Paths are collected in WordItems order.
                filesinfo.Add(item.FilePath);
            }
            // Passes the report path's derived backup name, not resultPath itself.
            Service_PostQKL.Postbiddocumentreview2(IsCheckOK, eventAggregator, filesinfo, "", GetBackupFilePath(resultPath));
        }

        private static string GetBackupFilePath(string filePath)
        {
            // For example, resultPath ending in \审查结果.xlsx yields the same directory with
            // 审查结果_人工复核.xlsx.
            string directory = Path.GetDirectoryName(filePath);
            string fileNameWithoutExt = Path.GetFileNameWithoutExtension(filePath);
            string extension = Path.GetExtension(filePath);
            string newFileName = fileNameWithoutExt + "_人工复核" + extension;
            return Path.Combine(directory, newFileName);
        }
        public void GetDWInfoListInfoNew(SharedImplementationInfo sharedService, IEncryptService encryptService)
        {
            // Always points ResultJsonPath at results.json under the startup directory; if that
            // file is missing, ReadAllText throws to the caller.
            sharedService.ResultJsonPath = Environments.StartupPath + "/results.json";
            string jsoninfo = File.ReadAllText(sharedService.ResultJsonPath);
            var formatModel = JSONHelper.DeserializeObject<AnBiaoFormatModel>(jsoninfo);
            // Only the first site is searched, and indexing sites[0] throws if there are none.
            foreach (var item in formatModel.anbiaoformat.sites[0].nodes)
            {
                if (item.NodeCode == "A101")
                {
                    // Strips the 'keyname' and 'keyvalue' markers and trailing semicolons, so
                    // "'keyname'X;" appends "X". Because of +=, repeated calls keep appending.
                    sharedService.TBRName += GetA101Info(sharedService, encryptService).Replace("'keyname'", "").Replace("'keyvalue'", "")
                        .TrimEnd(';');
                    // Removing from the list being enumerated is allowed only because of the break
                    // right after. Rewriting the file makes later reads of ResultJsonPath, such as
                    // LoadAnBiaoContentXML, no longer see A101.
                    formatModel.anbiaoformat.sites[0].nodes.Remove(item);
                    jsoninfo = JSONHelper.JsonSerializer(formatModel);
                    File.WriteAllText(sharedService.ResultJsonPath, jsoninfo);
                    break;
                }
            }
        }

        private string GetA101Info(SharedImplementationInfo sharedService, IEncryptService encryptService)
        {
            // A null deserialization result becomes an empty list, so the method then returns "".
            List<CheckMenu1> result = JSONHelper.DeserializeObject<List<CheckMenu1>>(encryptService.ABDecrypt(sharedService.iniPath, "RenmeTra"));
            if (result == null)
            {
                result = new List<CheckMenu1>();
            }

            ObservableCollection<CheckMenuUI1> m1s = new ObservableCollection<CheckMenuUI1>();
            foreach (var data in result)
            {
                CheckMenuUI1 cm1 = new CheckMenuUI1()
                {
                    目录名 = data.目录名,
                    二级目录 = new List<CheckMenuUI2>()
                };
                // Null second-level or check-point lists are treated as empty.
                // IsItemsControlVisible is false only for the entry named 检测点.
                foreach (CheckMenu2 m2 in data.二级目录 ?? Enumerable.Empty<CheckMenu2>())
                {
                    CheckMenuUI2 m2UI = new CheckMenuUI2()
                    {
                        目录名 = m2.目录名,
                        检测点 = m2.检测点 ?? new List<CheckPoint>(),
                        IsItemsControlVisible = m2.目录名 != "检测点"
                    };
                    cm1.二级目录.Add(m2UI);
                }
                m1s.Add(cm1);
            }

            // Takes the first A1/A101 point whose NodeInfo splits into at least two parts;
            // "label;value;extra" yields "value".
            var nodeInfoParts = m1s
                .SelectMany(m1 => m1.二级目录 ?? Enumerable.Empty<CheckMenuUI2>())
                .SelectMany(m2 => m2.检测点 ?? Enumerable.Empty<CheckPoint>())
                .Where(p => p?.Type == "A1" && p.NodeCode == "A101")
                .Select(p => p.NodeInfo?.Split(';'))
                .FirstOrDefault(arr => arr != null && arr.Length >= 2);

            return nodeInfoParts?.ElementAtOrDefault(1) ?? "";
        }

        public List<FirstLevelModel> LoadAnBiaoContentXML(TBContext tbcontext, SharedImplementationInfo sharedService, IEncryptService encryptService)
        {
            List<FirstLevelModel> listmodel = new List<FirstLevelModel>();
            if (!string.IsNullOrEmpty(sharedService.ResultJsonPath))
            {
                string jsoninfo = File.ReadAllText(sharedService.ResultJsonPath, Encoding.UTF8);
                var formatModel = JSONHelper.DeserializeObject<QBCheckResult>(jsoninfo);
                // The defaults from NewGetCheckPoints are replaced wholesale when the ini file
                // exists.
                var checkPoints = AssemblyHelper.GetExtType<Service_Optimize>().NewGetCheckPoints(tbcontext);
                if (File.Exists(sharedService.iniPath))
                {
                    checkPoints = JSONHelper.DeserializeObject<List<CheckMenu1>>(encryptService.ABDecrypt(sharedService.iniPath, "RenmeTra"));
                }
                foreach (var MenuLevel in checkPoints)
                {
                    FirstLevelModel FirstModel = new FirstLevelModel();
                    FirstModel.FirstLevelName = MenuLevel.目录名;
                    List<SecondLevelModel> SecondList = new List<SecondLevelModel>();
                    foreach (var menuNode in MenuLevel.二级目录)
                    {
                        SecondLevelModel SecondModel = new SecondLevelModel();
                        SecondModel.SecondLevelName = menuNode.目录名;
                        List<CheckPoint> NodeList = new List<CheckPoint>();
                        List<AnBiaoMenuListModel> ListMenu = new List<AnBiaoMenuListModel>();
                        CheckMenu2 menu2 = new CheckMenu2();
                        menu2.目录名 = menuNode.目录名;
                        foreach (var item in formatModel.anbiaoformat.sites)
                        {
                            foreach (var node in item.nodes)
                            {
                                // A node is included when its code appears as a substring anywhere
                                // in the serialized check-point list, not only as a whole code.
                                // For example, a node code "A1" matches a list containing "A101".
                                if (JSONHelper.JsonSerializer(menuNode.检测点).Contains(node.NodeCode))
                                {
                                    CheckPoint temPoint = new CheckPoint();
                                    temPoint.NodeValue = node.NodeValue;
                                    temPoint.NodeCode = node.NodeCode;
                                    temPoint.NodeName = node.NodeName;
                                    temPoint.IsRenGong = node.isRenGong;
                                    temPoint.NodeInfo = node.NodeInfo;
                                    NodeList.Add(temPoint);
                                    AnBiaoMenuListModel MeunNo1 = new AnBiaoMenuListModel();
                                    try
                                    {
                                        // NodeValue is parsed as a JSON object with keyname and
                                        // kvunit. Node "Font" with keyname "SimSun" and kvunit
                                        // "pt" gives "Font：SimSun pt". A kvunit like "image3" is
                                        // left off the label.
                                        var formatModel1 = JsonConvert.DeserializeObject<NodeValues>(node.NodeValue);
                                        MeunNo1.AnBiaoMenuListInfo = node.NodeName + "：" + formatModel1.keyname;
                                        MeunNo1.IsRenGong = node.isRenGong;
                                        MeunNo1.NodeCode = node.NodeCode;
                                        MeunNo1.CheckName = node.NodeName;
                                        MeunNo1.CheckValue = formatModel1.keyname;

                                        if (!string.IsNullOrEmpty(formatModel1.kvunit) && !Regex.IsMatch(formatModel1.kvunit, "image\\d+"))
                                        {
                                            MeunNo1.AnBiaoMenuListInfo += " " + formatModel1.kvunit;
                                        }
                                    }
                                    catch
                                    {
                                        // When NodeValue is not parseable JSON, the label is just
                                        // the node name. For A101, or when the raw value contains
                                        // 'keyname', the raw value is appended, and CheckValue
                                        // keeps the raw string.
                                        MeunNo1.AnBiaoMenuListInfo = node.NodeName;
                                        if (node.NodeCode == "A101" || node.NodeValue.Contains("'keyname'"))
                                        {
                                            MeunNo1.AnBiaoMenuListInfo = node.NodeName + "：" + node.NodeValue;
                                        }
                                        MeunNo1.IsRenGong = node.isRenGong;
                                        MeunNo1.NodeCode = node.NodeCode;
                                        MeunNo1.CheckName = node.NodeName;
                                        MeunNo1.CheckValue = node.NodeValue;
                                    }
                                    ListMenu.Add(MeunNo1);
                                }
                            }
                            // ListMenu is one list shared across all sites, so this repeated
                            // assignment ends up holding every site's matches.
                            SecondModel.aniBiaoMenuList = ListMenu;
                        }
                        // Second-level entries with no matching nodes are dropped.
                        if (NodeList.Count > 0)
                        {
                            SecondList.Add(SecondModel);
                        }
                    }
                    if (SecondList.Count > 0)
                    {
                        FirstModel.SecondLevel = SecondList;
                    }
                    // SecondLevel stays null unless some second-level entry survived, so empty
                    // first-level entries are left out.
                    if (FirstModel.SecondLevel != null)
                    {
                        listmodel.Add(FirstModel);
                    }
                }
            }
            return listmodel;
        }

        public ProcessService()
        {
            // Built once per instance with a backslash separator.
            resultPath = Environments.StartupPath + @"\审查结果.xlsx";
        }
        /// <summary>
        /// Shared by DoCheck, which exports to it, and PostQKL, which derives the backup name from
        /// it.
        /// </summary>
        private string resultPath;
    }
}
