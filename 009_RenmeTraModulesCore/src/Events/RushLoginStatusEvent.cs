/*
 * Prism event with no payload, so subscribers react only to its publication.
 */
using Prism.Events;

namespace RenmeTra.Modules.Core.Events
{
    public class RushLoginStatusEvent : PubSubEvent
    {
    }
}
