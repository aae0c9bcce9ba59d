/*
 * Holds one detection-scheme entry for a history list: its name, path, edit time, display state
 * and the commands the list binds to. Most bindable values are stored in a public lowercase
 * auto-property or field and wrapped by a PascalCase property whose setter also raises
 * PropertyChanged. The class re-implements INotifyPropertyChanged and hides the base event, so the
 * PascalCase setters notify through this class's own event. Code that assigns a lowercase member
 * directly changes the stored value but sends no notification.
 */
using Prism.Mvvm;
using System.ComponentModel;
using System.Windows.Input;

namespace RenmeTra.SmartFormatting.Core.Models
{
    /// <summary>
    /// 方案History
    /// </summary>
    public class SchemesHistoryModel : BindableBase, INotifyPropertyChanged
    {
        /// <summary>
        /// 方案名
        /// </summary>
        public string DetectionSchemeName { get; set; }

        /// <summary>
        /// 文件名字
        /// </summary>
        public string sitename { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public string EditTime { get; set; }

        /// <summary>
        /// 方案展开
        /// </summary>
        public string Expand { get; set; }
        /// <summary>
        /// 选中来源
        /// </summary>
        public string choosedimagesource { get; set; }

        /// <summary>
        /// 选中来源
        /// </summary>
        public string Choosedimagesource
        {
            // The getter and setter read and write the public auto-property choosedimagesource.
            // Only writes made through Choosedimagesource reach OnPropertyChanged, so a direct
            // assignment to choosedimagesource leaves bound views showing the old value.
            get { return choosedimagesource; }
            set
            {
                choosedimagesource = value;
                OnPropertyChanged(nameof(Choosedimagesource));
            }
        }

        /// <summary>
        /// 标准编制按钮可视
        /// </summary>
        public bool firstbuttonVisibilty { get; set; }

        /// <summary>
        /// 标准编制按钮可视
        /// </summary>
        public bool FirstbuttonVisibilty
        {
            get { return firstbuttonVisibilty; }
            set
            {
                // The value is stored in the firstbuttonVisibilty auto-property, and this setter
                // adds the notification. There is no equality check, so assigning the same value
                // still raises PropertyChanged.
                firstbuttonVisibilty = value;
                OnPropertyChanged(nameof(FirstbuttonVisibilty));
            }
        }

        /// <summary>
        /// 标准编制按钮不可视
        /// </summary>
        public bool normalbuttonVisibilty { get; set; }

        /// <summary>
        /// 标准编制按钮不可视
        /// </summary>
        public bool NormalbuttonVisibilty
        {
            get { return normalbuttonVisibilty; }
            set
            {
                // Follows the same pattern, storing the value in normalbuttonVisibilty and then
                // raising the notification.
                normalbuttonVisibilty = value;
                OnPropertyChanged(nameof(NormalbuttonVisibilty));
            }
        }

        /// <summary>
        /// 标准选中附件Command
        /// </summary>
        public ICommand ChoosedCommand { get; set; }

        /// <summary>
        /// 导入标准方案附件Command
        /// </summary>
        public ICommand ImportZBFileCommand { get; set; }

        /// <summary>
        /// 设置标准方案Command
        /// </summary>
        public ICommand SetStandardsCommand { get; set; }

        /// <summary>
        /// 选择检查方案Command
        /// </summary>
        public ICommand ChoosedDetectionSchemeCommand { get; set; }

        /// <summary>
        /// 删除检查方案Command
        /// </summary>
        public ICommand DeleteDetectionSchemeCommand { get; set; }

        /// <summary>
        /// 修改名称Command
        /// </summary>
        public ICommand ReNameCommand { get; set; }

        /// <summary>
        /// 导出Command
        /// </summary>
        public ICommand ExportCommand { get; set; }

        /// <summary>
        /// 检查方案信息Command
        /// </summary>
        public ICommand ShowCheckInfoCommand { get; set; }

        /// <summary>
        /// 方案路径
        /// </summary>
        public string DetectionSchemePath { get; set; }

        /// <summary>
        /// Has no initializer, so IsChecked reads false until it is set.
        /// </summary>
        private bool _isChecked;

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                OnPropertyChanged(nameof(IsChecked)); // 在属性变更时触发绑定更新
            }
        }

        public ICommand showContextMenuCommand { get; set; }

        public ICommand ShowContextMenuCommand
        {
            get { return showContextMenuCommand; }
            set
            {
                // Stored in the public showContextMenuCommand auto-property, which can also be
                // assigned without any notification.
                showContextMenuCommand = value; 
                OnPropertyChanged(nameof(ShowContextMenuCommand));
            }
        }
        /// <summary>
        /// A public field, so assigning it directly skips the notification that IsHistoryPopupOpen
        /// raises.
        /// </summary>
        public bool isHistoryPopupOpen;
        public bool IsHistoryPopupOpen
        {
            get { return isHistoryPopupOpen; }
            set
            {
                isHistoryPopupOpen = value;
                OnPropertyChanged(nameof(IsHistoryPopupOpen));
            }
        }

        /// <summary>
        /// Hides the BindableBase event. Because the class lists INotifyPropertyChanged again, the
        /// interface maps to this event, and WPF bindings that subscribe through the interface
        /// receive these notifications.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event declared above, not the hidden base event. Handlers attached through a
        /// BindableBase-typed reference are therefore not called here.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
