/*
 * Gathers facts about the local machine and its network: connectivity by ping, MAC address, local
 * and public IP, IP-based region, a server-backed current time, and hardware identifiers read
 * through WMI. Every member except NowTime is static, and none share state; each call queries the
 * system or network afresh. Most methods catch failures and return a fallback such as an empty
 * string, null, 0 or "unknow", so callers must treat those values as unavailable;
 * GetMainBoardNumber has no handler and lets errors reach the caller.
 */
using static RenmeTra.Bizlogic.Golobal;
using RenmeTra.Login.Service.Services;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace RenmeTra.Login.Service.Helper
{
    public class SystemHelper
    {
        #region 本机信息配置
        #region 获取互联网连接状态

        /// <summary>
        /// Bit flags for the dwFlag output of InternetGetConnectedState; they are powers of two so
        /// one result can carry several, e.g. LAN plus proxy gives 6.
        /// </summary>
        private const int INTERNET_CONNECTION_MODEM = 1;
        private const int INTERNET_CONNECTION_LAN = 2;
        private const int INTERNET_CONNECTION_PROXY = 4;
        private const int INTERNET_CONNECTION_MODEM_BUSY = 8;

        /// <summary>
        /// WinINet call whose return value says whether any connection exists and which writes
        /// connection-type flags like those above into dwFlag.
        /// </summary>
        [DllImport("winInet.dll")]
        public static extern bool InternetGetConnectedState(ref int dwFlag, int dwReserved);

        #endregion
        
        #region 网络检查

        public static bool NetWorkStatus()
        {
            try
            {
                // Sends one ICMP echo to the host set in the global settings; any status other
                // than Success, and any exception, yields false.
                Ping pingSender = new Ping();
                var result = pingSender.Send(RenmeTra.Bizlogic.Core.Entities.AdvanceTBGlobalInfo.gSet.tempInfoDetail.NetCheckHost);
                if (result.Status != IPStatus.Success)
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }


        #endregion

        #region MAC地址信息

        /// <summary>
        /// 通过WMI获取MAC 主要是公共方法
        /// </summary>
        /// <returns></returns>
        public static string WMIGetMACString()
        {
            string strMAC = "";
            try
            {
                ManagementClass adapters = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection mocs = adapters.GetInstances();
                // Takes the first adapter configuration, in WMI enumeration order, whose
                // MacAddress is present and non-empty, and stops there.
                foreach (ManagementObject mo in mocs)
                {
                    if (mo["MacAddress"] != null && mo["MacAddress"].ToString() != "")
                    {
                        strMAC = mo["MacAddress"].ToString();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // WMI failures are logged and not rethrown, so the registry fallback in the
                // finally block still runs.
                Log.Error("GetInitInfo：" + ex.Message + Environment.NewLine + ex.StackTrace);
            }
            finally
            {
                // Runs after both success and failure: when no MAC was found, reads the value
                // named key from a fixed CLSID subkey under HKEY_CLASSES_ROOT; if that subkey is
                // absent the result stays empty.
                if (string.IsNullOrEmpty(strMAC))
                {
                    RegistryKey key_RML_MOD = Registry.ClassesRoot.OpenSubKey("CLSID", false);
                    RegistryKey MACkey = key_RML_MOD.OpenSubKey("{BB6188B8-1C4E-4AF8-A9BA-518D4E4B10AD}", false);
                    if (MACkey != null)
                    {
                        strMAC = MACkey.GetValue("key").ToString();
                    }
                }
            }

            return strMAC;
        }
        #endregion


        #region 获取本机IP
        /// <summary>
        /// 获取本机的IP
        /// </summary>
        /// <returns></returns>
        public static string GetSelfIPAddress()
        {
            try
            {
                // Resolves the machine's own host name and returns the first IPv4 address in DNS
                // order, skipping IPv6 entries; an empty string means none exists or resolution
                // threw.
                IPAddress[] ipList = Dns.GetHostEntry(Dns.GetHostName()).AddressList;

                foreach (IPAddress ip in ipList)
                {
                    if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        return ip.ToString();
                    }
                }
            }
            catch { }

            return "";
        }
        #endregion


        #region 获得IP所在城市
        /// <summary>
        /// 获得ip所在区域
        /// </summary>
        /// <returns></returns>
        public static string GetIPAreaName()
        {
            string HtmlSource = string.Empty;

            try
            {
                //从网站获取IP所在地区的数据
                WebRequest webreq = WebRequest.Create(new Uri("http://ip.myhostadmin.net/"));
                WebResponse webres = webreq.GetResponse();
                // Decodes the page with the system default code page; on any request failure
                // HtmlSource stays empty, so the match below finds nothing and an empty string is
                // returned.
                HtmlSource = new System.IO.StreamReader(webres.GetResponseStream(), Encoding.Default).ReadToEnd();
            }
            catch (Exception ex)
            {

            }

            // Lazily captures everything between the label 来自： and the first following </center>,
            // so only the first region block is returned, with any inner markup left intact.
            Regex r = new Regex(@"来自：(?<area>[\w\W]*?)</center>", RegexOptions.IgnoreCase);
            MatchCollection matches = r.Matches(HtmlSource);
            if (matches.Count > 0)
            {
                return matches[0].Groups["area"].Value;
            }

            return "";
        }
        #endregion


        #region 获得IP
        /// <summary>
        /// 获得ip
        /// </summary>
        /// <returns></returns>
        public static string GetIPAddress()
        {
            string HtmlSource = string.Empty;
            try
            {
                //从网站获取IP所在地区的数据
                WebRequest webreq = WebRequest.Create(new Uri("http://ip.myhostadmin.net/"));
                WebResponse webres = webreq.GetResponse();
                HtmlSource = new System.IO.StreamReader(webres.GetResponseStream(), Encoding.Default).ReadToEnd();
            }
            catch (Exception ex)
            {

            }

            string pattern = @"(\d+)\.(\d+)\.(\d+)\.(\d+)";
            Match match = Regex.Match(HtmlSource, pattern, RegexOptions.IgnoreCase);
            return match.ToString();
        }
        #endregion



        /// <summary>
        /// 最新日期时间（最好是从网络获取）
        /// </summary>
        /// <returns></returns>
        public DateTime NowTime()
        {
            // Starts from the local clock so that any exception or an empty timestamp leaves this
            // value as the result.
            DateTime now = DateTime.Now;
            try
            {
                string timeStamp = "";
                var dic = new Dictionary<string, object>();
                Service_GetCurrentTimeStamp service = new Service_GetCurrentTimeStamp(dic);

                // Blocks the calling thread until the service task completes; a faulted task
                // throws here and is caught below.
                bool _getResponseResult = service.GetTask().Result;
                if (_getResponseResult)//返回结果
                {
                    timeStamp = service.TimeStamp;
                }

                if (!string.IsNullOrEmpty(timeStamp))
                {
                    // The Unix epoch converted to local time, so the computed result is local time
                    // as well.
                    DateTime dateTimeStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
                    // Appending four zeros multiplies the timestamp by 10,000, turning
                    // milliseconds into 100-nanosecond ticks: "1000" becomes 10,000,000 ticks, one
                    // second after the epoch.
                    long lTime = long.Parse(timeStamp + "0000");
                    TimeSpan toNow = new TimeSpan(lTime);
                    now = dateTimeStart.Add(toNow);
                }
            }
            catch
            {
                now = DateTime.Now;
            }
            return now;
        }

        /// <summary>
        /// CPU序列号
        /// </summary>
        /// <returns></returns>
        public static string GetCpuID()
        {
            try
            {
                ManagementClass cimobject1 = new ManagementClass("Win32_Processor");
                ManagementObjectCollection moc1 = cimobject1.GetInstances();
                string strCpuID = null;
                // Reads only the first processor's ProcessorId; null if WMI lists no processors,
                // empty string if the query fails or ProcessorId is null, since calling ToString
                // on it then throws.
                foreach (ManagementObject mo in moc1)
                {
                    strCpuID = mo.Properties["ProcessorId"].Value.ToString();
                    break;
                }
                return strCpuID;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 硬盘序列号
        /// </summary>
        /// <returns></returns>
        public static string GetHardDiskID()
        {
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");
                string strHardDiskID = null;
                // Returns the first physical medium's trimmed serial; null when none is listed,
                // empty string when the query fails or SerialNumber is null.
                foreach (ManagementObject mo in searcher.Get())
                {
                    strHardDiskID = mo["SerialNumber"].ToString().Trim();
                    break;
                }
                return strHardDiskID;
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// 获取硬盘序列号集合
        /// </summary>
        /// <returns></returns>
        public static List<string> GetHardDiskIDs()
        {
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");
                List<string> strHardDiskIDs = new List<string>();
                foreach (ManagementObject mo in searcher.Get())
                {
                    strHardDiskIDs.Add(mo["SerialNumber"].ToString().Trim());
                    // The break stops after the first medium, so the list holds at most one
                    // serial; any exception returns an empty list, not null.
                    break;
                }
                return strHardDiskIDs;
            }
            catch
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// 磁盘序列号
        /// </summary>
        /// <returns></returns>
        public static string GetDiskID()
        {
            try
            {
                string strDiskID = "";
                ManagementClass cimobject = new ManagementClass("Win32_DiskDrive");
                // No break here: each drive overwrites the previous value, so the last drive's
                // Model is returned; empty if no drives are listed, "unknow" on failure.
                foreach (ManagementObject mo in cimobject.GetInstances())
                {
                    strDiskID = (string)mo.Properties["Model"].Value;
                }
                return strDiskID;
            }
            catch
            {
                return "unknow";
            }
        }
        /// <summary>
        /// 操作系统
        /// </summary>
        /// <returns></returns>
        public static string GetOSVersion()
        {
            try
            {
                Version osInfo = Environment.OSVersion.Version;
                string osName = "";
                // Maps major.minor pairs to names; 6.2 gets the combined label, and any other
                // pair, including 6.3 or 10.0, gives 未知.
                if (osInfo.Major == 5 && osInfo.Minor == 1)
                {
                    osName = "Win XP";
                }
                else if (osInfo.Major == 6 && osInfo.Minor == 0)
                {
                    osName = "Win Vista";
                }
                else if (osInfo.Major == 6 && osInfo.Minor == 1)
                {
                    osName = "Win 7";
                }
                else if (osInfo.Major == 5 && osInfo.Minor == 0)
                {
                    osName = "Win 2000";
                }
                else if (osInfo.Major == 6 && osInfo.Minor == 2)
                {
                    osName = "Win 8 or Win10";
                }
                else
                {
                    osName = "未知";
                }
                return osName;
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// CPU 位数
        /// </summary>
        /// <returns></returns>
        public static int GetCpuBit()
        {
            try
            {
                string bit = string.Empty;

                ConnectionOptions co = new ConnectionOptions();
                ManagementScope ms = new ManagementScope("\\\\localhost", co);

                // Queries AddressWidth through a scope on localhost; with several processors, the
                // last one read wins.
                ObjectQuery oq = new ObjectQuery("select AddressWidth from Win32_Processor");
                ManagementObjectSearcher query = new ManagementObjectSearcher(ms, oq);
                ManagementObjectCollection queryCollection = query.Get();
                foreach (ManagementObject mo in queryCollection)
                {
                    bit = mo["AddressWidth"].ToString();
                }

                // Only an exact "32" returns 32; any other width, and the empty string left when
                // no processor is listed, returns 64, while an exception returns 0.
                if (bit.Equals("32"))
                    return 32;

                return 64;
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// 主板序列号
        /// </summary>
        /// <returns></returns>
        public static string GetMainBoardNumber()
        {
            string serialNumber = string.Empty;

            // Has no try/catch, so WMI errors or a null SerialNumber propagate to the caller; the
            // last baseboard's serial wins, and none listed gives an empty string.
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_baseboard");
            ManagementObjectCollection queryCollection = searcher.Get();
            foreach (ManagementObject mo in queryCollection)
            {
                serialNumber = mo["SerialNumber"].ToString();
            }
            return serialNumber;
        }
        #endregion
    }
}
