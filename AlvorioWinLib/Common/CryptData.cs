/*
 * Picks a cipher family from the IsGmCipher app setting: when it equals exactly "True", the
 * GMCryptoUti SM3/SM4 helpers are used, otherwise MD5, 3DES and Trip3DES. The setting is checked
 * on each call, and a missing key or a value such as lower-case "true" selects the non-GM path.
 * EncodeJson and DecodeJson pair up through a wrapper object read into ParamInfo, while DecodeNode
 * decrypts with SM4 using byte material supplied by the caller.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Configuration;
using Newtonsoft.Json;

namespace AlvorioWinLib.Common
{
    public class CryptData
    {
        public enum HashMode
        {
            SHA1 = 0,
            MD5 = 1,
            SHA256 = 2,
            SM3 = 3
        }
        /// <summary>
        /// Returns the enum value as an int, and the GM flag overrides the requested mode:
        /// GetFileHashMode(HashMode.MD5) gives 1 normally and 3 when the flag is set.
        /// </summary>
        public static int GetFileHashMode(HashMode mode = HashMode.SHA1)
        {
            if (ConfigurationManager.AppSettings["IsGmCipher"] == "True")
            {
                return (int)HashMode.SM3;
            }
            else
            {
                return (int)mode;
            }
        }
        public string EnCode(string str, string key)
        {
            if (ConfigurationManager.AppSettings["IsGmCipher"] == "True")
            {
                return new GMCryptoUti.SM4Utils().EncryptString(str, key);
            }
            else
            {
                return new Trip3DES().EncryptString(str, key);
            }
        }

        public string DeCode(string str, string key)
        {
            if (ConfigurationManager.AppSettings["IsGmCipher"] == "True")
            {
                return new GMCryptoUti.SM4Utils().DecryptString(str, key);
            }
            else
            {
                return new Trip3DES().DecryptString(str, key);
            }
        }

        public static string Encry(string str, string KeyGuid, DateTime dt)
        {
            if (ConfigurationManager.AppSettings["IsGmCipher"] == "True")
            {
                return GMCryptoUti.SM3Digest.Encry(str, KeyGuid, dt);
            }
            return MD5.Encry(str, KeyGuid, dt);
        }
        public static string DecodeJson(string value, string key)
        {
            ParamInfo paraminfo;
            try
            {
                paraminfo = JsonConvert.DeserializeObject<ParamInfo>(value);
            }
            catch
            {
                return new Trip3DES().DecryptString(value, key);
            }
            // Only the EpPlatform mode is unpacked, through DeCode, which again picks SM4 or 3DES
            // by the flag; any other mode yields an empty string.
            if (paraminfo.mode.Equals("EpPlatform"))
            {
                return new CryptData().DeCode(paraminfo.param, key);
            }
            else
            {
                return "";
            }
        }

        public static string EncodeJson(string value, string key)
        {

            if (ConfigurationManager.AppSettings["IsGmCipher"] == "True")
            {
                // The wrapper uses single quotes and unquoted names, which Json.NET reads;
                // DecodeJson never looks at its type field.
                return "{param:'" + new CryptData().EnCode(value, key) + "',mode:'EpPlatform',type:'param'}";
            }
            else
            {
                return new CryptData().EnCode(value, key);
            }
        }

        public static string EncodeByte(byte[] bts)
        {
            if (ConfigurationManager.AppSettings["IsGmCipher"] == "True")
            {
                return new UTF8Encoding().GetString(GMCryptoUti.SM3Digest.EncryptByte(bts));
            }
            else
            {
                
                // Without the flag the result is the Base64 MD5 digest, always 24 characters for
                // the 16-byte hash.
                return Convert.ToBase64String( new MD5CryptoServiceProvider().ComputeHash(bts));
            }
        }

        public static string DecodeNode(string cipher, byte[] bysRtn, string IsEncrypt)
        {
            if (IsEncrypt == "1")
            {
                var inputByte = Convert.FromBase64String(cipher);
                // cipher must be Base64 and bysRtn at least 32 bytes long: bytes 0–15 go to
                // sm4_setkey_dec and bytes 16–31 to sm4_crypt_cbc.
                var ivByte = new byte[16];
                var keyByte = new byte[16];
                Array.Copy(bysRtn, ivByte, 16);
                Array.Copy(bysRtn, 16, keyByte, 0, 16);

                var gmSM4Con = new GMCryptoUti.SM4_Context();
                gmSM4Con.isPadding = true;
                gmSM4Con.mode = 0;
                var phSM4 = new GMCryptoUti.SM4();
                phSM4.sm4_setkey_dec(gmSM4Con, ivByte);
                var arrRtn = phSM4.sm4_crypt_cbc(gmSM4Con, keyByte, inputByte);

                var result = Encoding.UTF8.GetString(arrRtn);
                return result;
            }
            else
            {
                // Any IsEncrypt value other than "1", null included, returns the input unchanged.
                return cipher;
            }
        }
    }

    /// <summary>
    /// Holds the wrapper's three fields; the lowercase property names match its JSON keys param,
    /// mode and type.
    /// </summary>
    public class ParamInfo
    {
        private string _param;
        private string _mode;
        private string _type;
        public ParamInfo()
        {
        }
        public string param
        {
            get
            {
                return _param;
            }
            set
            {
                _param = value;
            }
        }
        public string mode
        {
            get
            {
                return _mode;
            }
            set
            {
                _mode = value;
            }
        }
        public string type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }
    }
}
