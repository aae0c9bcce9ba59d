/*
 * Models one check-point node with its code, name, value, unit, type and flags kept as strings,
 * plus a choice from a list of options and a free text input. The visibility, unit, selection,
 * options and input properties raise PropertyChanged with explicit names; the node fields do not.
 * SelectedOption and SelectedIndex are linked: a null or empty option resets the index to -1.
 * Options always puts an empty entry first.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace RenmeTra.SmartFormatting.Core.Models
{
    public class OtherEntity : CheckPointListItemBase, INotifyPropertyChanged, INodeCodeItem
    {
        private string nodeValue;
        /// <summary>
        /// The node fields are plain properties with no notification, so they should be filled
        /// before a view binds to the object.
        /// </summary>
        public string NodeValue { get => nodeValue; set => nodeValue = value; }
        private string nodeName;
        public string NodeName { get => nodeName; set => nodeName = value; }
        private string nodeCode;
        public string NodeCode { get => nodeCode; set => nodeCode = value; }
        private string nodeUnit;
        public string NodeUnit { get => nodeUnit; set => nodeUnit = value; }

        private string type;
        public string Type { get => type; set => type = value; }

        private string checkRequirementItem;
        public string CheckRequirementItem { get => checkRequirementItem; set => checkRequirementItem = value; }

        private string isRenGong;
        public string IsRenGong { get => isRenGong; set => isRenGong = value; }
        private string isParent;
        public string IsParent { get => isParent; set => isParent = value; }
        private string attriBute;
        public string AttriBute { get => attriBute; set => attriBute = value; }
        private string nodeInfo;
        public string NodeInfo { get => nodeInfo; set => nodeInfo = value; }
        private Visibility checkPointVisibility;
        public Visibility CheckPointVisibility
        {
            get => checkPointVisibility; set
            {
                checkPointVisibility = value;
                OnPropertyChanged(nameof(CheckPointVisibility));
            }
        }
        private ICommand comboBoxSelectionChanged;
        public ICommand ComboBox_SelectionChanged { get => comboBoxSelectionChanged; set => comboBoxSelectionChanged = value; }
        private Visibility inputTextVisibility;
        public Visibility InputTextVisibility
        {
            get => inputTextVisibility;
            set
            {
                inputTextVisibility = value;
                OnPropertyChanged(nameof(InputTextVisibility));
            }
        }
        private string otherNodeUnit;
        public string OtherNodeUnit { get => otherNodeUnit; set { otherNodeUnit = value; OnPropertyChanged(nameof(OtherNodeUnit)); } }
        private Visibility nodeUnitVisibility;
        public Visibility NodeUnitVisibility
        {
            get => nodeUnitVisibility;
            set
            {
                nodeUnitVisibility = value;
                OnPropertyChanged(nameof(NodeUnitVisibility));
            }
        }
        private int selectedIndex;
        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                selectedIndex = value;
                OnPropertyChanged(nameof(SelectedIndex));
            }
        }
        private string selectedOption;
        public string SelectedOption
        {
            get => selectedOption;
            set
            {
                selectedOption = value;
                if (string.IsNullOrEmpty(value))
                    SelectedIndex = -1;
                OnPropertyChanged(nameof(SelectedOption));
            }
        }

        private ObservableCollection<string> options;
        public ObservableCollection<string> Options
        {
            get => options; set
            {
                // The setter builds a new collection that starts with an empty string and then
                // copies the given items. For example, assigning ["A","B"] stores ["", "A", "B"],
                // and null stores just [""]. The getter never returns the caller's collection, so
                // later edits to that collection do not show up here.
                ObservableCollection<string> obs = new ObservableCollection<string>();
                obs.Add("");
                if (value != null)
                {
                    foreach (var item in value)
                    {
                        obs.Add(item);
                    }
                }
                options = obs;
                OnPropertyChanged(nameof(Options));
            }
        }
        private string inputText;
        public string InputText
        {
            get => inputText;
            set
            {
                inputText = value;
                OnPropertyChanged(nameof(InputText));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Every setter here passes its name through nameof, so renaming a property keeps its
        /// notification name correct.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// MergeOptionMap and IsMerged are plain auto-properties with no notification, and the map
        /// stays null until a caller assigns one.
        /// </summary>
        public Dictionary<int, MergeOptionItem> MergeOptionMap { get; set; }
        public bool IsMerged { get; set; }
    }
}
