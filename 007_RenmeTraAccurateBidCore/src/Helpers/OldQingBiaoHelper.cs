using Alvorio.QB.QingBiaoModel;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static RenmeTra.Bizlogic.Golobal;

namespace RenmeTra.AccurateBid.Core.Helpers
{
    /// <summary>
    /// 旧版清标（清单插件导入的清标库）的结果读取：每个可见的"前端明细"检测项按规则库的 SQL 读入对应的结果列表
    /// </summary>
    public class OldQingBiaoHelper
    {
        public static void GetQingBiaoDate(Database db, string AreaCode, bool IsShowKzj)
        {
            GlobalQingBiao.gPro.AreaCode = AreaCode;
            foreach (var item in GlobalQingBiao.gSet.showDQCheckInfo.Where(f => f.IsVisibility && f.ItemFrom == "前端明细").ToList())
            {
                var sqlInfo = NewQingBiaoHelper.GetBsjcSqlInfo(item.Table, AreaCode);
                if (sqlInfo == null)
                {
                    Log.Info("检测项【" + item.Mc + "】未找到要获取数据的sql");
                    continue;
                }
                try
                {
                    DataTable dt = NewQingBiaoHelper.GetDataTable(db, sqlInfo.Sql);
                    var d = GlobalQingBiao.gDate;
                    switch (item.Table)
                    {
                        case "qingdan_itemperson": d.listQingDanAccordCheck = DatabTableToList<QingBiao_Date_QingDanAccordCheck>(dt); break;
                        case "xmqd": d.listQingDanItem = DatabTableToList<QingBiao_Date_QingDanItem>(dt); break;
                        case "fbgc": d.listMeasureAccordCheck = DatabTableToList<QingBiao_Date_MeasureAccordCheck>(dt); break;
                        case "msqd": d.listMeasuresXMCheck = DatabTableToList<QingBiao_Date_MeasuresXMCheck>(dt); break;
                        case "other_itemperson": d.listOtherAccordCheck = DatabTableToList<QingBiao_Date_OtherAccordCheck>(dt); break;
                        case "gcqfc": d.listQuFeiCheck = DatabTableToList<QingBiao_Date_QuFeiCheck>(dt); break;
                        case "sxjcc": d.listMathErrors = DatabTableToList<QingBiao_Date_MathErrors>(dt); break;
                    }
                }
                catch (Exception ex)
                {
                    Log.Info("OldQingBiaoHelper.GetQingBiaoDate【" + item.Mc + "】Exception:" + ex.Message);
                }
            }
            GlobalQingBiao.gPro.IsKzj = IsShowKzj;
        }

        public static List<TResult> DatabTableToList<TResult>(DataTable dt) where TResult : class, new()
        {
            return NewQingBiaoHelper.DatabTableToList<TResult>(dt);
        }
    }
}
