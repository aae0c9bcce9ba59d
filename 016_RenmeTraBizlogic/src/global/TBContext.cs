using System;
using System.Collections.Generic;
using System.IO;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.Core.Contracts;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.Core.Enums;
using RenmeTra.Bizlogic.Proxy;

namespace RenmeTra.Bizlogic.@global
{
    /// <summary>
    /// 投标工具上下文：基础库、工程、CA、清单、压缩与文件操作及界面状态
    /// </summary>
    public class TBContext : ITBContext
    {
        private static TBContext m_Instance;

        /// <summary>
        /// 全局上下文（子类可用 Instance = new 子类() 替换）
        /// </summary>
        public static TBContext Instance
        {
            // Created on first read. Assigning replaces the context for every later reader, and
            // assigning null makes the next read build a new TBContext.
            get => m_Instance ?? (m_Instance = new TBContext());
            set => m_Instance = value;
        }

        private IBasicDB m_BasicDB;

        public TBContext()
        {
            // Each sub-context receives this context through Init before it is set on its
            // property.
            var projectFileInfo = new ProjectFileInfo();
            projectFileInfo.Init(this);
            ProjectFileInfo = projectFileInfo;
            var ca = new TBCABase();
            ca.Init(this);
            CAContext = ca;
            var qd = new TBQDBase();
            qd.Init(this);
            QDContext = qd;
            ZtbCaExternalProxy = new ZtbCaExternalProxy2();
            ZtbCaExternalProxy.Init(this);
        }

        #region 事件

        public event EventHandler ChangeCAHandler;
        public event EventHandler DisconnectPipeServerHandler;
        public event EventHandler ShowTopPopMessageHandler;

        /// <summary>
        /// 进度条：初始化、推进和结束都以 ProcessEventArgs 通知（结束时 CurrentVal = MaxVal 且 State = true）
        /// </summary>
        public event Action<ProcessEventArgs> ProcessChanged;

        #endregion

        #region 属性

        /// <summary>
        /// 基础库（首次使用时读取）
        /// </summary>
        public IBasicDB BasicDB
        {
            // Falls back to global.BasicDB.Instance until set. Setting null restores that fallback
            // on the next read.
            get => m_BasicDB ?? (m_BasicDB = global.BasicDB.Instance);
            set => m_BasicDB = value;
        }

        public IProjectFileInfo ProjectFileInfo { get; set; }
        public ITBCABase CAContext { get; set; }
        public ITBQDBase QDContext { get; set; }
        public IHyZhiLiaoManage HyZhiLiaoManage { get; } = new HyZhiLiaoManage();
        /// <summary>
        /// Both return the shared instances, not objects of their own per context.
        /// </summary>
        public IZipFile ZipFile => Common.ZipFile.Instance;
        public IFileOpi FileOpi => Common.FileOpi.Instance;

        /// <summary>
        /// 进程内读取证书信息
        /// </summary>
        public ZtbCaExternalProxy2 ZtbCaExternalProxy { get; set; }

        public string AdvPrjGuid { get; set; }
        public List<VipProductInfo> AllVipProduct { get; set; } = new List<VipProductInfo>();

        /// <summary>
        /// 软件所属地区
        /// </summary>
        public string Area => BasicDB.SoftWareArea;

        public bool CanExpQD { get; set; }
        public string CreateGuid { get; set; }
        public string CurrentDisplayType { get; set; }
        public string CurrentStep { get; set; }
        public string DogNum { get; set; }

        /// <summary>
        /// 当前工程的地区，未打开工程时为软件地区
        /// </summary>
        public string DQInfo => string.IsNullOrEmpty(ProjectFileInfo?.CurrentProject?.AreaName) ? Area : ProjectFileInfo.CurrentProject.AreaName;

        public Dictionary<string, Type> FormTypelst { get; } = new Dictionary<string, Type>();
        public bool IsEnabled { get; set; } = true;
        public bool IsHaveCAZhengShu { get; set; }
        public bool IsNeedBZT { get; set; }
        public bool IsNoZGYS { get; set; }
        public bool IsOpened { get; set; }
        public bool IsReCheckBS { get; set; }
        public bool IsScanCode { get; set; }
        public bool IsShowH5 { get; set; }
        public CAModeSelected IsSelectedEntity { get; set; }
        public bool IsValidVersion { get; set; }
        public MultiQDType MQDType { get; set; }
        public List<HuiYuanCity> PrefectureCityList { get; set; }
        public PrefectureInfo PrefectureInfo { get; set; }
        public PrefecturePlatform PrefecturePlatformInfo { get; set; }

        /// <summary>
        /// 专区接口调用失败（离线）
        /// </summary>
        public bool IfInterfaceFail { get; set; }

        public string ProjectFilePathName { get; set; }
        public string SignatureInfo { get; set; }
        public string TBDW { get; set; }
        public Dictionary<string, Type> ThemeTypelst { get; } = new Dictionary<string, Type>();
        public string ZbFilePathName { get; set; }

        /// <summary>
        /// 招标文件所属平台代码
        /// </summary>
        public string ZBPlatFormCode { get; set; }

        public object recognitionType { get; set; }

        #endregion

        #region 方法

        public void CAChanged()
        {
            ChangeCAHandler?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// 消息中心置顶消息，消息文本作为 sender 传出
        /// </summary>
        public void ShowTopPopMessage(string msg)
        {
            // Handlers must take the text from sender; the event args carry nothing.
            ShowTopPopMessageHandler?.Invoke(msg, EventArgs.Empty);
        }

        public void FireInitProcessBar(string message, int minVal, int MaxVal, ProcessEventArgs.SowType processShowType = ProcessEventArgs.SowType.MainFrame, bool HideCloseBox = false, string batchMsg = "", Type finishState = null)
        {
            // Replaces the shared progress object. IsShowCloseBox is the inverse of HideCloseBox,
            // and CurrentVal starts at minVal.
            m_Process = new ProcessEventArgs
            {
                Message = message,
                minVal = minVal,
                MaxVal = MaxVal,
                CurrentVal = minVal,
                PorcessSowType = processShowType,
                IsShowCloseBox = !HideCloseBox,
                BatchMessage = batchMsg,
                FinshState = finishState,
            };
            // Later notifications pass this same instance, changed in place, so handlers must copy
            // any values they keep.
            ProcessChanged?.Invoke(m_Process);
        }

        /// <summary>
        /// Used by FireDoProcess and FireProcessEnd when no FireInitProcessBar has run yet; MaxVal
        /// is then 100.
        /// </summary>
        private ProcessEventArgs m_Process = new ProcessEventArgs { MaxVal = 100 };

        public void FireDoProcess(string message, decimal CurrentVal, string batchMsg = "", int currentStep = -1, bool state = false)
        {
            m_Process.Message = message;
            // The fraction is cut off, so 42.9 becomes 42. The value is not held within minVal and
            // MaxVal.
            m_Process.CurrentVal = (int)CurrentVal;
            m_Process.BatchMessage = batchMsg;
            m_Process.CurrentStep = currentStep;
            m_Process.State = state;
            ProcessChanged?.Invoke(m_Process);
        }

        public void FireProcessEnd()
        {
            m_Process.CurrentVal = m_Process.MaxVal;
            m_Process.State = true;
            ProcessChanged?.Invoke(m_Process);
        }

        public string GetTitle()
        {
            // SysName "Tool" with D:\p\a.etbp gives "Tool - a". Without a project file, the title
            // is SysName alone.
            string name = string.IsNullOrEmpty(ProjectFilePathName) ? "" : " - " + Path.GetFileNameWithoutExtension(ProjectFilePathName);
            return BasicDB.SysName + name;
        }

        public string ChangeTitle()
        {
            return GetTitle();
        }

        public void CloseProject()
        {
            // A fresh ProjectFileInfo drops the current project, and the QD base is cleared.
            // CAContext and its cached CA state are kept.
            IsOpened = false;
            CanExpQD = false;
            ProjectFilePathName = "";
            ZbFilePathName = "";
            var projectFileInfo = new ProjectFileInfo();
            projectFileInfo.Init(this);
            ProjectFileInfo = projectFileInfo;
            QDContext.qdBase = null;
        }

        /// <summary>
        /// 模板样式随地区包提供，本工具未带样式文件，无需复制
        /// </summary>
        public void CopyTempCtyle()
        {
        }

        /// <summary>
        /// 复制空白工程库（首次使用时由 ProjectTemplate.sql 建立 Template\Project.db3）
        /// </summary>
        public void CopyTemplateDB(string destPath)
        {
            string template = ProjectTemplate.GetTemplateDB();
            // GetFullPath puts a bare file name in the current directory. Otherwise
            // GetDirectoryName would return an empty string, which CreateDirectory rejects.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(destPath)));
            // An existing file at destPath is overwritten.
            File.Copy(template, destPath, true);
        }

        /// <summary>
        /// 加密锁号（Sense4），没有加密锁时为空
        /// </summary>
        public string GetDogNum()
        {
            // Also keeps the number in DogNum.
            DogNum = AlvorioWinLib.Common.Sense4.GetDogNum();
            return DogNum;
        }

        public string GetTime()
        {
            // Local time, 24-hour clock.
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        public string GetTips()
        {
            return BasicDB.SysSupport;
        }

        public bool IsEMPCAType(string CAType)
        {
            // The text must equal the ToString form of BZT_CAType or EBUS_CAType exactly.
            return CAType == BasicDB.BZT_CAType.ToString() || CAType == BasicDB.EBUS_CAType.ToString();
        }

        /// <summary>
        /// 有效期必须检查
        /// </summary>
        public bool IsNeedCheckYXQ()
        {
            return true;
        }

        /// <summary>
        /// 加密锁检查始终要做（与有效期检查相同，不因设置而放过）
        /// </summary>
        public bool IsNeedDog()
        {
            return true;
        }

        /// <summary>
        /// 原始清单文件的文件类型（工程量清单.xml 存为 99）
        /// </summary>
        public List<string> OrgEconFileTypeList()
        {
            return new List<string> { "99" };
        }

        /// <summary>
        /// 招标文件地区名转为基础库地区（空时为软件地区）
        /// </summary>
        public string ReviseAreaName(string AreaName)
        {
            // Any non-empty name is returned unchanged.
            return string.IsNullOrEmpty(AreaName) ? Area : AreaName;
        }

        public bool SaveProject(bool isAutoSave = false)
        {
            // Uses ProjectFilePathName, which CloseProject clears to an empty string.
            return ProjectFileInfo.SaveProject(ProjectFilePathName, isAutoSave);
        }

        #endregion
    }
}
