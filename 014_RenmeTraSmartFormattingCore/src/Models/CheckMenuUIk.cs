/*
 * Backs one catalog in the regular layout view: a name, a row of check points, a list of UI
 * elements for the standards check, and the visibility and text of three standards elements. Only
 * the three Visibility properties and StandardsTextBlockText raise PropertyChanged. 目录名, 检测点 and
 * Controls are plain, so reassigning them after binding does not update the view.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace RenmeTra.SmartFormatting.Core.Models
{
    /// <summary>
    /// 常规排版UI显示类
    /// </summary>
    public class CheckMenuUIk : INotifyPropertyChanged
    {
        private string catalogName;//目录名
        private List<CheckPoint> checkPoints;//用来呈现一排按钮的检测点
        private List<UIElement> controls;//呈现规范性检测的控件
        /// <summary>
        /// Visibility's default member is Visible, so all three elements show until a setter
        /// assigns Hidden or Collapsed.
        /// </summary>
        private Visibility standardsTextBoxVisibility;
        private Visibility standardsTextBlock1Visibility;
        private Visibility standardsTextBlock2Visibility;
        private string standardsTextBlockText; // 用于 StandardsTextBlock2 的文本

        public string 目录名
        {
            get { return catalogName; }
            set { catalogName = value; }
        }

        public List<CheckPoint> 检测点
        {
            get { return checkPoints; }
            set { checkPoints = value; }
        }

        public List<UIElement> Controls
        {
            get { return controls; }
            set { controls = value; }
        }

        public Visibility StandardsTextBoxVisibility
        {
            get { return standardsTextBoxVisibility; }
            set
            {
                standardsTextBoxVisibility = value;
                // Raised on every assignment, including one that repeats the current value.
                OnPropertyChanged(nameof(StandardsTextBoxVisibility));
            }
        }

        public Visibility StandardsTextBlock1Visibility
        {
            get { return standardsTextBlock1Visibility; }
            set
            {
                standardsTextBlock1Visibility = value;
                OnPropertyChanged(nameof(StandardsTextBlock1Visibility));
            }
        }

        public Visibility StandardsTextBlock2Visibility
        {
            get { return standardsTextBlock2Visibility; }
            set
            {
                standardsTextBlock2Visibility = value;
                OnPropertyChanged(nameof(StandardsTextBlock2Visibility));
            }
        }

        public string StandardsTextBlockText
        {
            get { return standardsTextBlockText; }
            set
            {
                standardsTextBlockText = value;
                OnPropertyChanged(nameof(StandardsTextBlockText)); // <-- 调用通知方法
            }
        }

        public CheckMenuUIk()
        {
            // Both lists start empty, so a new instance can be filled by Add without null checks.
            Controls = new List<UIElement>();
            检测点 = new List<CheckPoint>();
        }


        // 属性更改事件
        public event PropertyChangedEventHandler PropertyChanged;

        // 通知 UI 属性已更改的方法
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the null-conditional call does nothing, so these setters can run
            // before any binding exists.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
