using Alvorio.Data;
using System;
using System.Data;
using System.Xml;

namespace RenmeTra.Bizlogic.Core.Contracts
{
    /// <summary>
    /// 招标文件操作接口
    /// </summary>
    public interface IZBFileInfo
    {
        #region 属性
        /// <summary>
        /// 临时目录
        /// </summary>
        string TmpPath { get; set; }

        /// <summary>
        /// 文件定标
        /// </summary>
        string PBZBPath { get; set; }

        #region 标段相关

        /// <summary>
        /// 行政区划
        /// </summary>
        string AreaName { get; set; }

        /// <summary>
        /// 标段类型（公开招标、邀请招标）
        /// </summary>
        string BiaoDuanType { get; set; }

        /// <summary>
        /// 是否允许暂估
        /// </summary>
        string IsAllowZGYS { get; set; }
        #endregion


        #region 工程相关的

        /// <summary>
        /// 工程编码
        /// </summary>
        string XiangMuBM { get; set; }
        #endregion


        /// <summary>
        /// Section code.
        /// </summary>
        string BiaoDuanBM { get; set; }
        /// <summary>
        /// Section name.
        /// </summary>
        string BiaoDuanMC { get; set; }
        /// <summary>
        /// Procurement method.
        /// </summary>
        string CGMethod { get; set; }
        /// <summary>
        /// Read-only creation date.
        /// </summary>
        DateTime CreateData { get; }
        /// <summary>
        /// Tells whether the package holds CAD data.
        /// </summary>
        bool IsHaveCAD { get; }
        /// <summary>
        /// Construction unit.
        /// </summary>
        string JianSheDW { get; set; }
        /// <summary>
        /// Multi-section names; MultIndex selects an entry.
        /// </summary>
        string[] MultBiaoDuanName { get; set; }
        /// <summary>
        /// Multi-section numbers; kept index-aligned with the names.
        /// </summary>
        string[] MultBiaoDuanNo { get; set; }
        /// <summary>
        /// Index into the multi-section arrays.
        /// </summary>
        int MultIndex { get; set; }

        /// <summary>
        /// 是否为项目整体发包
        /// </summary>
        string PBBF { get; set; }

        /// <summary>
        /// 项目整体发包名称
        /// </summary>
        string PBBFName { get; set; }

        /// <summary>
        /// 招标服务平台的编码
        /// </summary>
        string PlatFormCode { get; }

        /// <summary>
        /// 项目类型（新建工程、改扩建、零星加项）
        /// </summary>
        string ProjectType { get; set; }

        /// <summary>
        /// Technical A/B flag.
        /// </summary>
        string TechAB { get; set; }

        /// <summary>
        /// 技术文件类型(简要技术文件、完整技术文件)
        /// </summary>
        string TechPFLX { get; set; }

        /// <summary>
        /// 本次使用的招标模板编号
        /// </summary>
        string UseZBTempCode { get; set; }

        /// <summary>
        /// 本次使用的招标模板名称
        /// </summary>
        string UseZBTempName { get; set; }

        /// <summary>
        /// 获取定额加载类型（2008、2014、计价规范，这个属性通过该文件版本获取）
        /// </summary>
        string Version { get; }

        /// <summary>
        /// Project name.
        /// </summary>
        string XiangMuMC { get; set; }

        /// <summary>
        /// Name of the clarification file.
        /// </summary>
        string ZBDYFileName { get; set; }
        /// <summary>
        /// 招标文件CA前后后的版本号（CA已经加密的版本）
        /// </summary>
        string ZBFileCAType { get; }

        /// <summary>
        /// 获取招标文件的文件编码，通过该编码查找CA前和公钥等其他信息
        /// </summary>
        string ZBGuid { get; }

        /// <summary>
        /// 招标模板名称
        /// </summary>
        string ZBMoBanFileName { get; set; }

        /// <summary>
        /// 招标清单PDF文件名
        /// </summary>
        string ZBQDFileName { get; set; }
        /// <summary>
        /// Lock configuration for the bill of quantities.
        /// </summary>
        string[] ZBQdLockConfig { get; set; }

        /// <summary>
        /// 招标清单PDF文件
        /// </summary>
        string ZBQDPDFFileName { get; set; }

        /// <summary>
        /// 从实施端获取的ZBCA的版本，（标书制作部分需要使用）。
        /// </summary>
        string ZBRCAType { get; }

        /// <summary>
        /// 招标文件，对称密钥的公钥。
        /// </summary>
        string ZBREncryptPublicKey { get; }

        /// <summary>
        /// 从实施端获取的ZB的签名的公钥（标书制作部分需要使用）
        /// </summary>
        string ZBRPublicKey { get; }

        /// <summary>
        /// CA数字签名，由文件定制生成，再标书中内置
        /// </summary>
        string ZBRQianMingBase64 { get; set; }

        /// <summary>
        /// 获取招招标代理占据都经过验证通过（都经过验证必须key值相同）
        /// </summary>
        string ZhaoBiaoDL { get; set; }
        #endregion 属性

        #region 方法

        /// <summary>
        /// Releases the package.
        /// </summary>
        void Close();

        /// <summary>
        /// 获取投标人相关属性
        /// </summary>
        /// <returns></returns>
        DataView GetBDFileTender(string BDXmlPath);

        /// <summary>
        /// 本地开标大厅信息
        /// </summary>
        /// <returns></returns>
        XmlNode GetKBInfo();

        /// <summary>
        /// Network file node.
        /// </summary>
        XmlNode GetNetFile();

        /// <summary>
        /// Bidder form data.
        /// </summary>
        DataView GetTBFileTender();

        /// <summary>
        /// Other bidder data.
        /// </summary>
        DataView GetTBFileTenderOther();

        /// <summary>
        /// Technical review data.
        /// </summary>
        DataView GetTechPS();

        /// <summary>
        /// Extra tender data.
        /// </summary>
        DataView GetZBExInfo();

        /// <summary>
        /// 在定制的同时获取相关信息（总承包二级承包商规则）
        /// </summary>
        /// <returns></returns>
        XmlNode GetZBFileCAD();

        /// <summary>
        /// 在定制的同时获取相关信息（总承包二级承包商规则）
        /// </summary>
        /// <returns></returns>
        XmlNode GetZBFileCAD(string tempPath);

        /// <summary>
        /// 获取招标方相关属性
        /// </summary>
        /// <returns></returns>
        DataView GetZBFileTender();

        /// <summary>
        /// Reads the tender data from tempPath.
        /// </summary>
        DataView GetZBFileTender(string tempPath);

        /// <summary>
        /// Reads the tender data from PBZB bytes.
        /// </summary>
        DataView GetZBFileTenderFromPBZB(byte[] pbzbFile);

        /// <summary>
        /// Sets up the package.
        /// </summary>
        void Init();

        /// <summary>
        /// Loads the package from File.
        /// </summary>
        void InitFormFile(string File);

        /// <summary>
        /// isNeedExt also loads the extended data.
        /// </summary>
        void InitFormFile(string File, bool isNeedExt = false);

        /// <summary>
        /// Runs the xPath query against the tender XML.
        /// </summary>
        XmlNodeList SelectZBNode(string xPath);

        /// <summary>
        /// Splits out the section files.
        /// </summary>
        void SeparateBDFile();

        /// <summary>
        /// Splits out the tender files.
        /// </summary>
        void SeparateZBFile();

        /// <summary>
        /// PBZB is split out as well unless the flag is turned off.
        /// </summary>
        void SeparateZBFile(bool IsNeedSpearetePBZB = true);

        /// <summary>
        /// Splits out the PBZB file.
        /// </summary>
        void SpearetePBZB(string PBZB);

        #endregion 方法
    }
}
