/*
 * Prism event carrying a message and an integer percentage for progress updates.
 */
using Prism.Events;

namespace RenmeTra.Modules.Core.Events
{
    public class DoProgressEvent : PubSubEvent<DoProgressModel>
    {
    }
    public class DoProgressModel
    {
        public string Message { get; set; }
        public int Percentage { get; set; }
    }
}
