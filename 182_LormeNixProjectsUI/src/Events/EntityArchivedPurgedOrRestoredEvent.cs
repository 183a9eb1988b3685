/*
 * Prism event announcing that an entity was archived, purged or restored.
 */
using Prism.Events;

namespace LormeNix.Projects.UI.Events
{
    public sealed class EntityArchivedPurgedOrRestoredEvent : PubSubEvent<EntityArchivedPurgedOrRestoredEventArgs>
    {
    }
}
