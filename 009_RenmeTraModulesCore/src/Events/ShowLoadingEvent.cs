/*
 * Prism event whose payload's IsShow flag tells subscribers to show or hide the loading display.
 */
using Prism.Events;

namespace RenmeTra.Modules.Core.Events
{
    public class ShowLoadingEvent : PubSubEvent<ShowLoadingModel>
    {
        
    }
    public class ShowLoadingModel
    {
        public bool IsShow { get; set; }
    }
}
