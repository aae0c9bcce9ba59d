/*
 * Holds one second-level catalog for display: its name, check points, generated UI elements, and
 * two bindable flags for item visibility and expansion. The two flags notify differently.
 * IsItemsControlVisible goes through BindableBase.SetProperty, which raises only when the value
 * actually changes, while IsExpanded always raises, even when set to its current value.
 */
using Prism.Mvvm;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace RenmeTra.SmartFormatting.Core.Models
{
    public class CheckMenuUI2 : BindableBase
    {
        private bool _isItemsControlVisible;
        private string catalogName;
        private bool _isExpanded;
        private List<CheckPoint> checkPoint;
        private List<UIElement> controls;

        public bool IsItemsControlVisible
        {
            get => _isItemsControlVisible;
            set
            {
                this.SetProperty(ref _isItemsControlVisible , value);
            }
        }
        public string 目录名
        {
            get { return catalogName; }
            set { catalogName = value; }
        }

        // 存储控件是否展开的状态
        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                OnPropertyChanged(nameof(IsExpanded)); // 通知 UI
            }
        }

        public List<CheckPoint> 检测点
        {
            get { return checkPoint; }
            set { checkPoint = value; }
        }

        public List<UIElement> Controls
        {
            get { return controls; }
            set { controls = value; }
        }

        public CheckMenuUI2()
        {
            // Both lists start empty, so 检测点 and Controls are not null unless reassigned.
            Controls = new List<UIElement>();
            检测点 = new List<CheckPoint>();
        }


        // 属性更改事件
        public event PropertyChangedEventHandler PropertyChanged;

        // 通知 UI 属性已更改的方法
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            // Raises the class's own PropertyChanged first and then BindableBase's event, so
            // listeners attached to either one hear the same change.
            RaisePropertyChanged(propertyName);
        }

    }
}
