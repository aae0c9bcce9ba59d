/*
 * Shows user messages through Panuon.WPF.UI. MessageBoxX handles modal info, error, success,
 * warning and yes/no question boxes, Toast shows a timed popup, and NoticeBox shows a
 * notification. The MessageBoxX calls pass an empty caption, and all except ShowInfoDialog pass a
 * null owner.
 */
using RenmeTra.Skin.Contracts;
using Panuon.WPF.UI;
using System.Windows;

namespace RenmeTra.Skin.Services
{
    public class MsgBoxService : IMsgBoxService
    {
        public void ShowInfo(string msg)
        {
            MessageBoxX.Show(null, msg, "", MessageBoxIcon.Info, DefaultButton.YesOK);
        }

        public void ShowError(string msg)
        {
            MessageBoxX.Show(null, msg, "", MessageBoxIcon.Error, DefaultButton.YesOK);
        }

        public void ShowSuccess(string msg)
        {
            MessageBoxX.Show(null, msg, "", MessageBoxIcon.Success, DefaultButton.YesOK);
        }


        public bool ShowQuestion(string msg)
        {
            // Only a Yes answer returns true; No or any other result returns false.
            return MessageBoxX.Show(null, msg, "", System.Windows.MessageBoxButton.YesNo, MessageBoxIcon.Question, DefaultButton.YesOK) == MessageBoxResult.Yes;
        }

        public void ShowInfoDialog(string msg)
        {
            // Unlike ShowInfo, the box is owned by the application's main window.
            MessageBoxX.Show(Application.Current.MainWindow, msg, "", MessageBoxIcon.Info, DefaultButton.YesOK);
        }

        public void ShowToast(string msg, int durationMs = 3000)
        {
            // durationMs becomes the toast's display time, 3000 unless the caller passes another
            // value.
            Toast.Show(msg, icon: MessageBoxIcon.Info, displayTime: durationMs);
        }

        public void ShowNotice(string msg)
        {
            NoticeBox.Show(msg, "通知", MessageBoxIcon.Info);
        }

        public void ShowWarning(string msg)
        {
            MessageBoxX.Show(null, msg, "", MessageBoxIcon.Warning, DefaultButton.YesOK);
        }
    }
}
