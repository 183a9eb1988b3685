/*
 * Defines a Prism pub/sub event whose payload reports one entity, by id and name, together with a
 * flag for whether it was archived or restored.
 */
namespace LormeNix.Projects.UI.Events
{
  using Prism.Events;
  using System;

  public sealed class EntityArchivedOrRestoredEvent : PubSubEvent<EntityArchivedOrRestoredEventArgs>
  {
  }

  public sealed class EntityArchivedOrRestoredEventArgs : EventArgs
  {
    private readonly String _entityName;
    private readonly Guid   _entityId;
    private readonly Boolean _isArchived;

    /// <summary>
    /// Stores all three values unchanged; nothing is checked, so the name may be null.
    /// </summary>
    public EntityArchivedOrRestoredEventArgs(Guid entityId, String entityName, Boolean isArchived)
    {
      _entityId   = entityId;
      _entityName = entityName;
      _isArchived = isArchived;
    }
    public Boolean IsArchived => _isArchived;
    public Guid    EntityId   => _entityId;
    public String  EntityName => _entityName;
  }
}
