/*
 * Prism event announcing a saved model and the structures excluded from smart sync.
 */
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class ModelSavedEvent : PubSubEvent<ModelSavedEventArgs>
    {
    }
}
