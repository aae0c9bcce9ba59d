// Stand-in for Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory (Enterprise Library Data Access Block):
// CreateDatabase(connectionString, providerName). The SQLite provider names go to Microsoft.Data.Sqlite (System.Data.SQLite
// does not load under Mono); any other name is looked up in DbProviderFactories.
using System;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public static class DatabaseFactory
    {
        public static Database CreateDatabase(string connectionString, string providerName)
        {
            if (IsSqlite(providerName))
            {
                return new GenericDatabase(SqliteConnectionString(connectionString), SqliteFactory.Instance);
            }
            return new GenericDatabase(connectionString, DbProviderFactories.GetFactory(providerName));
        }

        internal static bool IsSqlite(string providerName)
        {
            return string.Equals(providerName, "SQLite", StringComparison.OrdinalIgnoreCase)
                || string.Equals(providerName, "System.Data.SQLite", StringComparison.OrdinalIgnoreCase)
                || string.Equals(providerName, "Microsoft.Data.Sqlite", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Keeps the keys Microsoft.Data.Sqlite understands (System.Data.SQLite ones such as Version=3 are dropped),
        /// turns pooling off so a closed connection frees the file, and makes a Windows path usable elsewhere.
        /// </summary>
        internal static string SqliteConnectionString(string connectionString)
        {
            SqliteInit.Init();
            var source = new DbConnectionStringBuilder { ConnectionString = connectionString };
            var target = new SqliteConnectionStringBuilder();
            foreach (string key in source.Keys)
            {
                string value = Convert.ToString(source[key]);
                switch (key.ToLowerInvariant())
                {
                    case "data source":
                    case "datasource":
                    case "filename":
                        target.DataSource = SqliteInit.LocalPath(value);
                        break;
                    case "password":
                        if (!string.IsNullOrEmpty(value)) target.Password = value;
                        break;
                    case "mode":
                    case "cache":
                    case "foreign keys":
                    case "default timeout":
                    case "recursive triggers":
                        target[key] = value;
                        break;
                }
            }
            target.Pooling = false;
            return target.ConnectionString;
        }
    }

    internal static class SqliteInit
    {
        private static bool done;

        internal static void Init()
        {
            if (done) return;
            SQLitePCL.Batteries_V2.Init();
            done = true;
        }

        internal static string LocalPath(string path)
        {
            return System.IO.Path.DirectorySeparatorChar == '\\' || path == null ? path : path.Replace('\\', '/');
        }
    }
}
