/*
 * Drives the main shell window. The constructor reads a module description from the function
 * service, applies its window size, icon and resize settings, and binds the navigation items. When
 * exactly one function item exists, string flags equal to "1" switch on the tip button, the login
 * panel, area choice and the order button. Other modules control overlays, progress dialogs and
 * login through event-aggregator events this class subscribes to. Login and area state live in the
 * shared AuthenticationItem singleton: area choice, logout and user-info loading write to it,
 * while order and remaining-count queries read from it. The starting view, taken from the first
 * item or a "-func:" argument, is registered into "ContentRegion", and later tab changes navigate
 * that region.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using AlvorioWinLib.Common;
using RenmeTra.Bizlogic.@global;
using RenmeTra.Bizlogic.Core.Contracts;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.Core.Models;
using static RenmeTra.Bizlogic.Golobal;
using RenmeTra.Bizlogic.Profile;
using RenmeTra.Login.Service.Contracts;
using RenmeTra.Login.Service.Event;
using RenmeTra.Login.Service.Helper;
using RenmeTra.Login.Service.Models;
using RenmeTra.Login.Service.Services;
using RenmeTra.Modules.Core.Contracts;
using RenmeTra.Modules.Core.Events;
using RenmeTra.Modules.Core.Models;
using RenmeTra.Modules.Core.Properties;
using RenmeTra.Modules.Core.Services;
using ImTools;
using Newtonsoft.Json;
using Panuon.WPF.UI;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Regions;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using static AlvorioWinLib.Common.Trip3DES;
using static RenmeTra.Bizlogic.@global.Environments;
using static RenmeTra.Modules.Core.Services.PostHardWareInfo;

namespace RenmeTra.Modules.Core.ViewModels
{
    /// <summary>
    /// 主窗体后台
    /// </summary>
    public partial class MainWindowViewModel : ExtendViewModelBase
    {
        #region 绑定属性

        /// <summary>
        /// 窗体标题
        /// </summary>
        [ObservableProperty]
        private string _title = string.Empty;

        /// <summary>
        /// 软件宽度
        /// </summary>
        [ObservableProperty]
        private int _width = 1200;

        /// <summary>
        /// 软件高度
        /// </summary>
        [ObservableProperty]
        private int _height = 800;

        /// <summary>
        /// 最小宽度
        /// </summary>
        [ObservableProperty]
        private int _minWidth = 1000;

        /// <summary>
        /// 最小高度
        /// </summary>
        [ObservableProperty]
        private int _minHeight = 600;

        /// <summary>
        /// 窗体效果
        /// </summary>
        [ObservableProperty]
        private WindowXEffect _windowEffect;

        /// <summary>
        /// 导航部分宽度
        /// </summary>
        [ObservableProperty]
        private int _naviWidth = 175;

        /// <summary>
        /// 导航数据
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<FunctionItem> _functionItems;

        /// <summary>
        /// 外边距
        /// </summary>
        [ObservableProperty]
        private string _gridMargin = "5";

        /// <summary>
        /// 圆角的角度
        /// </summary>
        [ObservableProperty]
        private string _borderRadius = "5";

        /// <summary>
        /// 是否允许改变窗体大小
        /// </summary>
        [ObservableProperty]
        private ResizeMode _isAllowResizeMode = ResizeMode.CanResize;

        /// <summary>
        /// 最大化按钮可视性
        /// </summary>
        [ObservableProperty]
        private Visibility _maximizeButtonVisibility;

        /// <summary>
        /// 关于菜单文本
        /// </summary>
        [ObservableProperty]
        private string _aboutVersion;

        /// <summary>
        /// 地址图标路径
        /// </summary>
        [ObservableProperty]
        private string _iocationicoPath = "pack://application:,,,/RenmeTra.Skin;component/assets/location.png";

        /// <summary>
        /// 图标路径
        /// </summary>
        [ObservableProperty]
        private string _iconPath = "pack://application:,,,/RenmeTra.Skin;component/assets/logo.png";

        /// <summary>
        /// 是否显示公告
        /// </summary>
        [ObservableProperty]
        private Visibility _tipButVisibility = Visibility.Collapsed;

        /// <summary>
        /// 图标可视性
        /// </summary>
        [ObservableProperty]
        private Visibility _iconVisiblity;

        /// <summary>
        /// 标题栏字体大小
        /// </summary>
        [ObservableProperty]
        private string _titleFontSize = "14";

        /// <summary>
        /// Backing field for WindowState; SetWindowProperties writes it through the property so the
        /// window receives the change notification.
        /// </summary>
        private WindowState windowsState;
        /// <summary>
        /// 窗口状态(最大化，还原)
        /// </summary>
        public WindowState WindowState
        {
            get { return windowsState; }
            // SetProperty stores the value and raises PropertyChanged only when it differs from
            // the current one.
            set { SetProperty(ref windowsState, value); }
        }

        /// <summary>
        /// 标题
        /// </summary>
        private string _choosedArea;

        /// <summary>
        /// 标题
        /// </summary>
        public string ChoosedArea
        {
            get { return _choosedArea; }
            // Set when an area is chosen and at startup from Area.ini or the saved ZQGuid, then
            // shown as the header area text.
            set { SetProperty(ref _choosedArea, value); }
        }

        /// <summary>
        /// 列表从数据库绑定
        /// </summary>
        private ObservableCollection<AreaChooseEntity> areaList;

        /// <summary>
        /// 列表属性
        /// </summary>
        public ObservableCollection<AreaChooseEntity> AreaList
        {
            get { return areaList; }
            // Replaced as a whole collection by GetAreaList, so the view rebinds to the new list.
            set { SetProperty(ref areaList, value); }
        }

        /// <summary>
        /// 地区按钮可视性标识
        /// </summary>
        private Visibility areaChooseButtonVisibility = Visibility.Collapsed;

        /// <summary>
        /// 地区按钮可视性属性
        /// </summary>
        public Visibility AreaChooseButtonVisibility
        {
            get { return areaChooseButtonVisibility; }
            // Starts collapsed and becomes visible only in single-function mode when the function
            // needs area choice.
            set { SetProperty(ref areaChooseButtonVisibility, value); }
        }

        /// <summary>
        /// 地区选择命令
        /// </summary>
        public ICommand AreaSelecteCommand { get; }

        /// <summary>
        /// 等待框显示标识
        /// </summary>
        [ObservableProperty]
        private bool _loadingVisiblity;

        /// <summary>
        /// 遮罩层显示标识
        /// </summary>
        [ObservableProperty]
        private bool _maskVisiblity;

        /// <summary>
        /// 用户名
        /// </summary>
        [ObservableProperty]
        private string _userName = "";

        /// <summary>
        /// 登录按钮可视性
        /// </summary>
        [ObservableProperty]
        private Visibility _loginButtonVisibility = Visibility.Collapsed;

        /// <summary>
        /// 登录状态按钮可视性
        /// </summary>
        [ObservableProperty]
        private Visibility _loginTextVisibility = Visibility.Collapsed;

        /// <summary>
        /// 未登录状态
        /// </summary>
        [ObservableProperty]
        private Visibility _unLoginVisibility = Visibility.Collapsed;

        /// <summary>
        /// 已登录状态时可视性
        /// </summary>
        [ObservableProperty]
        private Visibility _loginVisibility = Visibility.Collapsed;

        /// <summary>
        /// 头像路径
        /// </summary>
        [ObservableProperty]
        private string _loginImageSource;

        /// <summary>
        /// 订单按钮可视性
        /// </summary>
        [ObservableProperty]
        private Visibility _isShowOrder = Visibility.Collapsed;

        /// <summary>
        /// 皮肤主题
        /// </summary>
        [ObservableProperty]
        private string _theme;

        #endregion

        #region 增加自定义属性

        /// <summary>
        /// 是否展示个人中心
        /// </summary>
        [ObservableProperty]
        private bool _isOpen_UserMenu = false;
        #endregion

        /// <summary>
        /// 默认的选项卡索引
        /// </summary>
        [ObservableProperty]
        private int _defaultSelectedIndex;

        /// <summary>
        /// Hosts "ContentRegion", which both the launch view registration and tab navigation
        /// target.
        /// </summary>
        private readonly IRegionManager _regionManager;
        private readonly IDialogService _dialogService;
        private readonly IEventAggregator _aggregator;
        private readonly ILoginService _loginService;
        /// <summary>
        /// Remembers the chosen area name; it is written on each area choice and read back at
        /// startup.
        /// </summary>
        private readonly IIniRecordSelect _iniRecordSelect;

        /// <summary>
        /// Order matters here. FunctionItems must be assigned before ShowlaunchView reads it.
        /// AreaSelecteCommand is created only in the area branch, and it must exist before
        /// GetAreaList copies it onto each area.
        /// </summary>
        public MainWindowViewModel(IRegionManager regionManager
            , IFunctionService functionService
            , IEventAggregator aggregator
            , IDialogService dialogService
            , ILoginService loginService
            , IIniRecordSelect iniRecordSelect
            , IContainerProvider containerProvider) : base(containerProvider)
        {
            _regionManager = regionManager;
            _dialogService = dialogService;
            _aggregator = aggregator;
            _loginService = loginService;
            _iniRecordSelect = iniRecordSelect;

            #region 调整全局搜索用
            // The loading event shows or hides the mask and the spinner together, both taken from
            // the same IsShow flag.
            _aggregator.GetEvent<ShowLoadingEvent>().Subscribe((arg) =>
            {
                this.MaskVisiblity = this.LoadingVisiblity = arg.IsShow;
            });
            // The mask event toggles only the overlay and always clears the spinner, so a mask can
            // appear without a loading indicator.
            _aggregator.GetEvent<ShowMaskLayerEvent>().Subscribe((arg) =>
            {
                this.MaskVisiblity = arg.IsShow;
                this.LoadingVisiblity = false;
            });
            #endregion

            #region 调整进度用
            // Each InitProgressBarEvent opens another non-modal progress window carrying the
            // event's message and percentage.
            _aggregator.GetEvent<InitProgressBarEvent>().Subscribe(InitProgressBar);
            #endregion

            _aggregator.GetEvent<ChangeWindowEffectEvent>().Subscribe(ChangeWindowEffect);
            //刷新登录状态
            _aggregator.GetEvent<RushLoginStatusEvent>().Subscribe(this.RushLoginStatus);

            // Other modules request login by publishing this event; the handler opens the dialog
            // only when nobody is logged in.
            _aggregator.GetEvent<ShowLoginFormEvent>().Subscribe(ShowLoginForm);

            // Falls back to the plain "关于" text when IBasicDB is not registered in the container.
            SetAboutVersion();

            //设置窗体效果
            ChangeWindowEffect(Settings.Default.WindowEffect);

            //方式3，直接数据模型
            ModuleFunctionItem moduleFunctionItem = functionService.GetModuleFunctionItems();
            // Applied before the single-function branch, so the module title is the default and a
            // lone function's name replaces it below.
            SetWindowProperties(moduleFunctionItem);
            //绑定导航条数据
            FunctionItems = moduleFunctionItem.FunctionItems;

            // The per-function flags are read only when exactly one item exists. With several
            // items, the tip, login, area and order features stay off and the navigation bar keeps
            // its 175 width.
            if (FunctionItems != null && FunctionItems.Count == 1)
            {
                Title = FunctionItems[0].FunctionName;
                Theme = FunctionItems[0].Theme;

                // Flags are compared with the string "1"; any other value, including null, leaves
                // the feature off.
                if (FunctionItems[0].IsShowTip == "1")
                {
                    TipButVisibility = Visibility.Visible;
                }

                // Login controls appear only for stand-alone functions. The function's
                // SMTemplateid is copied into the singleton before the login state is evaluated.
                if (FunctionItems[0].IsStandAlone == "1")
                {
                    LoginButtonVisibility = Visibility.Visible;
                    RenmeTra.Bizlogic.Core.Models.AuthenticationItem.Instance.SMTemplateid = FunctionItems[0].SMTemplateid;
                    SetLoginButton();
                }

                //地区字段
                if (FunctionItems[0].IsNeedAreaChoose == "1")
                {
                    // The "MY" theme uses its own location icon; any other theme keeps the default
                    // path.
                    if (Theme == "MY")
                    {
                        IocationicoPath = "pack://application:,,,/RenmeTra.Skin;component/assets/locationMY.png";
                    }

                    // This single command instance is handed to every area entry, so each row's
                    // button calls AreaChoose with that row's entity.
                    AreaSelecteCommand = new DelegateCommand<AreaChooseEntity>(AreaChoose);
                    AreaChooseButtonVisibility = Visibility.Visible;
                    GetAreaList();
                    // Runs after the list is loaded, because its fallback looks up the saved
                    // ZQGuid inside AreaList.
                    GetLocationAreaText();
                }

                if (FunctionItems[0].IsShowOrder == "1")
                {
                    IsShowOrder = Visibility.Visible;
                }
                //单功能模块界面隐藏
                SetSingleFunctionView();
            }

            // Runs after single-function setup, so a "-func:" argument can still override the
            // title and the starting view.
            ShowlaunchView();
            // Passing false makes the startup display honour the "IsShowAdv" value stored in
            // ini.ini.
            ShowAdvertisement(false);
            //开始汇报硬件信息
            ThreadPostHardWare(moduleFunctionItem.CLSIDKey, moduleFunctionItem.Title);
        }

        /// <summary>
        /// By default the first function item's ViewName is chosen. A "-func:name" command-line
        /// argument replaces it with the view of the item whose FunctionName equals name. For
        /// example, "-func:标书检查" with a matching item sets Title to that name, uses its view and
        /// collapses the navigation bar. When several "-func:" arguments match, the last one wins.
        /// </summary>
        private void ShowlaunchView()
        {
            string defaultView = FunctionItems.Count > 0 ? FunctionItems[0].ViewName : string.Empty;
            var args = Environment.GetCommandLineArgs();
            foreach (var arg in args)
            {
                if (arg.StartsWith("-func:"))
                {
                    string funcName = arg.Substring("-func:".Length);
                    // Matching uses exact string equality; if several items share the name, the
                    // first one is used.
                    var wanted = FunctionItems.Where(i => i.FunctionName == funcName).ToList();
                    if (wanted.Count > 0)
                    {
                        Title = funcName;
                        defaultView = wanted[0].ViewName;
                        SetSingleFunctionView();
                    }
                }
            }

            // An empty view name, whether from an empty list or a blank ViewName, registers
            // nothing, so the region stays empty.
            if (!string.IsNullOrEmpty(defaultView))
            {
                // RegisterViewWithRegion shows the view when the region is created instead of
                // navigating immediately.
                _regionManager.RegisterViewWithRegion("ContentRegion", defaultView);
            }
        }

        /// <summary>
        /// 展示广告界面
        /// </summary>
        /// <param name="IsDefaultShow">是否主动展示</param>
        protected virtual void ShowAdvertisement(bool IsDefaultShow)
        {
            // Nothing opens unless the tip button is visible, which requires a single function
            // with IsShowTip "1".
            if (TipButVisibility == Visibility.Visible)
            {
                // Only the automatic startup display consults ini.ini; OpenTips passes true, skips
                // the check and always opens the dialog.
                if (!IsDefaultShow)
                {
                    //获取ini目录下的配置文件
                    string configPath = Path.Combine(Environments.StartupPath, "ini.ini");
                    // An empty ini.ini is created when missing, so the Ini reader always has a
                    // file to open.
                    if (!File.Exists(configPath))
                    {
                        File.WriteAllText(configPath, "");
                    }
                    Ini ini = new Ini(configPath);
                    // The lookup uses "IsShowAdv" together with the current ApplicationNo, or an
                    // empty string when that is null. A stored value of "1" suppresses the startup
                    // popup.
                    var IsShowAdv = Convert.ToString(ini.GetValue("IsShowAdv", (AuthenticationItem.Instance.ApplicationNo != null ? AuthenticationItem.Instance.ApplicationNo : "")));
                    if (IsShowAdv == "1")
                    {
                        return;
                    }
                }
                // Queued on the current dispatcher at ApplicationIdle priority, so the modal
                // dialog opens after pending higher-priority work instead of inside the
                // constructor.
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                {
                    _dialogService.ShowDialog("AdvertisementView", null, null, "NoCaptionPopupWindow");
                }), DispatcherPriority.ApplicationIdle, null);
            }
        }
        /// <summary>
        /// 设置登录按钮显示
        /// </summary>
        private async void SetLoginButton()
        {
            // A null UserGuid means logged out: the login prompt shows with a theme-dependent
            // placeholder avatar. Otherwise the logged-in panel shows and user details load
            // afterwards. Because the method is async void, callers continue before SetUserInfo
            // finishes, and the avatar and name update later.
            if (AuthenticationItem.Instance.UserGuid == null)
            {
                UnLoginVisibility = Visibility.Visible;
                LoginVisibility = Visibility.Collapsed;
                LoginImageSource = "pack://application:,,,/RenmeTra.Skin;component/assets/UnLoginImg.png";
                if (Theme == "MY")
                {
                    LoginImageSource = "pack://application:,,,/RenmeTra.Skin;component/assets/LoginImgMY.png";
                }
            }
            else
            {
                UnLoginVisibility = Visibility.Collapsed;
                LoginVisibility = Visibility.Visible;
                LoginImageSource = "pack://application:,,,/RenmeTra.Skin;component/assets/LoginImg.png";
                // On success the default avatar set just above may be replaced with the user's
                // head picture URL.
                await SetUserInfo();
            }
        }

        /// <summary>
        /// 设置用户信息
        /// </summary>
        private async Task SetUserInfo()
        {
            string ErrorMsg = "";
            try
            {
                // The blocking GetUserDetail call runs on the thread pool. On success, the head
                // picture and name are copied from AdvanceTBGlobalInfo.gUser into the singleton.
                if (await Task.Run(() => ProLoginHelper.GetUserDetail(AuthenticationItem.Instance.UserGuid, AuthenticationItem.Instance.Phone, "", ref ErrorMsg)))
                {
                    AuthenticationItem.Instance.HeadPicUrl = AdvanceTBGlobalInfo.gUser.HeadPicUrl;
                    AuthenticationItem.Instance.UserName = AdvanceTBGlobalInfo.gUser.UserName;
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, and the avatar logic below still runs with
                // whatever the singleton already held.
                Log.Error("获取用户信息异常" + ex.Message);
            }
            // Without a head picture, the default logged-in avatar is used and UserName is left
            // unchanged. With one, the displayed name falls back to the phone number when no user
            // name is known.
            if (string.IsNullOrEmpty(AuthenticationItem.Instance.HeadPicUrl))
            {
                LoginImageSource = "pack://application:,,,/RenmeTra.Skin;component/assets/LoginImg.png";
                if (Theme == "MY")
                {
                    LoginImageSource = "pack://application:,,,/RenmeTra.Skin;component/assets/LoginImgMY.png";
                }
            }
            else
            {
                LoginImageSource = AuthenticationItem.Instance.HeadPicUrl;
                if (string.IsNullOrEmpty(AuthenticationItem.Instance.UserName))
                {
                    UserName = AuthenticationItem.Instance.Phone;
                }
                else
                {
                    UserName = AuthenticationItem.Instance.UserName;
                }
            }
        }

        /// <summary>
        /// 展示登陆界面
        /// </summary>
        private void ShowLoginForm()
        {
            // The dialog is modal, so SetLoginButton runs after it closes and reflects whatever
            // UserGuid the dialog stored. When a user is already logged in, the panel is simply
            // refreshed.
            if (AuthenticationItem.Instance.UserGuid == null)
            {
                _dialogService.ShowDialog("FrmLoginView", null, null, "NoCaptionPopupWindow");
            }
            SetLoginButton();
        }

        /// <summary>
        /// 退出登录
        /// </summary>
        [RelayCommand]
        protected virtual void Logout()
        {
            // uiset.ini is deleted and the identity cleared before the refresh, so SetLoginButton
            // sees a null UserGuid and shows the logged-out state. LoginOutEvent then notifies
            // subscribers.
            File.Delete(StartupPath + "uiset.ini");
            AuthenticationItem.Instance.UserGuid = null;
            AuthenticationItem.Instance.UserName = null;
            SetLoginButton();
            _aggregator.GetEvent<LoginOutEvent>().Publish();
            // Closes the personal-center popup after logout.
            IsOpen_UserMenu = false;
        }
        /// <summary>
        /// 我的订单
        /// </summary>
        [RelayCommand]
        private void Order()
        {
            string pageTitle = "我的订单";
            // The URL is BQ_Url plus "/bqdesktop/tool_usercenter/menubar.html", with area and
            // application guids added only when set. Example:
            // ".../menubar.html?platform=DesktopApp&prefectureguid=G1&applicationguid=A1".
            string BrowserUrl = BasicDB.Instance.BQ_Url + "/bqdesktop/tool_usercenter/menubar.html";
            BrowserUrl += "?platform=DesktopApp";

            if (!string.IsNullOrEmpty(AuthenticationItem.Instance.ZQGuid))
            {
                BrowserUrl += "&prefectureguid=" + AuthenticationItem.Instance.ZQGuid;
            }

            if (!string.IsNullOrEmpty(AuthenticationItem.Instance.ApplicationGuid))
            {
                BrowserUrl += "&applicationguid=" + AuthenticationItem.Instance.ApplicationGuid;
            }
            var logincontroller = new Service_LoginPro(new Dictionary<string, object>());
            // The built URL passes through GetBQUrl together with Prefectureno and UserGuid, and
            // its return value is the URL the browser dialog opens.
            BrowserUrl = logincontroller.GetBQUrl(BrowserUrl, AuthenticationItem.Instance.Prefectureno, AuthenticationItem.Instance.UserGuid);

            var dialogParam = new DialogParameters { { "BrowserUrl", BrowserUrl }, { "PageTitle", pageTitle } };
            // Modal browser dialog; the callback is empty, so its result is ignored.
            _dialogService.ShowDialog("CtrBrowserView", dialogParam, callback =>
            {
            });
        }
        /// <summary>
        /// Reads the total and the two detail counts through GetConsume. When that returns false,
        /// all three stay 0 and the dialog still opens showing zeros.
        /// </summary>
        [RelayCommand]
        private void ShowRemainTimes()
        {
            int ResidueTimes = 0;
            int remainingqualityo = 0;
            int remainingqualityt = 0;
            GetConsume(ref ResidueTimes, ref remainingqualityo, ref remainingqualityt);
            var dialogParam = new DialogParameters { { "ResidueTimes", ResidueTimes }, { "remainingqualityo", remainingqualityo }, { "remainingqualityt", remainingqualityt }, { "PageTitle", "剩余次数查看" } };
            _dialogService.ShowDialog("ConsumeView", dialogParam, callback =>
            {
            });
        }

        /// <summary>
        /// 获取地区列表
        /// </summary>
        private async void GetAreaList()
        {
            // Each area's AreaChooseCommand is pointed at AreaSelecteCommand, so its button routes
            // to AreaChoose with that entity.
            AreaList = _loginService.GetArea();
            foreach (var area in AreaList)
            {
                area.AreaChooseCommand = AreaSelecteCommand;
            }
        }

        /// <summary>
        /// 绑定地区数据的异步方法
        /// </summary>
        /// <returns></returns>
        private async Task BindAreaInfo()
        {
            // Fetches application info in batches of five: each batch runs concurrently and must
            // finish before the next starts. For example, 12 areas give batches of 5, 5 and 2. A
            // failing area is skipped silently and keeps its earlier values.
            int n = 5;
            for (int i = 0; i < AreaList.Count; i += n)
            {
                await Task.WhenAll(AreaList.Skip(i).Take(n).ToList().Select(async (area) =>
                {
                    try
                    {
                        //获取地区信息
                        var areaInfo = await _loginService.Getapplicationinfo(area.Guid);

                        //设置属性
                        await Application.Current.Dispatcher.InvokeAsync(() =>
                        {
                            // Assigned on the UI dispatcher because the entities belong to the
                            // bound AreaList. Positions 0, 1 and 2 are the app guid, the vip flag
                            // and the beta flag, the same order AreaChoose uses.
                            area.appGuid = areaInfo[0];
                            area.Isneededvip = areaInfo[1];
                            area.Isneededbeta = areaInfo[2];
                        });
                    }
                    catch (Exception)
                    {

                    }

                }));
                // A short pause between batches lets queued dispatcher updates render.
                await Task.Delay(10);  // 给UI线程一点时间刷新
            }



        }
        /// <summary>
        /// 地区选择按钮的命令
        /// </summary>
        /// <param name="AreaChoosedInfo"></param>
        protected virtual void AreaChoose(AreaChooseEntity AreaChoosedInfo)
        {
            //设置所选地区
            ChoosedArea = AreaChoosedInfo.AreaName;
            //设置登录实体
            BingAuthenticationItemInstance(ChoosedArea);

            // Getapplicationguid is called synchronously on the UI thread and must return at least
            // three entries, read by position as app guid, vip flag and beta flag.
            List<string> appinfo = new List<string>() { };
            appinfo = _loginService.Getapplicationguid(AreaChoosedInfo.Guid);
            AreaChoosedInfo.appGuid = appinfo[0];
            AreaChoosedInfo.Isneededvip = appinfo[1];
            AreaChoosedInfo.Isneededbeta = appinfo[2];

            //设置登录参数
            AuthenticationItem.Instance.ApplicationGuid = AreaChoosedInfo.appGuid;
            // The app guid fills both ApplicationGuid and FunctionGuid; GetConsume later sends
            // FunctionGuid to the remaining-count query.
            AuthenticationItem.Instance.FunctionGuid = AreaChoosedInfo.appGuid;
            AuthenticationItem.Instance.IsBeta = AreaChoosedInfo.Isneededbeta;
            AuthenticationItem.Instance.IsVip = AreaChoosedInfo.Isneededvip;
            AuthenticationItem.Instance.Prefectureno = AreaChoosedInfo.No;
            AuthenticationItem.Instance.XiaQuCode = AreaChoosedInfo.Code;
            AuthenticationItem.Instance.ZQGuid = AreaChoosedInfo.Guid;

            
            // For these two application numbers, choosing an area restarts the program. The whole
            // singleton is serialized to JSON, encrypted with Trip3DES keyed by ApplicationNo and
            // passed after "-func:标书检查", so ShowlaunchView opens that function in the new process.
            // The current instance then shuts down.
            if (AuthenticationItem.Instance.ApplicationNo == "QB_001_BASIC" ||
                AuthenticationItem.Instance.ApplicationNo == "MY_002_BASIC")
            {
                var LoginInfo_Json_Str = JsonConvert.SerializeObject(AuthenticationItem.Instance);
                var searchString = $"-func:标书检查 -login:{new Trip3DES().EncryptString(LoginInfo_Json_Str, AuthenticationItem.Instance.ApplicationNo)}";
                // The same executable is relaunched through shell execute.
                var FileName = Process.GetCurrentProcess().MainModule.FileName;
                Process.Start(new ProcessStartInfo()
                {
                    FileName = FileName,
                    Arguments = searchString,
                    UseShellExecute = true
                });
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// 设置实例化对象的方法
        /// </summary>
        /// <param name="AreaName"></param>
        private void BingAuthenticationItemInstance(string AreaName)
        {
            // Persists the area name so GetLocationAreaText can restore it on the next start.
            _iniRecordSelect.WriteIniRecordSelect(AreaName);
        }

        /// <summary>
        /// 设置头部地区显示
        /// </summary>
        private void GetLocationAreaText()
        {
            // Restores the header area text. It is read from Area.ini in the startup folder first.
            // If still empty, it comes from the area whose Guid equals the saved ZQGuid, and that
            // name is written back. Any exception is swallowed, leaving ChoosedArea as it was.
            try
            {
                if (string.IsNullOrEmpty(ChoosedArea))
                {
                    //从文件中获取已选的地区
                    string path = StartupPath + "\\Area.ini";
                    ChoosedArea = _iniRecordSelect.ReadIniRecordSelect(path);
                }

                if (string.IsNullOrEmpty(ChoosedArea))
                {
                    //本地没有设置文件时，从登录模板中获取
                    if (!string.IsNullOrEmpty(AuthenticationItem.Instance.ZQGuid))
                    {
                        var item = AreaList.FindFirst(f => f.Guid == AuthenticationItem.Instance.ZQGuid);
                        ChoosedArea = item.AreaName;
                        BingAuthenticationItemInstance(ChoosedArea);
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// 使用多线程方式汇报硬件信息
        /// </summary>
        /// <param name="CLSIDKey">OCX标识GUID</param>
        private void ThreadPostHardWare(string CLSIDKey, string Title)
        {
            // Without a CLSIDKey, nothing is registered and no thread is started.
            if (string.IsNullOrEmpty(CLSIDKey))
            {
                return;
            }
            // RegistTime runs on the calling thread before the worker starts posting.
            PostHardWareInfo.RegistTime(CLSIDKey);
            Thread thread = new Thread(new ThreadStart(() => { PostHardWareInfo.PostHardWare(CLSIDKey, Title); }));
            // The worker is STA and a background thread, so it does not keep the process alive at
            // exit.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// 设置窗体
        /// </summary>
        /// <param name="moduleFunctionItems"></param>
        private void SetWindowProperties(ModuleFunctionItem moduleFunctionItems)
        {
            // Empty or whitespace values keep the field defaults: 1200×800, minimum 1000×600,
            // margin "5". Size and MinSize are "width,height" strings, so "1400,900" gives Width
            // 1400 and Height 900. A value without a comma, or with a non-number, makes the
            // indexing or int.Parse throw.
            this.Title = moduleFunctionItems.Title;
            if (!string.IsNullOrWhiteSpace(moduleFunctionItems.IconPath)) this.IconPath = moduleFunctionItems.IconPath;
            if (!string.IsNullOrWhiteSpace(moduleFunctionItems.Size))
            {
                this.Width = int.Parse(moduleFunctionItems.Size.Split(',')[0]);
                this.Height = int.Parse(moduleFunctionItems.Size.Split(',')[1]);
            }
            if (!string.IsNullOrWhiteSpace(moduleFunctionItems.MinSize))
            {
                this.MinWidth = int.Parse(moduleFunctionItems.MinSize.Split(',')[0]);
                this.MinHeight = int.Parse(moduleFunctionItems.MinSize.Split(',')[1]);
            }
            if (!string.IsNullOrWhiteSpace(moduleFunctionItems.GridMargin)) this.GridMargin = moduleFunctionItems.GridMargin;

            // "CanMinimize" disables resizing, hides the maximize button and stores the fixed size
            // in Settings.Default.
            if (!string.IsNullOrWhiteSpace(moduleFunctionItems.AllowResize) && moduleFunctionItems.AllowResize == "CanMinimize")
            {
                this.IsAllowResizeMode = ResizeMode.CanMinimize;
                this.MaximizeButtonVisibility = Visibility.Collapsed;
                Settings.Default.WindowWidth = Width;
                Settings.Default.WindowHeight = Height;
            }

            if (!string.IsNullOrWhiteSpace(moduleFunctionItems.IconIsShow))
            {
                // Only the exact string "false" hides the icon; any other non-blank value shows
                // it.
                if (moduleFunctionItems.IconIsShow == "false")
                {
                    this.IconVisiblity = Visibility.Collapsed;
                }
                else
                {
                    this.IconVisiblity = Visibility.Visible;
                }
            }

            if (!string.IsNullOrWhiteSpace(moduleFunctionItems.TitleFontSize))
            {
                this.TitleFontSize = moduleFunctionItems.TitleFontSize;
            }

            //是否显示协议
            if (!string.IsNullOrWhiteSpace(moduleFunctionItems.IsShowAgreement) && moduleFunctionItems.IsShowAgreement == "Visible")
            {
                // These singleton flags are only ever switched on here; a blank or different value
                // leaves what the singleton already held.
                AuthenticationItem.Instance.AgreementVisibility = "Visible";
            }

            //是否显示二维码
            if (!string.IsNullOrWhiteSpace(moduleFunctionItems.IsShowQrCode) && moduleFunctionItems.IsShowQrCode == "Visible")
            {
                AuthenticationItem.Instance.QRCodeVisibility = "Visible";
            }

            //是否隐藏版权
            if (!string.IsNullOrWhiteSpace(moduleFunctionItems.IsHideProtocol) && moduleFunctionItems.IsHideProtocol == "1")
            {
                AuthenticationItem.Instance.IsHideProtocol = "1";
            }

            //设置窗体是否最大化
            if (!string.IsNullOrWhiteSpace(moduleFunctionItems.WindowState))
            {
                // "0", "1" and "2" map to Normal, Maximized and Minimized; any other value leaves
                // WindowState unchanged.
                switch (moduleFunctionItems.WindowState)
                {
                    case "0":
                        WindowState = WindowState.Normal;
                        break;
                    case "1":
                        WindowState = WindowState.Maximized;
                        break;
                    case "2":
                        WindowState = WindowState.Minimized;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 设置单功能功能模块界面
        /// </summary>
        private void SetSingleFunctionView()
        {
            //设置导航切换栏宽度为0
            NaviWidth = 0;
            // Width 0 hides the navigation list, and the radius "0,0,5,5" rounds only the bottom
            // corners.
            BorderRadius = "0,0,5,5";
        }

        private void SetAboutVersion()
        {
            // Registration is checked first, so Resolve is attempted only when IBasicDB exists;
            // BanBenHao is appended after spaces.
            if (ContainerLocator.Current.IsRegistered(typeof(IBasicDB)))
            {
                var banbenhao = ContainerLocator.Current.Resolve<IBasicDB>().BanBenHao;
                this.AboutVersion = "关于       " + banbenhao;
            }
            else
            {
                this.AboutVersion = "关于";
            }
        }

        /// <summary>
        /// 显示进度条
        /// </summary>
        /// <param name="model"></param>
        private void InitProgressBar(InitProgressBarModel model)
        {
            // Show rather than ShowDialog, so the progress window is non-modal and the event
            // handler returns at once.
            var dialogParam = new DialogParameters { { "Message", model.Message }, { "Percentage", model.Percentage } };
            _dialogService.Show("ProgressBarView", dialogParam, null, "NoCaptionPopupWindow");
        }

        /// <summary>
        /// 切换窗口特性
        /// </summary>
        private void ChangeWindowEffect(bool isShowEffect)
        {
        }

        /// <summary>
        /// 绑定主内容视图选项卡切换命令参数
        /// </summary>
        /// <param name="parameter"></param>
        [RelayCommand]
        private void SelectionChanged(object parameter)
        {
            // Takes the first newly added item from the SelectionChangedEventArgs and returns if
            // it is not a FunctionItem. It navigates ContentRegion to that item's ViewName, or
            // clears the region when the name is empty.
            var funcitem = (parameter as SelectionChangedEventArgs).AddedItems[0] as FunctionItem;
            if (funcitem == null) return;
            if (!string.IsNullOrEmpty(funcitem.ViewName))
                //更新列表指示的TAB
                _regionManager.Regions["ContentRegion"].RequestNavigate(funcitem.ViewName);
            else
                _regionManager.Regions["ContentRegion"].RemoveAll();
        }

        /// <summary>
        /// 刷新登录状态
        /// </summary>
        public void RushLoginStatus()
        {
            // Handler for RushLoginStatusEvent; it re-evaluates the login panel from the current
            // UserGuid.
            SetLoginButton();
        }

        /// <summary>
        /// 登录
        /// </summary>
        [RelayCommand]
        protected virtual void Login()
        {
            // Shares its path with the ShowLoginFormEvent handler.
            ShowLoginForm();
        }

        /// <summary>
        /// 查询当前登录用户的剩余次数
        /// </summary>
        /// <param name="Remainingquality"></param>
        /// <returns></returns>
        public bool GetConsume(ref int Remainingquality, ref int remainingqualityo, ref int remainingqualityt, VipCheckModel CheckInfo = null)
        {
            // All three counts are reset to 0 first, so callers read zeros when the method returns
            // false. Without CheckInfo, one is built from the singleton, but only UserGuid and
            // FunctionGuid reach getremainingquality. Example: a total of "12" with details "7"
            // and "5" returns true with 12, 7 and 5.
            string ErrorMsg = "";
            string infocode = "";
            Remainingquality = 0;
            remainingqualityo = 0;
            remainingqualityt = 0;

            if (CheckInfo == null)
            {
                CheckInfo = new VipCheckModel();
                CheckInfo.UserGuid = AuthenticationItem.Instance.UserGuid;
                CheckInfo.ApplicationGuid = AuthenticationItem.Instance.ApplicationGuid;
                CheckInfo.ZQGuid = AuthenticationItem.Instance.ZQGuid;
                CheckInfo.XiaQuCode = AuthenticationItem.Instance.XiaQuCode;
                CheckInfo.Prefectureno = AuthenticationItem.Instance.Prefectureno;
                CheckInfo.DanWeiGuid = AuthenticationItem.Instance.DanWeiGuid;
                CheckInfo.FunctionGuid = AuthenticationItem.Instance.FunctionGuid;
                var experienceuser = AuthenticationItem.Instance.Phone;
            }

            var info = new Service_Unity().getremainingquality(CheckInfo.UserGuid, CheckInfo.FunctionGuid, ref infocode, ref ErrorMsg);
            // A total that parses to 0, including null or non-numeric text, returns false and
            // leaves every count at 0.
            if (ConvertToInt(info.remainingquality) == 0)
            {
                return false;
            }
            Remainingquality = ConvertToInt(info.remainingquality);
            // When the detail object is null, only the total is filled in.
            if (info.remainingqualitydetail != null)
            {
                remainingqualityo = ConvertToInt(info.remainingqualitydetail.remainingqualityo);
                remainingqualityt = ConvertToInt(info.remainingqualitydetail.remainingqualityt);
            }

            return true;

        }

        /// <summary>
        /// Uses int.TryParse: null, empty, non-numeric or out-of-range text yields 0, so "abc" and
        /// "" both become 0.
        /// </summary>
        public static int ConvertToInt(string input)
        {
            if (int.TryParse(input, out int result))
            {
                return result;
            }
            else
            {
                // 转换失败，返回 0
                return 0;
            }
        }
        /// <summary>
        /// 切换广告页面显示开关
        /// </summary>
        [RelayCommand]
        private void OpenTips()
        {
            // Passing true skips the ini.ini check, so the popup opens whenever the tip button is
            // visible.
            ShowAdvertisement(true);
        }

        /// <summary>
        /// 打开设置界面
        /// </summary>
        [RelayCommand]
        private void Setting()
        {
            // Opens the settings dialog with the default dialog window, unlike the others here,
            // which use "NoCaptionPopupWindow".
            _dialogService.ShowDialog("ModuleSettingView");
        }

        [RelayCommand]
        private void About()
        {
            _dialogService.ShowDialog("AboutView", null, null, "NoCaptionPopupWindow");
        }
    }
}
