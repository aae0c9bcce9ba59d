/*
 * Checks a file the user picked against the kind of document expected, either a sealed tender file
 * or a bid file, and loads what later steps need from it. GetFileFilter builds the open-dialog
 * filter from that kind's extensions, minus any listed in the configured exclude string.
 * GetRealFileType then confirms the picked path's extension, and ParseAndCheckFile opens the file
 * through the injected TBContext and CheckBSManage. A tender file fills the shared
 * CheckParamModel, and a later bid file is compared with it. Each check returns an empty string on
 * success and a message on failure.
 */
using RenmeTra.AccurateBid.Core.Contracts;
using RenmeTra.AccurateBid.Core.Models;
using RenmeTra.Bizlogic.global;
using RenmeTra.Modules.Core.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace RenmeTra.AccurateBid.Core.Services
{
    public class CheckFileChooseService : ICheckFileChooseService
    {
        #region 依赖对象
        /// <summary>
        /// Both dependencies are public settable properties, so a caller can swap them after
        /// construction and every later call uses the new instance.
        /// </summary>
        private TBContext _tbContext;
        public TBContext TBContext
        {
            get { return _tbContext; }
            set { _tbContext = value; }
        }

        private CheckBSManage _checkBSManage;
        public CheckBSManage CheckBSManage
        {
            get { return _checkBSManage; }
            set { _checkBSManage = value; }
        }
        #endregion

        #region 构造函数
        public CheckFileChooseService(TBContext context, CheckBSManage checkBSManage)
        {
            TBContext = context;

            CheckBSManage = checkBSManage;
        }
        #endregion

        #region 函数
        /// <summary>
        /// 获取加载文件类型过滤条件
        /// </summary>
        /// <param name="fileType"></param>
        /// <returns></returns>
        public virtual string GetFileFilter(ModuleEnum.CommonFileType fileType)
        {
            // Each supported kind yields a label followed by the filter text that BasicDB builds
            // from its extension list after ExculdeFilter has removed excluded entries; the
            // anonymous-bid kind takes its list from AN_BIAO_FILE_EXTS.
            switch (fileType)
            {
                case ModuleEnum.CommonFileType.ZBFile://招标书密封文件
                    return "招标书密封文件" + TBContext.BasicDB.GetAllFileFilter(ExculdeFilter(new string[] { BasicDB.GGEXT, BasicDB.ZBEXT, BasicDB.ZIPEXT, BasicDB.EBEXT }));
                case ModuleEnum.CommonFileType.BSFile://投标文件
                    return "投标文件" + TBContext.BasicDB.GetAllFileFilter(ExculdeFilter(new string[] { BasicDB.JGEXT, BasicDB.TBEXT }));
                case ModuleEnum.CommonFileType.AnBiaoFile://投标文件
                    return "投标文件" + TBContext.BasicDB.GetAllFileFilter(ExculdeFilter(BasicDB.AN_BIAO_FILE_EXTS));
                // Any other kind gets an empty filter string.
                default: return "";
            }
        }

        /// <summary>
        /// 检查并转换文件类型
        /// </summary>
        /// <param name="fileType"></param>
        /// <returns></returns>
        public virtual RenmeTra.Modules.Core.Enums.ModuleEnum.CommonFileType GetRealFileType(RenmeTra.Modules.Core.Enums.ModuleEnum.CommonFileType fileType, string filePath)
        {
            // The extension includes its leading dot and is lowered before the EndsWith tests
            // below.
            string extName = System.IO.Path.GetExtension(filePath).ToLower();
            switch (fileType)
            {
                case RenmeTra.Modules.Core.Enums.ModuleEnum.CommonFileType.ZBFile://招标书密封文件
                    {
                        // Accepted tender extensions here match the dialog filter list before
                        // exclusions, so a file typed in by hand can pass with an extension the
                        // configured exclude filter hid.
                        if (extName.EndsWith(BasicDB.GGEXT) || extName.EndsWith(BasicDB.ZBEXT) || extName.EndsWith(BasicDB.ZIPEXT) || extName.EndsWith(BasicDB.EBEXT))
                            return RenmeTra.Modules.Core.Enums.ModuleEnum.CommonFileType.ZBFile;
                        else
                            return RenmeTra.Modules.Core.Enums.ModuleEnum.CommonFileType.UnKnown;
                    }
                case RenmeTra.Modules.Core.Enums.ModuleEnum.CommonFileType.BSFile://投标文件
                    {
                        // A bid file passes on either of its two extensions; anything else maps to
                        // Unknown2, so the caller can tell a failed bid check from a failed tender
                        // check (UnKnown).
                        if (extName.EndsWith(BasicDB.TBEXT) || extName.EndsWith(BasicDB.JGEXT))
                        {
                            return RenmeTra.Modules.Core.Enums.ModuleEnum.CommonFileType.BSFile;
                        }
                        else
                            return RenmeTra.Modules.Core.Enums.ModuleEnum.CommonFileType.Unknown2;
                    }
                // Anonymous-bid files are returned as they are, without any extension check.
                case RenmeTra.Modules.Core.Enums.ModuleEnum.CommonFileType.AnBiaoFile://暗标文件
                    return ModuleEnum.CommonFileType.AnBiaoFile;
                default:
                    break;
            }
            // Kinds with no case above fall through to Unknown3.
            return RenmeTra.Modules.Core.Enums.ModuleEnum.CommonFileType.Unknown3;
        }

        /// <summary>
        /// 解析文件并检查文件
        /// </summary>
        /// <returns></returns>
        public virtual string ParseAndCheckFile(RenmeTra.Modules.Core.Enums.ModuleEnum.CommonFileType fileType, string filePath, ref CheckParamModel checkInfo)
        {
            // Only the tender and bid kinds are processed; any other kind falls through to the
            // final empty-string return.
            switch (fileType)
            {
                case RenmeTra.Modules.Core.Enums.ModuleEnum.CommonFileType.ZBFile://招标文件
                    ZBFileInfo zbInfo = null;
                    string zbqdpath = "";
                    try
                    {
                        // SeparateZB returns the bill-list path and fills zbInfo; a failure is
                        // logged and turned into a message before checkInfo is touched.
                        zbqdpath = CheckBSManage.SeparateZB(filePath, out zbInfo);

                    }
                    catch (Exception error)
                    {
                        RenmeTra.Bizlogic.Golobal.Log.Error("加载招标文件清单发生异常。", error);
                        return "加载招标文件清单发生异常。";
                    }

                    checkInfo.ZBQDPath = zbqdpath;
                    checkInfo.BiaoDuanBM = zbInfo.BiaoDuanBM;
                    checkInfo.XMType = zbInfo.ProjectType;
                    checkInfo.BiaoDuanType = zbInfo.BiaoDuanType;
                    checkInfo.ZBGuid = zbInfo.ZBGuid;
                    checkInfo.ZBTempPath = zbInfo.TmpPath;
                    // DQInfo is set from the revised area name before ReloadBasinInfo, which reads
                    // checkInfo.DQInfo, so this assignment has to come first.
                    checkInfo.DQInfo = TBContext.ReviseAreaName(zbInfo.AreaName);
                    checkInfo.loginParams.BiaoDuanName = zbInfo.BiaoDuanMC;
                    checkInfo.UseZBTempCode = zbInfo.UseZBTempCode;
                    checkInfo.UseZBTempName = zbInfo.UseZBTempName;
                    // The basic data is reloaded for the area and template before QDInit, and
                    // QDInit gets the bill-list path and the temp path under the keys that
                    // TBContext.QDContext names.
                    TBContext.BasicDB.ReloadBasinInfo(checkInfo.DQInfo, zbInfo.UseZBTempCode); //某些数据依赖，设备清单
                                                                                                //加载清单配置
                    TBContext.QDContext.QDInit(zbInfo, new Dictionary<string, string>() { { TBContext.QDContext.QDFileName, checkInfo.ZBQDPath }, { TBContext.QDContext.TempFileName, checkInfo.ZBTempPath } });
                    break;
                case RenmeTra.Modules.Core.Enums.ModuleEnum.CommonFileType.BSFile://投标文件

                    // A new GUID-named folder under the temp path keeps each bid file's unpacked
                    // content apart from other calls.
                    string tempPath = RenmeTra.Bizlogic.global.Environments.TempPath + @"\\" + System.Guid.NewGuid().ToString();
                    RenmeTra.Bizlogic.global.TBFileInfo tbfile = null;
                    try
                    {
                        tbfile = TBFileInfo.CreateInstance(BasicDB.Instance.SoftWareArea, tempPath);
                        tbfile.InitTBInfo(filePath);
                    }
                    catch (Exception error)
                    {
                        RenmeTra.Bizlogic.Golobal.Log.Error("加载投标文件失败。", error);
                        return "加载投标文件失败。";
                    }


                    string tbdw = Bizlogic.Core.Entities.AdvanceTBGlobalInfo.gUser.BQCompanyName; //本单位名称
                    if (TBContext.BasicDB.EnableBSCheckCompanyNameLimit) //检查投标人名称
                    {
                        // When the check is enabled, an empty local company name fails, and so
                        // does a bid unit that does not begin with it. The match is by prefix, so
                        // "Acme" accepts "Acme Branch".
                        if (string.IsNullOrEmpty(tbdw) || !tbfile.TBDW.StartsWith(tbdw))
                        {
                            return "密封文件的投标单位与本单位名称不一致。";
                        }
                    }

                    // The section code is copied into a local and the temp folder is deleted
                    // before the comparison that uses it.
                    string fileBiaoDuanBM = tbfile.BiaoDuanBM;
                    RenmeTra.Bizlogic.Common.ComFunction.DeleteFolder(tempPath);

                    // The comparison runs only when both codes are present, so a bid file opened
                    // before any tender file is accepted. Equals is case-sensitive.
                    if (!string.IsNullOrEmpty(checkInfo.BiaoDuanBM) && !string.IsNullOrEmpty(fileBiaoDuanBM))
                    {
                        if (!fileBiaoDuanBM.Equals(checkInfo.BiaoDuanBM))
                        {
                            return "当前打开的投标文件与已打开的招标书密封文件的标段编码不一致。";
                        }
                    }
                    break;
            }
            // An empty string means the file passed.
            return "";
        }


        /// <summary>
        /// 异步解析文件并检查文件
        /// </summary>
        /// <param name="filePath"></param>
        public async Task<(string, CheckParamModel)> ParseAndCheckFileAsync(RenmeTra.Modules.Core.Enums.ModuleEnum.CommonFileType fileType, string filePath, CheckParamModel bsCheckInfo)
        {
            // Async methods cannot take ref parameters, so the model goes into a local that is
            // passed by ref on a worker thread and returned with the message as a tuple.
            return await Task.Run(() =>
            {
                var tempCheckInfo = bsCheckInfo;
                return (ParseAndCheckFile(fileType, filePath, ref tempCheckInfo), tempCheckInfo);
            });
        }

        public string[] ExculdeFilter(string[] orgFilter)
        {
            // With no exclude string configured, the list is returned unchanged.
            if (string.IsNullOrEmpty(TBContext.BasicDB.BSCheckExcludeFilter))
                return orgFilter;
            // BSCheckExcludeFilter is a string, so Contains is a substring test. With exclude text
            // "ABC" and entries {"AB","C","D"}, only "D" survives.
            orgFilter = orgFilter.Where(val => !TBContext.BasicDB.BSCheckExcludeFilter.Contains(val)).ToArray();
            return orgFilter;
        }
        #endregion
    }
}
