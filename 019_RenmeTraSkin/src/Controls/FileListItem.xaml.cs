/*
 * Displays one file entry. Its XAML binds to dependency properties for a command, a command
 * parameter, five descriptive text fields and an image path. Callers set or bind every value, and
 * the class adds no behavior beyond loading its XAML in the constructor.
 */
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// FileListItem.xaml 的交互逻辑
    /// </summary>
    public partial class FileListItem : UserControl
    {
        #region 响应属性
        /// <summary>
        /// The default is null, and nothing in this class executes the command, so it acts only
        /// where the XAML or a caller invokes it.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
           DependencyProperty.Register("Command", typeof(ICommand),
           typeof(FileListItem), new PropertyMetadata(null));

        /// <summary>
        /// Bindings and XAML write the dependency property without calling this wrapper, so code
        /// added to the setter would be skipped for bound values.
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// This has no metadata, so its default is null, like Command's.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
         DependencyProperty.Register("CommandParameter", typeof(object),
         typeof(FileListItem));

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// Each registered name must match its wrapper property's name, because XAML and bindings
        /// look the property up by that string.
        /// </summary>
        public static readonly DependencyProperty FileNameProperty =
            DependencyProperty.Register("FileName", typeof(string), typeof(FileListItem));

        public string FileName
        {
            set { SetValue(FileNameProperty, value); }
            get { return (string)GetValue(FileNameProperty); }
        }
        public static readonly DependencyProperty FilePathProperty =
            DependencyProperty.Register("FilePath", typeof(string), typeof(FileListItem));

        public string FilePath
        {
            set { SetValue(FilePathProperty, value); }
            get { return (string)GetValue(FilePathProperty); }
        }

        /// <summary>
        /// Size, type and date are strings with no conversion here, so callers must format them
        /// before setting.
        /// </summary>
        public static readonly DependencyProperty FileSizeProperty =
            DependencyProperty.Register("FileSize", typeof(string), typeof(FileListItem));

        public string FileSize
        {
            set { SetValue(FileSizeProperty, value); }
            get { return (string)GetValue(FileSizeProperty); }
        }
        public static readonly DependencyProperty FileTypeProperty =
            DependencyProperty.Register("FileType", typeof(string), typeof(FileListItem));

        public string FileType
        {
            set { SetValue(FileTypeProperty, value); }
            get { return (string)GetValue(FileTypeProperty); }
        }
        public static readonly DependencyProperty EditDateProperty =
            DependencyProperty.Register("EditDate", typeof(string), typeof(FileListItem));

        public string EditDate
        {
            set { SetValue(EditDateProperty, value); }
            get { return (string)GetValue(EditDateProperty); }
        }
        /// <summary>
        /// The image location is stored as a string with no existence check or conversion, so an
        /// invalid path is kept as is.
        /// </summary>
        public static readonly DependencyProperty FileimagePathProperty =
            DependencyProperty.Register("FileimagePath", typeof(string), typeof(FileListItem));

        public string FileimagePath
        {
            set { SetValue(FileimagePathProperty, value); }
            get { return (string)GetValue(FileimagePathProperty); }
        }

        #endregion
        public FileListItem()
        {
            InitializeComponent();
        }
    }
}
