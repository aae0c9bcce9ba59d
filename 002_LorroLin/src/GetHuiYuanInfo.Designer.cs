using System.Drawing;
using System.Windows.Forms;
using AlvorioCtlDSkin.Controls;

namespace LorroLin
{
    public partial class GetHuiYuanInfo
    {
        /// <summary>
        /// The dialog's layout: the tile list of unit types, and below it the progress bar, the
        /// waiting hint and the OK/Cancel buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panUserList = new DSkin.Controls.DSkinNewPanel();
            this.panelBottom = new DSkin.Controls.DSkinPanel();
            this.progressBar = new DSkin.Controls.DSkinProgressBar();
            this.lblTipMsg = new Label();
            this.btnOk = new BlueButton();
            this.btnCancel = new WhiteGrayButton();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // panUserList
            this.panUserList.Name = "panUserList";
            this.panUserList.Dock = DockStyle.Fill;
            this.panUserList.BackColor = Color.White;
            // progressBar
            this.progressBar.Name = "progressBar";
            this.progressBar.Location = new Point(20, 12);
            this.progressBar.Size = new Size(660, 10);
            this.progressBar.Visible = false;
            // lblTipMsg
            this.lblTipMsg.Name = "lblTipMsg";
            this.lblTipMsg.AutoSize = true;
            this.lblTipMsg.Location = new Point(20, 36);
            this.lblTipMsg.Text = "正在获取单位信息，请耐心等待……";
            this.lblTipMsg.Visible = false;
            // btnOk
            this.btnOk.Name = "btnOk";
            this.btnOk.Text = "确定";
            this.btnOk.Location = new Point(480, 34);
            this.btnOk.Size = new Size(90, 30);
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // btnCancel
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "取消";
            this.btnCancel.Location = new Point(590, 34);
            this.btnCancel.Size = new Size(90, 30);
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // panelBottom
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Dock = DockStyle.Bottom;
            this.panelBottom.Height = 80;
            this.panelBottom.Controls.Add(this.progressBar);
            this.panelBottom.Controls.Add(this.lblTipMsg);
            this.panelBottom.Controls.Add(this.btnOk);
            this.panelBottom.Controls.Add(this.btnCancel);
            // GetHuiYuanInfo
            this.Name = "GetHuiYuanInfo";
            this.Text = "获取会员信息";
            this.ClientSize = new Size(700, 420);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Controls.Add(this.panUserList);
            this.Controls.Add(this.panelBottom);
            this.Load += new System.EventHandler(this.GetHuiYuanInfo_Load);
            this.FormClosing += new FormClosingEventHandler(this.GetHuiYuanInfo_FormClosing);
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
