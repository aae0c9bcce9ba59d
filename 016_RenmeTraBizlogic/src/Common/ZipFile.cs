/*
 * Creates and extracts ZIP archives with SharpZipLib, and falls back to a bundled
 * Driver\WinRAR.exe, run as a hidden process, whenever the library path throws. MakeZipFile
 * expands the input paths into one list and writes each entry under its path relative to
 * routePath. On failure it deletes the partial archive and calls Rar. UnZipFile streams entries to
 * disk, skips any entry that resolves outside the target folder and filters by extension. On
 * failure it empties the folder, calls UnRar and then reapplies the extension filter. Both
 * directions report progress through DoProcess and share the lazily created Instance.
 */
using RenmeTra.Bizlogic.Core.Contracts;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace RenmeTra.Bizlogic.Common
{
    /// <summary>
    /// 压缩类
    /// </summary>
    /// 功能描述：文件压缩和解压
    public class ZipFile : IZipFile
    {
        /// <summary>
        /// Holds the shared instance, created on the first read of Instance; no lock guards that
        /// creation.
        /// </summary>
        private static ZipFile m_instance;

        /// <summary>
        /// 自定义进度条
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="CurrentVal"></param>
        protected void DoProcess(string msg, decimal CurrentVal)
        {
        }

        /// <summary>
        /// 单例模式-访问唯一对象
        /// </summary>
        public static ZipFile Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new ZipFile();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// 压缩文件到ZIP
        /// </summary>
        /// <param name="routePath">文件所在根目录 例："c:/文件/" 排除文件夹</param>
        /// <param name="filenameToZip">待压缩的文件名（全路径）数组 注意所在文件夹</param>
        /// <param name="Zipedfiledname">压缩后文件名</param>
        /// <param name="CompressionLevel">压缩级别</param>
        /// <param name="password">密码</param>
        /// <param name="comment">备注信息</param> 
        /// <param name="IsNeedRar">失败时是否改用WinRAR压缩</param>
        /// <param name="IsUnicodeText">支持中文</param>
        /// <returns>压缩结果</returns>
        public string MakeZipFile(string routePath, string[] filenameToZip,
                                string Zipedfiledname, int CompressionLevel, string password = "", string comment = "", bool IsNeedRar = true, bool IsUnicodeText = false)
        {
            FileStream fls = null;
            ZipOutputStream zipStream = null;
            FileStream streamToZip = null;
            try
            {
                // Accepts a drive path such as C:\out\a.zip, a UNC path starting with \\name, or
                // any path starting with "/"; a relative name such as out\a.zip fails the match,
                // so the method returns an error string without writing anything.
                Regex reg = new Regex(@"^(([a-zA-Z]:)|(\\{2}\w+)\$?)(\\(\w[\w ]*.*))|^/");
                if (!reg.Match(Zipedfiledname).Success)
                {
                    File.Delete(Zipedfiledname);
                    return "压缩文件的路径有误!";
                }

                //如果目标文件是根路径下的文件，或者在目标文件夹里压缩
                List<string> files = new List<string>(filenameToZip);
                // Each directory path is dropped from the list, and the list is then handed by
                // reference to DirectoryOpi.GetListFiles together with that path, so the loop
                // walks the caller's array while the list changes.
                foreach (string file in filenameToZip)
                {
                    if (Directory.Exists(file))
                    {
                        files.Remove(file);
                    }
                    DirectoryOpi.GetListFiles(file, ref files);
                }
                // Create replaces an existing file, so no bytes of an older, longer archive stay behind.
                using (fls = File.Open(Zipedfiledname, FileMode.Create))
                {
                    using (zipStream = new ZipOutputStream(fls))
                    {
                        if (password != null && password.Length > 0)
                        {
                            zipStream.Password = password;
                        }
                        if (comment != null && comment.Length > 0)
                        {
                            zipStream.SetComment(comment);
                        }
                        zipStream.SetLevel(CompressionLevel);
                        string file = "";
                        // Every path must begin with routePath, because each entry name is the
                        // path with that prefix cut off; with routePath "c:/文件/", the path
                        // "c:/文件/a/b.txt" becomes the entry "a/b.txt".
                        for (int f = 0; f < files.Count; f++)
                        {
                            file = files[f];

                            if (Directory.Exists(file))
                            {
                                // The trailing "/" marks the entry as a folder in the ZIP, and no
                                // data is written for it.
                                ZipEntry eFile = new ZipEntry(file.Substring(routePath.Length) + "/");
                                zipStream.PutNextEntry(eFile);
                            }
                            else
                            {
                                using (streamToZip = File.OpenRead(file))
                                {
                                    long fileSize = streamToZip.Length;
                                    //压缩后文件名中不应包含目标文件系统绝对目录
                                    ZipEntry entry = new ZipEntry(file.Substring(routePath.Length));
                                    entry.DateTime = DateTime.Now;
                                    entry.Size = fileSize;
                                    entry.IsUnicodeText = IsUnicodeText;
                                    zipStream.PutNextEntry(entry);
                                    //将内容写入待压缩文件
                                    if (!reg.Match(Zipedfiledname).Success)
                                    {
                                        File.Delete(Zipedfiledname);
                                        return "压缩文件目标路径不存在!";
                                    }

                                    // 记数已压缩大小
                                    int sumLen = 0;

                                    // Uses a 5 MB read buffer, so most files are copied in one or
                                    // two reads.
                                    byte[] buffer = new byte[5242880];
                                    int length = 0;
                                    // The last Read returns 0, and the Write of zero bytes that
                                    // follows does nothing before the loop ends.
                                    do
                                    {
                                        length = streamToZip.Read(buffer, 0, buffer.Length);
                                        zipStream.Write(buffer, 0, length);
                                        sumLen += length;

                                        if (fileSize != 0)
                                        {
                                            // sumLen and fileSize are integers, so the quotient is
                                            // 0 until the whole file is read and then 1. With 4
                                            // files, finishing file f=1 reports (1+1)*100/4 = 50.
                                            decimal lastVla = (decimal)(sumLen / fileSize);
                                            DoProcess("压缩文件中...", ((f + lastVla) * 100) / files.Count); //已压缩大小 / 总获得大小
                                        }
                                    } while (length > 0);
                                    streamToZip.Close();
                                }
                            }
                        }
                        // Finish writes the ZIP central directory; without it the archive cannot
                        // be read.
                        zipStream.Finish();
                        zipStream.Close();
                    }
                    fls.Close();
                }
                return "";
            }
            catch (Exception ex)
            {
                // On any failure the partial archive is deleted and, if IsNeedRar is set, WinRAR
                // is tried. "" is returned only when an archive was made.
                Golobal.Log.Error("压缩文件失败：", ex);
                File.Delete(Zipedfiledname);
                if (IsNeedRar)
                    Rar(routePath, filenameToZip, Zipedfiledname, password);
                // The expanded file list is not passed to Rar: it gets the caller's original
                // array, so success depends only on whether WinRAR produced the file.
                return File.Exists(Zipedfiledname) ? "" : "压缩文件失败：" + ex.Message;
            }
            finally
            {
                DoProcess("压缩文件已完成，请稍候", 100);
                GC.Collect();
            }
        }

        /// <summary>
        /// 压缩文件到ZIP
        /// </summary>
        /// <param name="routePath">文件所在根目录 例："c:/文件/" 排除文件夹</param>
        /// <param name="filenameToZip">待压缩的文件名（全路径）数组 注意所在文件夹</param>
        /// <param name="Zipedfiledname">压缩后文件名</param>
        /// <param name="password">密码</param>
        public void Rar(string routePath, string[] filenameToZip,
                                 string Zipedfiledname, string password)
        {
            try
            {
                // The executable is expected in a Driver folder under the application base
                // directory.
                string ri = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Driver\\WinRAR.exe");
                string Argum =
                " A -afzip " + QuoteArgument(Zipedfiledname);
                if (!string.IsNullOrEmpty(password))
                {
                    // With a password the arguments become A -afzip "-pSECRET" "archive" followed
                    // by the files; the -p switch is quoted together with its value.
                    Argum = " A -afzip " + QuoteArgument("-p" + password) + " " + QuoteArgument(Zipedfiledname);
                }
                foreach (string file in filenameToZip)
                {
                    // Each file is passed relative to routePath; WorkingDirectory is set to
                    // routePath below, so "c:\data\a.txt" under "c:\data\" is passed as "a.txt".
                    Argum = Argum + " " + QuoteArgument(file.Substring(routePath.Length));
                }
                ProcessStartInfo info = new ProcessStartInfo();
                info.FileName = ri;
                info.Arguments = Argum;
                info.WindowStyle = ProcessWindowStyle.Hidden;
                info.WorkingDirectory = routePath;
                System.Diagnostics.Process pro = new System.Diagnostics.Process();
                pro.StartInfo = info;
                pro.Start();
                // Blocks until WinRAR exits, and its exit code is not read, so callers can only
                // check the result on disk.
                pro.WaitForExit();
                pro.Close();
            }
            catch (Exception E)
            {
                throw E;
            }
        }

        /// <summary>
        /// Passes null for allowFiles, which means every file type is extracted.
        /// </summary>
        public void UnZipFile(string zipFile, string unzipPath, string password = "")
        {
            UnZipFile(zipFile, unzipPath, null, password);
        }

        /// <summary>
        /// 解压ZIP文件
        /// </summary>
        /// <param name="zipFile">压缩文件路径</param>
        /// <param name="unzipPath">解压文件路径</param>
        /// <param name="allowFiles">允许解压文件类型</param>
        /// <param name="password">密码</param>
        public void UnZipFile(string zipFile, string unzipPath, string[] allowFiles, string password)
        {
            if (!Directory.Exists(unzipPath))
            {
                Directory.CreateDirectory(unzipPath);
            }
            // A null allowFiles becomes an empty list, and an empty list means no filter, so the
            // null check further down never applies.
            ArrayList types;
            if (allowFiles == null)
                types = new ArrayList();
            else
                types = new ArrayList(allowFiles);

            FileStream fls = null;
            ZipInputStream zipStream = null;
            FileStream fis = null;

            try
            {
                //解决winrar生成的zip只能解压前2个文件的BUG
                ZipStrings.CodePage = System.Text.Encoding.GetEncoding("gbk").CodePage;
                fls = new FileStream(zipFile, FileMode.Open, FileAccess.Read);
                zipStream = new ZipInputStream(fls);
                if (!string.IsNullOrEmpty(password))
                {
                    zipStream.Password = password;
                }

                ZipEntry theEntry;
                // Progress is measured against the archive's byte length, not against the
                // uncompressed size.
                long count = fls.Length;
                int blockSize = 5242880;
                byte[] buffer = new byte[blockSize];
                while ((theEntry = zipStream.GetNextEntry()) != null)
                {
                    // An entry named "..\x.txt" under unzipPath "C:\out" resolves to "C:\x.txt",
                    // fails IsInsideFolder and is skipped without being written.
                    string targetPath = unzipPath + Path.DirectorySeparatorChar + theEntry.Name;
                    if (!IsInsideFolder(unzipPath, targetPath))
                    {
                        continue;
                    }
                    string directoryName = Path.GetDirectoryName(targetPath);
                    string fileName = Path.GetFileName(theEntry.Name);
                    string fileExtension = Path.GetExtension(theEntry.Name);
                    if (!Directory.Exists(directoryName))
                    {
                        Directory.CreateDirectory(directoryName);
                    }
                    // Folder entries have an empty file name, so they only cause their directory
                    // to be created.
                    if (fileName != String.Empty)
                    {
                        if (fileExtension.Length > 0)
                        {
                            // Strips the dot, so ".txt" becomes "txt"; allowFiles must list
                            // extensions without dots, and ArrayList.Contains compares them
                            // case-sensitively.
                            fileExtension = fileExtension.Substring(1);
                        }
                        if ((types == null) || (types.Count <= 0) || (types.Contains(fileExtension)))
                        {
                            fis = File.Create(targetPath);
                            while (true)
                            {
                                // blockSize is reused as the read count; Read returns 0 at the end
                                // of the current entry, not at the end of the archive.
                                blockSize = zipStream.Read(buffer, 0, buffer.Length);
                                if (blockSize > 0)
                                {
                                    fis.Write(buffer, 0, blockSize);
                                }
                                else
                                {
                                    break;
                                }
                                // Example: at a stream position of 2,500,000 in a 10,000,000-byte
                                // archive, the reported progress is 25.
                                decimal process = (decimal)(zipStream.Position * 100d / count);
                                DoProcess("解析文件中...", process);
                            }
                            fis.Close();
                        }
                    }
                }
                zipStream.Close();
            }
            catch (Exception ex)
            {
                // Any failure empties and recreates unzipPath before WinRAR extracts the whole
                // archive again; files outside the allowFiles filter are then removed.
                if (fls != null)
                {
                    fls.Close();
                }
                if (zipStream != null)
                {
                    zipStream.Close();
                }
                if (fis != null)
                {
                    fis.Close();
                }
                Golobal.Log.Error("解压文件失败：" + zipFile, ex);
                DirectoryOpi.TruncateDirPath(unzipPath, false);
                DirectoryOpi.Exists(unzipPath, true);
                UnRar(unzipPath, zipFile, password);
                // WinRAR extracts everything, so this pass applies the same dot-less,
                // case-sensitive extension filter after the fact.
                foreach (string extracted in Directory.GetFiles(unzipPath, "*", SearchOption.AllDirectories))
                {
                    if (types.Count > 0 && !types.Contains(Path.GetExtension(extracted).TrimStart('.')))
                    {
                        File.Delete(extracted);
                    }
                }
            }
            finally
            {
                // The streams may already have been closed in the catch block; closing them again
                // here has no further effect.
                if (fls != null)
                {
                    fls.Close();
                }
                if (zipStream != null)
                {
                    zipStream.Close();
                }
                if (fis != null)
                {
                    fis.Close();
                }
                DoProcess("解析文件已完成，请稍候", 100);
                GC.Collect();
            }
        }

        public void UnRar(string patch, string rarName, string password)
        {
            try
            {
                string ri = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Driver\\WinRAR.exe");
                // Without a password the arguments are X -ibck -inul "archive" "target"; no
                // working directory is set, so both paths should be absolute.
                string Argum =
                "X -ibck -inul " + QuoteArgument(rarName) + " " + QuoteArgument(patch);
                if (!string.IsNullOrEmpty(password))
                {
                    // Only for this exact password string is -y added after the archive name; both
                    // password branches drop -ibck and -inul.
                    if (password == "DEFAULT_SQLZIP_PASSWORD")
                    {
                        Argum =
                "X " + QuoteArgument("-p" + password) + " " + QuoteArgument(rarName) + " -y " + QuoteArgument(patch);
                    }
                    else
                    {
                        Argum =
                "X " + QuoteArgument("-p" + password) + " " + QuoteArgument(rarName) + " " + QuoteArgument(patch);
                    }
                }
                ProcessStartInfo info = new ProcessStartInfo();
                info.FileName = ri;
                info.Arguments = Argum;
                info.WindowStyle = ProcessWindowStyle.Hidden;
                System.Diagnostics.Process pro = new System.Diagnostics.Process();
                pro.StartInfo = info;
                pro.Start();
                pro.WaitForExit();
                pro.Close();
            }
            catch (Exception E)
            {
                throw E;
            }
        }

        /// <summary>
        /// 判断路径是否位于指定目录之内
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            string root = Path.GetFullPath(baseFolder);
            // Adding the separator keeps "C:\out2\x" from matching the root "C:\out\" through a
            // plain prefix test.
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            string full = Path.GetFullPath(path);
            // The second test accepts the base folder itself; both tests ignore case.
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase)
                || string.Equals(full + Path.DirectorySeparatorChar, root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 将命令行参数用引号包裹
        /// </summary>
        private static string QuoteArgument(string value)
        {
            // Wraps the value in double quotes and escapes inner quotes with a backslash, so ab"c
            // becomes "ab\"c"; null becomes "".
            return "\"" + (value ?? string.Empty).Replace("\"", "\\\"") + "\"";
        }
    }
}
