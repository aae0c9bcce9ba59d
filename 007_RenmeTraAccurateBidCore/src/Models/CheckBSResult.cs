/*
 * Keeps process-wide check state in static fields and builds two lookup results. BSCheckProResult
 * and CheckParam are created on first read, and assigning them replaces or resets them;
 * BSCheckStatus starts as "1". GetTBTZ has the given ICheckBSManage read an XML file, then merges
 * its two outputs with lock data from the global QingBiao model into a Name/Value table.
 * GetTechCheckResult reads the database at the global project path and returns the highest result
 * for each check code.
 */
using Alvorio.QB;
using RenmeTra.AccurateBid.Core.Contracts;
using System;
using System.Data;
using System.Data.SQLite;

namespace RenmeTra.AccurateBid.Core.Models
{
    public static class CheckBSResult
    {
        /// <summary>
        /// 比审检查的总体结果
        /// </summary>
        private static BSCheckResult _BSCheckProResult;

        /// <summary>
        ///异常检测 的情况
        /// </summary>
        private static CheckParamModel _CheckParam;

        /// <summary>
        /// 检查状态
        /// </summary>
        private static string _BSCheckStatus = "1";

        /// <summary>
        /// Assigning null through the setter makes the next read hand out a fresh, empty
        /// BSCheckResult, which is how the stored result can be reset.
        /// </summary>
        public static BSCheckResult BSCheckProResult
        {
            get
            {
                if (_BSCheckProResult == null)
                {
                    _BSCheckProResult = new BSCheckResult();
                }
                return _BSCheckProResult;
            }
            set { _BSCheckProResult = value; }
        }

        public static CheckParamModel CheckParam
        {
            get
            {
                if (_CheckParam == null)
                {
                    _CheckParam = new CheckParamModel();
                }
                return _CheckParam;
            }
            set { _CheckParam = value; }
        }

        public static string BSCheckStatus
        {
            get { return _BSCheckStatus; }
            set { _BSCheckStatus = value; }
        }

        /// <summary>
        /// 获取投标时间、最高投标限价及清单锁定信息
        /// </summary>
        public static DataTable GetTBTZ(ICheckBSManage _checkBSManage,string TBXMLPath)
        {
            string limitPrice, tbtzmark;
            _checkBSManage.ReadTBXmlInfo(TBXMLPath, out limitPrice, out tbtzmark);
            DataTable dt = new DataTable();
            dt.Columns.Add("Name");
            dt.Columns.Add("Value");

            // Rows are added in a fixed order. The last two come from global state, not from
            // TBXMLPath, so they show whatever the global model holds at call time.
            DataRow dr = dt.NewRow();
            dr["Name"] = "投标时间";
            dr["Value"] = tbtzmark;
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["Name"] = "最高投标限价";
            dr["Value"] = limitPrice;
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["Name"] = "清单锁定情况";
            dr["Value"] = Alvorio.QB.QingBiaoModel.GlobalQingBiao.gDate.gTbtz_Qdxx.qdLock;
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr["Name"] = "清单锁定失效时间";
            dr["Value"] = Alvorio.QB.QingBiaoModel.GlobalQingBiao.gDate.gTbtz_Qdxx.qdMackey;
            dt.Rows.Add(dr);


            return dt;
        }

        /// <summary>
        /// 获取(技术标)必检项检查结果
        /// </summary>
        public static System.Collections.Generic.Dictionary<string,int> GetTechCheckResult()
        {
            System.Collections.Generic.Dictionary<string, int> result = new System.Collections.Generic.Dictionary<string, int>();
            Alvorio.Data.DB db = new Alvorio.Data.DB(Alvorio.QB.QingBiaoModel.GlobalQingBiao.gPro.DBPath);
            // MAX grouped by CheckCode yields one row per code, so each code is added once. For
            // example, rows (A,0), (A,2) and (B,1) become {A:2, B:1}.
            DataView dv = db.ExecuteDataView("select CheckCode,max(Result) Result from CheckResult Group By CheckCode");
            db.CloseConn();

            foreach (DataRowView view in dv)
            {
                result.Add(Convert.ToString(view["CheckCode"]), Convert.ToInt32(view["Result"]));
            }

            return result;
        }
    }
}
