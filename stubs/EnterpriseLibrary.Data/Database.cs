// Stand-in for Microsoft.Practices.EnterpriseLibrary.Data.Database / GenericDatabase (Enterprise Library Data Access Block):
// the members the tree calls, handing on to the ADO.NET provider factory given at creation.
using System;
using System.Data;
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public abstract class Database
    {
        private readonly string connectionString;
        private readonly DbProviderFactory dbProviderFactory;

        protected Database(string connectionString, DbProviderFactory dbProviderFactory)
        {
            if (string.IsNullOrEmpty(connectionString)) throw new ArgumentException("connectionString");
            this.connectionString = connectionString;
            this.dbProviderFactory = dbProviderFactory ?? throw new ArgumentNullException(nameof(dbProviderFactory));
        }

        public string ConnectionString => connectionString;

        public DbProviderFactory DbProviderFactory => dbProviderFactory;

        /// <summary>A new, closed connection to this database.</summary>
        public virtual DbConnection CreateConnection()
        {
            DbConnection conn = dbProviderFactory.CreateConnection();
            conn.ConnectionString = connectionString;
            return conn;
        }

        public DbCommand GetSqlStringCommand(string query)
        {
            DbCommand cmd = dbProviderFactory.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = query;
            return cmd;
        }

        public virtual void AddInParameter(DbCommand command, string name, DbType dbType, object value)
        {
            DbParameter p = command.CreateParameter();
            p.ParameterName = name;
            p.DbType = dbType;
            p.Direction = ParameterDirection.Input;
            p.Value = value ?? DBNull.Value;
            command.Parameters.Add(p);
        }

        /// <summary>Runs the command on a connection of its own and returns the rows as a view.</summary>
        public virtual DataView ExecuteDataView(DbCommand command)
        {
            using (DbConnection conn = CreateConnection())
            {
                conn.Open();
                command.Connection = conn;
                try
                {
                    using (DbDataReader reader = command.ExecuteReader())
                    {
                        return TableReader.Load(reader).DefaultView;
                    }
                }
                finally
                {
                    command.Connection = null;
                }
            }
        }
    }

    /// <summary>A database reached through any ADO.NET provider factory.</summary>
    public class GenericDatabase : Database
    {
        public GenericDatabase(string connectionString, DbProviderFactory dbProviderFactory)
            : base(connectionString, dbProviderFactory)
        {
        }
    }
}
