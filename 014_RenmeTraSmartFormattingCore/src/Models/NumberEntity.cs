/*
 * Models a check-point row whose value is typed in, carrying the shared pass-through string fields
 * plus the entered text and a command for text changes. CheckPointVisibility and InputText raise
 * PropertyChanged through OnPropertyChanged on every set. The string fields and the command are
 * plain stores that never notify.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Windows.Input;

namespace RenmeTra.SmartFormatting.Core.Models
{
    public class NumberEntity: CheckPointListItemBase, INotifyPropertyChanged, INodeCodeItem
    {
        /// <summary>
        /// As in the other row models, these string fields are set and read without notification,
        /// and no value is checked.
        /// </summary>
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
        /// <summary>
        /// The zero value of the WPF enum is Visible, so the row shows until told otherwise.
        /// </summary>
        private Visibility _checkPointVisibility;
        private string inputText;  // 存储用户输入
        private ICommand textBoxChanged;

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

        /// <summary>
        /// Listeners attach here; only the notifying setters below raise it.
        /// </summary>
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
            // Holds the raw text with no parsing or range check, so non-numeric, empty and null
            // values are all kept. Each set notifies, even if the text is the same.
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

        /// <summary>
        /// 输入参数改变事件
        /// </summary>
        public ICommand TextBoxChanged
        {
            // Nothing in this class invokes the command, and setting it raises no notification, so
            // a view sees only the command present when it reads the property.
            get
            {
                return textBoxChanged;
            }

            set
            {
                textBoxChanged = value;
            }
        }

        /// <summary>
        /// Builds new event args on each call and does nothing when no handler is attached.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
