/*
 * Declares file selection for checks: filters per CommonFileType, correcting a file type from its
 * path, and parsing a chosen file into a CheckParamModel.
 */
using RenmeTra.AccurateBid.Core.Models;
using RenmeTra.Modules.Core.Enums;
using System.Threading.Tasks;

namespace RenmeTra.AccurateBid.Core.Contracts
{
    /// <summary>
    /// 检查文件选择
    /// </summary>
    public interface ICheckFileChooseService
    {
        string GetFileFilter(ModuleEnum.CommonFileType fileType);
        /// <summary>
        /// 根据文件格式，校验文件类型，如果匹配则返回原来的文件类型，如果不匹配，则更改为对应的文件类型
        /// </summary>
        /// <param name="fileType"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        ModuleEnum.CommonFileType GetRealFileType(ModuleEnum.CommonFileType fileType, string filePath);
        /// <summary>
        /// The model is passed by ref, so the implementation can replace the caller's instance as
        /// well as return a string.
        /// </summary>
        string ParseAndCheckFile(ModuleEnum.CommonFileType fileType, string filePath, ref CheckParamModel bsCheckInfo);
        /// <summary>
        /// Returns the string and model as a tuple, because async implementations cannot take ref
        /// parameters.
        /// </summary>
        Task<(string, CheckParamModel)> ParseAndCheckFileAsync(ModuleEnum.CommonFileType fileType, string filePath, CheckParamModel bsCheckInfo);
        /// <summary>
        /// Takes an array of filter strings and returns a new array.
        /// </summary>
        string [] ExculdeFilter(string[] orgFilter);
    }
}
