/*
 * Hashes a file's contents with SHA-1, reading them through a stream rather than loading the whole
 * file, and returns the 20-byte digest as 40 lowercase hex characters without separators.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace RenmeTra.AccurateBid.Core.Common
{
    public class HashData
    {
        /// <summary>
        /// 计算SHA1
        /// </summary>
        /// <param name="filePath">上传文件地址</param>
        /// <returns></returns>
        public static string CalculateSHA1(string filePath)
        {
            using (var sha1 = SHA1.Create())
            {
                using (var fileStream = File.OpenRead(filePath))
                {
                    return BitConverter.ToString(sha1.ComputeHash(fileStream)).Replace("-", "").ToLowerInvariant();
                }
            }
        }
    }
}
