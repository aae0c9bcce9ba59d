// Stand-in for the maker's bid-clearing engine helpers (Alvorio.QB.QingBiaoHelper, Alvorio.QB.AnBiaoBizlogic.Common):
// plain, called members only, working on the GlobalQingBiao state.
using System;
using System.Collections.Generic;
using System.IO;
using Alvorio.QB.QingBiaoModel;

namespace Alvorio.QB.QingBiaoHelper
{
    public static class QingBiaoCommonHelper
    {
        /// <summary>检测项（规则表名）的异常条数</summary>
        public static int getCheckItemResultCnt(string table)
        {
            var d = GlobalQingBiao.gDate;
            if (GlobalQingBiao.gPro.IsNewQb)
            {
                if (table == QB_Database_Constants.gbTable_JingJiCuoShi) return d.listQDTBQingDan.Count;
                if (table == QB_Database_Constants.gbTable_BaoJiaShouXuXingCuoShi) return d.listQDCsXmQingDan.Count;
                return table != null && d.DicQDDataErrors.TryGetValue(table, out var errors) ? errors.Count : 0;
            }
            switch (table)
            {
                case "qingdan_itemperson": case "Alvorio_QB_QingDan_Diff": return d.listQingDanAccordCheck.Count;
                case "xmqd": case "Alvorio_QB_QingDan_DistortionAnaly": return d.listQingDanItem.Count;
                case "fbgc": case "Alvorio_QB_PM_MeasureAccording": return d.listMeasureAccordCheck.Count;
                case "msqd": case "Alvorio_QB_PM_MeasureOfFee": return d.listMeasuresXMCheck.Count;
                case "other_itemperson": case "Alvorio_QB_PM_OtherAccording": return d.listOtherAccordCheck.Count;
                case "gcqfc": case "Alvorio_QB_PM_CostCollection": return d.listQuFeiCheck.Count;
                case "sxjcc": case "Alvorio_QB_PM_MathematicsError": return d.listMathErrors.Count;
                default: return 0;
            }
        }

        /// <summary>文件是否被其他程序（如 Excel）独占打开</summary>
        public static bool IsExcelOpen(string path)
        {
            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
                return false;
            }
            catch (IOException)
            {
                return true;
            }
        }
    }
}

namespace Alvorio.QB.AnBiaoBizlogic.Common
{
    public class AnBiaoFilePathInfo
    {
        public string anBiaoFilePath { get; set; }
    }

    /// <summary>暗标检查结果（暗标检查引擎不在本程序内：无检查项、无结果）</summary>
    public static class AnBiaoHelper
    {
        public static AnBiaoFilePathInfo GetAnBiaoFilePath()
        {
            return new AnBiaoFilePathInfo { anBiaoFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AnBiao") };
        }

        public static Dictionary<string, string> GetCheckList() => new Dictionary<string, string>();

        public static Dictionary<string, string> GetCheckListRequirement() => new Dictionary<string, string>();

        public static Dictionary<string, string> GetCheckListResult(string[] dbFiles) => new Dictionary<string, string>();
    }
}
