using Prism.Commands;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace RenmeTra.SmartFormatting.Core.Models
{
    /// <summary>
    /// 智能排版
    /// </summary>
    public class FormatResultModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 文档名字
        /// </summary>
        public string DocName { get; set; }

        /// <summary>
        /// 检查内容名字
        /// </summary>
        public string CheckPointName { get; set; }

        /// <summary>
        /// 检查点要求
        /// </summary>
        public string CheckPointRequirement { get; set; }

        /// <summary>
        /// 错误简要
        /// </summary>
        public string ErrorSummary { get; set; }

        /// <summary>
        /// 错误详情
        /// </summary>
        public string ErrorSummaryDetail { get; set; }

        /// <summary>
        /// 章节索引
        /// </summary>
        public string SectionIndex { get; set; }

        /// <summary>
        /// 页码
        /// </summary>
        public string ErrorPage { get; set; }

        /// <summary>
        /// 段落
        /// </summary>
        public string ErrorParagraph { get; set; }

        /// <summary>
        /// 覆盖范围
        /// </summary>
        public string ErrorRun { get; set; }

        /// <summary>
        /// 检查点优化状态
        /// </summary>
        public string CheckPointTypeCode { get; set; }

        /// <summary>
        /// 父节点名称
        /// </summary>
        public string ParentNodeName { get; set; }

        /// <summary>
        /// 顶级节点名称
        /// </summary>
        public string TopNodeName { get; set; }

        /// <summary>
        /// 检查点名称字体颜色
        /// </summary>
        public SolidColorBrush ForegroundColor { get; set; }

        /// <summary>
        /// 优化结果颜色
        /// </summary>
        public SolidColorBrush ResultForegroundColor { get; set; }

        /// <summary>
        /// 是否400信标
        /// </summary>
        public string IsRenGong { get; set; }

        /// <summary>
        /// 节点类型
        /// </summary>
        public string NodeType { get; set; }

        /// <summary>
        /// 校验结果
        /// </summary>
        public string OptimizeResult { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int Xh { get; set; }

        /// <summary>
        /// 错误点击命令
        /// </summary>
        public DelegateCommand<FormatResultModel> WarnClickCommand { get; set; }

        /// <summary>
        /// Backing field for OptimizedstatusVisibility. Defaults to Collapsed in the constructor.
        /// </summary>
        private Visibility optimizedstatusVisibility;
        /// <summary>
        /// 优化显示
        /// </summary>
        public Visibility OptimizedstatusVisibility
        {
            // The view can be refreshed only through this setter. It notifies on every assignment,
            // even when the new value equals the old one.
            get { return optimizedstatusVisibility; }
            set
            {
                optimizedstatusVisibility = value;
                OnPropertyChanged(nameof(OptimizedstatusVisibility));
            }
        }
        /// <summary>
        /// 实现INotifyPropertyChanged接口，以便在属性值更改时通知UI更新
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the name it is given. Bindings match that name exactly, so
        /// callers must pass the name that the view binds to.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public FormatResultModel()
        {
            // Rows start hidden. The field is set directly, so no change notification fires while
            // the object is still being built and nothing can be bound to it yet.
            optimizedstatusVisibility = Visibility.Collapsed;
        }
    }
}
