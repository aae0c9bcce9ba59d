/*
 * Connects a bid-evaluation workflow to a remote document-analysis service over HTTP. Each
 * bidder's technical-section PDFs are merged per catalog node into a temp folder and zipped, the
 * zip is uploaded, an analysis job is started, and a per-node result view address is fetched. All
 * of these steps share the base url, the token header built by UpdateToken, and the bidder map set
 * in Init. The expected order is Init, GenerateTechZipFile, UpLoadTechFile with the zip path,
 * Analysis, then GetAnalysisResult. The static GetTBFileTechInfo and GetSDTBFileTechInfo build the
 * TechFileInfo that each bidder entry must carry before that sequence starts.
 */
using RenmeTra.AccurateBid.Core.Entities;
using RenmeTra.Bizlogic;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.@global;
using Alvorio.Data;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Net;

namespace RenmeTra.AccurateBid.Core.Helpers
{
    /// <summary>
    /// 智能拟稿插件对接
    /// </summary>
    public class MultiCompareHelper
    {
        /// <summary>
        /// Passed with appsecret's UTF-8 bytes to ComFunction.CreateToken whenever UpdateToken
        /// runs.
        /// </summary>
        private string appkey = "YOUR_APP_KEY";

        private string appsecret = "YOUR_APP_SECRET";

        /// <summary>
        /// 调用接口地址
        /// </summary>
        private string _url;
        /// <summary>
        /// Base address of the service; "/upload", "/exec", "/result" and "/viewfile" are appended
        /// to it as given, so it should have no trailing slash.
        /// </summary>
        public string url
        {
            get
            {
                return _url;
            }
            set
            {
                _url = value;
            }
        }

        private TBContext _TBContext;
        /// <summary>
        /// Must be set before GenerateTechZipFile, which uses its ZipFile to build the archive and
        /// then calls FireProcessEnd.
        /// </summary>
        public TBContext TBContext
        {
            get
            {
                return _TBContext;
            }
            set
            {
                _TBContext = value;
            }
        }

        /// <summary>
        /// Holds only the "token" header; UpdateToken replaces the whole dictionary rather than
        /// editing it, and every request sends it.
        /// </summary>
        private Dictionary<string, string> _postheaders;

        private Dictionary<string, string> postheaders
        {
            get
            {
                return _postheaders;
            }
            set
            {
                _postheaders = value;
            }
        }

        /// <summary>
        /// Bidder files keyed by string; each value's TechFileInfo must already be filled, or the
        /// zip and request builders throw on null.
        /// </summary>
        private Dictionary<string, TBFileInfo> _tbInfos;

        private Dictionary<string, TBFileInfo> tbInfos
        {
            get
            {
                return _tbInfos;
            }
            set
            {
                _tbInfos = value;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="tbFileInfos">技术标文件信息</param>
        public void Init(Dictionary<string, TBFileInfo> tbFileInfos, string address)
        {
            //更新token
            UpdateToken();

            //设置调用接口
            url = address;

            //设置解析投标文件
            tbInfos = tbFileInfos;
        }

        /// <summary>
        /// 更新token
        /// </summary>
        public void UpdateToken()
        {
            //令牌
            string token = ComFunction.CreateToken(appkey, System.Text.Encoding.UTF8.GetBytes(appsecret));

            // A fresh dictionary is built each time, so a call made after UpdateToken always
            // carries the newest token.
            System.Collections.Generic.Dictionary<string, string> headers = new System.Collections.Generic.Dictionary<string, string>();
            headers.Add("token", token);

            postheaders = headers;
        }

        /// <summary>
        /// 生成解析zip文件
        /// </summary>
        /// <returns>Zip文件路径</returns>
        public string GenerateTechZipFile()
        {
            // Every run gets its own folder, TempPath\<guid>. The same guid names the zip and
            // becomes each bidder's ZipGuid.
            string guid = Guid.NewGuid().ToString();
            string con = Environments.TempPath + "\\" + guid;
            DirectoryOpi.Exists(con, true);

            foreach (KeyValuePair<string, TBFileInfo> tbfileInfo in tbInfos)
            {
                TBFileInfo tbInfo = tbfileInfo.Value;

                TechFileInfo fileInfo = tbInfo.TechFileInfo;
                // GenerateTechInfo later sends this as biaoduanguid, so analysis requests refer to
                // the most recently built zip.
                fileInfo.ZipGuid = guid;

                foreach (TechPDFFile file in fileInfo.TechPDFFileList)
                {
                    // Builds the merge instruction as XML, for example <CONCATENATE><FILE
                    // path="..."/><FILE path="..."/></CONCATENATE>, listing the node's files in
                    // TenderNameList order.
                    string str = "<CONCATENATE>";

                    foreach (string fileName in file.TenderNameList)
                    {
                        string fileFullName = tbInfo.TmpPath + "\\" + fileName;
                        // A file is listed only if it resolves inside the bidder's TmpPath,
                        // exists, and has a .pdf extension in any letter case. Others are skipped
                        // silently, so a node can end up merging zero files.
                        if (IsInFolder(tbInfo.TmpPath, fileFullName)
                            && System.IO.File.Exists(fileFullName)
                            && System.IO.Path.GetExtension(fileFullName).ToLower().Equals(".pdf"))
                        {
                            str += "<FILE path=\"" + ComFunction.ReplaceZhunYiFileName(fileFullName) + "\"/>";
                        }
                    }

                    str += "</CONCATENATE>";

                    // Each catalog node gets its own subfolder. The merged file inside it is named
                    // after the bidder's CheckGuid, so a node folder ends up with one PDF per
                    // bidder.
                    string path = con + "\\" + file.NodeFileCatalog;
                    if (!IsInFolder(con, path))
                    {
                        continue;
                    }
                    DirectoryOpi.Exists(path, true);

                    // A non-empty return value is treated as the error text from the merge.
                    string mergeError = MergePdfFiles.MergePdfFilesOverloadXML(path + "\\" + fileInfo.CheckGuid + ".pdf"
                        , str, false, false);
                    if (!string.IsNullOrEmpty(mergeError))
                    {
                        // The first merge failure ends the whole run with "". Folders and PDFs
                        // already written stay in the temp path, and no zip is made.
                        return "";
                    }
                }
            }

            string zipFile = con + ".zip";
            // Collects the merged PDFs from every node subfolder; files with other extensions are
            // left out of the zip.
            string[] sourceFiles = System.IO.Directory.GetFiles(con, "*.pdf", System.IO.SearchOption.AllDirectories);
            TBContext.ZipFile.MakeZipFile(Environments.TempPath + "\\", sourceFiles, zipFile, 5);
            TBContext.FireProcessEnd();

            return zipFile;
        }

        /// <summary>
        /// 判断路径是否位于指定目录内
        /// </summary>
        private static bool IsInFolder(string folder, string fullName)
        {
            try
            {
                // Appending the separator stops a sibling folder with a shared prefix from
                // matching. With folder C:\t\ab, C:\t\abc\x.pdf does not start with C:\t\ab\ and
                // returns false. GetFullPath also resolves ".." segments before the comparison.
                string root = Path.GetFullPath(folder + "\\");
                return Path.GetFullPath(fullName).StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // A path that GetFullPath rejects, for example one with invalid characters, counts
                // as outside the folder, so the caller skips it.
                return false;
            }
        }

        public bool UpLoadTechFile(string filePath)
        {
            try
            {
                NameValueCollection fileCollection = new NameValueCollection();
                // The single form field "file" carries the local path, and WriteFileToStream reads
                // that path's bytes into the request body.
                fileCollection.Add("file", filePath);

                string result = UploadMultipartFormData(url + "/upload",
                "Post", postheaders, new NameValueCollection(), fileCollection);

                // Success only when the response body is exactly "0". A failed response comes back
                // as an exception message from UploadMultipartFormData, so it also yields false.
                return result == "0";
            }
            catch (Exception ex)
            {
                Golobal.Log.Error("拟稿智能插件对接-错误", ex);
                return false;
            }
        }

        /// <summary>
        /// 解析
        /// </summary>
        /// <returns></returns>
        public bool Analysis()
        {
            string analysisjson = "";
            try
            {
                // The request covers every node (empty catalog). A missing "success" key or an
                // unparseable reply throws, which is logged with the sent JSON and returns false.
                analysisjson = JSONHelper.JsonSerializer(GenerateTechInfo());

                string strrtn = ComFunction.InvokePost(url + "/exec", analysisjson, postheaders);

                Dictionary<string, string> rtn = JSONHelper.DeserializeObject<Dictionary<string, string>>(strrtn);

                // The flag is compared as the string "true", so the service must return it as a
                // string value in a flat string map.
                return rtn["success"] == "true";
            }
            catch (Exception ex)
            {
                Golobal.Log.Error("拟稿智能插件对接-解析-错误：" + analysisjson, ex);
                return false;
            }
        }

        public string GetAnalysisResult(string fileCatalog)
        {
            //更新token 取结果依赖于此token串 否则可能为空
            UpdateToken();
            // Built outside the try, so a failure here is neither logged nor wrapped; only the
            // HTTP exchange below is logged.
            TechInfo techInfo = GenerateTechInfo(fileCatalog);
            string analysisjson = "";
            try
            {
                analysisjson = JSONHelper.JsonSerializer(techInfo);

                string strrtn = ComFunction.InvokePost(url + "/result", analysisjson, postheaders);

                Dictionary<string, string> rtn = JSONHelper.DeserializeObject<Dictionary<string, string>>(strrtn);
                if (rtn["success"] == "true")
                {
                    // The returned msg is appended to the query string as given, without encoding.
                    return url + "/viewfile?path=" + rtn["msg"];
                }
                else
                {
                    // A reply whose "success" is not "true" becomes an exception carrying the
                    // service's "error" text; the catch logs it at Info level with the request
                    // JSON and rethrows.
                    throw new Exception(rtn["error"]);
                }
            }
            catch (Exception ex)
            {
                Golobal.Log.Info("拟稿智能插件-获取解析结果 出错信息：" + analysisjson, ex);
                throw ex;
            }
        }

        /// <summary>
        /// 生成解析信息
        /// </summary>
        public TechInfo GenerateTechInfo(string FileCatalog = "")
        {
            TechInfo techInfo = new TechInfo();
            // The value is sent as the string "5" on every request built here.
            techInfo.sim = "5";

            //需要获取分析结果的模式
            if (!string.IsNullOrEmpty(FileCatalog))
            {
                // needdata is set to false only when a single catalog is requested. Otherwise it
                // keeps the TechInfo default.
                techInfo.needdata = false;
            }

            List<TechFileInfos> fileInfos = new List<TechFileInfos>();
            //循环投标文件
            foreach (KeyValuePair<string, TBFileInfo> tbfileInfo in tbInfos)
            {
                TBFileInfo tbInfo = tbfileInfo.Value;

                TechFileInfo fileInfo = tbInfo.TechFileInfo;
                // Overwritten once per bidder, so the last bidder's value is kept;
                // GenerateTechZipFile gives every bidder the same value.
                techInfo.biaoduanguid = fileInfo.ZipGuid;

                TechFileInfos techFileInfo = new TechFileInfos();
                techFileInfo.danweiguid = fileInfo.CheckGuid;
                techFileInfo.danweiname = Path.GetFileName(tbInfo.TBFileName);
                techFileInfo.fileurl = "";
                fileInfos.Add(techFileInfo);
            }

            List<TechNodeInfo> nodeInfos = new List<TechNodeInfo>();
            foreach (KeyValuePair<string, TBFileInfo> tbfileInfo in tbInfos)
            {
                foreach (TechPDFFile file in tbfileInfo.Value.TechFileInfo.TechPDFFileList)
                {
                    TechNodeInfo nodeInfo = new TechNodeInfo();
                    // Every node refers to the same bidder list, so each requested node covers all
                    // bidders.
                    nodeInfo.fileinfos = fileInfos;
                    nodeInfo.fileurl = "";
                    nodeInfo.needimage = true;
                    nodeInfo.needtable = true;
                    nodeInfo.nodename = file.NodeName;
                    nodeInfo.nodeno = file.NodeFileCatalog;
                    //当FileCatalog为空 表示需要所有节点结果
                    if (string.IsNullOrEmpty(FileCatalog) || nodeInfo.nodeno.Equals(FileCatalog))
                    {
                        nodeInfos.Add(nodeInfo);
                    }
                }
                // Nodes come only from the first bidder entry. The catalog layout is taken from
                // that bidder, and an empty map gives no nodes.
                break;
            }

            techInfo.nodeinfos = nodeInfos;
            return techInfo;
        }

        /// <summary>
        /// 获取投标文件SQL3中技术文件对应关系
        /// </summary>
        /// <param name="tbInfo"></param>
        /// <returns></returns>
        public static TechFileInfo GetTBFileTechInfo(TBFileInfo tbInfo)
        {
            DataView dvEvaluaTechDetails = tbInfo.GetTBFileTender();
            // Keeps rows with data_type 1 or 5 for the level scan below.
            dvEvaluaTechDetails.RowFilter = "data_type in (1, 5)";

            TechFileInfo fileInfo = new TechFileInfo();
            // A new guid on each call, so calling this twice for the same bidder gives a different
            // merged-file name and a different bidder id.
            fileInfo.CheckGuid = Guid.NewGuid().ToString();

            List<TechPDFFile> techpdfFileList = new List<TechPDFFile>();
            Dictionary<string, string> fileCatalog = new Dictionary<string, string>();

            foreach (DataRowView row in dvEvaluaTechDetails)
            {
                string[] sectionNames = row["no"].ToString().Split('.');
                //只有2级
                if (sectionNames.Length == 2)
                {
                    // A two-part number such as "3.1" marks a top-level technical node. The last
                    // such row seen sets TechFileCatalog and TechFileNodeName.
                    fileInfo.TechFileCatalog = row["no"].ToString();
                    fileInfo.TechFileNodeName = row["name"].ToString();

                    if (!string.IsNullOrWhiteSpace(row["file_path"].ToString().Trim()))
                    {
                        TechPDFFile techpdf = new TechPDFFile();
                        techpdf.NodeName = row["name"].ToString();
                        techpdf.NodeFileCatalog = row["no"].ToString();
                        techpdf.TenderNameList = new List<string>() { row["file_path"].ToString() };

                        TechPDFDetail pdfdetail = new TechPDFDetail();
                        pdfdetail.FileName = row["name"].ToString();
                        pdfdetail.FilePath = row["file_path"].ToString();
                        pdfdetail.SignatureType = row["sign_type"].ToString();

                        techpdf.TechPDFDetailList = new List<TechPDFDetail>() { pdfdetail };
                        techpdfFileList.Add(techpdf);
                        fileInfo.TechPDFFileList = techpdfFileList;

                        // The first level-2 row with a file path returns at once with just that
                        // one file as the only node. Level-3 catalogs collected before it, and all
                        // rows after it, are ignored.
                        return fileInfo;
                    }
                }
                if (sectionNames.Length == 3)
                {
                    // Keyed by number, so the same three-part number on two rows makes Add throw.
                    fileCatalog.Add(row["no"].ToString(), row["name"].ToString());
                }
            }

            foreach (KeyValuePair<string, string> kv in fileCatalog)
            {
                dvEvaluaTechDetails.RowFilter = "no like '" + kv.Key.Replace("'", "''") + ".%'";

                List<string> fileNames = new List<string>();

                List<TechPDFDetail> fileDetails = new List<TechPDFDetail>();
                foreach (DataRowView row in dvEvaluaTechDetails)
                {
                    fileNames.Add(row["file_path"].ToString());

                    TechPDFDetail pdfdetail = new TechPDFDetail();
                    pdfdetail.FileName = row["name"].ToString();
                    pdfdetail.FilePath = row["file_path"].ToString();
                    pdfdetail.SignatureType = row["sign_type"].ToString();

                    fileDetails.Add(pdfdetail);
                }

                TechPDFFile techpdf = new TechPDFFile();
                techpdf.NodeName = kv.Value;
                techpdf.NodeFileCatalog = kv.Key;
                techpdf.TenderNameList = fileNames;
                techpdf.TechPDFDetailList = fileDetails;

                techpdfFileList.Add(techpdf);
            }

            fileInfo.TechPDFFileList = techpdfFileList;

            return fileInfo;
        }

        /// <summary>
        /// 获取投标文件SQLITE中技术文件对应关系
        /// </summary>
        /// <param name="tbInfo"></param>
        /// <returns></returns>
        public static TechFileInfo GetSDTBFileTechInfo(TBFileInfo tbInfo)
        {
            // Works like GetTBFileTechInfo with three differences: a level-2 file does not end the
            // scan, catalogs are keyed by name, and the child rows must have a file path.
            DataView dvEvaluaTechDetails = tbInfo.GetTBFileTender();
            dvEvaluaTechDetails.RowFilter = "data_type in (1, 5)";

            TechFileInfo fileInfo = new TechFileInfo();
            fileInfo.CheckGuid = Guid.NewGuid().ToString();

            List<TechPDFFile> techpdfFileList = new List<TechPDFFile>();
            Dictionary<string, string> fileCatalog = new Dictionary<string, string>();

            foreach (DataRowView row in dvEvaluaTechDetails)
            {
                string[] sectionNames = row["no"].ToString().Split('.');
                //只有2级
                if (sectionNames.Length == 2)
                {
                    // As in GetTBFileTechInfo, the last two-part row seen sets these fields.
                    fileInfo.TechFileCatalog = row["no"].ToString();
                    fileInfo.TechFileNodeName = row["name"].ToString();

                    if (!string.IsNullOrWhiteSpace(row["file_path"].ToString().Trim()))
                    {
                        TechPDFFile techpdf = new TechPDFFile();
                        techpdf.NodeName = row["name"].ToString();
                        techpdf.NodeFileCatalog = row["no"].ToString();
                        techpdf.TenderNameList = new List<string>() { row["file_path"].ToString() };

                        TechPDFDetail pdfdetail = new TechPDFDetail();
                        pdfdetail.FileName = row["name"].ToString();
                        pdfdetail.FilePath = row["file_path"].ToString();
                        pdfdetail.SignatureType = row["sign_type"].ToString();

                        techpdf.TechPDFDetailList = new List<TechPDFDetail>() { pdfdetail };
                        // Unlike GetTBFileTechInfo there is no return here, so level-2 files and
                        // the catalog nodes built below are both sent.
                        techpdfFileList.Add(techpdf);
                    }
                }
                //3级 但file_path非空即是文件
                if (sectionNames.Length == 3 && row["file_path"].ToString().Trim() != "")
                {
                    // Keyed by name with the number as value. Two catalogs with the same name, at
                    // level 3 or 4, make Add throw.
                    fileCatalog.Add(row["name"].ToString(), row["no"].ToString());
                }
                //4级时 目录名被json的返回结果继续分组
                //与智能解析插件的结果输出逻辑一致即可 与2、3级逻辑不同 合并为一个节点
                if (sectionNames.Length == 4)
                {
                    fileCatalog.Add(row["name"].ToString(), row["no"].ToString());
                }
            }

            foreach (KeyValuePair<string, string> kv in fileCatalog)
            {
                // Matches descendants of the catalog number at any depth and replaces the
                // data_type filter. A level-3 entry such as "3.1.2" also matches its level-4 rows,
                // so their files can appear in both the level-3 node and their own level-4 node.
                dvEvaluaTechDetails.RowFilter = "no like '" + kv.Value.Replace("'", "''") + ".%'";

                List<string> fileNames = new List<string>();

                List<TechPDFDetail> fileDetails = new List<TechPDFDetail>();
                foreach (DataRowView row in dvEvaluaTechDetails)
                {
                    // Children with a blank path are skipped, so a catalog with no files still
                    // becomes a node, with empty lists.
                    if (row["file_path"].ToString().Trim() != "")
                    {
                        fileNames.Add(row["file_path"].ToString());

                        TechPDFDetail pdfdetail = new TechPDFDetail();
                        pdfdetail.FileName = row["name"].ToString();
                        pdfdetail.FilePath = row["file_path"].ToString();
                        pdfdetail.SignatureType = row["sign_type"].ToString();

                        fileDetails.Add(pdfdetail);
                    }
                }

                TechPDFFile techpdf = new TechPDFFile();
                techpdf.NodeName = kv.Key;
                techpdf.NodeFileCatalog = kv.Value;
                techpdf.TenderNameList = fileNames;
                techpdf.TechPDFDetailList = fileDetails;

                techpdfFileList.Add(techpdf);
            }

            fileInfo.TechPDFFileList = techpdfFileList;

            return fileInfo;
        }

        /// <summary>
        /// 上传文件
        /// </summary>
        /// <param name="url"></param>
        /// <param name="httpMethod"></param>
        /// <param name="headers"></param>
        /// <param name="nameValueCollection"></param>
        /// <param name="fileCollection"></param>
        /// <returns></returns>
        public static string UploadMultipartFormData(string url, string httpMethod, Dictionary<string, string> headers, NameValueCollection nameValueCollection, NameValueCollection fileCollection)
        {
            // This setting is process-wide in .NET Framework, so it also applies to every later
            // WebRequest in the application, not just this upload.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Ssl3 | System.Net.SecurityProtocolType.Tls
                    | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

            //构造表单
            string boundaryS = string.Format("----------{0}", Guid.NewGuid());
            // Parts are delimited by "--" plus the header boundary, as multipart bodies require.
            // For example, header boundary "----------<guid>" becomes a delimiter of
            // "------------<guid>".
            string boundary = string.Format("--{0}", boundaryS);

            WebRequest webRequest = WebRequest.Create(url);

            //添加请求头
            foreach (KeyValuePair<string, string> kv in headers)
            {
                webRequest.Headers.Add(kv.Key, kv.Value);
            }

            webRequest.Method = httpMethod;
            webRequest.ContentType = "multipart/form-data; boundary=" + boundaryS;

            using (Stream requestStream = webRequest.GetRequestStream())
            {
                StreamWriter streamWriter = new StreamWriter(requestStream);
                // File parts are written before plain fields. Each part ends only when the next
                // part's leading CRLF or the footer is written.
                foreach (string key in fileCollection.AllKeys)
                {
                    WriteFileToStream(streamWriter, boundary, key, fileCollection[key]);
                }

                foreach (string key in nameValueCollection.AllKeys)
                {
                    WriteNvToStream(streamWriter, boundary, key, nameValueCollection[key]);
                }

                // The closing delimiter is the part delimiter followed by "--", with CRLFs around
                // it. Closing the writer also closes the request stream before the response is
                // read.
                string footer = "\r\n" + string.Format("{0}--", boundary) + "\r\n";
                streamWriter.Write(footer);
                streamWriter.Flush();
                streamWriter.Close();
            }

            string resultText;
            try
            {
                using (StreamReader streamReader = new StreamReader(webRequest.GetResponse().GetResponseStream()))
                {
                    resultText = streamReader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                // Response failures such as HTTP error statuses come back as the exception message
                // instead of being thrown. Errors while opening or writing the request stream
                // still throw to the caller.
                resultText = ex.Message;
            }

            return resultText;
        }

        /// <summary>
        /// 写文件到提交流
        /// </summary>
        static void WriteFileToStream(StreamWriter writer, string startBoundary, string name, string filePath)
        {
            string fileName = Path.GetFileName(filePath);
            string formdataTemplate = startBoundary + "\r\n";
            formdataTemplate += "Content-Disposition: form-data; name=\"" + name + "\"; filename=\"" + fileName + "\"\r\n" + "\r\n";
            //填充请求头
            writer.Write(formdataTemplate);
            // The writer must be flushed before writing to its base stream directly, or the
            // buffered part header would land after the file bytes.
            writer.Flush();

            //读取文件并写入请求流中
            byte[] bytes = File.ReadAllBytes(filePath);
            // The whole file is read into memory. No per-part Content-Type is sent, and no CRLF is
            // added after the bytes, because the following part or the footer starts with one.
            writer.BaseStream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// 写参数到提交流
        /// </summary>
        static void WriteNvToStream(StreamWriter writer, string startBoundary, string name, string value)
        {
            // The leading CRLF ends the previous part's content before this part's delimiter.
            string formdataTemplate = "\r\n" + startBoundary + "\r\n";
            formdataTemplate += "Content-Disposition: form-data; name=\"" + name + "\"" + "\r\n" + "\r\n";
            formdataTemplate += value;

            writer.Write(formdataTemplate);
            writer.Flush();
        }
    }
}
