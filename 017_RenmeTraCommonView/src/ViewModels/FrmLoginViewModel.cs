/*
 * Drives a Prism dialog offering three ways to log in: an SMS code, a username and password, and a
 * scanned QR code. The constructor wires the commands, applies visibility flags from
 * AuthenticationItem, and prefills a remembered account from uiset.ini. It starts QR generation
 * only when that panel is shown. A successful login on any path goes through CloseThisWindow,
 * which stops the QR timers and raises RequestClose with the user under the key "TBTool_User".
 * Three DispatcherTimers are used: _timer2 runs the SMS countdown, _timer polls the scan state
 * every second, and _refreshtimer replaces the QR image every 30 seconds.
 */
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.Core.Models;
using RenmeTra.Bizlogic.global;
using RenmeTra.Skin.Contracts;
using RenmeTra.Login.Service;
using RenmeTra.Login.Service.Contracts;
using RenmeTra.Login.Service.Event;
using Alvorio.QB.QingBiaoCommon;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Prism.Ioc;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Controls;
using System.ComponentModel;
using RenmeTra.Login.Service.Helper;
using RenmeTra.Bizlogic.Profile;
using RenmeTra.Bizlogic.Core.Entities;
using System.Threading.Tasks;
using System.Text.RegularExpressions;

namespace RenmeTra.CommonView.ViewModels
{
    public class FrmLoginViewModel : BindableBase, IDialogAware
    {
        private readonly IMsgBoxService _msgBoxService;
        private readonly ILoginManage _loginManage;
        private readonly IMobileLoginService _mobileloginservice;
        private readonly IScanLoginService _scanLoginService;
        private readonly IPSWLoginService _pswLoginServive;
        private IEventAggregator _eventAggregator;
        /// <summary>
        /// Timer for the resend countdown; a new one is created for each successful SMS send.
        /// </summary>
        private DispatcherTimer _timer2;

        public TBContext _tbcontext;
        public BasicDB _basicDB;
        /// <summary>
        /// Read once when the view model is built and may be null; BingQRImage and BztUrl both
        /// check for that.
        /// </summary>
        private readonly RenmeTra.Bizlogic.Core.Entities.Prefecturelist historys = new ProPlatformHistory().GetNowPrefectureInfo();
        /// <summary>
        /// 获取验证码
        /// </summary>
        private string _vcodeButtonText = "获取验证码";
        public string VcodeButtonText
        {
            get { return _vcodeButtonText; }
            set { SetProperty(ref _vcodeButtonText, value); }
        }

        private bool _isVcodeButtonEnabled = true;
        public bool IsVcodeButtonEnabled
        {
            get { return _isVcodeButtonEnabled; }
            set { SetProperty(ref _isVcodeButtonEnabled, value); }
        }

        private DispatcherTimer _timer;
        private DispatcherTimer _refreshtimer;
        /// <summary>
        /// Set by OnDialogClosed and checked after the asynchronous QR fetch, so timers never start
        /// for a closed dialog.
        /// </summary>
        private bool _isDialogClosed;

        /// <summary>
        /// Used only by the SMS countdown, and reset to 60 on each send.
        /// </summary>
        private int _countdown = 60; // 逻辑倒计时
        private BitmapImage _qrCodeImage;
        private string _loginTex = "登录/注册";
        public string LoginText
        {
            get { return _loginTex; }
            set { SetProperty(ref _loginTex, value); }
        }
        private string _loginText2 = "登  录";
        public string LoginText2
        {
            get { return _loginText2; }
            set { SetProperty(ref _loginText2, value); }
        }
        /// <summary>
        /// The ini path is read by GetLoginInfo and passed to both login services.
        /// </summary>
        public string path = AppDomain.CurrentDomain.BaseDirectory + "uiset.ini";
        // 创建 AES 对象
        AES aes = new AES();

        #region "配置读取"
        private string SoftwareAreaCode = "";
        #endregion
        /// <summary>
        /// 二维码
        /// </summary>
        public BitmapImage QrCodeImage
        {
            get { return _qrCodeImage; }
            set { SetProperty(ref _qrCodeImage, value); }
        }
        private string _qrloginText;
        /// <summary>
        /// 二维码登录文本
        /// </summary>
        public string QRloginText
        {
            get { return _qrloginText; }
            // Unlike SetProperty, this raises a change notification even when the value is
            // unchanged.
            set { _qrloginText = value; RaisePropertyChanged(nameof(QRloginText)); }
        }

        private string _phoneText;
        public string PhoneText
        {
            get { return _phoneText; }
            set { SetProperty(ref _phoneText, value); }
        }
        private string _vcodeText;
        public string VcodeText
        {
            get { return _vcodeText; }
            set { SetProperty(ref _vcodeText, value); }
        }
        private string _userNameText;
        public string UserNameText
        {
            get { return _userNameText; }
            set { SetProperty(ref _userNameText, value); }
        }
        private string _pswText;
        public string PSWText
        {
            get { return _pswText; }
            set { SetProperty(ref _pswText, value); }
        }
        /// <summary>
        /// 关闭窗口
        /// </summary>
        public ICommand CloseCommand { get; }
        public ICommand GetVCCodeCommand { get; private set; }
        public ICommand PhoneLoginCommand { get; private set; }
        public ICommand PSWLoginCommand { get; private set; }
        public ICommand AgreementCommand { get; private set; }
        public ICommand SecretCommand { get; private set; }
        public ICommand BztUrlCommand { get; private set; }

        private Visibility _isShowAgreement = Visibility.Collapsed;
        /// <summary>
        /// 登陆协议和安全说明
        /// </summary>
        public Visibility IsShowAgreement
        {
            get { return _isShowAgreement; }
            set { SetProperty(ref _isShowAgreement, value); }
        }
        private Visibility _isShowProtocol = Visibility.Collapsed;
        /// <summary>
        /// 登录协议
        /// </summary>
        public Visibility IsShowProtocol
        {
            get { return _isShowProtocol; }
            set { SetProperty(ref _isShowProtocol, value); }
        }
        private Visibility _isShowQrCode = Visibility.Collapsed;
        /// <summary>
        /// 二维码登录
        /// </summary>
        public Visibility IsShowQrCode
        {
            get { return _isShowQrCode; }
            set { SetProperty(ref _isShowQrCode, value); }
        }
        private bool _isPhoneCheckedProperty;

        public bool IsPhoneCheckedProperty
        {
            get { return _isPhoneCheckedProperty; }
            set { _isPhoneCheckedProperty = value; OnPropertyChanged(nameof(IsPhoneCheckedProperty)); }
        }

        private bool _isPSWLoginIsCheckedProperty;

        public bool PSWLoginIsCheckedProperty
        {
            get { return _isPSWLoginIsCheckedProperty; }
            set { _isPSWLoginIsCheckedProperty = value; OnPropertyChanged(nameof(PSWLoginIsCheckedProperty)); }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Notifications go through BindableBase's RaisePropertyChanged.
            RaisePropertyChanged(propertyName);
        }

        private bool _isPhoneTextBlockVisible = false;

        public bool PhoneTextBlockVisible
        {
            get { return _isPhoneTextBlockVisible; }
            set { SetProperty(ref _isPhoneTextBlockVisible, value); }
        }

        private bool _isPSWTextBlockVisible = false;

        public bool PSWTextBlockVisible
        {
            get { return _isPSWTextBlockVisible; }
            set { SetProperty(ref _isPSWTextBlockVisible, value); }
        }
        private string _title = "";
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public FrmLoginViewModel(IScanLoginService scanLoginService,
            IMsgBoxService msgBoxService, BasicDB basicDB,
            TBContext tbcontext, ILoginManage loginManage,
            IMobileLoginService mobileloginservice,
            IPSWLoginService pswLoginService, IEventAggregator eventAggregator)
        {
            _basicDB = basicDB;
            _eventAggregator = eventAggregator;
            _msgBoxService = msgBoxService;
            _tbcontext = tbcontext;
            _scanLoginService = scanLoginService;
            _loginManage = loginManage;
            _mobileloginservice = mobileloginservice;
            _pswLoginServive = pswLoginService;

            PhoneLoginCommand = new DelegateCommand<Button>(DoSmsLogin);
            PSWLoginCommand = new DelegateCommand<Button>(DoPSWLogin);
            GetVCCodeCommand = new DelegateCommand<Button>(GetVCCode);
            AgreementCommand = new DelegateCommand<Button>(AgreementUrl);
            SecretCommand = new DelegateCommand<Button>(SecretUrl);
            CloseCommand = new DelegateCommand(CloseThisWindowCmd);
            BztUrlCommand = new DelegateCommand<Button>(BztUrl);
            // BingVisibilityInfo must run first because it sets IsShowQrCode, which the check
            // below reads.
            BingVisibilityInfo();
            GetLoginInfo();
            if (IsShowQrCode == Visibility.Visible)
            {
                BingQRImage();
            }
        }
        private void BingVisibilityInfo()
        {
            // The match is exact and case-sensitive; any other value leaves the QR panel
            // collapsed.
            if (!string.IsNullOrEmpty(AuthenticationItem.Instance.QRCodeVisibility) && AuthenticationItem.Instance.QRCodeVisibility == "Visible")
            {
                IsShowQrCode = Visibility.Visible;
            }
            if (!string.IsNullOrEmpty(AuthenticationItem.Instance.AgreementVisibility) && AuthenticationItem.Instance.AgreementVisibility == "Visible")
            {
                IsShowAgreement = Visibility.Visible;
                IsShowProtocol = Visibility.Visible;
            }
            // This runs after the agreement block. With AgreementVisibility "Visible" and
            // IsHideProtocol "1", the agreement stays shown and the protocol is hidden again.
            if (!string.IsNullOrEmpty(AuthenticationItem.Instance.IsHideProtocol) && AuthenticationItem.Instance.IsHideProtocol == "1")
            {
                IsShowProtocol = Visibility.Collapsed;                
            }
        }
        public void GetVCCode(object parameter)
        {
            // A value equal to the input hint counts as empty, the same as null or "".
            if (string.IsNullOrEmpty(_phoneText) || _phoneText == "请输入手机号")
            {
                _msgBoxService.ShowInfo("手机号不能为空！");
                return;
            }
            else
            {
                if (!IsValidPhoneNumber(_phoneText))
                {
                    _msgBoxService.ShowInfo("请输入正确的手机号！");
                    return;
                }
            }
            string res = "";
            // On failure, res carries the message shown to the user; the countdown starts only
            // after a successful send.
            if (!_mobileloginservice.GetSms(_phoneText, ref res))
            {
                _msgBoxService.ShowError(res);
                return;
            }
            _timer2 = new DispatcherTimer();
            _timer2.Interval = TimeSpan.FromSeconds(1);
            _timer2.Tick += Timer_Tick2;
            _countdown = 60;
            VcodeButtonText = $"已发送({_countdown})";
            // The button stays disabled until the countdown ends, so it cannot trigger another
            // send while counting.
            IsVcodeButtonEnabled = false;
            _timer2.Start();
        }
        // 定时器Tick事件处理方法
        private void Timer_Tick2(object sender, EventArgs e)
        {
            // Trace: the first tick shows 59, and the sixtieth reaches 0, stops the timer and
            // restores the button, about 60 seconds after the send.
            _countdown--;
            VcodeButtonText = $"已发送({_countdown})";
            if (_countdown <= 0)
            {
                _timer2.Stop();
                VcodeButtonText = "获取验证码";
                IsVcodeButtonEnabled = true;
            }
        }
        public static bool IsValidPhoneNumber(string number)
        {
            // 正则表达式匹配手机号格式
            string pattern = @"^1[3-9]\d{9}$";
            return Regex.IsMatch(number, pattern);
        }
        private void DoSmsLogin(object parameter)
        {
            if (string.IsNullOrEmpty(_phoneText) || _phoneText == "请输入手机号")
            {
                _msgBoxService.ShowInfo("手机号不能为空！");
                return;
            }
            if (string.IsNullOrEmpty(_vcodeText) || _vcodeText == "请输入验证码")
            {
                _msgBoxService.ShowInfo("验证码不能为空！");
                return;
            }
            string res = "";
            LoginText = "登录中...";
            TBTool_User u = new TBTool_User();
            // The remember flag, region code and ini path go to the service, which fills u by ref
            // on success. LoginEvent is published whether the login succeeds or fails.
            if (!_mobileloginservice.DoSmsLogin(_phoneText, _vcodeText, IsPhoneCheckedProperty, AuthenticationItem.Instance.XiaQuCode, path, ref res, ref u))
            {
                LoginText = "登录/注册";
                _eventAggregator.GetEvent<LoginEvent>().Publish();
                _msgBoxService.ShowError(res);
                return;
            }
            LoginText = "登录/注册";
            _eventAggregator.GetEvent<LoginEvent>().Publish();
            CloseThisWindow(u);
        }
        private void DoPSWLogin(object parameter)
        {
            if (string.IsNullOrEmpty(_userNameText) || _userNameText == "请输入用户名")
            {
                _msgBoxService.ShowInfo("用户名不能为空！");
                return;
            }

            string res = "";
            if (string.IsNullOrEmpty(PSWText) || PSWText == "请输入密码")
            {
                _msgBoxService.ShowInfo("密码不能为空！");
                return;
            }
            LoginText2 = "登录中...";
            // The global user is the starting value, and the service may replace it by ref.
            TBTool_User u = AdvanceTBGlobalInfo.gUser;
            if (!_pswLoginServive.DoPwdLogin(_userNameText, PSWText, PSWLoginIsCheckedProperty, AuthenticationItem.Instance.XiaQuCode, path, ref res, ref u))
            {
                LoginText2 = "登  录";
                _eventAggregator.GetEvent<LoginEvent>().Publish();
                _msgBoxService.ShowError(res);
                return;
            }
            LoginText2 = "登  录";
            _eventAggregator.GetEvent<LoginEvent>().Publish();
            CloseThisWindow(u);
        }


        /// <summary>
        /// This is async void and is started from the constructor without being awaited. The QR
        /// image is fetched on the thread pool. After the await, execution continues on the
        /// captured context, where the DispatcherTimers are created.
        /// </summary>
        private async void BingQRImage()
        {
            if (historys == null || string.IsNullOrEmpty(historys.bztname))
            {
                QRloginText = "示例标证通";
            }
            else
            {
                QRloginText = historys.bztname;
            }
            //生成二维码
            await Task.Run(() =>
            {
                QrCodeImage = _scanLoginService.GetQRImage();
            });
            // If the dialog closed during generation, no polling or refresh timers start.
            if (_isDialogClosed) return;
            //初始化定时器，用于查询扫码状态
            _timer = new DispatcherTimer();
            _timer.Interval = TimeSpan.FromSeconds(1);
            _timer.Tick += Timer_Tick;
            _timer.Start();

            _refreshtimer = new DispatcherTimer();
            _refreshtimer.Interval = TimeSpan.FromSeconds(30);
            _refreshtimer.Tick += refreshTimer_Tick;
            _refreshtimer.Start();
        }
        //查询用户是否扫码
        private void Timer_Tick(object sender, EventArgs e)
        {
            TBTool_User u = AdvanceTBGlobalInfo.gUser;
            // Polled once a second; on true, u holds the user who scanned and the dialog closes.
            if (_scanLoginService.picTime_Tick(ref u, _basicDB))
            {
                CloseThisWindow(u);
            }
        }
        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            // This runs on the dispatcher thread, so the UI waits for the service call.
            QrCodeImage = _scanLoginService.GetQRImage();
        }
        //取消登录
        private void CloseThisWindowCmd()
        {
            if (_timer != null) _timer.Stop();
            if (_refreshtimer != null) _refreshtimer.Stop();
            // Cancel also reports ButtonResult.Yes but with no parameters, so callers tell it
            // apart by the missing "TBTool_User" entry.
            RaiseRequestClose(new DialogResult(ButtonResult.Yes));
        }
        //登录成功
        private void CloseThisWindow(TBTool_User u)
        {
            if (_timer != null) _timer.Stop();
            if (_refreshtimer != null) _refreshtimer.Stop();
            DialogParameters parameters = new DialogParameters
            {
                { "TBTool_User", u }
            };
            RaiseRequestClose(new DialogResult(ButtonResult.Yes, parameters));
        }
        /// <summary>
        /// 打开用户协议地址
        /// </summary>
        /// <param name="parameter"></param>
        private void AgreementUrl(object parameter)
        {
            string url = _basicDB.T_Login_AgreementUrl;
            // 地址为空时不执行
            if (url == string.Empty)
                return;

            // Process.Start hands the address to the system's default handler.
            System.Diagnostics.Process.Start(url);
        }
        /// <summary>
        /// 打开安全声明地址
        /// </summary>
        /// <param name="parameter"></param>
        private void SecretUrl(object parameter)
        {
            string url = _basicDB.T_Login_SecretUrl;
            // 地址为空时不执行
            if (url == string.Empty)
                return;

            System.Diagnostics.Process.Start(url);
        }
        private void BztUrl(object parameter)
        {
            // BasicDB supplies the default download address; a non-empty address in the current
            // region history replaces it.
            var dowurl = _basicDB.MP_BZTDownloadURL;
            if (historys != null && !string.IsNullOrEmpty(historys.bztdownloadurl))
            {
                dowurl = historys.bztdownloadurl;
            }
            // 地址为空时不执行
            if (dowurl == string.Empty)
                return;

            System.Diagnostics.Process.Start(dowurl);
        }

        private void GetLoginInfo()
        {
            string isSaveLogin = RWIniHelper.ReadValue("Login", "Jzmm", path);
            string phone = RWIniHelper.ReadValue("Login", "IP", path);
            // Only the exact string "true" counts. The same stored value then fills both the phone
            // and username fields, and both remember boxes are ticked.
            if (!string.IsNullOrEmpty(isSaveLogin) && isSaveLogin == "true")
            {
                PhoneText = phone;
                UserNameText = phone;

                IsPhoneCheckedProperty = true;
                PSWLoginIsCheckedProperty = true;
            }
        }

        #region IDialogAware.cs
        public event Action<IDialogResult> RequestClose;
        public bool CanCloseDialog()
        {
            return true;
        }
        public void OnDialogClosed()
        {
            // Read by BingQRImage after its await, so a late-finishing fetch starts no timers.
            _isDialogClosed = true;
            if (_timer != null) _timer.Stop();
            if (_refreshtimer != null) _refreshtimer.Stop();
        }
        /// <param name="parameters"></param>
        public void OnDialogOpened(IDialogParameters parameters)
        {

        }

        public virtual void RaiseRequestClose(IDialogResult dialogResult)
        {
            // Does nothing when no one has subscribed to RequestClose.
            RequestClose?.Invoke(dialogResult);
        }
        #endregion
    }
}
