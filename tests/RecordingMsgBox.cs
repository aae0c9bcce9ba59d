using System.Collections.Generic;
using RenmeTra.Skin.Contracts;

namespace Tests
{
    /// <summary>The message box of the tests: records each message with its kind.</summary>
    class RecordingMsgBox : IMsgBoxService
    {
        public readonly List<string> Shown = new List<string>();
        public void ShowInfo(string msg) => Shown.Add("info:" + msg);
        public void ShowError(string msg) => Shown.Add("error:" + msg);
        public void ShowSuccess(string msg) => Shown.Add("success:" + msg);
        /// <summary>
        /// Every question is answered no, so the code under test takes its declining path.
        /// </summary>
        public bool ShowQuestion(string msg) { Shown.Add("question:" + msg); return false; }
        public void ShowWarning(string msg) => Shown.Add("warning:" + msg);
        /// <summary>
        /// Recorded as "info:" like ShowInfo, so a test cannot tell the two apart.
        /// </summary>
        public void ShowInfoDialog(string msg) => Shown.Add("info:" + msg);
        /// <summary>
        /// Only the message is recorded, not the duration.
        /// </summary>
        public void ShowToast(string msg, int durationMs = 3000) => Shown.Add("toast:" + msg);
        public void ShowNotice(string msg) => Shown.Add("notice:" + msg);
    }
}
