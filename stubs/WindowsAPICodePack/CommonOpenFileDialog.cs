// Stand-in for WindowsAPICodePack's CommonOpenFileDialog: hands on to the framework's dialogs,
// System.Windows.Forms.FolderBrowserDialog for folder picking (one folder) and Microsoft.Win32.OpenFileDialog for files.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2,
    }

    public class CommonOpenFileDialog
    {
        private readonly List<string> _fileNames = new List<string>();

        public string Title { get; set; }
        public bool IsFolderPicker { get; set; }
        public bool Multiselect { get; set; }
        public string InitialDirectory { get; set; }

        /// <summary>The first chosen path; throws before a successful ShowDialog, as the real dialog does.</summary>
        public string FileName
        {
            get
            {
                if (_fileNames.Count == 0)
                    throw new InvalidOperationException("No file or folder has been chosen.");
                return _fileNames[0];
            }
        }

        public IEnumerable<string> FileNames => _fileNames;

        public CommonFileDialogResult ShowDialog()
        {
            return ShowDialog(null);
        }

        public CommonFileDialogResult ShowDialog(Window ownerWindow)
        {
            _fileNames.Clear();
            if (IsFolderPicker)
            {
                // Multiselect is ignored for folders here; the real dialog can return several
                // folders.
                using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
                {
                    dialog.Description = Title ?? "";
                    if (!string.IsNullOrEmpty(InitialDirectory))
                        dialog.SelectedPath = InitialDirectory;
                    var owner = ownerWindow == null ? null : new Win32Owner(new WindowInteropHelper(ownerWindow).Handle);
                    if (dialog.ShowDialog(owner) != System.Windows.Forms.DialogResult.OK)
                        return CommonFileDialogResult.Cancel;
                    _fileNames.Add(dialog.SelectedPath);
                }
            }
            else
            {
                var dialog = new Microsoft.Win32.OpenFileDialog { Title = Title, Multiselect = Multiselect, InitialDirectory = InitialDirectory };
                if (dialog.ShowDialog(ownerWindow) != true)
                    return CommonFileDialogResult.Cancel;
                _fileNames.AddRange(dialog.FileNames);
            }
            return CommonFileDialogResult.Ok;
        }

        private sealed class Win32Owner : System.Windows.Forms.IWin32Window
        {
            public Win32Owner(IntPtr handle) { Handle = handle; }
            public IntPtr Handle { get; }
        }
    }
}
