using System;
using System.Text;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Utilities.Encoders;

namespace AlvorioWinLib.Common.GMCryptoUti
{
    /// <summary>The SM3 hash (GB/T 32905): BouncyCastle's digest plus the helpers CryptData calls in GM mode.</summary>
    public class SM3Digest : Org.BouncyCastle.Crypto.Digests.SM3Digest
    {
        /// <summary>The SM3 of the bytes, as the UTF-8 bytes of its lower-case hex text.</summary>
        public static byte[] EncryptByte(byte[] data)
        {
            return Encoding.UTF8.GetBytes(Hex.ToHexString(Hash(data)));
        }

        /// <summary>
        /// GM counterpart of MD5.Encry: the text SM4-encrypted (ECB, PKCS#7) with the first 16 bytes of the SM3 of KeyGuid,
        /// as Base64. Like MD5.Encry it does not use the time.
        /// </summary>
        public static string Encry(string str, string KeyGuid, DateTime dt)
        {
            byte[] key = new byte[16];
            Array.Copy(Hash(Encoding.UTF8.GetBytes(KeyGuid)), key, 16);
            var ctx = new SM4_Context { mode = 1, isPadding = true };
            return Convert.ToBase64String(SM4.Crypt(ctx, new SM4Engine(), new KeyParameter(key), Encoding.UTF8.GetBytes(str)));
        }

        private static byte[] Hash(byte[] data)
        {
            var sm3 = new Org.BouncyCastle.Crypto.Digests.SM3Digest();
            sm3.BlockUpdate(data, 0, data.Length);
            byte[] hash = new byte[sm3.GetDigestSize()];
            sm3.DoFinal(hash, 0);
            return hash;
        }
    }
}
