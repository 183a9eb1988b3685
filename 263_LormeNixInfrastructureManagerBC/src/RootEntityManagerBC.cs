namespace LormeNix.Infrastructure.ManagerBC
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Linq;
  using LormeNix.Foundation.Validation;
  using LormeNix.Infrastructure.BC;
  using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
  using LormeNix.Infrastructure.Entity;
  using Array = System.Array;

  /// <summary>
  /// Represents the base class for the manager bc of any <see cref="RootEntity"/>.
  /// </summary>
  /// <typeparam name="TEntity">The type of the entity.</typeparam>
  /// <typeparam name="TManagerBC">The type of the manager bc.</typeparam>
  public abstract partial class RootEntityManagerBC<TEntity, TManagerBC> :
    BaseManagerBC<TEntity, TManagerBC>, IRootEntityManagerBC,
    IParent, IRootEntityManagerBC<TEntity>
    where TEntity : BaseEntity
    where TManagerBC : RootEntityManagerBC<TEntity, TManagerBC>, new()
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RootEntityManagerBC&lt;TEntity,TManagerBC&gt;"/> class.
    /// </summary>
    protected RootEntityManagerBC()
        : this(DataContextBuilder.DefaultContext)
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="RootEntityManagerBC&lt;TEntity,TManagerBC&gt;"/> class.
    /// </summary>
    /// <param name="dataContext">The data context.</param>
    protected RootEntityManagerBC(IDataContext dataContext)
      : base(dataContext)
    { }
    #endregion

    #region Private implementation

    /// <summary>
    /// Cached once per closed generic type and used as the entity type key for the data access
    /// calls.
    /// </summary>
    private readonly Type _entityType = typeof(TEntity);

    /// <summary>
    /// Disables the notification.
    /// </summary>
    private void DisableNotification()
    {
      // The counter is static and shared by every manager type. Disable and enable calls must stay
      // paired, or the count drifts for all of them.
      RootEntityManagerBCHelper.RecursiveCount++;
    }

    /// <summary>
    /// Enables the notification.
    /// </summary>
    private void EnableNotification()
    {
      RootEntityManagerBCHelper.RecursiveCount--;
    }

    private TEntity GetBatchLoadedEntity(Guid id, bool getShallowEntity, out bool loadFromDB)
    {
      bool isCached;
      BatchLoadCache batchLoadCache = BatchLoadCache.SingletonBatchLoadCache;

      // With no active batch cache, the caller must go to the database.
      if (batchLoadCache == null)
      {
        loadFromDB = true;
        return null;
      }

      TEntity entity = batchLoadCache.GetBatchLoadedEntity<TEntity>(
          id,
          getShallowEntity,
          out isCached);

      // An entry that is cached but null still forces a database load.
      loadFromDB = (!isCached || entity == null);

      return entity;
    }

    private Guid[] GetBatchLoadedEntityIds(Guid parentId, Type parentType, bool shallowLoad, out bool loadFromDB)
    {
      bool isCached;
      BatchLoadCache batchLoadCache = BatchLoadCache.SingletonBatchLoadCache;

      if (batchLoadCache == null)
      {
        loadFromDB = true;
        return null;
      }

      TEntity[] entities = batchLoadCache.GetBatchLoadedEntities<TEntity>(parentId, parentType, out isCached, shallowLoad);
      // A null result while cached means the parent is known to have no children, so an empty
      // array is returned with no database load.
      loadFromDB = !isCached;

      if (entities == null)
      {
        return new Guid[0];
      }

      if (!shallowLoad)
      {
        // Full loads realize each batched entity here, because the caller gets only ids back.
        Array.ForEach(entities, (TEntity entity) => Realize(entity));
      }

      return Array.ConvertAll(entities, x => x.Id);
    }
    #endregion

    #region Public methods: Common to all ManagerBC

    /// <summary>
    /// Gets the ids by parent.
    /// </summary>
    /// <param name="parentType">Type of the parent.</param>
    /// <param name="parentId">The parent id.</param>
    /// <param name="shallowLoad">if set to <c>true</c> [shallow load].</param>
    /// <param name="parentDatabaseId"></param>
    /// <returns></returns>
    public Guid[] GetIdsByParent(Type parentType = null, Guid parentId = default(Guid), bool shallowLoad = false, long? parentDatabaseId = null)
    {
      bool loadFromDB;
      Guid[] entities = GetBatchLoadedEntityIds(parentId, parentType, shallowLoad, out loadFromDB);
      // Built before the cache check so the same data context is used on the database path.
      TransactionManager tranManager = new TransactionManager(DAC.DataContext);

      if (!loadFromDB)
      {
        return entities;
      }

      // parentDatabaseId is passed through as is and may be null.
      return tranManager.GetIdsByParent(_entityType,
        parentType, parentId, parentDatabaseId);
    }

    /// <summary>
    /// Gets the by parent.
    /// </summary>
    /// <param name="parent">The parent.</param>
    /// <param name="childs">The childs.</param>
    /// <returns></returns>
    public virtual IList<TEntity> GetByParent(BaseEntity parent, IList<TEntity> childs)
    {
      // A null parent returns the list unchanged. A null list still runs the queries but adds
      // nothing.
      if (parent != null)
      {
        var ids = GetIdsByParent(parent.GetType(), parent.Id, false,parent.DatabaseId);

        foreach (Guid id in ids)
        {
          // Entities that Get returns as null are skipped silently.
          TEntity entity = Get(id);

          if (childs != null && entity != null && !childs.Contains(entity))
          {
            childs.Add(entity);
          }
        }
      }

      return childs;
    }

    /// <summary>
    /// Gets the shallow entities under a parent.
    /// </summary>
    /// <param name="parent">The parent.</param>
    /// <param name="children">A list to be filled with shallow entities.</param>
    /// <returns>A list of shallow entities.</returns>
    public IList<TEntity> GetShallowEntitiesByParent(BaseEntity parent, IList<TEntity> children)
    {
      // Null is returned before the parent is used, so a null parent with a null list does not
      // throw; with a non-null list, a null parent throws.
      if (children == null)
      {
        return null;
      }

      bool unused;
      // The shallow flag skips the realization step on the batch cache path.
      var ids = GetIdsByParent(parent.GetType(), parent.Id, true);
      foreach (var id in ids)
      {
        TEntity entity = GetShallowIfNotInCache(id, out unused);

        if (entity != null && !children.Contains(entity))
        {
          children.Add(entity);
        }
      }

      return children;
    }

    /// <summary>
    /// Gets the all items.
    /// </summary>
    /// <param name="parentType">Type of the parent.</param>
    /// <param name="parentId">The parent id.</param>
    /// <param name="parentDatabaseId">The database id of the parent.</param>
    /// <returns>A list containing items of type TEntity.</returns>
    public virtual IList GetAllItems(Type parentType, Guid parentId, long? parentDatabaseId = null)
    {
      TransactionManager tran = new TransactionManager(DAC.DataContext);
      IList list = tran.GetAllItems(_entityType, parentType, parentId, parentDatabaseId);

      List<TEntity> result = new List<TEntity>();

      for (int i = 0; i < list.Count; ++i)
      {
        TEntity toBeAdded = (TEntity)list[i];
        // An instance already in the cache wins over the freshly loaded row, so callers keep one
        // object per id.
        TEntity value = Lookup(toBeAdded.Id);

        if (value != null)
        {
          result.Add(value);
        }
        else
        {
          // Added to the map before Realize so that recursive loads reaching the same id find this
          // instance.
          AddToMap(toBeAdded);

          if (Realize(toBeAdded))
          {
            result.Add(toBeAdded);
          }
          else
          {
            // An entity that fails to realize is taken back out of the cache and left out of the
            // result.
            RemoveFromMap(toBeAdded);
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Gets the entity: the cached instance, else the batch-loaded one, else the database's. A new
    /// instance is cached before it is realized, so recursive loads find it; one that fails to
    /// realize is taken out again and null is returned.
    /// </summary>
    public TEntity Get(Guid id = default(Guid), long? databaseId = null)
    {
      TEntity entity = Lookup(id);
      if (entity != null)
      {
        return entity;
      }

      bool loadFromDB;
      entity = GetBatchLoadedEntity(id, false, out loadFromDB);
      if (loadFromDB)
      {
        entity = (TEntity)new TransactionManager(DAC.DataContext).Get(_entityType, id, databaseId);
      }
      if (entity == null)
      {
        return null;
      }

      AddToMap(entity);
      DisableNotification();
      try
      {
        if (Realize(entity))
        {
          return entity;
        }
      }
      finally
      {
        EnableNotification();
      }
      RemoveFromMap(entity);
      return null;
    }

    /// <summary>
    /// The cached instance, else a shallow one (batch-loaded or read), which is not cached.
    /// </summary>
    public TEntity GetShallowIfNotInCache(Guid id, out bool loadedFromDB)
    {
      loadedFromDB = false;
      TEntity entity = Lookup(id);
      if (entity == null)
      {
        entity = GetBatchLoadedEntity(id, true, out loadedFromDB);
        if (loadedFromDB)
        {
          entity = (TEntity)new TransactionManager(DAC.DataContext).Get(_entityType, id);
        }
      }
      return entity;
    }

    /// <summary>
    /// The root entities tied to this one that are not its associates; none by default.
    /// </summary>
    public virtual IList<BaseEntity> GetNonAssociateRootEntities(BaseEntity entity)
    {
      return null;
    }

    /// <summary>
    /// Lookups the specified entity id.
    /// </summary>
    /// <param name="id">The id.</param>
    /// <returns></returns>
    protected TEntity Lookup(Guid id)
    {
      return Cache.GetValue(id);
    }

    /// <summary>
    /// Adds to map.
    /// </summary>
    /// <param name="entity">The entity.</param>
    protected virtual void AddToMap(TEntity entity)
    {
      if (entity != null)
      {
        Cache.SetValue(entity.Id, entity);
      }
    }

    /// <summary>
    /// Removes from map.
    /// </summary>
    /// <param name="entity">The entity.</param>
    protected virtual void RemoveFromMap(TEntity entity)
    {
      if (entity != null)
      {
        Cache.Remove(entity.Id);
      }
    }

    /// <summary>
    /// Gets the changes made to the entity.
    /// </summary>
    /// <param name="entity">The entity that changes are made to.</param>
    /// <returns></returns>
    public virtual ChangedEntity[] GetChanges(BaseEntity entity)
    {
      // The cached copy is the baseline for the diff; a null baseline makes every field count as a
      // change.
      BaseEntity originalEntity = Cache.GetEntity(entity.GetType(), entity.Id);
      ChangedEntity[] result = ManagerBCHelper.GetChanges(originalEntity, entity, Cache);

      return result;
    }

    /// <summary>
    /// Gets changes made to the entity as well as those recorded in the
    /// history records.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <param name="historyRecords">The history records. An empty collection
    /// can be passed if there are no history records.</param>
    /// <returns>A list all the changes that need to be made.</returns>
    public ChangedEntity[] GetChanges(BaseEntity entity, IEnumerable<HistoryRecord> historyRecords)
    {
      ChangedEntity[] entityChanges = GetChanges(entity);
      ChangedEntity[] recordChanges = GetHistoryRecordChanges(historyRecords);
      ChangedEntity[] result = ManagerBCHelper.MergeChangedEntities(
        entityChanges,
        recordChanges);
      return result;
    }

    /// <summary>
    /// Gets a list of changed entities representing changes to be made
    /// to update information recorded in the history records in the db.
    /// </summary>
    /// <param name="historyRecords">The history records.</param>
    /// <returns>An array of <see cref="ChangedEntity"/>.</returns>
    protected ChangedEntity[] GetHistoryRecordChanges(IEnumerable<HistoryRecord> historyRecords)
    {
      // Every history record becomes an Added change; an empty sequence yields no extra changes.
      return
        historyRecords.Select(
          (HistoryRecord record) => new ChangedEntity(record, ChangedStatus.Added)).ToArray();
    }

    /// <summary>
    /// Inserts the specified entity.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <returns></returns>
    public List<BrokenRule> Insert(TEntity entity)
    {
      return Insert(entity, Enumerable.Empty<HistoryRecord>());
    }

    [Obsolete("Use Insert(TEntity, IEnumerable<HistoryRecord>) instead.")]
    public virtual List<BrokenRule> Insert(TEntity entity, Dictionary<object, object> requiredReasons)
    {
      // requiredReasons is ignored; the call saves without history records.
      return Insert(entity, Enumerable.Empty<HistoryRecord>());
    }

    /// <summary>
    /// Updates the database to represent an insertion of the specified entity.
    /// </summary>
    /// <param name="entity">The entity to be inserted.</param>
    /// <param name="historyRecords">The history records. An empty collection
    /// can be passed if there are no history records.</param>
    /// <returns>An empty list if the insertion succeeds; otherwise, the list of
    /// broken rules. Note this only pertains to business rules. If critical
    /// errors occur (for example, data access errors), exceptions will still be
    /// raised.</returns>
    public virtual List<BrokenRule> Insert(TEntity entity, IEnumerable<HistoryRecord> historyRecords)
    {
      if (entity == null)
      {
        throw new ArgumentNullException("entity");
      }

      if (historyRecords == null)
      {
        throw new ArgumentNullException("historyRecords");
      }

      // A null original against the entity describes a pure insert.
      ChangedEntity[] entityChanges = ManagerBCHelper.GetChanges(null, entity, Cache);
      ChangedEntity[] recordChanges = GetHistoryRecordChanges(historyRecords);
      ChangedEntity[] changes = ManagerBCHelper.MergeChangedEntities(
        entityChanges,
        recordChanges);
      // The changes are sorted for saving (the entity before its history records).
      return UpdateChangesInternal(changes, autoSort: true);
    }

    /// <summary>
    /// Updates the specified entity.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <returns></returns>
    public List<BrokenRule> Update(TEntity entity)
    {
      return Update(entity, Enumerable.Empty<HistoryRecord>());
    }

    [Obsolete("Use Update(TEntity, IEnumerable<HistoryRecord>) instead.")]
    public virtual List<BrokenRule> Update(TEntity entity, Dictionary<object, object> requiredReasons)
    {
      // requiredReasons is ignored; the call saves without history records.
      return Update(entity, Enumerable.Empty<HistoryRecord>());
    }

    /// <summary>
    /// Updates the database to represent an update of the specified entity.
    /// </summary>
    /// <param name="entity">The entity whose updates are to be saved.</param>
    /// <param name="historyRecords">The history records. An empty collection
    /// can be passed if there are no history records.</param>
    /// <returns>An empty list if the update succeeds; otherwise, the list of
    /// broken rules. Note only business rules are checked. If critical
    /// errors occur (for example, data access errors), exceptions will still be
    /// raised.</returns>
    public virtual List<BrokenRule> Update(TEntity entity, IEnumerable<HistoryRecord> historyRecords)
    {
      if (entity == null)
      {
        throw new ArgumentNullException("entity");
      }

      if (historyRecords == null)
      {
        throw new ArgumentNullException("historyRecords");
      }

      var changes = GetChanges(entity, historyRecords);
      return UpdateChangesInternal(changes, autoSort: true);
    }

    /// <summary>
    /// Deletes the specified entity.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <returns></returns>
    public virtual List<BrokenRule> Delete(TEntity entity)
    {
      return Delete(entity, Enumerable.Empty<HistoryRecord>());
    }

    [Obsolete("Use Delete(TEntity, IEnumerable<HistoryRecord>) instead.")]
    public virtual List<BrokenRule> Delete(TEntity entity, Dictionary<object, object> requiredReasons)
    {
      // requiredReasons is ignored; the call saves without history records.
      return Delete(entity, Enumerable.Empty<HistoryRecord>());
    }

    /// <summary>
    /// Updates the database to represent a deletion of the specified entity.
    /// </summary>
    /// <param name="entity">The entity whose representation is to be removed.</param>
    /// <param name="historyRecords">The history records. An empty collection
    /// can be passed if there are no history records.</param>
    /// <returns>An empty list if the deletion succeeds; otherwise, the list of
    /// broken rules. Note only business rules are checked. If critical
    /// errors occur (for example, data access errors), exceptions will still be
    /// raised.</returns>
    public virtual List<BrokenRule> Delete(TEntity entity, IEnumerable<HistoryRecord> historyRecords)
    {
      if (entity == null)
      {
        throw new ArgumentNullException("entity");
      }

      if (historyRecords == null)
      {
        throw new ArgumentNullException("historyRecords");
      }

      List<BrokenRule> brokenRules =
        ValidateForDelete(entity).ToList();
      // Nothing is written when any delete rule is broken.
      if (brokenRules.Count > 0) return brokenRules;

      // Entity against null describes a pure deletion.
      ChangedEntity[] entityChanges = ManagerBCHelper.GetChanges(entity, null, Cache);
      ChangedEntity[] recordChanges = GetHistoryRecordChanges(historyRecords);
      ChangedEntity[] changes = ManagerBCHelper.MergeChangedEntities(
        entityChanges,
        recordChanges);
      return UpdateChangesInternal(changes, autoSort: true);
    }

    /// <summary>
    /// Performs pre-deletion checks on an entity.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <returns>A list of broken rules.</returns>
    public virtual IEnumerable<BrokenRule> ValidateForDelete(TEntity entity)
    {
      return new List<BrokenRule>();
    }

    /// <summary>
    /// Adds to child.
    /// </summary>
    /// <param name="parent">The parent.</param>
    /// <param name="child">The child.</param>
    public virtual void AddChild(BaseEntity parent, BaseEntity child)
    {
      // The container is chosen by the child's simple type name; a null container means this
      // manager does not hold that child type, and the call does nothing.
      IList container = GetContainer(child.GetType().Name, parent);

      if (container != null &&
          !ManagerBCHelper.IsListContainsEntity(container, child))
      {
        container.Add(child);
      }
    }

    /// <summary>
    /// Removes from child.
    /// </summary>
    /// <param name="parent">The parent.</param>
    /// <param name="child">The child.</param>
    public virtual void RemoveChild(BaseEntity parent, BaseEntity child)
    {
      IList container = GetContainer(child.GetType().Name, parent);

      // Containment is checked with the helper, which may not use the list's own Equals.
      if (container != null && ManagerBCHelper.IsListContainsEntity(container, child))
      {
        container.Remove(child);

        // Remove the child from cache avoiding Relation Manager using it
        // later. Also child need to remove the references it holds to other
        // entities. If not, the EntityCache won't remove these entities from
        // cache.
        Cache.RemoveAnyReference(child.Id);
      }
    }

    /// <summary>
    /// Gets the container.
    /// </summary>
    /// <param name="childType">Type of the child.</param>
    /// <param name="parent">The parent.</param>
    /// <returns></returns>
    public virtual IList GetContainer(string childType, BaseEntity parent)
    {
      // Returns null by default, which turns AddChild and RemoveChild into no-ops until a subclass
      // overrides it.
      return null;
    }

    /// <summary>
    /// Gets the parent.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <returns></returns>
    public virtual BaseEntity GetParent(BaseEntity entity)
    {
      return null;
    }

    /// <summary>
    /// Updates the changes.
    /// </summary>
    /// <param name="changes">The changes.</param>
    public List<BrokenRule> UpdateChanges(IEnumerable<ChangedEntity> changes, IDataContext context = null)
    {
      // Validation is always skipped; a null context is passed through unchanged.
      return UpdateChangesInternal(changes, true, context);
    }
    #endregion

    #region Template Methods

    /// <summary>
    /// Gets the list.
    /// </summary>
    /// <returns></returns>
    public virtual IList GetList()
    {
      return null;
    }

    /// <summary>
    /// Gets the list.
    /// </summary>
    /// <param name="parentId">The parent id.</param>
    /// <returns></returns>
    public virtual IList GetList(Guid parentId)
    {
      return null;
    }
    #endregion

    #region IRootEntityManagerBC (explicit) Members

    BaseEntity IRootEntityManagerBC.Get(Guid id, long? databaseId)
    {
      return Get(id, databaseId);
    }

    List<BrokenRule> IRootEntityManagerBC.Insert(BaseEntity entity)
    {
      // These casts throw InvalidCastException if the entity is not TEntity.
      return Insert((TEntity)entity);
    }

    List<BrokenRule> IRootEntityManagerBC.Update(BaseEntity entity)
    {
      return Update((TEntity)entity);
    }

    List<BrokenRule> IRootEntityManagerBC.Delete(BaseEntity entity)
    {
      return Delete((TEntity)entity);
    }

    List<BrokenRule> IRootEntityManagerBC.Insert(BaseEntity entity, IEnumerable<HistoryRecord> historyRecords)
    {
      return Insert((TEntity)entity, historyRecords);
    }

    List<BrokenRule> IRootEntityManagerBC.Update(BaseEntity entity, IEnumerable<HistoryRecord> historyRecords)
    {
      return Update((TEntity)entity, historyRecords);
    }

    List<BrokenRule> IRootEntityManagerBC.Delete(BaseEntity entity, IEnumerable<HistoryRecord> historyRecords)
    {
      return Delete((TEntity)entity, historyRecords);
    }

    Guid[] IRootEntityManagerBC.GetIdsByParent(Type parentType, Guid parentId)
    {
      // Always uses the defaults: full load and no parent database id.
      return GetIdsByParent(parentType, parentId);
    }

    IList<BaseEntity> IRootEntityManagerBC.GetNonAssociateRootEntities(BaseEntity entity)
    {
      return GetNonAssociateRootEntities(entity);
    }
    #endregion
  }

  internal class RootEntityManagerBCHelper
  {
    /// <summary>
    /// Process-wide and not thread-safe; the increments and decrements have no locking.
    /// </summary>
    private static int _recursiveCount;

    public static int RecursiveCount
    {
      get { return _recursiveCount; }
      set { _recursiveCount = value; }
    }

    private RootEntityManagerBCHelper() { }
  }
}
