/*
 * Holds one expandable catalog entry for display: a name, an expanded flag that starts true, a
 * toggle command and a list of second-level items. Running ToggleExpandCommand flips IsExpanded
 * through its setter. That setter raises change notifications for both IsExpanded and the derived
 * ArrowData, so bound views refresh together.
 */
using Prism.Commands;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;

namespace RenmeTra.SmartFormatting.Core.Models
{
    /// <summary>
    /// 目录列表展示模型，支持折叠/展开效果
    /// </summary>
    public class CataLogListShowModel : INotifyPropertyChanged
    {
        // 目录名称（实现INotifyPropertyChanged通知）
        private string cataLogName;


        // 关键：扩展状态字段（默认true=展开）
        private bool isExpanded;
        // 关键：折叠/展开命令
        private ICommand toggleExpandCommand;
        // 二级目录集合
        private List<SecondCataLogCheckPointModel> checkPointTypeListDataItems;

        // INotifyPropertyChanged接口实现
        public event PropertyChangedEventHandler PropertyChanged;

        public CataLogListShowModel()
        {
            // 初始化状态
            isExpanded = true; // 默认展开
            // The DelegateCommand is built without a can-execute delegate, so the command is
            // always enabled. The field isExpanded is assigned directly above, so no notification
            // fires before any listener exists.
            ToggleExpandCommand = new DelegateCommand(ExecuteToggleExpand);
        }

        public string CataLogName
        {
            get => cataLogName;
            set
            {
                cataLogName = value;
                OnPropertyChanged(nameof(CataLogName));
            }
        }

        // 关键：当前展开状态
        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                isExpanded = value;
                OnPropertyChanged(nameof(IsExpanded)); // 触发展开状态更新
                // ArrowData has no field of its own and is computed from IsExpanded, so its change
                // is raised here. Both names are raised even when the value is unchanged.
                OnPropertyChanged(nameof(ArrowData)); // 触发箭头更新
            }
        }

        // 关键：折叠/展开命令
        public ICommand ToggleExpandCommand
        {
            get => toggleExpandCommand;
            set => toggleExpandCommand = value;
        }

        // 箭头图形数据（随展开状态切换）
        public string ArrowData
        {
            get
            {
                if (!IsExpanded)
                {
                    return "";
                }
                return "";
            }
        }

        // 二级目录集合
        public List<SecondCataLogCheckPointModel> CheckPointTypeListDataItems
        {
            get => checkPointTypeListDataItems;
            set
            {
                checkPointTypeListDataItems = value;
                // Only replacing the whole list notifies; adding to or removing from the existing
                // List raises nothing.
                OnPropertyChanged(nameof(CheckPointTypeListDataItems));
            }
        }


        /// <summary>
        /// 切换展开/折叠状态（核心逻辑）
        /// </summary>
        private void ExecuteToggleExpand()
        {
            // Goes through the property rather than the field so both notifications fire. For
            // example, true becomes false, then IsExpanded and ArrowData are raised in that order.
            IsExpanded = !IsExpanded;
        }

        // 数据绑定变化时通知UI
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
