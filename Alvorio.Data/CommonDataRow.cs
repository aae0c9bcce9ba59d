using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Alvorio.Data
{
    /// <summary>
    /// One row of a table, found by its key field (or by a set of field = value conditions). Init loads it, the indexer
    /// reads and sets its fields, Insert/Update/Delete write it back. Update writes only the fields that were set.
    /// When a Database and an open connection are given, the row works on that connection.
    /// </summary>
    public class CommonDataRow
    {
        protected readonly string m_TableName;
        protected readonly bool m_AutoKey;
        protected readonly Dictionary<string, string> m_Conditions;
        protected readonly DB m_DB;
        protected readonly DbConnection m_Conn;
        protected readonly ProviderType m_ProviderType;
        protected readonly Dictionary<string, object> m_Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        protected readonly HashSet<string> m_Changed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public CommonDataRow(string tableName, string keyField, bool isAutoKey, string file, string password, ProviderType providerType)
            : this(tableName, keyField, isAutoKey, file, password, providerType, null, null)
        {
        }

        public CommonDataRow(string tableName, string keyField, bool isAutoKey, string file, string password, ProviderType providerType, Database db, DbConnection conn)
        {
            m_TableName = tableName;
            m_AutoKey = isAutoKey;
            R_KeyField = new DataField(keyField, typeof(string), null);
            m_DB = new DB(file, password, providerType);
            m_ProviderType = providerType;
            m_Conn = conn;
        }

        public CommonDataRow(string tableName, Dictionary<string, string> dicField, string file, string password, ProviderType providerType)
        {
            m_TableName = tableName;
            m_Conditions = dicField ?? new Dictionary<string, string>();
            m_DB = new DB(file, password, providerType);
            m_ProviderType = providerType;
        }

        /// <summary>The key field and its value (null for a row found by conditions).</summary>
        public DataField R_KeyField { get; protected set; }

        public object this[string fieldName]
        {
            get
            {
                object value;
                return m_Values.TryGetValue(fieldName, out value) ? value : null;
            }
            set
            {
                m_Values[fieldName] = value;
                m_Changed.Add(fieldName);
                if (R_KeyField != null && string.Equals(fieldName, R_KeyField.FieldName, StringComparison.OrdinalIgnoreCase))
                {
                    R_KeyField.FieldValue = value;
                }
            }
        }

        /// <summary>Loads the row; when there is none, the fields stay empty.</summary>
        public virtual void Init()
        {
            var where = Where();
            DataView dv = Query("select * from " + m_TableName + where.Key, where.Value);
            m_Values.Clear();
            m_Changed.Clear();
            if (dv.Count == 0) return;
            foreach (DataColumn col in dv.Table.Columns)
            {
                object value = dv[0][col.ColumnName];
                m_Values[col.ColumnName] = value is DBNull ? null : value;
            }
        }

        /// <summary>Inserts the fields that were set; a table with an automatic key gets the new key in R_KeyField.</summary>
        public virtual int Insert()
        {
            var values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in m_Values)
            {
                if (m_AutoKey && pair.Value == null && string.Equals(pair.Key, R_KeyField.FieldName, StringComparison.OrdinalIgnoreCase)) continue;
                values[pair.Key] = pair.Value;
            }
            int count = 0;
            Execute(conn =>
            {
                using (DbCommand cmd = SqlStatement.Create(conn, DB.InsertSql(m_TableName, values.Keys), values, m_ProviderType))
                {
                    count = cmd.ExecuteNonQuery();
                }
                if (m_AutoKey && !values.ContainsKey(R_KeyField.FieldName))
                {
                    using (DbCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = m_ProviderType == ProviderType.Sqlite ? "select last_insert_rowid()" : "select @@IDENTITY";
                        R_KeyField.FieldValue = cmd.ExecuteScalar();
                        m_Values[R_KeyField.FieldName] = R_KeyField.FieldValue;
                    }
                }
            });
            m_Changed.Clear();
            return count;
        }

        /// <summary>Writes the fields set since Init/Insert to the row; returns the rows changed.</summary>
        public virtual int Update()
        {
            var values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            var sets = new List<string>();
            foreach (string field in m_Changed)
            {
                if (R_KeyField != null && string.Equals(field, R_KeyField.FieldName, StringComparison.OrdinalIgnoreCase)) continue;
                values["v_" + sets.Count] = m_Values[field];
                sets.Add(DB.Quote(field) + "=@v_" + sets.Count);
            }
            if (sets.Count == 0) return 0;
            var where = Where();
            foreach (var pair in where.Value) values[pair.Key] = pair.Value;
            int count = 0;
            Execute(conn =>
            {
                using (DbCommand cmd = SqlStatement.Create(conn, "update " + m_TableName + " set " + string.Join(",", sets) + where.Key, values, m_ProviderType))
                {
                    count = cmd.ExecuteNonQuery();
                }
            });
            m_Changed.Clear();
            return count;
        }

        public virtual int Delete()
        {
            var where = Where();
            int count = 0;
            Execute(conn =>
            {
                using (DbCommand cmd = SqlStatement.Create(conn, "delete from " + m_TableName + where.Key, where.Value, m_ProviderType))
                {
                    count = cmd.ExecuteNonQuery();
                }
            });
            return count;
        }

        /// <summary>The where clause (with leading space) and its values: the key, or every condition.</summary>
        protected KeyValuePair<string, Dictionary<string, object>> Where()
        {
            var values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            var parts = new List<string>();
            if (m_Conditions != null)
            {
                foreach (var pair in m_Conditions)
                {
                    values["w_" + parts.Count] = pair.Value;
                    parts.Add(DB.Quote(pair.Key) + "=@w_" + parts.Count);
                }
            }
            else
            {
                values["w_0"] = R_KeyField.FieldValue;
                parts.Add(DB.Quote(R_KeyField.FieldName) + "=@w_0");
            }
            return new KeyValuePair<string, Dictionary<string, object>>(parts.Count == 0 ? "" : " where " + string.Join(" and ", parts), values);
        }

        private DataView Query(string sql, object param)
        {
            DataView result = null;
            Execute(conn =>
            {
                using (DbCommand cmd = SqlStatement.Create(conn, sql, param, m_ProviderType))
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    result = TableReader.Load(reader).DefaultView;
                }
            });
            return result;
        }

        /// <summary>Runs on the given connection when there is one (opening it for the call if it is closed), else on a new one.</summary>
        private void Execute(Action<DbConnection> work)
        {
            if (m_Conn != null)
            {
                bool opened = m_Conn.State != ConnectionState.Open;
                if (opened) m_Conn.Open();
                try
                {
                    work(m_Conn);
                }
                finally
                {
                    if (opened) m_Conn.Close();
                }
                return;
            }
            m_DB.Run(conn => { work(conn); return 0; });
        }
    }
}
