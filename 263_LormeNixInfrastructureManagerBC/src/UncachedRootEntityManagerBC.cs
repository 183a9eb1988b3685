/*
 * Base for managers of a root entity type that keep no cache: Cache is null. GetIdsByParent and
 * Get build a fresh TransactionManager on DAC.DataContext, and Get realizes the loaded entity.
 * Writes turn the entity into ChangedEntity records through ManagerBCHelper.GetChanges and pass
 * them to UpdateChangesInternal. The explicit IRootEntityManagerBC members cast BaseEntity to
 * TEntity and route to the typed methods, loading the stored copy as the original for updates.
 * Container, parent and list members return null unless overridden, which leaves AddChild and
 * RemoveChild doing nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Windows.Data;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;

namespace LormeNix.Infrastructure.ManagerBC
{
    public abstract partial class UncachedRootEntityManagerBC<TEntity, TManagerBC> : BaseManagerBC<TEntity, TManagerBC>, IRootEntityManagerBC, IParent
        where TEntity: BaseEntity
        where TManagerBC : UncachedRootEntityManagerBC<TEntity, TManagerBC>, new()
    {
        #region Constructor(s)

        protected UncachedRootEntityManagerBC()
            : base(DataContextBuilder.DefaultContext)
        {
        }

        #endregion Constructor(s)

        public virtual Guid[] GetIdsByParent(Type parentType, Guid parentId)
        {
            // A new TransactionManager on this manager's DAC context is built per call, so the ids
            // come from the store each time.
            var transactionManager = new TransactionManager(DAC.DataContext);
            return transactionManager.GetIdsByParent(typeof(TEntity), parentType, parentId);
        }

        /// <summary>
        /// Reads the entity through this manager's own context and realizes it; nothing is cached,
        /// and an entity that fails to realize gives null.
        /// </summary>
        public virtual TEntity Get(Guid id, long? databaseId = null)
        {
            var entity = (TEntity)new TransactionManager(DAC.DataContext).Get(typeof(TEntity), id, databaseId);
            return entity != null && Realize(entity) ? entity : null;
        }

        /// <summary>
        /// Loads children one id at a time through Get, so N ids cost N+1 store reads. An id whose
        /// entity is missing or fails to realize passes Get's null to Add.
        /// </summary>
        protected EntityCollection<BaseEntity> GetCollectionByParent(BaseEntity parent)
        {
            var result = new EntityCollection<BaseEntity>();
            // parent is already a BaseEntity, so the as-cast only screens out null; a null parent
            // yields an empty collection.
            var entity = parent as BaseEntity;
            if (entity != null)
            {
                // The parent's runtime type is what the store is queried with, so a derived parent
                // type is used as is.
                var ids = GetIdsByParent(entity.GetType(), entity.Id);
                foreach (var id in ids)
                {
                    result.Add(Get(id));
                }
            }

            return result;
        }
        public virtual ListCollectionView GetByParent(BaseEntity parent)
        {
            // Wraps a freshly built collection on each call; the view is not kept.
            return new ListCollectionView(GetCollectionByParent(parent));
        }

        public virtual List<BrokenRule> Insert(TEntity entity)
        {
            // The (original, current) pair given to GetChanges encodes the operation: (null,
            // entity) here, (original, entity) for Update, and (entity, null) for Delete.
            var changes = ManagerBCHelper.GetChanges(null, entity, Cache);
            return UpdateChangesInternal(changes, true);
        }

        public virtual List<BrokenRule> Update(TEntity entity, TEntity original)
        {
            var changes = ManagerBCHelper.GetChanges(original, entity, Cache);
            return UpdateChangesInternal(changes, true);
        }

        public virtual List<BrokenRule> Delete(TEntity entity)
        {
            var changes = ManagerBCHelper.GetChanges(entity, null, Cache);
            return UpdateChangesInternal(changes, true);
        }

        public List<BrokenRule> UpdateChanges(IEnumerable<ChangedEntity> changes)
        {
            return UpdateChangesInternal(changes, true);
        }

        public virtual void AddChild(BaseEntity parent, BaseEntity child)
        {      
            // The container is chosen by the child's short runtime type name, and the Contains
            // check keeps a child from being added twice.
            IList container = GetContainer(child.GetType().Name, parent);
            if (container != null && !container.Contains(child))
            {
                container.Add(child);
            }
        }
        public virtual void RemoveChild(BaseEntity parent, BaseEntity child)
        {
            // The Contains check makes removing an absent child a no-op.
            IList container = GetContainer(child.GetType().Name, parent);
            if (container != null && container.Contains(child))
            {
                container.Remove(child);
            }
        }

        /// <summary>
        /// Override to expose the list a parent keeps for a child type name; null means there is no
        /// container and turns AddChild and RemoveChild into no-ops.
        /// </summary>
        public virtual IList GetContainer(string childType, BaseEntity parent)
        {
            return null;
        }

        public virtual BaseEntity GetParent(BaseEntity entity)
        {
            return null;
        }

        /* 
         Note:  This will be hidden for root entities that cache their children
        */
        protected override EntityCache<TEntity> Cache
        {
            // Every GetChanges call in this class receives this null unless a subclass hides the
            // property.
            get { return null; }
        }

        public virtual System.Collections.IList GetList()
        {
            // Interface callers get null unless a subclass overrides this.
            return null;
        }

        public virtual System.Collections.IList GetList(Guid parentId)
        {
            return null;
        }

        #region IRootEntityManagerBC Members

        BaseEntity IRootEntityManagerBC.Get(Guid id, long? databaseId)
        {
            // Returns null whenever the typed Get does.
            return Get(id, databaseId);
        }

        List<BrokenRule> IRootEntityManagerBC.Insert(BaseEntity entity)
        {
            // A BaseEntity that is not a TEntity makes this cast throw InvalidCastException; the
            // same holds for the other explicit members.
            return Insert((TEntity)entity);
        }

        List<BrokenRule> IRootEntityManagerBC.Update(BaseEntity entity)
        {
            // The non-generic interface has no original to pass, so the stored entity is loaded
            // and used as the original.
            var original = Get(entity.Id);
            // If no stored copy is found, original is null, which hands GetChanges the same pair
            // as Insert.
            return Update((TEntity)entity, original);
        }

        List<BrokenRule> IRootEntityManagerBC.Delete(BaseEntity entity)
        {
            return Delete((TEntity)entity);
        }

        List<BrokenRule> IRootEntityManagerBC.Insert(BaseEntity entity, IEnumerable<HistoryRecord> historyRecords)
        {
            return SaveWithHistory(null, (TEntity)entity, historyRecords);
        }

        List<BrokenRule> IRootEntityManagerBC.Update(BaseEntity entity, IEnumerable<HistoryRecord> historyRecords)
        {
            // The stored copy is loaded here too, so the history save compares against what is in
            // the store.
            return SaveWithHistory(Get(entity.Id), (TEntity)entity, historyRecords);
        }

        List<BrokenRule> IRootEntityManagerBC.Delete(BaseEntity entity, IEnumerable<HistoryRecord> historyRecords)
        {
            // The entity as original and null as current mark a delete, the same pair Delete uses.
            return SaveWithHistory((TEntity)entity, null, historyRecords);
        }

        IList<BaseEntity> IRootEntityManagerBC.GetNonAssociateRootEntities(BaseEntity entity)
        {
            // No non-associated root entities are reported; interface callers receive null.
            return null;
        }

        /// <summary>
        /// The entity's changes, as the single-entity writes compute them, saved with its history
        /// records, each one Added.
        /// </summary>
        private List<BrokenRule> SaveWithHistory(TEntity original, TEntity entity, IEnumerable<HistoryRecord> historyRecords)
        {
            // The entity's changes are merged with one Added change per history record.
            // historyRecords must not be null, or Select throws ArgumentNullException.
            var changes = ManagerBCHelper.MergeChangedEntities(ManagerBCHelper.GetChanges(original, entity, Cache),
                historyRecords.Select(record => new ChangedEntity(record, ChangedStatus.Added)));
            return UpdateChangesInternal(changes, true);
        }

        #endregion
    }
}
