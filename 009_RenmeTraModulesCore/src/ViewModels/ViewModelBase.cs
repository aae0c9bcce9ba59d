using CommunityToolkit.Mvvm.ComponentModel;

namespace RenmeTra.Modules.Core.ViewModels
{
    public partial class ViewModelBase:ObservableObject
    {
    }
}
