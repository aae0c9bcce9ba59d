using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AlvorioWinLib.Common
{
    /// <summary>
    /// A modal notice: a heading line and, below it, one "name：value" line per detail entry;
    /// closed with its OK button.
    /// </summary>
    public class MsgTips : Form
    {
        public Label lblMessage;
        public Button btnOk;

        public MsgTips(string message) : this(message, null)
        {
        }

        public MsgTips(string message, Dictionary<string, string> details)
        {
            var lines = new List<string> { message };
            // details may be null, and entries appear in the dictionary's enumeration order.
            if (details != null)
            {
                foreach (var item in details)
                {
                    // This uses a full-width colon, matching the Chinese text.
                    lines.Add(item.Key + "：" + item.Value);
                }
            }
            Text = MsgBox.Caption;
            lblMessage = new Label { Name = "lblMessage", Text = string.Join("\r\n", lines), Location = new Point(20, 20), MaximumSize = new Size(360, 0), AutoSize = true };
            // Clicking the button or pressing Enter (AcceptButton) closes the dialog with OK.
            btnOk = new Button { Name = "btnOk", Text = "确定", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            ClientSize = new Size(400, 150);
            btnOk.Location = new Point(300, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            AcceptButton = btnOk;
            Controls.Add(lblMessage);
            Controls.Add(btnOk);
        }
    }
}
