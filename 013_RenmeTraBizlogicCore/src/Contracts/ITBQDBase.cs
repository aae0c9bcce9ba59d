/*
 * Declares the bill-of-quantities operations used by the bid tool: setup from the shared
 * ITBContext, XML checks against an area, XML-to-PDF conversion, and lookups of filters, hash
 * tables, tips, type and version. QDInit has three overloads taking a plain dictionary, a project
 * record or a tender file, each with an optional extra dictionary, and all of them return a bool.
 * QDFileName and TempFileName give the keys under which the QDInit dictionary holds the tender
 * bill path and the tender temp directory.
 */
using Alvorio.ZTB.QingBiao.Common;
using RenmeTra.Bizlogic.Core.Entities;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace RenmeTra.Bizlogic.Core.Contracts
{
    /// <summary>
    ///  清单操作接口
    /// </summary>
    public interface ITBQDBase
    {
        #region 属性

        bool IsMultipleEcon { get; }

        /// <summary>
        /// Typed as TBContext from the imported QingBiao library; GetOrgEconXml uses its nested
        /// Econ type.
        /// </summary>
        TBContext QDInfo { get; }

        /// <summary>
        /// 清单工具
        /// </summary>
        QDBase qdBase { get; set; }

        /// <summary>
        /// 地区工程信息
        /// </summary>
        Alvorio.ZTB.QingBiao.Common.ProjectInfor ProjectInfor { get; set; }

        /// <summary>
        /// QDInit 字典中招标清单文件路径的键
        /// </summary>
        string QDFileName { get; }

        /// <summary>
        /// QDInit 字典中招标文件临时目录的键
        /// </summary>
        string TempFileName { get; }

        #endregion 属性

        #region 方法声明

        void Init(ITBContext context);

        /// <summary>
        /// Takes both a DbConnection and an Enterprise Library Database, plus three XML paths and
        /// DQInfo, and returns nothing.
        /// </summary>
        void CallQDCheck(string PDFWriterDllPath, string QBDllPath, DbConnection conn, Database db, string ZBQDXML, string TBQDXML, string BDQDXML, string DQInfo);

        string CheckQDXML(string AreaName, string XmlFilePath);

        string CheckQDXML(string AreaName, string XmlFilePath, string clsDiQu, string clsProjectType, string clsBiaoDuanType, string strUseZBTempCode);

        /// <summary>
        /// Both ConvertXML2PDF overloads take an object together with its Type; this one takes
        /// extra files as an array defaulting to null, the other as one string defaulting to empty.
        /// </summary>
        void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string[] ExtFile = null);

        void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string ExtFile = "");

        string GenDQTable(string dllPath, string qdPath, string XMType = "");

        string GetEconKZJFileFilter(string EconKZJFileFilter, string ZBQDPath = "");

        string GetEconTBFileFilter(string EconTBFileFilter, string ZBQDPath = "");

        string GetEconTBFileFilter(string EconTBFileFilter, string XMType, string ZBQDPath = "");

        string GetEconZBFile(string orgPath);

        string GetEconZBFileFilter(string EconTBFileFilter, string XMType, string ZBQDPath = "");

        bool GetInfoList(string filePath, out Dictionary<string, string> map);

        string GetOrgEconTBFile(string econPath);

        string GetOrgEconXml(string econPath);

        string GetOrgEconXml(string econPath, TBContext.Econ econ);

        Dictionary<string, string[]> GetQDHashTable(string ZBQDPath = "");

        Dictionary<string, string[]> GetQDHashTable(string XMType, string BiaoDuanType, string ZBQDPath = "");

        void GetQDItems(string filePath, out Dictionary<string, string> map);

        string GetQDTips();

        string GetQDType();

        string GetQDVersion();

        /// <summary>
        /// 是否有特殊指标
        /// </summary>
        /// <returns></returns>
        Dictionary<string, string> GetSpecialKeyValue(string filePath);

        string GetXSDCheckArea();

        string GetZBDecryptQDPath();

        /// <summary>
        /// 导入招标文件时其他清单内部一致性校验
        /// </summary>
        /// <param name="XMLPath"></param>
        /// <returns></returns>
        bool QDExtCheck(string XMLPath, string ZBQDPath = "");

        string QDImportCheck(string XMLPath, string ZBQDPath = "");

        bool QDInit(Dictionary<string, string> infor, Dictionary<string, string> dic = null);

        /// <summary>
        /// Fully qualified because the Entities namespace and the QingBiao library, both imported
        /// above, each declare a ProjectInfor type, so the short name would be ambiguous.
        /// </summary>
        bool QDInit(RenmeTra.Bizlogic.Core.Entities.ProjectInfor infor, Dictionary<string, string> dic = null);

        bool QDInit(IZBFileInfo infor, Dictionary<string, string> dic = null);

        #endregion 方法声明
    }
}
