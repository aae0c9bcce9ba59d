/*
 * Holds the display state of a login form (an image source, a button Visibility and a text
 * visibility kept as a string) and raises PropertyChanged after each assignment so that a bound
 * view can refresh.
 */
using System.ComponentModel;
using System.Windows;

namespace RenmeTra.Login.Service.Models
{
    public class LoginFormInfoItem : INotifyPropertyChanged
    {
        private string loginImageSource;
        private Visibility loginButtonVisibility;
        private string loginTextVisibility;

        public string LoginImageSource
        {
            get { return loginImageSource; }
            set
            {
                loginImageSource = value;
                // The event fires on every set, even when the new value equals the old one, so
                // bound listeners may see repeated notifications.
                OnPropertyChanged("LoginImageSource");
            }
        }
        public Visibility LoginButtonVisibility
        {
            get { return loginButtonVisibility; }
            set
            {
                loginButtonVisibility = value;
                OnPropertyChanged("LoginButtonVisibility");
            }
        }
        public string LoginTextVisibility
        {
            get { return loginTextVisibility; }
            set
            {
                loginTextVisibility = value;
                OnPropertyChanged("LoginTextVisibility");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null-conditional invoke makes raising the event a no-op while nothing is subscribed,
        /// instead of throwing.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
