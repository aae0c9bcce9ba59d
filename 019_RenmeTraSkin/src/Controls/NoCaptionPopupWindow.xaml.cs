/*
 * Wraps a Panuon WindowX so Prism's dialog service can host dialog content in it through
 * IDialogWindow. Each interface member is implemented explicitly and forwards straight to the
 * matching Window member or event.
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
    /// NoCaptionPopupWindow.xaml 的交互逻辑
    /// </summary>
    public partial class NoCaptionPopupWindow : WindowX, IDialogWindow
    {
        public NoCaptionPopupWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Prism's dialog service assigns this before closing the window and reads it afterwards to
        /// hand back to the caller.
        /// </summary>
        public IDialogResult Result { get; set; }

        #region 实现IDialogWindow接口
        void IDialogWindow.Close()
        {
            base.Close();
        }

        /// <summary>
        /// Forwarded to the base property, so an owner set through the interface keeps this window
        /// above that owner.
        /// </summary>
        Window IDialogWindow.Owner
        {
            get => base.Owner;
            set => base.Owner = value;
        }

        void IDialogWindow.Show()
        {
            base.Show();
        }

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

        /// <summary>
        /// Handlers receive a CancelEventArgs; setting Cancel to true keeps the window open.
        /// </summary>
        event CancelEventHandler IDialogWindow.Closing
        {
            add => this.Closing += value;
            remove => this.Closing -= value;

        }

        Style IDialogWindow.Style { get => base.Style; set => base.Style = value; }
        #endregion
    }
}
