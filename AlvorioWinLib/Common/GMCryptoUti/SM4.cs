using System;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

namespace AlvorioWinLib.Common.GMCryptoUti
{
    /// <summary>State of one SM4 (GB/T 32907) operation: mode 1 encrypts, 0 decrypts; isPadding adds/removes PKCS#7 padding.</summary>
    public class SM4_Context
    {
        public int mode = 1;

        public bool isPadding = true;

        /// <summary>
        /// Only sm4_setkey_dec sets this, and sm4_crypt_cbc reads it, so the key must be set first.
        /// </summary>
        internal byte[] key;
    }

    /// <summary>The SM4 block cipher (through BouncyCastle's SM4Engine).</summary>
    public class SM4
    {
        public void sm4_setkey_dec(SM4_Context ctx, byte[] key)
        {
            ctx.mode = 0;
            // The key is copied so that later changes to the caller's array leave the context key
            // unchanged.
            ctx.key = (byte[])key.Clone();
        }

        public byte[] sm4_crypt_cbc(SM4_Context ctx, byte[] iv, byte[] input)
        {
            // The IV must be 16 bytes, the SM4 block size.
            return Crypt(ctx, new CbcBlockCipher(new SM4Engine()), new ParametersWithIV(new KeyParameter(ctx.key), iv), input);
        }

        internal static byte[] Crypt(SM4_Context ctx, IBlockCipher cipher, ICipherParameters parameters, byte[] input)
        {
            // Without padding, the input must be a whole number of 16-byte blocks, or DoFinal
            // throws.
            BufferedBlockCipher buffered = ctx.isPadding ? new PaddedBufferedBlockCipher(cipher, new Pkcs7Padding()) : new BufferedBlockCipher(cipher);
            // Any mode other than 1 decrypts.
            buffered.Init(ctx.mode == 1, parameters);
            return buffered.DoFinal(input);
        }
    }

    /// <summary>SM4 for text: ECB with PKCS#7 padding, the key is the MD5 of the key text, the cipher text is Base64.</summary>
    public class SM4Utils
    {
        public string EncryptString(string plainText, string key)
        {
            var ctx = new SM4_Context { mode = 1, isPadding = true };
            byte[] cipher = SM4.Crypt(ctx, new SM4Engine(), new KeyParameter(Key(key)), System.Text.Encoding.UTF8.GetBytes(plainText));
            return Convert.ToBase64String(cipher);
        }

        public string DecryptString(string cipherText, string key)
        {
            var ctx = new SM4_Context { mode = 0, isPadding = true };
            // This throws for text that is not Base64, or when the padding does not check out, for
            // example under a wrong key.
            byte[] plain = SM4.Crypt(ctx, new SM4Engine(), new KeyParameter(Key(key)), Convert.FromBase64String(cipherText));
            return System.Text.Encoding.UTF8.GetString(plain);
        }

        internal static byte[] Key(string key)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                // MD5 gives 16 bytes, exactly the SM4 key length, whatever the length of the key
                // text.
                return md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(key));
            }
        }
    }
}
