/*
 * Represents one check category row for a file: its name, an error count and a source kept as
 * text, a command, and the brushes and selection flag a view can bind to. Each property with a
 * backing field calls OnPropertyChanged with no argument, so the caller's member name is supplied
 * and each setter reports its own property.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows.Media;

namespace RenmeTra.SmartFormatting.Core.Models
{
    public class FileCheckTypeEntity : INotifyPropertyChanged
    {
        private ICommand checkPointCommand;
        public ICommand CheckPointCommand { get => checkPointCommand; set { checkPointCommand = value; OnPropertyChanged(); } }
        /// <summary>
        /// These three auto-properties raise no notification, so changes made after a view has read
        /// them are not announced.
        /// </summary>
        public string CheckType { get; set; }
        public string CheckTypeErrorCount { get; set; }
        public string CheckTypeSource { get; set; }
        private SolidColorBrush checkTypeBackground;
        public SolidColorBrush CheckTypeBackground { get => checkTypeBackground; set { checkTypeBackground = value; OnPropertyChanged(); } }
        private SolidColorBrush checkTypeBorderBrush;
        public SolidColorBrush CheckTypeBorderBrush { get => checkTypeBorderBrush; set { checkTypeBorderBrush = value; OnPropertyChanged(); } }

        /// <summary>
        /// 排版勾选操作0D除权限处理中2256checkbox选中值
        /// </summary>
        private bool _isSelected;
        public bool IsSelected { get => _isSelected; set { _isSelected = value;  OnPropertyChanged(); } }
        private SolidColorBrush checkTypeForeground;
        public SolidColorBrush CheckTypeForeground { get => checkTypeForeground; set { checkTypeForeground = value; OnPropertyChanged(); } }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
