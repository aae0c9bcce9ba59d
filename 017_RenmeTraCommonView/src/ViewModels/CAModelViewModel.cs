/*
 * Runs a certificate-authentication dialog in one of two forms, chosen by
 * BasicDB.CentralizedConfiguration: native panels for picking a mode, or an embedded Chromium
 * page. In the page form, a local CAMode.html gets a JSObject registered as "jsEvent". Page script
 * calls InitView to fetch a server-provided iframe and inject it through the page's
 * InsertObjContent, and calls ScriptCallback to report which mode was clicked. Both forms end the
 * same way: set TBContext.IsSelectedEntity, flag CAContext.IsReload, and, if CertUnitName is then
 * non-empty, run RZSuccess. RZSuccess switches panels, records hashed certificate features, pushes
 * certificate data on a worker thread and starts a one-second countdown. When the countdown ends
 * it calls TBContext.CAChanged and raises RequestClose with Yes.
 */
using CefSharp;
using CefSharp.Wpf;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Input;
using System.Windows.Threading;
using RenmeTra.Bizlogic.@global;
using IoPath = System.IO.Path;
using RenmeTra.Bizlogic.Core.Entities;
using static RenmeTra.Bizlogic.Golobal;
using RenmeTra.Bizlogic.Profile;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Login.Service.Services;
using IoFile = System.IO.File;
using SysWin = System.Windows;
using SysThread = System.Threading.Thread;
using RenmeTra.Bizlogic.Core.Enums;

namespace RenmeTra.CommonView.ViewModels
{
    /// <summary>
    /// Prism dialog view model: the view binds to the visibility flags, labels and commands below,
    /// and the dialog service listens to RequestClose.
    /// </summary>
    public class CAModelViewModel : BindableBase, IDialogAware
    {
        /// <summary>
        /// Shared context read throughout: BasicDB holds configuration, and CAContext holds the
        /// current certificate (unit name, serial, validity) and its reload flag.
        /// </summary>
        private TBContext TBContext = null;
        private TBCABase _tbCABase;
    
        #region VARS
        /// <summary>
        /// Seconds left before auto-close. It is set to closeSecond only in the centralized branch
        /// of CaModeLoad; in the native branch it stays 0, so the first tick after RZSuccess closes
        /// the dialog.
        /// </summary>
        protected int counter = 0;
        /// <summary>
        /// obj
        /// </summary>
        private ChromiumWebBrowser webBrowser;
        /// <summary>
        /// Created in the constructor and exposed so the view can host it; only the centralized
        /// branch gives it an address.
        /// </summary>
        public ChromiumWebBrowser WebBrowser
        {
            get { return webBrowser; }
            set { SetProperty(ref webBrowser, value); }
        }

        /// <summary>
        /// 认证成功界面
        /// </summary>
        private bool _rzSuccessVisibilty = false;

        public bool RZSuccessVisibilty
        {
            get { return _rzSuccessVisibilty; }
            set { SetProperty(ref _rzSuccessVisibilty, value); }
        }

        /// <summary>
        /// 认证引导界面
        /// </summary>
        private bool _rzVisibilty = false;

        public bool RZVisibilty
        {
            get { return _rzVisibilty; }
            set { SetProperty(ref _rzVisibilty, value); }
        }


        /// <summary>
        /// 倒计时
        /// </summary>
        private string _contentDown;
        /// <summary>
        /// Countdown text shown after success, such as "(3s)", written by refreshTimer_Tick.
        /// </summary>
        public string ContentDown
        {
            get { return _contentDown; }
            set { SetProperty(ref _contentDown, value); }
        }

        /// <summary>
        /// 单位名称
        /// </summary>
        private string _dwName;
        public string DWName
        {
            get { return _dwName; }
            set { SetProperty(ref _dwName, value); }
        }

        /// <summary>
        /// 有效期
        /// </summary>
        private string _validity;
        public string Validity
        {
            get { return _validity; }
            set { SetProperty(ref _validity, value); }
        }
        /// <summary>
        /// 全部认证 姓名单位
        /// </summary>
        private string _lblCADW;
        /// <summary>
        /// Label pairs for the native panels: the lblCA pair is filled for a certificate obtained
        /// without scanning, the lblScan pair for one obtained by scanning.
        /// </summary>
        public string lblCADW
        {
            get { return _lblCADW; }
            set { SetProperty(ref _lblCADW, value); }
        }
        /// <summary>
        /// 全部认证 失效时间
        /// </summary>
        private string _lblCAExpDate;
        public string lblCAExpDate
        {
            get { return _lblCAExpDate; }
            set { SetProperty(ref _lblCAExpDate, value); }
        }
        /// <summary>
        /// 扫码认证 姓名单位
        /// </summary>
        private string _lblScanDW;
        public string lblScanDW
        {
            get { return _lblScanDW; }
            set { SetProperty(ref _lblScanDW, value); }
        }/// <summary>
         /// 扫码认证 失效时间
         /// </summary>
        private string _lblScanExpDate;
        public string lblScanExpDate
        {
            get { return _lblScanExpDate; }
            set { SetProperty(ref _lblScanExpDate, value); }
        }

        /// <summary>
        /// 个例模式 选择认证方式界面
        /// </summary>

        private bool _normalRZVisibilty = false;

        public bool NormalRZVisibilty
        {
            get { return _normalRZVisibilty; }
            set { SetProperty(ref _normalRZVisibilty, value); }
        }
        /// <summary>
        /// 扫码认证
        /// </summary>
        private bool _normalRZSMVisibilty = false;

        public bool NormalRZSMVisibilty
        {
            get { return _normalRZSMVisibilty; }
            set { SetProperty(ref _normalRZSMVisibilty, value); }
        }
        /// <summary>
        /// 扫码认证成功
        /// </summary>
        private bool _normalSMRZSuccessVisibilty = false;

        public bool NormalSMRZSuccessVisibilty
        {
            get { return _normalSMRZSuccessVisibilty; }
            set { SetProperty(ref _normalSMRZSuccessVisibilty, value); }
        }
        /// <summary>
        /// 全程认证成功界面
        /// </summary>

        private bool _normalCARZSuccessVisibilty = false;

        public bool NormalCARZSuccessVisibilty
        {
            get { return _normalCARZSuccessVisibilty; }
            set { SetProperty(ref _normalCARZSuccessVisibilty, value); }
        }
        /// <summary>
        /// 全程认证
        /// </summary>
        private bool _normalRZCAVisibilty = false;

        public bool NormalRZCAVisibilty
        {
            get { return _normalRZCAVisibilty; }
            set { SetProperty(ref _normalRZCAVisibilty, value); }
        }


        /// <summary>
        /// 情况认证完成支持关闭窗口
        /// </summary>
        private bool ISRZSuccess = false;

           #endregion

        #region CREATE CONTROLS
        /// <summary>
        /// Created at the end of CaModeLoad and started only by RZSuccess, so it exists before any
        /// success path can run.
        /// </summary>
        private DispatcherTimer _closeFormTimer;
        #endregion

        #region CTOR
        /// <summary>
        /// Commands are created before CaModeLoad because that method may show native panels whose
        /// buttons bind to them.
        /// </summary>
        public CAModelViewModel(TBContext context, TBCABase tBCABase)
        {
            _tbCABase = tBCABase;
            TBContext = context;
            this.WebBrowser = new ChromiumWebBrowser();
            CloseCommand = new DelegateCommand(CloseThisWindow);
            SMRZCommand = new DelegateCommand(DoSMRZ);
            CARZCommand = new DelegateCommand(DoCARZ);
            CaModeLoad();
        }


        /// <summary>
        /// Picks the dialog form from configuration and prepares it, then builds the countdown
        /// timer that both forms share.
        /// </summary>
        private void CaModeLoad()
        {
            // Runs first so that the CentralizedConfiguration check below reads the configuration
            // reloaded for the area.
            this.ReloadConfigByAreaName();
            if (!TBContext.BasicDB.CentralizedConfiguration)
            {
                NormalRZVisibilty = true;
                RZVisibilty = false;
                this.InitNormalView();
            }
            else
            {
                NormalRZVisibilty = false;
                RZVisibilty = true;
                //实例化web控件
                #region browser
                this.WebBrowser.FrameLoadEnd += OnFrameLoadEnd;
                // The address is built by plain concatenation, so EpHtmlPath must end with a
                // separator. Backslashes become slashes and spaces become %20: C:\My App\html\
                // gives C:/My%20App/html/CAMode.html.
                this.WebBrowser.Address = (Environments.EpHtmlPath + "CAMode.html").Replace("\\", "/").Replace(" ", "%20");
                this.AddChromiumWebBrowser();
                #endregion
                // With closeSecond at 3, the ticks show (3s), (2s) and (1s), and the fourth tick
                // closes the dialog, about four seconds after RZSuccess.
                counter = closeSecond;
                this.SetViewVissibilty("RZ");
            }
            _closeFormTimer = new DispatcherTimer();
            _closeFormTimer.Interval = TimeSpan.FromSeconds(1);
            _closeFormTimer.Tick += new EventHandler(refreshTimer_Tick);
        }
        /// <summary>
        /// Chooses native panels from CAModeType and CAContext state. A non-empty CertUnitName
        /// means a certificate is already present, and IsScanCode tells which mode produced it. In
        /// Both mode with a scanned certificate, for example, the scan-success panel shows
        /// alongside the CA button.
        /// </summary>
        protected void InitNormalView()
        {
            if (TBContext.BasicDB.CAModeType == EpCAModeType.CA)
            {
                if (!string.IsNullOrEmpty(TBContext.CAContext.CertUnitName) && !TBContext.IsScanCode)
                {
                    lblCADW = TBContext.CAContext.CertUnitName;
                    lblCAExpDate = "到期时间：" + TBContext.CAContext.CertValidDate;
                    NormalRZSMVisibilty = false;
                    NormalCARZSuccessVisibilty = true;
                }
                else
                {
                    NormalRZCAVisibilty = true;
                    NormalRZSMVisibilty = false;
                    NormalCARZSuccessVisibilty = false;
                }
            }
            else if (TBContext.BasicDB.CAModeType == EpCAModeType.Mobile)
            {
                if (!string.IsNullOrEmpty(TBContext.CAContext.CertUnitName) && TBContext.IsScanCode)
                {
                    lblScanDW = TBContext.CAContext.CertUnitName;
                    lblScanExpDate = "到期时间：" + TBContext.CAContext.CertValidDate;
                    NormalRZCAVisibilty = false;
                    NormalSMRZSuccessVisibilty = true;
                }
                else
                {
                    NormalRZCAVisibilty = false;
                    NormalRZSMVisibilty = true;
                    NormalSMRZSuccessVisibilty = false;
                }

            }
            else if (TBContext.BasicDB.CAModeType == EpCAModeType.Both)
            {
                if (string.IsNullOrEmpty(TBContext.CAContext.CertUnitName))
                {
                    NormalRZCAVisibilty = true;
                    NormalRZSMVisibilty = true;
                    NormalCARZSuccessVisibilty = false;
                    NormalSMRZSuccessVisibilty = false;
                }
                else if (TBContext.IsScanCode)
                {
                    lblScanDW = TBContext.CAContext.CertUnitName;
                    lblScanExpDate = "到期时间：" + TBContext.CAContext.CertValidDate;
                    NormalSMRZSuccessVisibilty = true;
                    NormalRZSMVisibilty = false;
                    NormalRZCAVisibilty = true;
                }
                else
                {
                    lblCADW = TBContext.CAContext.CertUnitName;
                    lblCAExpDate = "到期时间：" + TBContext.CAContext.CertValidDate;
                    NormalCARZSuccessVisibilty = true;
                    NormalRZCAVisibilty = false;
                    NormalRZSMVisibilty = true;
                }

            }
        }

        /// <summary>
        /// Reloads BasicDB using the first configured area name. It does nothing when prefecture
        /// info is missing, the context is already opened, ZBPlatFormCode is set, or areanames is
        /// empty.
        /// </summary>
        protected void ReloadConfigByAreaName()
        {
            if (TBContext.PrefecturePlatformInfo == null || TBContext.IsOpened)
            {
                return;
            }
            if (!string.IsNullOrEmpty(TBContext.ZBPlatFormCode))
            {
                return;
            }
            if (string.IsNullOrEmpty(TBContext.PrefecturePlatformInfo.areanames))
            {
                return;
            }
            // For example, "areaA,areaB" reloads with "areaA"; any later names are not used.
            List<string> areanames = ComFunction.GetSplitList(TBContext.PrefecturePlatformInfo.areanames, ',');
            string _cfgName = areanames[0];
            TBContext.BasicDB.ReloadBasicInfoOnStepNew(_cfgName);
        }

        /// <summary>
        /// Wires the embedded page to this view model. The F5/F12 key handler is installed only
        /// when T_SHOW_Devtools is exactly "1". JSObject events route page calls to InitView and
        /// the three click handlers.
        /// </summary>
        private void AddChromiumWebBrowser()
        {
            #region injec
            this.WebBrowser.FrameLoadEnd += OnFrameLoadEnd;
            if (TBContext.BasicDB.T_SHOW_Devtools == "1")
            {
                WebBrowser.KeyboardHandler = new CEFKeyBoardHander();
            }

            JSObject sharedObject = new JSObject();
            sharedObject.OnInit += InitView;
            sharedObject.OnCAClick += btnCA_Click;
            sharedObject.OnMobileClick += btnMoblie_Click;
            sharedObject.OnEbuslienseClick += btnEbuslienseClick_Click;
            WebBrowser.RegisterJsObject("jsEvent", sharedObject);
            #endregion
        }
        /// <summary>
        /// Switches top-level panels. In native mode only "RZSuccess" acts, and it also hides the
        /// native panels; in centralized mode "RZ" and "RZSuccess" toggle the page and success
        /// views. Any other string changes nothing.
        /// </summary>
        private void SetViewVissibilty(string RZType)
        {
            //Normal RZ
            if (!TBContext.BasicDB.CentralizedConfiguration)
            {
                if (RZType == "RZSuccess")
                {
                    RZSuccessVisibilty = true;
                    RZVisibilty = false;
                    NormalRZVisibilty = false;
                }
            }//centra RZ
            else
            {
                if (RZType == "RZSuccess")
                {
                    RZSuccessVisibilty = true;
                    RZVisibilty = false;
                }
                else if (RZType == "RZ")
                {
                    RZSuccessVisibilty = false;
                    RZVisibilty = true;
                }
            }
        }
        #endregion
        /// <summary>
        /// Fires for every frame that finishes loading, so the check below can run several times
        /// per page.
        /// </summary>
        private void OnFrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            this.CheckIFrameContent();
        }
        /// <summary>
        /// Only the frame at identifier index 1, the injected iframe, is inspected. If its source
        /// lacks the expected marker text, the local switch_one.html iframe is injected instead; a
        /// faulted source read is ignored.
        /// </summary>
        private void CheckIFrameContent()
        {
            List<long> frames = WebBrowser.GetBrowser().GetFrameIdentifiers();
            for (int i = 0; i < frames.Count; i++)
            {
                if (i == 1)
                {
                    IFrame frame = WebBrowser.GetBrowser().GetFrame(frames[i]);
                    if (frame != null)
                    {
                        frame.GetSourceAsync().ContinueWith(t =>
                        {
                            if (!t.IsFaulted)
                            {
                                if (!t.Result.Contains("重新操作"))
                                {
                                    Log.Error("认证页面内容加载不正确，加载本地页面");
                                    WebBrowser.ExecuteScriptAsync("InsertObjContent", GetLocalHtmlIFrame());
                                }
                            }
                        });
                    }
                   
                }
            }

        }
        /// <summary>
        /// The manual close path, which reports Cancel; the timer path reports Yes.
        /// </summary>
        private void CloseThisWindow()
        {
            RaiseRequestClose(new DialogResult(ButtonResult.Cancel));
        }

        /// <summary>
        /// 本地加载模式对话框
        /// </summary>
        /// <returns></returns>
        private string GetLocalHtmlIFrame()
        {
            // Uses the same slash and %20 normalization as the main page address.
            string indexFile = Environments.EpHtmlPath + "switch_one.html";
            return "<iframe frameborder='no' id='bztqzswitch' style='border:none;' src='" + indexFile.Replace("\\", "/").Replace(" ", "%20") + "' width='100%' height='100%' ></iframe>";

        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void InitView(object sender, EventArgs e)
        {
            string PlatformCode = TBContext.CAContext.CAParamInstance()["PlatFormCode"];
            string testurl = TBContext.BasicDB.MP_CAHtmlURL + "?platform=" + PlatformCode;
            if (string.IsNullOrEmpty(TBContext.BasicDB.MP_CAHtmlURL))
            {
                Uri dowithPath = new Uri(TBContext.BasicDB.MP_ServerURL);
                testurl = dowithPath.Scheme + "://" + dowithPath.Authority + "/EpMCertFrame/rest/mcert/getcahtml?platform=" + PlatformCode;
            }

            // The hidecatype query parameter is appended only when IsDraveTroProject is false.
            if (!TBContext.BasicDB.IsDraveTroProject)
            {
                testurl += "&hidecatype=332";
            }
            string htmlpage = ""; ;
            try
            {
                // Cuts the response down to its iframe element, turns double quotes into single
                // quotes and adds frameborder='no' to the opening tag.
                htmlpage = ComFunction.InvokeGet(testurl);
                htmlpage = htmlpage.Substring(htmlpage.IndexOf("<iframe"));
                htmlpage = htmlpage.Substring(0, htmlpage.IndexOf("</iframe>") + 10);
                htmlpage = htmlpage.Replace("\"", "'").Trim();
                htmlpage = htmlpage.Replace("<iframe", "<iframe frameborder='no'").Trim();

            }
            catch (Exception ex)
            {
                // After a failure, htmlpage keeps its last assigned value and is still injected:
                // empty if the request failed, or the uncut response if cutting failed.
                Log.Error("认证方式信息获取失败：" + ex.ToString() + " url:" + testurl);

            }
            WebBrowser.ExecuteScriptAsync("InsertObjContent", htmlpage);

        }
        /// <summary>
        /// Page-side CA choice. The sender is the dictionary from ScriptCallback and is stored as
        /// recognitionType only under centralized configuration; this check uses BasicDB.Instance
        /// rather than TBContext.BasicDB.
        /// </summary>
        protected virtual void btnCA_Click(object sender, EventArgs e)
        {
            if (BasicDB.Instance.CentralizedConfiguration)
            {
                TBContext.recognitionType = sender;
            }
            TBContext.IsSelectedEntity = CAModeSelected.CA;
            ReLoadCA();
            // Success appears here only if CertUnitName is already non-empty right after the
            // reload flag is set.
            if (!string.IsNullOrEmpty(TBContext.CAContext.CertUnitName))
            {
                this.RZSuccess();
            }
        }

        /// <summary>
        /// Native-panel CA choice bound to CARZCommand; same flow as btnCA_Click but without
        /// storing recognitionType.
        /// </summary>
        protected virtual void DoCARZ()
        {
            TBContext.IsSelectedEntity = CAModeSelected.CA;
            ReLoadCA();
            if (!string.IsNullOrEmpty(TBContext.CAContext.CertUnitName))
            {
                this.RZSuccess();
            }
        }


        protected virtual void btnMoblie_Click(object sender, EventArgs e)
        {
            if (BasicDB.Instance.CentralizedConfiguration)
            {
                TBContext.recognitionType = sender;
            }
            TBContext.IsSelectedEntity = CAModeSelected.Mobile;
            ReLoadCA();
            if (!string.IsNullOrEmpty(TBContext.CAContext.CertUnitName))
            {
                this.RZSuccess();
            }
        }
        /// <summary>
        /// Native-panel scan choice bound to SMRZCommand; the mobile counterpart of DoCARZ.
        /// </summary>
        protected virtual void DoSMRZ()
        {
            TBContext.IsSelectedEntity = CAModeSelected.Mobile;
            ReLoadCA();
            if (!string.IsNullOrEmpty(TBContext.CAContext.CertUnitName))
            {
                this.RZSuccess();
            }
        }

        //浙里办認証
        private void btnEbuslienseClick_Click(object sender, EventArgs e)
        {
            if (BasicDB.Instance.CentralizedConfiguration)
            {
                TBContext.recognitionType = sender;
            }
            // This mode is recorded as a Mobile selection, the same as MCERT.
            TBContext.IsSelectedEntity = CAModeSelected.Mobile;
            ReLoadCA();
            if (!string.IsNullOrEmpty(TBContext.CAContext.CertUnitName))
            {
                this.RZSuccess();
            }
        }

        /// <summary>
        /// Only raises the flag; the reload itself is left to CAContext.
        /// </summary>
        protected void ReLoadCA()
        {
            TBContext.CAContext.IsReload = true;
        }

        /// <summary>
        /// Locks the close button, marks success for Authenticate, fills the success labels and
        /// switches panels. It then records and pushes the certificate data and starts the
        /// countdown that closes the dialog.
        /// </summary>
        public virtual void RZSuccess()
        {
            this.CloseBtnEnabled = false;
            ISRZSuccess = true;
            DWName = TBContext.CAContext.CertUnitName;
            Validity = "到期时间：" + TBContext.CAContext.GetCertValidDate();
            SetViewVissibilty("RZSuccess");
            // Returns without recording or pushing when no user is logged in.
            this.InsertLogIni();
            this.CanCloseDialog();
            _closeFormTimer.Start();
        }


        /// <summary>
        /// Counts down once per second. Once counter reaches 0, it stops the timer, notifies the
        /// context of the certificate change and closes with Yes.
        /// </summary>
        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            if (counter > 0)
            {
                ContentDown = "(" + counter.ToString() + "s)";
                counter--;

            }
            else
            {
                _closeFormTimer.Stop();
                TBContext.CAChanged();
                RaiseRequestClose(new DialogResult(ButtonResult.Yes));
                return;

            }
        }



        /// <summary>
        /// 记录个例化 数据特征值
        /// </summary>
        /// <returns></returns>
        private void InsertLogIni()
        {
            // Records hashed features of the certificate and user, then starts the background
            // push. Nothing happens without a logged-in user.
            if (AdvanceTBGlobalInfo.gUser == null || !AdvanceTBGlobalInfo.gUser.IsLogin)
            {
                return;
            }

            // The serial number, validity date and user guid are each hashed and joined as
            // h1★h2★h3; ★ is the separator because the ini format cannot hold *.
            string snST = ComFunction.ComputeHashString(System.Text.Encoding.UTF8.GetBytes(this.TBContext.CAContext.GetCertSN()));

            string MaxdateST = ComFunction.ComputeHashString(System.Text.Encoding.UTF8.GetBytes(TBContext.CAContext.GetCertValidDate()));
            string BSXTguidST = ComFunction.ComputeHashString(System.Text.Encoding.UTF8.GetBytes(AdvanceTBGlobalInfo.gUser.UserGuid));
            //各个特征值用 ★(ini文件不支持 *)分隔
            string cainfoST = snST + "★" + MaxdateST + "★" + BSXTguidST;

            // Creates ini.ini in the startup folder with just a [doginfo] section header when it
            // is missing, so that the Ini reader has a file to open.
            string filePath = System.Windows.Forms.Application.StartupPath + "\\ini.ini";
            if (!IoFile.Exists(filePath))
            {
                IoFile.WriteAllText(filePath, "[doginfo]");
            }
            IProfile profile = new Ini(filePath);
            string[] files = profile.GetEntryNames("doginfo");

            lock (this)
            {
                // The push runs on its own thread so the UI thread does not wait on the network
                // call.
                SysThread t1 = new SysThread(SendToBQ);
                t1.Start(true);
            }
        }
        /// <summary>
        /// Runs on a worker thread, so any exception is logged with the certificate serial instead
        /// of being raised.
        /// </summary>
        private void SendToBQ(object obj)
        {
            try
            {
                string enddate = TBContext.CAContext.GetCertValidDate();
                // A value under 12 characters, such as a bare yyyy-MM-dd, is taken as a date only
                // and gets 23:59:59; longer values are reformatted to the second.
                if (!string.IsNullOrEmpty(enddate) && enddate.Length < 12)
                {
                    enddate = Convert.ToDateTime(enddate).ToString("yyyy-MM-dd 23:59:59");
                }
                else if (!string.IsNullOrEmpty(enddate))
                {
                    enddate = Convert.ToDateTime(enddate).ToString("yyyy-MM-dd HH:mm:ss");
                }

                // Sends the user guid, certificate unit name, serial, prefecture guid and end
                // date; the returned flag is not acted on.
                bool cadatasql = new Login.Service.Services.Service_LoginPro(new Dictionary<string, object> {
                          {
                            "userguid",AdvanceTBGlobalInfo.gUser.UserGuid
                        },{ "regcode", "" },{ "UserName", TBContext.CAContext.GetCertUnitName() }, { "SerialNumber", TBContext.CAContext.GetCertSN() },
                { "prefectureguid", BasicDB.Instance.ZhQ_Guid }, { "ValidityStartDate", "" }, { "ValidityEndDate", enddate }}).sendUserCAData();

            }
            catch (Exception ex)
            {
                Log.Error("推送接口失败：SendToBQ-" + TBContext.CAContext.GetCertSN() + ":" + ex.Message);
            }

        }
        #region dialog回调
        private string _title = "";
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        /// <summary>
        /// 认证完成后支持关闭窗口
        /// </summary>
        /// <returns></returns>
        public bool Authenticate()
        {
            // True only after RZSuccess has run.
            return ISRZSuccess;
        }
        /// <summary>
        /// 是否能关闭对话框
        /// </summary>
        /// <returns></returns>

        public bool CanCloseDialog()
        {
            // Always true, so the dialog service never refuses a close request.
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {

        }
        #endregion


        #region IDialogAware
        /// <summary>
        /// Raised with Cancel by CloseCommand and with Yes when the countdown ends.
        /// </summary>
        public event Action<IDialogResult> RequestClose;
        public virtual void RaiseRequestClose(IDialogResult dialogResult)
        {
            RequestClose?.Invoke(dialogResult);
        }

        /// <summary>
        /// Declared with new, so it hides BindableBase's event for code typed as this class; the
        /// raiser below swallows exceptions thrown by handlers.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;
        protected new virtual void OnPropertyChanged(string propertyName)
        {
            try
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            catch
            {
            }
        }


        /// <summary>
        /// 关闭对话框按钮-true标示可用
        /// </summary>
        private bool _closeBtnEnabled = true;
        /// <summary>
        /// Set false by RZSuccess so the user cannot cancel during the closing countdown.
        /// </summary>
        public bool CloseBtnEnabled
        {
            get { return _closeBtnEnabled; }
            set { SetProperty(ref _closeBtnEnabled, value); }

        }
        /// <summary>
        /// 超时时间
        /// </summary>
        protected int closeSecond = 3;


        /// <summary>
        /// Bound to the view's close button; leads to a Cancel result.
        /// </summary>
        public ICommand CloseCommand { get; }

        public ICommand SMRZCommand { get; }
        public ICommand CARZCommand { get; }
        #endregion
    }
    #region KeyBorder
    /// <summary>
    /// Installed only when devtools are enabled. On key release, F5 reloads and F12 opens developer
    /// tools; returning false still lets the browser handle the key.
    /// </summary>
    public class CEFKeyBoardHander : IKeyboardHandler
    {
        public bool OnKeyEvent(IWebBrowser browserControl, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers,
                            bool isSystemKey)
        {
            // Casts to the Forms Keys enum only when the code is defined there.
            if (type == KeyType.KeyUp &&
                Enum.IsDefined(typeof(System.Windows.Forms.Keys), windowsKeyCode))
            {
                System.Windows.Forms.Keys key = (System.Windows.Forms.Keys)windowsKeyCode;
                switch (key)
                {
                    case System.Windows.Forms.Keys.F5:
                        // Exact equality means only Ctrl alone counts; Ctrl+Shift+F5 takes the
                        // plain cached reload.
                        if (modifiers == CefEventFlags.ControlDown)
                        {
                            //Ctrl+F5, Do not use cache, reload from server
                            browser.Reload(true);
                        }
                        else
                        {
                            //F5, Reload, ok to use cache
                            browser.Reload();
                        }
                        break;
                    case System.Windows.Forms.Keys.F12:
                        browser.ShowDevTools();
                        break;
                   
                }
            }
            return false;
        }

        public bool OnPreKeyEvent(IWebBrowser browserControl, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode,
                                  CefEventFlags modifiers, bool isSystemKey, ref bool isKeyboardShortcut)
        {
            // No key is intercepted before the page sees it.
            return false;
        }
    }
#endregion
   
    #region JSObjec
    /// <summary>
    /// Bridge object exposed to page script as jsEvent; each page call is forwarded to the matching
    /// event subscribed by the view model.
    /// </summary>
    public class JSObject
    {
        public event EventHandler<EventArgs> OnInit;//启动时加载
        public event EventHandler<EventArgs> OnCAClick;//CA认证按钮
        public event EventHandler<EventArgs> OnMobileClick;//扫码认证按钮
        public event EventHandler<EventArgs> OnEbuslienseClick;//浙里办认证按钮


        /// <summary>
        /// 初始化
        /// </summary>
        public void InitView()
        {

            if (this.OnInit != null)
            {
                // Raised with null sender and arguments; InitView ignores both.
                this.OnInit(null, null);
            }
        }
        /// <summary>
        /// JS回调入口
        /// </summary>
        /// <param name="data">CA/MCERT触发源</param>
        public void ScriptCallback(object data)
        {
            // Expects a dictionary with a "mode" key, and the cast or lookup throws otherwise. The
            // dictionary becomes the event sender so handlers can keep it. Unknown modes, such as
            // "X", go to the mobile handler.
            Dictionary<string, object> dic = (Dictionary<string, object>)data;
            string _data = dic["mode"].ToString();
            switch (_data)
            {
                case "CA":
                    if (this.OnCAClick != null)
                    {
                        this.OnCAClick(dic, null);
                    }
                    break;
                case "MCERT":
                    if (this.OnMobileClick != null)
                    {
                        this.OnMobileClick(dic, null);
                    }
                    break;
                case "EBUSLICENSE":
                    if (this.OnEbuslienseClick != null)
                    {
                        this.OnEbuslienseClick(dic, null);
                    }
                    break;
                default:
                    if (this.OnMobileClick != null)
                    {
                        this.OnMobileClick(dic, null);
                    }
                    break;
            }
        }
    }
#endregion


}
