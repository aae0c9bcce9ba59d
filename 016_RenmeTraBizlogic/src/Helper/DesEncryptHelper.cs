/*
 * Encrypts and decrypts strings with DES in ECB mode and PKCS7 padding, carrying ciphertext as
 * Base64. Both directions derive the key through AdjustKey, so passwords sharing their first eight
 * characters, or padding to the same eight, act as one key: "abc" and "abc0" both become
 * "abc00000". Any failure, including an empty password, is caught and turned into a null result.
 */
using System;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace RenmeTra.Bizlogic.Helper
{
    public class DesEncryptHelper
    {
        /// <summary>
        /// Returns the Base64 text of the encrypted UTF-8 bytes, or null after writing the error
        /// message to the console.
        /// </summary>
        public static string Encrypt(string plainText, string password)
        {
            try
            {
                // 确保密码是8字节长（将被补足到8字节）
                byte[] keyBytes = Encoding.UTF8.GetBytes(AdjustKey(password));

                using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
                {
                    // 设置加密模式和填充模式
                    des.Mode = CipherMode.ECB;
                    des.Padding = PaddingMode.PKCS7;

                    // 使用相同的密钥和IV进行加密
                    ICryptoTransform encryptor = des.CreateEncryptor(keyBytes, keyBytes);

                    byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

                    using (MemoryStream msEncrypt = new MemoryStream())
                    {
                        using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                        {
                            csEncrypt.Write(plainTextBytes, 0, plainTextBytes.Length);
                            // The final padded block is emitted only here, so reading the memory
                            // stream before this call would leave it out.
                            csEncrypt.FlushFinalBlock();
                            return Convert.ToBase64String(msEncrypt.ToArray());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("加密过程中发生错误: " + ex.Message);
                return null;
            }
        }

        // 调整密钥长度以适应DES加密要求
        private static string AdjustKey(string password)
        {
            // The exception thrown here is caught by both callers, which return null. Example:
            // "password123" becomes "password". Length counts characters, so a non-ASCII password
            // gives more than 8 UTF-8 bytes and DES rejects the key, which also ends in null.
            if (string.IsNullOrEmpty(password))
            {
                throw new ArgumentNullException("密码不能为空");
            }

            // DES密钥长度固定为8个字符（或8字节）
            if (password.Length < 8)
            {
                return password.PadRight(8, '0'); // 用'0'补足长度
            }
            else
            {
                return password.Substring(0, 8); // 截取前8位
            }
        }

        /// <summary>
        /// Reverses Encrypt by Base64-decoding, decrypting and reading the result as UTF-8. Invalid
        /// Base64, a wrong key or bad padding all return null, with nothing logged.
        /// </summary>
        public static string Decrypt(string cipherText, string password)
        {
            try
            {
                // 确保密码是8字节长（将被补足到8字节）
                byte[] keyBytes = Encoding.UTF8.GetBytes(AdjustKey(password));

                using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
                {
                    // 设置解密模式和填充模式
                    des.Mode = CipherMode.ECB;
                    des.Padding = PaddingMode.PKCS7;

                    // 使用相同的密钥和IV进行解密
                    ICryptoTransform decryptor = des.CreateDecryptor(keyBytes, keyBytes);

                    using (MemoryStream msDecrypt = new MemoryStream(Convert.FromBase64String(cipherText)))
                    {
                        using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                        {
                            using (StreamReader srDecrypt = new StreamReader(csDecrypt, Encoding.UTF8))
                            {
                                return srDecrypt.ReadToEnd();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
