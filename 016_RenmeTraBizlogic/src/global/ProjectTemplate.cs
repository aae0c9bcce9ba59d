using System;
using System.IO;
using System.Linq;
using Alvorio.Data;
using AlvorioWinLib.Common;

namespace RenmeTra.Bizlogic.@global
{
    /// <summary>
    /// 首次运行时由内嵌的建表脚本生成空白工程库（Template\Project.db3）和基础库（ZJOpenGC.db3）
    /// </summary>
    public static class ProjectTemplate
    {
        private static readonly object m_Lock = new object();

        /// <summary>
        /// Drops lines that start with "--", then splits on ';'. Statements must not contain ';'
        /// inside literals, and a comment after code on the same line is not removed.
        /// </summary>
        private static void RunScript(DB db, string script)
        {
            string text = string.Join("\n", script.Split('\n').Where(l => !l.TrimStart().StartsWith("--")));
            foreach (string sql in text.Split(';').Select(s => s.Trim()).Where(s => s.Length > 0))
                db.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// 空白工程库路径，不存在时建立
        /// </summary>
        public static string GetTemplateDB()
        {
            string path = Path.Combine(Environments.StartupPath, "Template", "Project.db3");
            // The same lock as CreateBasicDB, so the two databases are never built at once within
            // this process.
            lock (m_Lock)
            {
                if (!File.Exists(path))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    // Built under a .tmp name and moved into place only after the script has run,
                    // so the final path never holds a half-built database. A leftover .tmp from an
                    // earlier failure is deleted first.
                    string tmp = path + ".tmp";
                    File.Delete(tmp);
                    DB db = new DB(tmp, Properties.Resources.ProjectPassword, ProviderType.Sqlite);
                    RunScript(db, Properties.Resources.Read("ProjectTemplate.sql"));
                    db.CloseConn();
                    File.Move(tmp, path);
                }
            }
            return path;
        }

        /// <summary>
        /// 建立基础库：建表并写入 BasicDB.settings 中的配置（按配置名加密）
        /// </summary>
        public static void CreateBasicDB(string path)
        {
            lock (m_Lock)
            {
                if (File.Exists(path))
                    return;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                string tmp = path + ".tmp";
                File.Delete(tmp);
                DB db = new DB(tmp, Properties.Resources.ProjectPassword, ProviderType.Sqlite);
                RunScript(db, Properties.Resources.Read("BasicDB.sql"));
                // Lines are trimmed, which also drops CR line ends. '#' lines and lines with no
                // key before '=' are skipped. The key is everything before the first '=', so
                // "A=b=c" stores A with "b=c".
                foreach (string line in Properties.Resources.Read("BasicDB.settings").Split('\n').Select(l => l.Trim()))
                {
                    int eq = line.IndexOf('=');
                    if (line.StartsWith("#") || eq <= 0)
                        continue;
                    // The config name is also passed to EnCode together with the value.
                    string name = line.Substring(0, eq);
                    db.ExecuteNonQuery("insert into Frame_Config(ConfigName,ConfigValue) values(@ConfigName,@ConfigValue)",
                        new { ConfigName = name, ConfigValue = new CryptData().EnCode(line.Substring(eq + 1), name) });
                }
                db.CloseConn();
                File.Move(tmp, path);
            }
        }
    }
}
