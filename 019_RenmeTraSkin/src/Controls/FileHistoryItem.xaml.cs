/*
 * Displays one file-history entry. Its XAML binds to dependency properties for a command, a
 * command parameter and five text fields. Callers set or bind these values, and the class adds no
 * behavior beyond loading its XAML in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// FileHistoryItem.xaml 的交互逻辑
    /// </summary>
    public partial class FileHistoryItem : UserControl
    {
        #region 响应属性
        /// <summary>
        /// The default is null, and this class never executes the command itself, so it only has an
        /// effect where the XAML or a caller uses it.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
           DependencyProperty.Register("Command", typeof(ICommand),
           typeof(FileHistoryItem), new PropertyMetadata(null));

        /// <summary>
        /// XAML and bindings set the dependency property directly and bypass this wrapper, so logic
        /// added to the setter would not run for bound values.
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// It is registered without metadata, so its default is null, as with Command.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
         DependencyProperty.Register("CommandParameter", typeof(object),
         typeof(FileHistoryItem));

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// Each file field is a plain string with no validation or change callback, so size and
        /// date must arrive already formatted and null is stored as given.
        /// </summary>
        public static readonly DependencyProperty FileNameProperty =
            DependencyProperty.Register("FileName", typeof(string), typeof(FileHistoryItem));

        public string FileName
        {
            set { SetValue(FileNameProperty, value); }
            get { return (string)GetValue(FileNameProperty); }
        }
        public static readonly DependencyProperty FilePathProperty =
            DependencyProperty.Register("FilePath", typeof(string), typeof(FileHistoryItem));

        public string FilePath
        {
            set { SetValue(FilePathProperty, value); }
            get { return (string)GetValue(FilePathProperty); }
        }

        public static readonly DependencyProperty FileSizeProperty =
            DependencyProperty.Register("FileSize", typeof(string), typeof(FileHistoryItem));

        public string FileSize
        {
            set { SetValue(FileSizeProperty, value); }
            get { return (string)GetValue(FileSizeProperty); }
        }
        public static readonly DependencyProperty FileTypeProperty =
            DependencyProperty.Register("FileType", typeof(string), typeof(FileHistoryItem));

        public string FileType
        {
            set { SetValue(FileTypeProperty, value); }
            get { return (string)GetValue(FileTypeProperty); }
        }
        public static readonly DependencyProperty EditDateProperty =
            DependencyProperty.Register("EditDate", typeof(string), typeof(FileHistoryItem));

        public string EditDate
        {
            set { SetValue(EditDateProperty, value); }
            get { return (string)GetValue(EditDateProperty); }
        }
        #endregion
        public FileHistoryItem()
        {
            InitializeComponent();
        }
    }
}
