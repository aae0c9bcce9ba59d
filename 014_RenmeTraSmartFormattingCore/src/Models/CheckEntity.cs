/*
 * Holds one check-point row as a bindable model for a WPF view: a set of string fields describing
 * the node, plus a visibility flag and a checked flag. Only CheckPointVisibility and NodeChecked
 * announce changes through PropertyChanged. The string fields are plain stores, so a view shows
 * them as they were when it last read them. Every notification goes through OnPropertyChanged,
 * which fires even when the new value equals the old one.
 */
using System;
using System.Windows;
using System.ComponentModel;

namespace RenmeTra.SmartFormatting.Core.Models
{
    public class CheckEntity : CheckPointListItemBase, INotifyPropertyChanged, INodeCodeItem
    {
        /// <summary>
        /// The ten string fields below back pass-through properties that neither check nor notify,
        /// so null and empty values are kept exactly as given.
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
        /// Defaults to Visibility.Visible, the zero value of the WPF enum, until a caller sets it.
        /// </summary>
        private Visibility _checkPointVisibility;
        /// <summary>
        /// Starts false; each set through NodeChecked notifies listeners, whether or not the value
        /// changed.
        /// </summary>
        private bool _nodeChecked;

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

        public bool NodeChecked
        {
            get
            {
                return _nodeChecked;
            }
            set
            {
                _nodeChecked = value;
                OnPropertyChanged(nameof(NodeChecked));
            }
        }

        /// <summary>
        /// Raises PropertyChanged with the given name. With no subscribers the null-conditional
        /// call does nothing, and overriding classes can add work around each notification.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
