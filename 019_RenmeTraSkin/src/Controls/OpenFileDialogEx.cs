/*
 * Wraps a Win32 OpenFileDialog and rejects a confirmed choice whose extension is not listed in the
 * dialog's filter. Both constructors create the inner dialog and hook its FileOk event, and every
 * property reads or writes that dialog directly. On confirmation, the handler extracts *.ext
 * patterns from Filter and compares the chosen file's extension with them. On a mismatch it shows
 * an error toast and cancels, leaving the dialog open.
 */
using Microsoft.Win32;
using Panuon.WPF.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;

namespace RenmeTra.Skin.Controls
{
    public class OpenFileDialogEx
    {
        private OpenFileDialog openFileDialog;
        private Action<OpenFileDialog> _configureOpenFileDialog;
        public string FileName
        {
            set { openFileDialog.FileName = value; }
            get { return openFileDialog.FileName; }
        }

        public string[] FileNames
        {
            get { return openFileDialog.FileNames; }
        }

        public string Title
        {
            set { openFileDialog.Title = value; }
            get { return openFileDialog.Title; }

        }

        public string Filter
        {
            set { openFileDialog.Filter = value; }
            get { return openFileDialog.Filter; }

        }

        public bool Multiselect
        {
            set { openFileDialog.Multiselect = value; }
            get { return openFileDialog.Multiselect; }
        }
        public bool RestoreDirectory
        {
            set { openFileDialog.RestoreDirectory = value; }
            get { return openFileDialog.RestoreDirectory; }
        }
        public string InitialDirectory
        {
            set { openFileDialog.InitialDirectory = value; }
            get { return openFileDialog.InitialDirectory; }
        }

        /// <summary>
        /// The delegate runs once, at assignment, against the inner dialog and is not replayed on
        /// ShowDialog. Setting other properties afterwards can therefore override what it
        /// configured.
        /// </summary>
        public Action<OpenFileDialog> ConfigureOpenFileDialog
        {
            set
            {
                _configureOpenFileDialog = value;
                ConfigureOpenFileDialog?.Invoke(openFileDialog);
            }
            get => _configureOpenFileDialog;
        }

        public OpenFileDialogEx()
        {
            openFileDialog = new OpenFileDialog();
            openFileDialog.FileOk += OpenFileDialog_FileOk;
        }

        public OpenFileDialogEx(string filter)
        {
            openFileDialog = new OpenFileDialog() { Filter = filter };
            openFileDialog.FileOk += OpenFileDialog_FileOk;
        }

        private void OpenFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            OpenFileDialog dialog = sender as OpenFileDialog;
            // Cancelling FileOk keeps the dialog open, so the user stays in it until a supported
            // file is picked or the dialog is dismissed.
            if (CheckOpenFileDialogExtension(dialog, out string supportExtension) == false)
            {
                Toast.Show($"不支持当前选择的文件格式，请选择以下格式文件：\r\n{supportExtension}", 1000, ToastIcon.Error);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Example: Filter "Images (*.BMP, *.JPG)|*.BMP;*.JPG" yields *.bmp and *.jpg, each found
        /// twice and then deduplicated. A file "a.jpg" gives "*.jpg", which matches, so the result
        /// is true. A file "a.png" gives false, with supportExtension set to "*.bmp，*.jpg".
        /// </summary>
        private bool CheckOpenFileDialogExtension(OpenFileDialog dlg, out string supportExtension)
        {
            //查找文件后缀名
            string extension = System.IO.Path.GetExtension(dlg.FileName).ToLower();

            /**
             * dlg.Filter是格式化后的内容： Images (*.BMP, *.JPG, *.GIF)|*.BMP;*.JPG;*.GIF|All files (*.*)|*.*
             * 下面使用正则表达式提取 *.BMP, *.JPG, *.GIF
             * "\*\.\w+" 是表示提取 *.BMP 等类似内容
             **/
            string pattern = @"\*\.\w+";
            // Assigned first so every early return leaves the out value empty.
            supportExtension = "";
            MatchCollection matches = Regex.Matches(dlg.Filter, pattern);
            List<string> matched = new List<string>();
            foreach (Match match in matches)
            {
                matched.Add(match.Value.ToLower());
            }
            matched = matched.Distinct().ToList();
            // A filter with no *.ext pattern, such as an empty one, accepts any file.
            if (matched.Count == 0)
                return true;

            //此处要小心 *.* 的情况，要视为通配符匹配所有文件，所以对于 *.* 的情况，那么匹配所有可以打开的文件
            if (dlg.Filter.Contains("*.*"))
                return true;
            // The regex cannot match *.* because * is not a word character, which is why the
            // wildcard is checked separately just above.
            if (matched.Contains("*" + extension))
                return true;
            supportExtension = string.Join("，", matched);
            return false;
        }

        public bool? ShowDialog()
        {
            return openFileDialog.ShowDialog();
        }

        public bool? ShowDialog(Window owner)
        {
            return openFileDialog.ShowDialog(owner);
        }

    }
}
