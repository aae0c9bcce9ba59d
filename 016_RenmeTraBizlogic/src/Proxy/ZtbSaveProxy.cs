using System;
using System.IO;
using System.Linq;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Core.Entities.ProxyEntity;

namespace RenmeTra.Bizlogic.Proxy
{
    /// <summary>
    /// 保存工程：把工程库和 saveData 打成带密码的工程文件（打开工程时按同样结构解开）
    /// </summary>
    public class ZtbSaveProxy
    {
        /// <summary>
        /// 工程文件的压缩密码（与 ProjectFileInfo 新建/打开工程所用相同）
        /// </summary>
        public const string ProjectZipPassword = "<project-zip-password>";

        /// <param name="ProjectName">工程文件（.etbp）</param>
        /// <param name="ProjectFile">当前工程库（TemplatePath\Project.db3）</param>
        /// <param name="tempDir">临时目录，结束时删除</param>
        /// <param name="templatePath">工程工作目录</param>
        public SaveInfo SaveProject(string ProjectName, string ProjectFile, string tempDir, string templatePath)
        {
            // On success ErrorInfo is empty. Any failure is logged, and its message is returned
            // instead of thrown. tempDir must be a directory of its own, because afterwards it is
            // deleted with all its contents.
            var info = new SaveInfo { ErrorInfo = "" };
            try
            {
                Directory.CreateDirectory(tempDir);
                // The database is stored under a fixed name that keeps its extension, whatever the
                // source is called. For example, Project.db3 becomes ZTBProjectDB.db3.
                string db = Path.Combine(tempDir, "ZTBProjectDB" + Path.GetExtension(ProjectFile));
                File.Copy(ProjectFile, db, true);
                var files = new System.Collections.Generic.List<string> { db };

                // saveData lies beside the project database: in WorkSpace right after a project is
                // created, in the project's own workspace once it has been opened.
                string saveData = Path.Combine(Path.GetDirectoryName(ProjectFile), "saveData");
                // An absent or empty saveData folder adds no inner archive, and the project file
                // then holds only the database.
                if (Directory.Exists(saveData) && Directory.EnumerateFileSystemEntries(saveData).Any())
                {
                    string dataZip = Path.Combine(tempDir, "saveData.zip");
                    // The inner archive has no password. Only the outer archive uses
                    // ProjectZipPassword.
                    string err = ZipFile.Instance.MakeZipFile(saveData + Path.DirectorySeparatorChar, Directory.GetFileSystemEntries(saveData), dataZip, 6, "", "");
                    if (!string.IsNullOrEmpty(err) || !File.Exists(dataZip))
                        throw new Exception("打包工程数据失败 " + err);
                    files.Add(dataZip);
                }

                // The archive is built in tempDir and copied over ProjectName only once it is
                // complete, so a failed save leaves an existing project file untouched.
                string zip = Path.Combine(tempDir, "tmp.zip");
                string ret = ZipFile.Instance.MakeZipFile(tempDir + Path.DirectorySeparatorChar, files.ToArray(), zip, 6, ProjectZipPassword, "");
                if (!string.IsNullOrEmpty(ret) || !File.Exists(zip))
                    throw new Exception("压缩工程文件失败 " + ret);
                File.Copy(zip, ProjectName, true);
            }
            catch (Exception ex)
            {
                Golobal.Log.Error("保存工程失败", ex);
                info.ErrorInfo = ex.Message;
            }
            finally
            {
                try
                {
                    // A failure to delete is only logged and does not change ErrorInfo.
                    if (Directory.Exists(tempDir))
                        Directory.Delete(tempDir, true);
                }
                catch (Exception ex)
                {
                    Golobal.Log.Error("删除临时目录失败", ex);
                }
            }
            return info;
        }
    }
}
