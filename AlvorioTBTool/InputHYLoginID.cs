using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlvorioTBTool
{
    /// <summary>
    /// Asks for the company code (or, relabelled by the caller, another identity such as the CA
    /// password). OK closes with DialogResult.OK and LoginID holds the trimmed text.
    /// </summary>
    public class InputHYLoginID : Form
    {
        public Label lblUserName;
        public WaterTextBox txtUserName;
        public Button btnOk;
        public Button btnCancel;

        public InputHYLoginID()
        {
            lblUserName = new Label { Text = "企业编码", Location = new Point(20, 24), AutoSize = true };
            txtUserName = new WaterTextBox { Name = "txtUserName", Location = new Point(110, 20), Width = 260 };
            btnOk = new Button { Name = "btnOk", Text = "确定", Location = new Point(200, 64), DialogResult = DialogResult.OK };
            btnCancel = new Button { Name = "btnCancel", Text = "取消", Location = new Point(290, 64), DialogResult = DialogResult.Cancel };
            ClientSize = new Size(400, 104);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { lblUserName, txtUserName, btnOk, btnCancel });
        }

        /// <summary>The entered code; setting it fills the text box.</summary>
        public string LoginID
        {
            get => txtUserName.Text.Trim();
            set => txtUserName.Text = value ?? "";
        }
    }

    /// <summary>A text box that shows a grey hint (WateText) while it is empty and unfocused.</summary>
    public class WaterTextBox : TextBox
    {
        private string wateText = "";

        public string WateText
        {
            get => wateText;
            set { wateText = value ?? ""; Invalidate(); }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            const int WM_PAINT = 0x000F;
            if (m.Msg == WM_PAINT && Text.Length == 0 && !Focused && wateText.Length > 0)
            {
                using (Graphics g = CreateGraphics())
                {
                    TextRenderer.DrawText(g, wateText, Font, ClientRectangle, SystemColors.GrayText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
                }
            }
        }
    }
}
