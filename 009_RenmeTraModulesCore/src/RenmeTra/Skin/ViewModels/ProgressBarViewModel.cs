/*
 * Backs a Prism dialog that shows a message and a percentage. The caller seeds both through dialog
 * parameters when the dialog opens. Later updates arrive as DoProgressEvent payloads published on
 * the shared event aggregator. Once an update carries 100 or more, the dialog asks to close with
 * an OK result.
 */
using System;
using RenmeTra.Modules.Core.Events;
using Prism.Events;
using Prism.Mvvm;
using Prism.Services.Dialogs;

namespace RenmeTra.Skin.ViewModels
{
    public class ProgressBarViewModel : BindableBase, IDialogAware
    {
        public string Title => "进度条";
        private string message;

        public string Message
        {
            get { return message; }
            set { SetProperty(ref message, value); }
        }

        private int percentage;
        private readonly IEventAggregator _aggregator;

        public int Percentage
        {
            get { return percentage; }
            set { SetProperty(ref percentage, value); }
        }

        public event Action<IDialogResult> RequestClose;

        public ProgressBarViewModel(IEventAggregator aggregator)
        {
            _aggregator = aggregator;
            // Updates published before this constructor runs never reach this dialog.
            _aggregator.GetEvent<DoProgressEvent>().Subscribe(DoProgress);
        }

        private void DoProgress(DoProgressModel model)
        {
            Message = model.Message;
            Percentage = model.Percentage;

            // Uses >= so an overshooting value such as 120 still closes the dialog.
            if (Percentage >= 100)
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.OK)); 
            }
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {

        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // These key names must match the caller's parameter names.
            Message = parameters.GetValue<string>("Message");
            Percentage = parameters.GetValue<int>("Percentage");
        }
    }
}
