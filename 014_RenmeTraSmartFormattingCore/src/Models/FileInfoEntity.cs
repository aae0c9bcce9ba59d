/*
 * Describes one file in a list: its number, paths, names, creation date, size fields, error and
 * optimise counts, commands, and the brushes, text and icon path used to show its formatting
 * result. Most properties with a backing field call OnPropertyChanged, which fills in the caller's
 * member name, so a bound view refreshes when they change. Auto-properties and a few backed ones
 * stay silent. It also carries an ObservableCollection of FileCheckTypeEntity items for its check
 * results.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows.Media;

namespace RenmeTra.SmartFormatting.Core.Models
{
    public class FileInfoEntity : INotifyPropertyChanged
    {
        private int xh;
        public int Xh { get => xh; set { xh = value; OnPropertyChanged(); } }
        private string filePath;
        public string FilePath { get => filePath; set { filePath = value; OnPropertyChanged(); } }
        private string pdfPath;
        public string PdfPath { get => pdfPath; set { pdfPath = value; OnPropertyChanged(); } }
        private string fileName;
        public string FileName { get => fileName; set { fileName = value; OnPropertyChanged(); } }
        private string fileNameWithoutEx;
        /// <summary>
        /// Unlike FileName, this setter does not notify, so a view showing it will not refresh when
        /// it changes.
        /// </summary>
        public string FileNameWithoutEx { get => fileNameWithoutEx; set => fileNameWithoutEx = value; }
        public string CreateDate { get; set; }
        /// <summary>
        /// The length is an int, while the size and its unit are separate strings; nothing here
        /// keeps the three consistent, so whoever sets one must set the others.
        /// </summary>
        public int FileLength { get; set; }
        public string FileSize { get; set; }
        public string FileSizeUnit { get; set; }
        private string fileType;
        public string FileType { get => fileType; set { fileType = value; OnPropertyChanged(); } }
        public int ErrorCount { get; set; }
        public int OptimizeCount { get; set; } = 0;
        /// <summary>
        /// These counts are stored as text rather than numbers and raise no notification when set.
        /// </summary>
        public string TypeErrorCount { get; set; }
        public string CheckerrorCount { get; set; }
        public int RGCheckType { get; set; }
        private ICommand removecommand;
        public ICommand Removecommand { get => removecommand; set { removecommand = value; OnPropertyChanged(); } }
        private ICommand cataLogChoosedCommand;
        public ICommand CataLogChoosedCommand { get => cataLogChoosedCommand; set { cataLogChoosedCommand = value; OnPropertyChanged(); } }

        # region 左侧列表排版机器人
        private SolidColorBrush wordErrorCountBackGround;
        /// <summary>
        /// 左侧列表word排版机器人结果背景色
        /// </summary>
        public SolidColorBrush WordErrorCountBackGround { get => wordErrorCountBackGround; set { wordErrorCountBackGround = value; OnPropertyChanged(); } }

        private string errorCountShow;
        public string ErrorCountShow { get => errorCountShow; set { errorCountShow = value; OnPropertyChanged(); } }

        private string smartFormattingResultImageSource;
        /// <summary>
        /// 左侧列表word排版机器人结果icon资源
        /// </summary>
        public string SmartFormattingResultImageSource { get => smartFormattingResultImageSource; set { smartFormattingResultImageSource = value; OnPropertyChanged(); } }
        /// <summary>
        /// 排版勾选操作0D除权限处理中2256checkbox选中值
        /// </summary>
        private bool _isSelected;
        public bool IsSelected { get => _isSelected; set { _isSelected = value;  OnPropertyChanged(); } }
        private bool _isFMChecked;

        /// <summary>
        /// 排版处理
        /// </summary>
        public bool IsFMChecked
        {
            get { return _isFMChecked; }
            set { _isFMChecked = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// 左侧列表字体颜色
        /// </summary>
        private SolidColorBrush wordErrorCountForeground;

        public SolidColorBrush WordErrorCountForeground
        {
            get { return wordErrorCountForeground; }
            set { wordErrorCountForeground = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 新增字段：标记 OPERATE_RESULT 是否为"0"
        /// </summary>
        public int NewErrorCount { get; set; }

        /// <summary>
        /// 新增临时文件的路径
        /// </summary>
        public string tempNewPath { get; set; }
        #endregion
        /// <summary>
        /// 左侧列表边框颜色
        /// </summary>
        private SolidColorBrush smartFormattingResultBorderBrush;
        public SolidColorBrush SmartFormattingResultBorderBrush { get => smartFormattingResultBorderBrush; set { smartFormattingResultBorderBrush = value; OnPropertyChanged(); } }
        /// <summary>
        /// 文件类型检查结果列表
        /// </summary>
        private ObservableCollection<FileCheckTypeEntity> fileCheckTypeList;
        /// <summary>
        /// Replacing the collection raises no PropertyChanged, so a bound view keeps the old one.
        /// Adding or removing items inside an existing ObservableCollection still raises its own
        /// CollectionChanged.
        /// </summary>
        public ObservableCollection<FileCheckTypeEntity> FileCheckTypeList { get => fileCheckTypeList; set { fileCheckTypeList = value; } }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called with no argument from a setter, the compiler supplies the property name, for
        /// example setting FilePath raises PropertyChanged with "FilePath". The event is raised on
        /// every set, even when the value is unchanged.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
