/*
 * Prism event for a pending category change, carrying a cancel flag subscribers can set.
 */
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class EntityCategoryChangingEvent : PubSubEvent<EntityCategoryChangingEventArgs>
    {
    }
}
