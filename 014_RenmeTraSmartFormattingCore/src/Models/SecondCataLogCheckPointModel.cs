/*
 * Holds the state of one second-level catalogue check entry for a WPF view. Each text, visibility
 * and list property raises PropertyChanged when set, so the view updates. The constructor builds
 * three Prism DelegateCommands. The add and hide commands pass this instance to the OnAddTitle or
 * OnHideTitle callbacks that the owner assigns, and do nothing while those are null. The collapse
 * command toggles SecondCataLogCheckPointShowVisibility itself. The callbacks are read only when a
 * command runs, so they can be assigned after binding. Replacing a command property raises no
 * notification.
 */
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace RenmeTra.SmartFormatting.Core.Models
{
    /// <summary>
    /// 二级目录检查项模型
    /// </summary>
    public class SecondCataLogCheckPointModel : INotifyPropertyChanged
    {
        private string secondCataLogName;
        private string explain;
        private Visibility borderVisibility;
        /// <summary>
        /// The constructor does not set this field, so it starts at the enum default Visible; the
        /// first collapse therefore hides the section.
        /// </summary>
        private Visibility secondCataLogCheckPointShowVisibility;
        private Visibility buttonVisibility;
        private Visibility hideDelVisibility;
        private Visibility titleVisibility;
        private List<CheckPointListItemBase> checkPointListDataItems;
        private ICommand addTitleCommand;
        private Action<SecondCataLogCheckPointModel> onAddTitle;
        private ICommand hideTitleCommand;
        private Action<SecondCataLogCheckPointModel> onHideTitle;
        private ICommand collapseCommand;

        public string SecondCataLogName
        {
            get => this.secondCataLogName;
            // Every set raises PropertyChanged, even when the new value equals the old one.
            set
            {
                this.secondCataLogName = value;
                this.OnPropertyChanged("SecondCataLogName");
            }
        }

        public string Explain
        {
            get => this.explain;
            set
            {
                this.explain = value;
                this.OnPropertyChanged("Explain");
            }
        }

        public Visibility BorderVisibility
        {
            get => this.borderVisibility;
            set
            {
                this.borderVisibility = value;
                this.OnPropertyChanged("BorderVisibility");
            }
        }

        public Visibility SecondCataLogCheckPointShowVisibility
        {
            get => this.secondCataLogCheckPointShowVisibility;
            set
            {
                this.secondCataLogCheckPointShowVisibility = value;
                this.OnPropertyChanged("SecondCataLogCheckPointShowVisibility");
            }
        }

        public Visibility ButtonVisibility
        {
            get => this.buttonVisibility;
            set
            {
                this.buttonVisibility = value;
                this.OnPropertyChanged("ButtonVisibility");
            }
        }

        public Visibility HideDelVisibility
        {
            get => this.hideDelVisibility;
            set
            {
                this.hideDelVisibility = value;
                this.OnPropertyChanged("HideDelVisibility");
            }
        }

        public Visibility TitleVisibility
        {
            get => this.titleVisibility;
            set
            {
                this.titleVisibility = value;
                this.OnPropertyChanged("TitleVisibility");
            }
        }

        public List<CheckPointListItemBase> CheckPointListDataItems
        {
            get => this.checkPointListDataItems;
            set
            {
                // Assigning null stores a new empty list, so after any set the getter never
                // returns null. Before the first set, the field is still null.
                this.checkPointListDataItems = value ?? new List<CheckPointListItemBase>();
                this.OnPropertyChanged("CheckPointListDataItems");
            }
        }
        /// <summary>
        /// The command properties and callbacks raise no change notification. A view only picks up
        /// the instance present when it binds.
        /// </summary>
        public ICommand AddTitleCommand
        {
            get => this.addTitleCommand;
            set => this.addTitleCommand = value;
        }

        /// <summary>
        /// The owner supplies this callback. It receives the entry whose add command ran, so one
        /// handler can serve many entries.
        /// </summary>
        public Action<SecondCataLogCheckPointModel> OnAddTitle
        {
            get => this.onAddTitle;
            set => this.onAddTitle = value;
        }

        public ICommand HideTitleCommand
        {
            get => this.hideTitleCommand;
            set => this.hideTitleCommand = value;
        }

        public Action<SecondCataLogCheckPointModel> OnHideTitle
        {
            get => this.onHideTitle;
            set => this.onHideTitle = value;
        }

        public ICommand CollapseCommand
        {
            get => this.collapseCommand;
            set => this.collapseCommand = value;
        }

        /// <summary>
        /// The constructor writes the backing fields directly, so no PropertyChanged fires; no
        /// handler can be attached yet anyway. The four visibilities start Collapsed while the show
        /// visibility stays at its default.
        /// </summary>
        public SecondCataLogCheckPointModel()
        {
            this.borderVisibility = Visibility.Collapsed;
            this.buttonVisibility = Visibility.Collapsed;
            this.hideDelVisibility = Visibility.Collapsed;
            this.titleVisibility = Visibility.Collapsed;
            this.AddTitleCommand = new DelegateCommand(ExecuteAddTitle);
            this.CollapseCommand = new DelegateCommand(ExecuteCollapse);
            this.HideTitleCommand = new DelegateCommand(ExecuteHideTitle);
        }

        private void ExecuteHideTitle()
        {
            // Without a callback, the null-conditional call makes the command a no-op rather than
            // throwing.
            this.OnHideTitle?.Invoke(this);
        }

        private void ExecuteAddTitle()
        {
            this.OnAddTitle?.Invoke(this);
        }

        private void ExecuteCollapse()
        {
            // Anything other than Visible becomes Visible. Visible goes to Collapsed and back
            // again, and a Hidden value turns into Visible rather than Collapsed.
            this.SecondCataLogCheckPointShowVisibility = this.SecondCataLogCheckPointShowVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Callers pass the property name as a literal string. It must match the property name
        /// exactly, or the view will not refresh, so renaming a property needs the string updated
        /// too.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
