/*
 * Holds shared QingBiao helpers: startup initialization, a measure-cost total for one bid section
 * and unit, and the choice of check points to show for an area. GetZjcs first looks for a per-area
 * plugin DLL and calls its GetZjcs through late binding. If the DLL or the method is missing, it
 * falls back to GetZjcsByAreaCode, which reads MeasureTotal from the database. GetShowQBCheckPoint
 * writes its result into GlobalQingBiao.gSet.showDQCheckInfo, so callers read that shared setting
 * afterwards.
 */
using Alvorio.QB.QingBiaoModel;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using AlvorioWinLib.Common;

namespace RenmeTra.Bizlogic.Helper
{
    public class QingBiaoCommonHelper
    {
        /// <summary>
        /// 清标初始化
        /// </summary>
        public static void QBInit()
        {
            ReturnInfo qbRetInfo = Alvorio.QB.QingBiaoModel.GlobalQingBiao.InitQingBiao();
            // A failed initialization only shows a warning with its message; the method still
            // returns normally.
            if (!qbRetInfo.isSuccess)
            {
                MsgBox.ShowWarning(qbRetInfo.msg);
            }
        }
        /// <summary>
        /// 首先查看地区清单目录下的QDPDFWriterDlg.dll，如果有则调用其GetZjcs，没有则从数据库读取措施费合计
        /// </summary>
        /// <returns></returns>
        public static string GetZjcs(string areacode, string BiaoDuanGuid, string DanWeiGuid, Database db, System.Data.Common.DbConnection conn)
        {
            try
            {
                //加载地区清单目录下的清单dll
                string matrixDll = @global.Environments.StartupPath + "\\" + areacode + "\\清单\\" + "QDPDFWriterDlg.dll";
                if (!System.IO.File.Exists(matrixDll))
                {
                    return Convert.ToString(GetZjcsByAreaCode(areacode, BiaoDuanGuid, DanWeiGuid, db, conn));
                }
                Assembly assembly = Assembly.LoadFile(matrixDll);
                Type MatrixType = assembly.GetType("QDPDFWriterDlg.QDXSDExt"); //命名空间+类名
                // If the DLL lacks QDPDFWriterDlg.QDXSDExt, the result is an empty string, and the
                // database fallback is not used.
                if (MatrixType == null)
                {
                    return "";
                }
                // Activator.CreateInstance needs a public parameterless constructor; if it throws,
                // the catch below turns that into "".
                dynamic ct = Activator.CreateInstance(MatrixType);
                var obj = MatrixType.GetMethod("GetZjcs");
                if (obj != null)
                {
                    string res = Convert.ToString(ct.GetZjcs(BiaoDuanGuid, DanWeiGuid, db, conn));
                    // An empty first result causes exactly one more identical call, whose result
                    // is returned as it is.
                    if (res == "")
                    {
                        return Convert.ToString(ct.GetZjcs(BiaoDuanGuid, DanWeiGuid, db, conn));
                    }
                    return res;
                }
                else
                {
                    return Convert.ToString(GetZjcsByAreaCode(areacode, BiaoDuanGuid, DanWeiGuid, db, conn));
                }
            }
            catch (Exception)
            {
            }
            // Every exception from loading, reflection or the plugin call is swallowed and ends
            // here with "".
            return "";
        }

        public static decimal GetZjcsByAreaCode(string AreaCode, string BiaoDuanGuid, string DanWeiGuid, Database db, System.Data.Common.DbConnection conn)
        {
            decimal zjs;
            zjs = 0;
            try
            {
                // The finally block closes conn on every path, including after an exception.
                conn.Open();
                System.Data.Common.DbCommand cmd = null;
                DataView dv = null;
                cmd = db.GetSqlStringCommand("select MeasureTotal from PingBiao_TouBiao_DetailBaoJia where BiaoDuanGuid=@BiaoDuanGuid and DanWeiGuid=@DanWeiGuid");
                db.AddInParameter(cmd, "@BiaoDuanGuid", DbType.String, BiaoDuanGuid);
                db.AddInParameter(cmd, "@DanWeiGuid", DbType.String, DanWeiGuid);
                dv = db.ExecuteDataView(cmd);
                // Only the first row is read, and a null or empty MeasureTotal gives 0. With no
                // rows, dv[0] throws, the catch swallows it, and zjs stays 0.
                zjs = string.IsNullOrEmpty(Convert.ToString(dv[0]["MeasureTotal"])) ? 0 : Convert.ToDecimal(dv[0]["MeasureTotal"]);
                conn.Close();
            }
            catch
            {
            }
            finally
            {
                conn.Close();
            }
            return zjs;
        }

        public static void GetShowQBCheckPoint(string areaCode)
        {
            // The entry for this area is tried first.
            QingBiao_Set_DQCheckInfo get = GlobalQingBiao.gSet.listDQCheckInfo.Where(o => o.XiaQu == areaCode).FirstOrDefault();

            // If the area has no entry, or its entry has an empty detail list, the "DQStandard"
            // entry is used instead.
            get = get != null && get.QingBiao_Set_DQCheckInfoMxLst.Count > 0 ? get : GlobalQingBiao.gSet.listDQCheckInfo.Where(o => o.XiaQu == "DQStandard").FirstOrDefault();
            if (get != null && get.QingBiao_Set_DQCheckInfoMxLst.Count > 0)
            {
                GlobalQingBiao.gSet.showDQCheckInfo = get.QingBiao_Set_DQCheckInfoMxLst;
            }
            else
            {
                // With no usable entry at all, the shared list becomes a new empty list instead of
                // keeping the previous area's list.
                GlobalQingBiao.gSet.showDQCheckInfo = new System.Collections.Generic.List<QingBiao_Set_DQCheckInfoMx>();
            }
        }
    }
}
