/*
 * File helpers: existence test, move with replacement, delete with retries, size-dependent copy,
 * SHA256 hashing through an external library, free-name generation, byte writing, a lock probe and
 * size formatting. Copy is the only instance member; it is reached through the lazily created
 * Instance. Move and Copy both rely on Delete to clear an existing destination first.
 */
using RenmeTra.Bizlogic.@global;
using System;
using System.IO;
using System.Threading;
using RenmeTra.Bizlogic.Core.Contracts;

namespace RenmeTra.Bizlogic.Common
{
    public class FileOpi : IFileOpi
    {
        static FileOpi m_instance = null;
        /// <summary>
        /// Created on first read and reused for every later read.
        /// </summary>
        public static FileOpi Instance
        {
            get
            {
                if (m_instance == null)
                    m_instance = new FileOpi();
                return m_instance;
            }
        }
        /// <summary>
        /// Null or empty paths return false without touching the disk.
        /// </summary>
        public static bool Exists(string TmpPath)
        {
            if (string.IsNullOrEmpty(TmpPath))
            {
                return false;
            }
            if (File.Exists(TmpPath))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Returns false only when the source is missing. An existing destination is deleted first
        /// because File.Move without an overwrite flag throws when the target exists. Exceptions
        /// from Delete or Move propagate.
        /// </summary>
        public static bool Move(string sourceFileName, string destFileName)
        {
            if (!File.Exists(sourceFileName)) return false;

            if (File.Exists(destFileName))
            {
                Delete(destFileName);
            }
            System.IO.File.Move(sourceFileName, destFileName);

            return true;
        }

        /// <summary>
        /// Makes up to three attempts, waiting 100 ms and clearing ReadOnly after each failure so
        /// the next attempt can succeed. Trace: times reaches 1, 2 and 3 on the three attempts, and
        /// the third failure rethrows. A missing file is a no-op.
        /// </summary>
        public static void Delete(string TmpPath)
        {
            if (File.Exists(TmpPath))
            {
                int times = 0;
                while (times++ < 3)
                {
                    try
                    {
                        File.Delete(TmpPath);
                        break;
                    }
                    catch (Exception ex)
                    {
                        Thread.Sleep(100);
                        try
                        {
                            if ((File.GetAttributes(TmpPath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                            {
                                File.SetAttributes(TmpPath, FileAttributes.Normal);
                            }
                        }
                        catch (Exception ex1)
                        { }

                        if (times == 3)
                            throw ex;
                    }
                }
            }
        }
        /// <summary>
        /// Files up to 209,715,200 bytes (200 MB) go through File.Copy with true, so an existing
        /// destination is replaced whatever overwrite says. Larger files are streamed in 10 MB
        /// chunks. A missing source throws from file.Length before any try.
        /// </summary>
        public bool Copy(string sourceFileName, string destFileName, bool overwrite = false)
        {
            FileInfo file = new FileInfo(sourceFileName);

            //小于200M 保持 
            if (file.Length <= 200 * 1024 * 1024)
            {
                File.Copy(sourceFileName, destFileName, true);
                return true;
            }

            // Only this path honours overwrite. Without it, an existing destination makes
            // FileMode.CreateNew throw, which the catch logs before returning false.
            if (overwrite)
            {
                Delete(destFileName);
            }

            try
            {
                var fileContent = new byte[10 * 1024 * 1024];
                // FileShare.ReadWrite lets the source be read while another process still has it
                // open for writing.
                using (FileStream stream = new FileStream(sourceFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), destStream = new FileStream(destFileName, FileMode.CreateNew, FileAccess.Write))
                {
                    long currentlength = 0;
                    var readLen = 0;
                    // Reads until Read returns 0. A 205 MB file gives 20 full 10 MB chunks and
                    // then one 5 MB chunk, and readLen ensures only the filled part of the buffer
                    // is written.
                    while ((readLen = stream.Read(fileContent, 0, fileContent.Length)) > 0)
                    {
                        currentlength += readLen;

                        var completedness = (decimal)(currentlength * 100.0 / file.Length);

                        destStream.Write(fileContent, 0, readLen);//写入
                    }
                    destStream.Close();
                    stream.Close();
                }
                return true;
            }
            catch (Exception ex)
            {
                Golobal.Log.Error("复制文件失败：", ex);
                return false;
            }

        }

        /// <summary>
        /// The SHA256 mode is converted into the hash library's own enum before hashing. The
        /// returned string's format is whatever that library produces.
        /// </summary>
        public static string HashFile(string strFileName)
        {
            AlvorioCaDotNet.AlvorioCAType.EpCreateTBFileHashMode epCreateTBFileHashMode =
                (AlvorioCaDotNet.AlvorioCAType.EpCreateTBFileHashMode)(AlvorioWinLib.Common.CryptData.GetFileHashMode(AlvorioWinLib.Common.CryptData.HashMode.SHA256));

            return AlvorioCaDotNet.ComFunction.HashFile(strFileName, epCreateTBFileHashMode);
        }

        /// <summary>
        /// The stem is the name before the last dot, unless the dot is the first character, and is
        /// cut to 50 characters. If the path is taken, "(1)", "(2)" and so on are tried in turn. If
        /// report.pdf and report(1).pdf exist, the result is report(2).pdf. After truncation the
        /// shortened path is returned even when the original was free.
        /// </summary>
        public static string GetAvailableFileName(string AbsoluteFullFileName)
        {
            FileInfo FI = new FileInfo(AbsoluteFullFileName);
            string fileName = FI.Name;
            if (FI.Name.LastIndexOf('.') > 0)
                fileName = FI.Name.Substring(0, FI.Name.LastIndexOf('.'));
            if (fileName.Length > 50)
            {
                fileName = fileName.Substring(0, 50);
                AbsoluteFullFileName = Path.Combine(FI.DirectoryName, fileName + FI.Extension);
                FI = new FileInfo(AbsoluteFullFileName);
            }
            if (!FI.Exists)
                return AbsoluteFullFileName;
            int n = 0;
            string newName;
            do
            {
                n++;
                newName = Path.Combine(FI.DirectoryName, fileName + "(" + n.ToString() + ")" + FI.Extension);
            } while (File.Exists(newName));
            return newName;
        }

        /// <summary>
        /// 把Byte[]写到本地硬盘上去
        /// </summary>
        public static bool WriteByteToFile(Byte[] pReadByte, string fileName)
        {
            FileStream pFileStream = null;

            try
            {
                // FileMode.Create truncates an existing file. Any exception yields false, and the
                // finally block closes the stream in both cases.
                pFileStream = new FileStream(fileName, FileMode.Create);
                pFileStream.Write(pReadByte, 0, pReadByte.Length);
            }
            catch
            {
                return false;
            }
            finally
            {
                if (pFileStream != null)
                {
                    pFileStream.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// 检测文件是否被占用
        /// </summary>
        /// <param name="techFilePath">文件路径（全路径）</param>
        /// <returns>1：占用0：没占用</returns>
        public static bool IsFileOccupied(string[]techFilePath)
        {
            // FileShare.None fails while any other handle is open, and the first path that cannot
            // be opened returns true. A missing or unreadable file also counts as occupied. An
            // empty array returns false.
            foreach (string path in techFilePath)
            {
                FileStream stream = null;

                try
                {
                    stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None);
                }
                catch
                {
                    return true;
                }
                finally
                {
                    if (stream != null)
                    {
                        stream.Close();
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 把文件大小（以Byte为单位）转换成用“KB、MB”表示的字符串
        /// </summary>
        /// <returns>文件字符串</returns>
        public static string getFileSizeStr(long FileSize)
        {
            string FileSizeStr = "";
            // Thresholds are powers of 1024, and "0.##" keeps at most two decimals with trailing
            // zeros dropped. 1536 gives "1.5KB", 1048576 gives "1MB", and 500 gives "500B".
            if (FileSize >= 1024L * 1024L * 1024L)//1073741824L
            {
                FileSizeStr = ((double)FileSize / 1073741824D).ToString("0.##") + "GB";
            }
            else if (FileSize >= 1024 * 1024)//1048576
            {
                FileSizeStr = ((double)FileSize / 1048576D).ToString("0.##") + "MB";
            }
            else if (FileSize >= 1024)
            {
                FileSizeStr = ((double)FileSize / 1024D).ToString("0.##") + "KB";
            }
            else
            {
                FileSizeStr = FileSize.ToString() + "B";
            }

            return FileSizeStr;
        }
    }
}
