/*
 * Opens file and folder pickers and returns the chosen path or paths, or null when the dialog is
 * not confirmed. File picking uses OpenFileDialogEx built from a filter string. Folder picking
 * uses the Windows API Code Pack's CommonOpenFileDialog in folder mode. Each method builds its
 * dialog, applies the optional DialogSettings, and shows it with settings' OwnerWindow as owner,
 * or a null owner when settings is null.
 */
using RenmeTra.Skin.Contracts;
using RenmeTra.Skin.Controls;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Linq;

namespace RenmeTra.Skin.Services
{
    public class FileDialogService : IFileDialogService
    {
        public string OpenFileDialog(string filter, DialogSettings settings = null)
        {
            OpenFileDialogEx openFileDialog = new OpenFileDialogEx(filter);
            SetDialogSettings(openFileDialog, settings);
            // Only an explicit true counts as confirmed; any other result returns null.
            if (openFileDialog.ShowDialog(settings?.OwnerWindow) == true)
            {
                return openFileDialog.FileName;
            }
            return null;
        }

        public string[] OpenFileDialogMultiple(string filter, DialogSettings settings = null)
        {
            // Multiselect is set here and stays on whatever settings.MultiSelect holds.
            OpenFileDialogEx openFileDialog = new OpenFileDialogEx(filter) { Multiselect = true };
            SetDialogSettings(openFileDialog, settings);
            if (openFileDialog.ShowDialog(settings?.OwnerWindow) == true)
            {
                return openFileDialog.FileNames;
            }
            return null;
        }

        public string OpenDirectoryDialog(DialogSettings settings = null)
        {
            CommonOpenFileDialog dialog = new CommonOpenFileDialog();
            // Set before SetDialogSettings, which never touches IsFolderPicker, so settings cannot
            // turn this back into a file picker.
            dialog.IsFolderPicker = true;
            SetDialogSettings(dialog, settings);
            // Any result other than Ok, such as Cancel, returns null.
            if (dialog.ShowDialog(settings?.OwnerWindow) == CommonFileDialogResult.Ok)
            {
                return dialog.FileName;
            }
            return null;
        }

        public string[] OpenDirectoryDialogMultiple(DialogSettings settings = null)
        {
            // As with the file picker, the Multiselect set in this initializer stays on whatever
            // settings.MultiSelect holds.
            CommonOpenFileDialog dialog = new CommonOpenFileDialog() { Multiselect = true, IsFolderPicker = true };
            SetDialogSettings(dialog, settings);
            if (dialog.ShowDialog(settings?.OwnerWindow) == CommonFileDialogResult.Ok)
            {
                // FileNames is an enumerable collection; ToArray copies it into the string[] this
                // method returns.
                return dialog.FileNames.ToArray();
            }
            return null;
        }

        /// <summary>
        /// With null settings the dialog keeps its defaults. Otherwise every field is copied, even
        /// when null or false, except that MultiSelect can only turn multi-select on.
        /// </summary>
        private void SetDialogSettings(OpenFileDialogEx openFileDialog, DialogSettings settings)
        {
            if (settings == null) return;
            openFileDialog.Title = settings.Title;
            openFileDialog.Multiselect = openFileDialog.Multiselect || settings.MultiSelect;
            openFileDialog.InitialDirectory = settings.InitialDirectory;
        }

        /// <summary>
        /// Same rules as the overload above, applied to the Code Pack dialog type.
        /// </summary>
        private void SetDialogSettings(CommonOpenFileDialog openFileDialog, DialogSettings settings)
        {
            if (settings == null) return;
            openFileDialog.Title = settings.Title;
            openFileDialog.Multiselect = openFileDialog.Multiselect || settings.MultiSelect;
            openFileDialog.InitialDirectory = settings.InitialDirectory;
        }
    }
    
    /// <summary>
    /// Options passed to every picker method. OwnerWindow is the only field read outside
    /// SetDialogSettings; it is passed straight to ShowDialog.
    /// </summary>
    public class DialogSettings
    {
        public string Title { get; set; }
        public bool MultiSelect { get; set; }
        public string InitialDirectory { get; set; }
        public System.Windows.Window OwnerWindow { get; set; }
    }
}
