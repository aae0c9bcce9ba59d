using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using Microsoft.Data.Sqlite;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Alvorio.Data
{
    /// <summary>Connections and Enterprise Library databases for a database file.</summary>
    public static class Connection
    {
        public static string GetConnectionString(string file, string password, ProviderType type)
        {
            if (type == ProviderType.Sqlite)
            {
                return DatabaseFactory.SqliteConnectionString(new SqliteConnectionStringBuilder { DataSource = file, Password = password ?? "" }.ConnectionString);
            }
            var builder = new OleDbConnectionStringBuilder { Provider = "Microsoft.ACE.OLEDB.12.0", DataSource = file };
            if (!string.IsNullOrEmpty(password)) builder["Jet OLEDB:Database Password"] = password;
            return builder.ConnectionString;
        }

        internal static DbProviderFactory GetFactory(ProviderType type)
        {
            return type == ProviderType.Sqlite ? (DbProviderFactory)SqliteFactory.Instance : OleDbFactory.Instance;
        }

        internal static DbConnection CreateConnection(string file, string password, ProviderType type)
        {
            DbConnection conn = GetFactory(type).CreateConnection();
            conn.ConnectionString = GetConnectionString(file, password, type);
            return conn;
        }

        public static Database GetDataBase(string file, string password, ProviderType type)
        {
            return new GenericDatabase(GetConnectionString(file, password, type), GetFactory(type));
        }

        public static IDbConnection GetDbConnection(string file, string password, ProviderType type)
        {
            return CreateConnection(file, password, type);
        }
    }
}
