/*
 * Covers two Windows file-system tasks: expanding a short 8.3 path into its long form through the
 * Win32 GetLongPathName call, and clearing the read-only flag on a file.
 */
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace RenmeTra.Bizlogic.Helper
{
    public class PathHelper
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int GetLongPathName(string shortPath, StringBuilder longPath, int bufferLength);

        /// <summary>
        /// Uses the two-call pattern: the first call, with no buffer, returns the size needed
        /// including the terminating null, and the second fills the buffer and returns the length
        /// without it. Win32Exception reads the last error because the import sets SetLastError.
        /// Null or empty input is returned unchanged.
        /// </summary>
        public static string GetLongPath(string shortPath)
        {
            if (string.IsNullOrEmpty(shortPath))
            {
                return shortPath;
            }

            // 计算所需的缓冲区大小
            int bufferLength = GetLongPathName(shortPath, null, 0);
            if (bufferLength == 0)
            {
                // 如果获取失败，抛出异常
                throw new Win32Exception();
            }

            StringBuilder longPathBuilder = new StringBuilder(bufferLength);
            int result = GetLongPathName(shortPath, longPathBuilder, bufferLength);

            // A result larger than the buffer means the required size grew between the two calls.
            if (result == 0 || result > bufferLength)
            {
                // 如果转换失败或长度超出缓冲区，抛出异常
                throw new Win32Exception();
            }

            return longPathBuilder.ToString();
        }

        /// <summary>
        /// Only the ReadOnly bit is cleared and other attributes are kept. A directory path fails
        /// File.Exists and throws.
        /// </summary>
        public static void RemoveReadOnlyAttribute(string filePath)
        {
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("文件不存在", filePath);
            }

            // 获取当前文件属性
            FileAttributes attributes = File.GetAttributes(filePath);

            // 检查文件是否具有只读属性
            if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                // 移除只读属性
                attributes &= ~FileAttributes.ReadOnly;

                // 设置新的文件属性
                File.SetAttributes(filePath, attributes);
            }
        }
    }
}
