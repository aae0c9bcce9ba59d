using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.Core.Enums;
using System;
using System.Collections.Generic;

namespace RenmeTra.Bizlogic.Core.Contracts
{
    /// <summary>
    /// Shared application state and services passed to each component's Init.
    /// </summary>
    public interface ITBContext
    {
        #region Pipe相关事件

        #region CA切换事件

        /// <summary>
        /// Raised through CAChanged when the CA is switched.
        /// </summary>
        event EventHandler ChangeCAHandler;
        #endregion

        #region 断开pipe服务事件

        /// <summary>
        /// 断开Pipe 服务事件
        /// </summary>
        event EventHandler DisconnectPipeServerHandler;
        #endregion

        #region 消息中心以上事件

        /// <summary>
        /// Raised through ShowTopPopMessage.
        /// </summary>
        event EventHandler ShowTopPopMessageHandler;
        #endregion

        #endregion Pipe相关事件

        #region 属性

        #region DB操作

        /// <summary>
        /// Basic database access.
        /// </summary>
        IBasicDB BasicDB { get; set; }
        #endregion DB操作

        #region 业务逻辑相关

        /// <summary>
        /// Project file store.
        /// </summary>
        IProjectFileInfo ProjectFileInfo { get; set; }
        #endregion 业务逻辑相关

        #region CA操作

        /// <summary>
        /// CA operations.
        /// </summary>
        ITBCABase CAContext { get; set; }
        #endregion CA操作

        #region 清单操作

        /// <summary>
        /// Bill-of-quantities operations.
        /// </summary>
        ITBQDBase QDContext { get; set; }
        #endregion 清单操作


        /// <summary>
        /// Membership material management.
        /// </summary>
        IHyZhiLiaoManage HyZhiLiaoManage { get; }
        #region Body

        /// <summary>
        /// Archive handling.
        /// </summary>
        IZipFile ZipFile { get; }


        /// <summary>
        /// File operations.
        /// </summary>
        IFileOpi FileOpi { get; }

        #region 数据绑定使用

        /// <summary>
        /// Project id used for data binding.
        /// </summary>
        string AdvPrjGuid { get; set; }


        /// <summary>
        /// All VIP products.
        /// </summary>
        List<VipProductInfo> AllVipProduct { get; set; }

        /// <summary>
        /// 全局地区
        /// </summary>
        string Area { get; }

        /// <summary>
        /// 能否导出补偿清单
        /// </summary>
        bool CanExpQD { get; set; }

        /// <summary>
        /// 当前创建的工程编号
        /// </summary>
        string CreateGuid { get; set; }

        /// <summary>
        /// 加载样式
        /// </summary>
        string CurrentDisplayType { get; set; }

        /// <summary>
        /// 当前步骤
        /// </summary>
        string CurrentStep { get; set; }


        /// <summary>
        /// 锁编号
        /// </summary>
        string DogNum { get; set; }

        /// <summary>
        /// 当前定额信息
        /// </summary>
        string DQInfo { get; }

        /// <summary>
        /// Maps each form name to its type.
        /// </summary>
        Dictionary<string, Type> FormTypelst { get; }

        /// <summary>
        /// 是否启用指标菜单
        /// </summary>
        bool IsEnabled { get; set; }

        /// <summary>
        /// 是否有CA证书锁
        /// </summary>
        bool IsHaveCAZhengShu { get; set; }

        /// <summary>
        /// 是否需要本子同
        /// </summary>
        bool IsNeedBZT { get; set; }

        /// <summary>
        /// Flag kept under this name; only a get/set bool is declared.
        /// </summary>
        bool IsNoZGYS { get; set; }

        /// <summary>
        /// 是否已打开工程文件
        /// </summary>
        bool IsOpened { get; set; }

        /// <summary>
        /// 是否能再次检测
        /// </summary>
        bool IsReCheckBS { get; set; }

        /// <summary>
        /// 扫描码
        /// </summary>
        bool IsScanCode { get; set; }

        /// <summary>
        /// 是否选择了CA选择控制
        /// </summary>
        CAModeSelected IsSelectedEntity { get; set; }

        /// <summary>
        /// Tells whether the version is valid.
        /// </summary>
        bool IsValidVersion { get; set; }

        /// <summary>
        /// 清单类别（招标方制作、代理文件制作）
        /// </summary>
        MultiQDType MQDType { get; set; }

        /// <summary>
        /// 市州列表（一个地州对应）(省会城市一个地区多个城市可选择)
        /// </summary>
        List<HuiYuanCity> PrefectureCityList { get; set; }

        /// <summary>
        /// 地州详细信息
        /// </summary>
        PrefectureInfo PrefectureInfo { get; set; }

        /// <summary>
        /// 交易平台详细信息
        /// </summary>
        PrefecturePlatform PrefecturePlatformInfo { get; set; }

        /// <summary>
        /// 打开时的路径
        /// </summary>
        string ProjectFilePathName { get; set; }

        /// <summary>
        /// Signature text for the current user.
        /// </summary>
        string SignatureInfo { get; set; }

        /// <summary>
        /// 投标单位
        /// </summary>
        string TBDW { get; set; }

        /// <summary>
        /// Maps each theme name to its type.
        /// </summary>
        Dictionary<string, Type> ThemeTypelst { get; }

        /// <summary>
        /// 招标文件路径
        /// </summary>
        string ZbFilePathName { get; set; }

        /// <summary>
        /// 业务类型（解析招标文件失败时，使用该业务员类型，只能登录不能安装、升级、续费）
        /// </summary>
        object recognitionType { get; set; }
        #endregion 数据绑定使用

        #endregion Body

        #endregion 属性

        #region 方法

        /// <summary>
        /// 触发CA切换事件
        /// </summary>
        void CAChanged();

        /// <summary>
        /// 推送消息事件执行
        /// </summary>
        void ShowTopPopMessage(string msg);

        /// <summary>
        /// 进度条使用初始化
        /// </summary>
        /// <param name="message">信息</param>
        /// <param name="minVal">最小值</param>
        /// <param name="MaxVal">最大值</param>
        /// <param name="processShowType"></param>
        void FireInitProcessBar(string message, int minVal, int MaxVal, ProcessEventArgs.SowType processShowType = ProcessEventArgs.SowType.MainFrame, bool HideCloseBox = false, string batchMsg = "", Type finishState = null);

        /// <summary>
        /// 进度条使用更新
        /// </summary>
        /// <param name="message">信息</param>
        /// <param name="minVal">当前值</param>
        void FireDoProcess(string message, decimal CurrentVal, string batchMsg = "", int currentStep = -1, bool state = false);

        /// <summary>
        /// 进度条使用处理结束
        /// </summary>
        void FireProcessEnd();

        /// <summary>
        /// Returns the title text.
        /// </summary>
        string ChangeTitle();

        /// <summary>
        /// 关闭工程文件
        /// </summary>
        void CloseProject();

        /// <summary>
        /// 复制模板方法
        /// </summary>
        void CopyTempCtyle();

        /// <summary>
        /// 将模板文件复制到临时目录下
        /// </summary>
        /// <param name="destPath">目标路径</param>
        void CopyTemplateDB(string destPath);

        /// <summary>
        /// Reads the dog number.
        /// </summary>
        string GetDogNum();

        /// <summary>
        /// Returns the time as a string.
        /// </summary>
        string GetTime();

        /// <summary>
        /// Returns the tip text.
        /// </summary>
        string GetTips();

        /// <summary>
        /// Returns the title.
        /// </summary>
        string GetTitle();

        /// <summary>
        /// Tells whether the given CA type string is an EMPCA type.
        /// </summary>
        bool IsEMPCAType(string CAType);

        /// <summary>
        /// Tells whether the validity period must be checked.
        /// </summary>
        bool IsNeedCheckYXQ();

        /// <summary>
        /// Tells whether a dog is required.
        /// </summary>
        bool IsNeedDog();

        /// <summary>
        /// Gives the original bill-of-quantities file types.
        /// </summary>
        List<string> OrgEconFileTypeList();

        /// <summary>
        /// Returns the area name in the form the program uses.
        /// </summary>
        string ReviseAreaName(string AreaName);

        /// <summary>
        /// The project save defaults to a manual save.
        /// </summary>
        bool SaveProject(bool isAutoSave = false);

        #endregion 方法
    }
}
