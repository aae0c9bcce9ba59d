/*
 * Prism event whose string payload is the new title.
 */
using Prism.Events;

namespace RenmeTra.Modules.Core.Events
{
    public class TitleChangeEvent : PubSubEvent<string>
    {
    }
}
