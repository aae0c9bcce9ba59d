/*
 * Holds one bindable PhoneText value with a default label. The setter always raises a change
 * notification through OnPropertyChanged, which forwards to BindableBase's RaisePropertyChanged.
 */
using Prism.Mvvm;
using System.ComponentModel;

namespace RenmeTra.CommonView.ViewModels
{
    public class PSWLoginControlViewModel : BindableBase
    {
        private string _pHonetext = "手机号";

        public event PropertyChangedEventHandler PropertyChanged;
        public PSWLoginControlViewModel()
        {

        }
        public string PhoneText
        {
            get
            {
                return _pHonetext;
            }
            set
            {
                _pHonetext = value;
                // Unlike SetProperty, this notifies even when the value is unchanged.
                OnPropertyChanged(nameof(PhoneText));
            }
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }
    }
}
