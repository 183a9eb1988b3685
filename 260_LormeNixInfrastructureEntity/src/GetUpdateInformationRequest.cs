/*
 * Describes a request for update information about entities of one type. It carries their Guid
 * ids, database ids and timestamps, an optional parent (type, id and database id), the relation
 * type, an optional filter and an association attribute. The first two constructors describe at
 * most one entity from separate values; the others take a sequence of entities, and the last also
 * adds parent and relation data. All state is fixed at construction except
 * EntityParentTypeNotNeeded, and the relation type is Child unless the last constructor supplies
 * another.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;

namespace LormeNix.Infrastructure.Entity
{
  public sealed class GetUpdateInformationRequest
  {
    private readonly Type _entityType;
    private readonly Guid[] _entityIds;
    private readonly long[] _entityDatabaseIds;
    private readonly SqlBinary[] _timestamps;

    private readonly Type _entityParentType;
    private readonly Guid _entityParentId;
    private readonly long? _entityParentDatabaseId;

    private bool _entityParentTypeNotNeeded;

    private readonly bool _entityIsChildEntity;
    private readonly EntityRelationType _entityRelationType;
    private readonly Func<BaseEntity, bool> _filter;
    private readonly AssociateChildrenAttribute _associateChildrenAttribute;
    
    #region Constructors

    /// <summary>
    /// Forwards to the full value constructor with a null filter.
    /// </summary>
    public GetUpdateInformationRequest(Type parentType, Guid parentId, long? parentDatabaseId, Type entityType, bool isRootEntity, Guid? entityId, long? entityDatabaseId, SqlBinary? timeStamp )
      : this(parentType, parentId, parentDatabaseId, entityType, isRootEntity, entityId, entityDatabaseId, timeStamp, null)
    {
    }

    /// <summary>
    /// Throws ArgumentNullException when entityType is null; parentType may be null and is stored
    /// as given.
    /// </summary>
    public GetUpdateInformationRequest(Type parentType, Guid parentId, long? parentDatabaseId, Type entityType, bool isRootEntity, Guid? entityId, long? entityDatabaseId, SqlBinary? timeStamp, Func<BaseEntity, bool> filter)
    {
      if (entityType == null)
        throw new ArgumentNullException("entityType");

      _entityRelationType = EntityRelationType.Child;

      _entityParentType = parentType;
      _entityParentId = parentId;
      _entityParentDatabaseId = parentDatabaseId;

      // The caller states whether the entity is a root, and the stored flag is the opposite, so
      // passing true gives EntityIsChildEntity false.
      _entityIsChildEntity = !isRootEntity;
      _entityType = entityType;
      // Each optional value becomes a one-element array when supplied and an empty array
      // otherwise, e.g. a null entityId gives EntityIds of length 0 rather than null.
      _entityIds = entityId == null ? new Guid[0] : new[] { (Guid)entityId };
      _entityDatabaseIds = entityDatabaseId == null ? new long[0] : new[] { (long)entityDatabaseId };
      _timestamps = timeStamp == null ? new SqlBinary[0] : new[] { ( SqlBinary )timeStamp };
      _filter = filter;
    }

    /// <summary>
    /// Parent fields keep their defaults here: a null type, Guid.Empty and a null database id.
    /// </summary>
    public GetUpdateInformationRequest(IEnumerable<BaseEntity> childEntities, Type childType, bool isRootEntity, Func<BaseEntity, bool> filter)
    {
      if (childEntities == null)
        throw new ArgumentNullException("childEntities");

      if (childType == null)
        throw new ArgumentNullException("childType");

      // Null entries are skipped by this type check; any non-null entry that is not an instance of
      // childType raises ArgumentException.
      if (childEntities.Any(be => be != null && !childType.IsInstanceOfType(be)))
        throw new ArgumentException("childEntities passed does not derive from childType");

      _entityRelationType = EntityRelationType.Child;
      _entityIsChildEntity = !isRootEntity;
      _entityType = childType;
      // The sequence is walked once for the check and once for each of the three arrays, so a lazy
      // query runs four times.
      _entityIds = childEntities.Select(entity => entity.Id).ToArray();
      // Entities without a database id are dropped, so this array can be shorter than EntityIds
      // and its indexes need not match; e.g. three entities, one unsaved, give 3 ids but 2
      // database ids.
      _entityDatabaseIds = childEntities.Where(e => e.DatabaseId != null).Select(e => (long)e.DatabaseId).ToArray();
	    _timestamps = childEntities.Select( entity => entity.TimeStamp ).ToArray();
      _filter = filter;
    }

    public GetUpdateInformationRequest(IEnumerable<BaseEntity> childEntities, Type childType, bool isRootEntity,
        Type parentType,
        Guid     parentId,
        long?    parentDatabaseId,
        EntityRelationType entityRelationType,
        Func<BaseEntity, bool> filter,
        AssociateChildrenAttribute associateChildrenAttribute)
      : this(childEntities, childType, isRootEntity, filter)
    {
      // The parent id and database id are stored only when a parent type is given; with a null
      // parentType they are ignored.
      if (parentType != null)
      {
        _entityParentType = parentType;
        _entityParentId = parentId;
        _entityParentDatabaseId = parentDatabaseId;
      }

      // Replaces the Child relation type that the chained constructor set.
      _entityRelationType = entityRelationType;
      _associateChildrenAttribute = associateChildrenAttribute;
    }

    #endregion

    #region Public Properties

    public AssociateChildrenAttribute AssociateChildrenAttribute
    {
      get { return _associateChildrenAttribute; }
    }

    public bool EntityIsChildEntity
    {
      get { return _entityIsChildEntity; }
    }

    /// <summary>
    /// The only member that can change after construction.
    /// </summary>
    public bool EntityParentTypeNotNeeded
    {
      get { return _entityParentTypeNotNeeded; }
      set { _entityParentTypeNotNeeded = value; }
    }

    public Type EntityType
    {
      get { return _entityType; }
    }

    public Guid[] EntityIds
    {
      get { return _entityIds; }
    }

    public long[] EntityDatabaseIds
    {
      get { return _entityDatabaseIds; }
    }

    public SqlBinary[] Timestamps
    {
      get { return _timestamps; }
    }

    public Type EntityParentType
    {
      get { return _entityParentType; }
    }

    public Guid EntityParentId
    {
      get { return _entityParentId; }
    }

    public long? EntityParentDatabaseId
    {
      get { return _entityParentDatabaseId; }
    }

    public EntityRelationType EntityRelationType
    {
      get { return _entityRelationType; }
    }

    public Func<BaseEntity, bool> Filter
    {
      get { return _filter; }
    }

    #endregion
	}
}
