/*
 * Prism event carrying a title, a message and a current value as public fields.
 */
using Prism.Events;

namespace RenmeTra.Modules.Core.Events
{
    public class DoProcessLineEvent : PubSubEvent<DoProcessLineModel>
    {
    }
    public class DoProcessLineModel
    {
        public string Title;
        public string Message;
        public int CurrentVal;
    }
}
