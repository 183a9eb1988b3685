/*
 * A serializable cacheable entity that links one container entity, known by its id and type, to
 * the ids of its child entities and keeps the attribute that describes the association. All fields
 * are read-only and set only by the constructors.
 */
using System;
using System.Collections.Generic;

using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Infrastructure.Entity
{
  [Serializable]
  public class ManyToManyRelation : CacheableEntity
  {
    /// <summary>
    /// Filled only by the constructor; ChildIds hands out this same list typed as IEnumerable.
    /// </summary>
    private readonly List<Guid> _childIds = new List<Guid>();
    private readonly AssociateChildrenAttribute _associateChildrenAttribute;
    private readonly Guid _containerId = Guid.Empty;
    private readonly Type _containerType;

    public AssociateChildrenAttribute AssociateChildrenAttribute
    {
      get { return _associateChildrenAttribute; }
    }

    public Guid ContainerId
    {
      get { return _containerId; }
    }

    public Type ContainerType
    {
      get { return _containerType; }
    }

    public IEnumerable<Guid> ChildIds
    {
      get { return _childIds; }
    }

    #region Constructors

    /// <summary>
    /// Leaves ContainerType null, ContainerId as Guid.Empty and no child ids, because no other path
    /// sets them.
    /// </summary>
    public ManyToManyRelation()
    {
    }

    /// <summary>
    /// Wraps the single child id as a sequence and uses the general constructor.
    /// </summary>
    public ManyToManyRelation(Guid containerEntityId, Type containerType, Guid childEntityId, AssociateChildrenAttribute associateChildrenAttribute)
      : this(containerEntityId, containerType, childEntityId.ToEnumerable(), associateChildrenAttribute)
    {
    }

    public ManyToManyRelation(Guid containerEntityId, Type containerType, IEnumerable<Guid> childIds,
        AssociateChildrenAttribute associateChildrenAttribute)
    {
      // The type check runs before the ids are read, so a null containerType is reported even when
      // childIds is also null.
      if (containerType == null)
        throw new ArgumentNullException("containerType");

      _containerType = containerType;
      _associateChildrenAttribute = associateChildrenAttribute;
      _containerId = containerEntityId;
      // Copies the ids at construction time; duplicates are kept, later changes to the passed
      // sequence do not show, and a null childIds throws ArgumentNullException.
      _childIds.AddRange(childIds);
    }

    #endregion
  }
}
