using Dapper;
using RenmeTra.AccurateBid.Core.Models;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace RenmeTra.AccurateBid.Core.Helpers
{
    /// <summary>
    /// 数据读取操作
    /// </summary>
    public class ABDBHelper
    {
        /// <summary>
        /// A single connection shared by every query. It is opened and keyed once in the
        /// constructor, not opened per call.
        /// </summary>
        private IDbConnection connection;

        private string password;

        public ABDBHelper(string dbPath)
        {
            password = "<DB_PASSWORD>";
            this.connection = new SQLiteConnection("Data Source=" + dbPath);
            SetupPassword();
        }

        private void SetupPassword()
        {
            // Opens only when the connection is not already open, so this works from either state.
            if (this.connection.State != ConnectionState.Open)
            {
                this.connection.Open();
            }
            using (var pragmaCommand = this.connection.CreateCommand())
            {
                // The key has to reach the connection before any query runs. The constructor calls
                // this right after creating the connection, so every later Query works on the
                // keyed database.
                pragmaCommand.CommandText = "PRAGMA key = '" + this.password + "'";
                pragmaCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 根据检测点的类型 获取对应的检测信息 检测点类型对应文件md5 cp_md5
        /// </summary>
        /// <param name="cpType"></param>
        /// <returns></returns>
        public List<CheckPointError> GetErrorInfo(string cpType)
        {
            // Starts from p_assess_category with left joins, so a category code with no results
            // still yields one row whose result and requirement columns are null. The requirement
            // is matched on md5 here, while GetAllErrorInfo matches cpkey to checkKeyname.
            // ErrorSummary and ErrorSummaryDetail both receive err_msg, and Date is always an
            // empty string.
            var sql = "select bb.code CheckPointType,bb.itemName CheckPointName,ee.cpReq CheckPointRequirement,cc.doc_name DocName,cc.err_msg ErrorSummary,cc.err_msg ErrorSummaryDetail,'' Date,cc.section SectionIndex,cc.page ErrorPage,cc.cp_start ErrorParagraph,cc.cp_end ErrorRun,cc.cp_type CheckPointTypeCode,cc.checkResultStatus CheckResultStatus from p_assess_category bb left join checkpoint_results_new cc on bb.md5 = cc.cp_md5 left join p_assess_checkpoint ee on ee.md5 = cc.cp_md5  where bb.code = @cpType order by cc.checkpoint_uuid;";
            // Dapper binds cpType to @cpType by the anonymous object's member name. A code that
            // matches no category returns an empty list.
            return this.connection.Query<CheckPointError>(sql, new { cpType }).ToList();
        }

        /// <summary>
        /// 获取所有检测点的错误信息
        /// </summary>
        /// <param name="condtion"></param>
        /// <returns></returns>
        public List<CheckPointError> GetAllErrorInfo(string condtion = null)
        {
            // The right join keeps every checkpoint_results_new row and fills the category columns
            // with null when cp_md5 has no category match.
            var sql = @"select bb.code CheckPointType,bb.itemName CheckPointName,ee.cpReq CheckPointRequirement,cc.doc_name DocName,
                        cc.err_msg ErrorSummary,cc.err_msg ErrorSummaryDetail,'' Date,cc.section SectionIndex,cc.page ErrorPage,
                        cc.cp_start ErrorParagraph,cc.cp_end ErrorRun,cc.cp_type CheckPointTypeCode,cc.checkResultStatus CheckResultStatus 
						from p_assess_category bb 
						right join checkpoint_results_new cc on bb.md5 = cc.cp_md5 
						left join p_assess_checkpoint ee on ee.cpkey = cc.checkKeyname order by cc.checkpoint_uuid";

            // condtion is pasted into the WHERE clause as raw SQL text, so it must be a complete
            // boolean expression over the aliases bb, cc and ee. A null or empty value keeps the
            // unfiltered query.
            if (!string.IsNullOrEmpty(condtion))
            {
                // The added bb.type='cp' test drops result rows whose category join failed,
                // because null never equals 'cp'. So this form can return fewer rows than the
                // unfiltered one even when condtion is always true.
                sql = @"
                        select bb.code CheckPointType,
                        bb.itemName CheckPointName,ee.cpReq CheckPointRequirement,
                        cc.doc_name DocName,cc.err_msg ErrorSummary,
                        cc.err_msg ErrorSummaryDetail,'' Date,cc.section SectionIndex,
                        cc.page ErrorPage,cc.cp_start ErrorParagraph,
                        cc.cp_end ErrorRun,cc.cp_type CheckPointTypeCode,cc.checkResultStatus CheckResultStatus 
						from p_assess_category bb 
						right join checkpoint_results_new cc on bb.md5 = cc.cp_md5 
						left join p_assess_checkpoint ee on ee.cpkey = cc.checkKeyname 
						where " + condtion + " and bb.type='cp' order by cc.checkpoint_uuid;";
            }
            // No parameters are passed, since any filter is already part of the SQL text.
            return this.connection.Query<CheckPointError>(sql).ToList();
        }

        /// <summary>
        /// 页面关闭后 销毁数据库连接
        /// </summary>
        public void CloseDB()
        {
            // Only the constructor runs SetupPassword, so nothing here reapplies the key if this
            // instance is used again after closing.
            this.connection.Close();
        }
    }
}
