using Alvorio.Data;
using AlvorioWinLib.Common;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using RenmeTra.Bizlogic.Core.Contracts;
using System.Reflection;
using System.Xml;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.Core.Enums;
using RenmeTra.Bizlogic.Util;

namespace RenmeTra.Bizlogic.global
{
/// <summary>
/// Besides the shared instance returned by Instance, the reload methods create short-lived
/// instances with new BasicDB() only so SetConfigByLevel can read their m_ field initializers as
/// defaults; those instances never run InitFromDB, so none of their database-backed properties are
/// filled.
/// </summary>
public class BasicDB: IBasicDB
{
  /// <summary>
  /// Written only by the Instance getter. GetPlatFormGuidByCode reads this field directly instead
  /// of going through Instance, so the shared instance has to exist before that helper is called.
  /// </summary>
  private static BasicDB m_instance;

  /// <summary>
  /// 切换地区/模板时需要重新读取的配置及其读取级别
  /// </summary>
  private Dictionary<string, ConfigLevel> PropertyDictionary = new Dictionary<string, ConfigLevel>()
  {
    { "Bid_CAType", ConfigLevel.Area },
    { "WebFrontUrl", ConfigLevel.Area },
    { "XiaQuCode", ConfigLevel.Area },
    { "IsNeedShowPageNum", ConfigLevel.Area },
    { "IsNeedShowCatalog", ConfigLevel.Area },
    { "CheckBSSelectType", ConfigLevel.Area },
    { "PB_CalculateUrl", ConfigLevel.Area },
    { "PB_AssessitemResultUrl", ConfigLevel.Area },
    { "ShowNewsType", ConfigLevel.Area },
    { "IsLocalHuiYuan", ConfigLevel.Area },
    { "MachineKeyType", ConfigLevel.Area },
    { "BZT_AppName", ConfigLevel.Area },
    { "BZT_AppUrl", ConfigLevel.Area },
    { "H5_SignTip", ConfigLevel.Area },
    { "TP_PaymentRestUrl", ConfigLevel.Area },
    { "TP_ToolOrderRestUrl", ConfigLevel.Area },
    { "TP_PaymentWebServiceUrl", ConfigLevel.Area },
    { "AdvancedLoginType", ConfigLevel.Area },
    { "BH_RestUrl", ConfigLevel.Area },
    { "BH_AppKey", ConfigLevel.Area },
    { "BH_AppSecret", ConfigLevel.Area },
    { "BH_YWRestUrl", ConfigLevel.Area },
    { "BH_YWAppKey", ConfigLevel.Area },
    { "BH_YWAppSecret", ConfigLevel.Area },
    { "BH_TBToolType", ConfigLevel.Area },
    { "BH_ProductCode", ConfigLevel.Area },
    { "QZSyscode", ConfigLevel.Area },
    { "QZauthcode", ConfigLevel.Area },
    { "QZUrl", ConfigLevel.Area },
    { "ENCSyscode", ConfigLevel.Area },
    { "ENCAuthcode", ConfigLevel.Area },
    { "ENCPostUrl", ConfigLevel.Area },
    { "ENCPort", ConfigLevel.Area },
    { "EnableCallEdgeFirst", ConfigLevel.Area },
    { "IfIntelligentCheck", ConfigLevel.Area },
    { "IntelligentAuthcode", ConfigLevel.Area },
    { "AppKey", ConfigLevel.Template },
    { "AppSecret", ConfigLevel.Template },
    { "CAModeType", ConfigLevel.Template },
    { "CentralizedConfiguration", ConfigLevel.Template },
    { "InitH5PdfOpenType", ConfigLevel.Template },
    { "WebServiceIP", ConfigLevel.Template },
    { "WebServiceCertIP", ConfigLevel.Template },
    { "GetAllQyFunName", ConfigLevel.Template },
    { "TechABFilter", ConfigLevel.Template },
    { "ShowZhiLiaoIP", ConfigLevel.Template },
    { "HuiYuanIP", ConfigLevel.Template },
    { "TBFileUploadIP", ConfigLevel.Template },
    { "JiaMi", ConfigLevel.Template },
    { "TBFileSizeStage", ConfigLevel.Template },
    { "TBFileSize", ConfigLevel.Template },
    { "Bid_TB_NeedUseMapUrl", ConfigLevel.Template },
    { "HideHuiYuanButton", ConfigLevel.Template },
    { "HideImportDY", ConfigLevel.Template },
    { "HideExportZBQD", ConfigLevel.Template },
    { "HideUploadFile", ConfigLevel.Template },
    { "CA_CreateTip", ConfigLevel.Template },
    { "BZT_CreateTip", ConfigLevel.Template },
    { "IsSXF", ConfigLevel.Template },
    { "IsShowScanFileUploadItem", ConfigLevel.Template },
    { "IsShowHideRisk", ConfigLevel.Template },
    { "SXF_FirstName", ConfigLevel.Template },
    { "SXF_SecondName", ConfigLevel.Template },
    { "TechManualMakeType", ConfigLevel.Template },
    { "CompareXMJL", ConfigLevel.Template },
    { "CheckNetZiLiao", ConfigLevel.Template },
    { "CryptType", ConfigLevel.Template },
    { "EncryMode", ConfigLevel.Template },
    { "EnvelopeAlgorithm", ConfigLevel.Template },
    { "Bid_TB_CheckQDType", ConfigLevel.Template },
    { "EconTBFileName", ConfigLevel.Template },
    { "nEconTBFileName", ConfigLevel.Template },
    { "TechTBFileName", ConfigLevel.Template },
    { "nTechTBFileName", ConfigLevel.Template },
    { "IsNeedCADogNum", ConfigLevel.Template },
    { "IsShowPBBF", ConfigLevel.Template },
    { "TBFileCount", ConfigLevel.Template },
    { "IsNeedCheckBS", ConfigLevel.Template },
    { "BZT_CAType", ConfigLevel.Template },
    { "BZT_PdfOpenType", ConfigLevel.Template },
    { "EBUS_CAType", ConfigLevel.Template },
    { "ShowExportTech", ConfigLevel.Template },
    { "AttachmentName", ConfigLevel.Template },
    { "AttachmentNum", ConfigLevel.Template },
    { "IsNeedAttachment", ConfigLevel.Template },
    { "AttachmentConfig", ConfigLevel.Template },
    { "NoNeedImportAttachment", ConfigLevel.Template },
    { "IsNeedCheckCA", ConfigLevel.Template },
    { "IsNeedCheckAB", ConfigLevel.Template },
    { "MultiZBQD", ConfigLevel.Template },
    { "H5CommonSetButton", ConfigLevel.Template },
    { "StartTBDQParam", ConfigLevel.Template },
    { "CheckBSMsgEx", ConfigLevel.Template },
    { "HomeDeskExtInfo", ConfigLevel.Template },
    { "ManualUrl", ConfigLevel.Template },
    { "ZBEconType", ConfigLevel.Template },
    { "HideScoreRequirementsBtn", ConfigLevel.Template },
    { "ProjectNoAssignXiangMuBM", ConfigLevel.Template },
    { "CompareXMJLExtName", ConfigLevel.Template },
    { "TechCheckNodeName", ConfigLevel.Template },
    { "FileFilter", ConfigLevel.Template },
    { "EconCheckSupportXMType", ConfigLevel.Template },
    { "ZiZhiCodes", ConfigLevel.Template },
    { "GoToPagePosOffset", ConfigLevel.Template },
    { "HidePMYeJiSelector", ConfigLevel.Template },
    { "IsNeedPaymentOrder", ConfigLevel.Template },
    { "SendOutHyData", ConfigLevel.Template },
    { "AttachmentFileTotalSize", ConfigLevel.Template },
    { "BiaoDuanTypeReset", ConfigLevel.Template },
    { "BH_ShowButton", ConfigLevel.Template },
    { "PaymentType", ConfigLevel.Template },
    { "InitKeyWord", ConfigLevel.Template },
    { "SmartSignKeyWord", ConfigLevel.Template },
    { "ZfTBTool", ConfigLevel.Template },
    { "IfShowCustomerPM", ConfigLevel.Template },
    { "IsNeedRelate", ConfigLevel.Template },
    { "IfLightPro", ConfigLevel.Template },
    { "IsShowRecord", ConfigLevel.Template },
    { "FileSize", ConfigLevel.Template }
  };

  /// <summary>
  /// 分步制作时需要重新读取的配置
  /// </summary>
  private List<string> PropertyStepNew = new List<string>()
  {
    "CAModeType", "AppSecret", "AppKey", "ZfTBTool", "H5_SignTip", "BZT_AppName", "BZT_AppUrl", "BZT_CAType", "BZT_PdfOpenType",
    "CentralizedConfiguration", "QZSyscode", "QZauthcode", "QZUrl", "ENCSyscode", "ENCAuthcode", "ENCPostUrl", "ENCPort"
  };

  /// <summary>
  /// 文件扩展名（小写，不含点）：公告、压缩包、投标、清单、价格、招标、电子标、暗标
  /// </summary>
  public const string GGEXT = "gf";
  public const string ZIPEXT = "zip";
  public const string TBEXT = "tf";
  public const string QDEXT = "qd";
  public const string JGEXT = "jf";
  public const string ZBEXT = "zf";
  public const string EBEXT = "ef";
  public static readonly string[] AN_BIAO_FILE_EXTS = { "abf" };

  public static BasicDB Instance
  {
    get
    {
      // The field is assigned only after CreateNewInstance returns, so if the constructor or
      // InitFromDB throws, it stays null and the next read of Instance starts over from scratch.
      if ( m_instance == null )
        m_instance = CreateNewInstance();
      return m_instance;
    }
  }

  /// <summary>
  /// 创建一个新的基础库信息对象
  /// </summary>
  /// <returns></returns>
  public static BasicDB CreateNewInstance()
  {
    // The constructor only locates or creates the database file and sets FilePath; not one
    // property is filled from Frame_Config until InitFromDB runs on the next line.
    var newInstance = new BasicDB();
    newInstance.InitFromDB();

    return newInstance;
  }
  /// <summary>
  /// 基础库路径
  /// </summary>
  private string FilePath
  {
    get;
    set;
  }

  public BasicDB()
  {
    // Every query method opens this path together with DB_ProjectPassword and the SQLite provider,
    // and the path is set only here, so it stays the same for the object's whole lifetime.
    FilePath = Environments.BasicDBPath;
    // With no basic database installed, one is made from the shipped schema (BasicDB.sql).
    if ( !System.IO.File.Exists( FilePath ) )
      ProjectTemplate.CreateBasicDB( FilePath );
    // Checked again after the create attempt: if the file is still absent, construction fails here
    // with an exception rather than each later query failing on its own.
    if ( !System.IO.File.Exists( FilePath ) )
    {
      throw new Exception( "安装目录下数据库不存在" );
    }
  }


  public Alvorio.Data.ProviderType DB_ProviderType
  {
    get
    {
      // ZJOpenGC.db3 is a SQLite file.
      return Alvorio.Data.ProviderType.Sqlite;
    }
  }

  /// <summary>
  /// 项目文件、导入的基础库、交换的文件的解密密匙
  /// </summary>
  public string DB_ProjectPassword
  {
    get
    {
      // Passed as the password to every DB that this class opens, for the configuration reads as
      // well as the opening-info, size-limit and area queries.
      return Properties.Resources.ProjectPassword;
    }
  }

  #region 在线升级相关

  /// <summary>
  /// 在线升级配置文件名称
  /// </summary>
  public string T_Driver_Name
  {
    get
    {
      // Each read builds a new CryptData and decodes the raw appSettings text, with the key name
      // as the second argument; nothing is cached, so repeated reads repeat both the lookup and
      // the decode. Unlike T_Driver_Check and the T_SHOW_* getters, no test for a missing key
      // comes first.
      return new CryptData().DeCode( ConfigurationManager.AppSettings[ "T_Driver_Name" ], "T_Driver_Name" );
    }
  }

  /// <summary>
  /// 在线升级工具最新版本号
  /// </summary>
  public string T_Driver_Version
  {
    get
    {
      return new CryptData().DeCode( ConfigurationManager.AppSettings[ "T_Driver_Version" ], "T_Driver_Version" );
    }
  }

  /// <summary>
  /// 在线升级工具最新文件下载地址
  /// </summary>
  public string T_Driver_Url
  {
    get
    {
      return new CryptData().DeCode( ConfigurationManager.AppSettings[ "T_Driver_Url" ], "T_Driver_Url" );
    }
  }

  /// <summary>
  /// 在线升级工具最新文件下载地址
  /// </summary>
  public string T_Driver_Check
  {
    get
    {
      // Only a missing key (null) returns empty here; a key that is present with empty text still
      // reaches DeCode, whereas the getters from T_SupportUrl onward test IsNullOrEmpty instead.
      if ( ConfigurationManager.AppSettings[ "T_Driver_Check" ] == null )
        return "";
      return new CryptData().DeCode( ConfigurationManager.AppSettings[ "T_Driver_Check" ], "T_Driver_Check" );
    }
  }
  /// <summary>
  /// 在线升级控件名称
  /// </summary>
  public string T_CADName
  {
    get
    {
      return new CryptData().DeCode( ConfigurationManager.AppSettings[ "T_CADName" ], "T_CADName" );
    }
  }

  /// <summary>
  /// 在线更新控件最新文件下载地址
  /// </summary>
  public string T_CADDriver_Url
  {
    get
    {
      return new CryptData().DeCode( ConfigurationManager.AppSettings[ "T_CADDriver_Url" ], "T_CADDriver_Url" );
    }
  }

  /// <summary>
  /// 在线升级控件最新文件版本
  /// </summary>
  public string T_CADDriver_Version
  {
    get
    {
      return new CryptData().DeCode( ConfigurationManager.AppSettings[ "T_CADDriver_Version" ], "T_CADDriver_Version" );
    }
  }

  /// <summary>
  /// 项目文件备份大小
  /// </summary>
  private long m_ProjectBakSize=5000;
  public long ProjectBakSize
  {
    get
    {
      // A configured value overrides the field and is parsed with long.Parse, so non-numeric text
      // throws on every read. The setter only changes the 5000 fallback, which is returned just
      // while the key is absent or empty.
      if(!string.IsNullOrEmpty(ConfigurationManager.AppSettings["ProjectBakSize"]))
      {
        return long.Parse( ConfigurationManager.AppSettings[ "ProjectBakSize" ]);
      }
      else
      {
        return m_ProjectBakSize;
      }
    }
    set { m_ProjectBakSize = value; }
  }

  /// <summary>
  /// 文件备份大小
  /// </summary>
  private long m_TbFileBakSize = 5000;
  public long TbFileBakSize
  {
    get
    {
      // Same precedence as ProjectBakSize: anything assigned through the setter is ignored for as
      // long as appSettings carries TbFileBakSize.
      if ( !string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "TbFileBakSize" ] ) )
      {
        return long.Parse( ConfigurationManager.AppSettings[ "TbFileBakSize" ] );
      }
      else
      {
        return m_TbFileBakSize;
      }
    }
    set { m_TbFileBakSize = value; }
  }

  #endregion


   /// <summary>
   /// 版本条件判断文件地址
   /// </summary>
  public string T_SupportUrl
  {
    get
    {
      // A missing or empty key short-circuits to an empty string without calling DeCode; otherwise
      // the value is decoded with the key name. T_SHOW_QUrl, T_SHOW_Logo, T_Area_Name, the
      // hand-sign getters, T_SHOW_Devtools and T_XiaoQiaoLink follow the same pattern.
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "T_SupportUrl" ] ) )
        return "";
      else
      return new CryptData().DeCode( ConfigurationManager.AppSettings[ "T_SupportUrl" ],"T_SupportUrl" );
    }
  }

  /// <summary>
  /// 定义产品提供商右上角图片地址
  /// </summary>
  public string T_SHOW_QUrl
  {
    get
    {
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "T_SHOW_QUrl" ] ) )
        return "";
      else
      return new CryptData().DeCode( ConfigurationManager.AppSettings[ "T_SHOW_QUrl" ],"T_SHOW_QUrl" );
    }
  }

  /// <summary>
  /// 定义左上角Logo的图片地址
  /// </summary>
  public string T_SHOW_Logo
  {
    get
    {
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "T_SHOW_Logo" ] ) )
        return "";
      else
      return new CryptData().DeCode( ConfigurationManager.AppSettings[ "T_SHOW_Logo" ],"T_SHOW_Logo" );
    }
  }
  /// <summary>
  /// 地区名称
  /// </summary>
  public string T_Area_Name
  {
    get
    {
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "T_Area_Name" ] ) )
        return "";
      else
      return new CryptData().DeCode( ConfigurationManager.AppSettings[ "T_Area_Name" ],"T_Area_Name" );
    }
  }

  /// <summary>
  /// 是否使用国密算法
  /// </summary>
  public bool IsSMAlgorithm
  {
    get
    {
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "IsSMAlgorithm" ] ) )
        return false;
      // Only the exact lowercase text true turns this on; True, TRUE or 1 all read as false.
      return ConfigurationManager.AppSettings[ "IsSMAlgorithm" ] == "true";
    }                             
  }

    /// <summary>
    /// 定义中间区域网站图片地址
    /// </summary>
  public string T_Hide_HandSign
  {
    get
    {
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "T_Hide_HandSign" ] ) )
        return "";
      else
      return new CryptData().DeCode( ConfigurationManager.AppSettings[ "T_Hide_HandSign" ],"T_Hide_HandSign" );
    }
  }

  /// <summary>
  /// 定义中间区域的图片地址
  /// </summary>
  public string T_Hide_ViewHandSign
  {
    get
    {
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "T_Hide_ViewHandSign" ] ) )
        return "";
      else
      return new CryptData().DeCode( ConfigurationManager.AppSettings[ "T_Hide_ViewHandSign" ],"T_Hide_ViewHandSign" );
    }
  }

  /// <summary>
  /// WebService超时设置（单位：秒）
  /// </summary>
  public int WebServiceTimeout
  {
    get
    {
      // Falls back to 120 seconds when the key is unset; otherwise Convert.ToInt32 parses the text
      // and throws on every read for anything that is not an integer.
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "WebServiceTimeout" ] ) )
        return 120;
      else
        return Convert.ToInt32( ConfigurationManager.AppSettings[ "WebServiceTimeout" ].ToString() );
    }
  }

  /// <summary>
  /// 是否使用先导投标文件读取方式，1是，0否
  /// </summary>
  public bool IsUseEpReadFile
  {
    get
    {
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "IsUseEpReadFile" ] ) )
        return false;
      // This flag is on for the text 1, while IsSMAlgorithm above wants true, so each key has to
      // be written in its own form.
      return ConfigurationManager.AppSettings[ "IsUseEpReadFile" ] == "1";
    }
  }

  /// <summary>
  /// 电话号码
  /// </summary>
  private string phoneNumber;

  public string PhoneNumber
  {
    get
    {
      // appSettings wins over the value InitFromDB stores from the PhoneNumber row of
      // Frame_Config. The stored value is returned without DeCode because InitFromDB already
      // decoded it, and a null or empty field collapses to an empty string, so callers never see
      // null.
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "PhoneNumber" ] ) )
      {
        //如果没有定义电话号码，使用BasicDB数据库中的配置
        if ( !string.IsNullOrEmpty( phoneNumber ) )
        {
          return phoneNumber;
        }
        else
        {
          return "";
        }
      }
      else
      {
        return ConfigurationManager.AppSettings[ "PhoneNumber" ];
      }
    }
    set { phoneNumber = value; }
  }

  /// <summary>
  /// 隐藏项目工具中新增的“序列化导出”按钮
  /// </summary>
  private string hideProjectExport;

  public string HideProjectExport
  {
    get
    {
      // Same precedence as PhoneNumber, but InitFromDB never assigns this field, so without the
      // appSettings key only an explicit set supplies a value. sealsizeadjust, isNewSign,
      // QdRuleCheck, JzTbCheck and CAProgressName below work the same way.
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "HideProjectExport" ] ) )
      {
        if ( !string.IsNullOrEmpty( hideProjectExport ) )
        {
          return hideProjectExport;
        }
        else
        {
          return "";
        }
      }
      else
      {
        return ConfigurationManager.AppSettings[ "HideProjectExport" ];
      }
    }
    set { hideProjectExport = value; }
  }

  /// <summary>
  /// The backing field and its property differ only in the case of the first letter; reading the
  /// field directly inside the class skips the appSettings override that the property applies.
  /// </summary>
  private string Sealsizeadjust;

  public string sealsizeadjust
  {
    get
    {
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "sealsizeadjust" ] ) )
      {
        if ( !string.IsNullOrEmpty( Sealsizeadjust ) )
        {
          return Sealsizeadjust;
        }
        else
        {
          return "";
        }
      }
      else
      {
        return ConfigurationManager.AppSettings[ "sealsizeadjust" ];
      }
    }
    set { Sealsizeadjust = value; }
  }

  private string IsNewSign;

  public string isNewSign
  {
    get
    {
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "isNewSign" ] ) )
      {
        if ( !string.IsNullOrEmpty( IsNewSign ) )
        {
          return IsNewSign;
        }
        else
        {
          return "";
        }
      }
      else
      {
        return ConfigurationManager.AppSettings[ "isNewSign" ];
      }
    }
    set { IsNewSign = value; }
  }


  private string QDRuleCheck;

  /// <summary>
  /// 是否打开清单编辑器检查规则选项
  /// </summary>
  public string QdRuleCheck
  {
    get
    {
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "QdRuleCheck" ] ) )
      {
        if ( !string.IsNullOrEmpty( QDRuleCheck ) )
        {
          return QDRuleCheck;
        }
        else
        {
          return "";
        }
      }
      else
      {
        return ConfigurationManager.AppSettings[ "QdRuleCheck" ];
      }
    }
    set { QDRuleCheck = value; }
  }

  private string JZTBCheck;
  /// <summary>
  /// 是否打开禁止重要目录不能空缺选项
  /// </summary>
  public string JzTbCheck
  {
    get
    {
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "JzTbCheck" ] ) )
      {
        if ( !string.IsNullOrEmpty( JZTBCheck ) )
        {
          return JZTBCheck;
        }
        else
        {
          return "";
        }
      }
      else
      {
        return ConfigurationManager.AppSettings[ "JzTbCheck" ];
      }
    }
    set { JZTBCheck = value; }
  }

  private string caProgressName;
  /// <summary>
  /// ca进程名称
  /// </summary>
  public string CAProgressName
  {
    get
    {
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "CAProgressName" ] ) )
      {
        if ( !string.IsNullOrEmpty( caProgressName ) )
        {
          return caProgressName;
        }
        else
        {
          return "";
        }
      }
      else
      {
        return ConfigurationManager.AppSettings[ "CAProgressName" ];
      }
    }
    set { caProgressName = value; }
  }


  /// <summary>
  /// 是否显示开发者工具，T,显示，其他隐藏
  /// </summary>
  public string T_SHOW_Devtools
  {
    get
    {
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "T_SHOW_Devtools" ] ) )
        return "";
      else
      return new CryptData().DeCode( ConfigurationManager.AppSettings[ "T_SHOW_Devtools" ], "T_SHOW_Devtools" );
    }
  }

  public string T_H5_SignTip
  {
    get
    {
      // Precedence is the reverse of PhoneNumber: a non-empty H5_SignTip wins, whether it came
      // from Frame_Config or the area row, and the encrypted appSettings key is consulted only
      // when that property is empty. ReloadBasinInfo resets H5_SignTip to empty first, because it
      // has no m_ field.
      if (!string.IsNullOrEmpty(H5_SignTip))
        return H5_SignTip;
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "T_H5_SignTip" ] ) )
        return "";
      else
      return new CryptData().DeCode( ConfigurationManager.AppSettings[ "T_H5_SignTip" ],"T_H5_SignTip" );
    }
  }
  #region 登录


  /// <summary>
  /// 软件客户端忘记密码页面url
  /// </summary>
  private string t_Login_ForgetPwdUrl;

  public string T_Login_ForgetPwdUrl
  {
    get
    {
      // When the appSettings key is present it is decoded here; otherwise the field that
      // InitFromDB filled from the already decoded Frame_Config row is returned unchanged. The
      // register, agreement and privacy getters below follow the same order.
      if ( string.IsNullOrEmpty(  ConfigurationManager.AppSettings[ "T_Login_ForgetPwdUrl" ] ))
      {
        if ( !string.IsNullOrEmpty( t_Login_ForgetPwdUrl ) )
        {
          return t_Login_ForgetPwdUrl;
        }
        else
        {
          return "";
        }
      }
      else
      {
      return new CryptData().DeCode( ConfigurationManager.AppSettings[ "T_Login_ForgetPwdUrl" ],"T_Login_ForgetPwdUrl" );
      }
    }
    set { t_Login_ForgetPwdUrl = value; }
  }
  /// <summary>
  /// 软件客户端注册页面url
  /// </summary>
  private string t_Login_RegisterUrl;

  public string T_Login_RegisterUrl
  {
    get
    {
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "T_Login_RegisterUrl" ] ) )
      {
        if ( !string.IsNullOrEmpty( t_Login_RegisterUrl ) )
        {
          return t_Login_RegisterUrl;
        }
        else
        {
          return "";
        }
      }
      else
      {
      return new CryptData().DeCode( ConfigurationManager.AppSettings[ "T_Login_RegisterUrl" ], "T_Login_RegisterUrl" );
      }
    }
    set { t_Login_RegisterUrl = value; }
  }


  /// <summary>
  /// 软件客户端会员服务协议url
  /// </summary>
  private string t_Login_AgreementUrl;

  public string T_Login_AgreementUrl
  {
    get
    {
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "T_Login_AgreementUrl" ] ) )
      {
        if ( !string.IsNullOrEmpty( t_Login_AgreementUrl ) )
        {
          return t_Login_AgreementUrl;
        }
        else
        {
          return "";
        }
      }
      else
      {
      return new CryptData().DeCode( ConfigurationManager.AppSettings[ "T_Login_AgreementUrl" ], "T_Login_AgreementUrl" );
      }
    }
    set { t_Login_AgreementUrl = value; }
  }


  /// <summary>
  /// 软件客户端隐私政策url
  /// </summary>
  private string t_Login_SecretUrl;

  public string T_Login_SecretUrl
  {
    get
    {
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "T_Login_SecretUrl" ] ) )
      {
        if ( !string.IsNullOrEmpty( t_Login_SecretUrl ) )
        {
          return t_Login_SecretUrl;
        }
        else
        {
          return "";
        }
      }
      else
      {
      return new CryptData().DeCode( ConfigurationManager.AppSettings[ "T_Login_SecretUrl" ], "T_Login_SecretUrl" );
      }
    }
    set { t_Login_SecretUrl = value; }
  }

  #endregion
  public int PicWidth
  {
    get
    {
      // A missing key gives 1123; a present value goes through Convert.ToInt32 and throws if it is
      // not numeric. PicHeight and PicMinDPI follow the same rule, with 794 and 72 as their
      // fallbacks.
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "PicWidth" ] ) )
        return 1123;
      else
        return Convert.ToInt32( ConfigurationManager.AppSettings[ "PicWidth" ] );
    }
  }

  public int PicHeight
  {
    get
    {
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "PicHeight" ] ) )
        return 794;
      else
        return Convert.ToInt32( ConfigurationManager.AppSettings[ "PicHeight" ] );
    }
  }

  public int PicMinDPI
  {
    get
    {
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "PicMinDPI" ] ) )
        return 72;
      else
        return Convert.ToInt32( ConfigurationManager.AppSettings[ "PicMinDPI" ] );
    }
  }

  /// <summary>
  /// 名称
  /// </summary>
  public string SysName
  {
    get
    {
      // There is no fallback here: a missing key returns null, unlike most getters in this class,
      // which turn a missing key into an empty string. SysSupport and ProjectName behave the same.
      return ConfigurationManager.AppSettings[ "SysName" ];
    }
  }

  /// <summary>
  /// 支持两个字段后缀
  /// </summary>
  public string SysSupport
  {
    get
    {
      return ConfigurationManager.AppSettings[ "SysSupport" ];
    }
  }



  public string ProjectName
  {
    get
    {
      return ConfigurationManager.AppSettings[ "ProjectName" ];
    }
  }

  public string AppName
  {
    get
    {
      // Three-step precedence. BZT_AppName_Frame is set only by the BZT_AppName row in InitFromDB,
      // so a Frame_Config value wins first; next comes the AppName appSettings key; last comes
      // BZT_AppName, which may still hold the m_BZT_AppName initializer or an area value from a
      // reload. Example: with no Frame_Config row and no AppName key, the initializer text is
      // returned.
      if ( !string.IsNullOrEmpty( BZT_AppName_Frame ) )
      {
        return BZT_AppName_Frame;
      }
      if ( !string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "AppName" ] ) )
      {
        return ConfigurationManager.AppSettings[ "AppName" ];
      }
      else
      {
        return BZT_AppName;
      }      
    }
  }


  /// <summary>
  /// 版本号
  /// </summary>
  public string BanBenHao
  {
    get
    {
      // No empty-key test comes before DeCode here, so the Version value is decoded even when the
      // key is missing.
      return new CryptData().DeCode( ConfigurationManager.AppSettings[ "Version" ],"Version" );
    }
  }



  /// <summary>
  /// 更新版本的显示标题
  /// </summary>
  public string UpdateVersion
  {
    get
    {
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "UpdateVersion" ] ) )
        return "";
      else
        return ConfigurationManager.AppSettings[ "UpdateVersion" ];
    }
  }

  /// <summary>
  /// 配置文件中定义的不需要进行放心标版本号校验的区域号(普通版本配置文件用)
  /// </summary>
  public string NoCheckFBCodeArea
  {
    get
    {
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "NoCheckFBCodeArea" ] ) )
        return "";
      else
        return ConfigurationManager.AppSettings[ "NoCheckFBCodeArea" ];
    }
  }

  /// <summary>
  /// 报审期相应的链接
  /// </summary>
  public string BiaoQiaoLink
  {
    get
    {
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "BiaoQiaoLink" ] ) )
        return "";
      else
        return ConfigurationManager.AppSettings[ "BiaoQiaoLink" ];
    }
  }
  /// <summary>
  /// 报审期相应的链接
  /// </summary>
  public string T_XiaoQiaoLink
  {
    get
    {
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "T_XiaoQiaoLink" ] ) )
        return "";
      else
      return new CryptData().DeCode( ConfigurationManager.AppSettings[ "T_XiaoQiaoLink" ], "T_XiaoQiaoLink" );
    }
  }

  /// <summary>
  /// 项目文件扩展文件名
  /// </summary>
  public string ExtendFileName
  {
    get
    {
      // The default includes the leading dot, unlike the GGEXT-style constants above, which have
      // none.
      if ( !string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "ProjectFilter" ] ) )
      {
        return ConfigurationManager.AppSettings[ "ProjectFilter" ];
      }
      else
      {
        return ".etbp";
      }
    }
  }

  /// <summary>
  /// 备份的打开方式
  /// </summary>
  public string ProductMainExe
  {
    get
    {
      if ( !string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "ProductMainExe" ] ) )
      {
        return ConfigurationManager.AppSettings[ "ProductMainExe" ];
      }
      else
      {
        return "投标文件制作.exe";
      }
    }
  }

  #region 基础库配置


  /// <summary>
  /// 系统区域名称：贵阳，凯里 之类的
  /// </summary>
  public string SoftWareArea
  {
    get;
    private set;
  }

  /// <summary>
  /// 系统区域名称
  /// </summary>
  public string SoftWareAreaName
  {
    get;
    private set;
  }

  /// <summary>
  /// 投标文件
  /// </summary>
  public int Bid_CAType
  {
    // The reloads may overwrite this from the area or template row, while Origin_CAType keeps the
    // Frame_Config value that InitFromDB writes to both.
    get;
    set;
  }

  /// <summary>
  /// 加载CA时候的传入姓名和口令的类型: AreaCode 或 DepCode
  /// </summary>
  public string Bid_KeyType
  {
    get;
    private set;
  }

  /// <summary>
  /// 标证通投标  的CA类型，默认195 泛普锁  
  /// 308 指纹锁  309 数字证书 307 密码快2代  3010 速锁
  /// </summary>
  private int m_BZT_CAType = 195;
  /// <summary>
  /// SetConfigByLevel's Initial step finds m_BZT_CAType by its m_ prefix on a bare instance, so a
  /// reload resets this property to 195 before Frame_Config, area or template values apply.
  /// </summary>
  public int BZT_CAType
  {
    get { return m_BZT_CAType; }
    set { m_BZT_CAType = value; }
  }

  /// <summary>
  /// EBUS_CAType is a Template key of PropertyDictionary, so a reload first restores 306 from
  /// m_EBUS_CAType and then lets Frame_Config, the area row and the template row replace it in
  /// turn.
  /// </summary>
  private int m_EBUS_CAType = 306;
  public int EBUS_CAType
  {
    get { return m_EBUS_CAType; }
    set { m_EBUS_CAType = value; }
  }

  /// <summary>
  /// pdf打开代码
  /// </summary>
  public string PdfOpenType
  {
    get;
    set;
  }

  /// <summary>
  /// pdf原始打开代码
  /// </summary>
  public string OrgPdfOpenType
  {
    get;
    set;
  }


  /// <summary>
  /// 标证通投标  PDF打开代码
  /// </summary>
  private string m_BZT_PdfOpenType = "195";
  /// <summary>
  /// ReloadBasicInfoExt copies this value into PdfOpenType when CAModeType matches the value it
  /// checks, so in that mode this property decides the working PDF opening code.
  /// </summary>
  public string BZT_PdfOpenType
  {
    get { return m_BZT_PdfOpenType; }
    set { m_BZT_PdfOpenType = value; }
  }

  /// <summary>
  /// 商行e投标  PDF打开代码
  /// </summary>
  public string EBUS_PdfOpenType
  {
    get;
    set;
  }

  /// <summary>
  /// 初始pdf打开代码
  /// </summary>
  public string InitH5PdfOpenType
  {
    get;
    set;
  }

  /// <summary>
  /// 盖章方式
  /// </summary>
  public string SignMode
  {
    get;
    set;
  }

  /// <summary>
  /// 标证通投标 盖章代码
  /// </summary>
  public string BZT_SignMode
  {
    get;
    set;
  }

  /// <summary>
  /// PDF显示码：无，白底，透明之类的。
  /// </summary>
  public string PdfDisplayCode
  {
    get;
    set;
  }

  /// <summary>
  /// 文件筛选方式
  /// </summary>
  public string FileFilter
  {
    get;
    set;
  }

  public string EconZBFileFilter
  {
    get;
    set;
  }

  public string EconTBFileFilter
  {
    get;
    set;
  }

  public string EconBDFileFilter
  {
    get;
    set;
  }

  /// <summary>
  /// 数据文件版本
  /// </summary>
  public string DataFileVersion
  {
    get;
    private set;
  }

  /// <summary>
  /// 会员服务器Webservice地址
  /// </summary>
  public string HuiYuanIP
  {
    get;
    set;
  }
  // 认证服务器Webservice地址
  public string WebServiceIP
  {
    get;
    set;
  }

  /// <summary>
  /// 认证服务器WebService地址
  /// </summary>
  public string WebServiceCertIP//计算机归档使用
  {
    get;
    set;
  }

  /// <summary>
  /// 是否允许通过WebService或本地数据库获取企业明细
  /// </summary>
  public string GetAllQyFunName //计算机归档使用
  {
    get;
    set;
  }

  public string TechABFilter //计算机归档使用
  {
    get;
    set;
  }

  public string BlockChainIP
  {
    get;
    set;
  }

  /// <summary>
  /// 展示招标文件Webservice地址
  /// </summary>
  public string ShowZhiLiaoIP
  {
    get;
    set;
  }

  public string BCShowZhiLiaoIP
  {
    get;
    set;
  }

  /// <summary>
  /// 投标文件上传下载WebService地址
  /// </summary>
  public string TBFileUploadIP
  {
    get;
    private set;
  }

  /// <summary>
  /// 是否新的审查WebService
  /// </summary>
  public string UploadJudgeIP
  {
    get;
    private set;
  }

  /// <summary>
  /// 是否需要CA狗
  /// </summary>
  public string IsNeedCADogNum
  {
    get;
    private set;
  }
  /// <summary>
  /// 加密标志：0，不加密，-1加密，1 部分加密
  /// </summary>
  public int JiaMi
  {
    get;
    set;
  }

  /// <summary>
  /// 是否资格预审
  /// </summary>
  public int IsZGYS
  {
    get;
    private set;
  }

  /// <summary>
  /// 表格格式校验地区
  /// </summary>
  public string XSDCheckArea
  {
    get;
    set;
  }

  /// <summary>
  /// 禁止投标文件加解密：true禁止  false不禁止
  /// </summary>
  public bool DisableRemoteJM
  {
    get;private set;
  }

  /// <summary>
  /// 清标资料包的文件需要后缀
  /// </summary>
  public string QDZBFileExt
  {
    get;
    private set;
  }

  /// <summary>
  /// NetHttp路径地址
  /// </summary>
  public string WebFrontUrl
  {
    get;
    private set;
  }

  /// <summary>
  /// 行政区划代码
  /// </summary>
  public string XiaQuCode
  {
    get;
    private set;
  } 

  /// <summary>
  /// 是否有招投标备份工具
  /// </summary>
  public string ZfTBTool
  {
    get; private set;
  }

  // <summary>
  /// 所属地区中文简称
  /// </summary>
  private string m_AreaAliasName = "";
  public string AreaAliasName
  {
    get
    {
      if ( string.IsNullOrEmpty( m_AreaAliasName ) )
        return SoftWareArea;
      else
        return m_AreaAliasName;
    }
    private set { m_AreaAliasName = value; }
  }

  /// <summary>
  /// 招标文件引用的投标文件个数
  /// </summary>
  public string TBFileCount
  {
    get;
    set;
  }
  /// <summary>
  /// 是否由投标大区窗口开始制作
  /// </summary>
  public string IsCopyFromTBFile
  {
    get;
    private set;
  }

  /// <summary>
  /// 切分文件大小，为兼容老的标准版文件  默认50
  /// </summary>
  private int m_FileSize = 50;
  /// <summary>
  /// The default of 50 is also what GetFileSizeLimit falls back to when neither FileSizeLimit
  /// lookup finds a value. ReloadBasinInfo restores it through m_FileSize before reapplying
  /// Frame_Config.
  /// </summary>
  public int FileSize
  {
    get { return m_FileSize; }
    set { m_FileSize = value; }
  }
  /// <summary>
  /// 步骤按钮类型：1.以前老规则    默认1
  /// </summary>
  private int m_StepButtonType = 1;
  /// <summary>
  /// Read-only from outside; only the StepButtonType row in InitFromDB writes the field, and
  /// reloads never reset it, because the name is not a PropertyDictionary key.
  /// </summary>
  public int StepButtonType
  {
    get { return m_StepButtonType; }
  }

  /// <summary>
  /// 当前系统的基础库配置版本(后期再更改基础库时需要自动检测各个基础库的版本并升级)
  /// </summary>
  public string BasicDBVersion
  {
    get;
    private set;
  }

  /// <summary>
  /// 是否显示保函
  /// </summary>
  public string IsShowPBBF
  {
    get;
    private set;
  }

  /// <summary>
  /// CAD工作类型
  /// </summary>
  public string CADType
  {
    get;
    private set;
  }

  public bool IsSpliteQB
  {
    get;
    private set;
  }

  public string IsShowRecord
  {
    get;
    private set;
  }
  /// <summary>
  /// 是否显示常见问题咨询菜单
  /// </summary>
  public bool IsShowQiaoFaq
  {
    get;
    private set;
  }

  public int Origin_CAType
  {
    get;
    private set;
  }

  /// <summary>
  /// 自动转换文件扩展名
  /// </summary>
  private string m_WordToPdfUrl = "";
  public string WordToPdfUrl
  {
    get { return m_WordToPdfUrl; }
    private set { m_WordToPdfUrl = value; }
  }

  /// <summary>
  /// 是否全部都需要word制作
  /// </summary>
  public bool IsMustOffice
  {
    get;
    private set;
  }

  /// <summary>
  /// 招投标服务器根目录地址
  /// </summary>
  public string MP_ServerURL
  {
    get;
    private set;
  }

  public string MP_ActiveCodeURL
  {
    get;
    private set;
  }

  public string MP_CAHtmlURL
  {
    get;
    private set;
  }

  /// <summary>
  /// 标证通Client下载地址
  /// </summary>
  public string MP_BZTDownloadURL
  {
    get;
    private set;
  }



  /// <summary>
  /// 文件智能分析
  /// </summary>
  public string ZBAnalysisURL
  {
    get;
    private set;
  }

  /// <summary>
  /// SSO单点登录相关的AppKey
  /// </summary>
  public string AppKey
  {
    get;
    set;
  }

  /// <summary>
  /// SSO单点登录相关的AppSecret
  /// </summary>
  public string AppSecret
  {
    get;
    set;
  }

  /// <summary>
  /// 投标文件远程预览路径
  /// </summary>
  public string ViewHtmlURL
  {
    get;
    set;
  }

  private string m_IsSupportBatchSign = "0";
  public string IsSupportBatchSign
  {
    get { return m_IsSupportBatchSign; }
    set { m_IsSupportBatchSign = value; }
  }

  private string m_IsSupportBatchImport = "0";
  /// <summary>
  /// 招标导入投标批量
  /// </summary>
  public string IsSupportBatchImport
  {
    get { return m_IsSupportBatchImport; }
    set { m_IsSupportBatchImport = value; }
  }
  /// <summary>
  /// 保存标书文件时是否获取投标人CA证书信息
  /// </summary>
  private string m_IsNeedTBRCertInfo = "1";
  public string IsNeedTBRCertInfo
  {
    get { return m_IsNeedTBRCertInfo; }
    private set { m_IsNeedTBRCertInfo = value; }
  }

  /// <summary>
  /// 是否显示切换方式按钮
  /// </summary>
  public bool ExchangeModeButton
  {
    get; private set;
  }

  /// <summary>
  /// 投标文件分卷制作的文件大小阶段
  /// </summary>
  private string m_TBFileSizeStage = "";
  public string TBFileSizeStage
  {
    get { return m_TBFileSizeStage; }
    private set { m_TBFileSizeStage = value; }
  }
  

  private string m_OrgTBFileSizeStage = "";
  /// <summary>
  /// Written together with TBFileSizeStage in InitFromDB but absent from PropertyDictionary, so
  /// after a reload changes TBFileSizeStage for a template, this still holds the Frame_Config
  /// value.
  /// </summary>
  public string OrgTBFileSizeStage
  {
    get { return m_OrgTBFileSizeStage; }
    private set { m_OrgTBFileSizeStage = value; }
  }

  /// <summary>
  /// 文件是否需要进行分卷制作
  /// </summary>
  public int TBFileSize
  {
    get;
    set;
  }
  /// <summary>
  /// Paired with TBFileSize in the same way: InitFromDB sets both from one row, and the reloads
  /// touch only TBFileSize.
  /// </summary>
  public int OrgTBFileSize
  {
    get;
    set;
  }
  /// <summary>
  /// 是否需要出目录
  /// </summary>
  private bool m_IsNeedShowCatalog = true;
  public bool IsNeedShowCatalog
  {
    get { return m_IsNeedShowCatalog; }
    private set { m_IsNeedShowCatalog = value; }
  }

  /// <summary>
  /// 是否需要出页码
  /// </summary>
  private bool m_IsNeedShowPageNum = true;
  public bool IsNeedShowPageNum
  {
    get { return m_IsNeedShowPageNum; }
    private set { m_IsNeedShowPageNum = value; }
  }
  /// <summary>
  /// A Template key of PropertyDictionary that InitFromDB never assigns, so its value comes only
  /// from the area or template rows, with false otherwise.
  /// </summary>
  public bool HideHuiYuanButton
  {
    get;
    private set;
  }

  /// <summary>
  /// 是否远程部署
  /// </summary>
  public bool IWebNetMode
  {
    get;
    private set;
  }

  private bool m_H5BatchSign = true;
  public bool H5BatchSign
  {
    get { return m_H5BatchSign; }
    private set { m_H5BatchSign = value; }
  }

  /// <summary>
  /// H5是否支持另存为
  /// </summary>
  public bool H5SaveAsButton
  {
    get;
    private set;
  }

  /// <summary>
  /// H5是否隐藏开标时间
  /// </summary>
  public bool H5HiddenSignContent
  {
    get;
    private set;
  }

  /// <summary>
  /// H5是否显示通用设置按钮
  /// </summary>
  public string H5CommonSetButton
  {
    get;
    private set;
  }

  /// <summary>
  /// 是否支持多行政区域共存
  /// </summary>
  public bool MutualRecognitionSign
  {
    get;
    private set;
  }

  /// <summary>
  /// 招标模式是否远程部署
  /// </summary>
  private bool m_OrgIWebNetMode;
  public bool OrgIWebNetMode
  {
    get
    {
      // IWebNetMode overrides the stored value: while it is true this getter returns true whatever
      // was set, so setting false has an effect only while IWebNetMode is false.
      if ( IWebNetMode )
        return true;
      else
        return m_OrgIWebNetMode;
    }
    set { m_OrgIWebNetMode = value; }
  }

  /// <summary>
  /// 标证通配置文件中模式为远程部署
  /// </summary>
  private bool m_BZT_IWebNetMode;
  public bool BZT_IWebNetMode
  {
    get
    {
      // Same override as OrgIWebNetMode: IWebNetMode being true forces this to true.
      if ( IWebNetMode )
        return true;
      else
        return m_BZT_IWebNetMode;
    }
    set { m_BZT_IWebNetMode = value; }
  }

  /// <summary>
  /// 保存标书文件时是否是设置签章时间
  /// </summary>
  public bool IsSetSignTime
  {
    get;
    private set;
  }

  /// <summary>
  /// 隐藏招标文件“导入工程”按钮
  /// </summary>
  public bool HideImportDY
  {
    get;
    private set;
  }

  /// <summary>
  /// 隐藏清标资料包“导出标段”按钮
  /// </summary>
  public bool HideExportZBQD
  {
    get;
    private set;
  }


  public bool HandleTemplate
  {
    get;
    private set;
  }


  public bool HideUploadFile
  {
    get;
    private set;
  }

  /// <summary>
  /// 显示标书导出按钮
  /// </summary>
  public bool ShowExportTech
  {
    get;
    private set;
  }
  /// <summary>
  /// 投标文件制作详细配置：显示签章、远程数字哈希计算方式
  /// </summary>
  public string CA_CreateTip
  {
    get;
    private set;
  }

  /// <summary>
  /// 标证通投标软件版制作相关的配置提示
  /// </summary>
  public string BZT_CreateTip
  {
    get;
    private set;
  }

  /// <summary>
  /// 投标制作时在查看PDF版本时隐藏签章按钮
  /// </summary>
  public bool ViewPDFHideSignButton
  {
    get;
    private set;
  }
  /// <summary>
  /// CA已经加载到内存的情况下是否允许检验CA
  /// </summary>
  public bool CentralizedConfiguration//用于制作
  {
    get
    {
      // Any non-empty MP_CAHtmlURL makes this true regardless of the stored flag. Because the test
      // runs on every read, the order of the MP_CAHtmlURL and CentralizedConfiguration rows in
      // Frame_Config does not matter.
      if ( !string.IsNullOrEmpty( MP_CAHtmlURL ) )
        return true;
      return m_CentralizedConfiguration;
    }
    set { m_CentralizedConfiguration = value; }
  }
  private bool m_CentralizedConfiguration;

  /// <summary>
  /// 解密时是否将原始文件转化到当前目录
  /// </summary>
  public bool ConvertOriginalFile
  {
    get;
    private set;
  }

  /// <summary>
  /// 投标文件制作环节  是否手更：True：手动制作，False：自动制作
  /// </summary>
  public string TechManualMakeType
  {
    get;
    private set;
  }

  private bool m_EnableAsposeConvert;
  /// <summary>
  /// 是否开启Aspose转换文件 
  /// </summary>
  public bool EnableAsposeConvert
  {
    get { return m_EnableAsposeConvert; }
    set { m_EnableAsposeConvert = value; }
  }

  /// <summary>
  /// 是否是高级版本（招投标制作/内容对比/保函制作等高级版本）
  /// </summary>
  public bool AdvancedEdition
  {
    get;
    private set;
  }

  /// <summary>
  /// 是否发送外网文件
  /// </summary>
  public bool SendOutHyData
  {
    get;
    set;
  }

  /// <summary>
  /// 开始投标驱动
  /// </summary>
  public bool StartTBDQParam
  {
    get;
    private set;
  }

  /// <summary>
  /// 是否启用优化文件
  /// </summary>
  public bool EnableTechOptimize
  {
    get;
    private set;
  }

  /// <summary>
  /// 隐藏资格评分要求按钮
  /// </summary>
  public bool HideScoreRequirementsBtn
  {
    get;
    private set;
  }
  /// <summary>
  /// 隐藏项目的“体系检查”按钮
  /// </summary>
  public bool HideProjectBSCheck
  {
    get;
    private set;
  }

  /// <summary>
  /// 允许打开的工具版本
  /// </summary>
  public string AllowOpenVersion
  {
    get;
    private set;
  }

  /// <summary>
  /// 隐藏历史记录按钮
  /// </summary>
  public bool IfImportHistory
  {
    get;
    private set;
  }
  /// <summary>
  /// 清标资料包指标一致性检查规则
  /// </summary>
  public bool IfIntelligentCheck
  {
    get;
    private set;
  }

  public string IntelligentAuthcode
  {
    get;
    private set;
  }
  /// <summary>
  /// 服务端计算规则传入的URL
  /// </summary>
  public string CP_CalculateUrl
  {
    get;
    private set;
  }

  public bool IsUseCacheInfo
  {
    get;
    private set;
  }

  public string WXServiceAddress
  {
    get; set;
  }

  public bool IsNoNeedSelectPlatform
  {
    get; set;
  }

  public bool IsNoShowBindComReadCA
  {
    get; set;
  }

  /// <summary>
  /// http连接超时 默认20s
  /// </summary>
  private int m_TimeoutSecond = 20;
  public int TimeoutSecond
  {
    get { return m_TimeoutSecond; }
    set { m_TimeoutSecond = value; }
  }

  /// <summary>
  /// 隐藏一键检查
  /// </summary>
  public bool HideSignCheck
  {
    get;
    private set;
  }
  /// <summary>
  /// 招标项目相关的检查
  /// </summary>
  public bool IsNeedCheckBS
  {
    get;
    private set;
  }

  /// <summary>
  /// 客户端技术标检查前置
  /// </summary>
  public bool IsNeedCheckTech
  {
    get;
    private set;
  }
  /// <summary>
  /// 是否显示扫描件文件
  /// </summary>
  public bool IsShowScanFileUploadItem
  {
    get;
    private set;
  }

  public bool IsZhongZhaoProject
  {
    get;
    private set;
  }

  /// <summary>
  /// 是否显示保留风险文件标记
  /// </summary>
  public bool IsShowHideRisk
  {
    get;
    private set;
  }
  /// <summary>
  /// The Initial step of a reload looks for a field named m_CAModeType and finds none, so it resets
  /// CAModeType through GetConfigRealValue's empty-value rule (Enum.Parse of 1), not to this
  /// initializer.
  /// </summary>
  private EpCAModeType _camodetype = EpCAModeType.菁英锁;

  public EpCAModeType CAModeType
  {
    get { return _camodetype; }
    set { _camodetype = value; }
  }

  /// <summary>
  /// 招投标工具调用标题
  /// </summary>
  private string m_MainFormTitle;
  public string MainFormTitle
  {
    get { return m_MainFormTitle; }
    set { m_MainFormTitle = value; }
  }

    /// <summary>
    /// 形式库一级目录名称
    /// </summary>
    public string SXF_FirstName
    {
        get; private set; }

    /// <summary>
    /// 形式库二级目录名称
    /// </summary>
    public string SXF_SecondName
    {
        get; private set;
    }

    /// <summary>
    /// 是否使用形式库
    /// </summary>
    public string IsSXF
    {
        get; private set;
    }

    /// <summary>
    /// 行政区划是否变化
    /// </summary>
    public bool XiaQuChanged
    {
      get;private set;
    }
  /// <summary>
  /// A Template key of PropertyDictionary: on reload, the default true is read through
  /// m_Bid_TB_NeedUseMapUrl as the text True, which GetConfigRealValue accepts, so the default
  /// survives the Initial step.
  /// </summary>
  private bool m_Bid_TB_NeedUseMapUrl = true;
  /// <summary>
  /// 投标文件工具读取
  /// </summary>
  public bool Bid_TB_NeedUseMapUrl
  {
    get { return m_Bid_TB_NeedUseMapUrl; }
    set { m_Bid_TB_NeedUseMapUrl = value; }
  }

  private bool m_CompareXMJL = true;
  /// <summary>
  /// 招标文件是否在系统中比对项目的相应信息
  /// </summary>
  public bool CompareXMJL
  {
    get { return m_CompareXMJL; }
    set { m_CompareXMJL = value; }
  }


  private bool m_CheckNetZiLiao = true;
  public bool CheckNetZiLiao
  {
    get { return m_CheckNetZiLiao; }
    set { m_CheckNetZiLiao = value; }
  }

  /// <summary>
  /// A Template key of PropertyDictionary, so a reload restores 4 from this field before
  /// Frame_Config and the template row may replace it.
  /// </summary>
  private string m_CryptType = "4";
  /// <summary>
  /// //4：经济标加密时先根据标段号查询信封类型节点名称、公钥和生成时间，然后再加密；5：只加密经济标
  /// </summary>
  public string CryptType
  {
    get { return m_CryptType; }
    set { m_CryptType = value; }
  }

  private string m_EncryMode = "1";
  /// <summary>
  /// WPS下加密工具类型
  /// </summary>
  public string EncryMode
  {
    get { return m_EncryMode; }
    set { m_EncryMode = value; }
  }

  private string m_EnvelopeAlgorithm = "1";
  /// <summary>
  /// 采用信封模式加密所使用的加密算法
  /// </summary>
  public string EnvelopeAlgorithm
  {
    get { return m_EnvelopeAlgorithm; }
    set { m_EnvelopeAlgorithm = value; }
  }

  private string m_Bid_TB_CheckQDType = "0";
  /// <summary>
  /// 总包单包是否用同一份清单
  /// </summary>
  public string Bid_TB_CheckQDType
  {
    get { return m_Bid_TB_CheckQDType; }
    set { m_Bid_TB_CheckQDType = value; }
  }

  /// <summary>
  /// 用以指定模板中附件节点名
  /// </summary>
  private string m_AttachmentName = "Attachment";
  public string AttachmentName
  {
    get
    {
      // An empty or null value, including one set by a reload or by an empty AttachmentName row,
      // still yields Attachment, so callers always get a node name.
      if ( string.IsNullOrEmpty( m_AttachmentName ) )
        return "Attachment";
      else
        return m_AttachmentName;
    }
    set { m_AttachmentName = value; }
  }

  /// <summary>
  /// 附件个数
  /// </summary>
  private string m_AttachmentNum = "";
  public string AttachmentNum
  {
    get { return m_AttachmentNum; }
    set { m_AttachmentNum = value; }
  }
  /// <summary>
  /// 是否需要附件功能
  /// </summary>
  private string m_IsNeedAttachment = "";
  public string IsNeedAttachment
  {
    get { return m_IsNeedAttachment; }
    set { m_IsNeedAttachment = value; }
  }

  private string m_AttachmentConfig = "";
  public string AttachmentConfig
  {
    get { return m_AttachmentConfig; }
    set { m_AttachmentConfig = value; }
  }
  /// <summary>
  /// 导入附件时是否需要放弃导入附件功能
  /// </summary>
  public bool NoNeedImportAttachment
  {
    get;
    private set;
  }

  /// <summary>
  /// 附件总大小
  /// </summary>
  public string AttachmentFileTotalSize
  {
    get;
    set;
  }
  private string m_ZBEconType;
  /// <summary>
  /// 是否是第一次涉及到企业CA的文件
  /// </summary>
  public string ZBEconType
  {
    get { return m_ZBEconType; }
    set { m_ZBEconType = value; }
  }

  /// <summary>
  /// 切换进入审核模式
  /// </summary>
  public string SwitchSignMode
  {
    get;
    private set;
  }

  /// <summary>
  /// 是否启用OFD文件
  /// </summary>
  public bool EnableOFD
  {
    get;
    private set;
  }

  /// <summary>
  /// 用于导出清标标段包时文件压缩算法中是否加入【ZLIB头】
  /// </summary>
  public bool ForceStartNancy
  {
    get; private set;
  }

  private string m_IsNeedCheckAB = "0";

  /// <summary>
  /// 是否需要根据技术标查询经济标
  /// </summary>
  public string IsNeedCheckAB
  {
    get { return m_IsNeedCheckAB; }
    set { m_IsNeedCheckAB = value; }
  }

  private bool _EnableCompressWordImage;
  /// <summary>
  /// 启用压缩word图片方式，
  /// </summary>
  public bool EnableCompressWordImage
  {
    get { return _EnableCompressWordImage; }
    set { _EnableCompressWordImage = value; }
  }

  /// <summary>
  /// 投标文件工具经济标名称
  /// </summary>
  private string m_EconTBFileName = "(加密经济标)";
  public string EconTBFileName
  {
    get { return m_EconTBFileName; }
    set { m_EconTBFileName = value; }
  }

  /// <summary>
  /// 投标文件工具经济标名称
  /// </summary>
  private string m_nEconTBFileName = "(不加密经济标)";
  public string nEconTBFileName
  {
    get { return m_nEconTBFileName; }
    set { m_nEconTBFileName = value; }
  }

  /// <summary>
  /// 投标文件工具技术标名称
  /// </summary>
  private string m_TechTBFileName = "(加密技术标)";
  public string TechTBFileName
  {
    get { return m_TechTBFileName; }
    set { m_TechTBFileName = value; }
  }

  /// <summary>
  /// 投标文件工具技术标名称
  /// </summary>
  private string m_nTechTBFileName = "(不加密技术标)";
  public string nTechTBFileName
  {
    get { return m_nTechTBFileName; }
    set { m_nTechTBFileName = value; }
  }

  /// <summary>
  /// 是否需要结合企业数据进行企业信息校验
  /// </summary>
  public bool IsNeedCheckCA
  {
    get;
    private set;
  }


  /// <summary>
  /// 是否支持多地区清单
  /// </summary>
  private string m_MultiZBQD;
  public string MultiZBQD
  {
    get { return m_MultiZBQD; }
    set { m_MultiZBQD = value; }
  }

  /// <summary>
  /// H5获取公告内容 方式：0：获取本地内容区显示文件，1：取本地文件的base64
  /// </summary>
  private string m_ShowNewsType = "1";
  public string ShowNewsType
  {
    get { return m_ShowNewsType; }
    set { m_ShowNewsType = value; }
  }

  /// <summary>
  /// 本地化
  /// </summary>
  public bool IsLocalHuiYuan
  {
    get;set;
  }

  /// <summary>
  /// PDF打开方式启用起始页码
  /// </summary>
  private int m_PDFStartPageIndex = 1;
  public int PDFStartPageIndex
  {
    get { return m_PDFStartPageIndex; }
    set { m_PDFStartPageIndex = value; }
  }

  /// <summary>
  /// 标前跳转至相应页面类型 0：新打开浏览器页面 1：内嵌页面
  /// </summary>
  private string m_BQUrlOpenType = "0";
  public string BQUrlOpenType
  {
    get { return m_BQUrlOpenType; }
    set { m_BQUrlOpenType = value; }
  }

  /// <summary>
  /// 工具的说明书URL
  /// </summary>
  public string ManualUrl
  {
    get; set;
  }

  /// <summary>
  /// 版本使用手册连接
  /// </summary>
  public string T_Url_BJMKB
  {
    get; set;
  }

  private string m_ShowAgreement = "0";
  /// <summary>
  /// 是否显示登录框内的协议提醒 0：不显示 1：显示
  /// </summary>
  public string ShowAgreement
  {
    get { return m_ShowAgreement; }
    set { m_ShowAgreement = value; }
  }

  /// <summary>
  /// 是否显示登录框内的协议提醒时间限制
  /// </summary>
  public string ShowAgreement_TimeLimit
  {
    get; set;
  }

  /// <summary>
  /// 版本使用手册连接
  /// </summary>
  public string StartAgreementUrl
  {
    get; set;
  }
  /// <summary>
  /// 标前标书样本地址
  /// </summary>
  public string BqbkAllUrl
  {
    get; set;
  }

  /// <summary>
  /// 标巡地址
  /// </summary>
  public string BiaoXunUrl
  {
    get; set;
  }

  private string m_frmNewNotice = "温馨提示：请保持读取单位与最终生成文件时单位一致，否则无法生成文件。";
  /// <summary>
  /// 通过公告页面读取单位时对于工具自动检测单位是否一致的提示
  /// </summary>
  public string frmNewNotice
  {
    get { return m_frmNewNotice; }
    set { m_frmNewNotice = value; }
  }

  /// <summary>
  /// wps转换时后缀名是否强制除去.
  /// </summary>
  public bool EnableWPSSuffix
  {
    get; set;
  }

  /// <summary>
  /// 是否替换新的链接
  /// </summary>
  public bool EnableNewHtmlReplace
  {
    get;
    set;
  }

  /// <summary>
  /// 招标项目编码生成规则
  /// </summary>
  public bool ProjectNoAssignXiangMuBM
  {
    get;
    set;
  }

  /// <summary>
  /// An Area key of PropertyDictionary; a reload resets it through m_MachineKeyType to false, and
  /// the area row can then set it with 1 or True.
  /// </summary>
  private bool m_MachineKeyType;
  public bool MachineKeyType
  {
    get { return m_MachineKeyType; }
    set { m_MachineKeyType = value; }
  }

  public string CompareXMJLExtName
  {
    get; set;
  }

  public string TechCheckNodeName
  {
    get; set;
  }

  public int GoToPagePosOffset
  {
    get; set;
  }

  private string m_SynchronizeButtonName = "同步诚信库";
  /// <summary>
  /// 同步诚信库按钮名称
  /// </summary>
  public string SynchronizeButtonName
  {
    get { return m_SynchronizeButtonName; }
    set { m_SynchronizeButtonName = value; }
  }

  /// <summary>
  /// 是否可以重复初始化CA
  /// </summary>
  private bool m_RepeatInitCA = true;
  public bool RepeatInitCA
  {
    get { return m_RepeatInitCA; }
    set { m_RepeatInitCA = value; }
  }

  public string ThemeType
  {
    get; set;
  }

  /// <summary>
  /// 保函Rest地址
  /// </summary>
  public string BaoHanRestUrl
  {
    get; set;
  }

  /// <summary>
  /// 担保函Rest地址
  /// </summary>
  public string SCK_RestUrl
  {
    get; set;
  }

  /// <summary>
  /// 是否显示保函和诚信函按钮
  /// </summary>
  public bool ShowSCKButtons
  {
    get; set;
  }

  /// <summary>
  /// 导入数量限制
  /// </summary>
  public int ImportFileCountLimit
  {
    get; set;
  }

  /// <summary>
  /// 保函平台编码
  /// </summary>
  public string BaoHanPlatCode
  {
    get; set;
  }

  /// <summary>
  /// 保函审核工具类型
  /// </summary>
  public string BH_TBToolType
  {
    get; set;
  }

  /// <summary>
  /// 保函产品编码
  /// </summary>
  public string BH_ProductCode
  {
    get; set;
  }

  /// <summary>
  /// 保函审核系统Rest地址
  /// </summary>
  public string BH_RestUrl
  {
    get; set;
  }

  /// <summary>
  /// 保函审核系统Rest地址
  /// </summary>
  public string T_BH_RestUrl
  {
    get
    {
      // The property loaded from Frame_Config or the area row wins. The appSettings key is only
      // checked for presence with ConfigurationManager and then read through
      // AppSetting.ConfigGetValue; if both are empty, the result is empty. The other T_BH_*
      // getters below follow the same order with their own keys.
      if ( !string.IsNullOrEmpty( BH_RestUrl ) )
        return BH_RestUrl;

      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "NT_BHUrl" ] ) )
        return "";
      else
        return AppSetting.ConfigGetValue( "NT_BHUrl" );
    }
  }

  /// <summary>
  /// 保函审核系统AppKey
  /// </summary>
  public string BH_AppKey
  {
    get; set;
  }

  /// <summary>
  /// 保函审核系统AppKey
  /// </summary>
  public string T_BH_AppKey
  {
    get
    {
      if ( !string.IsNullOrEmpty( BH_AppKey ) )
        return BH_AppKey;
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "BHAppKey" ] ) )
        return "";
      else
        return AppSetting.ConfigGetValue( "BHAppKey" );
    }
  }

  /// <summary>
  /// 保函审核系统AppSecret
  /// </summary>
  public string BH_AppSecret
  {
    get; set;
  }

  /// <summary>
  /// 保函审核系统AppSecret
  /// </summary>
  public string T_BH_AppSecret
  {
    get
    {
      if ( !string.IsNullOrEmpty( BH_AppSecret ) )
        return BH_AppSecret;

      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "BHAppSecret" ] ) )
        return "";
      else
        return AppSetting.ConfigGetValue( "BHAppSecret" );
    }
  }

  /// <summary>
  /// 保函审核系统AppSecret
  /// </summary>
  public string BH_YWAppSecret
  {
    get; set;
  }

  /// <summary>
  /// 保函审核系统AppSecret
  /// </summary>
  public string T_BH_YWAppSecret
  {
    get
    {
      if ( !string.IsNullOrEmpty( BH_YWAppSecret ) )
        return BH_YWAppSecret;

      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "YWAppSecret" ] ) )
        return "";
      else
        return AppSetting.ConfigGetValue( "YWAppSecret" );
    }
  }

  /// <summary>
  /// 保函审核系统AppKey
  /// </summary>
  public string BH_YWAppKey
  {
    get; set;
  }

  /// <summary>
  /// 保函审核系统AppKey
  /// </summary>
  public string T_BH_YWAppKey
  {
    get
    {
      if ( !string.IsNullOrEmpty( BH_YWAppKey ) )
        return BH_YWAppKey;
      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "YWAppKey" ] ) )
        return "";
      else
        return AppSetting.ConfigGetValue( "YWAppKey" );
    }
  }

  /// <summary>
  /// 保函审核系统Rest地址
  /// </summary>
  public string BH_YWRestUrl
  {
    get; set;
  }

  /// <summary>
  /// 保函审核系统Rest地址
  /// </summary>
  public string T_BH_YWRestUrl
  {
    get
    {
      if ( !string.IsNullOrEmpty( BH_YWRestUrl ) )
        return BH_YWRestUrl;

      if ( string.IsNullOrEmpty( ConfigurationManager.AppSettings[ "NT_YWUrl" ] ) )
        return "";
      else
        return AppSetting.ConfigGetValue( "NT_YWUrl" );
    }
  }

  private bool m_BH_ShowButton;
  /// <summary>
  /// 是否提供保函审核功能
  /// </summary>
  public bool BH_ShowButton
  {
    get { return m_BH_ShowButton; }
    set { m_BH_ShowButton = value; }
  }


  /// <summary>
  /// CA申请地址
  /// </summary>
  public string CAApplyUrl
  {
    get; set;
  }

  /// <summary>
  /// 打包功能URL
  /// </summary>
  public string ZBDUrl
  {
    get; set;
  }

  /// <summary>
  /// 输入密码页面切换是以不同页面切换（Page）还是内嵌切换(Area)
  /// </summary>
  public string SwitchDisplayType
  {
    get; set;
  }

  /// <summary>
  /// 显示PDF合并东信功能
  /// </summary>
  public bool ShowMergePdfButton
  {
    get; set;
  }

  /// <summary>
  /// 标书是否需要缴费方可进入下一制作节点
  /// </summary>
  public bool IsNeedPaymentOrder
  {
    get; set;
  }

  private string m_PaymentType = "保函;现金;其他";
  /// <summary>
  /// 缴费方式
  /// </summary>
  public string PaymentType
  {
    get { return m_PaymentType; }
    set { m_PaymentType = value; }
  }

  /// <summary>
  /// 标书缴费状态查询接口
  /// </summary>
  public string RealNameRest
  {
    get; set;
  }

  /// <summary>
  /// 经济标是否要外发
  /// </summary>
  public bool SendOutOrgTBEcon
  {
    get; set;
  }

  /// <summary>
  /// 双文件比对详细结果
  /// </summary>
  public bool ShowSignCheckDetail
  {
    get; private set;
  }

  /// <summary>
  /// 批量盖章时是否已签章范围方式选择盖章位置
  /// </summary>
  public bool BatchSignPositionSelect
  {
    get; private set;
  }

  /// <summary>
  /// 工具支付系统 -> 获取标书缴纳信息
  /// </summary>
  public string TP_PaymentRestUrl
  {
    get; set;
  }

  /// <summary>
  /// 工具支付系统 -> 获取标书缴纳信息
  /// </summary>
  public string TP_ToolOrderRestUrl
  {
    get; set;
  }

  /// <summary>
  /// 工具支付系统 -> 缴纳标书费用
  /// </summary>
  public string TP_PaymentWebServiceUrl
  {
    get; set;
  }

  /// <summary>
  /// /标段重排序规则
  /// </summary>
  public string BiaoDuanTypeReset
  {
    get; set;
  }

  /// <summary>
  /// 工具的名称
  /// </summary>
  public string m_BZT_AppName = "标证通";

  /// <summary>
  /// 标证通投标工具打包URL
  /// </summary>
  public string m_BZT_AppUrl = "https://bzt.example/bzt/index.html";

  /// <summary>
  /// 招标工具Frame部分的工具名称
  /// </summary>
  public string BZT_AppName_Frame
  {
    get; set;
  }

  /// <summary>
  /// 标证通投标工具打包URL
  /// </summary>
  public string BZT_AppUrl
  {
    // BZT_AppUrl is an Area key, and its default is held in the public field m_BZT_AppUrl, which
    // the Initial step finds by name, so a reload restores the initializer before any area value
    // applies.
    get { return m_BZT_AppUrl; }
    set { m_BZT_AppUrl = value; }
  }

  /// <summary>
  /// 是否根据清单生成目录：0不根据，1根据
  /// </summary>
  public bool GenDirectoryByFileCatalog
  {
    get; set;
  }

  private string m_UnionCenferNodeName = "联合体协议书";
  /// <summary>
  /// 联合体协议书节点名
  /// </summary>
  public string UnionCenferNodeName
  {
    get { return m_UnionCenferNodeName; }
    set { m_UnionCenferNodeName = value; }
  }

  /// <summary>
  /// 自动生成企业信息机制
  /// </summary>
  public string EMPInitCAType
  {
    get; set;
  }

  public string Emall_AppKey
  {
    get; set;
  }

  public string Emall_AppSecret
  {
    get; set;
  }

  public string Api_AutoLoginUrl
  {
    get; set;
  }

  public string SignfrmViewPDFTip
  {
    get; set;
  }

  public string InitKeyWord
  {
    get; set;
  }

  private string m_SmartSignKeyWord = "投标人名称（签章）,公章,盖章,签单位章;法定代表人（签章）,签名,签章;签字;";
  /// <summary>
  /// 智能盖章关键字
  /// </summary>
  public string SmartSignKeyWord
  {
    get { return m_SmartSignKeyWord; }
    set { m_SmartSignKeyWord = value; }
  }

  public string TechAnalysisUrl
  {
    get; set;
  }

  public string MinonorCloudUrl
  {
    get; set;
  }

  private string m_SmartSignType = "0";
  public string SmartSignType
  {
    get { return m_SmartSignType; }
    set { m_SmartSignType = value; }
  }

  private string m_BkTitle = "";
  public string BkTitle
  {
    get { return m_BkTitle; }
    set { m_BkTitle = value; }
  }

  private string m_BkContent = "";
  public string BkContent
  {
    get { return m_BkContent; }
    set { m_BkContent = value; }
  }

  private string m_BkDetail = "";
  public string BkDetail
  {
    get { return m_BkDetail; }
    set { m_BkDetail = value; }
  }

  private string m_SoftName = "";
  public string SoftName
  {
    get { return m_SoftName; }
    set { m_SoftName = value; }
  }

  private bool m_IfReadDWForWDYH;
  public bool IfReadDWForWDYH
  {
    get { return m_IfReadDWForWDYH; }
    set { m_IfReadDWForWDYH = value; }
  }

  public bool SaveOuterInfoLog
  {
    get; set;
  }

  public bool IsUseQdModule
  {
    get; set;
  }

  public bool IsNeedErrorCompare
  {
    get; set;
  }

  public string WeakenedFunctionType
  {
    get; set;
  }

  public bool EnableProjectFileOpenLimit
  {
    get; set;
  }

  public bool EnableEconFileHashCheck
  {
    get; set;
  }

  /// <summary>
  /// 首页预览投标文件时是否显示签章
  /// </summary>
  private bool m_IsPreviewBsShowSign = false;
  public bool IsPreviewBsShowSign
  {
    get { return m_IsPreviewBsShowSign; }
    set { m_IsPreviewBsShowSign = value; }
  }

  /// <summary>
  /// 不启动CA定义
  /// </summary>
  private bool m_IfHideCADUrlShowCtl = false;
  public bool IfHideCADUrlShowCtl
  {
    get { return m_IfHideCADUrlShowCtl; }
    set { m_IfHideCADUrlShowCtl = value; }
  }


  /// <summary>
  /// 是否使用popplerPDF签章工具
  /// </summary>
  private bool m_IfUsePopplerPdfSign = false;
  public bool IfUsePopplerPdfSign
  {
    get { return m_IfUsePopplerPdfSign; }
    set { m_IfUsePopplerPdfSign = value; }
  }

  /// <summary>
  /// 隐藏工具的注册按钮
  /// </summary>
  private bool m_IsNotShowRegister = false;
  public bool IsNotShowRegister
  {
    get { return m_IsNotShowRegister; }
    set { m_IsNotShowRegister = value; }
  }

  private string m_PreSmartSignType = "0";

  /// <summary>
  /// 智慧标前签章权限控制：0不限制,1不设置，2设置H5验证
  /// </summary>
  public string PreSmartSignType
  {
    get { return m_PreSmartSignType; }
    set { m_PreSmartSignType = value; }
  }

  /// <summary>
  /// H5验证地址
  /// </summary>
  public string H5PreSmartSignUrl
  {
    get; set;
  }

  private string m_SignImgageResizeBaseWidth = "0";
  /// <summary>
  /// 智能盖章时图片大小调整
  /// </summary>
  public string SignImgageResizeBaseWidth
  {
    get { return m_SignImgageResizeBaseWidth; }
    set { m_SignImgageResizeBaseWidth = value; }
  }

  /// <summary>
  /// 没有联网情况下，允许点击删除按钮
  /// </summary>
  public bool IsNoNetShowDel
  {
    get;
    set;
  }

    /// <summary>
    /// 是否显示勘合检查这一项
    /// </summary>
    private bool m_IfShowKZJCheckItem = false;
    public bool IfShowKZJCheckItem
    {
        get { return m_IfShowKZJCheckItem; }
        set { m_IfShowKZJCheckItem = value; }
    }
    private string m_SmartSignDefaultSignPositions = "0.75,0.6;0.8,0.6;0.7,0.6";
    public string SmartSignDefaultSignPositions
    {
        get { return m_SmartSignDefaultSignPositions; }
        set { m_SmartSignDefaultSignPositions = value; }
    }

    private bool m_bSmartSignNoRepeat;
    public bool bSmartSignNoRepeat
    {
        get { return m_bSmartSignNoRepeat; }
        set { m_bSmartSignNoRepeat = value; }
    }

    /// <summary>
    /// 智能盖章时用于找投标人位置处的说明
    /// </summary>
    public string H5_SignTip
    {
      get;
      set;
    }

    private bool m_PostHardInfo = true;

  /// <summary>
  /// 上次硬件环境参数到服务器 默认true
  /// </summary>
  public bool PostHardInfo
  {
    get { return m_PostHardInfo; }
    set { m_PostHardInfo = value; }
  }



  /// <summary>
  /// 投标文件制作手动关联交互操作是否需要记录到到服务器
  /// </summary>
  public bool NeedLogUseRecord
  {
    get;
    set;
  }

  private bool m_IfShowCustomerPM = false;

  /// <summary>
  /// 2伍工具首页项目经理/总工下拉列表筛选方式，true注册用户，false企业聘任信息
  /// </summary>
  public bool IfShowCustomerPM
  {
    get { return m_IfShowCustomerPM; }
    set { m_IfShowCustomerPM = value; }
  }

  private bool m_IsShowCAMode = true;
  /// <summary>
  /// 是否显示获取企业入口(默认为True)
  /// </summary>
  public bool IsShowCAMode
  {
    get { return m_IsShowCAMode; }
    set { m_IsShowCAMode = value; }
  }

  private bool m_IsShowHomepageNotice = true;
  /// <summary>
  /// 是否显示首页底部版权栏通知(默认为True)
  /// </summary>
  public bool IsShowHomepageNotice
  {
    get { return m_IsShowHomepageNotice; }
    set { m_IsShowHomepageNotice = value; }
  }

  private string m_IsFastMakeBS = "0";
  /// <summary>
  /// 投标制作工具一键生成投标文件按钮是否显示开关。1：是,0:否
  /// </summary>
  public string IsFastMakeBS
  {
    get { return m_IsFastMakeBS; }
    set { m_IsFastMakeBS = value; }
  }

  /// <summary>
  /// 一键投标制作url
  /// </summary>
  public string GetFastMakeUrl
  {
    get; set;
  }

  /// <summary>
  /// 一键投标制作rest
  /// </summary>
  public string Fast_RestUrl
  {
    get; set;
  }

  /// <summary>
  /// 是否开启优化格式
  /// </summary>
  public string OptimizeFormatVersion
  {
    get; set;
  }
  /// <summary>
  /// 是否显示另存为etbp文件按钮
  /// </summary>
  public bool HideSaveAsEtbp
  {
    get; set;
  }

  /// <summary>
  /// 是否开启格式设置(包含清单外观设置)
  /// </summary>
  public bool EnableFormatSetting
  {
    get; set;
  }
  private bool m_EnableAutobakSetting = true;

  /// <summary>
  /// 是否开启自动备份设置(默认为True)
  /// </summary>
  public bool EnableAutobakSetting
  {
    get { return m_EnableAutobakSetting; }
    set { m_EnableAutobakSetting = value; }
  }

  /// <summary>
  /// 工程信息页面增加“关联项目”按钮
  /// </summary>
  public bool IsNeedRelate
  {
    get; set;
  }

  /// <summary>
  /// 是否为 DraveTro 项目（否时 CA 页面隐藏 332 类 CA）
  /// </summary>
  public bool IsDraveTroProject
  {
    get; set;
  }

  private bool m_NeedShowLastLoginTime = false;
  /// <summary>
  /// 首页在框内是否展示上次登录时间
  /// </summary>
  public bool NeedShowLastLoginTime
  {
    get { return m_NeedShowLastLoginTime; }
    set { m_NeedShowLastLoginTime = value; }
  }


  /// <summary>
  /// 智能盖章选择印章类型的页码范围,各省自定义
  /// </summary>
  public string SmartSignPageRange
  {
    get; set;
  }

  public bool H5HideLogo
  {
    get; set;
  }
  public bool EnableBSCheckCompanyNameLimit
  {
    get; set;
  }

  public string BSCheckExcludeFilter
  {
    get; set;
  }

  public bool IfHideVipInfo
  {
    get; set;
  }

  public bool IfHideUserInfo
  {
    get; set;
  }


  public bool IfNewVIPSystem
  {
    get; set;
  }
  public bool EnableNodeShowNewMode
  {
    get; set;
  }

  /// <summary>
  /// 清标分析url
  /// </summary>
  public string FMQDAnalysisURL
  {
    get; private set;
  }

  /// <summary>
  /// 开启VIP功能拦截
  /// </summary>
  public bool IfProjectCheckVip
  {
    get; set;
  }

  /// <summary>
  ///工作台 - 隐藏查看机构名称
  /// </summary>
  public bool HideUserCompanyName
  {
    get; set;
  }

  /// <summary>
  /// 扫描件支持多图片导入
  /// </summary>
  public bool ScanFileUploadMultipleImport
  {
    get; set;
  }

  /// <summary>
  /// 桌面工具上传BUG
  /// </summary>
  public bool IsUploadBugLog
  {
    get; set;
  }

  /// <summary>
  /// 允许通过网络获取第三方dll程序集
  /// </summary>
  public bool EnableSilentDownLoadAssembly
  {
    get; set;
  }

  /// <summary>
  /// 选择后优先接口:获取企业CA信息前先获取后优先的企业信息
  /// </summary>
  public bool EnableCallEdgeFirst
  {
    get;
    set;
  }

  /// <summary>
  /// 隐藏招投标备份工具
  /// </summary>
  public bool HideZfTBTool
  {
    get;
    set;
  }

  /// <summary>
  /// 智能盖章不需要输入密码直接盖章,0：输入密码；1：不需要输入密码
  /// </summary>
  public bool SmartSignIsNotEnterPassWord
  {
    get; set;
  }

  /// <summary>
  /// 启用新的WebView
  /// </summary>
  public bool IsUseWebViewTwo
  {
    get; set;
  }

  /// <summary>
  /// 在首页展示招标文件标桥编号URL
  /// </summary>
  public string ZBFileBAUrl
  {
    get; set;
  }

  /// <summary>
  /// 导入部位时对投标文件建立websocket链接
  /// </summary>
  public string GSZGWebSocketLoadUrl
  {
    get; set;
  }


  private bool m_SmartSignSingleSign = false;
  /// <summary>
  /// 智慧盖章是否需要合盖交互逻辑
  /// </summary>
  public bool SmartSignSingleSign
  {
    get { return m_SmartSignSingleSign; }
    set { m_SmartSignSingleSign = value; }
  }

  public int GCMCSubLength
  {
    get; set;
  }


  /// <summary>
  /// 是否使用转换后的文件名来生成xml节点。
  /// </summary>
  public bool IsUseSignType
  {
    get; set;
  }

  /// <summary>
  /// 启用remote使用线程
  /// </summary>
  public bool EnableIWebNetThread
  {
    get; set;
  }


  /// <summary>
  /// 相似度分析Url
  /// </summary>
  public string EpSimilarityUrl
  {
    get; set;
  }

  /// <summary>
  /// 相似度分析AppKey
  /// </summary>
  public string EpSimilarityAppKey
  {
    get; set;
  }

  /// <summary>
  /// 相似度分析AppSecret
  /// </summary>
  public string EpSimilarityAppSecret
  {
    get; set;
  }

  /// <summary>
  /// 清标资料包前置预审规则是否有效
  /// </summary>
  public bool IsPreSignValid
  {
    get; set;
  }

  public string BSIntelligentCheckUrl
  {
    get; set;
  }
    /// <summary>
    /// 标巡跳转url
    /// </summary>
    public string BQ_filecomparison
    {
        get; set;
    }
    /// <summary>
    /// 启用初始化CA是否需要判断投标人在基础库中配置的地区
    /// </summary>
    public bool BSShowChooseArea
  {
    get;
    set;
  }


  /// <summary>
  /// 负行政区划化供应商新号进入flash展示
  /// </summary>
  public bool IsNeedconsume
  {
    get; set;
  }

  /// <summary>
  /// 允许启动时登录的方式，优先级为高->低。-1,全部不允许如果只有一个就自动登录。如-1'15'14自动登录，'14'15允许账号密码登录和自动登录
  /// </summary>
  private string m_AdvancedLoginType = "3;4;2;1";
  /// <summary>
  /// An Area key of PropertyDictionary; a reload restores this default before the area row may
  /// replace it, and GetAdvancedLoginType parses whatever value results.
  /// </summary>
  public string AdvancedLoginType
  {
    get { return m_AdvancedLoginType; }
    set { m_AdvancedLoginType = value; }
  }

  /// <summary>
  /// 股行政区划家工具首页是否需要等待PDF显示完毕
  /// </summary>
  private string m_FrmHomeType = "0";
  public string FrmHomeType
  {
    get { return m_FrmHomeType; }
    set { m_FrmHomeType = value; }
  }

  /// <summary>
  /// IfLightPro is a Template key, but its field is named _IfLightPro, so the Initial step finds no
  /// m_IfLightPro and resets the property to false via the empty-value rule, which matches this
  /// initializer.
  /// </summary>
  private bool _IfLightPro = false;
  /// <summary>
  /// 启用轻量化工程模式
  /// </summary>
  public bool IfLightPro
  {
    get { return _IfLightPro; }
    set { _IfLightPro = value; }
  }

  private string _LightType = "0";
  /// <summary>
  /// 轻量化工程类型：0基础型，1进阶型
  /// </summary>
  public string LightType
  {
    get { return _LightType; }
    set { _LightType = value; }
  }

  private bool _NeedStartLogin = false;
  /// <summary>
  /// 启用启动登录
  /// </summary>
  public bool NeedStartLogin
  {
    get { return _NeedStartLogin; }
    set { _NeedStartLogin = value; }
  }

  /// <summary>
  /// 轻量化工程工程配置根节点
  /// </summary>
  public string LightRootGuid
  {
    get; set;
  }

  public string LightCompareRegName
  {
    get; set;
  }

  private bool _NeedAutoLogin = true;
  /// <summary>
  /// 需要自动登录
  /// </summary>
  public bool NeedAutoLogin
  {
    get { return _NeedAutoLogin; }
    set { _NeedAutoLogin = value; }
  }

  /// <summary>
  /// 标桥clientService端口
  /// </summary>
  public string BQServiceUrl
  {
    get; set;
  }

  /// <summary>
  /// 标桥clientService广告滚动条图片地址
  /// </summary>
  public string AdvancedRollImagePath
  {
    get; set;
  }

  /// <summary>
  /// 标桥客户端Rest.wcf
  /// </summary>
  public string BQ_RestUrl
  {
    get; set;
  }

  /// <summary>
  /// 标桥客户端Rest.api
  /// </summary>
  public string BQ_ApiUrl
  {
    get; set;
  }

  /// <summary>
  /// 标桥客户端
  /// </summary>
  public string BQ_Url
  {
    get; set;
  }

  /// <summary>
  /// 标桥购买VIP入口链接
  /// </summary>
  public string BQ_BuyVipUrl
  {
    get; set;
  }

  /// <summary>
  /// 标桥查看VIP功能入口链接
  /// </summary>
  public string BQ_FunVipUrl
  {
    get; set;
  }

  /// <summary>
  /// 标桥会员兑换入口链接
  /// </summary>
  public string BQ_ExchangeVIPUrl
  {
    get; set;
  }

  /// <summary>
  /// 标桥会员订单列表
  /// </summary>
  public string BQ_OrderUrl
  {
    get; set;
  }

  /// <summary>
  /// 工具获取企业保函
  /// </summary>
  public string GetSCKUrl
  {
    get; set;
  }

  /// <summary>
  ///工具导入企业保函
  /// </summary>
  public string ImportSCKUrl
  {
    get; set;
  }

  /// <summary>
  /// 标桥工具表guid
  /// </summary>
  public string BQ_ProductGuid
  {
    get; set;
  }

  /// <summary>
  /// 投标文件标桥CA地址
  /// </summary>
  public string CA_RestUrl
  {
    get; set;
  }

  public string LYT_DomainName
  {
    get; set;
  }

  public string LYT_RestUrl
  {
    get; set;
  }

  private ProVipBuyType m_Vip_BuyType = ProVipBuyType.标桥;

  /// <summary>
  /// 首页会员购买地址
  /// </summary>
  public ProVipBuyType Vip_BuyType
  {
    get { return m_Vip_BuyType; }
    set { m_Vip_BuyType = value; }
  }

  private string m_Vipname = "标桥VIP";

  /// <summary>
  /// vip名称
  /// </summary>
  public string VipName
  {
    get { return m_Vipname; }
    set { m_Vipname = value; }
  }

  private string ca_VipResultUrl;
  /// <summary>
  /// 开通vipUrl
  /// </summary>
  public string CA_VipResultUrl
  {
    get { return ca_VipResultUrl; }
    set { ca_VipResultUrl = value; }
  }

  /// <summary>
  /// 创建标点企业强校验登录功能
  /// </summary>
  private bool m_NeedCheckLogin = true;
  public bool NeedCheckLogin
  {
    get { return m_NeedCheckLogin; }
    set { m_NeedCheckLogin = value; }
  }

  private string m_CheckBSSelectType = "0";
  /// <summary>
  /// 体系检查加载方式，0，加载前,1,加载后
  /// </summary>
  public string CheckBSSelectType
  {
    get { return m_CheckBSSelectType; }
    private set { m_CheckBSSelectType = value; }
  }

  /// <summary>
  /// 行政区划对接Webservice接口
  /// </summary>
  public string ExtWebserviceUrl
  {
    get;
    set;
  }

  /// <summary>
  /// 文件分块计算规则传入的URL
  /// </summary>
  public string PB_CalculateUrl
  {
    get; set;
  }

  /// <summary>
  /// 分块检查指标对应的检查结果
  /// </summary>
  public string PB_AssessitemResultUrl
  {
    get; set;
  }

  /// <summary>
  /// 体系检查时需要发送的信息
  /// </summary>
  public string CheckBSMsgEx
  {
    get; set;
  }

  /// <summary>
  /// 工具HomeDesk.ext需要发送的信息
  /// </summary>
  public string HomeDeskExtInfo
  {
    get; set;
  }

  /// <summary>
  /// 双文件比对机制 - 系统名称 - 工具系统名
  /// </summary>
  public string SWB_SoftName
  {
    get; set;
  }

  /// <summary>
  /// 双文件比对机制 - 安装目录注册表Key - 非Eclip
  /// </summary>
  public string SWB_RegLocation
  {
    get; set;
  }

  /// <summary>
  /// 双文件比对机制 - 安装目录注册表Key - Eclip
  /// </summary>
  public string SWB_RegLocation2
  {
    get; set;
  }

  /// <summary>
  /// 双文件比对机制 - 数据中心软件GUID节点
  /// </summary>
  public string SWB_SoftGuid
  {
    get; set;
  }

  /// <summary>
  /// 经济标检查时支持的项目类型，不填，支持所有，非空支持指定类型，
  /// 多个使用;隔开，-9101在建项目
  /// </summary>
  public string EconCheckSupportXMType
  {
    get; set;
  }

  /// <summary>
  /// 指定的资质编码，需要校验企业信息中的资质
  /// </summary>
  public string ZiZhiCodes
  {
    get; set;
  }

  /// <summary>
  /// 隐藏首页中项目经理选择下拉框业绩列表。
  /// </summary>
  public bool HidePMYeJiSelector
  {
    get;
    set;
  }

  /// <summary>
  /// 招标文件中招投标区域名称
  /// </summary>
  public string ZhQ_AreaName
  {
    get;
    set;
  }

  /// <summary>
  /// 招标文件中招投标区域编码
  /// </summary>
  public string ZhQ_AreaCode
  {
    get;
    set;
  }

  /// <summary>
  /// 计算一个文件的(InfoCheck)是否符合形式库中和文件格式相关的检查时使用。
  /// </summary>
  public string ZhQ_ProvinceCode
  {
    get;
    set;
  }

  /// <summary>
  /// 招标文件中招投标区域GUID
  /// </summary>
  public string ZhQ_Guid
  {
    get;
    set;
  }

  /// <summary>
  /// 招标项目允许使用的投标CA配置
  /// </summary>
  public string VipCheckFunction
  {
    get; set;
  }

  /// <summary>
  /// 工具的名称
  /// </summary>
  public string BZT_AppName
  {
    get
    {
      // Backed by the public field m_BZT_AppName; this field is what the Initial step of
      // ReloadBasinInfo reads by the m_ prefix, restoring the initializer text before area values
      // apply.
      return m_BZT_AppName;
    }
    set
    {
      m_BZT_AppName = value;
    }
  }

  /// <summary>
  /// 安装时无需要选择使用地区
  /// </summary>
  public bool IsNoNeedRLCompany
  {
    get; set;
  }

  private bool m_IfRecordUserPwd = false;
  /// <summary>
  /// 工作台是否需要一级二级都需要记录用户和密码方式，为标桥vip，true
  /// </summary>
  public bool IfRecordUserPwd
  {
    get { return m_IfRecordUserPwd; }
    set { m_IfRecordUserPwd = value; }
  }

  /// <summary>
  /// 制作预审驱动服务端开始、状态查询、下载处理后的文件
  /// </summary>
  public string ZJYInterfaceUrl
  {
    get; set;
  }

  /// <summary>
  /// 审批驱动导入文件后缀
  /// </summary>
  public string KszjExt
  {
    get; set;
  }

  private bool m_QBDllVersionCheckIsNeedEncrypt = true;
  public bool QBDllVersionCheckIsNeedEncrypt
  {
    get { return m_QBDllVersionCheckIsNeedEncrypt; }
    set { m_QBDllVersionCheckIsNeedEncrypt = value; }
  }

  private bool _IsNeedMultiFilesAndByTech;
  public bool IsNeedMultiFilesAndByTech
  {
    get { return _IsNeedMultiFilesAndByTech; }
    set { _IsNeedMultiFilesAndByTech = value; }
  }

  private bool _SimpleToolIsNeedUploadYW = true;
  public bool SimpleToolIsNeedUploadYW
  {
    get { return _SimpleToolIsNeedUploadYW; }
    set { _SimpleToolIsNeedUploadYW = value; }
  }

  private bool _simpleToolIsNeedJianGuanSign = true;
  public bool SimpleToolIsNeedJianGuanSign
  {
    get { return _simpleToolIsNeedJianGuanSign; }
    set { _simpleToolIsNeedJianGuanSign = value; }
  }

  public string HBJHBImportZBFileSuffix { get; set; }

  /// <summary>
  /// These are Area keys that are also in PropertyStepNew. As auto-properties they have no m_
  /// field, so each reload first resets them to an empty string before Frame_Config and the area
  /// row refill them.
  /// </summary>
  public string QZSyscode { get; set; }
  public string QZauthcode { get; set; }
  public string QZUrl { get; set; }
  public string ENCSyscode { get; set; }
  public string ENCAuthcode { get; set; }
  public string ENCPostUrl { get; set; }
  public string ENCPort { get; set; }

  #endregion

  #region 基础库读取

  /// <summary>
  /// 从基础库的Frame_Config表读取全部配置
  /// </summary>
  private void InitFromDB()
  {
    // Cleared up front so that a call made during ReloadBasinInfo leaves it false when
    // Frame_Config no longer has a DisableRemoteJM row.
    DisableRemoteJM = false;
    // Rows are applied in the order the view returns them: a ConfigName that appears twice ends
    // with the later value, and names not listed in the switch are read and decoded but otherwise
    // ignored.
    foreach ( DataRowView row in GetFrameConfig() )
    {
      string configName = row[ "ConfigName" ].ToString();
      string configValue = row[ "ConfigValue" ].ToString();
      // Every value, numeric flags included, is decoded with its own ConfigName before the switch,
      // so properties only ever receive DeCode's output.
      configValue = new CryptData().DeCode( configValue, configName );
      switch ( configName )
      {
        // SoftWareArea also serves as the fallback for AreaAliasName and as the tie-breaker in
        // GetPlatFormGuidByCode.
        case "SoftWareArea": SoftWareArea = configValue; break;
        // Writes both values from one row, so Origin_CAType keeps the Frame_Config CA type after
        // reloads change Bid_CAType.
        case "Bid_CA类型": Origin_CAType = Bid_CAType = int.Parse( configValue ); break;
        case "Bid_KeyType": Bid_KeyType = configValue; break;
        // Same pairing: SwitchPdfOpenType and ReloadBasicInfoExt change only PdfOpenType, leaving
        // OrgPdfOpenType as the stored value.
        case "PDF打开方式": OrgPdfOpenType = PdfOpenType = configValue; break;
        case "PDF显示码": PdfDisplayCode = configValue; break;
        case "FileFilter": FileFilter = configValue; break;
        case "EconZBFileFilter": EconZBFileFilter = configValue; break;
        case "EconTBFileFilter": EconTBFileFilter = configValue; break;
        case "EconBDFileFilter": EconBDFileFilter = configValue; break;
        case "TechABFilter": TechABFilter = configValue; break;
        case "DataFileVersion": DataFileVersion = configValue; break;
        case "ShowZhiLiaoIP": ShowZhiLiaoIP = configValue; break;
        case "WebServiceIP": WebServiceIP = configValue; break;
        case "WebServiceCertIP": WebServiceCertIP = configValue; break;
        case "GetAllQyFunName": GetAllQyFunName = configValue; break;
        case "BlockChainIP": BlockChainIP = configValue; break;
        case "BCShowZhiLiaoIP": BCShowZhiLiaoIP = configValue; break;
        case "HuiYuanIP": HuiYuanIP = configValue; break;
        case "TBFileUploadIP": TBFileUploadIP = configValue; break;
        case "IsNeedCADogNum": IsNeedCADogNum = configValue; break;
        // int.Parse throws on empty or non-numeric text, which aborts the remaining rows. During
        // CreateNewInstance that means Instance stays null, and during ReloadBasinInfo the reload
        // stops partway.
        case "JiaMi": JiaMi = int.Parse( configValue ); break;
        case "IsZGYS": IsZGYS = int.Parse( configValue ); break;
        // Only the text 1 means true here; true or True read as false, whereas GetConfigRealValue
        // also accepts True during reloads.
        case "IsNeedCheckBS": IsNeedCheckBS = configValue == "1"; break;
        case "IsNeedCheckTech": IsNeedCheckTech = configValue == "1"; break;
        case "CheckBSSelectType": CheckBSSelectType = configValue; break;
        case "XSDCheckArea": XSDCheckArea = configValue; break;
        case "DisableRemoteJM": DisableRemoteJM = configValue == "1"; break;
        case "QDZBFileExt": QDZBFileExt = configValue; break;
        case "WebFrontUrl": WebFrontUrl = configValue; break;
        case "XiaQuCode": XiaQuCode = configValue; break;
        case "ZfTBTool": ZfTBTool = configValue; break;
        // Writes the backing field directly, with the same effect as the private setter;
        // AreaAliasName then falls back to SoftWareArea when this value is empty.
        case "AreaAliasName": m_AreaAliasName = configValue; break;
        case "CADType": CADType = configValue; break;
        case "TBFileCount": TBFileCount = configValue; break;
        case "IsCopyFromTBFile": IsCopyFromTBFile = configValue; break;
        // Written to the field directly; the Initial step of ReloadBasinInfo reads the same field
        // name on a bare instance to get the default 50.
        case "FileSize": m_FileSize = int.Parse( configValue ); break;
        case "StepButtonType": m_StepButtonType = int.Parse( configValue ); break;
        case "BasicDBVersion": BasicDBVersion = configValue; break;
        case "IsShowPBBF": IsShowPBBF = configValue; break;
        case "IsSpliteQB": IsSpliteQB = configValue == "1"; break;
        case "WordToPdfUrl": m_WordToPdfUrl = configValue; break;
        case "IsShowRecord": IsShowRecord = configValue; break;
        case "IsShowQiaoFaq": IsShowQiaoFaq = configValue == "1"; break;
        case "HideUploadFile": HideUploadFile = configValue == "1"; break;
        case "IsMustOffice": IsMustOffice = configValue == "1"; break;
        case "AppSecret": AppSecret = configValue; break;
        case "AppKey": AppKey = configValue; break;
        case "MP_ServerURL": MP_ServerURL = configValue; break;
        case "MP_ActiveCodeURL": MP_ActiveCodeURL = configValue; break;
        // A non-empty value here turns CentralizedConfiguration on through its getter, whatever
        // the CentralizedConfiguration row says.
        case "MP_CAHtmlURL": MP_CAHtmlURL = configValue; break;
        case "MP_BZTDownloadURL": MP_BZTDownloadURL = configValue; break;
        case "ZBAnalysisURL": ZBAnalysisURL = configValue; break;
        // Enum.Parse accepts either a member name or its numeric text; any other text throws and
        // stops InitFromDB.
        case "CAModeType": CAModeType = (EpCAModeType)Enum.Parse( typeof( EpCAModeType ), configValue ); break;
        case "BZT_CAType": BZT_CAType = int.Parse( configValue ); break;
        case "EBUS_CAType": EBUS_CAType = int.Parse( configValue ); break;
        case "BZT_PdfOpenType": BZT_PdfOpenType = configValue; break;
        case "EBUS_PdfOpenType": EBUS_PdfOpenType = configValue; break;
        case "ViewHtmlURL": ViewHtmlURL = configValue; break;
        case "IsSupportBatchSign": IsSupportBatchSign = configValue; break;
        case "IsSupportBatchImport": IsSupportBatchImport = configValue; break;
        case "IsNeedTBRCertInfo": IsNeedTBRCertInfo = configValue; break;
        case "ExchangeModeButton": ExchangeModeButton = configValue == "1"; break;
        // The working and the original values start out equal; only TBFileSizeStage and TBFileSize
        // are re-layered by reloads.
        case "TBFileSizeStage": TBFileSizeStage = OrgTBFileSizeStage = configValue; break;
        case "TBFileSize": TBFileSize = OrgTBFileSize = int.Parse( configValue ); break;
        case "IsNeedShowCatalog": IsNeedShowCatalog = configValue == "1"; break;
        case "IsNeedShowPageNum": IsNeedShowPageNum = configValue == "1"; break;
        // Stored once, but the OrgIWebNetMode and BZT_IWebNetMode getters consult it on every
        // read, so row order does not matter.
        case "IWebNetMode": IWebNetMode = configValue == "1"; break;
        case "SignMode": SignMode = configValue; break;
        case "BZT_SignMode": BZT_SignMode = configValue; break;
        case "H5BatchSign": H5BatchSign = configValue == "1"; break;
        case "MutualRecognitionSign": MutualRecognitionSign = configValue == "1"; break;
        case "OrgIWebNetMode": OrgIWebNetMode = configValue == "1"; break;
        case "BZT_IWebNetMode": BZT_IWebNetMode = configValue == "1"; break;
        case "IsSetSignTime": IsSetSignTime = configValue == "1"; break;
        case "H5SaveAsButton": H5SaveAsButton = configValue == "1"; break;
        case "H5CommonSetButton": H5CommonSetButton = configValue; break;
        case "Bid_TB_NeedUseMapUrl": Bid_TB_NeedUseMapUrl = configValue == "1"; break;
        case "ViewPDFHideSignButton": ViewPDFHideSignButton = configValue == "1"; break;
        case "CentralizedConfiguration": CentralizedConfiguration = configValue == "1"; break;
        case "ConvertOriginalFile": ConvertOriginalFile = configValue == "1"; break;
        case "TechManualMakeType": TechManualMakeType = configValue; break;
        case "MainFormTitle": MainFormTitle = configValue; break;
        case "EnableAsposeConvert": EnableAsposeConvert = configValue == "1"; break;
        case "AdvancedEdition": AdvancedEdition = configValue == "1"; break;
        case "BQ_RestUrl": BQ_RestUrl = configValue; break;
        case "BQ_ApiUrl": BQ_ApiUrl = configValue; break;
        case "CompareXMJL": CompareXMJL = configValue == "1"; break;
        case "CheckNetZiLiao": CheckNetZiLiao = configValue == "1"; break;
        case "CryptType": CryptType = configValue; break;
        case "EncryMode": EncryMode = configValue; break;
        case "EnvelopeAlgorithm": EnvelopeAlgorithm = configValue; break;
        case "Bid_TB_CheckQDType": Bid_TB_CheckQDType = configValue; break;
        // An empty AttachmentName row sets an empty value, which the getter still turns into
        // Attachment.
        case "AttachmentName": AttachmentName = configValue; break;
        case "AttachmentNum": AttachmentNum = configValue; break;
        case "IsNeedAttachment": IsNeedAttachment = configValue; break;
        case "AttachmentConfig": AttachmentConfig = configValue; break;
        case "NoNeedImportAttachment": NoNeedImportAttachment = configValue == "1"; break;
        case "ZBEconType": ZBEconType = configValue; break;
        case "SwitchSignMode": SwitchSignMode = configValue; break;
        case "EconTBFileName": EconTBFileName = configValue; break;
        case "nEconTBFileName": nEconTBFileName = configValue; break;
        case "TechTBFileName": TechTBFileName = configValue; break;
        case "nTechTBFileName": nTechTBFileName = configValue; break;
        case "EnableOFD": EnableOFD = configValue == "1"; break;
        case "SendOutHyData": SendOutHyData = configValue == "1"; break;
        case "IsNeedCheckCA": IsNeedCheckCA = configValue == "1"; break;
        case "MultiZBQD": MultiZBQD = configValue; break;
        case "AdvancedLoginType": AdvancedLoginType = configValue; break;
        case "IfLightPro": IfLightPro = configValue == "1"; break;
        case "NeedAutoLogin": NeedAutoLogin = configValue == "1"; break;
        case "NeedStartLogin": NeedStartLogin = configValue == "1"; break;
        case "BQServiceUrl": BQServiceUrl = configValue; break;
        case "AdvancedRollImagePath": AdvancedRollImagePath = configValue; break;
        case "BQ_BuyVipUrl": BQ_BuyVipUrl = configValue; break;
        case "BQ_FunVipUrl": BQ_FunVipUrl = configValue; break;
        case "BQ_OrderUrl": BQ_OrderUrl = configValue; break;
        case "GetSCKUrl": GetSCKUrl = configValue; break;
        case "ImportSCKUrl": ImportSCKUrl = configValue; break;
        case "BQ_ProductGuid": BQ_ProductGuid = configValue; break;
        case "ForceStartNancy": ForceStartNancy = configValue == "1"; break;
        case "CA_RestUrl": CA_RestUrl = configValue; break;
        // Parsed the same way as CAModeType; text that names no ProVipBuyType member throws.
        case "Vip_BuyType": Vip_BuyType = (ProVipBuyType)Enum.Parse( typeof( ProVipBuyType ), configValue ); break;
        case "VipName": VipName = configValue; break;
        case "CA_VipResultUrl": CA_VipResultUrl = configValue; break;
        case "NeedCheckLogin": NeedCheckLogin = configValue == "1"; break;
        case "ExtWebserviceUrl": ExtWebserviceUrl = configValue; break;
        case "PB_CalculateUrl": PB_CalculateUrl = configValue; break;
        case "PB_AssessitemResultUrl": PB_AssessitemResultUrl = configValue; break;
        case "IsNeedCheckAB": IsNeedCheckAB = configValue; break;
        case "ShowNewsType": ShowNewsType = configValue; break;
        case "H5HiddenSignContent": H5HiddenSignContent = configValue == "1"; break;
        case "IsLocalHuiYuan": IsLocalHuiYuan = configValue == "1"; break;
        case "EnableCompressWordImage": EnableCompressWordImage = configValue == "1"; break;
        case "HandleTemplate": HandleTemplate = configValue == "1"; break;
        // These setters store only the fallback fields; an appSettings key of the same name still
        // wins when the property is read.
        case "T_Login_ForgetPwdUrl": T_Login_ForgetPwdUrl = configValue; break;
        case "T_Login_AgreementUrl": T_Login_AgreementUrl = configValue; break;
        case "T_Login_RegisterUrl": T_Login_RegisterUrl = configValue; break;
        // Stored in phoneNumber and returned only when appSettings has no PhoneNumber key.
        case "PhoneNumber": PhoneNumber = configValue; break;
        case "T_Login_SecretUrl": T_Login_SecretUrl = configValue; break;
        case "StartTBDQParam": StartTBDQParam = configValue == "1"; break;
        case "IsSXF": IsSXF = configValue; break;
        case "IsShowScanFileUploadItem": IsShowScanFileUploadItem = configValue == "1"; break;
        case "IsShowHideRisk": IsShowHideRisk = configValue == "1"; break;
        case "CheckBSMsgEx": CheckBSMsgEx = configValue; break;
        case "HomeDeskExtInfo": HomeDeskExtInfo = configValue; break;
        case "PDFStartPageIndex": PDFStartPageIndex = int.Parse( configValue ); break;
        case "ImportFileCountLimit": ImportFileCountLimit = int.Parse( configValue ); break;
        case "BQUrlOpenType": BQUrlOpenType = configValue; break;
        case "ManualUrl": ManualUrl = configValue; break;
        case "ShowAgreement": ShowAgreement = configValue; break;
        case "ShowAgreement_TimeLimit": ShowAgreement_TimeLimit = configValue; break;
        case "StartAgreementUrl": StartAgreementUrl = configValue; break;
        case "BqbkAllUrl": BqbkAllUrl = configValue; break;
        case "ThemeType": ThemeType = configValue; break;
        case "BaoHanRestUrl": BaoHanRestUrl = configValue; break;
        case "SCK_RestUrl": SCK_RestUrl = configValue; break;
        case "ShowSCKButtons": ShowSCKButtons = configValue == "1"; break;
        case "BaoHanPlatCode": BaoHanPlatCode = configValue; break;
        case "BiaoXunUrl": BiaoXunUrl = configValue; break;
        case "CAApplyUrl": CAApplyUrl = configValue; break;
        case "ZBDUrl": ZBDUrl = configValue; break;
        case "frmNewNotice": frmNewNotice = configValue; break;
        case "EnableWPSSuffix": EnableWPSSuffix = configValue == "1"; break;
        case "SWB_SoftName": SWB_SoftName = configValue; break;
        case "SWB_RegLocation": SWB_RegLocation = configValue; break;
        case "SWB_RegLocation2": SWB_RegLocation2 = configValue; break;
        case "SWB_SoftGuid": SWB_SoftGuid = configValue; break;
        case "EnableNewHtmlReplace": EnableNewHtmlReplace = configValue == "1"; break;
        case "T_Url_BJMKB": T_Url_BJMKB = configValue; break;
        case "EnableTechOptimize": EnableTechOptimize = configValue == "1"; break;
        case "HideScoreRequirementsBtn": HideScoreRequirementsBtn = configValue == "1"; break;
        case "ProjectNoAssignXiangMuBM": ProjectNoAssignXiangMuBM = configValue == "1"; break;
        case "MachineKeyType": MachineKeyType = configValue == "1"; break;
        case "CompareXMJLExtName": CompareXMJLExtName = configValue; break;
        case "LYT_DomainName": LYT_DomainName = configValue; break;
        case "LYT_RestUrl": LYT_RestUrl = configValue; break;
        case "TechCheckNodeName": TechCheckNodeName = configValue; break;
        case "EconCheckSupportXMType": EconCheckSupportXMType = configValue; break;
        case "ZiZhiCodes": ZiZhiCodes = configValue; break;
        case "GoToPagePosOffset": GoToPagePosOffset = int.Parse( configValue ); break;
        case "SynchronizeButtonName": SynchronizeButtonName = configValue; break;
        case "RepeatInitCA": RepeatInitCA = configValue == "1"; break;
        case "HideProjectBSCheck": HideProjectBSCheck = configValue == "1"; break;
        case "HidePMYeJiSelector": HidePMYeJiSelector = configValue == "1"; break;
        case "SwitchDisplayType": SwitchDisplayType = configValue; break;
        case "ZhQ_AreaName": ZhQ_AreaName = configValue; break;
        case "ZhQ_AreaCode": ZhQ_AreaCode = configValue; break;
        case "ZhQ_Guid": ZhQ_Guid = configValue; break;
        case "ZhQ_ProvinceCode": ZhQ_ProvinceCode = configValue; break;
        case "VipCheckFunction": VipCheckFunction = configValue; break;
        case "ShowMergePdfButton": ShowMergePdfButton = configValue == "1"; break;
        case "IsNeedPaymentOrder": IsNeedPaymentOrder = configValue == "1"; break;
        case "RealNameRest": RealNameRest = configValue; break;
        case "AttachmentFileTotalSize": AttachmentFileTotalSize = configValue; break;
        case "SendOutOrgTBEcon": SendOutOrgTBEcon = configValue == "1"; break;
        case "ShowSignCheckDetail": ShowSignCheckDetail = configValue == "1"; break;
        case "BatchSignPositionSelect": BatchSignPositionSelect = configValue == "1"; break;
        case "TP_PaymentRestUrl": TP_PaymentRestUrl = configValue; break;
        case "TP_ToolOrderRestUrl": TP_ToolOrderRestUrl = configValue; break;
        case "TP_PaymentWebServiceUrl": TP_PaymentWebServiceUrl = configValue; break;
        case "BiaoDuanTypeReset": BiaoDuanTypeReset = configValue; break;
        case "BZT_AppName":
          // Sets both the tool name and BZT_AppName_Frame, which AppName checks first; reloads
          // later change only BZT_AppName.
          BZT_AppName = configValue;
          BZT_AppName_Frame = configValue;
          break;
        case "BZT_AppUrl": BZT_AppUrl = configValue; break;
        case "H5_SignTip": H5_SignTip = configValue; break;
        case "InitH5PdfOpenType": InitH5PdfOpenType = configValue; break;
        case "NeedLogUseRecord": NeedLogUseRecord = configValue == "1"; break;
        case "BQ_Url": BQ_Url = configValue; break;
        case "GenDirectoryByFileCatalog": GenDirectoryByFileCatalog = configValue == "1"; break;
        case "EMPInitCAType": EMPInitCAType = configValue; break;
        case "PostHardInfo": PostHardInfo = configValue == "1"; break;
        case "AllowOpenVersion": AllowOpenVersion = configValue; break;
        case "BH_ProductCode": BH_ProductCode = configValue; break;
        case "BH_TBToolType": BH_TBToolType = configValue; break;
        case "BH_ShowButton": BH_ShowButton = configValue == "1"; break;
        case "Emall_AppKey": Emall_AppKey = configValue; break;
        case "Emall_AppSecret": Emall_AppSecret = configValue; break;
        case "Api_AutoLoginUrl": Api_AutoLoginUrl = configValue; break;
        case "SignfrmViewPDFTip": SignfrmViewPDFTip = configValue; break;
        case "BH_RestUrl": BH_RestUrl = configValue; break;
        case "BH_AppKey": BH_AppKey = configValue; break;
        case "BH_AppSecret": BH_AppSecret = configValue; break;
        case "BH_YWRestUrl": BH_YWRestUrl = configValue; break;
        case "BH_YWAppKey": BH_YWAppKey = configValue; break;
        case "BH_YWAppSecret": BH_YWAppSecret = configValue; break;
        case "InitKeyWord": InitKeyWord = configValue; break;
        case "SmartSignKeyWord": SmartSignKeyWord = configValue; break;
        case "TechAnalysisUrl": TechAnalysisUrl = configValue; break;
        case "SmartSignType": SmartSignType = configValue; break;
        case "BkTitle": BkTitle = configValue; break;
        case "BkContent": BkContent = configValue; break;
        case "BkDetail": BkDetail = configValue; break;
        case "SoftName": SoftName = configValue; break;
        case "IfShowCustomerPM": IfShowCustomerPM = configValue == "1"; break;
        case "IfReadDWForWDYH": IfReadDWForWDYH = configValue == "1"; break;
        case "IsShowCAMode": IsShowCAMode = configValue == "1"; break;
        case "IsShowHomepageNotice": IsShowHomepageNotice = configValue == "1"; break;
        case "SaveOuterInfoLog": SaveOuterInfoLog = configValue == "1"; break;
        case "IsFastMakeBS": IsFastMakeBS = configValue; break;
        case "GetFastMakeUrl": GetFastMakeUrl = configValue; break;
        case "Fast_RestUrl": Fast_RestUrl = configValue; break;
        case "IsUseQdModule": IsUseQdModule = configValue == "1"; break;
        case "OptimizeFormatVersion": OptimizeFormatVersion = configValue; break;
        case "HideSaveAsEtbp": HideSaveAsEtbp = configValue == "1"; break;
        case "FrmHomeType": FrmHomeType = configValue; break;
        case "EnableFormatSetting": EnableFormatSetting = configValue == "1"; break;
        case "EnableAutobakSetting": EnableAutobakSetting = configValue == "1"; break;
        case "IsNeedErrorCompare": IsNeedErrorCompare = configValue == "1"; break;
        case "WeakenedFunctionType": WeakenedFunctionType = configValue; break;
        case "IsNeedRelate": IsNeedRelate = configValue == "1"; break;
        case "IsDraveTroProject": IsDraveTroProject = configValue == "1"; break;
        case "NeedShowLastLoginTime": NeedShowLastLoginTime = configValue == "1"; break;
        case "SmartSignPageRange": SmartSignPageRange = configValue; break;
        case "H5HideLogo": H5HideLogo = configValue == "1"; break;
        case "EnableBSCheckCompanyNameLimit": EnableBSCheckCompanyNameLimit = configValue == "1"; break;
        case "BSCheckExcludeFilter": BSCheckExcludeFilter = configValue; break;
        case "IfHideVipInfo": IfHideVipInfo = configValue == "1"; break;
        case "IfHideUserInfo": IfHideUserInfo = configValue == "1"; break;
        case "IfNewVIPSystem": IfNewVIPSystem = configValue == "1"; break;
        case "EnableNodeShowNewMode": EnableNodeShowNewMode = configValue == "1"; break;
        case "IsZhongZhaoProject": IsZhongZhaoProject = configValue == "1"; break;
        case "QZSyscode": QZSyscode = configValue; break;
        case "QZauthcode": QZauthcode = configValue; break;
        case "QZUrl": QZUrl = configValue; break;
        case "ENCSyscode": ENCSyscode = configValue; break;
        case "ENCAuthcode": ENCAuthcode = configValue; break;
        case "ENCPostUrl": ENCPostUrl = configValue; break;
        case "ENCPort": ENCPort = configValue; break;
        case "FMQDAnalysisURL": FMQDAnalysisURL = configValue; break;
        case "IfProjectCheckVip": IfProjectCheckVip = configValue == "1"; break;
        case "HideUserCompanyName": HideUserCompanyName = configValue == "1"; break;
        case "ScanFileUploadMultipleImport": ScanFileUploadMultipleImport = configValue == "1"; break;
        case "LightRootGuid": LightRootGuid = configValue; break;
        case "LightCompareRegName": LightCompareRegName = configValue; break;
        case "IsUploadBugLog": IsUploadBugLog = configValue == "1"; break;
        case "EnableSilentDownLoadAssembly": EnableSilentDownLoadAssembly = configValue == "1"; break;
        case "LightType": LightType = configValue; break;
        case "EnableProjectFileOpenLimit": EnableProjectFileOpenLimit = configValue == "1"; break;
        case "EnableEconFileHashCheck": EnableEconFileHashCheck = configValue == "1"; break;
        case "EnableCallEdgeFirst": EnableCallEdgeFirst = configValue == "1"; break;
        case "HideZfTBTool": HideZfTBTool = configValue == "1"; break;
        case "GCMCSubLength": GCMCSubLength = int.Parse( configValue ); break;
        case "IsUseSignType": IsUseSignType = configValue == "1"; break;
        case "EnableIWebNetThread": EnableIWebNetThread = configValue == "1"; break;
        case "IsPreSignValid": IsPreSignValid = configValue == "1"; break;
        case "IsNoNeedRLCompany": IsNoNeedRLCompany = configValue == "1"; break;
        case "IfRecordUserPwd": IfRecordUserPwd = configValue == "1"; break;
        case "HideSignCheck": HideSignCheck = configValue == "1"; break;
        case "ZJYInterfaceUrl": ZJYInterfaceUrl = configValue; break;
        case "KszjExt": KszjExt = configValue; break;
        case "BQ_ExchangeVIPUrl": BQ_ExchangeVIPUrl = configValue; break;
        case "UnionCenferNodeName": UnionCenferNodeName = configValue; break;
        case "IfImportHistory": IfImportHistory = configValue == "1"; break;
        case "IsPreviewBsShowSign": IsPreviewBsShowSign = configValue == "1"; break;
        case "IfHideCADUrlShowCtl": IfHideCADUrlShowCtl = configValue == "1"; break;
        case "IfUsePopplerPdfSign": IfUsePopplerPdfSign = configValue == "1"; break;
        case "IfIntelligentCheck": IfIntelligentCheck = configValue == "1"; break;
        case "CP_CalculateUrl": CP_CalculateUrl = configValue; break;
        case "IntelligentAuthcode": IntelligentAuthcode = configValue; break;
        case "IsUseCacheInfo": IsUseCacheInfo = configValue == "1"; break;
        case "IsNotShowRegister": IsNotShowRegister = configValue == "1"; break;
        // An empty value maps to 0 so the property never holds an empty string from this row.
        case "PreSmartSignType": PreSmartSignType = string.IsNullOrEmpty( configValue ) ? "0" : configValue; break;
        case "H5PreSmartSignUrl": H5PreSmartSignUrl = configValue; break;
        case "WXServiceAddress": WXServiceAddress = configValue; break;
        case "IsNoNeedSelectPlatform": IsNoNeedSelectPlatform = configValue == "1"; break;
        case "IsNoShowBindComReadCA": IsNoShowBindComReadCA = configValue == "1"; break;
        case "SignImgageResizeBaseWidth": SignImgageResizeBaseWidth = configValue; break;
        case "IsNoNetShowDel": IsNoNetShowDel = configValue == "1"; break;
        case "TimeoutSecond": TimeoutSecond = Convert.ToInt32( configValue ); break;
        case "IfShowKZJCheckItem": IfShowKZJCheckItem = configValue == "1"; break;
        case "SmartSignDefaultSignPositions": SmartSignDefaultSignPositions = configValue; break;
        case "bSmartSignNoRepeat": bSmartSignNoRepeat = configValue == "1"; break;
        case "SmartSignIsNotEnterPassWord": SmartSignIsNotEnterPassWord = configValue == "1"; break;
        case "BSIntelligentCheckUrl": BSIntelligentCheckUrl = configValue; break;
        case "BQ_filecomparison": BQ_filecomparison = configValue; break;
        case "BSShowChooseArea": BSShowChooseArea = configValue == "1"; break;
        case "IsNeedconsume": IsNeedconsume = configValue == "1"; break;
        case "IsUseWebViewTwo": IsUseWebViewTwo = configValue == "1"; break;
        case "ZBFileBAUrl": ZBFileBAUrl = configValue; break;
        case "GSZGWebSocketLoadUrl": GSZGWebSocketLoadUrl = configValue; break;
        case "SmartSignSingleSign": SmartSignSingleSign = configValue == "1"; break;
        case "EpSimilarityUrl": EpSimilarityUrl = configValue; break;
        case "EpSimilarityAppKey": EpSimilarityAppKey = configValue; break;
        case "EpSimilarityAppSecret": EpSimilarityAppSecret = configValue; break;
        case "MinonorCloudUrl": MinonorCloudUrl = configValue; break;
        case "QBDllVersionCheckIsNeedEncrypt": QBDllVersionCheckIsNeedEncrypt = configValue == "1"; break;
        case "IsNeedMultiFilesAndByTech": IsNeedMultiFilesAndByTech = configValue == "1"; break;
        case "SimpleToolIsNeedUploadYW": SimpleToolIsNeedUploadYW = configValue == "1"; break;
        case "SimpleToolIsNeedJianGuanSign": SimpleToolIsNeedJianGuanSign = configValue == "1"; break;
        case "HBJHBImportZBFileSuffix": HBJHBImportZBFileSuffix = configValue; break;
      }
    }
  }

  /// <summary>
  /// 读取Frame_Config表
  /// </summary>
  public DataView GetFrameConfig()
  {
    // Opens the database, runs the query and closes the connection before returning. InitFromDB
    // walks every row, while SetConfigByLevel and GetIsSupportExe narrow the returned view with
    // RowFilter on ConfigName.
    DB db = new DB( FilePath, DB_ProjectPassword, DB_ProviderType );
    string sql = "select ConfigName,ConfigValue from Frame_Config";
    DataView dvConfig = db.ExecuteDataView( sql, null );
    db.CloseConn();
    return dvConfig;
  }

  /// <summary>
  /// 获取开标信息配置
  /// </summary>
  public DataView GetKaiBiaoInfo( string Area, string DQInfo, string BDType, string XMType, string UseZBTempCode = "", CompareType compareType = CompareType.None )
  {
    DB db = new DB( FilePath, DB_ProjectPassword, DB_ProviderType );
    // The template code is looked up in AllowFBList, and its TempType decides which query supplies
    // the opening-info rows; an empty or unknown code yields no TempType.
    string tempType = db.ExecuteToString( "select TempType from AllowFBList where FBCode=@FBCode", new { FBCode = UseZBTempCode } );
    DataView dvKaiBiao;
    if ( string.IsNullOrEmpty( tempType ) )
    {
      // Without a TempType, the template code itself is tried as the BiaoDuanType value.
      dvKaiBiao = db.ExecuteDataView( "select * from KaiBiaoInfo where BiaoDuanType=@BiaoDuanType order by id", new { BiaoDuanType = UseZBTempCode } );
    }
    else
    {
      // A TempType of None means the template has no opening-info rows: an empty view is returned
      // at once, skipping every fallback and the compare filter below.
      if ( tempType.Equals( "None" ) )
        return new DataTable().DefaultView;
      // Mutipule limits the TempType rows to the current Area; any other TempType text is matched
      // on its own, regardless of area.
      if ( tempType.Equals( "Mutipule" ) )
        dvKaiBiao = db.ExecuteDataView( "select * from KaiBiaoInfo where SoftWare=@SoftWare and TempType=@TempType order by id", new { SoftWare = Area, TempType = tempType } );
      else
        dvKaiBiao = db.ExecuteDataView( "select * from KaiBiaoInfo where TempType=@TempType order by id", new { TempType = tempType } );
    }

    // Records that the rows came from the template's own TempType; only in that case is the
    // prequalification rewrite below skipped.
    bool isTempTypeConfig = false;
    if ( !string.IsNullOrEmpty( tempType ) && dvKaiBiao.Count > 0 )
      isTempTypeConfig = true;

    // Fallback chain while the view is still empty: file area (DQInfo) with section type and
    // project type, then the software Area with the same pair, then Area with an empty or null
    // DataType, then Area with any DataType. Example: with no row for DQInfo but rows for Area and
    // BDType with no DataType, the third query supplies them.
    if ( dvKaiBiao.Count == 0 )
      dvKaiBiao = db.ExecuteDataView( "select * from KaiBiaoInfo where SoftWare=@SoftWare and BiaoDuanType=@BiaoDuanType and DataType=@DataType order by id", new { SoftWare = DQInfo, BiaoDuanType = BDType, DataType = XMType } );
    if ( dvKaiBiao.Count == 0 )
      dvKaiBiao = db.ExecuteDataView( "select * from KaiBiaoInfo where SoftWare=@SoftWare and BiaoDuanType=@BiaoDuanType and DataType=@DataType  order by id", new { SoftWare = Area, BiaoDuanType = BDType, DataType = XMType } );
    if ( dvKaiBiao.Count == 0 )
      dvKaiBiao = db.ExecuteDataView( "select * from KaiBiaoInfo where SoftWare=@SoftWare and BiaoDuanType=@BiaoDuanType and (datatype='' or datatype is null)  order by id", new { SoftWare = Area, BiaoDuanType = BDType } );
    if ( dvKaiBiao.Count == 0 )
      dvKaiBiao = db.ExecuteDataView( "select * from KaiBiaoInfo where SoftWare=@SoftWare and BiaoDuanType=@BiaoDuanType order by id", new { SoftWare = Area, BiaoDuanType = BDType } );
    if ( dvKaiBiao.Count == 0 )
      dvKaiBiao = db.ExecuteDataView( "select * from KaiBiaoInfo where SoftWare=@SoftWare and BiaoDuanType=@BiaoDuanType order by id", new { SoftWare = Area, BiaoDuanType = BDType } );

    //资格预审只保留投标人名称
    if ( TBContext.Instance.ProjectFileInfo.CurrentProject.IsZGYS == 1 && !isTempTypeConfig )
    {
      // For a prequalification project whose rows did not come from a TempType, all rows are
      // replaced by one bidder-name row with id 1, and that row's other columns stay null. The
      // test reads TBContext.Instance.ProjectFileInfo.CurrentProject, so a current project has to
      // be loaded before this method runs.
      dvKaiBiao.Table.Rows.Clear();
      DataRow row = dvKaiBiao.Table.NewRow();
      row[ "id" ] = 1;
      row[ "KeyName" ] = "投标人名称";
      row[ "Attribute" ] = "sys_TBDW";
      row[ "KeyType" ] = "Tbdw";
      dvKaiBiao.Table.Rows.Add( row );
    }

    // Keeps rows whose IsCompareQDorTBH text equals the numeric compare type or 3, so rows marked
    // 3 apply to every compare type. Example: a compareType whose value is 1 gives the filter
    // IsCompareQDorTBH in ('1','3').
    if ( compareType != CompareType.None )
      dvKaiBiao.RowFilter = "IsCompareQDorTBH in ('" + ( (int)compareType ).ToString() + "','3')";

    db.CloseConn();
    return dvKaiBiao;
  }

  public DataView GetKaiBiaoInfoByID( string id )
  {
    DB db = new DB( FilePath, DB_ProjectPassword, DB_ProviderType );
    // Filters by the id text exactly as given; an unknown id gives an empty view.
    DataView dvKaiBiao = db.ExecuteDataView( "select * from KaiBiaoInfo where id=@id", new { id = id } );
    db.CloseConn();
    return dvKaiBiao;
  }

  public string GetKaiBiaoInfoByID( string id, string keyName )
  {
    DataView dvKaiBiao = GetKaiBiaoInfoByID( id );
    // An unknown id and an unknown keyName both give an empty string, so a misspelled column name
    // looks the same as a missing row.
    if ( dvKaiBiao.Count > 0 && dvKaiBiao.Table.Columns.Contains( keyName ) )
      return dvKaiBiao[ 0 ][ keyName ].ToString();
    return "";
  }

  /// <summary>
  /// 获取文件大小限制
  /// </summary>
  public int GetFileSizeLimit( string UseZBTempCode, string DisplayType, string tag = "" )
  {
    DB db = new DB( FilePath, DB_ProjectPassword, DB_ProviderType );
    string fileSize = "";
    // Lookup order: first the template's SizeLimitType group in FileSizeLimit, then a
    // FileSizeLimit row keyed directly by the template code, then the FileSize property, which is
    // 50 unless configured.
    string sizeLimitType = db.ExecuteToString( "Select SizeLimitType from AllowFBList where FBCode=@FBCode", new { FBCode = UseZBTempCode } );
    if ( !string.IsNullOrEmpty( sizeLimitType ) )
      fileSize = db.ExecuteToString( "Select FileSize from FileSizeLimit where DisplayType=@DisplayType and SizeLimitType=@SizeLimitType", new { DisplayType = DisplayType, SizeLimitType = sizeLimitType } );
    if ( string.IsNullOrEmpty( fileSize ) )
      fileSize = db.ExecuteToString( "Select FileSize from FileSizeLimit where DisplayType=@DisplayType and UseZBTempCode=@UseZBTempCode", new { DisplayType = DisplayType, UseZBTempCode = UseZBTempCode } );
    if ( string.IsNullOrEmpty( fileSize ) )
      fileSize = FileSize.ToString();
    db.CloseConn();

    // A value such as 100;200 holds two limits: any non-empty tag other than pdf gets the first
    // (100), and pdf gets the second (200). With an empty tag the whole text is parsed, so a
    // two-part value has to be read with a tag, or int.Parse throws.
    if ( !string.IsNullOrEmpty( tag ) && fileSize.Contains( ";" ) )
    {
      if ( tag != "pdf" )
        return int.Parse( fileSize.Split( ';' )[ 0 ] );
      return int.Parse( fileSize.Split( ';' )[ 1 ] );
    }
    return int.Parse( fileSize );
  }

  /// <summary>
  /// 获取文件选择框的筛选条件
  /// </summary>
  public string GetFileFilter( string UseZBTempCode, string DisplayType )
  {
    string fileFilter = "";
    DB db = new DB( FilePath, DB_ProjectPassword, DB_ProviderType );
    // FileFilterType comes from the template's AllowFBList row through GetConfigFromFBList, which
    // opens its own connection; without it the result stays empty.
    string fileFilterType = GetConfigFromFBList( "FileFilterType", UseZBTempCode );
    if ( !string.IsNullOrEmpty( fileFilterType ) )
    {
      try
      {
        fileFilter = db.ExecuteToString( "Select FileFilter from FileFilterInfo where DisplayType=@DisplayType and FileFilterType=@FileFilterType", new { DisplayType = DisplayType, FileFilterType = fileFilterType } );
        // Builds an open-file-dialog filter of the form description|patterns. Example: *.pdf;*.doc
        // becomes 支持文件类型(*.pdf,*.doc)|*.pdf;*.doc. Query errors are swallowed and leave the filter
        // empty.
        if ( !string.IsNullOrEmpty( fileFilter ) )
          fileFilter = "支持文件类型(" + fileFilter.Replace( ";", "," ) + ")|" + fileFilter;
      }
      catch
      {
      }
    }
    db.CloseConn();
    return fileFilter;
  }

  /// <summary>
  /// 按地区和模板重新读取基础库配置
  /// </summary>
  public void ReloadBasinInfo( string DQInfo, string UseZBTempCode = "" )
  {
    // An area missing from DQBasicInfo is treated as a change of administrative division, and its
    // area-level settings are skipped below.
    string areaId = new DB( FilePath, DB_ProjectPassword, DB_ProviderType ).ExecuteToString( "select id from DQBasicInfo where SoftWare=@SoftWare", new { SoftWare = DQInfo } );
    XiaQuChanged = false;
    if ( string.IsNullOrEmpty( areaId ) )
      XiaQuChanged = true;

    // A bare instance whose field initializers serve as defaults. Its constructor repeats the file
    // check, but it never reads Frame_Config.
    BasicDB defaultBasic = new BasicDB();
    // Step one resets every PropertyDictionary key to its default, so nothing from a previous area
    // or template survives. The default comes from the m_ field of the same name on defaultBasic;
    // keys without such a field fall back to GetConfigRealValue's empty-value rules.
    foreach ( KeyValuePair<string, ConfigLevel> item in PropertyDictionary )
    {
      SetConfigByLevel( item.Key, item.Key, ConfigLevel.Initial, UseZBTempCode, null, null, defaultBasic );
    }
    // Step two reapplies Frame_Config to all properties, so keys that have no area or template
    // value end with the Frame_Config value.
    InitFromDB();
    // Captured after Frame_Config but before the area row, so XiaQuChanged compares the
    // Frame_Config code with the area's. Example: Frame_Config A and area row B sets the flag; an
    // empty area column leaves A, and the flag stays false.
    string oldXiaQuCode = XiaQuCode;

    // Built and initialised even when areaId is empty; the Template keys below still index it in
    // that case.
    CommonDataRow2<SoftBasicInfo> areaRow = new CommonDataRow2<SoftBasicInfo>( "DQBasicInfo", new DataField( "ID", typeof( string ), areaId ), FilePath, DB_ProjectPassword, DB_ProviderType );
    areaRow.Init();
    if ( !string.IsNullOrEmpty( areaId ) )
    {
      // These properties take area columns whose names differ from the property names, and only
      // when the area exists. ShowZhiLiaoIP and FileFilter are also Template keys, so the loop
      // below can still replace them with same-named columns or the template row.
      SetConfigByLevel( "ShowZhiLiaoIP", "WebServiceIP1", ConfigLevel.Area, UseZBTempCode, areaRow );
      SetConfigByLevel( "UploadJudgeIP", "WebServiceIP2", ConfigLevel.Area, UseZBTempCode, areaRow );
      SetConfigByLevel( "SoftWareAreaName", "SoftWareName", ConfigLevel.Area, UseZBTempCode, areaRow );
      SetConfigByLevel( "FileFilter", "FileSuffix", ConfigLevel.Area, UseZBTempCode, areaRow );
      SetConfigByLevel( "PdfDisplayCode", "PDF显示码", ConfigLevel.Area, UseZBTempCode, areaRow );
      // The area's PDF opening code goes into both the original and the working value, matching
      // InitFromDB's pairing.
      SetConfigByLevel( "OrgPdfOpenType", "PDF打开方式", ConfigLevel.Area, UseZBTempCode, areaRow );
      SetConfigByLevel( "PdfOpenType", "PDF打开方式", ConfigLevel.Area, UseZBTempCode, areaRow );
    }

    foreach ( KeyValuePair<string, ConfigLevel> item in PropertyDictionary )
    {
      // With no area row only Area-level keys are skipped; Template keys still read the row object
      // built from the empty id and then the template row.
      if ( string.IsNullOrEmpty( areaId ) && item.Value == ConfigLevel.Area )
        continue;
      SetConfigByLevel( item.Key, item.Key, item.Value, UseZBTempCode, areaRow );
    }

    if ( oldXiaQuCode != XiaQuCode )
      XiaQuChanged = true;

    // Runs last so that the CAModeType left by the area and template layers decides whether
    // PdfOpenType is replaced by BZT_PdfOpenType.
    ReloadBasicInfoExt();
  }

  /// <summary>
  /// 分步制作时重新读取相关配置
  /// </summary>
  public void ReloadBasicInfoOnStepNew( string DQInfo, string UseZBTempCode = "" )
  {
    // Frame_Config is read once and filtered per property inside SetConfigByLevel instead of
    // running InitFromDB, so properties outside PropertyStepNew keep their current values.
    DataView dvConfig = GetFrameConfig();
    // Stays null during the first loop, because the Initial and Frame levels never touch the row.
    CommonDataRow2<SoftBasicInfo> areaRow = null;
    BasicDB defaultBasic = new BasicDB();
    foreach ( string propertyName in PropertyStepNew )
    {
      SetConfigByLevel( propertyName, propertyName, ConfigLevel.Initial, UseZBTempCode, areaRow, dvConfig, defaultBasic );
      // Default first, then Frame_Config, so a name with no Frame_Config row ends at its default.
      // Example: AppKey has no m_AppKey field, so it is reset to an empty string and keeps that
      // unless Frame_Config has an AppKey row.
      SetConfigByLevel( propertyName, propertyName, ConfigLevel.Frame, UseZBTempCode, areaRow, dvConfig );
    }

    // Without an area code the method stops here; neither XiaQuChanged nor ReloadBasicInfoExt is
    // touched, unlike in ReloadBasinInfo.
    if ( string.IsNullOrEmpty( DQInfo ) )
      return;

    string areaId = new DB( FilePath, DB_ProjectPassword, DB_ProviderType ).ExecuteToString( "select id from DQBasicInfo where SoftWare=@SoftWare", new { SoftWare = DQInfo } );
    areaRow = new CommonDataRow2<SoftBasicInfo>( "DQBasicInfo", new DataField( "ID", typeof( string ), areaId ), FilePath, DB_ProjectPassword, DB_ProviderType );
    areaRow.Init();
    foreach ( KeyValuePair<string, ConfigLevel> item in PropertyDictionary )
    {
      // Only the step names are re-layered, each at the level PropertyDictionary assigns it; every
      // PropertyStepNew name is a dictionary key, so none is left without a level.
      if ( !PropertyStepNew.Contains( item.Key ) )
        continue;
      if ( string.IsNullOrEmpty( areaId ) && item.Value == ConfigLevel.Area )
        continue;
      SetConfigByLevel( item.Key, item.Key, item.Value, UseZBTempCode, areaRow );
    }
  }

  /// <summary>
  /// 按配置级别给属性赋值
  /// </summary>
  private void SetConfigByLevel( string PropertyName, string DBConfigName, ConfigLevel configLevel, string UseZBTempCode, CommonDataRow2<SoftBasicInfo> oRow, DataView dvConfig = null, BasicDB basic = null )
  {
    // Looks up a public property by its exact name; a name with no such property is ignored
    // silently, so a misspelled entry in PropertyDictionary or PropertyStepNew simply has no
    // effect.
    PropertyInfo property = GetType().GetProperty( PropertyName );
    if ( property == null )
      return;

    switch ( configLevel )
    {
      case ConfigLevel.Frame:
        {
          // Needs dvConfig, which only ReloadBasicInfoOnStepNew passes. The filter stays on the
          // view after the call and is replaced by the next call.
          dvConfig.RowFilter = "ConfigName='" + DBConfigName + "'";
          if ( dvConfig.Count > 0 )
          {
            string configValue = new CryptData().DeCode( dvConfig[ 0 ][ "ConfigValue" ].ToString(), DBConfigName );
            property.SetValue( this, GetConfigRealValue( property.PropertyType, configValue ) );
          }
          break;
        }
      case ConfigLevel.Area:
        {
          // Needs a row object; a null or empty column leaves the property as it was, so area data
          // can add values but never blank one out.
          if ( oRow[ DBConfigName ] != null && !string.IsNullOrEmpty( oRow[ DBConfigName ].ToString() ) )
            property.SetValue( this, GetConfigRealValue( property.PropertyType, oRow[ DBConfigName ].ToString() ) );
          break;
        }
      case ConfigLevel.Template:
        {
          // The Template level reads the area row's column of the same name first, then lets a
          // non-empty AllowFBList value for the template code override it. Example: area AppKey x
          // with template AppKey y gives y; an empty template cell leaves x. GetConfigFromFBList
          // reloads AllowFBList on each call.
          if ( oRow[ DBConfigName ] != null && !string.IsNullOrEmpty( oRow[ DBConfigName ].ToString() ) )
            property.SetValue( this, GetConfigRealValue( property.PropertyType, oRow[ DBConfigName ].ToString() ) );
          string templateValue = GetConfigFromFBList( DBConfigName, UseZBTempCode );
          if ( !string.IsNullOrEmpty( templateValue ) )
            property.SetValue( this, GetConfigRealValue( property.PropertyType, templateValue ) );
          break;
        }
      case ConfigLevel.Initial:
        {
          // Reads the m_ field of the same name from the bare instance, public fields such as
          // m_BZT_AppName included. Example: m_FileSize 50 gives 50; m_CentralizedConfiguration
          // false gives the text False, which GetConfigRealValue turns back into false; AppKey has
          // no m_AppKey field, so it gets an empty string.
          FieldInfo field = basic.GetType().GetField( "m_" + PropertyName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic );
          string defaultValue = "";
          if ( field != null && field.GetValue( basic ) != null )
            defaultValue = field.GetValue( basic ).ToString();
          property.SetValue( this, GetConfigRealValue( property.PropertyType, defaultValue ) );
          break;
        }
    }
  }

  /// <summary>
  /// 将配置值转换为属性类型的值
  /// </summary>
  private object GetConfigRealValue( Type PropertyType, string DBConfigValue )
  {
    // Strings pass through unchanged, empty ones included.
    if ( PropertyType == typeof( string ) )
      return DBConfigValue;
    if ( PropertyType == typeof( bool ) )
    {
      // Empty means false. Besides 1, the text True is accepted because the Initial level passes
      // the ToString of a bool field; lowercase true is not accepted.
      if ( string.IsNullOrEmpty( DBConfigValue ) )
        DBConfigValue = "0";
      return DBConfigValue == "1" || DBConfigValue.Equals( "True" );
    }
    // Empty means 0; any other non-numeric text makes int.Parse throw, which aborts the rest of
    // the reload.
    if ( PropertyType == typeof( int ) )
    {
      if ( string.IsNullOrEmpty( DBConfigValue ) )
        DBConfigValue = "0";
      return int.Parse( DBConfigValue );
    }
    if ( PropertyType == typeof( EpCAModeType ) )
    {
      // An empty CA mode becomes the enum member whose value is 1, not the _camodetype
      // initializer.
      if ( string.IsNullOrEmpty( DBConfigValue ) )
        DBConfigValue = "1";
      return Enum.Parse( typeof( EpCAModeType ), DBConfigValue );
    }
    // Other property types receive the raw text, and SetValue then rejects it unless the property
    // can hold a string.
    return DBConfigValue;
  }

  public void ReloadBasicInfoExt()
  {
    // After a reload, a CAModeType equal to the member checked here makes BZT_PdfOpenType the
    // working PdfOpenType, while OrgPdfOpenType is left alone.
    if ( CAModeType == EpCAModeType.标证通 )
      PdfOpenType = BZT_PdfOpenType;
  }

  public DataView SoftWameAreaInfo( string DQInfo = "" )
  {
    DB db = new DB( FilePath, DB_ProjectPassword, DB_ProviderType );
    DataView dvArea = null;
    // An empty DQInfo returns every area row; otherwise only rows whose SoftWare equals it are
    // returned, so an empty view means the area is unknown.
    if ( string.IsNullOrEmpty( DQInfo ) )
      dvArea = db.ExecuteDataView( "select * from DQBasicInfo", null );
    else
      dvArea = db.ExecuteDataView( "select * from DQBasicInfo where SoftWare=@SoftWare", new { SoftWare = DQInfo } );
    return dvArea;
  }

  public DataView OpenFBList()
  {
    DB db = new DB( FilePath, DB_ProjectPassword, DB_ProviderType );
    try
    {
      // Any query error gives an empty view instead of an exception, and the connection is closed
      // either way; GetConfigFromFBList and GetIsSupportExe then treat the template list as empty.
      return db.ExecuteDataView( "select * from AllowFBList", null );
    }
    catch
    {
      return new DataView();
    }
    finally
    {
      db.CloseConn();
    }
  }

  public string GetBasinConfig( string configName, string orgConfigVal, string UseZBTempCode, CommonDataRow2<SoftBasicInfo> oRow )
  {
    // Template first, then the area row column, then the caller's own value. Example: an empty
    // template cell with area value a and orgConfigVal o gives a; if the area value is empty too,
    // the result is o.
    string configValue = GetConfigFromFBList( configName, UseZBTempCode );
    if ( string.IsNullOrEmpty( configValue ) && oRow[ configName ] != null )
      configValue = oRow[ configName ].ToString();
    if ( string.IsNullOrEmpty( configValue ) )
      configValue = orgConfigVal;
    return configValue;
  }

  public string GetConfigFromFBList( string configName, string UseZBTempCode )
  {
    DataView dvFBList = OpenFBList();
    // The template code is quoted into a RowFilter, so an empty code matches rows with an empty
    // FBCode. A missing column or empty cell returns an empty string, so callers cannot tell an
    // unset value from an absent template.
    dvFBList.RowFilter = "FBCode='" + UseZBTempCode + "'";
    if ( dvFBList.Count > 0 && dvFBList.Table.Columns.Contains( configName ) && !string.IsNullOrEmpty( dvFBList[ 0 ][ configName ].ToString() ) )
      return dvFBList[ 0 ][ configName ].ToString();
    return "";
  }

  public DataView GetSoftWares()
  {
    DB db = new DB( FilePath, DB_ProjectPassword, DB_ProviderType );
    try
    {
      // Any query error gives an empty view; the connection is closed in either case.
      return db.ExecuteDataView( "select SoftWare from DQBasicInfo", null );
    }
    catch
    {
      return new DataView();
    }
    finally
    {
      db.CloseConn();
    }
  }

  public DataView GetFileSuffixs()
  {
    DB db = new DB( FilePath, DB_ProjectPassword, DB_ProviderType );
    try
    {
      // Supplies SoftWare, SoftWareName and FileSuffix for GetAllFileFilter; errors give an empty
      // view, and then only the current suffix's patterns are built.
      return db.ExecuteDataView( "select SoftWare,SoftWareName,FileSuffix from DQBasicInfo", null );
    }
    catch
    {
      return new DataView();
    }
    finally
    {
      db.CloseConn();
    }
  }

  /// <summary>
  /// 拼接所有地区的文件后缀筛选条件
  /// </summary>
  public string GetAllFileFilter( string[] endFilter, bool IsUnJMFile = true, string areaName = "" )
  {
    // Starts from the current FileFilter suffix; the suffixes of the other areas are appended
    // afterwards.
    string suffix = FileFilter;
    string allFilter = "";
    foreach ( string end in endFilter )
    {
      // An empty current suffix adds nothing in this pass, but area suffixes are still appended
      // below.
      if ( string.IsNullOrEmpty( suffix ) )
        continue;
      if ( end.Equals( "TF" ) || end.Equals( "SF" ) )
      {
        // TF and SF ends get two patterns each. The short form drops the first character when the
        // suffix contains a dot, which assumes the dot comes first. Example: suffix .abc with
        // IsUnJMFile true gives *.nabcTF;*.ntabcTF; and with false gives *.abcTF;*.tabcTF;.
        string shortSuffix = suffix.Contains( "." ) ? suffix.Substring( 1 ) : suffix;
        allFilter += IsUnJMFile ? "*.n" + shortSuffix + end + ";*.nt" + shortSuffix + end + ";" : "*" + suffix + end + ";*.t" + shortSuffix + end + ";";
      }
      else
      {
        // Any other end gets one pattern; example: .abc with ZF gives *.abcZF;.
        allFilter = allFilter + "*" + suffix + end + ";";
      }
    }

    DataView dvSuffix = GetFileSuffixs();
    // With an area name only that area's suffix is added; if the area is unknown, the result holds
    // just the patterns for the current suffix.
    if ( !string.IsNullOrEmpty( areaName ) )
    {
      dvSuffix.RowFilter = "SoftWare='" + areaName + "'";
      if ( dvSuffix.Count == 0 )
        return allFilter;
    }

    // Distinct FileSuffix values, so areas that share a suffix add it only once.
    DataTable suffixTable = dvSuffix.Count == 0 ? new DataTable() : dvSuffix.ToTable( true, "FileSuffix" );
    foreach ( DataRow row in suffixTable.Rows )
    {
      // Skips empty suffixes and the one FileFilter already covered, so no pattern is emitted
      // twice for the same suffix.
      if ( string.IsNullOrEmpty( row[ "FileSuffix" ].ToString() ) || row[ "FileSuffix" ].ToString().Equals( FileFilter ) )
        continue;
      suffix = row[ "FileSuffix" ].ToString();
      foreach ( string end in endFilter )
      {
        if ( end.Equals( "TF" ) || end.Equals( "SF" ) )
        {
          string shortSuffix = suffix.Contains( "." ) ? suffix.Substring( 1 ) : suffix;
          allFilter += IsUnJMFile ? "*.n" + shortSuffix + end + ";*.nt" + shortSuffix + end + ";" : "*" + suffix + end + ";*.t" + shortSuffix + end + ";";
        }
        else
        {
          allFilter = allFilter + "*" + suffix + end + ";";
        }
      }
    }
    // The result ends with a semicolon; example: *.abcZF;*.xyzZF; for two suffixes.
    return allFilter;
  }

  public DataView GetSXFKBInfo( string UseZBTempCode )
  {
    DB db = new DB( FilePath, DB_ProjectPassword, DB_ProviderType );
    string sql = "select * from XFKBInfo where UseZBTempCode=@UseZBTempCode";
    // Returns every XFKBInfo row for the template code, or an empty view when there is none.
    DataView dvInfo = db.ExecuteDataView( sql, new { UseZBTempCode = UseZBTempCode } );
    db.CloseConn();
    return dvInfo;
  }

  public DataView GetSaveItems( string UseZBTempCode )
  {
    DB db = new DB( FilePath, DB_ProjectPassword, DB_ProviderType );
    try
    {
      // Two queries on one connection: first the template's SaveItemsType, then the SaveItems rows
      // of that type; any exception returns an empty view.
      string saveItemsType = db.ExecuteToString( "Select SaveItemsType from AllowFBList where FBCode=@FBCode", new { FBCode = UseZBTempCode } );
      return db.ExecuteDataView( "select * from SaveItems where SaveItemsType=@SaveItemsType", new { SaveItemsType = saveItemsType } );
    }
    catch
    {
      return new DataView();
    }
    finally
    {
      db.CloseConn();
    }
  }

  #endregion

  #region 地区资源

  public static string GetSoftWareArea( string Area, DataView dvAreaSouse )
  {
    string areaCode = "";
    // Tries the short name first and the full name second, returning the AreaCode of the first
    // match or an empty string. The RowFilter stays set on the caller's view afterwards.
    dvAreaSouse.RowFilter = "AreaSmallName='" + Area + "'";
    if ( dvAreaSouse.Count > 0 )
    {
      areaCode = dvAreaSouse[ 0 ][ "AreaCode" ].ToString();
    }
    else
    {
      dvAreaSouse.RowFilter = "AreaName='" + Area + "'";
      if ( dvAreaSouse.Count > 0 )
        areaCode = dvAreaSouse[ 0 ][ "AreaCode" ].ToString();
    }
    return areaCode;
  }

  public static string GetSoftWareName( string AreaCode, DataView dvAreaSouse )
  {
    string areaName = "";
    // Prefers the short name and falls back to the full name when the short name is empty; an
    // unknown code gives an empty string.
    dvAreaSouse.RowFilter = "AreaCode='" + AreaCode + "'";
    if ( dvAreaSouse.Count > 0 )
    {
      areaName = dvAreaSouse[ 0 ][ "AreaSmallName" ].ToString();
      if ( string.IsNullOrEmpty( areaName ) )
        areaName = dvAreaSouse[ 0 ][ "AreaName" ].ToString();
    }
    return areaName;
  }

  public static string GetPlatFormGuidByCode( string AreaCode )
  {
    // A fresh table is built from the resource on every call, so changing its RowFilter affects no
    // other caller.
    DataView dvAreaSouse = GetdvAreaSouse();
    dvAreaSouse.RowFilter = "AreaCode='" + AreaCode + "'";
    if ( dvAreaSouse.Count == 0 )
      return "";
    // Several areas can share one code. The tie is broken by the full name matching the shared
    // instance's SoftWareArea; if that leaves no rows, the filter reverts and the first row with
    // the code wins.
    if ( dvAreaSouse.Count > 1 )
      dvAreaSouse.RowFilter = "AreaCode='" + AreaCode + "' and AreaName='" + m_instance.SoftWareArea + "'";
    if ( dvAreaSouse.Count == 0 )
      dvAreaSouse.RowFilter = "AreaCode='" + AreaCode + "'";
    return dvAreaSouse[ 0 ][ "PlatFormGuid" ].ToString();
  }

  public static string GetBMByName( string AreaName )
  {
    DataView dvAreaSouse = GetdvAreaSouse();
    // Full name before short name here, the reverse of GetSoftWareArea and
    // GetDetectionToolCodeByAreaName.
    dvAreaSouse.RowFilter = "AreaName='" + AreaName + "'";
    if ( dvAreaSouse.Count == 0 )
      dvAreaSouse.RowFilter = "AreaSmallName='" + AreaName + "'";
    if ( dvAreaSouse.Count == 0 )
      return "";
    return dvAreaSouse[ 0 ][ "AreaBM" ].ToString();
  }

  public static string GetDetectionToolCodeByAreaName( string AreaName )
  {
    DataView dvAreaSouse = GetdvAreaSouse();
    // Short name first, then full name; the result is empty when neither matches.
    dvAreaSouse.RowFilter = "AreaSmallName='" + AreaName + "'";
    if ( dvAreaSouse.Count == 0 )
      dvAreaSouse.RowFilter = "AreaName='" + AreaName + "'";
    if ( dvAreaSouse.Count == 0 )
      return "";
    return dvAreaSouse[ 0 ][ "DetectionToolCode" ].ToString();
  }

  /// <summary>
  /// 从资源中读取地区信息
  /// </summary>
  public static DataView GetdvAreaSouse()
  {
    // All columns are untyped strings; TelPhone is filled but is not read by the lookups in this
    // class.
    DataTable areaTable = new DataTable();
    areaTable.Columns.Add( "AreaSmallName" );
    areaTable.Columns.Add( "AreaCode" );
    areaTable.Columns.Add( "AreaBM" );
    areaTable.Columns.Add( "AreaName" );
    areaTable.Columns.Add( "PlatFormGuid" );
    areaTable.Columns.Add( "DetectionToolCode" );
    areaTable.Columns.Add( "TelPhone" );

    XmlDocument doc = new XmlDocument();
    // The embedded Area resource is parsed on each call, and only Area elements directly under the
    // ArrayOfArea root are read.
    doc.LoadXml( Properties.Resources.Area );
    foreach ( XmlNode node in doc.SelectNodes( "ArrayOfArea/Area" ) )
    {
      DataRow row = areaTable.NewRow();
      row[ "AreaSmallName" ] = GetNodeValue( node, "AreaSmallName" );
      row[ "AreaCode" ] = GetNodeValue( node, "AreaCode" );
      row[ "AreaName" ] = GetNodeValue( node, "AreaName" );
      row[ "PlatFormGuid" ] = GetNodeValue( node, "PlatFormGuid" );
      row[ "AreaBM" ] = GetNodeValue( node, "AreaBM" );
      row[ "DetectionToolCode" ] = GetNodeValue( node, "DetectionToolCode" );
      row[ "TelPhone" ] = GetNodeValue( node, "TelPhone" );
      areaTable.Rows.Add( row );
    }
    return areaTable.DefaultView;
  }

  public static string GetNodeValue( XmlNode node, string NodeName )
  {
    if ( node == null )
      return "";
    // Only direct children are searched, names are compared case-insensitively and the first match
    // wins; a null node or no matching child gives an empty string.
    foreach ( XmlNode child in node.ChildNodes )
    {
      if ( child.Name.ToLower().Equals( NodeName.ToLower() ) )
        return child.InnerText;
    }
    return "";
  }

  /// <summary>
  /// 判断当前工具是否支持该文件
  /// </summary>
  public bool GetIsSupportExe( BasicDB.ProjectInfo FileDQInfo, BasicDB db, bool IsCheckSoftWareArea = false )
  {
    try
    {
      string softWareAreaCode = "";
      string aliasAreaCode = "";
      // The software and alias area codes come from the db argument's Frame_Config, while the
      // template list comes from this instance's OpenFBList.
      DataView dvAreaSouse = GetdvAreaSouse();
      DataView dvConfig = db.GetFrameConfig();
      DataView dvFBList = OpenFBList();

      // Stored names are decoded and then mapped to codes through the area resource; a name with
      // no resource entry gives an empty code.
      dvConfig.RowFilter = "ConfigName='SoftWareArea'";
      if ( dvConfig.Count > 0 )
        softWareAreaCode = GetSoftWareArea( new CryptData().DeCode( dvConfig[ 0 ][ "ConfigValue" ].ToString(), "SoftWareArea" ), dvAreaSouse );

      dvConfig.RowFilter = "ConfigName='AreaAliasName'";
      if ( dvConfig.Count > 0 )
        aliasAreaCode = GetSoftWareArea( new CryptData().DeCode( dvConfig[ 0 ][ "ConfigValue" ].ToString(), "AreaAliasName" ), dvAreaSouse );

      // An empty AllowFBList, including one from a failed read, disables the template check
      // entirely.
      if ( dvFBList.Count != 0 )
      {
        bool needCheckFBCode = true;
        if ( !string.IsNullOrEmpty( NoCheckFBCodeArea ) )
        {
          // NoCheckFBCodeArea holds one code or a ;-separated list, compared with whole-string
          // Equals. Example: A;B exempts B, while a single value A does not exempt AB.
          if ( !NoCheckFBCodeArea.Contains( ";" ) )
          {
            if ( NoCheckFBCodeArea.Equals( FileDQInfo.DQInfo ) )
              needCheckFBCode = false;
          }
          else
          {
            foreach ( string area in NoCheckFBCodeArea.Split( ';' ) )
            {
              if ( area.Equals( FileDQInfo.DQInfo ) )
              {
                needCheckFBCode = false;
                break;
              }
            }
          }
        }
        if ( needCheckFBCode )
        {
          // Outside the exempt areas, a file whose template code is missing from AllowFBList is
          // rejected before any area check.
          dvFBList.RowFilter = "FBCode='" + FileDQInfo.UseZBTempCode + "'";
          if ( dvFBList.Count == 0 )
            return false;
        }
      }

      DataView dvArea = db.SoftWameAreaInfo( FileDQInfo.DQInfo );
      // The file is accepted if its area equals the software's own area (checked only when
      // IsCheckSoftWareArea is set), equals the alias area, or has a row in the db argument's
      // DQBasicInfo.
      if ( ( IsCheckSoftWareArea && FileDQInfo.DQInfo == softWareAreaCode ) || FileDQInfo.DQInfo == aliasAreaCode || dvArea.Count > 0 )
        return true;
      return false;
    }
    catch ( Exception ex )
    {
      // Any exception is logged and treated as not supported.
      Golobal.Log.Error( "全局异常接收", ex );
      return false;
    }
  }

  #endregion

  #region 导航及其他

  public string GetNaviType( string strTemplateCode )
  {
    DB db = new DB( FilePath, DB_ProjectPassword, DB_ProviderType );
    try
    {
      // Errors collapse to an empty navigation type, which GetNaviInfo still queries with.
      return db.ExecuteToString( "select NaviType from AllowFBList where FBCode=@FBCode", new { FBCode = strTemplateCode } );
    }
    catch
    {
      return "";
    }
    finally
    {
      db.CloseConn();
    }
  }

  /// <summary>
  /// 获取导航信息，基础库没有时从菜单资源中读取
  /// </summary>
  public DataView GetNaviInfo( string strTemplateCode )
  {
    string naviType = GetNaviType( strTemplateCode );
    DB db = new DB( FilePath, DB_ProjectPassword, DB_ProviderType );
    try
    {
      // Returns NaviInfo rows for the template's type; only an exception, not an empty result,
      // switches to the menu resource.
      return db.ExecuteDataView( "select * from NaviInfo where NaviType=@NaviType", new { NaviType = naviType } );
    }
    catch
    {
      // Fallback: each NaviItem's Caption, DisplayType and Group attributes are joined with ; into
      // one row. Example: items A and B give NaviName A;B, with the trailing separator trimmed.
      XmlNodeList naviNodes = ResourceHelper.ReadMenuBarXml_From_Resource().SelectNodes( "/ConfigItems/Navis/NaviItem" );
      string naviNames = "";
      string naviDisplayTypes = "";
      string naviGroups = "";
      foreach ( XmlNode node in naviNodes )
      {
        naviNames = naviNames + XmlHelper.getXmlAttribute( node, "Caption" ) + ";";
        naviDisplayTypes = naviDisplayTypes + XmlHelper.getXmlAttribute( node, "DisplayType" ) + ";";
        naviGroups = naviGroups + XmlHelper.getXmlAttribute( node, "Group" ) + ";";
      }
      DataTable naviTable = new DataTable();
      naviTable.Columns.Add( "NaviName" );
      naviTable.Columns.Add( "NaviDisplayType" );
      naviTable.Columns.Add( "NaviGroup" );
      DataRow row = naviTable.NewRow();
      row[ "NaviName" ] = naviNames.TrimEnd( ';' );
      row[ "NaviDisplayType" ] = naviDisplayTypes.TrimEnd( ';' );
      row[ "NaviGroup" ] = naviGroups.TrimEnd( ';' );
      naviTable.Rows.Add( row );
      return naviTable.DefaultView;
    }
    finally
    {
      db.CloseConn();
    }
  }

  /// <summary>
  /// 解析允许的登录方式
  /// </summary>
  public List<ProLoginType> GetAdvancedLoginType()
  {
    List<ProLoginType> loginTypes = new List<ProLoginType>();
    try
    {
      // Values are parsed in stored order, and the list keeps that order; example: 3;4;2;1 gives
      // four entries. A value that fails to parse, such as an empty piece from a trailing ;, stops
      // parsing, but the entries before it are still returned.
      if ( AdvancedLoginType.Contains( ";" ) )
      {
        foreach ( string loginType in AdvancedLoginType.Split( ';' ) )
          loginTypes.Add( (ProLoginType)Enum.Parse( typeof( ProLoginType ), loginType ) );
      }
      else
      {
        loginTypes.Add( (ProLoginType)Enum.Parse( typeof( ProLoginType ), AdvancedLoginType ) );
      }
    }
    catch
    {
    }
    // Never null; an unparsable single value gives an empty list.
    return loginTypes;
  }

  public DataView GetCheckBSInfo()
  {
    try
    {
      DB db = new DB( FilePath, DB_ProjectPassword, DB_ProviderType );
      // Joins each area to its check set through CheckBSType, distinct over the listed columns.
      DataView dvCheck = db.ExecuteDataView( "select distinct CheckBSInfo.SoftWare,CheckBSInfo.SoftWareName,CheckBSInfo.AllZBFilter,CheckBSInfo.AllTBFilter,CheckBSInfo.AllKZJFilter,CheckBSInfo.AllXMType from DQBasicInfo join CheckBSInfo on DQBasicInfo.CheckBSType=CheckBSInfo.CheckBSType", null );
      db.CloseConn();
      return dvCheck;
    }
    catch
    {
      // Returns null on failure, unlike the other queries here, which return an empty view, so
      // callers have to check for null.
      return null;
    }
  }

  public DataView GetPdfOpenTypeSwitch()
  {
    try
    {
      DB db = new DB( FilePath, DB_ProjectPassword, DB_ProviderType );
      DataView dvSwitch = db.ExecuteDataView( "select * from PdfOpenTypeSwitch", null );
      db.CloseConn();
      return dvSwitch;
    }
    catch
    {
      // Returns an empty view on error, so SwitchPdfOpenType then changes nothing.
      return new DataView();
    }
  }

  /// <summary>
  /// 按替换表切换PDF打开方式
  /// </summary>
  public void SwitchPdfOpenType()
  {
    foreach ( DataRowView row in GetPdfOpenTypeSwitch() )
    {
      // Rows are applied in order and each one compares with the current value, so chained rows
      // cascade. Example: rows A to B then B to C turn A into C; in the reverse order A ends as B.
      // The comparison is string.Equals(object), so the cell has to hold string data with
      // identical text.
      if ( PdfOpenType.Equals( row[ "ReplacedPdfOpenType" ] ) )
        PdfOpenType = row[ "NewPdfOpenType" ].ToString();
    }
  }

  #endregion

  /// <summary>
  /// Carries a file's area code (DQInfo) and template code (UseZBTempCode) into GetIsSupportExe.
  /// </summary>
  public class ProjectInfo
  {
    public string DQInfo
    {
      get;
      set;
    }

    public string UseZBTempCode
    {
      get;
      set;
    }
  }
}
}
