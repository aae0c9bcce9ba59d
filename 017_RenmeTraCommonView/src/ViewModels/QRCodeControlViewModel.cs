/*
 * Declares a view model with no state or behavior beyond BindableBase.
 */
using Prism.Mvvm;

namespace RenmeTra.CommonView.ViewModels
{
    public class QRCodeControlViewModel:BindableBase
    {
        public QRCodeControlViewModel()
        {

        }
    }
}
