using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;

namespace RenmeTra.Bizlogic.@global
{
    /// <summary>
    /// 投标文件类（与招标文件类 ZBFileInfo 同样的结构）：文件头为投标单位、标段等属性，
    /// TBFileContent 为 BASE64 编码的 zip 包（org.qd 清单、tbobject.xml 投标文件目录等）。
    /// </summary>
    public class TBFileInfo
    {
        /// <summary>
        /// 初始化投标文件类
        /// </summary>
        /// <param name="TmpPath">临时文件路径, 如果空白，则自动生成</param>
        public TBFileInfo(string TmpPath)
        {
            if (string.IsNullOrEmpty(TmpPath))
            {
                TmpPath = Environments.FileTmpPath + "\\" + Guid.NewGuid().ToString();
            }
            // The callers append file names directly (TmpPath + "org.qd"), so the path keeps a trailing separator.
            this.TmpPath = TmpPath.EndsWith("\\") || TmpPath.EndsWith("/") ? TmpPath : TmpPath + "\\";
            if (!Directory.Exists(this.TmpPath))
            {
                Directory.CreateDirectory(this.TmpPath);
            }
        }

        public static TBFileInfo CreateInstance(String Area, string TmpPath)
        {
            return AssemblyHelper.GetExtType<TBFileInfo>(new object[] { TmpPath });
        }

        /// <summary>临时路径（以分隔符结尾）</summary>
        public string TmpPath { get; set; }
        /// <summary>投标文件路径</summary>
        public string TBFileName { get; set; }
        /// <summary>投标单位</summary>
        public string TBDW { get; set; }
        /// <summary>标段编号</summary>
        public string BiaoDuanBM { get; set; }
        /// <summary>标段名称</summary>
        public string BiaoDuanMC { get; set; }
        public string TBGuid { get; set; }
        /// <summary>标书文件（分离后的投标文件）目录</summary>
        public string BiaoShuPath => TmpPath + "TBR\\";
        /// <summary>技术文件对应关系（技术文件比对时由调用方设置）</summary>
        public TechFileInfo TechFileInfo { get; set; }

        /// <summary>
        /// 读取文件头并解开文件内容到临时目录
        /// </summary>
        public virtual void InitTBInfo(string File)
        {
            TBFileName = File;
            string zipPath = TmpPath + "tb.zip";
            using (XmlReader oReader = XmlReader.Create(File))
            {
                while (!oReader.EOF)
                {
                    if (oReader.NodeType != XmlNodeType.Element)
                    {
                        oReader.Read();
                        continue;
                    }
                    switch (oReader.Name)
                    {
                        case "TBDW": TBDW = oReader.ReadElementContentAsString(); break;
                        case "BiaoDuanNo": BiaoDuanBM = oReader.ReadElementContentAsString(); break;
                        case "BiaoDuanName": BiaoDuanMC = oReader.ReadElementContentAsString(); break;
                        case "TBGuid": TBGuid = oReader.ReadElementContentAsString(); break;
                        case "TBFileContent":
                            System.IO.File.WriteAllBytes(zipPath, Convert.FromBase64String(oReader.ReadElementContentAsString()));
                            break;
                        default: oReader.Read(); break;
                    }
                }
            }
            if (System.IO.File.Exists(zipPath))
            {
                new ZipFile().UnZipFile(zipPath, TmpPath.TrimEnd('\\', '/'), "");
                System.IO.File.Delete(zipPath);
            }
        }

        /// <summary>
        /// 分离投标文件：目录中带 FileBase64 的文件写到 BiaoShuPath 下（文件名为 FILESONID）
        /// </summary>
        public virtual void SeparateTBFile()
        {
            XmlDocument xDoc = LoadTBObject();
            if (xDoc == null)
                return;
            DirectoryOpi.Exists(BiaoShuPath, true);
            foreach (XmlNode xfile in xDoc.SelectNodes("//TBFileTender/TBFileMx"))
            {
                if (xfile.Attributes["FileBase64"] != null && xfile.Attributes["FILESONID"] != null)
                {
                    System.IO.File.WriteAllBytes(BiaoShuPath + xfile.Attributes["FILESONID"].Value, Convert.FromBase64String(xfile.Attributes["FileBase64"].Value));
                }
            }
        }

        /// <summary>
        /// 投标文件目录（tbobject.xml 的 TBFileTender/TBFileMx，每个属性一列，FileBase64 除外）
        /// </summary>
        public virtual DataView GetTBFileTender()
        {
            DataTable dt = new DataTable();
            XmlDocument xDoc = LoadTBObject();
            if (xDoc != null)
            {
                foreach (XmlNode xfile in xDoc.SelectNodes("//TBFileTender/TBFileMx"))
                {
                    DataRow dr = dt.NewRow();
                    foreach (XmlAttribute attribute in xfile.Attributes)
                    {
                        if (attribute.Name == "FileBase64")
                            continue;
                        if (!dt.Columns.Contains(attribute.Name))
                            dt.Columns.Add(attribute.Name);
                        dr[attribute.Name] = attribute.Value;
                    }
                    dt.Rows.Add(dr);
                }
            }
            dt.AcceptChanges();
            return dt.DefaultView;
        }

        private XmlDocument LoadTBObject()
        {
            string path = TmpPath + "tbobject.xml";
            if (!System.IO.File.Exists(path))
                return null;
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(path);
            return xDoc;
        }
    }

    /// <summary>
    /// 投标工程库中的字段查询
    /// </summary>
    public static class TBProjectFileInfo
    {
        /// <summary>
        /// 最新答疑次数（GetFilePathByFileType 的 DYTimes）
        /// </summary>
        public const string fieldFileCols = "select max(ZBDYTimes) from TBFiles";
    }

    /// <summary>
    /// 投标文件中的技术文件对应关系
    /// </summary>
    public class TechFileInfo
    {
        public string ZipGuid { get; set; }
        public string CheckGuid { get; set; }
        public string TechFileCatalog { get; set; }
        public string TechFileNodeName { get; set; }
        public List<TechPDFFile> TechPDFFileList { get; set; } = new List<TechPDFFile>();
    }

    public class TechPDFFile
    {
        public string NodeName { get; set; }
        public string NodeFileCatalog { get; set; }
        public List<string> TenderNameList { get; set; } = new List<string>();
        public List<TechPDFDetail> TechPDFDetailList { get; set; } = new List<TechPDFDetail>();
    }

    public class TechPDFDetail
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public string SignatureType { get; set; }
    }
}
