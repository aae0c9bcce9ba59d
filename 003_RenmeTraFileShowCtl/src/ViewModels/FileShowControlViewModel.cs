/*
 * Drives a document viewer for a WPF view through one of two hosted browsers. One is a WPF
 * WebBrowser that loads a local ControlPage.html and has generated object markup and script
 * injected into it. The other is a CefSharp ChromiumWebBrowser showing a PDF viewer page, steered
 * with script commands built by PDFShowHelper. Files arrive through the Prism OpenFileInfoEvent or
 * through ShowFile/OpenFile calls, and signing requests arrive through SignByPosWithPWDEvent or
 * the SignBy* methods, which forward to named functions in the page. The WebBrowser path runs
 * LoadCompleted, DocumentCompleted, CreateCtrContent, then OpenFile; the Chromium path runs
 * ShowFile, then InitChromViewer, which builds a browser or calls onInit.
 */
using RenmeTra.Bizlogic.@global;
using static RenmeTra.Bizlogic.Golobal;
using RenmeTra.FileShow.Core.Models;
using RenmeTra.FileShow.Ctl.Common;
using RenmeTra.FileShow.Ctl.Event;
using RenmeTra.Skin.Contracts;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using RenmeTra.Bizlogic.Common;
using RenmeTra.FileShow.Core.Helper;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Xml.Linq;
using System.Xml.XPath;
using CefSharp;
using CefSharp.Wpf;
using Alvorio.ZTB.WebControls;

namespace RenmeTra.FileShow.Ctl.ViewModels
{
    /// <summary>
    /// COM visibility is needed because SetWebbrowercontrol assigns this instance to
    /// WebBrowser.ObjectForScripting, which accepts only COM-visible objects; page script can then
    /// call public methods such as CombinePDFSign, DelPDFSign or DoDetection. The same instance is
    /// also registered in Chromium as "jsEvent".
    /// </summary>
    [ComVisible(true)]
    public class FileShowControlViewModel : BindableBase
    {
        private IEventAggregator _eventAggregator;
        /// <summary>
        /// The initializer is replaced by the constructor argument. BZTCode reads CAParamInstance
        /// from this context but takes the certificate values from TBContext.Instance.
        /// </summary>
        private TBContext _tbContext = new TBContext();

        /// <summary>
        /// 是否只读模式打开2012状态下有用
        /// </summary>
        public bool CopyNew = false;
        /// <summary>
        /// Holds the nested control type resolved in CreateCtrContent. GetSignCount and
        /// GetSignCountByPath return 0 while it is null; otherwise they create a fresh instance of
        /// it to read the seal count.
        /// </summary>
        Type tp;
        public List<string> signatureInfo;
        /// <summary>
        /// Rebuilt on every CreateCtrContent call. RefreshControl compares its ControlType with the
        /// configured PdfOpenType to decide whether a reload is needed.
        /// </summary>
        public EpDocShowCtl AlvorioPDFControl1;
        /// <summary>
        /// Created lazily by InitPDFShowHelper, but InitChromViewer replaces it on every call.
        /// Values such as TotalSignCount therefore belong to the most recently created helper.
        /// </summary>
        private PDFShowHelper m_PDFShowHelper;
        public bool keySignCon = false;
        private object _fileShowWebBrowser;
        /// <summary>
        /// The view hosts whatever object is stored here. SetProperty raises the change
        /// notification, so the view swaps controls when InitChromViewer publishes a new Chromium
        /// instance.
        /// </summary>
        public object FileShowWebBrowser
        {
            get { return _fileShowWebBrowser; }
            set { SetProperty(ref _fileShowWebBrowser, value); }
        }

        /// <summary>
        /// Created only outside H5 mode; the script-calling methods below dereference it directly.
        /// </summary>
        private WebBrowser _webBrowser;
        private ChromiumWebBrowser _cefwebBrowser;

        #region 电子印章

        /// <summary>
        /// Path of the file currently shown or signed. It may be a GUID-named copy made by
        /// CopyView, and CloseFile resets it to empty.
        /// </summary>
        public string strNewFileName;

        /// <summary>
        /// Built once and cached. The CA parameter dictionary is filled with the certificate
        /// serial, unit name and unit org number, then serialized to JSON. A null result (no
        /// TBContext.Instance) is not cached, so the next read tries again.
        /// </summary>
        public string BZTCode
        {
            get
            {
                if (_BZTCode == null && TBContext.Instance != null)
                {

                    Dictionary<string, string> caParam = _tbContext.CAContext.CAParamInstance();
                    caParam["dognum"] = TBContext.Instance.CAContext.GetCertSN();
                    caParam["danweiname"] = TBContext.Instance.CAContext.GetCertUnitName();
                    caParam["unitorgnum"] = TBContext.Instance.CAContext.GetUnitOrgNum();
                    // Moves the MP_ActiveCodeURL value to the MP_ServerURL key. The dictionary
                    // indexer throws KeyNotFoundException if the source key is absent.
                    caParam["MP_ServerURL"] = caParam["MP_ActiveCodeURL"];
                    caParam.Remove("MP_ActiveCodeURL");

                    _BZTCode = JSONHelper.JsonSerializer(caParam);


                }
                return _BZTCode;
            }
            // Assigning null forces the getter to rebuild the JSON on its next read.
            set { _BZTCode = value; }
        }
        private string _BZTCode = null;

        #endregion

        /// <summary>
        /// CreateCtrContent maps these codes: "1" and "9" give PDF with full control setup, "2" and
        /// "3" give Word, "4" and "7" give Image, "5" gives RTF, "6" gives Other, and "8" gives a
        /// plain canvas div.
        /// </summary>
        public string FileType = "1";
        public string FilePathName = "";
        public bool CanHandSignFile = true;

        /// <summary>
        /// 是否验章
        /// </summary>
        public bool CanVerifySign = true;
        public string SignMode = "";

        /// <summary>
        /// 打开控件类型
        /// </summary>
        public string ControlType = "";

        /// <summary>
        /// 签章预览图扩展
        /// </summary>
        public string SignViewType = "";
        private string OpendFile = "";
        private readonly IMsgBoxService _msgBoxService;
        /// <summary>
        /// Reset to false before a file is loaded. SignByPos and SignByPosition poll it every 100
        /// ms, up to 1000 times (about 100 seconds), waiting for it to become true.
        /// </summary>
        public bool IsFileOpen;

        /// <summary>
        /// The WebBrowser is set up before the event subscriptions, so an OpenFileInfoEvent handled
        /// here finds _webBrowser already assigned outside H5 mode.
        /// </summary>
        public FileShowControlViewModel(TBContext context, IEventAggregator eventAggregator, IMsgBoxService msgBoxService)
        {
            _msgBoxService = msgBoxService;
            _tbContext = context;
            SetWebbrowercontrol();
            _eventAggregator = eventAggregator;
            _eventAggregator.GetEvent<OpenFileInfoEvent>().Subscribe(OpenFileInfoEventRaised);
            _eventAggregator.GetEvent<SignByPosWithPWDEvent>().Subscribe(SignByPosWithPWDEventRaised);

            string[] abstr = Environment.GetCommandLineArgs();
        }

        /// <summary>
        /// Runs only outside H5 mode, and a null SigntureType also counts as non-H5. Loading
        /// ControlPage.html fires LoadCompleted, which starts the DocumentCompleted injection
        /// sequence.
        /// </summary>
        private void SetWebbrowercontrol()
        {
            if (FileShowContext.SigntureType == null || FileShowContext.SigntureType != "H5")
            {
                _webBrowser = new WebBrowser();
                _webBrowser.ObjectForScripting = this;
                _webBrowser.Source = new Uri(string.Format("{0}ControlPage.html",Environments.EpHtmlPath), UriKind.Absolute);
                _webBrowser.LoadCompleted += FileShowWebBrowser_LoadCompleted;
                FileShowWebBrowser = _webBrowser;
            }
        }

        /// <summary>
        /// 初始化Cef
        /// </summary>
        public void InitChromViewer()
        {
            // A new helper is made on each call, discarding any state the previous helper held.
            m_PDFShowHelper = new PDFShowHelper();
            // Cef must be initialized before a ChromiumWebBrowser can be constructed below.
            Common.ComFunction.InitializeCef();
            //初始化Cef浏览器
            if (_cefwebBrowser == null || !string.IsNullOrEmpty(BasicDB.Instance.ViewHtmlURL))
            {
                // The old browser is kept and disposed only after FileShowWebBrowser points at its
                // replacement, so the view never holds a disposed control.
                var oldBrowser = _cefwebBrowser;
                // A new browser is built when none exists yet, or on every call while ViewHtmlURL
                // is configured, because that viewer receives the file path in its address.
                // Otherwise the existing generic viewer is reused through onInit.
                _cefwebBrowser = new ChromiumWebBrowser();

                if (string.IsNullOrEmpty(BasicDB.Instance.ViewHtmlURL))
                {
                    // The generic viewer address carries no file; the file is not part of this
                    // URL.
                    _cefwebBrowser.Address = string.Format("{0}/generic/web/viewer.html", FileShowContext.PDFBaseUrl);
                }
                else
                {
                    // ShowFile clears CopyNew whenever ViewHtmlURL is set, so on that path
                    // FilePathName goes into the query as is, together with PDFViewMode (for
                    // example 7).
                    strNewFileName = CopyNew ? CopyView(FilePathName) : FilePathName;
                    _cefwebBrowser.Address = BasicDB.Instance.ViewHtmlURL + m_PDFShowHelper.GetViewHtmlParams(new Dictionary<string, string>(){
                        {"FilePath",strNewFileName},
                        {"PDFViewMode", PDFViewMode.ToString()}});
                }
                // Handlers and the JS binding are attached right after construction, before the
                // browser is published to the view.
                AddChromiumWebBrowser();
                FileShowWebBrowser = _cefwebBrowser;
                if (oldBrowser != null && !oldBrowser.IsDisposed)
                {
                    oldBrowser.Dispose();
                }

            }
            else
            {
                // Reuses the live browser: onInit resends the setup commands and then the command
                // that opens strNewFileName.
                onInit();
            }
        }

        /// <summary>
        /// 添加Chromium控件事件注册
        /// </summary>
        private void AddChromiumWebBrowser()
        {
            // Registers this instance as "jsEvent" so page script can call public methods such as
            // onSignDown. It also attaches download and lifespan handlers, plus a keyboard handler
            // only when T_SHOW_Devtools is "1".
            if (_cefwebBrowser != null && !_cefwebBrowser.IsDisposed)
            {
                if (_cefwebBrowser != null && !_cefwebBrowser.IsDisposed)
                {
                    _cefwebBrowser.RegisterJsObject("jsEvent", this);
                }
                if (_cefwebBrowser != null && !_cefwebBrowser.IsDisposed)
                {
                    _cefwebBrowser.DownloadHandler = new MyDownLoadFile();
                }
                if (_cefwebBrowser != null && !_cefwebBrowser.IsDisposed)
                {
                    _cefwebBrowser.LifeSpanHandler = new CefLifeSpanHandler();
                }
                if (BasicDB.Instance.T_SHOW_Devtools == "1")
                {
                    _cefwebBrowser.KeyboardHandler = new CEFKeyBoardHander();
                }
            }
        }
        /// <summary>
        /// 释放chrom窗口
        /// </summary>
        public void ChromiumWebBrowserDispose()
        {
            // Any exception during disposal is logged at Info level and swallowed.
            try
            {
                if (_cefwebBrowser != null && !_cefwebBrowser.IsDisposed)
                {
                    _cefwebBrowser.Dispose();
                    _cefwebBrowser.Dispose();
                }
            }
            catch (Exception e)
            {
                Log.Info(e.ToString());
            }
        }
        /// <summary>
        /// 刷新控件
        /// </summary>
        public void RefreshControl(bool force = false)
        {
            // Without force the method returns early in three cases: no control exists yet;
            // PdfOpenType is "195" or "99", where the new type is only copied onto the control; or
            // the type has not changed. For example, ControlType "38" with PdfOpenType "60"
            // reloads.
            if (!force)
            {
                if (AlvorioPDFControl1 == null)
                {
                    return;
                }
                if (BasicDB.Instance.PdfOpenType.Equals("195") || BasicDB.Instance.PdfOpenType.Equals("99"))
                {
                    //云平台控件一直创建新的页面
                    AlvorioPDFControl1.ControlType = BasicDB.Instance.PdfOpenType;
                    return;
                }
                else
                {
                    if (AlvorioPDFControl1.ControlType == BasicDB.Instance.PdfOpenType)
                    {
                        return;
                    }
                }
            }
            // A forced refresh reloads only while the Chromium browser is alive; for example,
            // force=true with a null Chromium browser does nothing.
            if (((_cefwebBrowser != null && !_cefwebBrowser.IsDisposed) && force) || !force)
            {
                ReLoadControl();
            }
        }
        private void FileShowWebBrowser_LoadCompleted(object sender, NavigationEventArgs e)
        {
            DocumentCompleted();
        }
        /// <summary>
        /// In H5 mode the file goes through ShowFile and the close path is ignored. Otherwise the
        /// new file is opened first and CloseFile runs afterwards, which also leaves strNewFileName
        /// empty.
        /// </summary>
        private void OpenFileInfoEventRaised(OpenFileInfoEventArgs args)
        {
            string openFilePath = args.OpenFilePath;
            string closeFilePath = args.CloseFilePath;
            if (FileShowContext.SigntureType == "H5")
            {
                OpendFile = openFilePath;
                ShowFile(openFilePath, null);
                return;
            }
            //先打开新文件，再关闭打开文件，避免列表显示不刷新
            if (!string.IsNullOrEmpty(openFilePath))
            {
                OpendFile = openFilePath;
                OpenFile(openFilePath, false);
            }

            if (!string.IsNullOrEmpty(closeFilePath))
            {
                CloseFile();
            }
        }
        /// <summary>
        /// Routes by PdfOpenType. "38" signs the current page through AppendSignByPosWithPWD. "60"
        /// signs a page range when FunctionName is "AppendSignByPos5", and a single page through
        /// AppendSignByPos4 otherwise. Any other type is ignored, and script results are discarded.
        /// </summary>
        private void SignByPosWithPWDEventRaised(SignByPosWithPWDEventArgs args)
        {
            int NowPDFPage = args.NowPDFPage;
            float realX = args.realX;
            float realY = args.realY;
            string NowPDFPath = args.NowPDFPath;
            string signatureIndex = args.signatureIndex;
            string CAPwd = args.CAPwd;
            string FunctionName = args.FunctionName;
            int StartPageNo = args.StartPageNo;
            int EndPageNo = args.EndPageNo;

            if (BasicDB.Instance.PdfOpenType == "38")
            {
                SignByPosWithPWD(NowPDFPage, realX, realY, NowPDFPath, signatureIndex, CAPwd);
            }
            else if (BasicDB.Instance.PdfOpenType == "60")
            {

                Log.Info("FunctionName:" + FunctionName);
                if (FunctionName == "AppendSignByPos5")
                {
                    SignByPosWithPWD_JGLXQZJJTec(StartPageNo, EndPageNo, realX, realY, NowPDFPath, signatureIndex, CAPwd);
                }
                else
                {
                    SignByPosWithPWD_JGLXQZNew(NowPDFPage, realX, realY, NowPDFPath, signatureIndex, CAPwd);
                }

            }

        }
        /// <summary>
        /// Runs on every WebBrowser load. It builds the markup and script, injects them,
        /// initializes the control, then opens FilePathName if one is set.
        /// </summary>
        private void DocumentCompleted()
        {


            CheckShowCtlType();
            string ObjContent;
            string JSContent;
            CreateCtrContent(out ObjContent, out JSContent);

            // Empty markup means PDFShowHelper claimed the type in CreateCtrContent. With IsShowH5
            // set, the static SigntureType switches to "H5", so later SetWebbrowercontrol and
            // OpenFileInfoEventRaised calls take the H5 path.
            if (string.IsNullOrEmpty(ObjContent) && _tbContext.IsShowH5)
            {
                FileShowContext.SigntureType = "H5";
                return;
            }
            // Markup must go in before the script: inserting the script runs "new PDFCtrClass()",
            // which looks up the element PDFCtr_obj.
            _webBrowser.InvokeScript("InsertObjContent", new object[] { ObjContent });

            _webBrowser.InvokeScript("InsertJsScript", new object[] { JSContent });
            // InitCtr has to run before OpenFile so the page control is initialized when the file
            // arrives.
            _webBrowser.InvokeScript("InitCtr");

            if (!string.IsNullOrEmpty(FilePathName))
            {
                OpenFile(FilePathName, CopyNew);
            }
        }
        public void CreateCtrContent(out string ObjContent, out string JSContent)
        {
            //数据一般在20ms左右加载完成
            Thread.Sleep(100);
            // A fresh control per call. The ID "PDFCtr" prefixes every generated script name:
            // PDFCtr_obj, PDFCtrClass and the global PDFCtr.
            AlvorioPDFControl1 = new EpDocShowCtl();
            AlvorioPDFControl1.ID = "PDFCtr";
            ObjContent = "";
            JSContent = "";
            // Only codes "1" and "9" set control type, register key, permissions and the
            // InitAlvorioPDFControl overrides; the other codes set only DocumentType.
            if (FileType == "1" || FileType == "9")
            {
                AlvorioPDFControl1.DocumentType = EpDocShowCtl.DocType.PDF;
                AlvorioPDFControl1.ControlType = BasicDB.Instance.PdfOpenType;
                AlvorioPDFControl1.RegisterKey = BasicDB.Instance.PdfDisplayCode;

                AlvorioPDFControl1.CanOpenCloseFile = false;
                AlvorioPDFControl1.CanPrintFile = true;
                AlvorioPDFControl1.CanVerifySign = CanVerifySign;
                // Only the exact string "false" disables signing; any other value, including null,
                // enables hand and normal signing.
                if (FileShowContext.AllowSign == "false")
                {
                    AlvorioPDFControl1.CanHandSignFile = false;
                    AlvorioPDFControl1.CanSignFile = false;
                }
                else
                {
                    AlvorioPDFControl1.CanHandSignFile = true;
                    AlvorioPDFControl1.CanSignFile = true;
                }
                InitAlvorioPDFControl();
            }
            else if (FileType == "2")
            {
                AlvorioPDFControl1.DocumentType = EpDocShowCtl.DocType.Word;
            }
            else if (FileType == "3")
            {
                AlvorioPDFControl1.DocumentType = EpDocShowCtl.DocType.Word;
            }
            else if (FileType == "4")
            {
                AlvorioPDFControl1.DocumentType = EpDocShowCtl.DocType.Image;
            }
            else if (FileType == "5")
            {
                AlvorioPDFControl1.DocumentType = EpDocShowCtl.DocType.RTF;
            }
            else if (FileType == "6")
            {
                AlvorioPDFControl1.DocumentType = EpDocShowCtl.DocType.Other;

            }
            else if (FileType == "7")
            {
                AlvorioPDFControl1.DocumentType = EpDocShowCtl.DocType.Image;
            }
            else if (FileType == "8")
            {
                // This div is the result only if SetCtlType returns true below; otherwise the
                // markup built from the control replaces it.
                ObjContent = @"<div id=""canvas3d"" style=""height: " + _webBrowser.Height + "px; width: " + _webBrowser.Width + @"px""></div>";
            }
            // A true result means PDFShowHelper handles this type pair. ObjContent then stays
            // empty, or holds the canvas div for code "8", and no page-side control is built.
            if (m_PDFShowHelper.SetCtlType(FileType, AlvorioPDFControl1.ControlType))
            {
                return;
            }

            // The type is looked up by name as a nested type of EpDocShowCtl, formed as
            // DocumentType followed by ControlType; for example, PDF and "38" give a nested type
            // named PDF38.
            Assembly tempAssem = Assembly.Load("AlvorioCaDotNet");
            tp = tempAssem.GetType("Alvorio.ZTB.WebControls.EpDocShowCtl+" + AlvorioPDFControl1.DocumentType.ToString() + AlvorioPDFControl1.ControlType);
            if (tp == null)
            {
                throw new Exception("未实现控件为" + AlvorioPDFControl1.DocumentType.ToString() + AlvorioPDFControl1.ControlType + "的展示控件。");
            }
            EpDocShowCtl.IDoc idoc = Activator.CreateInstance(tp) as EpDocShowCtl.IDoc;
            StringBuilder sbTest = new StringBuilder();

            // TransformToDevice converts device-independent units to pixels, and it requires the
            // main window to be connected to a presentation source. Example: an 800 by 600 browser
            // at a 1.5 scale gives 800*1.5-20 = 1180 pixels wide and 900 pixels high.
            var matrix = PresentationSource.FromVisual(Application.Current.MainWindow).CompositionTarget.TransformToDevice;

            //DPI比数
            var dpimultipleX = matrix.M11;
            var dpiultipleY = matrix.M22;
            double webW = _webBrowser.ActualWidth * dpimultipleX - 20;
            double webH = _webBrowser.ActualHeight * dpiultipleY;
            System.Web.UI.WebControls.Unit ctlWidth = new System.Web.UI.WebControls.Unit(webW, System.Web.UI.WebControls.UnitType.Pixel);
            System.Web.UI.WebControls.Unit ctlHeight = new System.Web.UI.WebControls.Unit(webH, System.Web.UI.WebControls.UnitType.Pixel);
            sbTest.Append(idoc.CreateObjScript(AlvorioPDFControl1, ctlWidth, ctlHeight));
            ObjContent = sbTest.ToString();

            StringBuilder sb1 = new StringBuilder();
            // The generated class assigns its prototype members inside the constructor, so Init,
            // OpenFile, CloseFile and the extra functions exist only after the closing "new
            // PDFCtrClass()" runs.
            sb1.Append(idoc.CreateJSObject());
            string ctltype = AlvorioPDFControl1.ID;
            string ctlobj = ctltype + "_obj";
            /*写Class*/
            sb1.Append("\r\n<script>function " + ctltype + "Class(){\r\n var obj=document.getElementById('" + ctlobj + "');\r\n ");
            sb1.Append(ctltype + "Class.prototype.Init=function (param) { " + idoc.InitScript(AlvorioPDFControl1) + "};");
            sb1.Append(ctltype + "Class.prototype.OpenFile=function (url,param1) { " + idoc.OpenScript() + "};");
            sb1.Append(ctltype + "Class.prototype.CloseFile=function () { " + idoc.CloseScript() + "};");
            string str = idoc.FunctionScript(AlvorioPDFControl1);
            sb1.Append(str);
            // Adds an empty ResizePage when the control's functions lack one, so the page can call
            // it unconditionally.
            if (!str.Contains("Class.prototype.ResizePage"))
            {
                sb1.Append(ctltype + "Class.prototype.ResizePage=function () { };");
            }
            sb1.Append("};\r\nvar " + ctltype + "= new " + ctltype + "Class();</script>");
            JSContent = sb1.ToString();
        }

        /// <summary>
        /// The parameter shadows the CopyNew field and defaults to true, so a call with only a path
        /// opens a copy. Without a WebBrowser, only strNewFileName is updated.
        /// </summary>
        public void OpenFile(string filepath, bool CopyNew = true)
        {

            strNewFileName = CopyNew ? CopyView(filepath) : filepath;
            if (_webBrowser != null)
                _webBrowser.InvokeScript("OpenFile", new object[] { strNewFileName });
        }
        /// <summary>
        /// 复制一个中转文件到插件中
        /// </summary>
        /// <returns></returns>
        public string CopyView(string FilePath)
        {
            // The copy is placed beside the source under a GUID name with the same extension; for
            // example, C:\a\b.pdf becomes C:\a\{guid}.pdf. The method also stores that path in
            // strNewFileName as a side effect.
            FileInfo FI = new FileInfo(FilePath);
            if (!Directory.Exists(FI.DirectoryName))
            {
                Directory.CreateDirectory(FI.DirectoryName);
            }
            strNewFileName = FI.DirectoryName + "\\" + Guid.NewGuid().ToString() + FI.Extension;
            File.Copy(FilePath, strNewFileName);
            return strNewFileName;
        }

        /// <summary>
        /// Keyed by the copy's file name without its directory, and filled only when ShowFile makes
        /// a copy. Add throws on a repeated key, which GUID names make unlikely.
        /// </summary>
        public Dictionary<string, object> MapSignedInfo = new Dictionary<string, object>();
        /// <summary>
        /// Resets IsFileOpen, switches FileType when FileLX is given, records the path, copies it
        /// when allowed, then builds or reuses the Chromium viewer.
        /// </summary>
        public void ShowFile(string filePathName, Dictionary<string, string> mapSignNode, bool copyNew = false, string FileLX = "")
        {
            IsFileOpen = false;
            if (!string.IsNullOrEmpty(FileLX))
            {
                ReLoadControlByFileLX(FileLX);
            }
            CheckShowCtlType();

            FilePathName = filePathName;
            this.CopyNew = copyNew;

            // A copy is made only when no ViewHtmlURL is configured and the caller asked for one.
            // For example, copyNew=true with ViewHtmlURL set shows the original path.
            CopyNew = string.IsNullOrEmpty(BasicDB.Instance.ViewHtmlURL) && CopyNew;

            strNewFileName = CopyNew ? CopyView(FilePathName) : FilePathName;
            if (mapSignNode != null && CopyNew)
            {
                // Adds "FilePath" to the caller's own dictionary, so passing one that already
                // holds that key throws.
                mapSignNode.Add("FilePath", strNewFileName);
                MapSignedInfo.Add(Path.GetFileName(strNewFileName), mapSignNode);
            }

            InitChromViewer();
        }

        /// <summary>
        /// The branch follows TBContext.Instance.IsShowH5, not the injected context. Outside H5 it
        /// calls the page CloseFile function; in H5 it sends the helper's close command to
        /// Chromium.
        /// </summary>
        public void CloseFile()
        {
            strNewFileName = "";
            if (!TBContext.Instance.IsShowH5)
            {
                if (_webBrowser != null)
                {
                    _webBrowser.InvokeScript("CloseFile");
                }
            }
            else
            {
                InitPDFShowHelper();
                evalScript(m_PDFShowHelper.CloseFile());
            }
        }
        /// <summary>
        /// SetCtlType is called here only for its effect on the helper; its result is ignored.
        /// </summary>
        public void CheckShowCtlType()
        {
            InitPDFShowHelper();
            m_PDFShowHelper.SetCtlType(FileType, ControlType);
        }
        public void InitPDFShowHelper()
        {
            if (m_PDFShowHelper == null)
            {
                m_PDFShowHelper = new PDFShowHelper();
            }
        }
        /// <summary>
        /// First reads the count straight from the file through a fresh instance of tp. If that
        /// throws, it optionally opens the file uncopied in the page and asks GetQzCount. It
        /// returns 0 when tp is null or no document is loaded, and the cast needs the result to be
        /// a boxed int.
        /// </summary>
        public int GetSignCount(string filepath, bool IsNeedOpenFile = true)
        {
            CheckShowCtlType();
            object objQzCount = 0;
            try
            {
                if (tp == null)
                {
                    return 0;
                }
                Log.Info("检查签章个数-" + filepath);
                objQzCount = (Activator.CreateInstance(tp) as EpDocShowCtl.IPdf).GetSealCnt(filepath);
            }
            catch (Exception error)
            {
                if (IsNeedOpenFile)
                    OpenFile(filepath, false);

                if (_webBrowser.Document == null)
                {
                    return 0;
                }
                objQzCount = _webBrowser.InvokeScript("GetQzCount");

            }
            return (int)objQzCount;
        }

        public void GoToBookMark(string BookMark)
        {
            _webBrowser.InvokeScript("GoToBookMark", new object[] { BookMark });
        }
        /// <summary>
        /// Returns 0 unless a document is loaded and FileType is exactly "1"; code "9" also returns
        /// 0.
        /// </summary>
        public int GetVScrollLocation()
        {
            if (_webBrowser.Document == null)
            {
                return 0;
            }
            string FileType = this.FileType;
            if (!FileType.Equals("1"))
            {
                return 0;
            }
            else
            {
                return Convert.ToInt32(_webBrowser.InvokeScript("GetVScrollLocation"));
            }
        }

        public void InitSignatureParameter()
        {
            if (_webBrowser.Document != null)
                _webBrowser.InvokeScript("InitSignatureParameter");
        }

        /// <summary>
        /// Raised with this instance as sender by CombinePDFSign and CombinePDFSignByPath.
        /// onSignDown instead passes the MapSignedInfo entry, possibly null, as sender with null
        /// args, so handlers must accept both forms.
        /// </summary>
        public event EventHandler<EventArgs> AfterSign;
        public event EventHandler<EventArgs> AfterDelSign;
        public void CombinePDFSign()
        {
            if (AfterSign != null)
            {
                AfterSign(this, EventArgs.Empty);
            }
        }

        public void DelPDFSign()
        {
            if (AfterDelSign != null)
            {
                AfterDelSign(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 检测驱动是否正常安装
        /// </summary>
        /// <param name="Message"></param>
        public void DoDetection(string Message)
        {
            // The message is logged and then passed on with a reinstall hint for the signing
            // driver.
            Log.Error(Message);
            RenmeTra.Bizlogic.Common.ComFunction.DoDetection("驱动未安装正确，请检查检测工具中签章检测是否正常，如不正常，请重装驱动后再试！\r\n" + Message, false);

        }

        /// <summary>
        /// 重新加载web控件
        /// </summary>
        public void ReLoadControl()
        {
            if (_webBrowser == null)
            {
                return;
            }
            // Setting Source starts a new load. Removing the handler before adding it keeps
            // exactly one subscription, so DocumentCompleted runs once per load rather than once
            // per reload made.
            _webBrowser.Source = new Uri(Environments.EpHtmlPath + ("ControlPage.html"), UriKind.Absolute);
            _webBrowser.LoadCompleted -= FileShowWebBrowser_LoadCompleted;
            _webBrowser.LoadCompleted += FileShowWebBrowser_LoadCompleted;
        }
        public void ReLoadControlByFileLX(string FileLX)
        {
            // FileLX "92" selects code "9" and any other value selects "1"; a reload happens only
            // on a change. Example: FileType "1" with FileLX "92" becomes "9" and reloads, and a
            // later FileLX "10" switches back and reloads again.
            string _FileType = "1";
            if (FileLX == "92")
            {
                _FileType = "9";
            }
            if (FileType != _FileType)
            {
                FileType = _FileType;
                ReLoadControl();
            }
        }
        /// <summary>
        /// 默认iframe完成后显示的数据（可用语评分依评分控件自定义，但务必实现本方法）
        /// </summary>
        public void onInit()
        {
            // Modes 5 and 6 send no certificate serial. The setup commands below are all sent
            // before the final open command, which loads strNewFileName.
            string params1 = (PDFViewMode == 5 || PDFViewMode == 6) ? "" : TBContext.Instance.CAContext.GetCertSN();
            string initCmd = m_PDFShowHelper.GetInitCmd(params1, SignMode, BasicDB.Instance.T_H5_SignTip, keySignCon, SignViewType == "2");
            evalScript(initCmd);
            if (BasicDB.Instance.H5HideLogo)
            {
                //隐藏微软LOGO
                evalScript(m_PDFShowHelper.HideLogo());
            }

            // Modes 5 and 6 hide the sign button and toolbar buttons "10" and "99"; every other
            // mode hides the delete container instead.
            if (PDFViewMode == 5 || PDFViewMode == 6)
            {
                evalScript(m_PDFShowHelper.HideSignButton());
                evalScript(m_PDFShowHelper.ShowToolBarButton("10", "false"));
                evalScript(m_PDFShowHelper.ShowToolBarButton("99", "false"));
            }
            else
            {
                evalScript(m_PDFShowHelper.SetDeleteCombtainerHide());
            }

            if (BasicDB.Instance.H5BatchSign)
            {
                //显示 电子印章免盖滑动
                evalScript(m_PDFShowHelper.ShowToolBarButton("330", "true"));
            }

            if (BasicDB.Instance.H5SaveAsButton)
            {
                //显示 保存为
                evalScript(m_PDFShowHelper.ShowToolBarButton("2", "true"));
            }

            if (BasicDB.Instance.H5HiddenSignContent)
            {
                //签章内容不显示 
                evalScript(m_PDFShowHelper.HiddenSignContent());
            }
            if (!CanVerifySign)
            {
                //设置只验证印章
                evalScript(m_PDFShowHelper.SetNoVerifySign(true));
            }

            // A key of the form "mode-button" applies only when its mode prefix equals
            // PDFViewMode; for example, "12-330" applies in mode 12 only, while "2" always
            // applies. int.Parse throws if the prefix is not a number. These commands follow the
            // fixed ones, so they can override them.
            Dictionary<string, string> mapVal = RenmeTra.Bizlogic.Common.ComFunction.GetMapVal(BasicDB.Instance.H5CommonSetButton);
            foreach (KeyValuePair<string, string> val in mapVal)
            {
                if (val.Key.Contains("-"))
                {
                    if (PDFViewMode == int.Parse(val.Key.Split('-')[0]))
                    {
                        evalScript(m_PDFShowHelper.ShowToolBarButton(val.Key.Split('-')[1], val.Value));
                    }
                }
                else
                {
                    evalScript(m_PDFShowHelper.ShowToolBarButton(val.Key, val.Value));
                }
            }

            if (SignViewType == "2")
            {
                //显示关闭按钮
                evalScript(m_PDFShowHelper.ShowToolBarButton("89", "false"));
            }

            //打开工具栏
            if (SignViewType == "1" || SignViewType == "2")
            {
                //显示目录
                evalScript(m_PDFShowHelper.ShowToolBarButton("10", "false"));
            }

            //不允许盖章时隐藏盖章按钮
            if (FileShowContext.AllowSign == "false")
            {
                evalScript(m_PDFShowHelper.HideSignButton());
            }

            // The file is opened last, after every toolbar and signing setting has been sent.
            initCmd = m_PDFShowHelper.GetOpenFileCmd(strNewFileName);
            evalScript(initCmd);
        }

        /// <summary>
        /// The H5 path waits up to about 100 seconds for IsFileOpen and continues even if it never
        /// becomes true. It then signs through the helper off the UI thread. A non-empty helper
        /// result is returned as is. Otherwise TotalSignCount becomes signCount, onSignDown runs
        /// when it is positive, the file is shown again, and "True" is returned.
        /// </summary>
        public string SignByPos(int page, float x, float y, string pdfpath, out int signCount, string nSignatureIndex = "", string pwd = "", string signData = "", List<BatchSignInfo> signInfoList = null, bool isSmartSign = false, bool needPageRange = false)
        {
            signCount = 0;
            if (FileShowContext.SigntureType == "H5")
            {
                // This wait blocks the calling thread for its whole duration.
                Task.Run(async () =>
                {
                    //等待文件打开成功
                    for (int i = 0; i < 1000; i++)
                    {
                        await Task.Delay(100);
                        if (IsFileOpen)
                        {
                            break;
                        }
                    }
                }).Wait();
                Task<string> t1 = Task.Factory.StartNew(() =>
                {
                    return m_PDFShowHelper.SignByPos(strNewFileName, signData, signInfoList, isSmartSign, needPageRange);
                });
                // evalScript marshals to the dispatcher, so a caller on the UI thread keeps
                // processing dispatcher work while it waits.
                string result = RenmeTra.Bizlogic.Common.ComFunction.AwaitByPushFrame(t1);
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }
                signCount = m_PDFShowHelper.TotalSignCount;

                if (signCount > 0)
                {
                    t1 = Task.Factory.StartNew(() =>
                    {
                        return onSignDown(strNewFileName);
                    });
                    RenmeTra.Bizlogic.Common.ComFunction.AwaitByPushFrame(t1);
                }
                //刷新预览
                ShowFile(strNewFileName, null);
                return "True";
            }
            else
            {
                // Outside H5, signData, the batch list and the smart-sign flags are ignored, and
                // signCount stays 0.
                return SignByPosWithPWD(page, x, y, pdfpath, nSignatureIndex, pwd);
            }
        }

        /// <summary>
        /// When BatchSignPositionSelect is set, the page is first asked for its sign data. The
        /// signed path then selects the MapSignedInfo entry, which becomes the AfterSign sender
        /// (null when absent). The empty return gives page script a value.
        /// </summary>
        public string onSignDown(string filepath)
        {
            if (BasicDB.Instance.BatchSignPositionSelect)
            {
                evalScript("epTools.getSignData()");
            }
            filepath = m_PDFShowHelper.GetRealSignedPDFPath(filepath);
            MapSignedInfo.TryGetValue(filepath, out object obj);
            AfterSign?.Invoke(obj, null);
            return "";
        }

        public string SignPDFByPos(float x, float y, string pdfpath, string nSignatureIndex)
        {
            // The script result must be non-null, or ToString throws.
            return _webBrowser.InvokeScript("AppendSignByPosNoOpenAllPage", new object[] { x, y, pdfpath, nSignatureIndex }).ToString();
        }
        public string SignByPosWithPWD(int page, float x, float y, string filepath, string nSignatureIndex, string pwd)
        {
            // filepath is not sent to the page; the script signs whatever file the page already
            // has open.
            return _webBrowser.InvokeScript("AppendSignByPosWithPWD", new object[] { page, x, y, nSignatureIndex, pwd }).ToString();

        }
        /// <summary>
        /// 互信通点击预览中的签章位置调出签章
        /// </summary>
        public string SignByPosWithPWD_JG(float x, float y, string filepath, string nSignatureIndex, string pwd)
        {
            // A GUID copy is opened first, so the signature lands on the copy held in
            // strNewFileName rather than on the original.
            OpenFile(filepath, true);
            return _webBrowser.InvokeScript("AppendSignByPos2", new object[] { x, y, nSignatureIndex, pwd }).ToString();
        }
        public string SignByPosWithPWD_JGLXQZ(float x, float y, string filepath, string nSignatureIndex, string pwd)
        {

            // Same as above, but through AppendSignByPos3.
            OpenFile(filepath, true);
            return _webBrowser.InvokeScript("AppendSignByPos3", new object[] { x, y, nSignatureIndex, pwd }).ToString();
        }
        public string SignByPosWithPWD_JGLXQZNew(int page, float x, float y, string filepath, string nSignatureIndex, string pwd)
        {
            // No file is opened here; the page signs its current file on the given page.
            return _webBrowser.InvokeScript("AppendSignByPos4", new object[] { page, x, y, nSignatureIndex, pwd }).ToString();
        }

        public string SignByPosWithPWD_JGLXQZJJTec(int StartPageNo, int EndPageNo, float x, float y, string filepath, string nSignatureIndex, string pwd)
        {
            Log.Info("StartsignAppendSignByPos5");
            // Signs every page from StartPageNo to EndPageNo, with log lines before and after the
            // script call.
            var result = _webBrowser.InvokeScript("AppendSignByPos5", new object[] { StartPageNo, EndPageNo, x, y, nSignatureIndex, pwd });
            Log.Info("SignAppendSignByPos5End");
            return result.ToString();

        }

        /// <summary>
        ///  根据盖章位置直接盖章
        /// 先wait是为window.callCSharp赋值添加
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="filepath"></param>
        /// <param name="pwd"></param>
        /// <param name="nSignatureIndex"></param>
        /// <returns></returns>
        public void SignByPosition(int page, float x, float y, string filepath, string pwd, string nSignatureIndex)
        {
            // Opens a copy through onInit, which needs m_PDFShowHelper to exist. It then polls
            // IsFileOpen for up to about 100 seconds. The position-sign command is sent only if
            // the file opened, and a timeout ends silently.
            IsFileOpen = false;
            strNewFileName = CopyView(filepath);
            onInit();
            m_PDFShowHelper.SetDeleteContainersHide();

            bool loadSuccess = false;

            Task.Run(async () =>
            {
                for (int i = 0; i < 1000; i++)
                {
                    await Task.Delay(100);
                    if (IsFileOpen)
                    {
                        loadSuccess = true;
                        break;
                    }
                }
            }).Wait();
            if (loadSuccess)
            {
                string initCmd = m_PDFShowHelper.PositionSign(page, x, y, pwd, nSignatureIndex);
                evalScript(initCmd);
            }
        }

        public int GetSealByType(int sealtype, string filepath)
        {
            // The copy is opened before the null check; with no WebBrowser the method returns 0.
            OpenFile(filepath, true);
            if (_webBrowser == null)
            {
                return 0;
            }
            return (int)_webBrowser.InvokeScript("GetSealByType", new object[] { sealtype });
        }

        /// <summary>
        /// 保存老版本需要转化 电子印章手工(手工翻页签章)方式就是新版本
        /// </summary>
        /// <param name="fileName"></param>
        public void Save(string fileName)
        {
            // The page saves its current document under the given name.
            _webBrowser.InvokeScript("Save", new object[] { fileName });
        }

        /// <summary>
        /// 直接读取文件中印章的个数
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public int GetSignCountByPath(string filepath)
        {
            // Works like GetSignCount, but skips CheckShowCtlType and never reopens the file; the
            // page fallback receives the path through GetQzCountByPath.
            object objQzCount = 0;
            try
            {
                //调用控件方法
                if (tp == null)
                {
                    return 0;
                }
                Log.Info("检查签章个数-" + filepath);
                objQzCount = (Activator.CreateInstance(tp) as EpDocShowCtl.IPdf).GetSealCnt(filepath);
            }
            catch (Exception error)
            {
                //调用页面方法获取
                if (_webBrowser == null)
                {
                    return 0;
                }
                Log.Info("调用前台方法获取");
                objQzCount = _webBrowser.InvokeScript("GetQzCountByPath", new object[] { filepath });
            }
            return (int)objQzCount;
        }

        /// <summary>
        /// 获取编码区名称
        /// </summary>
        /// <returns></returns>
        public string BZTGetSignData()
        {
            return _webBrowser.InvokeScript("BZTGetSignData").ToString();
        }

        public string BZTGetHashSign(string val)
        {
            return _webBrowser.InvokeScript("BZTGetHashSign", new object[] { val }).ToString();
        }

        /// <summary>
        /// 设置印章签名时间
        /// </summary>
        public void SetSignTime()
        {
            // AfterInitControl calls this in view mode 7 when IsSetSignTime is configured.
            _webBrowser.InvokeScript("SetSignTime");
        }

        /// <summary>
        /// 根据文件路径盖章
        /// </summary>
        /// <param name="pdfPath"></param>
        /// <returns></returns>
        public void CombinePDFSignByPath(string pdfPath)
        {
            // strNewFileName changes only when a handler is attached; with no subscribers the path
            // is left as it was.
            if (AfterSign != null)
            {
                strNewFileName = pdfPath;
                AfterSign(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// PDF文档转换成OFD文档
        /// </summary>
        /// <param name="pdfPath">PDF文件路径</param>
        /// <param name="desPath">OFD文件输出路径</param>
        public void ConvertPDFToOFD(string pdfPath, string desPath)
        {
        }
        private void InitAlvorioPDFControl()
        {
            // T_Hide_HandSign "1" disables hand signing even when AllowSign enabled it.
            if (BasicDB.Instance.T_Hide_HandSign == "1")
            {
                AlvorioPDFControl1.CanHandSignFile = false;
            }

            // The BZT parameter is attached only in scan-code mode for a type PDFShowHelper does
            // not claim, and only if the type matches one of the two configured types. That check
            // uses PdfOpenType, because the ControlType override below is applied afterwards.
            if (TBContext.Instance.IsScanCode && !m_PDFShowHelper.SetCtlType(FileType, AlvorioPDFControl1.ControlType))
            {
                if (AlvorioPDFControl1.ControlType == BasicDB.Instance.BZT_PdfOpenType
                    || AlvorioPDFControl1.ControlType == BasicDB.Instance.EBUS_PdfOpenType)
                {
                    AlvorioPDFControl1.BZTCodeParam = this.BZTCode;
                }
            }
            if (!string.IsNullOrEmpty(ControlType))
            {
                AlvorioPDFControl1.ControlType = ControlType;
            }
        }

        /// <summary>
        /// Backing field for PDFViewMode, which onInit tests against modes 5 and 6 and
        /// GetViewHtmlParams sends to the viewer.
        /// </summary>
        int _PDFViewMode = 7;

        /// <summary>
        /// 默认7：签章模式查看
        /// apply = 12,               //盖章模式
        /// decrypt = 5,              //解密模式
        /// verify = 6,               //验签模式
        /// view = 7,                 //查看模式
        /// batchapply = 15,          //批量签章
        /// padling = 16,             //添加水印模式
        /// padverify = 17,           //验证水印模式
        /// </summary>
        public int PDFViewMode { get => _PDFViewMode; set => _PDFViewMode = value; }
        private void AfterInitControl()
        {
            //签章模式下需要设置签署时间
            if (BasicDB.Instance.IsSetSignTime && PDFViewMode == 7)
            {
                SetSignTime();
            }
        }

        /// <summary>
        /// 合并签章后返回消息前调用删除签本过程
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public string onDelDown(string filepath)
        {
            // Unlike DelPDFSign, this passes null event args.
            if (AfterDelSign != null)
            {
                AfterDelSign(this, null);
            }
            return "";
        }

        /// <summary>
        /// Raised once per successful evalScript call, with the JavascriptResponse as sender and
        /// null args.
        /// </summary>
        public event EventHandler<EventArgs> AfterGetData;
        /// <summary>
        /// 将传值转回CefSharp窗口
        /// </summary>
        /// <param name="cmd"></param>
        public void evalScript(string cmd)
        {
            // The Chromium control is touched on the UI thread through a synchronous Invoke. A
            // worker-thread caller waits until the dispatcher runs the delegate, and the call is
            // skipped when the browser is missing, disposed or not yet initialized.
            Application.Current.Dispatcher.Invoke(delegate
            {
                if (_cefwebBrowser != null && !_cefwebBrowser.IsDisposed && _cefwebBrowser.IsBrowserInitialized)
                {
                    _cefwebBrowser.GetBrowser().MainFrame.EvaluateScriptAsync(cmd, "about:blank", 1)
                        .ContinueWith(t =>
                        {
                            // A faulted evaluation raises no event, so the caller never learns of
                            // it.
                            if (!t.IsFaulted)
                            {
                                var response = t.Result;
                                // Message is overwritten with the command text so AfterGetData
                                // handlers can tell which command produced the response.
                                response.Message = cmd;
                                AfterGetData?.Invoke(response, null);
                            }
                        });
                }
            });
        }
        /// <summary>
        /// 返回窗口
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public string EvalateScript(string cmd)
        {
            // Unlike evalScript, this call is not marshalled to the dispatcher, and it blocks
            // until the script returns because no timeout is passed. It returns "" when the
            // browser is unavailable or the script yields null.
            if (_cefwebBrowser != null && !_cefwebBrowser.IsDisposed && _cefwebBrowser.IsBrowserInitialized)
            {
                var result = _cefwebBrowser.GetBrowser().MainFrame.EvaluateScriptAsync(cmd, "about:blank", 1);
                result.Wait();
                if (result.Result.Result != null)
                {
                    return result.Result.Result.ToString();
                }
            }
            return "";
        }
    }
}
