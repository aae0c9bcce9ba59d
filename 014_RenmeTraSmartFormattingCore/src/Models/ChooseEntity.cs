/*
 * Models a check-point row whose value is picked from a drop-down list, with the same pass-through
 * string fields as the other row models plus selection state, a tip and merge data. Options copies
 * whatever list it is given behind a leading blank entry, so selection index 0 means nothing is
 * chosen and the caller's item k sits at index k+1. Setting SelectedOption to null or empty also
 * resets SelectedIndex to -1, and the index notification fires first. The selection command, merge
 * map, merge flag, tip text and updating flag are stored without notification, so a view sees only
 * what is present when it reads them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace RenmeTra.SmartFormatting.Core.Models
{
    public class ChooseEntity : CheckPointListItemBase, INotifyPropertyChanged, INodeCodeItem
    {
        private string _nodeValue;
        private string _nodeName;
        private string _nodeCode;
        private string _nodeUnit;
        private string _type;
        private string _checkRequirementItem;
        private string _isRenGong;
        private string _isParent;
        private string _attriBute;
        private string _nodeInfo;
        private Visibility _checkPointVisibility;
        /// <summary>
        /// Only stored here; nothing in this class invokes the command.
        /// </summary>
        private ICommand comboBox_SelectionChanged;
        private int selectedIndex;
        private string selectedOption;
        private ObservableCollection<string> options;
        /// <summary>
        /// Plain flag with no notification; nothing in this class reads it.
        /// </summary>
        private bool isUpdating;
        /// <summary>
        /// Starts Collapsed, so the tip stays hidden until a caller sets TipVisibility.
        /// </summary>
        private Visibility tipVisibility = Visibility.Collapsed;
        /// <summary>
        /// Maps an int key to a merged option item; stays null until MergeOptionMap is assigned.
        /// </summary>
        private Dictionary<int, MergeOptionItem> _mergeOptionMap;
        private bool isMerged;

        public string NodeValue
        {
            get => _nodeValue;
            set
            {
                _nodeValue = value;
            }
        }

        public string NodeName
        {
            get => _nodeName;
            set
            {
                _nodeName = value;
            }
        }

        public string NodeCode
        {
            get => _nodeCode;
            set
            {
                _nodeCode = value;
            }
        }
        public string NodeUnit
        {
            get => _nodeUnit;
            set
            {
                _nodeUnit = value;
            }
        }
        public string Type
        {
            get => _type;
            set
            {
                _type = value;
            }
        }
        public string CheckRequirementItem
        {
            get => _checkRequirementItem;
            set
            {
                _checkRequirementItem = value;
            }
        }
        public string IsRenGong
        {
            get => _isRenGong;
            set
            {
                _isRenGong = value;
            }
        }
        public string IsParent
        {
            get => _isParent;
            set
            {
                _isParent = value;
            }
        }
        public string AttriBute
        {
            get => _attriBute;
            set
            {
                _attriBute = value;
            }
        }

        public string NodeInfo
        {
            get => _nodeInfo;
            set
            {
                _nodeInfo = value;
            }
        }
        public bool IsUpdating
        {
            get => isUpdating;
            set => isUpdating = value;
        }
        /// <summary>
        /// 数据库提示信息
        /// </summary>
        public string TipInfo { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        public Visibility CheckPointVisibility
        {
            get
            {
                return _checkPointVisibility;
            }
            set
            {
                _checkPointVisibility = value;
                OnPropertyChanged(nameof(CheckPointVisibility));
            }
        }

        /// <summary>
        /// 选项改变事件
        /// </summary>
        public ICommand ComboBox_SelectionChanged 
        { 
            get
            {
                return comboBox_SelectionChanged;
            }
            set
            {
                comboBox_SelectionChanged = value;
            }
        }

        public int SelectedIndex
        {
            get
            {
                return selectedIndex;
            }
            set
            {
                selectedIndex = value;
                OnPropertyChanged(nameof(SelectedIndex));
            }
        }

        public string SelectedOption
        {
            get
            {
                return selectedOption;
            }

            set
            {
                selectedOption = value;
                // Example: setting SelectedOption to "" stores the blank, sets SelectedIndex to -1
                // (raising its change), then raises SelectedOption. A non-empty value leaves
                // SelectedIndex untouched, so keeping the two in step is up to the caller.
                if (string.IsNullOrEmpty(value))
                {
                    SelectedIndex = -1;
                }
                OnPropertyChanged(nameof(SelectedOption));
            }
        }

        public ObservableCollection<string> Options
        {
            get
            {
                return options;
            }

            set
            {
                // A fresh collection with a blank first entry replaces the old one: {"A","B"}
                // becomes {"", "A", "B"}, and null becomes {""}. Later changes to the caller's
                // collection do not appear here.
                var option = new ObservableCollection<string>() { "" };
                if (value != null)
                {
                    foreach (var item in value)
                    {
                        option.Add(item);
                    }
                }
                options = option;
                // Raised once after the swap, so bindings pick up the new instance rather than the
                // old one.
                OnPropertyChanged(nameof(Options));
            }
        }

        /// <summary>
        /// Tip消息提示
        /// </summary>
        public Visibility TipVisibility
        {
            get
            {
                return tipVisibility;
            }

            set
            {
                tipVisibility = value;
                OnPropertyChanged(nameof(TipVisibility));
            }
        }

        /// <summary>
        /// Raises PropertyChanged for the given name even when the value did not change; with no
        /// subscribers it does nothing.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 合并后的选项
        /// </summary>
        public Dictionary<int, MergeOptionItem> MergeOptionMap
        {
            // Returns the stored dictionary itself, so edits made through it change this row's map
            // without any notification.
            get
            {
                return _mergeOptionMap;
            }

            set
            {
                _mergeOptionMap = value;
            }
        }

        /// <summary>
        /// 是否选项合并
        /// </summary>
        public bool IsMerged
        {
            get
            {
                return isMerged;
            }

            set
            {
                isMerged = value;
            }
        }
    }
}
