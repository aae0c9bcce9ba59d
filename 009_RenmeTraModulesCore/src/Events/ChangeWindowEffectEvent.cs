/*
 * Prism event whose only payload is a bool flag, shared through the event aggregator.
 */
using Prism.Events;

namespace RenmeTra.Modules.Core.Events
{
    public class ChangeWindowEffectEvent : PubSubEvent<bool>
    {
    }
}
