/*
 * Declares a history-entry user control with six string fields, including an image path, plus a
 * command and command parameter. All are WPF dependency properties, so each instance can be set or
 * bound individually. The CLR properties are thin wrappers over GetValue and SetValue. No change
 * callbacks, coercion or validation are registered, and the constructor only loads the markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// PDFAndProjectHistoryItem.xaml 的交互逻辑
    /// </summary>
    public partial class PDFAndProjectHistoryItem : UserControl
    {
        public PDFAndProjectHistoryItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// No metadata is supplied, so the default value is null and any string passes through
        /// unchanged.
        /// </summary>
        public static readonly DependencyProperty FileNameProperty =
            DependencyProperty.Register("FileName", typeof(string), typeof(PDFAndProjectHistoryItem));

        public static readonly DependencyProperty FilePathProperty =
            DependencyProperty.Register("FilePath", typeof(string), typeof(PDFAndProjectHistoryItem));

        public static readonly DependencyProperty FileSizeProperty =
            DependencyProperty.Register("FileSize", typeof(string), typeof(PDFAndProjectHistoryItem));

        public static readonly DependencyProperty FileTypeProperty =
            DependencyProperty.Register("FileType", typeof(string), typeof(PDFAndProjectHistoryItem));

        public static readonly DependencyProperty EditDateProperty =
            DependencyProperty.Register("EditDate", typeof(string), typeof(PDFAndProjectHistoryItem));

        /// <summary>
        /// Stored as a plain string; nothing here checks that it names an existing file or loads an
        /// image from it.
        /// </summary>
        public static readonly DependencyProperty FileimagePathProperty =
            DependencyProperty.Register("FileimagePath", typeof(string), typeof(PDFAndProjectHistoryItem));

        /// <summary>
        /// The PropertyMetadata still gives null as the default. The class only stores the command
        /// and never executes or queries it.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(PDFAndProjectHistoryItem), new PropertyMetadata(default(ICommand)));

        /// <summary>
        /// Object-typed so the parameter can be any value, including null.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(PDFAndProjectHistoryItem));

        /// <summary>
        /// Bindings and styles bypass these wrappers and call GetValue or SetValue directly, so
        /// extra logic added to a getter or setter would be skipped.
        /// </summary>
        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public string FileName
        {
            get => (string)GetValue(FileNameProperty);
            set => SetValue(FileNameProperty, value);
        }

        public string FilePath
        {

            get => (string)GetValue(FilePathProperty);
            set => SetValue(FilePathProperty, value);

        }
        public string FileSize
        {
            get => (string)GetValue(FileSizeProperty);
            set => SetValue(FileSizeProperty, value);
        }
        public string FileType
        {
            get => (string)GetValue(FileTypeProperty);
            set => SetValue(FileTypeProperty, value);
        }

        public string EditDate
        {
            get => (string)GetValue(EditDateProperty);
            set => SetValue(EditDateProperty, value);
        }

        public string FileimagePath
        {
            get => (string)GetValue(FileimagePathProperty);
            set => SetValue(FileimagePathProperty, value);
        }
    }
}
