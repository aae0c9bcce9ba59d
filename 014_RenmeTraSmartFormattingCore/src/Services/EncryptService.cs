/*
 * Wraps Trip3DES string encryption and decryption, using either the shared DESKey or a key
 * supplied by the caller, and adds a check for JSON text. EncryptIniDefault combines these steps:
 * it finds every .json file under the Conf folder below the startup path, including subfolders. It
 * replaces the content of each file that parses as JSON with its encrypted text, so files already
 * encrypted, which no longer parse, are skipped on a later run.
 */
using RenmeTra.SmartFormatting.Core.Contracts;
using AlvorioWinLib.Common;
using System;
using System.IO;
using RenmeTra.SmartFormatting.Core.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenmeTra.Bizlogic.@global;

namespace RenmeTra.SmartFormatting.Core.Services
{
    public class EncryptService : IEncryptService
    {
        public string ABEncrypt(string EncryptInfo)
        {
            
            Trip3DES trip3DES = new Trip3DES();
            string res = trip3DES.EncryptString(EncryptInfo, Alvorio.TbSettingNsp.CommonFuncs.DESKey);
            return res;
        }

        /// <summary>
        /// Reads the whole file and decrypts it with apiKey instead of the shared key.
        /// </summary>
        public string ABDecrypt(string FilePath,string apiKey)
        {
            string encryptedContent = File.ReadAllText(FilePath);
            string res = new Trip3DES().DecryptString(encryptedContent, apiKey);
            return res;
        }

        public string ABDecryptStr(string DecryptInfo)
        {
            Trip3DES trip3DES = new Trip3DES();
            string res = trip3DES.DecryptString(DecryptInfo, Alvorio.TbSettingNsp.CommonFuncs.DESKey);
            return res;
        }

        /// <summary>
        /// Any JSON token counts, including a bare number or a quoted string. Blank text returns
        /// false without parsing, and any parse failure also gives false.
        /// </summary>
        public bool IsJson(string jsonText)
        {
            if (string.IsNullOrWhiteSpace(jsonText))
            {
                return false;
            }
            try
            {
                JToken token = JToken.Parse(jsonText);
                return true;
            }
            catch (JsonReaderException)
            {
                return false;
            }
            catch (Exception Ex)
            {
                return false;
            }
        }

        public void EncryptIniDefault()
        {
            var path = Environments.StartupPath + "\\Conf";
            string ext1Filter = "*.json";
            var files = Directory.GetFiles(path, ext1Filter, SearchOption.AllDirectories);
            foreach (var f in files)
            {
                var json = File.ReadAllText(f);
                if(!IsJson(json))
                {
                    continue;
                }
                json = ABEncrypt(json);
                File.WriteAllText(f,json);
            }
        }
    }
}
