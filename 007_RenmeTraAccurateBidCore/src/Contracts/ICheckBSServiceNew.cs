/*
 * Declares an asynchronous check workflow built around a settable CheckParamModel.
 * ValidProjectInfo returns a string, and CheckBSPrepare yields the check files. DoCheckBS,
 * GetResult and GetDetailData each take a string check tag.
 */
using RenmeTra.AccurateBid.Core.Enums;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenmeTra.AccurateBid.Core.Contracts
{
    /// <summary>
    /// 投标文件的检查流程--重构后的
    /// </summary>
    public interface ICheckBSServiceNew
    {
        Models.CheckParamModel CheckInfo { get; set; }
        string ValidProjectInfo();
        /// <summary>
        /// 审查文件确认时的文件选择，同时获取需要使用的标题信息
        /// </summary>
        /// <returns></returns>
        Task<List<BSCheckFile>> CheckBSPrepare();
        Task<bool> DoCheckBS(string checkTag);
        Task<Dictionary<string, int>> GetResult(string checkTag);
        Task<Dictionary<string, Models.CheckDetailDataModel>> GetDetailData(string checkTag);
        /// <summary>
        /// Synchronous, unlike the workflow steps; it turns a list of check files, such as one from
        /// CheckBSPrepare, into an observable title collection.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<Models.BSCheckTitle> GetCheckTitles(List<Enums.BSCheckFile> checkPointList);
    }
}
