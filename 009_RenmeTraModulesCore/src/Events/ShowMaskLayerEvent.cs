/*
 * Prism event whose payload's IsShow flag tells subscribers to show or hide the mask layer.
 */
using Prism.Events;

namespace RenmeTra.Modules.Core.Events
{
    public class ShowMaskLayerEvent : PubSubEvent<ShowMaskLayerModel>
    {
    }
    public class ShowMaskLayerModel
    {
        public bool IsShow { get; set; }
    }
}
