/*
 * Downloads a URL's body, stores it as text at a local path, and first passes it through
 * EncryptService.ABEncrypt when IsJson says the text parses as JSON. A failed request or a
 * non-success status ends quietly with no file written, because both surface as an
 * HttpRequestException that is caught.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.IO;
using RenmeTra.SmartFormatting.Core.Contracts;
using RenmeTra.SmartFormatting.Core.Services;
using System.Text;
using Newtonsoft.Json.Linq;

namespace RenmeTra.SmartFormatting.Core.Service
{

    public class DownloadTemplate : IDownloadTemplate
    {
        public async Task DownloadFileAsync(string url, string savePath)
        {
            using (HttpClient client = new HttpClient())
            {
                try
                {
                    // 发送HTTP GET请求
                    var response = await client.GetAsync(url);
                    // Throws HttpRequestException for any non-2xx status, which the catch below
                    // absorbs, so nothing reaches the disk.
                    response.EnsureSuccessStatusCode();

                    // 读取文件内容为字符串
                    byte[] bytes = await response.Content.ReadAsByteArrayAsync();
                    // The bytes are decoded as UTF-8 whatever charset the response declares.
                    var responseContent = Encoding.UTF8.GetString(bytes);
                    // 如果是json类型的字符串进行加密
                    if (IsJson(responseContent))
                    {
                        responseContent = new EncryptService().ABEncrypt(responseContent);
                    }

                    // 将字符串写入本地文件
                    File.WriteAllText(savePath, responseContent);
                }
                catch (HttpRequestException)
                {
                }
            }
        }

        public static bool IsJson(string jsonText)
        {
            if (string.IsNullOrWhiteSpace(jsonText))
            {
                return false;
            }

            try
            {
                // Any single JSON token passes, so "42" or "true" count as JSON, while "abc"
                // throws and gives false.
                JToken parsed = JToken.Parse(jsonText);
                return true;
            }
            catch (Newtonsoft.Json.JsonReaderException)
            {
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
