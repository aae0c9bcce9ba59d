/*
 * Prism event that passes a module state as a plain string.
 */
using RenmeTra.Modules.Core.Views;
using Prism.Events;

namespace RenmeTra.Modules.Core.Events
{
    public class ModuleStateEvent:PubSubEvent<string>
    {
    }
}
