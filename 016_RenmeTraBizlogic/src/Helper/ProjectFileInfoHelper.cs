/*
 * Opens and saves project packages. OpenProject unpacks an archive into a temporary folder and
 * picks out the database (.db3 or .accdb) and any saved-data zip or folder. It moves them under
 * the template path, writes file blobs stored in the database out to saveData, and reloads context
 * state from the opened project. The shared TBContext carries the file path, current project and
 * progress events between these steps and other components. SaveProject hands the template folder
 * to ZtbSaveProxy for packing, and IsInFolder checks each file or folder written from database
 * values so it stays inside saveData.
 */
using Alvorio.Data;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Core.Entities;
using static RenmeTra.Bizlogic.Core.Entities.ProcessEventArgs;
using RenmeTra.Bizlogic.Core.Entities.ProxyEntity;
using RenmeTra.Bizlogic.global;
using RenmeTra.Bizlogic.Proxy;
using System;
using System.Data;
using System.IO;

namespace RenmeTra.Bizlogic.Helper
{
    public class ProjectFileInfoHelper
    {
        /// <summary>
        /// Shared application context; OpenProject writes the project path, TBDW, current project
        /// and opened flag back into it.
        /// </summary>
        protected TBContext context;
        protected ProjectInfor m_currentProject;

        /// <summary>
        /// Path of the working database; after OpenProject it names Project.&lt;ext&gt; under the
        /// template path, and ExecuteNonQuery opens this file.
        /// </summary>
        public string ProjectFile = "";
        public ProjectFileInfoHelper(TBContext Context)
        {
            context = Context;
        }
        public ProjectInfor CurrentProject
        {
            get
            {
                return m_currentProject;
            }
            set
            {
                m_currentProject = value;
            }
        }
        /// <summary>
        /// 通过本地文件打开工程
        /// </summary>
        /// <param name="FileName"></param>
        /// <returns></returns>
        public virtual bool OpenProject(string FileName)
        {
            try
            {
                context.ProjectFilePathName = FileName;
              
                // The temporary folder is emptied first so that leftovers from an earlier project
                // cannot match the file scan below.
                var context_file_path = Environments.FileTmpPath;
                DirectoryOpi.TruncateDirPath(context_file_path,true);
                try
                {
                    // Any unzip failure is reported as a damaged file, with the original error
                    // kept as the inner exception.
                    context.ZipFile.UnZipFile(FileName, context_file_path, "AlvorioTB");
                }
                catch (Exception ex)
                {
                    throw new Exception("文件已经损坏!",ex);
                }
                string SavePath = "";
                // Only top-level files are scanned, and when several match, the last one listed
                // wins. IndexOf > 0 treats any name containing ".zip" after its first character as
                // the saved-data archive.
                foreach (string v in Directory.GetFiles(context_file_path))
                {
                    if (v.ToLower().IndexOf(".zip") > 0)
                    {
                        SavePath = v;
                    }
                    else if (v.ToLower().EndsWith(".db3"))
                    {
                        ProjectFile = v;
                    }
                    else if (v.ToLower().EndsWith(".accdb"))
                    {
                        ProjectFile = v;

                    }
                }
                // The database is worked on through a copy named with a new GUID, for example
                // x.db3 becomes <guid>.db3 in the same folder.
                if (File.Exists(ProjectFile))
                {
                    string name = Path.GetFileNameWithoutExtension(ProjectFile);
                    string aimFile = ProjectFile.Replace(name, Guid.NewGuid().ToString());
                    File.Copy(ProjectFile, aimFile);
                    ProjectFile = aimFile;
                }
                
                // With no archive, saved data is looked for as a saveData folder inside the
                // unpacked content.
                if (string.IsNullOrEmpty(SavePath))
                {
                    SavePath = context_file_path + "\\saveData";
                }
                ProjectDB2<ProjectInfor> db = new ProjectDB2<ProjectInfor>(ProjectFile);
                // The project record is the ProjectInfor row with ID 1; its entity becomes the
                // current project and supplies TBDW.
                var proj = db.GetCommonDataRow("ProjectInfor", new DataField("ID", typeof(string), 1));
                proj.Init();
                m_currentProject = proj.POCO_Entity;
                context.TBDW = m_currentProject.TBDW;
                if (m_currentProject != null)
                {
                    context.ProjectFileInfo.CurrentProject = m_currentProject;
                }
              
                context_file_path = Environments.TemplatePath;
                DirectoryOpi.Exists(Environments.TemplateSavaPath, true);
                DirectoryOpi.Exists(Environments.TemplateTmpPath, true);
                // The database gets a fixed name that keeps its extension, for example
                // Project.db3, inside the template folder emptied below.
                string NewProjectFile = "Project" + Path.GetExtension(ProjectFile);
                //清空模板目录下的文件
                DirectoryOpi.TruncateDirPath(context_file_path,true);
                //创建新的名称并将工程文件移到至临时目录中
                File.Move(ProjectFile, context_file_path + "\\" + NewProjectFile);
                // A saved-data archive is renamed to saveDate.zip in the template folder, unpacked
                // into saveData with an empty password, then deleted. A saved-data folder is
                // instead copied in after TruncateDirPath runs on saveData.
                if (!string.IsNullOrEmpty(SavePath) && SavePath.ToLower().IndexOf(".zip") > 0)
                {
                    if (FileOpi.Exists(SavePath))
                    {
                        FileOpi.Delete(context_file_path + "\\saveDate.zip");
                        File.Move(SavePath, context_file_path + "\\saveDate.zip");
                        try
                        {
                            context.ZipFile.UnZipFile(context_file_path + "\\saveDate.zip", context_file_path + "\\saveData", "");
                            File.Delete(context_file_path + "\\saveDate.zip");
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                    }
                }
                else if (Directory.Exists(SavePath))
                {
                    DirectoryOpi.TruncateDirPath(context_file_path + "\\saveData", false);
                    DirectoryOpi.Copy(SavePath, context_file_path, true);
                }
                FileOpi.Delete(ProjectFile); //删除用户缓存文件
                // ProjectFile must name the moved database before SwitchDBToFileMode runs, because
                // its ExecuteNonQuery calls open whatever file ProjectFile names.
                ProjectFile = Environments.TemplatePath + "\\" + NewProjectFile;//切换数据库文件路径
                ProjectDB pdb = new ProjectDB(ProjectFile);
                var project_db = pdb.GetProjectDB();
                DirectoryOpi.Exists(context_file_path + "\\tmp", true);
                DirectoryOpi.Exists(context_file_path + "\\saveData\\Tech", true);
                context.ProjectFileInfo.ProjectFile = ProjectFile;
                // Blobs are written out while project_db is still open, and the connection is
                // closed before the basic info and bill-list contexts reload from the current
                // project.
                SwitchDBToFileMode(project_db, context_file_path);
                project_db.CloseConn();
                //初始化基础信息对象
                context.BasicDB.ReloadBasinInfo(context.DQInfo, context.ProjectFileInfo.CurrentProject.UseZBTempCode);
                //初始化清单
                context.QDContext.QDInit(context.ProjectFileInfo.CurrentProject);//清单使用的行业类型和所属地区与工程相同

                context.IsOpened = true;
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on both success and failure, so the progress display is always ended.
                context.FireProcessEnd();
            }
        }

        /// <summary>
        /// Returns false when the working database is missing or the proxy reports an error; errors
        /// are logged rather than thrown. The proxy gets a fresh GUID folder under the temporary
        /// path to work in.
        /// </summary>
        public virtual bool SaveProject(string ProjectName)
        {
            ProjectFile = context.ProjectFileInfo.ProjectFile;
            var type = context.ProjectFileInfo.IsAutoSaveProject ? SowType.Auto : SowType.None;
            context.FireInitProcessBar("保存工程中...", 0, 100, type, false, "");
            // This early exit ends the progress bar itself, because it returns before the try
            // whose finally would do so.
            if (!File.Exists(ProjectFile))
            {
                context.FireProcessEnd();
                return false;
            }
            try
            {
                var proxy = new ZtbSaveProxy();
                var temp_d = Environments.FileTmpPath + "\\" + Guid.NewGuid().ToString();
                SaveInfo info = proxy.SaveProject(ProjectName, ProjectFile, temp_d, Environments.TemplatePath);

                if (!string.IsNullOrEmpty(info.ErrorInfo))
                {
                    throw new Exception(info.ErrorInfo);
                }

                return true;

            }
            catch (Exception ex)
            {
                Golobal.Log.Error("保存出错", ex);
                return false;
            }
            finally
            {
                context.FireDoProcess("保存工程", 100, "");
                context.FireProcessEnd();
            }
        }

        /// <summary>
        /// 将数据库中存储的文件数据切换为目录中的文件
        /// </summary>
        /// <param name="db"></param>
        /// <param name="TmpPath"></param>
        protected virtual void SwitchDBToFileMode(DB db,string TmpPath)
        {
            
            string path = TmpPath + "\\saveData";
            // Each TBFiles row targets saveData, or saveData\<FileGuid> when a guid is set. For
            // example, guid g1 and RealName a.doc give saveData\g1\a.doc and
            // saveData\g1\a.doc.pdf.
            foreach (DataRowView drv in db.ExecuteDataView("select ID,FileName,RealName,FileGuid,BinFile,PDFFile from TBFiles order by ZBDYTimes desc"))
            {
                string p = string.IsNullOrEmpty(drv["FileGuid"].ToString()) ? path : (path + "\\" + drv["FileGuid"].ToString());
                // The folder is checked with a trailing separator so that an empty FileGuid, which
                // makes p equal saveData itself, still passes. Rows whose folder or file would
                // resolve outside saveData are skipped.
                if (!IsInFolder(path, p + "\\") || !IsInFolder(path, p + "\\" + drv["RealName"]))
                {
                    continue;
                }
                DirectoryOpi.Exists(p, true);
                var file_data = drv["BinFile"] as byte[];
                //切换文件
                if (file_data != null && file_data.Length > 0)
                {
                    File.WriteAllBytes(p + "\\" + drv["RealName"], file_data);
                    // Once a blob is on disk, its column is set to null, so the file is then kept
                    // only on disk.
                    ExecuteNonQuery("update TBFiles set BinFile=null where ID=@ID", new { ID = drv["ID"] });
                }
                else if (!string.IsNullOrEmpty(drv["FileGuid"].ToString()))//目前先兼容4.2的电子文件切换
                {
                    // A row with a guid but no blob follows the layout where the file sits
                    // directly in saveData. That file is moved into its guid folder unless the
                    // folder already has it.
                    if (!File.Exists(p + "\\" + drv["RealName"]))
                    {
                        if (IsInFolder(path, path + "\\" + drv["RealName"]) && File.Exists(path + "\\" + drv["RealName"]))
                        {
                            FileOpi.Move(path + "\\" + drv["RealName"], p + "\\" + drv["RealName"]);
                        }
                    }
                }
                 file_data = drv["PDFFile"] as byte[];
                if (file_data != null && file_data.Length > 0 && IsInFolder(path, p + "\\" + drv["RealName"] + ".pdf"))
                {
                    File.WriteAllBytes(p + "\\" + drv["RealName"] + ".pdf", file_data);
                    ExecuteNonQuery("update TBFiles set PDFFile=null where ID=@ID", new { ID = drv["ID"] });
                }
            }
            //初步切换科企环目录下的数据
            foreach(DataRowView drv in db.ExecuteDataView("select * from TBFileForm where DisplayType=11"))
            {
                string TableName = drv["FileName"].ToString();
                string FileCatalog = drv["FileCatalog"].ToString();
                int count = db.ExecuteToInt("select count(*) from TBFiles where RealName=@RealName and FileCatalog=@FileCatalog", new { RealName = TableName, FileCatalog = FileCatalog });
                if (count > 0)
                {
                    if (!IsInFolder(path, path + "\\" + TableName + "库")
                        || !IsInFolder(path, path + "\\" + FileCatalog + "\\" + TableName)
                        || !IsInFolder(path, path + "\\" + TableName))
                    {
                        continue;
                    }
                    string filePath = path + "\\" + TableName + "库";
                    DirectoryOpi.Exists(filePath, true);
                    string oldPath = path + "\\" + FileCatalog + "\\" + TableName;
                    if (!File.Exists(oldPath)) oldPath = path + "\\" + TableName;
                    if (File.Exists(oldPath))
                    {
                        // Read, convert or write errors for one form are ignored, and the loop
                        // moves on.
                        try
                        {
                            DataTable dt = new DataTable();
                            dt.ReadXml(oldPath);
                            
                            // Only XML that still holds a bin column is converted. GetLHTTable
                            // writes the images into the <name>库 folder, and the path table it
                            // returns is written with schema to the catalog path, even when the
                            // source came from the fallback location.
                            if (dt.Columns.Contains("bin"))
                            {

                                DataTable lhdt = GetLHTTable(filePath, oldPath);
                                MemoryStream m = new MemoryStream();

                                lhdt.WriteXml(m, XmlWriteMode.WriteSchema);
                                m.Position = 0;
                                byte[] file_data = new byte[m.Length];
                                m.Read(file_data, 0, file_data.Length);
                                File.WriteAllBytes(path + "\\" + FileCatalog + "\\" + TableName, file_data);
                            }
                        }
                        catch { }
                    }
                }

               
            }
        }

        /// <summary>
        /// 导出联合体库数据
        /// </summary>
        /// <returns></returns>
        public DataTable GetLHTTable(string saveFilePath, string path)
        {
            // A file that cannot be read as XML leaves dtt empty, so the result has no rows.
            DataTable dtt = new DataTable();
            try
            {
                dtt.ReadXml(path);
            }
            catch (Exception)
            {
               
            }
            DataTable dt = new DataTable(); dt.TableName = "LHTXY";
            dt.Columns.Add("XH"); dt.Columns.Add("Name"); dt.Columns.Add("Path"); dt.Columns.Add("Hash");
            // Each source row needs Xh and Name columns; a missing one throws to the caller.
            for (int i = 0; i < dtt.Rows.Count; i++)
            {
                DataRow dr = dt.NewRow();
                dr["XH"] = dtt.Rows[i]["Xh"];
                string name = dtt.Rows[i]["Name"].ToString();
                // The entry with this name is stored as a .jpg file.
                if (name == "无联合体投标") name += ".jpg";
                dr["Name"] = name;

                string filePath = saveFilePath + "\\" + name;

                if (dtt.Columns.Contains("bin"))//兼容之前的字段
                {
                    byte[] data = dtt.Rows[i]["bin"] as byte[];
                    if (data != null && data.Length > 0 && IsInFolder(saveFilePath, filePath))
                        File.WriteAllBytes(filePath, data);
                }
                dr["Path"] = filePath;
                // Hash is FileOpi.HashFile of the source XML at path, the same value for every
                // row.
                dr["Hash"] = FileOpi.HashFile(path);
                dt.Rows.Add(dr);
            }
            return dt;
        }

        /// <summary>
        /// Both paths are made absolute, which resolves .. segments, and the root gains a trailing
        /// separator so saveData2 does not count as inside saveData; case is ignored. Example:
        /// saveData\..\x fails, while saveData\g1\a.doc passes.
        /// </summary>
        private static bool IsInFolder(string baseDir, string candidate)
        {
            string root = Path.GetFullPath(baseDir).TrimEnd('\\', '/') + "\\";
            string full = Path.GetFullPath(candidate);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Opens a new ProjectDB on the current ProjectFile for each call instead of reusing an
        /// open connection.
        /// </summary>
        public void ExecuteNonQuery(string sql, object param = null)
        {
            var project_db = new ProjectDB(ProjectFile);
            project_db.ExecuteNonQuery(sql, param, true);
        }
    }
}
