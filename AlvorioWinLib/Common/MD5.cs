/*
 * Provides string helpers: MD5 digests as lowercase hex (MD5Encrypt uses the system default
 * encoding, SecretString uses GB2312), a reversible character shift (Secret, undone by DeSecret),
 * and Encry, a 3DES encryption keyed from an MD5 of KeyGuid. Because the class shares its name
 * with the framework type, Encry has to name System.Security.Cryptography.MD5 in full.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace AlvorioWinLib.Common
{
    public class MD5
    {

        public static string DeSecret(string inStr)
        {
            var outStr = string.Empty;

            var unicodeChars = inStr.ToCharArray();

            string temp;
            var length = unicodeChars.Length;

            for (var i = 0; i < length; i++)
            {
                temp = unicodeChars[i].ToString();

                i++;

                temp = unicodeChars[i] + temp;

                // Each step reads two characters and swaps them back; (length - i + 1) / 2 equals
                // Secret's length - k offset for original index k, so "94" becomes "49" = 73, and
                // 73 - 7 - 1 = 65, 'A'.
                outStr += (char)(int.Parse(temp, System.Globalization.NumberStyles.HexNumber) - 7 - (length - i + 1) / 2);
            }
            return outStr;
        }

        /// <summary>
        /// MD5验证
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string MD5Encrypt(string str)
        {
            //判断输入的字符串是否为空
            if (string.IsNullOrEmpty(str))
            {
                // Null or empty input comes back as it was, so null in gives null out.
                return str;
            }

            //创建一个MD5CryptoServiceProvider的实例
            var md5 = new MD5CryptoServiceProvider();
            //将指定字符串的指定字节子集编码为一个字节数组
            var s = Encoding.Default.GetBytes(str);
            //计算指定字节数组的哈希值
            s = md5.ComputeHash(s);
            //设置变量来初始化字节值
            var str1 = "";
            //循环加密
            for (var i = 0; i < s.Length; i++)
            {
                // "x" drops a small byte's leading zero, so PadLeft restores two digits (0x0a
                // gives "0a"), and the 16 bytes always give 32 characters.
                str1 += s[i].ToString("x").PadLeft(2, '0');
            }

            return str1;
        }

        public static string Secret(string inStr)
        {
            var outStr = string.Empty;
            var temp = "";

            var unicodeChars = inStr.ToCharArray();
            var length = unicodeChars.Length;
            // Adds 7 plus the distance from the end, length - i, to each character code, then
            // writes the two hex digits in reverse order: a lone "A" gives 65 + 7 + 1 = 73 = 0x49,
            // stored as "94".
            for (var i = 0; i < length; i++)
            {
                //处理每一个字符，在其Unicode码上加一定的数值
                temp = (unicodeChars[i] + 7 + (length - i)).ToString("X");

                //然后对2者顺序颠倒
                outStr += temp.Substring(1, 1) + temp.Substring(0, 1);
            }
            return outStr;
        }


        public static string SecretString(string srcString)
        {
            return SecretString(srcString, Encoding.GetEncoding("GB2312"));
        }

        private static string SecretString(string srcString, Encoding encoding)
        {
            var srcbuffer = encoding.GetBytes(srcString);

            return BitConverter.ToString(new MD5CryptoServiceProvider().ComputeHash(srcbuffer)).Replace("-", "").ToLower();
        }

        public static string Encry(string str, string KeyGuid, DateTime dt)
        {
            var hash = System.Security.Cryptography.MD5.Create();
            var stream = System.Text.Encoding.UTF8.GetBytes(KeyGuid);
            var md5 = hash.ComputeHash(stream);
            var sb = new StringBuilder();
            foreach (var t in md5)
            {
                sb.Append(t.ToString("x2"));
            }
            hash.Clear();
            var key = sb.ToString();
            SymmetricAlgorithm mCSP = new TripleDESCryptoServiceProvider();
            // Same key derivation, IV, mode and padding as Trip3DES.EncryptString, so the output
            // equals Trip3DES encryption with KeyGuid as the key.
            mCSP.Key = System.Convert.FromBase64String(key);
            mCSP.IV = System.Convert.FromBase64String("tJE1fogdHrg=");
            mCSP.Mode = CipherMode.ECB;
            mCSP.Padding = PaddingMode.PKCS7;

            ICryptoTransform ct = mCSP.CreateEncryptor(mCSP.Key, mCSP.IV);

            byte[] byt = UTF8Encoding.UTF8.GetBytes(str);

            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, ct, CryptoStreamMode.Write);

            cs.Write(byt, 0, byt.Length);
            cs.FlushFinalBlock();
            cs.Close();

            mCSP.Clear();
            ct.Dispose();

            string cipherText = Convert.ToBase64String(ms.ToArray());

            ms.Close();
            return cipherText;
        }
    }
}
