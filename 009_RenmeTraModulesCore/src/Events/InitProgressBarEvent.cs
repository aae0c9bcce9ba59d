/*
 * Prism event with a message and percentage payload, a separate type from DoProgressModel.
 */
using Prism.Events;

namespace RenmeTra.Modules.Core.Events
{
    public class InitProgressBarEvent : PubSubEvent<InitProgressBarModel>
    {
    }

    public class InitProgressBarModel
    {
        public string Message { get; set; }
        public int Percentage { get; set; }
    }
}
