/*
 * Prism event with no payload, so subscribers learn only that it was published.
 */
using Prism.Events;

namespace RenmeTra.Modules.Core.Events
{
    public class DialogCloseEvent : PubSubEvent
    {
    }
}
