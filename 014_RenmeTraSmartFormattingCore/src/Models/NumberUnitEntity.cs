/*
 * Models a check-point row that pairs typed text with a unit picked from a list, on top of the
 * shared pass-through string fields. UnitOptions copies the list it gets behind a leading blank,
 * so unit index 0 means no unit and the caller's item k sits at index k+1. Setting
 * UnitSelectedOption to null or empty also resets UnitSelectedIndex to -1. CheckPointVisibility,
 * InputText, UnitSelectedIndex, UnitSelectedOption and UnitOptions raise PropertyChanged on every
 * set.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace RenmeTra.SmartFormatting.Core.Models
{
    public class NumberUnitEntity : CheckPointListItemBase, INotifyPropertyChanged, INodeCodeItem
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
        private string inputText;  // 存储用户输入
        /// <summary>
        /// Starts at 0, which points at the blank entry once UnitOptions has been set.
        /// </summary>
        private int unitSelectedIndex;
        private string unitSelectedOption;
        /// <summary>
        /// Null until UnitOptions is first assigned; each assigned copy then begins with a blank
        /// entry.
        /// </summary>
        private ObservableCollection<string> unitOptions;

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
        /// 输入参数
        /// </summary>
        public string InputText
        {
            // Stores the text unparsed and separately from the unit; nothing in this class
            // combines the two.
            get
            {
                return inputText;
            }

            set
            {
                inputText = value;
                OnPropertyChanged(nameof(InputText));
            }
        }

        public int UnitSelectedIndex
        {
            get
            {
                return unitSelectedIndex;
            }
            set
            {
                unitSelectedIndex = value;
                OnPropertyChanged(nameof(UnitSelectedIndex));
            }
        }

        public string UnitSelectedOption
        {
            get
            {
                return unitSelectedOption;
            }
            set
            {
                unitSelectedOption = value;
                // Example: setting UnitSelectedOption to null stores null, sets UnitSelectedIndex
                // to -1 and raises its change, then raises UnitSelectedOption. Any other value
                // leaves the index as it was.
                if (string.IsNullOrEmpty(value))
                {
                    UnitSelectedIndex = -1;
                }
                OnPropertyChanged(nameof(UnitSelectedOption));
            }
        }

        public ObservableCollection<string> UnitOptions
        {
            get
            {
                return unitOptions;
            }

            set
            {
                // Copies into a new collection after a blank entry: {"mm","cm"} becomes {"", "mm",
                // "cm"}, and null yields just {""}. The caller's collection is not kept.
                var option = new ObservableCollection<string>() { "" };
                if (value != null)
                {
                    foreach (var item in value)
                    {
                        option.Add(item);
                    }
                }
                unitOptions = option;
                // One notification after the swap; items changed later in the new collection come
                // through its own collection events instead.
                OnPropertyChanged(nameof(UnitOptions));
            }
        }

        /// <summary>
        /// Raises PropertyChanged with a fresh args object; with no handler attached, the call is
        /// skipped.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
