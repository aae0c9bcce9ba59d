/*
 * Wraps a bill-of-quantities engine for bid documents. The caller first passes a context with
 * Init, then calls one of the QDInit overloads. Each overload gathers area, project, template and
 * file-path settings into a string dictionary and hands it to AlvoRioQD.GetInstance. The returned
 * QDBase is kept in qdBase, and the project information is read right after. Most other members
 * are virtual pass-throughs to qdBase or its context, so they throw NullReferenceException until a
 * QDInit call has completed.
 */
using RenmeTra.Bizlogic.Core.Contracts;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.Helper;
using RenmeTra.Bizlogic.Util;
using Alvorio.ZTB.QingBiao.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;



namespace RenmeTra.Bizlogic.@global
{
    /// <summary>
    /// 投标清单包装器
    /// </summary>
    public class TBQDBase : ITBQDBase
    {
        /// <summary>
        /// Static slot shared by every TBQDBase; each CreateInstance call overwrites it.
        /// </summary>
        private static TBQDBase m_Instance = null;

        /// <summary>
        /// Supplied by Init. The QDInit overloads read Area, BasicDB and ProjectFileInfo from it,
        /// so it must be set before any QDInit call, or those reads throw NullReferenceException.
        /// </summary>
        protected ITBContext context = null;

        public TBQDBase()
        {
        }
        /// <summary>
        /// Stores the context without checking it; a null here only fails later, when QDInit
        /// dereferences it.
        /// </summary>
        public void Init(ITBContext context)
        {
            this.context = context;
        }
        /// <summary>
        /// Returns the object from AssemblyHelper.GetExtType rather than this one, and also stores
        /// it in the static field, so each call replaces the previously stored object.
        /// </summary>
        public TBQDBase CreateInstance()
        {
            m_Instance = AssemblyHelper.GetExtType<TBQDBase>();
            return m_Instance;
        }

        /// <summary>
        /// Engine created by the latest QDInit call and replaced by each later one. It is null
        /// until then, and every pass-through below dereferences it.
        /// </summary>
        public Alvorio.ZTB.QingBiao.Common.QDBase qdBase { get; set; }

        /// <summary>
        /// Same string as the ZBQDPath key that QDInit puts in the settings and that two of the
        /// overloads read from dic, so callers can build dic with this property.
        /// </summary>
        public string QDFileName => "ZBQDPath";

        /// <summary>
        /// Same string as the optional ZBTmpPath key that each QDInit overload copies from dic when
        /// present.
        /// </summary>
        public string TempFileName => "ZBTmpPath";

        /// <summary>
        /// Set at the end of each QDInit overload from AlvoRioQD.GetProjectInfor, replacing any
        /// earlier value.
        /// </summary>
        public Alvorio.ZTB.QingBiao.Common.ProjectInfor ProjectInfor
        {
            get; set;
        }

        /// <summary>
        /// 获取电子清单目录信息
        /// </summary>
        public Alvorio.ZTB.QingBiao.Common.TBContext QDInfo
        {
            // Returns the context held by the current engine, so it throws NullReferenceException
            // until a QDInit overload has set qdBase.
            get
            {
                return qdBase.context;
            }
        }

        /// <summary>
        /// 判断是否为复合型清单
        /// </summary>
        public bool IsMultipleEcon
        {
            // Reads the engine context's IsMutipleEcon flag; like QDInfo, it needs qdBase to have
            // been set by QDInit.
            get
            {
                return qdBase.context.IsMutipleEcon;
            }
        }

        /// <summary>
        /// Builds the settings from a project entity and the stored context. Unlike the other
        /// overloads, it takes ZBQDPath and ZBEconFilter from context.ProjectFileInfo and also
        /// sends BiaoDuanTypeReset, so dic is fully optional here. Dictionary.Add throws on a
        /// repeated key, so each key is added once; values may be null. Returns true whenever no
        /// call throws.
        /// </summary>
        public virtual bool QDInit(RenmeTra.Bizlogic.Core.Entities.ProjectInfor infor, Dictionary<string, string> dic = null)
        {
            // Resolves the software area string by looking up the context's Area in the area
            // source loaded by BasicDB.GetdvAreaSouse.
            var dvAreaSouse = BasicDB.GetdvAreaSouse();
            string SoftDQInfo = BasicDB.GetSoftWareArea(this.context.Area, dvAreaSouse);
            Dictionary<string, string> initInfor = new Dictionary<string, string>();
            initInfor.Add("Area", this.context.Area);//安徽区划
            initInfor.Add("SoftDQInfo", SoftDQInfo);
            initInfor.Add("AreaName", infor.AreaName);
            initInfor.Add("XSDCheckArea", this.context.BasicDB.XSDCheckArea);
            //项目类型
            initInfor.Add("ProjectType", infor.XMType);
            //标段区划代码
            initInfor.Add("BiaoDuanType", infor.BiaoDuanType);
            //使用招标的模板代码：目前主要用于辽宁标书管理工具
            initInfor.Add("UseZBTempCode", infor.UseZBTempCode);
            initInfor.Add("TemplatePath", Environments.TemplatePath);
            initInfor.Add("ZBQDPath", this.context.ProjectFileInfo.GetOrgEconZBFile());
            // Optional entries are copied only when dic is non-null and holds the key; a missing
            // key just leaves that entry out of the settings.
            if (dic != null && dic.ContainsKey("TBQDPath"))
            {
                initInfor.Add("TBQDPath", dic["TBQDPath"]);
            }
            if (dic != null && dic.ContainsKey("TBQDFilter"))
            {
                initInfor.Add("TBQDFilter", dic["TBQDFilter"]);
            }
            // ZBEconType is sent only when BasicDB has a non-empty value; both null and "" leave
            // the key out.
            if (!string.IsNullOrEmpty(this.context.BasicDB.ZBEconType))
            {
                initInfor.Add("ZBEconType", this.context.BasicDB.ZBEconType);
            }
            if (dic != null && dic.ContainsKey("ZBTmpPath"))
            {
                initInfor.Add("ZBTmpPath", dic["ZBTmpPath"]);
            }
            //标段ID，方便从服务器下载清单
            initInfor.Add("ZBEconFilter", this.context.ProjectFileInfo.GetOrgEconZBFileFilter());
            initInfor.Add("UseZBFileGuid", infor.UseZBFileGuid);
            initInfor.Add("MultiZBQD", this.context.BasicDB.MultiZBQD);
            initInfor.Add("BiaoDuanTypeReset", this.context.BasicDB.BiaoDuanTypeReset);
            // The engine is built only after all settings are collected, and ProjectInfor is read
            // afterwards, so it is fetched after the new settings were passed in.
            this.qdBase = Alvorio.ZTB.QingBiao.AlvoRioQD.GetInstance(initInfor);
            this.ProjectInfor = Alvorio.ZTB.QingBiao.AlvoRioQD.GetProjectInfor();
            return true;
        }
        /// <summary>
        /// Same settings as the entity-based overload, but ProjectType and ZBGuid come from the
        /// file description and BiaoDuanTypeReset is not sent. ZBQDPath is read from dic without a
        /// check, so dic must be non-null and contain that key, or the indexer throws.
        /// </summary>
        public virtual bool QDInit(IZBFileInfo infor, Dictionary<string, string> dic = null)
        {
            var dvAreaSouse = BasicDB.GetdvAreaSouse();
            string SoftDQInfo = BasicDB.GetSoftWareArea(this.context.Area, dvAreaSouse);
            Dictionary<string, string> initInfor = new Dictionary<string, string>();
            initInfor.Add("Area", this.context.Area);//安徽区划
            initInfor.Add("SoftDQInfo", SoftDQInfo);
            initInfor.Add("AreaName", infor.AreaName);
            initInfor.Add("XSDCheckArea", this.context.BasicDB.XSDCheckArea);
            //项目类型
            initInfor.Add("ProjectType", infor.ProjectType);
            //标段区划代码
            initInfor.Add("BiaoDuanType", infor.BiaoDuanType);
            //使用招标的模板代码：目前主要用于辽宁标书管理工具
            initInfor.Add("UseZBTempCode", infor.UseZBTempCode);
            initInfor.Add("TemplatePath", Environments.TemplatePath);
            initInfor.Add("ZBQDPath", dic["ZBQDPath"]);
            if (dic != null && dic.ContainsKey("TBQDPath"))
            {
                initInfor.Add("TBQDPath", dic["TBQDPath"]);
            }
            if (dic != null && dic.ContainsKey("TBQDFilter"))
            {
                initInfor.Add("TBQDFilter", dic["TBQDFilter"]);
            }
            if (!string.IsNullOrEmpty(this.context.BasicDB.ZBEconType))
            {
                initInfor.Add("ZBEconType", this.context.BasicDB.ZBEconType);
            }
            //标段ID，方便从服务器下载清单
            initInfor.Add("ZBEconFilter", Path.GetExtension(dic["ZBQDPath"]).Substring(1));
            initInfor.Add("UseZBFileGuid", infor.ZBGuid);
            initInfor.Add("MultiZBQD", this.context.BasicDB.MultiZBQD);
            if (dic != null && dic.ContainsKey("ZBTmpPath"))
            {
                initInfor.Add("ZBTmpPath", dic["ZBTmpPath"]);
            }
            // Same order as the first overload: the engine is created first, and ProjectInfor is
            // read afterwards.
            this.qdBase = Alvorio.ZTB.QingBiao.AlvoRioQD.GetInstance(initInfor);
            this.ProjectInfor = Alvorio.ZTB.QingBiao.AlvoRioQD.GetProjectInfor();
            return true;
        }

        /// <summary>
        /// Takes every project value from a dictionary. infor must hold AreaName, ProjectType and
        /// BiaoDuanType, and dic must hold ZBQDPath, or the indexers throw KeyNotFoundException
        /// (NullReferenceException if dic is null). No UseZBFileGuid or BiaoDuanTypeReset entry is
        /// sent. Returns true whenever no call throws.
        /// </summary>
        public virtual bool QDInit(Dictionary<string, string> infor, Dictionary<string, string> dic = null)
        {

            var dvAreaSouse = BasicDB.GetdvAreaSouse();
            string SoftDQInfo = BasicDB.GetSoftWareArea(this.context.Area, dvAreaSouse);
            Dictionary<string, string> initInfor = new Dictionary<string, string>();
            initInfor.Add("Area", this.context.Area);//安徽区划
            initInfor.Add("SoftDQInfo", SoftDQInfo);
            initInfor.Add("AreaName", infor["AreaName"]);
            initInfor.Add("XSDCheckArea", this.context.BasicDB.XSDCheckArea);
            //项目类型
            initInfor.Add("ProjectType", infor["ProjectType"]);
            //标段区划代码
            initInfor.Add("BiaoDuanType", infor["BiaoDuanType"]);
            initInfor.Add("TemplatePath", Environments.TemplatePath);
            initInfor.Add("ZBQDPath", dic["ZBQDPath"]);
            if (dic != null && dic.ContainsKey("TBQDPath"))
            {
                initInfor.Add("TBQDPath", dic["TBQDPath"]);
            }
            if (dic != null && dic.ContainsKey("TBQDFilter"))
            {
                initInfor.Add("TBQDFilter", dic["TBQDFilter"]);
            }
            if (!string.IsNullOrEmpty(this.context.BasicDB.ZBEconType))
            {
                initInfor.Add("ZBEconType", this.context.BasicDB.ZBEconType);
            }
            if (dic != null && dic.ContainsKey("ZBTmpPath"))
            {
                initInfor.Add("ZBTmpPath", dic["ZBTmpPath"]);
            }
            //标段ID，方便从服务器下载清单
            initInfor.Add("ZBEconFilter", Path.GetExtension(dic["ZBQDPath"]).Substring(1));
            initInfor.Add("MultiZBQD", this.context.BasicDB.MultiZBQD);
            // MultiTBQD and UseZBTempCode travel together. UseZBTempCode is sent only when
            // MultiTBQD is present, and in that case infor must contain UseZBTempCode too.
            if (infor.ContainsKey("MultiTBQD"))
            {
                initInfor.Add("MultiTBQD", infor["MultiTBQD"]);
                initInfor.Add("UseZBTempCode", infor["UseZBTempCode"]);
            }
            this.qdBase = Alvorio.ZTB.QingBiao.AlvoRioQD.GetInstance(initInfor);
            this.ProjectInfor = Alvorio.ZTB.QingBiao.AlvoRioQD.GetProjectInfor();
            return true;
        }

        /// <summary>
        /// 生成电子清单总表
        /// </summary>
        /// <param name="dllPath">PDF打印时：工程PDF输出路径</param>
        /// <param name="qdPath">输出文件路径</param>
        /// <param name="XMType"></param>
        /// <returns></returns>
        public virtual string GenDQTable(string dllPath, string qdPath, string XMType = "")
        {
            // Forwards all three arguments to the engine and returns its string unchanged; XMType
            // defaults to "" when omitted.
            return this.qdBase.GenDQTable(dllPath, qdPath, XMType);
        }

        /// <summary>
        /// Forwards the conversion, with the project type, section type and area name, to the
        /// engine's matching overload.
        /// </summary>
        public virtual void ConvertXML2PDF(object obj, System.Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string ExtFile = "")
        {
            qdBase.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName, null);
        }
        /// <summary>
        /// Passes the extra file array to the engine as given, including null.
        /// </summary>
        public virtual void ConvertXML2PDF(object obj, System.Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string[] ExtFile = null)
        {
            qdBase.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, ExtFile);
        }

        /// <summary>
        /// 清单格式检查
        /// </summary>
        /// <param name="AreaName"></param>
        /// <param name="XmlFilePath"></param>
        /// <param name="clsDiQu"></param>
        /// <param name="clsProjectType"></param>
        /// <param name="clsBiaoDuanType"></param>
        /// <returns></returns>
        public virtual string CheckQDXML(string AreaName, string XmlFilePath, string clsDiQu, string clsProjectType, string clsBiaoDuanType, string strUseZBTempCode)
        {
            // Delegates the format check with the explicit area, project type, section type and
            // template code; the engine's string result is returned as is.
            return qdBase.CheckQDXML(AreaName, XmlFilePath, clsDiQu, clsProjectType, clsBiaoDuanType, strUseZBTempCode);

        }

        /// <summary>
        /// 清单格式检查
        /// </summary>
        /// <param name="AreaName"></param>
        /// <param name="XmlFilePath"></param>
        /// <returns></returns>
        public virtual string CheckQDXML(string AreaName, string XmlFilePath)
        {
            // Two-argument form of the format check, forwarded to the engine's matching overload.
            return qdBase.CheckQDXML(AreaName, XmlFilePath);
        }
        /// <summary>
        /// 获取各种清单对应的哈希表，哈希表的KEY是编码，哈希表的值为对应清单格式的关键字 
        /// </summary>
        /// <param name="XMType"></param>
        /// <param name="BiaoDuanType"></param>
        /// <param name="ZBQDPath"></param>
        /// <returns></returns>
        public virtual Dictionary<string, string[]> GetQDHashTable(string XMType, string BiaoDuanType, string ZBQDPath = "")
        {
           // Returns the engine's map from each code to the keyword array of its bill format;
           // ZBQDPath defaults to "".
           return this.qdBase.GetQDHashTable(XMType, BiaoDuanType, ZBQDPath);
        }

        /// <summary>
        /// Form without project and section type, forwarded unchanged.
        /// </summary>
        public virtual Dictionary<string, string[]> GetQDHashTable(string ZBQDPath = "")
        {
            return this.qdBase.GetQDHashTable(ZBQDPath);
        }

        /// <summary>
        /// 获取清单导出时的文件筛选器
        /// </summary>
        /// <param name="EconTBFileFilter">当前LIST中的文件筛选器(单位为A,专业为ZYZM,详见Util的TBEconFilter类)</param>
        /// <param name="XMType"></param>
        /// <param name="ZBQDPath">清单路径</param>
        /// <returns></returns>
        public virtual string GetEconTBFileFilter(string EconTBFileFilter, string XMType, string ZBQDPath = "")
        {
            // Hands the current list filter, project type and bill path to the engine and returns
            // the filter it produces.
            return this.qdBase.GetEconTBFileFilter(EconTBFileFilter, XMType, ZBQDPath);
        }
        /// <summary>
        /// 获取清单导出时的文件筛选器
        /// </summary>
        /// <param name="EconTBFileFilter">当前LIST中的文件筛选器(单位为A,专业为ZYZM,详见Util的TBEconFilter类)</param>
        /// <param name="ZBQDPath">清单路径</param>
        /// <returns></returns>
        public virtual string GetEconTBFileFilter(string EconTBFileFilter, string ZBQDPath = "")
        {
            // Same as above without the project type.
            return this.qdBase.GetEconTBFileFilter(EconTBFileFilter, ZBQDPath);
        }
        /// <summary>
        /// 获取清单导出时的文件筛选器
        /// </summary>
        /// <param name="EconTBFileFilter">当前LIST中的文件筛选器(单位为A,专业为ZYZM,详见Util的TBEconFilter类)</param>
        /// <param name="XMType"></param>
        /// <param name="ZBQDPath">清单路径</param>
        /// <returns></returns>
        public virtual string GetEconZBFileFilter(string EconTBFileFilter, string XMType, string ZBQDPath = "")
        {
            // Forwards to the engine's GetEconZBFileFilter with the same three arguments.
            return this.qdBase.GetEconZBFileFilter(EconTBFileFilter, XMType, ZBQDPath);
        }
        /// <summary>
        /// 获取电子清单控制价文件筛选器
        /// </summary>
        /// <param name="EconKZJFileFilter"></param>
        /// <returns></returns>
        public virtual string GetEconKZJFileFilter(string EconKZJFileFilter, string ZBQDPath = "")
        {
            // Returns the engine's control-price filter for the given filter and optional path.
            return this.qdBase.GetEconKZJFileFilter(EconKZJFileFilter, ZBQDPath);
        }

        /// <summary>
        /// 电子清单附加检查
        /// </summary>
        /// <param name="XMLPath"></param>
        /// <returns></returns>
        public virtual bool QDExtCheck(string XMLPath, string ZBQDPath = "")
        {
            // Returns the engine's boolean result for the extra check.
            return this.qdBase.QDExtCheck(XMLPath, ZBQDPath);
        }
        /// <summary>
        /// 电子清单导入检查（新增专用，尽量少改动待以后处里）
        /// </summary>
        /// <param name="XMLPath"></param>
        /// <returns></returns>
        public virtual string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            // Returns the engine's string result for the import check.
            return this.qdBase.QDImportCheck(XMLPath, ZBQDPath);
        }

        /// <summary>
        /// 执行清单全部校验
        /// </summary>
        /// <param name="PDFWriterDllPath">PDFWX.DLL文件路径(只用于豆丁网)</param>
        /// <param name="QBDllPath">电子清单DLL</param>
        /// <param name="conn">数据库连接串，如果需要调用数据接口(如清单配置数据库、业绩管理系统数据等)，这里需要进行连接，不需要可以为null</param>
        /// <param name="db">数据库实例，根据提供的数据库连接实例化一个数据库对象，不需要可以为null</param>
        /// <param name="ZBQDXML">发包方 清单全路径</param>
        /// <param name="TBQDXML">投标方 清单全路径</param>
        /// <param name="BDQDXML">投标方 标段清单全路径</param>
        /// <param name="DQInfo">标段标详细信息全路径，只有需要从服务器上下载时才检查</param>
        public virtual void CallQDCheck(string PDFWriterDllPath, string QBDllPath, DbConnection conn, Database db, string ZBQDXML, string TBQDXML, string BDQDXML, string DQInfo)
        {
            // All eight arguments go to the engine unchanged and in the same order; nothing is
            // returned.
            this.qdBase.CallQDCheck(PDFWriterDllPath, QBDllPath, conn, db, ZBQDXML, TBQDXML, BDQDXML, DQInfo);
        }

        /// <summary>
        /// 安徽清单版本
        /// </summary>
        /// <returns></returns>
        public virtual string GetQDVersion()
        {
            // Read from the engine context on every call rather than cached, so the value changes
            // after another QDInit.
            return this.qdBase.context.QDVersion;
        }
        /// <summary>
        /// 安徽清单类型
        /// </summary>
        /// <returns></returns>
        public virtual string GetQDType()
        {
            // Read from the engine context on each call, like the version.
            return this.qdBase.context.QDType;
        }
        /// <summary>
        /// 获取当前清单的XSD区划
        /// </summary>
        /// <returns></returns>
        public virtual string GetXSDCheckArea()
        {
            // Read from the engine context rather than from the BasicDB value that QDInit sends
            // in.
            return this.qdBase.context.XSDCheckArea;
        }
        /// <summary>
        /// 获取用于解密的地区清单文件
        /// </summary>
        /// <returns></returns>
        public virtual string GetZBDecryptQDPath()
        {
            // Decryption path as held by the engine context.
            return this.qdBase.context.ZBDecryptQDPath;
        }
        /// <summary>
        /// 获取投标清单的标准投标文件(当标段ZBQD是复合型时，自动返回对应的PJ投标文件，其他情况下返回空)
        /// </summary>
        /// <param name="econPath"></param>
        /// <returns></returns>
        public virtual string GetOrgEconTBFile(string econPath)
        {
            // Forwarded to the engine, which decides whether a file path or an empty string comes
            // back.
            return this.qdBase.GetOrgEconTBFile(econPath);
        }

        /// <summary>
        /// Returns the engine's XML for the given path.
        /// </summary>
        public virtual string GetOrgEconXml(string econPath)
        {
            return this.qdBase.GetOrgEconXml(econPath);
        }

        /// <summary>
        /// Same as above, with a specific econ entry from the engine's context type.
        /// </summary>
        public virtual string GetOrgEconXml(string econPath, Alvorio.ZTB.QingBiao.Common.TBContext.Econ econ)
        {
            return this.qdBase.GetOrgEconXml(econPath, econ);
        }

        /// <summary>
        /// 投标清单附加检查
        /// </summary>
        /// <returns></returns>
        public virtual string GetQDTips()
        {
            // Returns the engine's tip text for the bid bill.
            return this.qdBase.GetQDTips();
        }

        /// <summary>
        /// 获取标书、投标文件中的信息
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="map">返回的标书字段 key：名称，value：字段值</param>
        public virtual bool GetInfoList(string filePath, out Dictionary<string, string> map)
        {
            // The engine assigns map and decides the boolean result; both are passed straight
            // back.
            return this.qdBase.GetInfoList(filePath, out map);
        }
        /// <summary>
        /// The engine fills map; there is no return value to signal failure.
        /// </summary>
        public virtual void GetQDItems(string filePath, out Dictionary<string, string> map)
        {
            this.qdBase.GetQDItems(filePath, out map);
        }
        /// <summary>
        /// 获取80文件中的自定义项
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public virtual Dictionary<string, string> GetSpecialKeyValue(string filePath)
        {
            // Returns the engine's dictionary of custom items for the file.
            return this.qdBase.GetSpecialKeyValue(filePath);
        }

        /// <summary>
        /// 根据投标清单路径，获取其对应的发包方清单全路径（电子清单文件路径）
        /// </summary>
        /// <param name="orgPath">投标清单路径</param>
        /// <returns></returns>
        public virtual string GetEconZBFile(string orgPath)
        {
            // The engine maps the bid bill path to the corresponding ZBQD file path.
            return this.qdBase.GetEconZBFile(orgPath);
        }
    }
}
