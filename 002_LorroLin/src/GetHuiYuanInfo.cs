/*
 * Lets the user pick a unit type for the current project from the list a web service returns for
 * their credentials. OnPrepareOpen runs before the form opens and gathers one credential according
 * to TBContext.BasicDB.IsNeedCADogNum, or cancels the open. The Load handler then sends those
 * values to the service and lays out one OneHyControl tile per returned type in panUserList. The
 * two click handlers keep exactly one tile selected. The progress handlers move progressBar from
 * any thread and close the form once it reaches its maximum.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

using AlvorioTBTool;
using AlvorioTBTool.Bizlogic;
using BasicDB = RenmeTra.Bizlogic.global.BasicDB;
using RenmeTra.Bizlogic;
using RenmeTra.Bizlogic.Core.Entities;
using RenmeTra.Bizlogic.Core.Entities.ProxyEntity;
using RenmeTra.Bizlogic.Core.Enums;
using RenmeTra.Bizlogic.Common;
using AlvorioWinLib.Common;
using AlvorioCtlDSkin.Controls;


namespace LorroLin
{
    public partial class GetHuiYuanInfo : BaseForm
    {
        /// <summary>
        /// Holds the certificate serial in modes "2" and "4", but the CA account password typed by
        /// the user in mode "5".
        /// </summary>
        protected string CertSN;
        protected string LoginID;
        protected string BiaoShuDogNum;

        /// <summary>
        /// Only touched in FormClosing, where it is aborted if still running.
        /// </summary>
        Thread workerThread = null;

        /// <summary>
        /// Set by NoHySelect to a control index that Load selects when no tile is selected.
        /// </summary>
        protected int firstIndex;

        private IContainer components;
        public DSkin.Controls.DSkinNewPanel panUserList;
        private DSkin.Controls.DSkinPanel panelBottom;
        public DSkin.Controls.DSkinProgressBar progressBar;
        protected BlueButton btnOk;
        protected WhiteGrayButton btnCancel;
        protected Label lblTipMsg;

        public GetHuiYuanInfo()
        {
            //
            // Required for Windows Form Designer support
            //
            CertSN = "";
            // Starting all three credentials as empty strings means the concatenation and the
            // service parameters in Load never contain null, whichever mode left them unset.
            LoginID = "";
            BiaoShuDogNum = "";
            InitializeComponent();
        }

        /// <summary>
        /// Returning false cancels opening the form. Each credential branch either fills one of
        /// CertSN, LoginID or BiaoShuDogNum or shows a message and returns false.
        /// </summary>
        public override bool OnPrepareOpen()
        {
            try
            {
                if (TBContext.Instance.IsSelectedEntity == CAModeSelected.None)
                {
                    MsgBox.ShowInformation("请选择驱动模式");
                    return false;
                }

                // If T_TBSJB already has rows, the user must confirm before the information is
                // fetched again.
                if (TBContext.ProjectFileInfo.ExecuteToInt("select COUNT(*) from T_TBSJB", null) > 0)
                {
                    if (!MsgBox.ShowQuestionYesNo("标段相关信息已填写，确认要重新下载吗?"))
                    {
                        return false;
                    }
                }

                // Mode "1" asks for an enterprise code, and an empty entry is rejected even when
                // the dialog returns OK.
                if (TBContext.BasicDB.IsNeedCADogNum == "1")
                {
                    InputHYLoginID frm = new InputHYLoginID();
                    frm.TopMost = true;
                    frm.LoginID = "";
                    frm.Text = "请输入企业编码";
                    if (frm.ShowDialog() != DialogResult.OK)
                    {
                        return false;
                    }
                    LoginID = frm.LoginID;
                    if (string.IsNullOrEmpty(LoginID))
                    {
                        MsgBox.ShowWarning("企业编码不能为空.");
                        return false;
                    }
                }
                else if (TBContext.BasicDB.IsNeedCADogNum == "2")
                {
                    //Ukey
                    CaCerInfo Cer = TBContext.ZtbCaExternalProxy.GetCertInfo("GetCertSN", null);
                    // Mode "2" needs a UKey. A driver error and an empty serial both stop the
                    // open, and the CA type only changes the wording of the warning.
                    if (!string.IsNullOrEmpty(Cer.ErrorInfo))
                    {
                        MsgBox.ShowError(Cer.ErrorInfo);
                        return false;
                    }
                    CertSN = Cer.CertSN;
                    if (string.IsNullOrEmpty(CertSN))
                    {
                        if (BasicDB.Instance.CAModeType == EpCAModeType.alvoRioCA)
                        {
                            MsgBox.ShowWarning("未插入UKey或未输入Ukey口令,详细请查看CA驱动日志.");
                        }
                        else
                        {
                            MsgBox.ShowWarning("未插入UKey或未输入Ukey口令");
                        }
                        return false;
                    }
                }
                else if (TBContext.BasicDB.IsNeedCADogNum == "4")
                {
                    // Mode "4" uses the certificate if one is read. With no serial it falls back
                    // to asking for an enterprise code, so the open still succeeds without a key.
                    CaCerInfo caInfo = TBContext.ZtbCaExternalProxy.GetCertInfo("GetCertSN", null);
                    CertSN = caInfo.CertSN;
                    if (string.IsNullOrEmpty(CertSN))
                    {
                        InputHYLoginID frm = new InputHYLoginID();
                        frm.TopMost = true;
                        frm.Text = "请输入企业编码";
                        frm.LoginID = "";
                        if (frm.ShowDialog() != DialogResult.OK)
                        {
                            return false;
                        }
                        LoginID = frm.LoginID;
                        if (string.IsNullOrEmpty(LoginID))
                        {
                            MsgBox.ShowWarning("企业编码不能为空.");
                            return false;
                        }
                        // Normalises a null serial to empty so later string concatenation sees the
                        // same value in both cases.
                        if (CertSN == null)
                        {
                            CertSN = "";
                        }
                    }
                }
                else if (TBContext.BasicDB.IsNeedCADogNum == "3")
                {
                    //标书加密锁
                    BiaoShuDogNum = Sense4.GetDogNum();
                    // Mode "3" reads the number of the lock through Sense4. Without it the open is
                    // refused.
                    if (string.IsNullOrEmpty(BiaoShuDogNum))
                    {
                        MsgBox.ShowWarning("加密锁未识别");
                        return false;
                    }
                }
                else if (TBContext.BasicDB.IsNeedCADogNum == "5")
                {
                    InputHYLoginID frm = new InputHYLoginID();
                    frm.TopMost = true;
                    frm.LoginID = "";
                    frm.Text = "请输入CA帐号密码";
                    frm.lblUserName.Text = "CA帐号密码";
                    frm.txtUserName.WateText = "密码复杂度:大写字母、小写字母、特殊字符、数字四种组合要求三种";
                    if (frm.ShowDialog() != DialogResult.OK)
                    {
                        return false;
                    }

                    // Mode "5" reuses the login dialog with relabelled text, and the entered
                    // password is stored in CertSN, so it travels to the service in the
                    // certificate slot.
                    CertSN = frm.LoginID;
                    if (string.IsNullOrEmpty(CertSN))
                    {
                        MsgBox.ShowWarning("CA帐号密码不能为空.");
                        return false;
                    }


                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }



            // Only reached when every check above passed.
            return base.OnPrepareOpen();
        }

        public virtual void GetHuiYuanInfo_Load(object sender, EventArgs e)
        {

            SetDefaultView();
            string[] strShiYou = null;

            
            string sUnitName = TBContext.CAContext.GetCertUnitName();

            // The validation code covers all four credentials plus the certificate unit name, in
            // this fixed order. Unused credentials are empty and add nothing.
            string sValidateCode = ComFunction.GetValidateCode("" + CertSN + sUnitName + LoginID + BiaoShuDogNum + "");

            try
            {
                object InfoResult = ""; //这个参数会保存webservices调用返回结果
                bool Success = false;
                string returnstr;
                try
                {
                    Golobal.Log.Info("url:" + TBContext.BasicDB.WebServiceIP + "sDanweiName：" + sUnitName + "LoginID" + LoginID);
                    // The first call sends seven parameters, including the unit name.
                    InfoResult = ComFunction.InvokeWebService(TBContext.BasicDB.WebServiceIP, "", "getDanweiType", new string[] { sValidateCode, "", "", CertSN, sUnitName, LoginID, BiaoShuDogNum });
                    Success = true;
                }
                catch (Exception ex)
                {
                    Golobal.Log.Info("url:" + TBContext.BasicDB.WebServiceIP + "LoginID" + LoginID, ex);
                    // If the first call throws, a second call is made with an MD5 code and six
                    // parameters, with no unit name. Success stays false, so that reply is used as
                    // a raw type list, not parsed as JSON.
                    sValidateCode = ComFunction.GetMD5("" + CertSN + LoginID + BiaoShuDogNum + "");
                    InfoResult = ComFunction.InvokeWebService(TBContext.BasicDB.WebServiceIP, "", "getDanweiType", new string[] { sValidateCode, "", "", CertSN, LoginID, BiaoShuDogNum });
                }
                returnstr = InfoResult.ToString();

                // A successful reply is JSON. A non-empty msg field is shown to the user and
                // closes the form, and otherwise danweitype holds the list.
                if (Success && !string.IsNullOrEmpty(returnstr))
                {
                    HuiYuanInfo huiyuan = new HuiYuanInfo();
                    huiyuan = JSONHelper.DeserializeObject<HuiYuanInfo>(returnstr);
                    if (!string.IsNullOrEmpty(huiyuan.msg))
                    {
                        Golobal.Log.Info(returnstr);
                        MsgTips msgBox = new MsgTips("打开提示", new Dictionary<string, string> { { "提示信息", huiyuan.msg } });
                        msgBox.ShowDialog(null);
                        this.Close();
                        return;
                    }

                    returnstr = huiyuan.danweitype;
                }

                // The list is ';'-separated. An empty reply splits into one empty element, which
                // is then replaced by the 施工承包人 enum value, so at least one tile appears.
                strShiYou = returnstr.Trim().Split(';');
                if (string.IsNullOrEmpty(returnstr))
                {
                    strShiYou[0] = ((int)Sys_DanWeiType.施工承包人).ToString();
                }

            }
            catch (Exception ex)
            {
                // Any failure, including one in the fallback call or the JSON parse, reports the
                // error, logs it and closes the form without building tiles.
                MsgBox.ShowError(TBContext.ProjectFileInfo.MsgBoxConfig("获取单位类型失败"));
                Golobal.Log.Error("获取单位类型失败.", ex);
                this.Close();
                return;
            }

            int j = 0;
            int k = 0;
            for (int i = 0; i < strShiYou.Length; i++)
            {
                // Empty entries, for example from a trailing ';', are skipped, but i still counts
                // them, so a skip leaves a gap in the grid.
                if (!string.IsNullOrEmpty(strShiYou[i]))
                {
                    DanWeiInfo info = GetDanWeiInfo(strShiYou[i]);
                    OneHyControl hy_ctl = new OneHyControl(info.DanWeiDescription, info.DanWeiType);
                    // Names must be unique because the click handlers pick the selected tile by
                    // Name.
                    hy_ctl.Name = "danwei" + i.ToString();
                    hy_ctl.IsSelected = false;
                    // Grid of three columns with 20-pixel gaps. For i = 4 the column is 1 and the
                    // row is 1, so the tile sits at (40 + Width, 40 + Height).
                    j = 20 * (i % 3 + 1) + hy_ctl.Width * (i % 3);
                    k = 20 * (i / 3 + 1) + hy_ctl.Height * (i / 3);
                    hy_ctl.Location = new Point(j, k);
                    // With no saved unit type, the tile at i == 0 is preselected. Otherwise the
                    // tile whose type equals the saved DanWeType is selected.
                    if (string.IsNullOrEmpty(TBContext.ProjectFileInfo.CurrentProject.DanWeType))
                    {
                        if (i == 0)
                        {
                            hy_ctl.IsSelected = true;
                        }
                    }
                    else
                    {
                        if (TBContext.ProjectFileInfo.CurrentProject.DanWeType.Equals(info.DanWeiType))
                        {
                            hy_ctl.IsSelected = true;
                        }
                    }

                    hy_ctl.MouseClick += new MouseEventHandler(Onehy_MouseClick);
                    // The name label gets its own handler because clicks on it do not reach the
                    // tile's MouseClick.
                    hy_ctl.lblName.MouseClick += new MouseEventHandler(OnehyName_MouseClick);
                    panUserList.Controls.Add(hy_ctl);
                }
            }

            // Covers a saved type that matches no returned tile, or a first entry that was
            // skipped.
            if (NoHySelect())
            {
                ((OneHyControl)this.panUserList.Controls[firstIndex]).IsSelected = true;
            }
        }

        /// <summary>
        /// Returns true when no OneHyControl in panUserList is selected. Other control types in the
        /// panel are ignored.
        /// </summary>
        protected bool NoHySelect()
        {
            firstIndex = 0;
            for (int i = 0; i < this.panUserList.Controls.Count; i++)
            {
                if (this.panUserList.Controls[i].GetType() == typeof(OneHyControl))
                {
                    // firstIndex is only updated while it is still zero, so the value left after
                    // the scan depends on where the OneHyControl tiles sit in the panel.
                    if (firstIndex == 0)
                    {
                        firstIndex = i;
                    }
                    if (((OneHyControl)this.panUserList.Controls[i]).IsSelected)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Selects the clicked tile and clears every other one. Right and middle clicks are
        /// ignored.
        /// </summary>
        protected void Onehy_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Control ctl = (Control)sender;
                foreach (Control item in panUserList.Controls)
                {
                    if (item.GetType() == typeof(OneHyControl))
                    {
                        ((OneHyControl)item).IsSelected = item.Name == ctl.Name ? true : false;
                    }
                }
            }
        }

        protected void OnehyName_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Control ctl = (Control)sender;
                foreach (Control item in panUserList.Controls)
                {
                    if (item.GetType() == typeof(OneHyControl))
                    {
                        ((OneHyControl)item).IsSelected = item.Name == ctl.Parent.Name ? true : false;
                    }
                }
            }
        }

        /// <summary>
        /// Parses one list entry. "2|Desc" gives type "2" and description "Desc". A bare number
        /// uses the Sys_DanWeiType enum name as the description, an undefined number shows as its
        /// digits, and non-numeric text makes int.Parse throw.
        /// </summary>
        public DanWeiInfo GetDanWeiInfo(string val)
        {
            DanWeiInfo da = new DanWeiInfo();
            if (val.Contains("|"))
            {
                da.DanWeiType = val.Split('|')[0];
                da.DanWeiDescription = val.Split('|')[1];
            }
            else
            {
                da.DanWeiType = val;
                da.DanWeiDescription = ((Sys_DanWeiType)int.Parse(val)).ToString();
            }
            return da;
        }

        /// <summary>
        /// Stops a still-running worker and then asks the current base form to refresh, so the page
        /// reflects whatever was chosen or downloaded.
        /// </summary>
        private void GetHuiYuanInfo_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (workerThread != null)
            {
                if (workerThread.ThreadState == System.Threading.ThreadState.Running)
                {
                    try
                    {
                        // Abort can throw, for example on runtimes that do not support it, so the
                        // exception is logged and closing continues.
                        workerThread.Abort();
                    }
                    catch (Exception ex)
                    {
                        Golobal.Log.Error("停止上传或刷新线程", ex);
                    }
                }
            }
            if (this.TBContext.CurrentBaseForm != null)
            {
                this.TBContext.CurrentBaseForm.RefreshPage();
            }
        }

        /// <summary>
        /// Progress callback shape used by TBContext. DoEvents lets pending UI messages run before
        /// the update, and any error is logged instead of propagated.
        /// </summary>
        protected void TBContext_DoProcess(string Message, int min, int max, int current)
        {
            try
            {
                Application.DoEvents();
                ProcessEventArgs e = new ProcessEventArgs();
                e.Message = Message;
                e.minVal = min;
                e.MaxVal = max;
                e.CurrentVal = current;

                TBContext_DoProcess(e);
            }
            catch (System.Exception ex)
            {
                Golobal.Log.Error("设置进度异常", ex);
            }
        }

        protected void TBContext_DoProcess(ProcessEventArgs e)
        {
            // Invoke re-enters this overload on the UI thread, because progressBar may only be
            // changed there.
            if (this.InvokeRequired)
            {
                TBContext.ProcessHandler process = new TBContext.ProcessHandler(TBContext_DoProcess);
                this.Invoke(process, new Object[] { e });
            }
            else
            {
                //进度条
                progressBar.Value = e.CurrentVal;
                // Reaching the maximum closes the form. The 500 ms sleep runs on the UI thread, so
                // the full bar stays visible briefly before the form goes away.
                if (e.CurrentVal == progressBar.Maximum)
                {
                    System.Threading.Thread.Sleep(500);
                    this.Close();
                }
            }
        }
    }


}
