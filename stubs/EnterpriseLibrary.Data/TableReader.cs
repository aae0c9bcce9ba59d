// Part of the Enterprise Library Data stand-in: turns a data reader into a DataTable. SQLite columns get the .NET type of
// their declared SQL type (bit/bool -> bool, int -> int, integer -> long, real -> double, decimal -> decimal,
// datetime -> DateTime, blob -> byte[], text -> string), like the ADO.NET providers the tree was written against.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    internal static class TableReader
    {
        internal static DataTable Load(DbDataReader reader)
        {
            int n = reader.FieldCount;
            var names = new string[n];
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < n; i++)
            {
                string name = reader.GetName(i);
                if (string.IsNullOrEmpty(name)) name = "Column" + (i + 1);
                string unique = name;
                for (int k = 1; !seen.Add(unique); k++) unique = name + k;
                names[i] = unique;
            }
            var rows = new List<object[]>();
            Type[] declared = null;
            while (reader.Read())
            {
                if (declared == null) declared = DeclaredTypes(reader);
                var values = new object[n];
                reader.GetValues(values);
                rows.Add(values);
            }
            if (declared == null) declared = DeclaredTypes(reader);

            var table = new DataTable();
            for (int i = 0; i < n; i++)
            {
                Type type = declared[i];
                if (type == null || !Fits(rows, i, type)) type = Inferred(rows, i);
                if (!Fits(rows, i, type)) type = typeof(object);
                table.Columns.Add(names[i], type);
            }
            table.BeginLoadData();
            foreach (object[] values in rows)
            {
                var converted = new object[n];
                for (int i = 0; i < n; i++) converted[i] = Convert(values[i], table.Columns[i].DataType);
                table.Rows.Add(converted);
            }
            table.EndLoadData();
            table.AcceptChanges();
            return table;
        }

        private static Type[] DeclaredTypes(DbDataReader reader)
        {
            var types = new Type[reader.FieldCount];
            for (int i = 0; i < types.Length; i++)
            {
                try
                {
                    types[i] = reader is SqliteDataReader ? FromDeclared(reader.GetDataTypeName(i)) : reader.GetFieldType(i);
                }
                catch (InvalidOperationException)
                {
                    types[i] = null;
                }
            }
            return types;
        }

        private static Type FromDeclared(string declared)
        {
            string t = (declared ?? "").ToUpperInvariant();
            if (t.Length == 0) return null;
            if (t.Contains("BOOL") || t == "BIT") return typeof(bool);
            if (t.Contains("BIG") || t == "INTEGER") return typeof(long);
            if (t.Contains("INT")) return typeof(int);
            if (t.Contains("CHAR") || t.Contains("TEXT") || t.Contains("CLOB") || t.Contains("MEMO") || t.Contains("GUID") || t.Contains("STRING")) return typeof(string);
            if (t.Contains("BLOB") || t.Contains("BINARY") || t.Contains("IMAGE") || t.Contains("OLE")) return typeof(byte[]);
            if (t.Contains("REAL") || t.Contains("FLOA") || t.Contains("DOUB")) return typeof(double);
            if (t.Contains("DEC") || t.Contains("NUMERIC") || t.Contains("MONEY") || t.Contains("CURRENCY")) return typeof(decimal);
            if (t.Contains("DATE") || t.Contains("TIME")) return typeof(DateTime);
            return null;
        }

        private static Type Inferred(List<object[]> rows, int i)
        {
            Type found = null;
            foreach (object[] values in rows)
            {
                object v = values[i];
                if (v == null || v is DBNull) continue;
                Type t = v.GetType();
                if (found == null || found == t) found = t;
                else if ((found == typeof(long) && t == typeof(double)) || (found == typeof(double) && t == typeof(long))) found = typeof(double);
                else if (found == typeof(byte[]) || t == typeof(byte[])) return typeof(object);
                else found = typeof(string);
            }
            return found ?? typeof(string);
        }

        private static bool Fits(List<object[]> rows, int i, Type type)
        {
            try
            {
                foreach (object[] values in rows) Convert(values[i], type);
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return false;
            }
        }

        private static object Convert(object value, Type type)
        {
            if (value == null || value is DBNull) return DBNull.Value;
            if (type == typeof(object) || type.IsInstanceOfType(value)) return value;
            if (type == typeof(byte[])) throw new InvalidCastException();
            if (type == typeof(bool) && value is string s)
            {
                if (s == "1") return true;
                if (s == "0") return false;
            }
            if (value is byte[]) throw new InvalidCastException();
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
