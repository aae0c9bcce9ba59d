/*
 * Prism event whose payload is a single string message.
 */
using Prism.Events;

namespace RenmeTra.Modules.Core.Events
{
    public class MessageSentEvent : PubSubEvent<string>
    {
    }
}
