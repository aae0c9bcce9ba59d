/*
 * Gives access to one project database file, identified by its path and password, and chooses the
 * data provider from the file's extension. Each Execute method opens a new DB for that single
 * call. When a statement fails, it logs the statement with its SQL (except where noted) and
 * rethrows, and it closes the connection in finally whether the call succeeded or not. The factory
 * methods instead hand the file, password and provider to Connection, DB or CommonDataRow and
 * close nothing themselves; two CommonDataRow overloads reuse a Database and DbConnection the
 * caller already holds.
 */
using Alvorio.Data;
using RenmeTra.Bizlogic.Properties;
using static RenmeTra.Bizlogic.Golobal;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace RenmeTra.Bizlogic.@global
{
    public class ProjectDB
    {

        /// <summary>
        /// This is null after the parameterless constructor, and DB_ProviderType calls ToLower on
        /// it. Every member that reads this file's provider therefore throws NullReferenceException
        /// until ProjectFile is assigned.
        /// </summary>
        protected string m_ProjectFile;
        protected string m_ProjectPassword = Resources.ProjectPassword;

        public ProjectDB()
        {

        }

        public ProjectDB(string strProjectFile)
        {
            m_ProjectFile = strProjectFile;
        }

        public string ProjectFile
        {
            get
            {
                return m_ProjectFile;
            }
            set
            {
                m_ProjectFile = value;
            }
        }

        /// <summary>
        /// The getter restores the resource password when the stored value is null or empty. The
        /// Execute and factory methods read the field directly, though, so an empty value set here
        /// is passed on as empty.
        /// </summary>
        public string ProjectPassword
        {
            get
            {
                if (string.IsNullOrEmpty(m_ProjectPassword))
                {
                    m_ProjectPassword = Resources.ProjectPassword;
                }
                return m_ProjectPassword;
            }
            set
            {
                m_ProjectPassword = value;
            }
        }


        /// <summary>
        /// Matching ignores case. For example, Data.ACCDB gives Access, while .db3 and any other
        /// extension give Sqlite, the default.
        /// </summary>
        public ProviderType DB_ProviderType
        {
            get
            {
                ProviderType providerType = ProviderType.Sqlite;
                if (m_ProjectFile.ToLower().EndsWith(".db3"))
                {
                    providerType = ProviderType.Sqlite;
                }
                if (m_ProjectFile.ToLower().EndsWith(".accdb"))
                {
                    providerType = ProviderType.Access;
                }
                return providerType;
            }
        }

        /// <summary>
        /// Returns a new DB that this method never closes, unlike the Execute methods.
        /// </summary>
        public DB GetProjectDB()
        {
            return new DB(m_ProjectFile, m_ProjectPassword, DB_ProviderType);
        }



        public DataView ExecuteDataView(string sql, object param = null)
        {
            DB db = new DB(m_ProjectFile, m_ProjectPassword, DB_ProviderType);
            try
            {
                return db.ExecuteDataView(sql,param);
            }
            catch (System.Exception ex2)
            {
                // The SQL text is logged with the exception so the failing statement can be
                // identified; parameter values are not logged.
                Log.Error("sql:" + sql, ex2);
                throw ex2;
            }
            finally
            {
                // This runs after the result is produced, so each call opens its own connection
                // and none stays open between calls.
                db.CloseConn();
            }
        }

        public DataView ExecuteDataView(string FilePath,string sql)
        {
            // This opens an arbitrary file with an empty password. The provider is taken from
            // FilePath's extension by DB_ProviderType, as it is for ProjectFile.
            DB db = new DB(FilePath, "", new ProjectDB(FilePath).DB_ProviderType);
            try
            {
                return db.ExecuteDataView(sql, null);
            }
            catch (System.Exception ex2)
            {
                Log.Error("sql:" + sql, ex2);
                throw ex2;
            }
            finally
            {
                db.CloseConn();
            }
        }

        public Database GetDataBase()
        {
            return Connection.GetDataBase(m_ProjectFile, m_ProjectPassword, DB_ProviderType);
        }

        public IDbConnection GetDbConnection()
        {
            return Connection.GetDbConnection(m_ProjectFile, m_ProjectPassword, DB_ProviderType);
        }

        /// <summary>
        /// Keys the row on the ID column with the flag set to true; the Field overloads pass the
        /// caller's column with false instead.
        /// </summary>
        public CommonDataRow GetCommonDataRow(string TableName)
        {
            return new CommonDataRow(TableName, "ID", true,
                m_ProjectFile,
                m_ProjectPassword,
                DB_ProviderType);
        }

        /// <summary>
        /// Reuses the caller's Database and DbConnection instead of opening from the file.
        /// </summary>
        public CommonDataRow GetCommonDataRow(string TableName, Database db, DbConnection conn)
        {
            return new CommonDataRow(TableName, "ID", true,
                m_ProjectFile,
                m_ProjectPassword,
                DB_ProviderType,
                db, conn);
        }

        public CommonDataRow GetCommonDataRow(string TableName, string Field)
        {
            return new CommonDataRow(TableName, Field, false,
                m_ProjectFile,
                m_ProjectPassword,
                DB_ProviderType);
        }

        public CommonDataRow GetCommonDataRow(string TableName, string Field, Database db, DbConnection conn)
        {
            return new CommonDataRow(TableName, Field, false,
                m_ProjectFile,
                m_ProjectPassword,
                DB_ProviderType,
                db, conn);
        }

        public CommonDataRow GetCommonDataRow(string TableName, Dictionary<string, string> dicField)
        {
            return new CommonDataRow(TableName, dicField,
                m_ProjectFile,
                m_ProjectPassword,
                DB_ProviderType);
        }

        public string ExecuteToString(string sql, object param = null)
        {
            DB db = new DB(m_ProjectFile, m_ProjectPassword, DB_ProviderType);
            try
            {
                return db.ExecuteToString(sql,param);
            }
            catch (System.Exception e)
            {
                Log.Error("sql:" + sql, e);
                throw e;
            }
            finally
            {
                db.CloseConn();
            }
        }

        public int ExecuteToInt(string sql, object param = null)
        {
            DB db = new DB(m_ProjectFile, m_ProjectPassword, DB_ProviderType);
            try
            {
                // Non-numeric results become 0. For example, "42" gives 42, while null, "", "3.5"
                // or "abc" fail TryParse and also give 0, so a real zero cannot be told apart from
                // an unparseable value.
                string Val = db.ExecuteToString(sql, param);
                int ReVal = 0;
                int.TryParse(Val, out ReVal);
                return ReVal;
            }
            catch (System.Exception e)
            {
                Log.Error("sql:" + sql, e);
                throw e;
            }
            finally
            {
                db.CloseConn();
            }
        }


        public void ExecuteNonQuery(string sql, object param = null, bool IsNeedLog = true)
        {
            DB db = new DB(m_ProjectFile, m_ProjectPassword, DB_ProviderType);
            try
            {
                 db.ExecuteNonQuery(sql, param);
            }
            catch (System.Exception e)
            {
                // With IsNeedLog false, the failure is still rethrown and only the log entry is
                // skipped.
                if (IsNeedLog)
                {
                    Log.Error("sql:" + sql, e);
                }
                throw e;
            }
            finally
            {
                db.CloseConn();
            }
        }

        /// <summary>
        /// Unlike the other Execute methods, a failure here is rethrown without being logged, and
        /// the returned int comes straight from DB.ExecuteSqlTran.
        /// </summary>
        public int ExecuteSqlTran(List<string> sqlList)
        {
            DB db = new DB(m_ProjectFile, m_ProjectPassword, DB_ProviderType);
            try
            {
                return db.ExecuteSqlTran(sqlList);
            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                db.CloseConn();
            }
        }

    }
}
