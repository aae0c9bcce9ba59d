/*
 * Answers questions about the local machine and installed software for the business layer, reading
 * the Windows registry, the file system and the shared BasicDB settings.
 * GetInstallWordFilePathAndVersion walks a fixed series of registry keys and returns a two-element
 * array holding a version code and a WINWORD.exe path. GetInstallWordVersion and
 * GetInstallWordPath each index into that array. GetOfficeVersion turns the code, or the WPS probe
 * result, into a label, and IsAllowEdit, AllowEditMsg and GetSupportOfficePrefx build on that
 * label together with ComFunction.CanWord2PDF. The remaining methods return settings, OS and
 * component data as text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Alvorio.ZTB.QingBiao;
using RenmeTra.Bizlogic.@global;
using log4net;
using Microsoft.Win32;
using RenmeTra.Bizlogic.Common;

namespace RenmeTra.Bizlogic.Common
{
    public class SystemInfo
    {
        /// <summary>
        /// 获取office版本
        /// </summary>
        /// <returns></returns>
        public static string GetOfficeVersion()
        {
            // The Word probe runs first, so when both suites are installed the label names the
            // Word build. An exception from either probe is logged, and the method then falls
            // through to the empty string.
            try
            {
                string officeVersion = GetInstallWordVersion();
                if (!string.IsNullOrEmpty(officeVersion))
                {
                    // The two-digit code is appended to a fixed prefix. For example, code "10"
                    // gives "Office2010" and "03" gives "Office2003". IsAllowEdit and
                    // GetSupportOfficePrefx compare against these exact strings.
                    return "Office20" + officeVersion;
                }

                officeVersion = GetInstallWPSVersion();
                if (!string.IsNullOrEmpty(officeVersion))
                {
                    // GetInstallWPSVersion returns "Office" when found, so the label becomes
                    // "WPSOffice". Callers test only the "WPS" prefix.
                    return "WPS" + officeVersion;
                }
            }
            catch (Exception ex)
            {
                Golobal.Log.Error("获取当前Office版本出错", ex);
            }
            return "";
        }

        /// <summary>
        /// 获取登录时可编辑的附件
        /// </summary>
        /// <returns></returns>
        public static bool IsAllowEdit()
        {
            // When ComFunction.CanWord2PDF is false, the answer is false without any registry
            // probe.
            if (!ComFunction.CanWord2PDF)
            {
                return false;
            }
            string officeVersion = GetOfficeVersion();
            // An empty label (nothing detected) and "Office2003" are both refused. Any other
            // label, including every "WPS" one, allows editing.
            if (string.IsNullOrEmpty(officeVersion) || officeVersion == "Office2003")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取登录时可编辑的附件
        /// </summary>
        /// <returns></returns>
        public static string AllowEditMsg()
        {
            string editMsg = "";
            // The message stays empty when editing is allowed, so an empty result means allowed.
            if (!IsAllowEdit())
            {
                editMsg = "您的office版本不支持此功能，请安装Office2007及以上版本或WPS Office企业版";
            }
            return editMsg;
        }

        /// <summary>
        /// 获取已安装的最大版本的Office的版本号（13/10/07/03）
        /// </summary>
        /// <returns></returns>
        public static string GetInstallWordVersion()
        {
            // Element 0 of the probe result. It is empty when no probed key led to an existing
            // WINWORD.exe, and each call reruns the whole registry probe.
            return GetInstallWordFilePathAndVersion()[0];
        }

        /// <summary>
        /// 获取已安装的最大版本的Office的路径
        /// </summary>
        /// <returns></returns>
        public static string GetInstallWordPath()
        {
            // The path is built by appending "WINWORD.exe" directly to the registry Path value,
            // with no separator added, so that value must already end with one.
            return GetInstallWordFilePathAndVersion()[1];
        }

        /// <summary>
        /// 返回已安装的最大版本的Office的版本号（13/10/07/03）和路径
        /// </summary>
        /// <returns></returns>
        public static string[] GetInstallWordFilePathAndVersion()
        {
            // Keys are tried in a fixed order and the first one whose Path value points at an
            // existing WINWORD.exe wins. The returned array always has exactly two elements,
            // version code then path, and is {"", ""} when nothing matches.
            RegistryKey mRegistryKeyHKLM = Registry.LocalMachine;
            //Office2019
            RegistryKey officeRoot = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Office\16.0\Word");
            if (officeRoot != null)
            {
                // A missing Path value turns into File.Exists(""), which is false, so the key is
                // skipped instead of throwing. The same guard repeats for every key below.
                if (File.Exists(officeRoot.GetValue("Path") == null ? "" : officeRoot.GetValue("Path").ToString() + "WINWORD.exe"))
                {
                    // A hit under the 16.0 key is reported with code "13", so GetOfficeVersion
                    // labels it "Office2013".
                    return new string[] { "13", officeRoot.GetValue("Path").ToString() + "WINWORD.exe" };
                }
            }

            // Second place for the 16.0 key: the 32-bit registry view on the local machine, read
            // under InstallRoot.
            officeRoot = mRegistryKeyHKLM.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Office\16.0\Word\InstallRoot\");//测32位系统
            if (officeRoot != null)
            {
                if (File.Exists(officeRoot.GetValue("Path") == null ? "" : officeRoot.GetValue("Path").ToString() + "WINWORD.exe"))
                {
                    return new string[] { "13", officeRoot.GetValue("Path").ToString() + "WINWORD.exe" };
                }
            }



            //Office2013
            RegistryKey officeRoot2 = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Office\15.0\Word");
            if (officeRoot2 != null)
            {
                if (File.Exists(officeRoot2.GetValue("Path") == null ? "" : officeRoot2.GetValue("Path").ToString() + "WINWORD.exe"))
                {
                    return new string[] { "13", officeRoot2.GetValue("Path").ToString() + "WINWORD.exe" };
                }
            }
            else
            {
                // The machine-wide 15.0 key is read only when the per-user 15.0 key is absent. If
                // the per-user key exists but its path fails the file check, the search moves
                // straight on to 14.0.
                officeRoot2 = mRegistryKeyHKLM.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Office\15.0\Word\InstallRoot\");//测32位系统
                if (officeRoot2 != null)
                {
                    if (File.Exists(officeRoot2.GetValue("Path") == null ? "" : officeRoot2.GetValue("Path").ToString() + "WINWORD.exe"))
                    {
                        return new string[] { "13", officeRoot2.GetValue("Path").ToString() + "WINWORD.exe" };
                    }
                }
            }
            //Office2010
            RegistryKey officeRoot3 = mRegistryKeyHKLM.OpenSubKey(@"SOFTWARE\Microsoft\Office\14.0\Word\InstallRoot\");
            if (officeRoot3 != null)
            {
                if (File.Exists(officeRoot3.GetValue("Path") == null ? "" : officeRoot3.GetValue("Path").ToString() + "WINWORD.exe"))
                {
                    return new string[] { "10", officeRoot3.GetValue("Path").ToString() + "WINWORD.exe" };
                }
            }

            //Office2007
            RegistryKey officeRoot4 = mRegistryKeyHKLM.OpenSubKey(@"SOFTWARE\Microsoft\Office\12.0\Word\InstallRoot\");
            if (officeRoot4 != null)
            {
                if (File.Exists(officeRoot4.GetValue("Path") == null ? "" : officeRoot4.GetValue("Path").ToString() + "WINWORD.exe"))
                {
                    return new string[] { "07", officeRoot4.GetValue("Path").ToString() + "WINWORD.exe" };
                }
            }

            //Office2003
            RegistryKey officeRoot5 = mRegistryKeyHKLM.OpenSubKey(@"SOFTWARE\Microsoft\Office\11.0\Word\InstallRoot\");
            if (officeRoot5 != null)
            {
                if (File.Exists(officeRoot5.GetValue("Path") == null ? "" : officeRoot5.GetValue("Path").ToString() + "WINWORD.exe"))
                {
                    return new string[] { "03", officeRoot5.GetValue("Path").ToString() + "WINWORD.exe" };
                }
            }

            //Office2016+
            RegistryKey officeRoot6 = mRegistryKeyHKLM.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\Winword.exe\");
            // This is the last resort: the App Paths registration of WINWORD.exe. Its Path value
            // can belong to any build, so the version is read from the folder name instead of from
            // the key.
            if (officeRoot6 != null)
            {
                if (File.Exists(officeRoot6.GetValue("Path") == null ? "" : officeRoot6.GetValue("Path").ToString() + "WINWORD.exe"))
                {
                    // This fallback code is kept when parsing the folder name throws.
                    string version2 = "10";
                    try
                    {
                        string tmpVersion = officeRoot6.GetValue("Path").ToString().TrimEnd('\\');
                        // Takes the last folder segment, lowercases it and strips "office". For
                        // example, Path "C:\Program Files\Microsoft Office\Office14\" trims to
                        // "...\Office14", the segment "Office14" becomes "14", and the switch maps
                        // that to "10".
                        version2 = tmpVersion.Substring(tmpVersion.LastIndexOf("\\") + 1).ToLower().Replace("office", "");
                        switch (version2)
                        {
                            case "16":
                                version2 = "16";
                                break;
                            case "15":
                                version2 = "13";
                                break;
                            case "14":
                                version2 = "10";
                                break;
                            case "12":
                                version2 = "07";
                                break;
                            case "11":
                                version2 = "03";
                                break;
                            // A segment not listed passes through unchanged, so the lowercased
                            // folder text minus "office" becomes the code.
                            default:
                                break;
                        }
                    }
                    catch
                    { }
                    return new string[] { version2, officeRoot6.GetValue("Path").ToString() + "WINWORD.exe" };
                }
            }
            // Reached only when no key produced an existing executable; callers then get empty
            // strings, not null.
            return new string[] { "", "" };
        }

        /// <summary>
        /// 获取已安装的WPS的版本号（如果存在，会返回固定"Office"，只是为了和上面Word版本表示保持一致 2020-08-06）
        /// </summary>
        /// <returns></returns>
        public static string GetInstallWPSVersion()
        {
            // The key counts as present only if it exists and has at least one subkey. The
            // machine-wide hive is tried before the per-user one.
            RegistryKey currVersionKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Kingsoft\Office\6.0\common\");
            if (currVersionKey == null || currVersionKey.SubKeyCount == 0)
            {
                currVersionKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Kingsoft\Office\6.0\common\");
            }
            if (currVersionKey == null || currVersionKey.SubKeyCount == 0)
            {
                return "";
            }
            // The fixed "Office" text is a presence marker, not a version; GetOfficeVersion
            // prefixes it with "WPS".
            return "Office";
        }

        /// <summary>
        /// 获取已安装的WPS路径
        /// </summary>
        /// <returns></returns>
        public static string GetInstallWPSPath()
        {
            RegistryKey mRegistryKeyHKLM = Registry.LocalMachine;
            string path;
            try
            {
                // This uses the same hive order and subkey test as GetInstallWPSVersion.
                RegistryKey currVersionKey = mRegistryKeyHKLM.OpenSubKey(@"SOFTWARE\Kingsoft\Office\6.0\common\");
                if (currVersionKey == null || currVersionKey.SubKeyCount == 0)
                {
                    currVersionKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Kingsoft\Office\6.0\common\");
                }
                if (currVersionKey == null || currVersionKey.SubKeyCount == 0)
                {
                    return "";
                }


                // A missing InstallRoot value makes ToString throw, and the catch turns that into
                // an empty string. Otherwise the executable is expected under the office6
                // subfolder of that root.
                path = currVersionKey.GetValue("InstallRoot").ToString() + "\\office6\\wps.exe";

                // Returns "" rather than a path that does not exist.
                if (!File.Exists(path))
                {
                    path = "";
                }

            }
            catch
            {
                return "";
            }

            return path;
        }

        /// <summary>
        /// 旧的无版本WPS不能打开，需要获取有版本的，从文件夹里获取
        /// </summary>
        /// <returns></returns>
        public static string GetRegularWpsPath()
        {
            // Matches folder names made of four dot-separated groups of 1 to 5 digits. For
            // example, "11.1.0.1234" matches, while "11.1" or "backup" do not.
            const string matchRegular = "^\\d{1,5}\\.\\d{1,5}\\.\\d{1,5}\\.\\d{1,5}$";
            string wpsProPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Kingsoft\WPS Office\");
            // Only the per-user folder under local application data is searched, in the order the
            // file system lists its subfolders. The first versioned folder holding office6\wps.exe
            // wins.
            foreach (string versionPath in Directory.GetDirectories(wpsProPath))
            {
                if (Regex.IsMatch(Path.GetFileName(versionPath), matchRegular))
                {
                    string officePath = Path.Combine(versionPath, "office6\\");
                    // This is an exact, case-sensitive comparison with "wps.exe"; other files in
                    // office6 are ignored.
                    List<string> files = Directory.GetFiles(officePath).ToList().Where(a => Path.GetFileName(a) == "wps.exe").ToList();
                    if (files.Count > 0)
                    {
                        return files[0];
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// 获取支持的文件类型前缀
        /// </summary>
        /// <returns></returns>
        public static string GetSupportOfficePrefx()
        {
            string supportPrefx = "";
            // When CanWord2PDF is true, every branch below replaces this value, so
            // EnableAsposeConvert decides the result only when conversion is off.
            if (BasicDB.Instance.EnableAsposeConvert)
            {
                supportPrefx = "*.doc;*.docx;";
            }

            if (!ComFunction.CanWord2PDF)
            {
                return supportPrefx;
            }

            string officeVersion = GetOfficeVersion();
            // The labels accepted here are the ones GetOfficeVersion produces for codes 07, 10, 13
            // and 16, plus any WPS label. "Office2003", an empty label or an unmapped code fall to
            // the narrower list.
            if (officeVersion == "Office2007" || officeVersion == "Office2010" || officeVersion == "Office2013" ||
                officeVersion == "Office2016" || officeVersion.StartsWith("WPS"))
            {
                if (BasicDB.Instance.EnableWPSSuffix)
                {
                    supportPrefx = "*.doc;*.docx;*.xls;*.xlsx;*.wps;*.et;";
                }
                else
                {
                    supportPrefx = "*.doc;*.docx;*.xls;*.xlsx;";
                }
            }
            else
            {
                // Without a listed suite, spreadsheet types are never offered; EnableWPSSuffix
                // adds only ".wps" here.
                if (BasicDB.Instance.EnableWPSSuffix)
                {
                    supportPrefx = "*.doc;*.docx;*.wps;";
                }
                else
                {
                    supportPrefx = "*.doc;*.docx;";
                }
            }
            return supportPrefx;
        }

        /// <summary>
        /// Builds a "description|patterns" filter string. For example, prefix "*.doc;*.docx;" with
        /// otherFilter "*.pdf;" gives "支持文件类型(*.doc,*.docx,*.pdf,)|*.doc;*.docx;*.pdf;".
        /// otherFilter is appended verbatim, so it must follow the same "*.ext;" form.
        /// </summary>
        public static string GetFilter(string otherFilter)
        {
            string supportPrefx = GetSupportOfficePrefx() + otherFilter;
            return "支持文件类型(" + supportPrefx.Replace(";", ",") + ")|" + supportPrefx;
        }

        /// <summary>
        /// Uses only the Word probe and compares the raw code, so a machine with only WPS returns
        /// false, as does code "03".
        /// </summary>
        public static bool IsWordSaveAsPdf()
        {
            string officeVersion = GetInstallWordVersion();
            if (string.IsNullOrEmpty(officeVersion) || officeVersion == "03")
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获取证书类型
        /// </summary>
        /// <returns></returns>
        public static string GetCAType()
        {
            BasicDB dbinfo = BasicDB.Instance;
            string catype = "";
            // Codes 1 to 3 map to fixed names. Any other value, including 0, is returned as its
            // number text; for example, 5 gives "5".
            switch (dbinfo.Bid_CAType)
            {
                case 1:
                    catype = "LNCA";
                    break;
                case 2:
                    catype = "CFCA";
                    break;
                case 3:
                    catype = "JSCA";
                    break;
                default:
                    catype = dbinfo.Bid_CAType.ToString();
                    break;
            }
            return catype;
        }

        /// <summary>
        /// This and the next two getters return BasicDB.Instance address fields unchanged, with no
        /// validation or default.
        /// </summary>
        public static string GetTBFileServiceUrl()
        {
            BasicDB dbinfo = BasicDB.Instance;
            return dbinfo.WebServiceIP;
        }

        public static string GetTBHySystemUrl()
        {
            BasicDB dbinfo = BasicDB.Instance;
            return dbinfo.HuiYuanIP;
        }

        public static string GetTBZhiLiaoUrl()
        {
            BasicDB dbinfo = BasicDB.Instance;
            return dbinfo.ShowZhiLiaoIP;
        }

        /// <summary>
        /// 获取操作系统产品名称和版本信息(如：Windows 7(7601))
        /// </summary>
        /// <returns></returns>
        public static string GetProductName()
        {
            string productName = "";
            string version = "";
            try
            {
                // An exception from the key or value lookup is rethrown to the caller. Only a
                // successful read builds a result such as "Windows 7(7601)".
                RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion");
                productName = key.GetValue("ProductName").ToString();
                version = key.GetValue("CurrentBuild").ToString();
            }
            catch (Exception e)
            {
                productName = "";
                throw e;
            }

            return productName + "(" + version + ")";
        }

        /// <summary>
        /// 获取客户端组件（目录下的dll,exe及其它文件），数字签名;
        /// path:为目录
        /// ExPath：为不纳入检查的文件规则，如：FBData.db中的当前操作人数据库
        /// </summary>
        /// <returns></returns>
        public static string GetComponent(string dllPath, string[] ExpPath)
        {
            // dllPath is both the scan root and the prefix cut from every file path below, so each
            // listed name is relative to it.
            DirectoryInfo dinfo = new DirectoryInfo(dllPath);
            if (dinfo == null)
            {
                return "";
            }
            //所有文件的绝对路径
            string[] ss = Directory.GetFiles(dllPath, "*.*", SearchOption.AllDirectories);
            string dllNameAndMd5 = "";
            string basePath = dllPath;
            foreach (string item in ss)
            {
                // For example, root "C:\app" and file "C:\app\bin\x.dll" give "\bin\x.dll".
                // Whether a leading separator remains depends on how dllPath ends.
                string name = item.Substring(basePath.Length);
                bool skip = false;
                foreach (string xPath in ExpPath)
                {
                    // Exclusion is a plain substring test on the relative name, so an entry such
                    // as "FBData.db" also skips any file whose path merely contains that text.
                    if (name.Contains(xPath))
                    {
                        skip = true;
                        break;
                    }
                }

                if (!skip)
                {
                    dllNameAndMd5 += name;
                    if (name.ToLower().EndsWith(".dll"))
                    {
                        // Only .dll entries get their file version in parentheses; other files
                        // carry name and hash alone.
                        dllNameAndMd5 += "(" + FileVersionInfo.GetVersionInfo(item).FileVersion + ")";
                    }


                    dllNameAndMd5 += ":";
                    try
                    {
                        // Each line reads name(version):hash. If FileOpi.HashFile throws, a single
                        // space stands in for the hash so the line keeps its shape.
                        dllNameAndMd5 += FileOpi.HashFile(item);
                    }
                    catch
                    {
                        dllNameAndMd5 += " ";
                    }
                    dllNameAndMd5 += "\r\n";
                }
            }
            // The digest covers the whole listing, so any change of name, version, hash or file
            // order changes it. It is then placed as the first line above that listing.
            string md5 = ComFunction.GetMD5(dllNameAndMd5);
            dllNameAndMd5 = "所有文件的md5:" + md5 + "\r\n" + dllNameAndMd5;
            GC.Collect();
            return dllNameAndMd5;
        }

        /// <summary>
        /// 获取MDAC数据获取组件版本信息
        /// </summary>
        /// <returns></returns>
        public static string GetMDAC()
        {
            //HKEY_LOCAL_MACHINE\Software\Microsoft\DataAccess
            string myMDAC = "";
            try
            {
                // A missing key or value throws, and the catch returns an empty string.
                myMDAC = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\DataAccess").GetValue("Version").ToString();
                return myMDAC;
            }
            catch
            {
                myMDAC = "";
                return myMDAC;
            }
        }

        /// <summary>
        /// 获取当前机器上所有已使用过的说明文本编码
        /// </summary>
        /// <returns></returns>
        public static string GetUseTemplateCode()
        {
            // Starts as null, so an empty list returns null. Otherwise C# concatenation treats the
            // initial null as empty, giving one code per line, each ending in a line break.
            string templateCode = null;
            foreach (DataRowView dr in BasicDB.Instance.OpenFBList())
            {
                // A null FBCode still adds an empty line, because null concatenated with the line
                // break yields just the break.
                templateCode += dr["FBCode"]?.ToString() + "\r\n";
            }
            return templateCode;
        }
    }
}
