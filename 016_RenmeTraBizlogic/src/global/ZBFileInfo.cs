/*
 * Reads a packaged XML file, takes its header fields, extracts its Base64 content into a
 * per-instance temporary directory, and answers later queries from the extracted XML. The expected
 * order is InitFormFile to read the header and set ZBFilePath, then SeparateZBFile or
 * SeparateBDFile. SeparateZBFile decodes the content to zb.zip, unpacks it into TmpPath\ZB, and
 * calls SpearetePBZB to split PBZB.xml into EcoMain.xml and ZB_Tech.xml. The Get* accessors load
 * ZB_Tech.xml or PBZB.xml from TmpPath, or load PBZBPath instead when it is set, and return the
 * nodes as DataViews or XmlNodes. Close deletes TmpPath along with everything extracted into it.
 */
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Common.Base64Encoding.FilesEncoding;
using RenmeTra.Bizlogic.Core.Contracts;
using RenmeTra.Bizlogic.Helper;
using AlvorioWinLib.Common;
using System;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace RenmeTra.Bizlogic.@global
{
    /// <summary>
    /// 整个招标文件类，整个文件可视为一个.pbzb格式的文件，
    /// 包括：文件属性信息（版本、日期、CGMethod、DeCGMethod等），ZBR公钥，文件内容（EcoMain.xml）
    /// </summary>
    public class ZBFileInfo : IZBFileInfo
    {
        /// <summary>
        /// 初始化文件信息类，以空白路径初始化为创建一个新包
        /// </summary>
        /// <param name="TmpPath">临时文件路径, 如果空白，则自动生成</param>
        public ZBFileInfo(string TmpPath)
        {
            // With an empty path, the instance gets a new GUID-named folder under
            // Environments.FileTmpPath. Either way the folder exists once the constructor returns,
            // and every extraction step and accessor builds its paths from it.
            this.TmpPath = TmpPath;
            if (string.IsNullOrEmpty(this.TmpPath))
            {
                this.TmpPath = Environments.FileTmpPath + "\\" + Guid.NewGuid().ToString();
            }
            if (!Directory.Exists(this.TmpPath))
            {
                Directory.CreateDirectory(this.TmpPath);
            }
        }

        /// <summary>
        /// This constructor leaves TmpPath null, so any member that builds a path from TmpPath
        /// needs the property set before it runs.
        /// </summary>
        private ZBFileInfo()
        {
        }

        /// <summary>
        /// 扩展析构器
        /// </summary>
        ~ZBFileInfo()
        { }

        /// <summary>
        /// Only TmpPath goes into the constructor arguments handed to AssemblyHelper.GetExtType.
        /// Area is not read here.
        /// </summary>
        public static ZBFileInfo CreateInstance(String Area, string TmpPath)
        {
            return AssemblyHelper.GetExtType<ZBFileInfo>(new object[] { TmpPath });
        }
        /// <summary>
        /// 批准制作简化包路径
        /// </summary>
        public string PBZBPath { get; set; }

        /// <summary>
        /// Passing an empty TmpPath gives the instance a fresh temp folder. Setting PBZBPath makes
        /// the accessors that check it load that file directly instead of the unpacked ZB_Tech.xml
        /// or PBZB.xml.
        /// </summary>
        public static ZBFileInfo CreateFormPBZB(ITBContext TBContext, string PBZBPath)
        {
            var zbfileInfo = ZBFileInfo.CreateInstance(TBContext.Area, "");
            zbfileInfo.PBZBPath = PBZBPath;
            return zbfileInfo;
        }

        /// <summary>
        /// 招标文件路径
        /// </summary>
        public string ZBFilePath = "";

        /// <summary>
        /// InitFormFile sets this from the BiaoDuanNo element. In the multi-section case,
        /// SeparateZBFile replaces it with the entry at MultIndex.
        /// </summary>
        protected string m_BiaoDuanBM;
        /// <summary>
        /// 标段编号
        /// </summary>
        public string BiaoDuanBM
        {
            get { return m_BiaoDuanBM; }
            set { m_BiaoDuanBM = value; }
        }
        protected string m_BiaoDuanMC;
        /// <summary>
        /// 标段名称
        /// </summary>
        public string BiaoDuanMC
        {
            get { return m_BiaoDuanMC; }
            set { m_BiaoDuanMC = value; }
        }
        protected string m_XiangMuMC;
        /// <summary>
        /// 项目名称
        /// </summary>
        public string XiangMuMC
        {
            get { return m_XiangMuMC; }
            set { m_XiangMuMC = value; }
        }
        protected string m_XiangMuBM;
        /// <summary>
        /// 项目编号
        /// </summary>
        public string XiangMuBM
        {
            get { return m_XiangMuBM; }
            set { m_XiangMuBM = value; }
        }
        protected string m_ZhaoBiaoDL;
        /// <summary>
        /// 招标代理
        /// </summary>
        public string ZhaoBiaoDL
        {
            get { return m_ZhaoBiaoDL; }
            set { m_ZhaoBiaoDL = value; }
        }
        protected string m_JianSheDW = "";
        /// <summary>
        /// 建设单位
        /// </summary>
        public string JianSheDW
        {
            get { return m_JianSheDW; }
            set { m_JianSheDW = value; }
        }
        protected string m_UseZBTempName = "";
        /// <summary>
        /// 招标模板名称
        /// </summary>
        public string UseZBTempName
        {
            get { return m_UseZBTempName; }
            set { m_UseZBTempName = value; }
        }
        protected string m_UseZBTempCode = "";
        /// <summary>
        /// 招标模板代码
        /// </summary>
        public string UseZBTempCode
        {
            get { return m_UseZBTempCode; }
            set { m_UseZBTempCode = value; }
        }
        protected string m_ProjectType = "";
        /// <summary>
        /// 项目类型：1项目招标(对应项目下的多个标段）,2项目集中评标(对应多个项目的一个标段)
        /// </summary>
        public virtual string ProjectType
        {
            // An unset or empty value reads as "1". SpearetePBZB also stores "1" when the file
            // holds "01".
            get { return string.IsNullOrEmpty(this.m_ProjectType) ? "1" : this.m_ProjectType; }
            set { m_ProjectType = value; }
        }
        protected string m_BiaoDuanType = "";
        /// <summary>
        /// 标段类型：1施工,2监理
        /// </summary>
        public virtual string BiaoDuanType
        {
            // An unset or empty value reads as "1". SpearetePBZB only assigns it when the
            // BiaoDuanType attribute exists.
            get { return string.IsNullOrEmpty(this.m_BiaoDuanType) ? "1" : this.m_BiaoDuanType; }
            set { m_BiaoDuanType = value; }
        }

        /// <summary>
        /// This comes from the Version element in InitFormFile. SeparateBDFile compares it against
        /// 3.0 to pick the bd.xml layout.
        /// </summary>
        protected string m_Version; //版本号
        /// <summary>
        /// 版本
        /// </summary>
        public string Version { get { return this.m_Version; } }
        protected string m_ZBGuid;
        /// <summary>
        /// 招标文件标识符
        /// </summary>
        public string ZBGuid { get { return m_ZBGuid; } }
        /// <summary>
        /// This holds the text of the ZBRPublicKey element. At the end of InitFormFile it is also
        /// copied into ZBRQianMingBase64.
        /// </summary>
        protected string m_ZBRPublicKey; // 公钥2048 端到端的加密口令(CA编码后使用BASE64编码) 
        /// <summary>
        /// 界定书签名计算出的证书
        /// </summary>
        public string ZBRPublicKey { get { return m_ZBRPublicKey; } }
        /// <summary>
        /// Three different element names feed this field. When more than one is present, the last
        /// one read wins.
        /// </summary>
        protected string m_ZBREncryptPublicKey; // DES后公钥的签名 
        /// <summary>
        /// 招标人签名 制作招标文件DES签名
        /// </summary>
        public string ZBREncryptPublicKey { get { return m_ZBREncryptPublicKey; } }
        public string ZBRQianMingBase64 { get; set; }

        /// <summary>
        /// No code in this class assigns this field, so ZBRCAType returns whatever other code has
        /// stored here.
        /// </summary>
        public string m_ZBRCAType;//Bid_CAType 招标人CA类型
        /// <summary>
        /// 招标人CA类型
        /// </summary>
        public string ZBRCAType { get { return this.m_ZBRCAType; } }

        /// <summary>
        /// 是否有CAD电子签章
        /// </summary>
        public bool IsHaveCAD { get { return false; } }

        /// <summary>
        /// 地区
        /// </summary>
        public string AreaName { get; set; }

        /// <summary>
        /// 临时路径
        /// </summary>
        public string TmpPath { get; set; }

        /// <summary>
        /// This is filled by DateTime.TryParse. When the text does not parse, it is
        /// DateTime.MinValue.
        /// </summary>
        protected DateTime m_CreateData;
        /// <summary>
        /// 招标文件创建时间
        /// </summary>
        public DateTime CreateData { get { return m_CreateData; } }
        /// <summary>
        /// This is filled from the SoftName element in InitFormFile.
        /// </summary>
        public string ZBSoftName; //端到端名称
        protected string m_CGMethod;
        /// <summary>
        /// 加密方式Bid_Method2048,
        /// </summary>
        public string CGMethod
        {
            get { return this.m_CGMethod; }
            set { this.m_CGMethod = value; }
        }
        protected string m_PlatFormCode; // 平台编码
        public string PlatFormCode { get { return m_PlatFormCode; } }

        /// <summary>
        /// 批复办法
        /// </summary>
        public string PBBF { get; set; }
        /// <summary>
        /// 批复办法名称
        /// </summary>
        public string PBBFName { get; set; }
        /// <summary>
        /// 技术部份
        /// </summary>
        public string TechAB { get; set; }
        /// <summary>
        /// 是否允许招标人未书面认可使用替代方案
        /// </summary>
        public string IsAllowZGYS { get; set; }
        public string TechPFLX { get; set; }

        /// <summary>
        /// 招标文件CA类型
        /// </summary>
        protected string m_ZBFileCAType;
        /// <summary>
        /// InitFormFile sets this from the CAType attribute of the ZBRPublicKey element. When that
        /// attribute is missing, it falls back to BasicDB.Instance.Bid_CAType.
        /// </summary>
        public string ZBFileCAType { get { return m_ZBFileCAType; } }

        /// <summary>
        /// 关闭文件，释放临时文件
        /// </summary>
        public void Close()
        {
            // The delete is recursive and any exception is swallowed, so Close does not throw on a
            // locked or missing folder. Afterwards, the accessors that load from TmpPath find no
            // files.
            try
            {
                if (Directory.Exists(TmpPath))
                {
                    Directory.Delete(TmpPath, true);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// 招标文件模板名称
        /// </summary>
        public string ZBMoBanFileName { get; set; }
        /// <summary>
        /// 清单文件名称
        /// </summary>
        public string ZBQDFileName { get; set; }
        /// <summary>
        /// 清单PDF文件名称
        /// </summary>
        public string ZBQDPDFFileName { get; set; }
        /// <summary>
        /// 授权书文件名称
        /// </summary>
        public string ZBDYFileName { get; set; }

        // 下面的是定义文件相关的加密信息
        protected string m_UserIdentifier;
        /// <summary>
        /// 4.加密类别Bid_CAType 用户标识
        /// </summary>
        public string UserIdentifier { get { return m_UserIdentifier; } }
        /// <summary>
        /// This field and the six below it are read only when InitFormFile is called with isNeedExt
        /// set to true.
        /// </summary>
        protected string m_ZBFileDigitalSignal;
        /// <summary>
        /// 7.加密对象数字签名Bid_DigitalSignal 标书文件数字签名1
        /// </summary>
        public string ZBFileDigitalSignal { get { return m_ZBFileDigitalSignal; } }
        protected string m_ZBFileDigitalSignalHash;
        /// <summary>
        /// 8.加密数字签名验证用户Bid_DigitalSignalHash 标书文件数字摘要
        /// </summary>
        public string ZBFileDigitalSignalHash { get { return m_ZBFileDigitalSignalHash; } }
        protected string m_UnitName;
        /// <summary>
        /// 9.收费单位名称company 单位名称
        /// </summary>
        public string UnitName { get { return m_UnitName; } }
        protected string m_PlatFormCodeHash;
        /// <summary>
        /// 5.平台编号Bid_PlatFormCodeHash H(标书制造端平台编号(15位))
        /// </summary>
        public string PlatFormCodeHash { get { return m_PlatFormCodeHash; } }
        protected string m_SoftVersion;
        /// <summary>
        /// 6.软件版本号SoftVersion 制造软件版本号
        /// </summary>
        public string SoftVersion { get { return m_SoftVersion; } }
        protected string m_SoftVersionHash;
        /// <summary>
        /// 7.软件版本号Hash（SoftVersionHash） H(标书制造端配置文件号(16位))
        /// </summary>
        public string SoftVersionHash { get { return m_SoftVersionHash; } }

        /// <summary>
        /// 多标段编号
        /// </summary>
        public int MultIndex { get; set; }

        /// <summary>
        /// 多标段编号
        /// </summary>
        public string[] MultBiaoDuanNo { get; set; }

        /// <summary>
        /// 多标段名称
        /// </summary>
        public string[] MultBiaoDuanName { get; set; }

        /// <summary>
        /// 是否来自pbzb文件
        /// </summary>
        public bool isFormFile;

        /// <summary>
        /// 招标文件XDoc内容
        /// </summary>
        public XmlDocument xDoc;
        /// <summary>
        /// 招标文件锁定信息
        /// </summary>
        public string[] ZBQdLockConfig { get; set; }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // Clearing the flag makes SeparateZBFile and SeparateBDFile return immediately until
            // InitFormFile runs again.
            this.isFormFile = false;
        }
        /// <summary>
        /// 从文件总初始化基本属性
        /// </summary>
        /// <param name="File"></param>
        public virtual void InitFormFile(String File)
        {
            // This calls the other overload with isNeedExt false, so the seven extended signature
            // and version fields stay unread.
            InitFormFile(File, false);
        }
        public virtual void InitFormFile(String File, Boolean isNeedExt = false)
        {
            // The flag and path set here are what SeparateZBFile and SeparateBDFile check and
            // reopen later.
            this.isFormFile = true;
            this.ZBFilePath = File;
            // XmlReader moves forward only, so the large content elements are passed over without
            // building a DOM.
            System.Xml.XmlReader oReader = XmlReader.Create(File);
            while (oReader.Read())
            {
                if (oReader.NodeType == XmlNodeType.Element)
                {
                    string Name = oReader.Name;
                    // CAType is read while the reader still sits on the element. The Read below
                    // moves off it, and after that its attributes are gone.
                    if (Name == "ZBRPublicKey")
                    {
                        if (oReader["CAType"] != null)
                        {
                            m_ZBFileCAType = oReader["CAType"].ToString();
                        }
                        else
                        {
                            m_ZBFileCAType = BasicDB.Instance.Bid_CAType.ToString();
                        }

                    }
                    // This moves to the element's first child, normally its text node, and the
                    // checks below take oReader.Value from there. For example, with
                    // <ZBFile><ZBGuid>x</ZBGuid>, the reader moves from ZBFile onto the ZBGuid
                    // element, Name becomes ZBGuid, the next Read reaches the text, and m_ZBGuid
                    // becomes "x".
                    oReader.Read();
                    if (oReader.NodeType == XmlNodeType.Element)
                    {
                        if (Name == "ZBFile" || Name == "DYFile")
                        {
                            Name = oReader.Name;
                            oReader.Read();
                        }
                    }
                    // The full text stays in m_BiaoDuanMC. When it contains ★, it is also split:
                    // "A★B★" is trimmed to "A★B" and split into ["A","B"]. Without ★,
                    // MultBiaoDuanName keeps its previous value, which is null on a new instance.
                    if (Name == "BiaoDuanName")
                    {
                        m_BiaoDuanMC = oReader.Value;
                        if (oReader.Value.Contains("★"))
                        {
                            MultBiaoDuanName = oReader.Value.TrimEnd('★').Split('★');
                        }
                    }
                    else if (Name == "BiaoDuanNo")
                    {
                        // The split works the same way as for names. A non-null MultBiaoDuanNo
                        // later switches SeparateZBFile to the per-section PBZB_<no>.xml file,
                        // indexed by MultIndex.
                        m_BiaoDuanBM = oReader.Value;
                        if (oReader.Value.Contains("★"))
                        {
                            MultBiaoDuanNo = oReader.Value.TrimEnd('★').Split('★');
                        }
                    }
                    else if (Name == "ZBREncryptPublicKey" || Name == "DYREncryptPublicKey" || Name == "BDREncryptPublicKey")
                    {
                        m_ZBREncryptPublicKey = oReader.Value;
                    }
                    else if (Name == "Version")
                    {
                        // The branches after this one, from the GUID through PlatFormCode, run on
                        // every call. The seven that follow PlatFormCode also require isNeedExt.
                        m_Version = oReader.Value;
                    }
                    else if (Name == "ZBGuid" || Name == "DYGuid" || Name == "BDGuid")
                        m_ZBGuid = oReader.Value;
                    else if (Name == "CreateData")
                        DateTime.TryParse(oReader.Value, out m_CreateData);
                    else if (Name == "ZBRPublicKey")
                        m_ZBRPublicKey = oReader.Value.ToString();
                    else if (Name == "SoftName")
                        this.ZBSoftName = oReader.Value.ToString();
                    else if (Name == "PlatFormCode")
                        m_PlatFormCode = oReader.Value.ToString();
                    else if (Name == "UserIdentifier" && isNeedExt)
                        m_UserIdentifier = oReader.Value.ToString();
                    else if (Name == "ZBFileDigitalSignal" && isNeedExt)
                        m_ZBFileDigitalSignal = oReader.Value.ToString();
                    else if (Name == "ZBFileDigitalSignalHash" && isNeedExt)
                        m_ZBFileDigitalSignalHash = oReader.Value.ToString();
                    else if (Name == "UnitName" && isNeedExt)
                        m_UnitName = oReader.Value.ToString();
                    else if (Name == "PlatFormCodeHash" && isNeedExt)
                        m_PlatFormCodeHash = oReader.Value.ToString();
                    else if (Name == "SoftVersion" && isNeedExt)
                        m_SoftVersion = oReader.Value.ToString();
                    else if (Name == "SoftVersionHash" && isNeedExt)
                        m_SoftVersionHash = oReader.Value.ToString();
                }
            }
            // ZBRQianMingBase64 is assigned after the loop, so it mirrors the ZBRPublicKey value
            // read last. It stays null when that element is absent.
            oReader.Close();
            ZBRQianMingBase64 = m_ZBRPublicKey;
        }

        /// <summary>
        /// 从File中分离出文件
        /// </summary>
        public virtual void SeparateZBFile()
        {
            // This runs the full extraction, including the split of PBZB.xml.
            SeparateZBFile(true);
        }

        /// <summary>
        /// 从File中分离出文件
        /// </summary>
        public virtual void SeparateZBFile(Boolean IsNeedSpearetePBZB = true)
        {
            // Without InitFormFile, ZBFilePath is still empty, so the method returns quietly and
            // nothing is extracted.
            if (!this.isFormFile) return;
            // Both names are relative to TmpPath. FileMode.Create truncates zb.tmp, so each call
            // starts from an empty file.
            string _ZBDecodeFile = "zb.tmp";
            string _ZBZipFile = "zb.zip";

            FileStream tmpFile = File.Open(TmpPath + "\\" + _ZBDecodeFile, FileMode.Create);
            var oReader = XmlReader.Create(this.ZBFilePath);
            while (oReader.Read())
            {
                if (oReader.NodeType == XmlNodeType.Element)
                {
                    // The content can sit under any of three element names. If more than one is
                    // present, their texts are appended one after another into the same zb.tmp.
                    if (oReader.Name == "ZBFileContent" || oReader.Name == "DYFileContent" || oReader.Name == "BDFileContent")
                    {
                        // This steps onto the text node. ReadValueChunk then returns up to 1000
                        // characters per call and returns 0 once the value is used up, which ends
                        // the loop.
                        oReader.Read();
                        int count;
                        char[] buf = new char[1000];
                        byte b;
                        while (true)
                        {
                            count = oReader.ReadValueChunk(buf, 0, 1000);
                            if (count == 0) break;
                            for (int i = 0; i < count; i++)
                            {
                                // Each character is narrowed to one byte. Base64 characters are
                                // ASCII and fit, but a character above 255 makes Convert.ToByte
                                // throw OverflowException.
                                b = Convert.ToByte(buf[i]);
                                // Only space characters (32) are dropped here. Line breaks and
                                // other whitespace are written through unchanged.
                                if (b != 32)
                                {
                                    tmpFile.WriteByte(b);
                                }
                            }
                        }
                    }
                }
            }
            // The stream is closed before decoding so that every written byte is on disk when
            // FilesBase64Decoder opens zb.tmp.
            tmpFile.Close();
            oReader.Close();

            // 解码
            FilesBase64Decoder tmpFileDecoder = new FilesBase64Decoder(TmpPath + "\\" + _ZBDecodeFile, TmpPath + "\\" + _ZBZipFile);
            tmpFileDecoder.Decode();


            // The old ZB folder is deleted first so that files from an earlier extraction cannot
            // mix with this one.
            if (Directory.Exists(TmpPath + "\\ZB"))
            {
                Directory.Delete(TmpPath + "\\ZB", true);
            }
            // 解压缩文件
            new ZipFile().UnZipFile(TmpPath + "\\" + _ZBZipFile, TmpPath + "\\ZB", "");
            string _PBFilePath = TmpPath + "\\ZB\\PBZB.xml";
            // With several sections, the file for the chosen section overwrites PBZB.xml. For
            // example, with MultBiaoDuanNo ["A01","A02"] and MultIndex 1, PBZB_A02.xml is copied.
            // A MultIndex outside the array throws IndexOutOfRangeException.
            if (MultBiaoDuanNo != null)
            {
                string filename = "PBZB_" + MultBiaoDuanNo[MultIndex] + ".xml";
                if (!File.Exists(TmpPath + "\\ZB\\" + filename))
                {
                    // Returning here skips SpearetePBZB, so neither EcoMain.xml nor ZB_Tech.xml is
                    // written on this call.
                    MsgBox.ShowWarning("PBZB文件不存在!");
                    return;
                }
                File.Copy(TmpPath + "\\ZB\\" + filename, _PBFilePath, true);
                this.m_BiaoDuanBM = MultBiaoDuanNo[MultIndex];
                this.m_BiaoDuanMC = MultBiaoDuanName[MultIndex];
            }
            // With false, only the unpacked files are left, and the header fields that
            // SpearetePBZB fills keep their previous values.
            if (IsNeedSpearetePBZB)
            {
                // 分离PBZB
                this.SpearetePBZB(_PBFilePath);
            }
        }

        /// <summary>
        /// This takes only BDFileContent, decodes it to TmpPath\bd.xml, and reads JianSheDW,
        /// ZhaoBiaoDL and XiangMuMC from the XiangMuInfo root. It must follow InitFormFile, which
        /// supplies both ZBFilePath and m_Version.
        /// </summary>
        public virtual void SeparateBDFile()
        {
            if (!this.isFormFile) return;
            string _ZBDecodeFile = "bd.tmp";
            string _ZBZipFile = "bd.xml";

            FileStream tmpFile = File.Open(TmpPath + "\\" + _ZBDecodeFile, FileMode.Create);
            var oReader = XmlReader.Create(this.ZBFilePath);
            while (oReader.Read())
            {
                if (oReader.NodeType == XmlNodeType.Element)
                {
                    if (oReader.Name == "BDFileContent")
                    {
                        oReader.Read();
                        int count;
                        char[] buf = new char[1000];
                        byte b;
                        while (true)
                        {
                            count = oReader.ReadValueChunk(buf, 0, 1000);
                            if (count == 0) break;
                            for (int i = 0; i < count; i++)
                            {
                                b = Convert.ToByte(buf[i]);
                                if (b != 32)
                                {
                                    tmpFile.WriteByte(b);
                                }
                            }
                        }
                    }
                }
            }
            tmpFile.Close();
            oReader.Close();

            // 解码
            FilesBase64Decoder tmpFileDecoder = new FilesBase64Decoder(TmpPath + "\\" + _ZBDecodeFile, TmpPath + "\\" + _ZBZipFile);
            tmpFileDecoder.Decode();

            // m_Version is set only when InitFormFile saw a Version element; if it is null or
            // empty, the old-version branch is taken.
            if (!string.IsNullOrEmpty(this.m_Version))
            {
                // For example, "V3.1" becomes "3.1", which is at least 3.0, so the decoded bd.xml
                // is treated as a zip and its inner bd.xml is read from TmpPath\BD. "2.5" takes
                // the branch below, which loads bd.xml directly. A version with only one part,
                // such as "3", makes System.Version throw ArgumentException.
                if (new System.Version(this.m_Version.ToLower().Replace("v", "")) >= new System.Version("3.0"))
                {
                    //New
                    // 解压缩文件
                    new ZipFile().UnZipFile(TmpPath + "\\bd.xml", TmpPath + "\\BD", "");

                    XmlDocument xDoc = new XmlDocument();
                    xDoc.Load(TmpPath + "\\BD\\bd.xml");
                    XmlNode xMBNode = xDoc.SelectSingleNode("/XiangMuInfo");
                    // A missing XiangMuInfo root or a missing attribute makes these lines throw
                    // NullReferenceException.
                    this.m_JianSheDW = xMBNode.Attributes["JianSheDW"].Value;
                    this.m_ZhaoBiaoDL = xMBNode.Attributes["ZhaoBiaoDL"].Value;
                    this.m_XiangMuMC = xMBNode.Attributes["XiangMuMC"].Value;
                }
                else
                {
                    //老版本
                    XmlDocument xDoc = new XmlDocument();
                    xDoc.Load(TmpPath + "\\bd.xml");
                    XmlNode xMBNode = xDoc.SelectSingleNode("/XiangMuInfo");
                    this.m_JianSheDW = xMBNode.Attributes["JianSheDW"].Value;
                    this.m_ZhaoBiaoDL = xMBNode.Attributes["ZhaoBiaoDL"].Value;
                    this.m_XiangMuMC = xMBNode.Attributes["XiangMuMC"].Value;
                }
            }
            else
            {
                //老版本
                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(TmpPath + "\\bd.xml");
                XmlNode xMBNode = xDoc.SelectSingleNode("/XiangMuInfo");
                this.m_JianSheDW = xMBNode.Attributes["JianSheDW"].Value;
                this.m_ZhaoBiaoDL = xMBNode.Attributes["ZhaoBiaoDL"].Value;
                this.m_XiangMuMC = xMBNode.Attributes["XiangMuMC"].Value;
            }
        }


        /// <summary>
        /// 从bd文件中分离招标模版，提取基本数据
        /// </summary>
        /// <param name="BDXmlPath"></param>
        /// <returns></returns>
        public virtual DataView GetBDFileTender(String BDXmlPath)
        {
            // Rows come from EconFile, then OtherFile, then OrgEncoFile nodes, in that order. Xh,
            // TenderName and TenderLx must be present. BinFile is decoded from the first child's
            // text and stays DBNull when there is no child. SignatureType is optional.
            XmlDocument xDocBd = new XmlDocument();
            xDocBd.Load(BDXmlPath);
            DataTable dt = new DataTable();
            dt.Columns.Add("Xh");
            dt.Columns.Add("FileName");
            dt.Columns.Add("TenderLx");
            dt.Columns.Add("BinFile", typeof(byte[]));
            dt.Columns.Add("SignatureType");
            foreach (XmlNode xFile in xDocBd.SelectNodes("/XiangMuInfo/BiaoShu/KongZhiJia/EconFile"))
            {
                DataRow dr = dt.NewRow();
                dr["Xh"] = xFile.Attributes["Xh"].Value;
                dr["FileName"] = xFile.Attributes["TenderName"].Value;
                dr["TenderLx"] = xFile.Attributes["TenderLx"].Value;
                if (xFile.FirstChild != null)
                {
                    dr["BinFile"] = Convert.FromBase64String(xFile.FirstChild.InnerText);
                }

                if (xFile.Attributes["SignatureType"] != null)
                {
                    dr["SignatureType"] = xFile.Attributes["SignatureType"].Value;
                }
                dt.Rows.Add(dr);
            }
            // OtherFile nodes follow the EconFile rows, with the same columns and the same rules.
            foreach (XmlNode xFile in xDocBd.SelectNodes("/XiangMuInfo/BiaoShu/KongZhiJia/OtherFile"))
            {
                DataRow dr = dt.NewRow();
                dr["Xh"] = xFile.Attributes["Xh"].Value;
                dr["FileName"] = xFile.Attributes["TenderName"].Value;
                dr["TenderLx"] = xFile.Attributes["TenderLx"].Value;
                if (xFile.FirstChild != null)
                {
                    dr["BinFile"] = Convert.FromBase64String(xFile.FirstChild.InnerText);
                }

                if (xFile.Attributes["SignatureType"] != null)
                {
                    dr["SignatureType"] = xFile.Attributes["SignatureType"].Value;
                }
                dt.Rows.Add(dr);
            }
            // OrgEncoFile rows come last. Row order in the returned view is the type order, then
            // document order within each type.
            foreach (XmlNode xFile in xDocBd.SelectNodes("/XiangMuInfo/BiaoShu/KongZhiJia/OrgEncoFile"))
            {
                DataRow dr = dt.NewRow();
                dr["Xh"] = xFile.Attributes["Xh"].Value;
                dr["FileName"] = xFile.Attributes["TenderName"].Value;
                dr["TenderLx"] = xFile.Attributes["TenderLx"].Value;
                if (xFile.FirstChild != null)
                {
                    dr["BinFile"] = Convert.FromBase64String(xFile.FirstChild.InnerText);
                }

                if (xFile.Attributes["SignatureType"] != null)
                {
                    dr["SignatureType"] = xFile.Attributes["SignatureType"].Value;
                }
                dt.Rows.Add(dr);
            }
            // AcceptChanges marks every row as Unchanged, so GetChanges on the returned table
            // finds nothing.
            dt.AcceptChanges();
            return dt.DefaultView;

        }
        /// <summary>
        /// 分离批准制作简化包的PBZB文件
        /// </summary>
        /// <param name="PBZB"></param>
        public virtual void SpearetePBZB(string PBZB)
        {
            Common.DirectoryOpi.Exists(TmpPath + "\\ZB", true);
            /***EcoMain***/
            string _EcoMainFile = TmpPath + "\\ZB\\EcoMain.xml";
            // The bytes go through a MemoryStream into the first document. That document is
            // trimmed down to the economic node, while the second load below keeps everything
            // else.
            byte[] XmlConent = File.ReadAllBytes(PBZB);
            MemoryStream mm = new MemoryStream(XmlConent);
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(mm);
            // Four locations are tried in order and the first match wins: /XiangMuInfo/JingJiBiao,
            // a JingJiBiao root, /XiangMuInfo/GCJingJiBiao, then its JingJiBiao child.
            XmlNode xJingJiNode = xDoc.SelectSingleNode("/XiangMuInfo/JingJiBiao");
            if (xJingJiNode == null)
            {
                xJingJiNode = xDoc.SelectSingleNode("/JingJiBiao");
            }
            if (xJingJiNode == null)
            {
                xJingJiNode = xDoc.SelectSingleNode("/XiangMuInfo/GCJingJiBiao");
            }
            if (xJingJiNode == null)
            {
                xJingJiNode = xDoc.SelectSingleNode("/XiangMuInfo/GCJingJiBiao/JingJiBiao");
            }
            if (xJingJiNode != null)
            {
                // KBInfo is stripped from EcoMain.xml. GetKBInfo therefore reads it from PBZB.xml
                // or PBZBPath instead.
                XmlNode KB = xJingJiNode.SelectSingleNode("KBInfo");
                if (KB != null)
                    xJingJiNode.RemoveChild(KB);
                // The node still belongs to xDoc, so after RemoveAll it can be appended directly
                // as the new root without ImportNode. The saved EcoMain.xml holds only that
                // element.
                xDoc.RemoveAll();
                xDoc.AppendChild(xJingJiNode);
                mm.Position = 0;
                XmlConent = new byte[mm.Length];
                mm.Read(XmlConent, 0, XmlConent.Length);
                if (File.Exists(_EcoMainFile)) File.Delete(_EcoMainFile);
                // EcoMain.xml is written only when one of the four locations matched. Otherwise
                // this call writes nothing there.
                xDoc.Save(_EcoMainFile);
            }

            // This is a fresh parse of the same file, so the removals made on xDoc above do not
            // affect it.
            XmlDocument _xDoc2 = new XmlDocument();
            _xDoc2.Load(PBZB);
            XmlNodeList childNodelist = _xDoc2.SelectSingleNode("XiangMuInfo").ChildNodes;
            // ChildNodes is a live list, and removing a node shifts later nodes down. For example,
            // with [A, JingJiBiao, B], removal at i=1 leaves [A, B], i-- gives 0, and ++ moves to
            // 1, so B is still checked.
            for (int i = 0; i < childNodelist.Count; ++i)
            {
                XmlNode n = childNodelist[i];
                if (n.Name == "JingJiBiao")
                {
                    n.ParentNode.RemoveChild(n);
                    i--;
                    continue;
                }
            }

            // ZB_Tech.xml is PBZB minus its direct JingJiBiao children, so a GCJingJiBiao node
            // stays in it. When PBZBPath is empty, this file feeds GetTBFileTender,
            // GetTBFileTenderOther, GetZBFileTender and GetTechPS, and GetZBFileCAD and GetNetFile
            // always read it.
            string _TechFile = TmpPath + "\\ZB\\ZB_Tech.xml";
            if (File.Exists(_TechFile)) File.Delete(_TechFile);
            _xDoc2.Save(_TechFile);
            // JianSheDW, ZhaoBiaoDL, ProjectType, UseZBTempName, UseZBTempCode, XiangMuMC and
            // AreaName must be present on the root. BiaoDuanType and XiangMuBM are checked first
            // and may be absent.
            XmlNode xMBNode = _xDoc2.SelectSingleNode("/XiangMuInfo ");
            this.m_JianSheDW = xMBNode.Attributes["JianSheDW"].Value;
            // An empty JianSheDW is stored as a single space, not as an empty string.
            if (string.IsNullOrEmpty(xMBNode.Attributes["JianSheDW"].Value))
            {
                this.m_JianSheDW = " ";
            }
            this.m_ZhaoBiaoDL = xMBNode.Attributes["ZhaoBiaoDL"].Value;
            if (xMBNode.Attributes["ProjectType"].Value == "01")  //兼容以前的框架里的值为01
            {
                this.m_ProjectType = "1";
            }
            else
            {
                this.m_ProjectType = xMBNode.Attributes["ProjectType"].Value;
            }

            if (xMBNode.Attributes["BiaoDuanType"] != null)
            {
                this.m_BiaoDuanType = xMBNode.Attributes["BiaoDuanType"].Value;
            }
            this.m_UseZBTempName = xMBNode.Attributes["UseZBTempName"].Value;
            this.m_UseZBTempCode = xMBNode.Attributes["UseZBTempCode"].Value;
            this.m_XiangMuMC = xMBNode.Attributes["XiangMuMC"].Value;
            if (xMBNode.Attributes["XiangMuBM"] != null)
            {
                this.m_XiangMuBM = xMBNode.Attributes["XiangMuBM"].Value;
            }
            this.AreaName = xMBNode.Attributes["AreaName"].Value;

            // PBBFSet is optional. Without it, PBBF, PBBFName, TechAB, IsAllowZGYS and TechPFLX
            // keep their previous values.
            XmlNode pbbf = _xDoc2.SelectSingleNode("/XiangMuInfo/BiaoShu/PFMethod/PBBFSet");
            if (pbbf != null)
            {
                PBBF = pbbf.Attributes["PBBFCode"].Value;
                PBBFName = pbbf.Attributes["PBBFName"].Value;
                TechAB = ComFunction.GetElementValue(pbbf, "TechAB");
                IsAllowZGYS = ComFunction.GetElementValue(pbbf, "IsAllowZGYS");
                TechPFLX = ComFunction.GetElementValue(pbbf, "TechPFLX");
            }


            //招标文件名称
            var zbList = _xDoc2.SelectNodes("/XiangMuInfo/BiaoShu/ZBFileTender/ZBFile");
            // Each ZBFile is matched on TenderLx. When several share a code, the last one's
            // TenderName is kept. Codes other than 1, 2 and 8 are ignored.
            foreach (XmlNode xFile in zbList)
            {
                if (xFile.Attributes["TenderLx"].Value == "1") //招标模版
                {
                    ZBMoBanFileName = xFile.Attributes["TenderName"].Value;
                }
                else if (xFile.Attributes["TenderLx"].Value == "2") //清单
                {
                    ZBQDFileName = xFile.Attributes["TenderName"].Value;
                    // The same TenderName is stored in both the list file name and the PDF file
                    // name.
                    ZBQDPDFFileName = xFile.Attributes["TenderName"].Value;
                }
                else if (xFile.Attributes["TenderLx"].Value == "8") //授权书
                {
                    ZBDYFileName = xFile.Attributes["TenderName"].Value;
                }
            }


        }

        /// <summary>
        /// 获取投标文件的信息
        /// </summary>
        /// <returns></returns>
        public virtual DataView GetTBFileTender()
        {
            XmlDocument _xDoc = new XmlDocument();

            // PBZBPath takes priority. Without it, ZB_Tech.xml must already have been written by
            // SpearetePBZB.
            if (string.IsNullOrEmpty(PBZBPath))
            {
                _xDoc.Load(TmpPath + "\\ZB\\ZB_Tech.xml");
            }
            else
            {
                _xDoc.Load(PBZBPath);
            }
            XmlNodeList fileList = _xDoc.SelectNodes("/XiangMuInfo/BiaoShu/TBFileTender/TBFileMx");
            DataTable dt = new DataTable();
            dt.Columns.Add("FileName");
            dt.Columns.Add("RealName");//文档真正名称
            dt.Columns.Add("BinFile", typeof(byte[]));
            dt.Columns.Add("FileType");
            dt.Columns.Add("FileLx");
            dt.Columns.Add("FileCatalog");
            dt.Columns.Add("DisplayType");
            dt.Columns.Add("IsNeedQianZhang");
            dt.Columns.Add("NeedQz");
            foreach (XmlNode xfile in fileList)
            {
                DataRow dr = dt.NewRow();
                // Read from the evaluation file (CreateFormPBZB, the bid check), FileName is the file's
                // name, which the bid's catalogue lists; otherwise each call makes a new GUID as the
                // stored name.
                dr["FileName"] = string.IsNullOrEmpty(PBZBPath) ? System.Guid.NewGuid().ToString() : ComFunction.ReplaceFileName(xfile.Attributes["FileName"].Value);
                // Unlike FileName, RealName always comes from the FileName attribute after
                // ComFunction.ReplaceFileName.
                dr["RealName"] = ComFunction.ReplaceFileName(xfile.Attributes["FileName"].Value);

                if (xfile.Attributes["FileBase64"] != null)//打包测试出现此处为NULL。
                {
                    dr["BinFile"] = Convert.FromBase64String(xfile.Attributes["FileBase64"].Value);
                }

                dr["FileType"] = "0";  //文件类型，1为PDF投标文件，0为其他附件。
                // FileLx, FileCatalog, DisplayType and IsNeedQianZhang must be present on each
                // TBFileMx node.
                dr["FileLx"] = xfile.Attributes["FileLx"].Value;
                dr["FileCatalog"] = xfile.Attributes["FileCatalog"].Value;  //FileCatalog 和 FileLx 修改为备注字段关联
                dr["DisplayType"] = xfile.Attributes["DisplayType"].Value;
                dr["IsNeedQianZhang"] = xfile.Attributes["IsNeedQianZhang"].Value;
                // NeedQz carries the same value as IsNeedQianZhang under a second column name.
                dr["NeedQz"] = dr["IsNeedQianZhang"];

                dt.Rows.Add(dr);
            }
            dt.AcceptChanges();
            return dt.DefaultView;
        }
        /// <summary>
        /// 获取招标文件其他投标文件中的文件信息，不包括主体投标文件等投标人需签章的文件。
        /// </summary>
        /// <returns></returns>
        public virtual DataView GetTBFileTenderOther()
        {
            XmlDocument _xDoc = new XmlDocument();

            // The source file is chosen the same way as in GetTBFileTender.
            if (string.IsNullOrEmpty(PBZBPath))
            {
                _xDoc.Load(TmpPath + "\\ZB\\ZB_Tech.xml");
            }
            else
            {
                _xDoc.Load(PBZBPath);
            }
            // Only TBFileOther nodes nested under TBFileMx are read. Each one yields a row.
            XmlNodeList fileList = _xDoc.SelectNodes("/XiangMuInfo/BiaoShu/TBFileTender/TBFileMx/TBFileOther");
            DataTable dt = new DataTable();
            dt.Columns.Add("FileName");
            dt.Columns.Add("RealName");//文档真正名称
            dt.Columns.Add("BinFile", typeof(byte[]));
            dt.Columns.Add("FileType");
            dt.Columns.Add("FileCatalog");
            foreach (XmlNode xfile in fileList)
            {
                DataRow dr = dt.NewRow();
                dr["FileName"] = Guid.NewGuid().ToString() + ".doc"; //根据新格式，其他投标文件压缩的时候生成”.doc"文件。
                string fileName = ComFunction.ReplaceFileName(xfile.Attributes["FileName"].Value);
                // Both spellings of the name map to one fixed display name. Any other name is kept
                // as given.
                if (fileName == "其他材料" || fileName == "其它材料")
                {
                    dr["RealName"] = "投标文件其它材料";
                }
                else
                {
                    dr["RealName"] = fileName;
                }

                if (xfile.Attributes["OtherFileBase64"] != null)
                {
                    dr["BinFile"] = Convert.FromBase64String(xfile.Attributes["OtherFileBase64"].Value);
                }

                dr["FileType"] = "0";  //文件类型，1为PDF投标文件，0为其他附件。
                // The catalogue comes from the enclosing TBFileMx node, because TBFileOther does
                // not carry one itself.
                dr["FileCatalog"] = xfile.ParentNode.Attributes["FileCatalog"].Value;
                dt.Rows.Add(dr);
            }
            dt.AcceptChanges();
            return dt.DefaultView;
        }

        /// <summary>
        /// 获取招标文件附件信息, 
        /// RealName : 在TBDB的Name, FileName: FilesBinStore中的
        /// </summary>
        /// <returns></returns>
        public virtual DataView GetZBFileTender()
        {
            // This uses the instance's own temp folder as the base for ZB_Tech.xml.
            return this.GetZBFileTender(this.TmpPath);
        }
        /// <summary>
        /// 获取招标文件压缩包中的数据（ZB_Tech.xml）
        /// </summary>
        /// <param name="tempPath">文件路径</param>
        /// <returns></returns>
        public DataView GetZBFileTender(string tempPath)
        {
            XmlDocument _xDoc = new XmlDocument();
            // tempPath is used only when PBZBPath is empty. A set PBZBPath wins over any tempPath
            // passed in.
            if (string.IsNullOrEmpty(this.PBZBPath))
            {
                _xDoc.Load(tempPath + "\\ZB\\ZB_Tech.xml");
            }
            else
            {
                _xDoc.Load(this.PBZBPath);
            }
            XmlNodeList fileList = _xDoc.SelectNodes("/XiangMuInfo/BiaoShu/ZBFileTender/ZBFile");
            DataTable dt = new DataTable();
            dt.Columns.Add("FileName");
            dt.Columns.Add("RealName");//文档真正名称
            dt.Columns.Add("FileType");
            dt.Columns.Add("FileLX");
            dt.Columns.Add("TenderLx");
            dt.Columns.Add("SignatureType");
            foreach (XmlNode xfile in fileList)
            {
                DataRow dr = dt.NewRow();
                dr["FileName"] = xfile.Attributes["TenderName"].Value;
                dr["RealName"] = xfile.Attributes["FileName"].Value;

                // For example, TenderLx "2" gives FileType "102", while an unlisted value such as
                // "5" falls through to "12".
                string tenderlx = xfile.Attributes["TenderLx"].Value;
                if (tenderlx == "1")//招标文件模板
                {
                    dr["FileType"] = "16";  //文件类型，16为ZBDB 承载的文件类型
                }
                else if (tenderlx == "2")//清单
                {
                    dr["FileType"] = "102";  //文件类型，102是city的清单
                }
                else if (tenderlx == "8")//授权书
                {
                    dr["FileType"] = "107";  //文件类型，107是city的授权书
                }
                else if (tenderlx == "99")//外部数据
                {
                    dr["FileType"] = "911";  //文件类型，911是外部数据
                }
                else
                {
                    dr["FileType"] = "12";  //文件类型，12是其他文件
                }

                // FileLx must be present. Its absence throws NullReferenceException.
                dr["FileLX"] = xfile.Attributes["FileLx"].Value;
                if (xfile.Attributes["TenderLx"] != null)
                {
                    dr["TenderLx"] = xfile.Attributes["TenderLx"].Value;
                }
                if (xfile.Attributes["SignatureType"] != null)
                {
                    dr["SignatureType"] = xfile.Attributes["SignatureType"].Value;
                }
                dt.Rows.Add(dr);
            }
            dt.AcceptChanges();
            return dt.DefaultView;
        }

        /// <summary>
        /// 获取招标文件附件信息, 
        /// RealName : 在TBDB的Name, FileName: FilesBinStore中的
        /// </summary>
        /// <param name="pbzbFile"></param>
        /// <returns></returns>
        public virtual DataView GetZBFileTenderFromPBZB(byte[] pbzbFile)
        {
            // This mirrors GetZBFileTender but parses the given bytes. It has no TenderLx column,
            // maps TenderLx "8" to the default, and uses "9" rather than "12" as that default.
            XmlDocument _xDoc = new XmlDocument();
            MemoryStream mm = new MemoryStream(pbzbFile);
            mm.Position = 0;
            _xDoc.Load(mm);
            XmlNodeList fileList = _xDoc.SelectNodes("/XiangMuInfo/BiaoShu/ZBFileTender/ZBFile");
            DataTable dt = new DataTable();
            dt.Columns.Add("FileName");
            dt.Columns.Add("RealName");//文档真正名称
            dt.Columns.Add("FileType");
            dt.Columns.Add("FileLX");
            dt.Columns.Add("SignatureType");
            foreach (XmlNode xfile in fileList)
            {
                DataRow dr = dt.NewRow();
                dr["FileName"] = xfile.Attributes["TenderName"].Value;
                dr["RealName"] = xfile.Attributes["FileName"].Value;

                string tenderlx = xfile.Attributes["TenderLx"].Value;
                if (tenderlx == "1")
                {
                    dr["FileType"] = "16";  //文件类型，16为ZBDB 承载的文件类型
                }
                else if (tenderlx == "2")
                {
                    dr["FileType"] = "102";  //文件类型，102是city的清单
                }
                else if (tenderlx == "99")//外部数据
                {
                    dr["FileType"] = "911";  //文件类型，911是外部数据
                }
                else
                {
                    dr["FileType"] = "9";  //文件类型，9是其他文件
                }
                dr["FileLX"] = xfile.Attributes["FileLx"].Value;
                if (xfile.Attributes["SignatureType"] != null)
                {
                    dr["SignatureType"] = xfile.Attributes["SignatureType"].Value;
                }
                dt.Rows.Add(dr);
            }
            dt.AcceptChanges();
            return dt.DefaultView;
        }
        /// <summary>
        /// This always uses TmpPath and does not look at PBZBPath.
        /// </summary>
        public XmlNode GetZBFileCAD()
        {
            return GetZBFileCAD(TmpPath);
        }
        public virtual XmlNode GetZBFileCAD(string tempPath)
        {
            XmlDocument ZbDoc = new XmlDocument();
            ZbDoc.Load(tempPath + "\\ZB\\ZB_Tech.xml");
            // This returns null when the document has no ZBFileCAD node.
            return ZbDoc.SelectSingleNode("/XiangMuInfo/BiaoShu/ZBFileCAD");

        }

        /// <summary>
        /// 获取开标信息
        /// </summary>
        /// <returns></returns>
        public virtual XmlNode GetKBInfo()
        {
            // PBZB.xml is read here, not EcoMain.xml, because SpearetePBZB removed KBInfo from
            // EcoMain.xml. Only the /XiangMuInfo/JingJiBiao path is searched, and the result is
            // null when it is absent.
            XmlDocument ZbDoc = new XmlDocument();
            if (string.IsNullOrEmpty(PBZBPath))
            {
                ZbDoc.Load(this.TmpPath + "\\ZB\\PBZB.xml");
            }
            else
            {
                ZbDoc.Load(PBZBPath);
            }
            return ZbDoc.SelectSingleNode("/XiangMuInfo/JingJiBiao/KBInfo");
        }
        /// <summary>
        /// 获取招标文件非cad扩展数据
        /// </summary>
        /// <returns></returns>
        public virtual DataView GetZBExInfo()
        {
            // This reads PBZB.xml or PBZBPath and turns each ZBInfoMx node into a KeyName/Value
            // row taken from BookMarkName and MarkValue.
            XmlDocument ZbDoc = new XmlDocument();
            if (string.IsNullOrEmpty(PBZBPath))
            {
                ZbDoc.Load(TmpPath + "\\ZB\\PBZB.xml");
            }
            else
            {
                ZbDoc.Load(PBZBPath);
            }
            XmlNodeList nodeList = ZbDoc.SelectNodes("/XiangMuInfo/BiaoShu/ZBInfo/ZBInfoMx");
            DataTable dt = new DataTable();
            dt.Columns.Add("KeyName");
            dt.Columns.Add("Value");
            foreach (XmlNode node in nodeList)
            {
                DataRow dr = dt.NewRow();
                dr["KeyName"] = node.Attributes["BookMarkName"].Value;
                dr["Value"] = node.Attributes["MarkValue"].Value;
                dt.Rows.Add(dr);
            }
            dt.AcceptChanges();
            return dt.DefaultView;
        }

        /// <summary>
        /// 获取招标文件网络文件节点
        /// </summary>
        /// <returns></returns>
        public virtual XmlNode GetNetFile()
        {
            // This always loads ZB_Tech.xml from TmpPath. It returns null when there is no NetFile
            // node.
            XmlDocument ZbDoc = new XmlDocument();
            ZbDoc.Load(TmpPath + "\\ZB\\ZB_Tech.xml");
            var node = ZbDoc.SelectSingleNode("/XiangMuInfo/BiaoShu/NetFile");
            return node;
        }

        /// <summary>
        /// 获取技术评审方法子节点
        /// </summary>
        /// <returns></returns>
        public virtual DataView GetTechPS()
        {
            XmlDocument ZbDoc = new XmlDocument();
            if (string.IsNullOrEmpty(this.PBZBPath))
            {
                ZbDoc.Load(this.TmpPath + "\\ZB\\ZB_Tech.xml");
            }
            else
            {
                ZbDoc.Load(PBZBPath);
            }

            XmlNode t = null;
            // The XXPS TechPS node is used when it has children. Otherwise the first CBPS node
            // whose PSType is "7" is used. When neither exists, t stays null and the returned view
            // is empty.
            var xxpsTechPS = ZbDoc.SelectSingleNode("/XiangMuInfo/BiaoShu/PFMethod/XXPS/TechPS");
            if (xxpsTechPS == null || xxpsTechPS.ChildNodes.Count == 0)
            {
                var children = ZbDoc.SelectNodes("/XiangMuInfo/BiaoShu/PFMethod/CBPS");
                foreach (XmlNode n in children)
                {
                    if (n.Attributes["PSType"].Value == "7")
                    {
                        t = n;
                        break;
                    }
                }
            }
            else
            {
                t = xxpsTechPS;
            }

            DataTable dt = new DataTable();
            dt.Columns.Add("PFDMapDesp");
            dt.Columns.Add("PSYS");
            dt.Columns.Add("XH");
            dt.Columns.Add("MaxDF");
            dt.Columns.Add("MinDF");
            dt.Columns.Add("MapUrl");
            dt.Columns.Add("OrdXH", typeof(Double));
            if (t != null)
            {
                foreach (XmlNode node in t.ChildNodes)
                {
                    DataRow dr = dt.NewRow();

                    // The two sources spell the attribute differently: Psys under TechPS and PSYS
                    // under CBPS.
                    if (t.Name == "TechPS")  //兼容时没有处理
                    {
                        dr["PSYS"] = node.Attributes["Psys"].Value;
                    }
                    else
                    {
                        dr["PSYS"] = node.Attributes["PSYS"].Value;
                    }

                    dr["XH"] = node.Attributes["Xh"].Value;
                    dr["MaxDF"] = node.Attributes["MaxDF"].Value;
                    dr["MinDF"] = node.Attributes["MinDF"].Value;
                    dr["MapUrl"] = node.Attributes["PFDMapUrl"].Value;
                    dr["PFDMapDesp"] = node.Attributes["PFDMapDesp"].Value;
                    // The OrdXH column is typed Double, so ComFunction.ConvertToOrderXH's result
                    // compares as a number rather than as text.
                    dr["OrdXH"] = ComFunction.ConvertToOrderXH(dr["XH"].ToString());
                    dt.Rows.Add(dr);
                }
            }

            return ComFunction.TransformationDV(dt.DefaultView, "XH");
        }

        /// <summary>
        /// This implementation always returns null. Callers that need node lookup get it only from
        /// an override.
        /// </summary>
        public virtual XmlNodeList SelectZBNode(string xPath)
        {
            return null;
        }


    }
}
