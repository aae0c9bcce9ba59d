using System.Drawing;
using System.Windows.Forms;

namespace AlvorioWinLib.Common
{
    /// <summary>
    /// The tool's message boxes: a modal MsgBoxForm with the message, the kind shown in the title,
    /// and OK (or Yes/No) buttons.
    /// </summary>
    public static class MsgBox
    {
        /// <summary>
        /// This is the title of information boxes, and MsgTips uses it too.
        /// </summary>
        public const string Caption = "提示";

        public static void ShowInformation(string message)
        {
            Show(message, Caption, MessageBoxButtons.OK);
        }

        public static void ShowOK(string message)
        {
            Show(message, Caption, MessageBoxButtons.OK);
        }

        public static void ShowWarning(string message)
        {
            Show(message, "警告", MessageBoxButtons.OK);
        }

        public static void ShowError(string message)
        {
            Show(message, "错误", MessageBoxButtons.OK);
        }

        /// <summary>True when the user answers Yes.</summary>
        public static bool ShowQuestionYesNo(string message)
        {
            // Closing with the title bar's X returns Cancel, which counts as No.
            return Show(message, "询问", MessageBoxButtons.YesNo) == DialogResult.Yes;
        }

        private static DialogResult Show(string message, string title, MessageBoxButtons buttons)
        {
            // ShowDialog does not dispose the form on close, so using does.
            using (var form = new MsgBoxForm(message, title, buttons))
            {
                return form.ShowDialog();
            }
        }
    }

    /// <summary>The box MsgBox shows.</summary>
    public class MsgBoxForm : Form
    {
        public Label lblMessage;

        public MsgBoxForm(string message, string title, MessageBoxButtons buttons)
        {
            Text = title;
            ClientSize = new Size(380, 140);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            // The box stays above all non-topmost windows.
            TopMost = true;
            // The text wraps at 340 pixels, and the label's height grows with the text while the
            // form stays 140 high.
            lblMessage = new Label { Name = "lblMessage", Text = message, Location = new Point(20, 20), MaximumSize = new Size(340, 0), AutoSize = true };
            Controls.Add(lblMessage);
            var results = buttons == MessageBoxButtons.YesNo
                ? new[] { DialogResult.Yes, DialogResult.No }
                : new[] { DialogResult.OK };
            int x = 280;
            // Buttons are laid out right to left from x = 280 in 90-pixel steps, so YesNo puts No
            // at 280 and Yes at 190.
            for (int i = results.Length - 1; i >= 0; i--, x -= 90)
            {
                var button = new Button
                {
                    Name = "btn" + results[i],
                    Text = results[i] == DialogResult.Yes ? "是" : results[i] == DialogResult.No ? "否" : "确定",
                    DialogResult = results[i],
                    Location = new Point(x, 100),
                };
                Controls.Add(button);
                // Enter presses the first button, Yes or OK.
                if (i == 0)
                {
                    AcceptButton = button;
                }
            }
        }
    }
}
