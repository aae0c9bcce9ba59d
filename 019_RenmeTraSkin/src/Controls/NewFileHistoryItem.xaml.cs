/*
 * Declares a user control that exposes five string fields describing a file, plus a command and
 * its parameter, as WPF dependency properties. This lets a parent set or bind each one per item.
 * Each CLR property only forwards to GetValue and SetValue on its registered key. No callbacks,
 * validation or coercion are attached, and the constructor only loads the markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// NewFileHistoryItem.xaml 的交互逻辑
    /// </summary>
    public partial class NewFileHistoryItem : UserControl
    {
        public NewFileHistoryItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered without metadata, so the default is null and any string, including an empty
        /// one, is stored unchanged.
        /// </summary>
        public static readonly DependencyProperty FileNameProperty =
            DependencyProperty.Register("FileName", typeof(string), typeof(NewFileHistoryItem));

        public static readonly DependencyProperty FilePathProperty =
            DependencyProperty.Register("FilePath", typeof(string), typeof(NewFileHistoryItem));

        public static readonly DependencyProperty FileSizeProperty =
            DependencyProperty.Register("FileSize", typeof(string), typeof(NewFileHistoryItem));

        public static readonly DependencyProperty FileTypeProperty =
            DependencyProperty.Register("FileType", typeof(string), typeof(NewFileHistoryItem));

        public static readonly DependencyProperty EditDateProperty =
            DependencyProperty.Register("EditDate", typeof(string), typeof(NewFileHistoryItem));

        /// <summary>
        /// The explicit metadata still gives a null default, the same as the other properties.
        /// Nothing in this class executes the command.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(NewFileHistoryItem), new PropertyMetadata(default(ICommand)));

        /// <summary>
        /// Typed as object so any value, including null, can be supplied alongside Command.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(NewFileHistoryItem));

        /// <summary>
        /// WPF bindings and styles call GetValue and SetValue directly, so logic added to these
        /// wrappers would not run for bound updates.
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
    }
}
