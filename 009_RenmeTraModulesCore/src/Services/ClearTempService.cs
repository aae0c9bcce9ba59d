using RenmeTra.Modules.Core.Contracts;
using System;
using System.IO;

namespace RenmeTra.Modules.Core.Services
{
    public class ClearTempService : IClearTemp
    {
        /// <summary>
        /// Empties the Temp and FileTemp folders under the app directory but keeps the folders
        /// themselves.
        /// </summary>
        public void ClearTempPath()
        {
            string Temp = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp");
            EmptyFolder(Temp);
            string FileTemp = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FileTemp");
            EmptyFolder(FileTemp);
        }
        /// <summary>
        /// Clears read-only flags before deleting; IO failures on one entry are written to the
        /// console and skipped, and other exception types propagate.
        /// </summary>
        public void EmptyFolder(string pathName)
        {
            if (!Directory.Exists(pathName))
                return;
            DirectoryInfo dirinfo = new DirectoryInfo(pathName);
            foreach (FileInfo fileinfo in dirinfo.EnumerateFiles())
            {
                try
                {
                    fileinfo.IsReadOnly = false; // 解除只读属性
                    fileinfo.Delete(); // 删除文件
                }
                catch (IOException ex)
                {
                    Console.WriteLine($"删除文件时出错: {ex.Message}");
                }
            }
            foreach (DirectoryInfo subdir in dirinfo.EnumerateDirectories())
            {
                try
                {
                    // Children must be emptied first because Delete without recursion fails on a
                    // non-empty folder.
                    EmptyFolder(subdir.FullName);//递归删除子文件夹
                    subdir.Delete(); // 删除文件夹
                }
                catch (IOException ex)
                {
                    Console.WriteLine($"删除文件夹时出错: {ex.Message}");
                }
            }
        }
    }
}
