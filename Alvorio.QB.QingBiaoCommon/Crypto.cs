using System;
using System.Configuration;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace Alvorio.QB.QingBiaoCommon
{
    /// <summary>
    /// AES（本地保存信息加密，如 uiset.ini 中的 UserGuid）。密钥取 appSettings 的 AesKey，未配置时取本机名，
    /// 即只在本机可解。输出为 Base64（IV 在前）。
    /// </summary>
    public class AES
    {
        private static byte[] Key()
        {
            string seed = ConfigurationManager.AppSettings["AesKey"];
            using (var sha = SHA256.Create())
            {
                return sha.ComputeHash(Encoding.UTF8.GetBytes(string.IsNullOrEmpty(seed) ? Environment.MachineName : seed));
            }
        }

        /// <param name="urlEncode">为 true 时结果再做 URL 编码</param>
        public string AESEncrypt(string text, bool urlEncode = false)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Key();
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(text ?? "");
                byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                byte[] all = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(all, 0);
                cipher.CopyTo(all, aes.IV.Length);
                string result = Convert.ToBase64String(all);
                return urlEncode ? Uri.EscapeDataString(result) : result;
            }
        }

        public string AESDecrypt(string text, bool urlEncode = false)
        {
            byte[] all = Convert.FromBase64String(urlEncode ? Uri.UnescapeDataString(text) : text);
            using (var aes = Aes.Create())
            {
                aes.Key = Key();
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(all, iv, iv.Length);
                aes.IV = iv;
                byte[] plain = aes.CreateDecryptor().TransformFinalBlock(all, iv.Length, all.Length - iv.Length);
                return Encoding.UTF8.GetString(plain);
            }
        }
    }

    /// <summary>
    /// 3DES（表单接口 params= 的报文加密）。密钥 GetSK192 取 appSettings 的 TripleDESKey（Base64 的 24 字节）。
    /// </summary>
    public static class TripleDES
    {
        public static byte[] GetSK192()
        {
            string key = ConfigurationManager.AppSettings["TripleDESKey"];
            if (string.IsNullOrEmpty(key))
            {
                throw new InvalidOperationException("未配置 TripleDESKey");
            }
            return Convert.FromBase64String(key);
        }

        /// <summary>ECB/PKCS7 加密，返回 Base64。</summary>
        public static string DES3Encrypt(byte[] data, byte[] key)
        {
            using (var des = System.Security.Cryptography.TripleDES.Create())
            {
                des.Key = key;
                des.Mode = CipherMode.ECB;
                des.Padding = PaddingMode.PKCS7;
                return Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }
    }

    public static class SysManage
    {
        /// <summary>本机是否有可用的网络连接。</summary>
        public static bool NetWorkStatus()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
