using RenmeTra.Modules.Core.Events;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using System;

namespace RenmeTra.Modules.Core.ViewModels
{
    /// <summary>
    /// Update dialog that closes itself with OK when any publisher raises DialogCloseEvent.
    /// </summary>
    public class SoftUpdateViewModel : BindableBase, IDialogAware
    {
        private readonly IEventAggregator _aggregator;
        public SoftUpdateViewModel(IEventAggregator aggregator)
        {
            _aggregator = aggregator;
            // The subscription is never removed, so the aggregator keeps this instance reachable
            // after the dialog closes.
            _aggregator.GetEvent<DialogCloseEvent>().Subscribe(CloseDialog);
        }
        public string Title => "更新";
        public event Action<IDialogResult> RequestClose;

        private void CloseDialog()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
        }
        public bool CanCloseDialog() => true;
        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
        }
    }
}
