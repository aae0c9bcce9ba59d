using System;
using AlvorioWinLib.Common;
using Xunit;

namespace Tests.Data
{
    public class CryptTests
    {
        [Fact]
        public void Encoded_text_decodes_with_its_key_only()
        {
            const string key = "Version"; // a setting name BasicDB decodes with; its MD5 has bytes below 0x10
            const string plain = "{\"PostUrl\":\"http://127.0.0.1/api/\",\"名称\":\"测试\"}";
            string cipher = new CryptData().EnCode(plain, key);
            Assert.NotEqual(plain, cipher);
            Assert.Equal(plain, new CryptData().DeCode(cipher, key));
            Assert.Equal(plain, new Trip3DES().DecryptString(new Trip3DES().EncryptString(plain, key), key));

            // A wrong key either throws CryptographicException or decodes to other text. Both
            // count as not getting the plain text back.
            string wrong;
            try
            {
                wrong = new Trip3DES().DecryptString(cipher, key + "x");
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                wrong = null;
            }
            Assert.NotEqual(plain, wrong);
        }
    }
}
