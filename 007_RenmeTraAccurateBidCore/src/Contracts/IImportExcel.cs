/*
 * Declares a single Excel import into a list of QingBiao_Set_DQCheckInfoMx records.
 */
using Alvorio.QB.QingBiaoModel;
using RenmeTra.AccurateBid.Core.Models;
using System.Collections.Generic;

namespace RenmeTra.AccurateBid.Core.Contracts
{
    /// <summary>
    /// Excel文件解析
    /// </summary>
    public interface IImportExcel
    {
        /// <summary>
        /// type defaults to 0 and checkParamModel to null, so callers may pass only the path and
        /// the list.
        /// </summary>
        void ImportAll(string FilePath, List<QingBiao_Set_DQCheckInfoMx> imDQCheckInfoMx, int type = 0, CheckParamModel checkParamModel = null);
    }
}
