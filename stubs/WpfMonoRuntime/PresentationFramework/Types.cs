// Test-time stand-in for WPF's PresentationFramework under Mono: the types view models name as command parameters.
namespace System.Windows.Controls
{
    public class Button
    {
    }
}
