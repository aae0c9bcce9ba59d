using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace RenmeTra.Bizlogic.Profile
{
    /// <summary>
    /// INI 文件配置（[section] 下 entry=value，UTF-8），每次读写都直接读写文件
    /// </summary>
    public class Ini : IProfile
    {
        /// <summary>
        /// Path of the INI file. Every read and write opens the file again, so the next call sees
        /// changes made by other writers.
        /// </summary>
        private string m_name;
        private bool m_readOnly;

        /// <summary>
        /// Changing handlers may veto a change by setting Cancel. Changed fires only after the
        /// change has been made and saved.
        /// </summary>
        public event ProfileChangingHandler Changing;
        public event ProfileChangedHandler Changed;

        public Ini()
        {
            m_name = DefaultName;
        }

        public Ini(string fileName)
        {
            m_name = fileName;
        }

        /// <summary>
        /// Copies only the file name and the read-only flag. Event handlers are not carried over,
        /// and both objects work on the same file.
        /// </summary>
        public Ini(Ini ini)
        {
            m_name = ini.m_name;
            m_readOnly = ini.m_readOnly;
        }

        public string Name
        {
            get => m_name;
            set
            {
                // Handlers receive the new name. An unchanged value or a veto leaves the name as
                // it is and raises no Changed.
                if (m_name == value || !RaiseChanging(ProfileChangeType.Name, null, null, value))
                    return;
                m_name = value;
                RaiseChanged(ProfileChangeType.Name, null, null, value);
            }
        }

        public string DefaultName => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ini.ini");

        public bool ReadOnly
        {
            get => m_readOnly;
            set
            {
                if (m_readOnly == value || !RaiseChanging(ProfileChangeType.ReadOnly, null, null, value))
                    return;
                m_readOnly = value;
                RaiseChanged(ProfileChangeType.ReadOnly, null, null, value);
            }
        }

        #region 文件读写

        private class Section
        {
            public string Name;
            public List<KeyValuePair<string, string>> Entries = new List<KeyValuePair<string, string>>();
        }

        /// <summary>
        /// Parses the file into sections, and a missing file gives an empty list. Section and entry
        /// names are compared ordinally, so case matters.
        /// </summary>
        private List<Section> Load()
        {
            var sections = new List<Section>();
            if (!File.Exists(m_name))
                return sections;
            Section current = null;
            foreach (string raw in File.ReadAllLines(m_name, Encoding.UTF8))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith(";"))
                    continue;
                // A repeated section header merges into the first section of that name.
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string name = line.Substring(1, line.Length - 2).Trim();
                    current = sections.FirstOrDefault(s => s.Name == name);
                    if (current == null)
                        sections.Add(current = new Section { Name = name });
                    continue;
                }
                int eq = line.IndexOf('=');
                // Entries before the first header, and lines with no key before '=', are skipped.
                if (current == null || eq <= 0)
                    continue;
                string entry = line.Substring(0, eq).Trim();
                // A repeated key keeps its last value, moved to where it last occurred.
                current.Entries.RemoveAll(e => e.Key == entry);
                current.Entries.Add(new KeyValuePair<string, string>(entry, line.Substring(eq + 1).Trim()));
            }
            return sections;
        }

        /// <summary>
        /// Rewrites the whole file from the parsed sections, so ';' lines, blank lines and the
        /// original spacing do not survive a write.
        /// </summary>
        private void Save(List<Section> sections)
        {
            var sb = new StringBuilder();
            foreach (Section s in sections)
            {
                sb.Append('[').Append(s.Name).Append(']').AppendLine();
                foreach (var e in s.Entries)
                    sb.Append(e.Key).Append('=').Append(e.Value).AppendLine();
                sb.AppendLine();
            }
            string dir = Path.GetDirectoryName(m_name);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            File.WriteAllText(m_name, sb.ToString(), Encoding.UTF8);
        }

        private void VerifyNotReadOnly()
        {
            if (m_readOnly)
                throw new InvalidOperationException("配置为只读: " + m_name);
        }

        #endregion

        /// <summary>
        /// A null value removes the entry instead and raises RemoveEntry events, not SetValue. The
        /// veto is asked before the file is read, so a cancelled change touches nothing.
        /// </summary>
        public void SetValue(string section, string entry, object value)
        {
            if (value == null)
            {
                RemoveEntry(section, entry);
                return;
            }
            VerifyNotReadOnly();
            if (!RaiseChanging(ProfileChangeType.SetValue, section, entry, value))
                return;
            var sections = Load();
            Section s = sections.FirstOrDefault(x => x.Name == section);
            if (s == null)
                sections.Add(s = new Section { Name = section });
            // Invariant text keeps writes and the typed readers in step. 1.5 is written as "1.5"
            // and true as "True", and these read back as 1.5 and true on any locale.
            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            int i = s.Entries.FindIndex(e => e.Key == entry);
            if (i >= 0)
                s.Entries[i] = new KeyValuePair<string, string>(entry, text);
            else
                s.Entries.Add(new KeyValuePair<string, string>(entry, text));
            Save(sections);
            RaiseChanged(ProfileChangeType.SetValue, section, entry, value);
        }

        public object GetValue(string section, string entry)
        {
            Section s = Load().FirstOrDefault(x => x.Name == section);
            if (s == null)
                return null;
            int i = s.Entries.FindIndex(e => e.Key == entry);
            return i < 0 ? null : s.Entries[i].Value;
        }

        public string GetValue(string section, string entry, string defaultValue)
        {
            return GetValue(section, entry) as string ?? defaultValue;
        }

        /// <summary>
        /// Text that is not an invariant integer, such as "1,000", yields defaultValue.
        /// </summary>
        public int GetValue(string section, string entry, int defaultValue)
        {
            return int.TryParse(GetValue(section, entry) as string, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
        }

        public double GetValue(string section, string entry, double defaultValue)
        {
            return double.TryParse(GetValue(section, entry) as string, NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : defaultValue;
        }

        public bool GetValue(string section, string entry, bool defaultValue)
        {
            string v = GetValue(section, entry) as string;
            if (v == null)
                return defaultValue;
            // A present value other than "1" or "true" (any case) reads as false, not as
            // defaultValue.
            return v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public bool HasEntry(string section, string entry)
        {
            return GetValue(section, entry) != null;
        }

        public bool HasSection(string section)
        {
            return Load().Any(s => s.Name == section);
        }

        /// <summary>
        /// 段内的键名，段不存在时返回 null
        /// </summary>
        public string[] GetEntryNames(string section)
        {
            return Load().FirstOrDefault(s => s.Name == section)?.Entries.Select(e => e.Key).ToArray();
        }

        /// <summary>
        /// Null only when the file is missing. A file with no sections gives an empty array.
        /// </summary>
        public string[] GetSectionNames()
        {
            return File.Exists(m_name) ? Load().Select(s => s.Name).ToArray() : null;
        }

        public void RemoveEntry(string section, string entry)
        {
            // Throws on a read-only profile even when there is nothing to remove. Changing fires
            // only when the entry exists.
            VerifyNotReadOnly();
            var sections = Load();
            Section s = sections.FirstOrDefault(x => x.Name == section);
            if (s == null || !s.Entries.Any(e => e.Key == entry))
                return;
            if (!RaiseChanging(ProfileChangeType.RemoveEntry, section, entry, null))
                return;
            s.Entries.RemoveAll(e => e.Key == entry);
            Save(sections);
            RaiseChanged(ProfileChangeType.RemoveEntry, section, entry, null);
        }

        public void RemoveSection(string section)
        {
            VerifyNotReadOnly();
            var sections = Load();
            if (!sections.Any(s => s.Name == section) || !RaiseChanging(ProfileChangeType.RemoveSection, section, null, null))
                return;
            sections.RemoveAll(s => s.Name == section);
            Save(sections);
            RaiseChanged(ProfileChangeType.RemoveSection, section, null, null);
        }

        /// <summary>
        /// 每个段一张表，表中一行，列为键
        /// </summary>
        public DataSet GetDataSet()
        {
            // A section with no entries still gets a table with one empty row.
            var ds = new DataSet(Name);
            foreach (Section s in Load())
            {
                DataTable dt = ds.Tables.Add(s.Name);
                DataRow row = dt.NewRow();
                foreach (var e in s.Entries)
                {
                    dt.Columns.Add(e.Key, typeof(string));
                    row[e.Key] = e.Value;
                }
                dt.Rows.Add(row);
            }
            return ds;
        }

        public void SetDataSet(DataSet ds)
        {
            // Each cell goes through SetValue, so each one reloads and rewrites the file and
            // raises its own events. DBNull removes the entry, and with several rows the last
            // row's value stays.
            foreach (DataTable dt in ds.Tables)
                foreach (DataRow row in dt.Rows)
                    foreach (DataColumn col in dt.Columns)
                        SetValue(dt.TableName, col.ColumnName, row[col] == DBNull.Value ? null : row[col]);
        }

        public object Clone()
        {
            return new Ini(this);
        }

        public IReadOnlyProfile CloneReadOnly()
        {
            // Sets the field directly, so the copy raises no ReadOnly events. It blocks writes
            // through this object only; the file may still change through others.
            return new Ini(this) { m_readOnly = true };
        }

        private bool RaiseChanging(ProfileChangeType type, string section, string entry, object value)
        {
            // With no handlers, every change proceeds.
            if (Changing == null)
                return true;
            var args = new ProfileChangingArgs(type, section, entry, value);
            Changing(this, args);
            return !args.Cancel;
        }

        private void RaiseChanged(ProfileChangeType type, string section, string entry, object value)
        {
            Changed?.Invoke(this, new ProfileChangedArgs(type, section, entry, value));
        }
    }
}
