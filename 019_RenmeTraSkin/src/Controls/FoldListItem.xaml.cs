/*
 * Displays one folder entry. Its XAML binds to dependency properties for a command, a command
 * parameter, the folder name, its path, an edit date and an image path. Callers set or bind every
 * value, and the class adds no behavior beyond loading its XAML.
 */
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// FoldListItem.xaml 的交互逻辑
    /// </summary>
    public partial class FoldListItem : UserControl
    {
        #region 响应属性
        /// <summary>
        /// The default is null, and no code here executes the command, so it only acts where the
        /// XAML or a caller uses it.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
           DependencyProperty.Register("Command", typeof(ICommand),
           typeof(FoldListItem), new PropertyMetadata(null));

        /// <summary>
        /// Bindings bypass this wrapper and write the dependency property directly, so setter logic
        /// here would not run for bound values.
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public static readonly DependencyProperty CommandParameterProperty =
         DependencyProperty.Register("CommandParameter", typeof(object),
         typeof(FoldListItem));

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// The folder fields are unvalidated strings without change callbacks, so the date and
        /// image path must arrive ready to display.
        /// </summary>
        public static readonly DependencyProperty FolderNameProperty =
            DependencyProperty.Register("FolderName", typeof(string), typeof(FoldListItem));

        public string FolderName
        {
            set { SetValue(FolderNameProperty, value); }
            get { return (string)GetValue(FolderNameProperty); }
        }
        public static readonly DependencyProperty FilePathProperty =
            DependencyProperty.Register("FilePath", typeof(string), typeof(FoldListItem));

        public string FilePath
        {
            set { SetValue(FilePathProperty, value); }
            get { return (string)GetValue(FilePathProperty); }
        }
        public static readonly DependencyProperty EditDateProperty =
            DependencyProperty.Register("EditDate", typeof(string), typeof(FoldListItem));

        public string EditDate
        {
            set { SetValue(EditDateProperty, value); }
            get { return (string)GetValue(EditDateProperty); }
        }
        public static readonly DependencyProperty FileimagePathProperty =
            DependencyProperty.Register("FileimagePath", typeof(string), typeof(FoldListItem));

        public string FileimagePath
        {
            set { SetValue(FileimagePathProperty, value); }
            get { return (string)GetValue(FileimagePathProperty); }
        }

        #endregion
        public FoldListItem()
        {
            InitializeComponent();
        }
    }
}
