using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Alvorio.Data
{
    /// <summary>
    /// Builds a command from a statement and its parameter object. The object is an anonymous object (its properties,
    /// then fields, in declaration order), a dictionary, or null. Placeholders are `@name`, `:name` (matched to the
    /// names, case-insensitively; by position when the object has no such name) and `?` (by position).
    /// SQLite gets named parameters, OleDb positional `?` ones.
    /// </summary>
    internal static class SqlStatement
    {
        private struct Placeholder
        {
            public int Start;
            public int Length;
            public string Name; // null for '?'
        }

        /// <summary>
        /// Null gives no values, so each '?' then binds DBNull and each named placeholder is left
        /// unbound.
        /// </summary>
        internal static List<KeyValuePair<string, object>> Values(object param)
        {
            var list = new List<KeyValuePair<string, object>>();
            if (param == null) return list;
            if (param is IDictionary dic)
            {
                foreach (DictionaryEntry e in dic) list.Add(new KeyValuePair<string, object>(Convert.ToString(e.Key), e.Value));
                return list;
            }
            Type type = param.GetType();
            foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Indexers are skipped because reading one needs index arguments, and GetValue
                // without them throws.
                if (p.CanRead && p.GetIndexParameters().Length == 0) list.Add(new KeyValuePair<string, object>(p.Name, p.GetValue(param, null)));
            }
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                list.Add(new KeyValuePair<string, object>(f.Name, f.GetValue(param)));
            }
            return list;
        }

        /// <summary>The statement in the provider's placeholder form (the given text when it has none).</summary>
        internal static string Switch(string sql, ProviderType type)
        {
            return Rewrite(sql, type, Scan(sql));
        }

        /// <summary>
        /// Parameters are added in placeholder order, which OleDb needs because its '?' markers
        /// bind by position, not by name.
        /// </summary>
        internal static DbCommand Create(DbConnection conn, string sql, object param, ProviderType type)
        {
            List<Placeholder> holders = Scan(sql);
            List<KeyValuePair<string, object>> values = Values(param);
            DbCommand cmd = conn.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = Rewrite(sql, type, holders);

            var distinct = new List<string>();
            int question = 0;
            var added = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (Placeholder h in holders)
            {
                object value;
                string name;
                if (h.Name == null)
                {
                    // This uses the same numbering as Rewrite, which also counts only '?'
                    // placeholders, so the first '?' is @p0 in both the text and the parameter.
                    name = "@p" + question;
                    // A '?' takes the value at its own position and binds DBNull past the last
                    // value. Names and '?' count positions separately, both from the first value.
                    value = question < values.Count ? values[question].Value : null;
                    question++;
                }
                else
                {
                    name = h.Name;
                    string bare = name.Substring(1);
                    int index = values.FindIndex(v => string.Equals(v.Key, bare, StringComparison.OrdinalIgnoreCase));
                    // distinct keeps each name at its first appearance and gives the positional
                    // fallback. For "@a, @b, @a" with values {x=1, y=2}, @a binds 1, @b binds 2
                    // and the second @a binds 1 again.
                    if (!distinct.Contains(name, StringComparer.OrdinalIgnoreCase)) distinct.Add(name);
                    if (index < 0)
                    {
                        int position = distinct.FindIndex(d => string.Equals(d, name, StringComparison.OrdinalIgnoreCase));
                        if (position >= values.Count) continue; // left unbound: the provider reports it
                        index = position;
                    }
                    value = values[index].Value;
                }
                // SQLite binds each name once however often it appears. OleDb gets one parameter
                // per occurrence, because each occurrence became its own '?'.
                if (type == ProviderType.Sqlite && !added.Add(name)) continue;
                DbParameter p = cmd.CreateParameter();
                p.ParameterName = name;
                p.Value = ToDb(value);
                cmd.Parameters.Add(p);
            }
            return cmd;
        }

        /// <summary>
        /// Null must become DBNull.Value; ADO.NET providers can read a null Value as no value
        /// supplied.
        /// </summary>
        private static object ToDb(object value)
        {
            if (value == null) return DBNull.Value;
            if (value is Guid || value is char) return value.ToString();
            if (value is Enum) return Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
            return value;
        }

        private static string Rewrite(string sql, ProviderType type, List<Placeholder> holders)
        {
            // Without placeholders the text is returned unchanged, even for OleDb.
            if (holders.Count == 0) return sql;
            var sb = new StringBuilder();
            int last = 0, question = 0;
            foreach (Placeholder h in holders)
            {
                sb.Append(sql, last, h.Start - last);
                if (type == ProviderType.Sqlite)
                {
                    sb.Append(h.Name ?? "@p" + question++);
                }
                else
                {
                    sb.Append('?');
                }
                last = h.Start + h.Length;
            }
            sb.Append(sql, last, sql.Length - last);
            return sb.ToString();
        }

        /// <summary>Placeholders outside quoted text and [bracketed] names.</summary>
        private static List<Placeholder> Scan(string sql)
        {
            var list = new List<Placeholder>();
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                // Quoted text and [names] are copied over untouched. A doubled quote such as
                // 'it''s' just closes and reopens the quote, while an unclosed one hides
                // everything after it.
                if (c == '\'' || c == '"' || c == '`' || c == '[')
                {
                    char close = c == '[' ? ']' : c;
                    int end = sql.IndexOf(close, i + 1);
                    i = end < 0 ? sql.Length : end + 1;
                    continue;
                }
                if (c == '?')
                {
                    list.Add(new Placeholder { Start = i, Length = 1 });
                    i++;
                    continue;
                }
                if ((c == '@' || c == ':') && i + 1 < sql.Length && IsNameStart(sql[i + 1])
                    && (i == 0 || (sql[i - 1] != '@' && sql[i - 1] != ':' && !char.IsLetterOrDigit(sql[i - 1]))))
                {
                    int j = i + 1;
                    while (j < sql.Length && (char.IsLetterOrDigit(sql[j]) || sql[j] == '_')) j++;
                    // The name keeps its '@' or ':' prefix. Create strips one character for
                    // matching, so :id and @id both match id.
                    list.Add(new Placeholder { Start = i, Length = j - i, Name = sql.Substring(i, j - i) });
                    i = j;
                    continue;
                }
                i++;
            }
            return list;
        }

        private static bool IsNameStart(char c)
        {
            return char.IsLetter(c) || c == '_';
        }
    }
}
