/*
 * Prism event reporting a change in a model's check-out state.
 */
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class ModelCheckOutEvent : PubSubEvent<ModelCheckOutEventArgs>
    {
    }
}
