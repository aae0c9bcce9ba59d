using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml;

namespace RenmeTra.Bizlogic.Common
{
    /// <summary>
    /// 公共函数（其他部分可在本命名空间内以 partial 文件补充自己的成员）
    /// </summary>
    public static partial class ComFunction
    {
        /// <summary>
        /// 本机是否能把 Word 转成 PDF（需要 Office/WPS，只在 Windows 上有）
        /// </summary>
        public static bool CanWord2PDF => Environment.OSVersion.Platform == PlatformID.Win32NT;

        public static string EncodeBase64(this string str)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(str ?? ""));
        }

        public static string DecodeBase64(this string str)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(str ?? ""));
        }

        /// <summary>
        /// Base64 文本写入 ini 的键：'=' 在 ini 中是分隔符，换成 '#'
        /// </summary>
        public static string GetFormatIniStr(this string str)
        {
            return (str ?? "").Replace("=", "#");
        }

        public static string RevertFormatIniStr(this string str)
        {
            return (str ?? "").Replace("#", "=");
        }

        /// <summary>
        /// 32 位小写 MD5
        /// </summary>
        public static string GetMD5(string str)
        {
            using (MD5 md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(str ?? "")).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// SHA256 的十六进制字符串
        /// </summary>
        public static string ComputeHashString(byte[] data)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return string.Concat(sha.ComputeHash(data).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// 以 HMAC-SHA256(UTC 秒, secret) 生成的令牌：appKey.时间戳.签名
        /// </summary>
        public static string CreateToken(string appKey, byte[] secret)
        {
            string ts = GetUTCTime().ToString();
            using (var hmac = new HMACSHA256(secret))
            {
                string sign = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(appKey + ts)));
                return appKey + "." + ts + "." + sign;
            }
        }

        /// <summary>
        /// UTC 秒数
        /// </summary>
        public static long GetUTCTime()
        {
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        /// <summary>
        /// UTC 毫秒数
        /// </summary>
        public static long GetUTCTime_ms()
        {
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }

        public static bool IsNetConnect()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        public static string GetLoginMacAddress()
        {
            return RenmeTra.Bizlogic.Core.Common.ComFunction.GetLoginMacAddress();
        }

        public static string PostMsg(string url, byte[] data)
        {
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                return Encoding.UTF8.GetString(client.UploadData(url, "POST", data));
            }
        }

        public static string InvokePost(string url, string data, Dictionary<string, string> headers = null)
        {
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                if (headers != null)
                    foreach (var h in headers)
                        client.Headers[h.Key] = h.Value;
                return client.UploadString(url, "POST", data ?? "");
            }
        }

        public static string InvokeGet(string url)
        {
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                return client.DownloadString(url);
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct SYSTEMTIME
        {
            public ushort wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetLocalTime(ref SYSTEMTIME time);

        /// <summary>
        /// 设置系统时间（Windows），失败返回 false
        /// </summary>
        public static bool SetSysDate(DateTime dt)
        {
            try
            {
                var st = new SYSTEMTIME { wYear = (ushort)dt.Year, wMonth = (ushort)dt.Month, wDay = (ushort)dt.Day, wHour = (ushort)dt.Hour, wMinute = (ushort)dt.Minute, wSecond = (ushort)dt.Second, wMilliseconds = (ushort)dt.Millisecond };
                return SetLocalTime(ref st);
            }
            catch (Exception ex)
            {
                Golobal.Log.Error("设置系统时间失败", ex);
                return false;
            }
        }

        public static byte[] ConvertFileToByte(string path)
        {
            return File.ReadAllBytes(path);
        }

        public static void FileStreamToFile(Stream stream, string path)
        {
            using (var fs = new FileStream(path, FileMode.Create))
            {
                stream.CopyTo(fs);
            }
        }

        /// <summary>
        /// 文件是否被其他程序占用
        /// </summary>
        public static bool IsFileOpen(string path)
        {
            if (!File.Exists(path))
                return false;
            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                return true;
            }
        }

        public static void DeleteFolder(string path)
        {
            DirectoryOpi.TruncateDirPath(path, false);
        }

        /// <summary>
        /// 子节点的文本，没有时为空串
        /// </summary>
        public static string GetNodeValue(XmlNode node, string name)
        {
            return node?.SelectSingleNode(name)?.InnerText ?? "";
        }

        /// <summary>
        /// 属性或子节点的值，没有时为空串
        /// </summary>
        public static string GetElementValue(XmlNode node, string name)
        {
            if (node?.Attributes?[name] != null)
                return node.Attributes[name].Value;
            return GetNodeValue(node, name);
        }

        /// <summary>
        /// "a:1;b:2" 形式的配置转为字典
        /// </summary>
        public static Dictionary<string, string> GetMapVal(string str)
        {
            var map = new Dictionary<string, string>();
            foreach (string item in (str ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int i = item.IndexOf(':');
                if (i > 0)
                    map[item.Substring(0, i)] = item.Substring(i + 1);
            }
            return map;
        }

        public static List<string> GetSplitList(string str, char sep = ',')
        {
            return (str ?? "").Split(new[] { sep }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToList();
        }

        /// <summary>
        /// 去掉文件名中不允许的字符
        /// </summary>
        public static string ReplaceFileName(string name)
        {
            if (name == null)
                return "";
            foreach (char c in Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }))
                name = name.Replace(c.ToString(), "");
            return name.Trim();
        }

        /// <summary>
        /// XML 属性中需要转义的字符
        /// </summary>
        public static string ReplaceZhunYiFileName(string name)
        {
            return System.Security.SecurityElement.Escape(name ?? "");
        }

        /// <summary>
        /// 把 "1.2.10" 这样的序号变成可按字符串排序的 "0001.0002.0010"
        /// </summary>
        public static string ConvertToOrderXH(string xh)
        {
            return string.Join(".", (xh ?? "").Split('.').Select(p => int.TryParse(p, out int n) ? n.ToString("D4") : p));
        }

        /// <summary>
        /// 按分级序号列补齐缺少的上级节点（空白分组节点），并按序号排序
        /// </summary>
        public static DataView TransformationDV(DataView dv, string colName)
        {
            DataTable dt = dv.ToTable();
            var have = new HashSet<string>(dt.Rows.Cast<DataRow>().Select(r => r[colName].ToString()));
            foreach (string val in have.ToList())
            {
                string[] parts = val.Split('.');
                for (int i = 1; i < parts.Length; i++)
                {
                    string parent = string.Join(".", parts.Take(i));
                    if (have.Add(parent))
                    {
                        DataRow row = dt.NewRow();
                        row[colName] = parent;
                        dt.Rows.Add(row);
                    }
                }
            }
            DataTable sorted = dt.Clone();
            foreach (DataRow r in dt.Rows.Cast<DataRow>().OrderBy(r => ConvertToOrderXH(r[colName].ToString()), StringComparer.Ordinal))
                sorted.ImportRow(r);
            return sorted.DefaultView;
        }

        /// <summary>
        /// 视图中某列是否有非空值
        /// </summary>
        public static bool DataViewContainsVal(DataView dv, string colName)
        {
            return dv.Cast<DataRowView>().Any(r => r[colName] != DBNull.Value && !string.IsNullOrEmpty(r[colName].ToString()));
        }

        /// <summary>
        /// 等待任务完成（UI 线程上用 Dispatcher 推帧，保持界面响应）
        /// </summary>
        public static T AwaitByPushFrame<T>(Task<T> task)
        {
            if (!task.IsCompleted)
                PushFrameUntil(task);
            return task.GetAwaiter().GetResult();
        }

        private static void PushFrameUntil(Task task)
        {
            if (System.Windows.Application.Current != null && System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                var frame = new System.Windows.Threading.DispatcherFrame();
                task.ContinueWith(t => frame.Continue = false);
                System.Windows.Threading.Dispatcher.PushFrame(frame);
            }
        }

        /// <summary>
        /// 按文件头判断 Word 扩展名：OLE 复合文档为 .doc，其余（zip）为 .docx
        /// </summary>
        public static string GetDocprefx(string path)
        {
            byte[] head = new byte[2];
            using (var fs = File.OpenRead(path))
            {
                fs.Read(head, 0, 2);
            }
            return head[0] == 0xD0 && head[1] == 0xCF ? ".doc" : ".docx";
        }

        /// <summary>
        /// PDF 是否设置了打开密码
        /// </summary>
        public static bool CheckPDFHasPassword(string path)
        {
            try
            {
                new iTextSharp.text.pdf.PdfReader(path).Close();
                return false;
            }
            catch (iTextSharp.text.pdf.BadPasswordException)
            {
                return true;
            }
        }

        /// <summary>
        /// 文件是否为只读
        /// </summary>
        public static bool CheckFileAttributes(string path)
        {
            return (File.GetAttributes(path) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
        }

        public static int GetPDFPages(string path)
        {
            var reader = new iTextSharp.text.pdf.PdfReader(path);
            try
            {
                return reader.NumberOfPages;
            }
            finally
            {
                reader.Close();
            }
        }
    }
}
