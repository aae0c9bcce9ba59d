// Test-time stand-in for WPF's PresentationFramework under Mono: the types view models name as command parameters,
// and the application whose dispatcher they call.
namespace System.Windows
{
    public class Application : System.Windows.Threading.DispatcherObject
    {
        public Application()
        {
            // As in WPF, the thread that makes the application has a dispatcher from then on.
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            Current = this;
        }

        public static Application Current { get; private set; }
    }
}

namespace System.Windows.Controls
{
    public class Button
    {
    }
}
