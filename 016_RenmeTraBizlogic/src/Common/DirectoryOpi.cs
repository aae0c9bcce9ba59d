/*
 * Static directory helpers: make sure a directory exists, delete one with retries, clear
 * attributes across a tree, list a tree into a caller's list, and copy trees recursively.
 * TruncateDirPath falls back on SetNotReadOnly when a delete fails. Copy, CopyExt and GetListFiles
 * each call themselves once per subdirectory. No state is kept between calls.
 */
using System.IO;
using System.Collections.Generic;

namespace RenmeTra.Bizlogic.Common
{
    public class DirectoryOpi
    {
        /// <summary>
        /// Returns false only when the directory is missing and isCreate is false. Otherwise a
        /// missing directory is created and true is returned; a failed CreateDirectory throws
        /// rather than returning false.
        /// </summary>
        public static bool Exists(string TmpPath, bool isCreate = true)
        {
            if (Directory.Exists(TmpPath)) return true;

            if (!isCreate) return false;

            Directory.CreateDirectory(TmpPath);

            return true;
        }

        /// <summary>
        /// Each failed delete raises times, so the loop gives up on the eleventh failure (times
        /// becomes 11) and leaves the directory in place. A successful delete still sleeps 100 ms
        /// before the loop checks again.
        /// </summary>
        public static void TruncateDirPath(string Path, bool isCreate = false)
        {
            var times = 0;
            while (Directory.Exists(Path))
            {
                try
                {
                    Directory.Delete(Path, true);
                }
                catch
                {
                    try
                    {
                        // Read-only entries make the recursive delete fail, so their attributes
                        // are cleared before the next try. Errors here are ignored so the retry
                        // count still advances.
                        SetNotReadOnly(Path);
                    }
                    catch { }

                    times++;
                    if (times > 10)
                    {
                        break;
                    }
                }

                System.Threading.Thread.Sleep(100);
            }
            while (!Directory.Exists(Path) && isCreate)
            {
                Directory.CreateDirectory(Path);
                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Both lists are built before anything changes and hold only descendants, so dirPath
        /// itself keeps its attributes. Subdirectories end up with no flags and files with Normal.
        /// </summary>
        public static void SetNotReadOnly(string dirPath)
        {
            string[] directories = Directory.GetDirectories(dirPath, "*.*",SearchOption.AllDirectories);
            string[] files = Directory.GetFiles(dirPath, "*.*", SearchOption.AllDirectories);

            foreach (string item in directories)
            {

                DirectoryInfo thefolder = new DirectoryInfo(item);

                thefolder.Attributes = 0;

            }
            foreach (string item in files)
            {

                FileInfo file = new FileInfo(item);
                file.Attributes = FileAttributes.Normal;

            }


        }

        /// <summary>
        /// Appends full paths to the caller's list depth-first: each subdirectory's path goes in
        /// before its own contents. A path that does not exist adds nothing.
        /// </summary>
        public static void GetListFiles(string fileName, ref List<string> fileLists)
        {
            FileSystemInfo fileInfo = new DirectoryInfo(fileName);
            if (!fileInfo.Exists)
            {
                return;
            }
            DirectoryInfo dirInfo = fileInfo as DirectoryInfo;
            if (dirInfo == null)
            {
                return;
            }
            FileSystemInfo[] infoes = dirInfo.GetFileSystemInfos();
            for (int i = 0; i < infoes.Length; i++)
            {
                FileInfo file = infoes[i] as FileInfo;
                if (file != null)
                {
                    fileLists.Add(file.FullName);
                }
                else
                {
                    fileLists.Add(infoes[i].FullName);
                    GetListFiles(infoes[i].FullName, ref fileLists);
                }
            }

        }
        /// <summary>
        /// The source folder itself is recreated under dstdir, so srcdir "src\docs" with dstdir
        /// "out" fills "out\docs". Each subfolder then recurses with that new folder as its parent.
        /// </summary>
        public static void Copy(string srcdir, string dstdir, bool overwrite = true)
        {
            string dest = Path.Combine(dstdir, Path.GetFileName(srcdir));

            if (!Directory.Exists(dest))
                Directory.CreateDirectory(dest);

             var files = Directory.GetFiles(srcdir);
            foreach (string element in files)
                File.Copy(element, Path.Combine(dest, Path.GetFileName(element)), overwrite);

            string[] dirs = Directory.GetDirectories(srcdir);
            foreach (string element in dirs)
                Copy(element, dest, overwrite);
        }
        /// <summary>
        /// Unlike Copy, this copies the contents of sourceDir straight into targetDir. Any
        /// exception is logged and swallowed, which ends that level's copy without telling the
        /// caller. Each recursive call has its own catch, so one failing subfolder does not stop
        /// its siblings.
        /// </summary>
        public static void CopyExt(string sourceDir, string targetDir, string skipExt = "",bool overwrite = true)
        {
            try
            {
                Directory.CreateDirectory(targetDir);

                var files = Directory.GetFiles(sourceDir);
                foreach (string file in files)
                {
                    // skipExt must include the dot, since Path.GetExtension returns it. With
                    // ".PDF", the file a.pdf gives ".pdf" and is skipped. An empty skipExt copies
                    // everything.
                    if (string.IsNullOrEmpty(skipExt) || Path.GetExtension(file).ToLower() != skipExt.ToLower())
                    {
                        string targetFile = Path.Combine(targetDir, Path.GetFileName(file));
                        File.Copy(file, targetFile, overwrite);
                    }

                }

                foreach (string subDir in Directory.GetDirectories(sourceDir))
                {
                    string targetDubDir = Path.Combine(targetDir, Path.GetFileName(subDir));
                    CopyExt(subDir, targetDubDir, skipExt, overwrite);
                }
            }
            catch (System.Exception ex)
            {
                Golobal.Log.Error(ex.ToString());
            }
        }
    }
}
