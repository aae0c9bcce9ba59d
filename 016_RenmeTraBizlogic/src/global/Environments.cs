/*
 * Resolves the folders and files the application reads and writes, all rooted at the process base
 * directory. Paths that depend only on startup state, such as the startup folder, the area folder
 * and the basic database, are worked out on first read and then kept in static fields that nothing
 * here clears. The authentication data that SoftWareAreaPath reads must therefore be loaded before
 * any of them is first used. Paths under the project workspace are rebuilt on every read from
 * TemplatePath, so they follow whichever project TBContext currently has open. Several getters
 * pass their path to DirectoryOpi.Exists with true before returning it.
 */
using RenmeTra.Bizlogic.Common;
using System;
using System.IO;

namespace RenmeTra.Bizlogic.@global
{
    public class Environments
    {
        /// <summary>
        /// These cached values are filled by their getters on the first read while they are null or
        /// empty, and the stored value is returned after that.
        /// </summary>
        private static string _startupPath;
        private static string _basicDBPath;
        private static string _softWareAreaPath;
        private static string _controlHtmlPath;
        private static string _ztbFileViewPath;
        /// <summary>
        /// This field is public and writable from outside, and EpHtmlPath recomputes it only while
        /// it is null, so an assigned empty string is returned unchanged.
        /// </summary>
        public static string _epHtmlPath;
        /// <summary>
        /// ROOT_PATH follows the same rule: any non-null value assigned here, including an empty
        /// one, is returned as is.
        /// </summary>
        public static string _root_PATH;

        public static string StartupPath
        {
            get
            {
                if (string.IsNullOrEmpty(_startupPath))
                {
                    _startupPath = AppDomain.CurrentDomain.BaseDirectory;
                   
                }
                return _startupPath;
            }
        }

        public static string BasicDBPath
        {
            get
            {
                if (string.IsNullOrEmpty(_basicDBPath))
                {
                    // Three locations are tried in order and the first that exists is kept: the
                    // area folder, then the parent of the startup folder, then the startup folder
                    // itself. If none exists, the last candidate is cached anyway, so later reads
                    // return a missing path without probing again.
                    _basicDBPath = Path.Combine(SoftWareAreaPath, "BasicDB", "ZJOpenGC.db3");
                    if (!File.Exists(_basicDBPath))
                    {
                        _basicDBPath = Path.Combine(StartupPath, "..", "BasicDB", "ZJOpenGC.db3");
                    }
                    if (!File.Exists(_basicDBPath))
                    {
                        _basicDBPath = Path.Combine(StartupPath, "BasicDB", "ZJOpenGC.db3");
                    }
                }
                return _basicDBPath;
            }
        }

        public static string SoftWareAreaPath
        {
            get
            {
                if (string.IsNullOrEmpty(_softWareAreaPath))
                {
                    // A blank XiaQuCode falls back to the fixed code 330400. For example, with
                    // XiaQuCode empty and StartupPath C:\App\, the result is C:\App\Area\330400.
                    var xiaqucode = string.IsNullOrWhiteSpace(RenmeTra.Bizlogic.Core.Models.AuthenticationItem.Instance.XiaQuCode) ? "330400" : RenmeTra.Bizlogic.Core.Models.AuthenticationItem.Instance.XiaQuCode;
                    // Only for this application number are two prefecture values mapped to their
                    // own area folders. For example, Prefectureno tool370000397 gives
                    // Area\370000_qy, and any other value keeps the code chosen above.
                    if (RenmeTra.Bizlogic.Core.Models.AuthenticationItem.Instance.ApplicationNo == "ZZ_012_BASIC")
                    {
                        switch (RenmeTra.Bizlogic.Core.Models.AuthenticationItem.Instance.Prefectureno)
                        {
                            case "tool370000397":
                                xiaqucode = "370000_qy";
                                break;
                            case "tool370000401":
                                xiaqucode = "370000_qy2";
                                break;
                            default:
                                break;
                        }
                    }
                    _softWareAreaPath = Path.Combine(StartupPath, "Area", xiaqucode);
                }
                // This call runs on every read, not just the first, so the cached folder is passed
                // to DirectoryOpi.Exists each time.
                DirectoryOpi.Exists(_softWareAreaPath, true);
                return _softWareAreaPath;
            }
        }

        public static string ControlHtmlPath
        {
            get
            {
                if (string.IsNullOrEmpty(_controlHtmlPath))
                {
                    _controlHtmlPath = Path.Combine(StartupPath, "EpHtml", "ControlPage.html");
                }
                return _controlHtmlPath;
            }
        }

        public static string ZTBFileViewPath
        {
            get
            {
                if (string.IsNullOrEmpty(_ztbFileViewPath))
                {
                    // The literal backslash makes the result end with a separator, and EpHtmlPath
                    // does the same.
                    _ztbFileViewPath = Path.Combine(StartupPath, "查看工具\\");
                }
                return _ztbFileViewPath;
            }
        }

        public static string EpHtmlPath
        {
            get
            {
                if (_epHtmlPath == null)
                {
                    _epHtmlPath = Path.Combine(StartupPath, "EpHtml\\");
                }
                return _epHtmlPath;
            }
        }

        public static string ROOT_PATH
        {
            get
            {
                if (_root_PATH == null)
                {
                    // Backslashes become forward slashes, so C:\App\ becomes C:/App/.
                    _root_PATH = StartupPath.Replace("\\", "/");
                }
                return _root_PATH;
            }
        }


        #region 检查工作区目录

        public static string QDHandAreaPath
        {
            get
            {
                // When a list context is loaded, the path comes from that context rather than from
                // the open project.
                if (TBContext.Instance.QDContext.qdBase!=null)
                {
                    return GetQDHandAreaPath();
                }
                // When no project is open, both type parts default to "1", so with XSDCheckArea A
                // the candidate is <area>\Data\A-1-1.
                string dataArea = TBContext.Instance.IsOpened ? TBContext.Instance.ProjectFileInfo.CurrentProject.XMType : "1";//项目类型
                string flowPath = TBContext.Instance.IsOpened ? TBContext.Instance.ProjectFileInfo.CurrentProject.BiaoDuanType : "1";//标段类型
                string areaPath = SoftWareAreaPath + "\\Data\\" + BasicDB.Instance.XSDCheckArea + "-" + dataArea + "-" + flowPath;
                // A missing folder is reported as an empty string rather than null.
                if (!Directory.Exists(areaPath))
                    return "";

                return areaPath;
            }
        }

        /// <summary>
        /// TBContext.Instance.QDContext.qdBase must be non-null, because every candidate
        /// dereferences its context. Candidates run from most to least specific: with the version
        /// folder when QDVersion is set, then without the version, then without AreaName. For
        /// example, if Data\A-1-1\X\V2 is missing but Data\A-1-1\X exists, the latter is chosen.
        /// </summary>
        public static string GetQDHandAreaPath()
        {
            string areaPath = SoftWareAreaPath + "\\Data\\" + TBContext.Instance.QDContext.qdBase.context.XSDCheckArea + "-" + Alvorio.ZTB.QingBiao.AlvoRioQD.infor.XMType + "-" + Alvorio.ZTB.QingBiao.AlvoRioQD.infor.BiaoDuanType + "\\" + Alvorio.ZTB.QingBiao.AlvoRioQD.infor.AreaName;
            if (!string.IsNullOrEmpty(TBContext.Instance.QDContext.qdBase.context.QDVersion))
            {
                areaPath = SoftWareAreaPath + "\\Data\\" + TBContext.Instance.QDContext.qdBase.context.XSDCheckArea + "-" + Alvorio.ZTB.QingBiao.AlvoRioQD.infor.XMType + "-" + Alvorio.ZTB.QingBiao.AlvoRioQD.infor.BiaoDuanType + "\\" + Alvorio.ZTB.QingBiao.AlvoRioQD.infor.AreaName + "\\" + TBContext.Instance.QDContext.qdBase.context.QDVersion;
            }
            if (!Directory.Exists(areaPath))
                areaPath = SoftWareAreaPath + "\\Data\\" + TBContext.Instance.QDContext.qdBase.context.XSDCheckArea + "-" + Alvorio.ZTB.QingBiao.AlvoRioQD.infor.XMType + "-" + Alvorio.ZTB.QingBiao.AlvoRioQD.infor.BiaoDuanType + "\\" + Alvorio.ZTB.QingBiao.AlvoRioQD.infor.AreaName;
            if (!Directory.Exists(areaPath))
                areaPath = SoftWareAreaPath + "\\Data\\" + TBContext.Instance.QDContext.qdBase.context.XSDCheckArea + "-" + Alvorio.ZTB.QingBiao.AlvoRioQD.infor.XMType + "-" + Alvorio.ZTB.QingBiao.AlvoRioQD.infor.BiaoDuanType;
            // A folder that exists but holds no files at its top level is also reported as an
            // empty string. Subfolders alone do not count, because GetFiles does not recurse.
            if (!Directory.Exists(areaPath))
                return "";
            else
            {
                if (Directory.GetFiles(areaPath).Length == 0)
                    return "";
            }

            return areaPath;
        }

        #endregion

        #region 用户临时模版文件区
        private static string m_FileTmpPath;

        public static string FileTmpPath
        {
            get
            {
                if (m_FileTmpPath == null)
                {
                    // This value is cached once and, unlike TemplatePath, does not depend on the
                    // open project.
                    m_FileTmpPath = Path.Combine(Environments.StartupPath, "FileTemp");
                }
                return m_FileTmpPath;
            }
        }

        private static string m_TemplatePath;

        /// <summary>
        /// 标段模版存放位置
        /// </summary>
        public static string TemplatePath
        {
            get
            {
                // The path is rebuilt on each read. With a current project, the GUID is appended
                // to StartupPath\WorkSpace\, giving for example C:\App\WorkSpace\<guid> with no
                // trailing separator. Otherwise the shared FileTmpPath is used, so every path
                // derived from this one then lands under FileTemp. Reading it throws if
                // TBContext.Instance.ProjectFileInfo is null.
                m_TemplatePath = Path.Combine(StartupPath, "WorkSpace\\");
                if (TBContext.Instance.ProjectFileInfo.CurrentProject != null)//当前项目
                {
                    m_TemplatePath += TBContext.Instance.ProjectFileInfo.CurrentProject.CreateGuid;
                }
                else
                {
                    m_TemplatePath = FileTmpPath;
                }
                return m_TemplatePath;
            }
        }

        private static string m_TemplateSavaPath;

        /// <summary>
        /// 数据保存的根目录
        /// </summary>
        public static string TemplateSavaPath
        {
            get
            {
                // Combine inserts the separator that TemplatePath lacks, for example
                // C:\App\WorkSpace\<guid>\saveData\. The HyData, TechDoc, TBInfoLog, Attachment,
                // Intelligent and PaymentOrder folders below are nested under this one.
                m_TemplateSavaPath = Path.Combine(TemplatePath, "saveData\\");
                return m_TemplateSavaPath;
            }
        }
        private static string m_TemplateTmpPath;
        /// <summary>
        /// 数据编辑过渡文件
        /// </summary>
        public static string TemplateTmpPath
        {
            get
            {
                // This folder, like the saveData, temp_TB, tmpKB and tmpTBXml folders, is returned
                // without a DirectoryOpi.Exists call, unlike the unzip, upload and saveData
                // subfolders.
                m_TemplateTmpPath = Path.Combine(TemplatePath, "tmp\\");
                return m_TemplateTmpPath;
            }
        }
        private static string m_TemplateTmpTBPath;
        /// <summary>
        /// 标段模版情况
        /// </summary>
        public static string TemplateTmpTBPath
        {
            get
            {
                m_TemplateTmpTBPath = Path.Combine(TemplatePath, "temp_TB\\");
                return m_TemplateTmpTBPath;
            }
        }
        private static string m_TemplateTmpKBPath;
        /// <summary>
        /// 知识库过渡目录
        /// </summary>
        public static string TemplateTmpKBPath
        {
            get
            {
                m_TemplateTmpKBPath = Path.Combine(TemplatePath, "tmpKB\\");

                return m_TemplateTmpKBPath;
            }
        }
        private static string m_TemplateTmpUnZipPath;

        public static string TemplateTmpUnZipPath
        {
            get
            {
                m_TemplateTmpUnZipPath = Path.Combine(TemplatePath, "tmpUnZip\\");
                DirectoryOpi.Exists(m_TemplateTmpUnZipPath, true);
                return m_TemplateTmpUnZipPath;
            }
        }
        private static string m_TemplateTmpTBXmlPath;
        /// <summary>
        /// 第三方标段xml过渡目录
        /// </summary>
        public static string TemplateTmpTBXmlPath
        {
            get
            {
                m_TemplateTmpTBXmlPath = Path.Combine(TemplatePath, "tmpTBXml\\");

                return m_TemplateTmpTBXmlPath;
            }
        }
        private static string m_TemplateUpTmpPath;
        /// <summary>
        /// 文件上传的压缩包
        /// </summary>
        public static string TemplateUpTmpPath
        {
            get
            {
                m_TemplateUpTmpPath = Path.Combine(TemplatePath, "uptmp\\");
                DirectoryOpi.Exists(m_TemplateUpTmpPath, true);
                return m_TemplateUpTmpPath;
            }
        }
        private static string m_TemplateHyDataPath;

        /// <summary>
        /// 行业资料目录
        /// </summary>
        public static string TemplateHyDataPath
        {
            get
            {
                m_TemplateHyDataPath = Path.Combine(TemplateSavaPath, "HyData\\");
                DirectoryOpi.Exists(m_TemplateHyDataPath, true);
                return m_TemplateHyDataPath;
            }
        }
        private static string m_TemplateTechDocPath;

        /// <summary>
        /// 技术文档目录
        /// </summary>
        public static string TemplateTechDocPath
        {
            get
            {
                m_TemplateTechDocPath = Path.Combine(TemplateSavaPath, "TechDoc\\");
                DirectoryOpi.Exists(m_TemplateTechDocPath, true);
                return m_TemplateTechDocPath;
            }
        }
        private static string m_TemplateTBInfoLogPath;

        /// <summary>
        /// 标段基本信息变更日志记录文档目录
        /// </summary>
        public static string TemplateTBInfoLogPath
        {
            get
            {
                m_TemplateTBInfoLogPath = Path.Combine(TemplateSavaPath, "TBInfoLog\\");
                DirectoryOpi.Exists(m_TemplateTBInfoLogPath, true);
                return m_TemplateTBInfoLogPath;
            }
        }

        private static string m_TemplateAttachmentPath;

        /// <summary>
        /// 附件管理目录
        /// </summary>
        public static string TemplateAttachmentPath
        {
            get
            {
                m_TemplateAttachmentPath = Path.Combine(TemplateSavaPath, "Attachment\\");
                DirectoryOpi.Exists(m_TemplateAttachmentPath, true);
                return m_TemplateAttachmentPath;
            }
        }
        
        
        private static string m_IntelligentPath;

        /// <summary>
        /// 智能审核
        /// </summary>
        public static string IntelligentPath
        {
            get
            {
                m_IntelligentPath = Path.Combine(TemplateSavaPath, "Intelligent\\");
                DirectoryOpi.Exists(m_IntelligentPath, true);
                return m_IntelligentPath;
            }
        }

        private static string m_PaymentOrderPath;

        public static string PaymentOrderPath
        {
            get
            {
                m_PaymentOrderPath = Path.Combine(TemplateSavaPath, "PaymentOrder\\");
                DirectoryOpi.Exists(m_PaymentOrderPath, true);
                return m_PaymentOrderPath;
            }
        }
        private static string m_TempPath;

        public static string TempPath
        {
            get
            {
                // This folder is rooted at StartupPath rather than TemplatePath, so it is shared
                // across projects and is available when none is open.
                m_TempPath = Path.Combine(Environments.StartupPath, "Temp");
                DirectoryOpi.Exists(m_TempPath, true);
                return m_TempPath;
            }
        }

        #endregion

    }
}
