/*
 * Serializable result for one entity, holding its id, the updated instance if one was supplied, a
 * status and the entity's type.
 */
using System;

namespace LormeNix.Infrastructure.Entity
{
  [Serializable]
  public class UpdatedEntityInfo
  {
    private Guid _entityId;
    private BaseEntity _updatedEntity;
    private UpdatedEntityStatus _updatedEntityStatus;
    private Type _entityType;

    #region Constructors

    public UpdatedEntityInfo(Type entityType)
    {
      // A type is required even before any entity instance is known.
      if (entityType == null)
        throw new ArgumentNullException("entityType");

      _entityType = entityType;
    }

    #endregion

    #region Public Properties

    public Type EntityType
    {
      get { return _entityType; }
    }

    public Guid EntityId
    {
      get { return _entityId; }
      set { _entityId = value; }
    }

    public BaseEntity UpdatedEntity
    {
      get { return _updatedEntity; }
      set
      {
        // A non-null entity replaces EntityType with its runtime type, e.g. a result built for a
        // base type and given a derived instance reports the derived type; assigning null keeps
        // the previous type.
        if (value != null)
          _entityType = value.GetType();

        _updatedEntity = value;
      }
    }

    public UpdatedEntityStatus UpdatedEntityStatus
    {
      get { return _updatedEntityStatus; }
      set { _updatedEntityStatus = value; }
    }

    #endregion
  }
}
