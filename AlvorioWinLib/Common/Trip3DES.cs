/*
 * Encrypts and decrypts UTF-8 text with 3DES in ECB mode with PKCS7 padding, producing and taking
 * Base64. The key is the lowercase hex MD5 of the caller's Key, read back as Base64. Each call
 * resets key, IV, mode and padding on the single mCSP the instance holds.
 */
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System;

namespace AlvorioWinLib.Common
{
    public class Trip3DES
    {
        string sKey;
        SymmetricAlgorithm mCSP;
        public Trip3DES()
        {
            sKey = "";
            mCSP = new TripleDESCryptoServiceProvider();
        }

        private static string GetMD5_Str(string str)
        {
            var hash = System.Security.Cryptography.MD5.Create();
            var stream = Encoding.UTF8.GetBytes(str);
            var md5 = hash.ComputeHash(stream);
            var sb = new StringBuilder();
            foreach (var t in md5)
            {
                sb.Append(t.ToString("x2"));
            }
            return sb.ToString();
        }

        public string EncryptString(string Value, string Key)
        {
            sKey = GetMD5_Str(Key);
            // The 32 hex characters are all valid Base64 and decode to 24 bytes, a full 3DES key
            // length.
            mCSP.Key = System.Convert.FromBase64String(sKey);
            mCSP.IV = System.Convert.FromBase64String("tJE1fogdHrg=");
            mCSP.Mode = CipherMode.ECB;
            mCSP.Padding = PaddingMode.PKCS7;
            ICryptoTransform ct = mCSP.CreateEncryptor(mCSP.Key, mCSP.IV);
            byte[] byt = UTF8Encoding.UTF8.GetBytes(Value);

            MemoryStream ms;
            CryptoStream cs;


            ms = new MemoryStream();
            cs = new CryptoStream(ms, ct, CryptoStreamMode.Write);

            cs.Write(byt, 0, byt.Length);
            cs.FlushFinalBlock();
            cs.Close();
            // ToArray still works on the closed MemoryStream; the ciphertext is padded to whole
            // 8-byte blocks, so 5 input bytes give 8, which is 12 Base64 characters.
            return System.Convert.ToBase64String(ms.ToArray());
        }

        public string DecryptString(string Value, string Key)
        {
            sKey = GetMD5_Str(Key);
            mCSP.Key = System.Convert.FromBase64String(sKey);
            mCSP.IV = System.Convert.FromBase64String("tJE1fogdHrg=");
            mCSP.Mode = CipherMode.ECB;
            mCSP.Padding = PaddingMode.PKCS7;
            ICryptoTransform ct = mCSP.CreateDecryptor(mCSP.Key, mCSP.IV);
            MemoryStream ms;
            // Value must be Base64, or FromBase64String throws before any decryption starts.
            byte[] byt = System.Convert.FromBase64String(Value);
            ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, ct, CryptoStreamMode.Write);
            cs.Write(byt, 0, byt.Length);
            cs.FlushFinalBlock();
            cs.Close();
            return Encoding.UTF8.GetString(ms.ToArray());
        }
    }
}
