/*
 * Adapts a Panuon WindowX to Prism's IDialogWindow in the same way as NoCaptionPopupWindow. Each
 * interface member is implemented explicitly and forwarded to the corresponding Window member or
 * event.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Panuon.WPF.UI;
using Prism.Services.Dialogs;

namespace RenmeTra.Skin.Controls
{
    /// <summary>
    /// PopupWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PopupWindow : WindowX, IDialogWindow
    {
        public PopupWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Written by Prism's dialog service when the dialog asks to close, then read back after
        /// the window closes to pass to the caller's callback.
        /// </summary>
        public IDialogResult Result { get; set; }

        #region 实现IDialogWindow接口
        void IDialogWindow.Close()
        {
            base.Close();
        }

        Window IDialogWindow.Owner
        {
            get => base.Owner;
            set => base.Owner = value;
        }

        void IDialogWindow.Show()
        {
            base.Show();
        }

        /// <summary>
        /// Blocks until the window closes and returns WPF's DialogResult-based value.
        /// </summary>
        bool? IDialogWindow.ShowDialog()
        {
            return base.ShowDialog();
        }

        object IDialogWindow.DataContext
        {
            get => base.DataContext;
            set => base.DataContext = value;
        }

        event RoutedEventHandler IDialogWindow.Loaded
        {
            add => this.Loaded += value;
            remove => this.Loaded -= value;
        }

        event EventHandler IDialogWindow.Closed
        {
            add => this.Closed += value;
            remove => this.Closed -= value;
        }

        event CancelEventHandler IDialogWindow.Closing
        {
            // Subscribers get a CancelEventArgs and can veto the close by setting Cancel.
            add => this.Closing += value;
            remove => this.Closing -= value;

        }

        Style IDialogWindow.Style { get => base.Style; set => base.Style = value; }
        #endregion
    }
}
