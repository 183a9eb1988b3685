/*
 * Two contracts for a manager of one root entity type: a non-generic one over BaseEntity and a
 * generic one typed to TEntity. Both read by Guid with an optional database id. Both write
 * inserts, updates and deletes that return a BrokenRule list, with overloads that also take
 * history records. The non-generic form adds parent-child container handling and plain lists, and
 * the generic form adds queries by parent. UncachedRootEntityManagerBC implements the non-generic
 * form through explicit members.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using System.Collections;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;

namespace LormeNix.Infrastructure.ManagerBC
{
    public interface IRootEntityManagerBC
    {
        Guid[] GetIdsByParent(Type parentType, Guid parentId);

        void AddChild(BaseEntity parent, BaseEntity child);

        void RemoveChild(BaseEntity parent, BaseEntity child);

        /// <summary>
        /// childType is a type name string; UncachedRootEntityManagerBC passes the child's short
        /// runtime type name here.
        /// </summary>
        IList GetContainer(String childType, BaseEntity parent);

        IList GetList();
        IList GetList(Guid parentId);

        BaseEntity Get(Guid id, long? databaseId = null);
        List<BrokenRule> Insert(BaseEntity entity);
        List<BrokenRule> Insert(BaseEntity entity, IEnumerable<HistoryRecord> historyRecords);
        List<BrokenRule> Update(BaseEntity entity);
        List<BrokenRule> Update(BaseEntity entity, IEnumerable<HistoryRecord> historyRecords);
        List<BrokenRule> Delete(BaseEntity entity);
        List<BrokenRule> Delete(BaseEntity entity, IEnumerable<HistoryRecord> historyRecords);

        IList<BaseEntity> GetNonAssociateRootEntities(BaseEntity entity);
    }

    /// <summary>
    /// This typed contract does not derive from the non-generic one, so a class must implement each
    /// separately to serve both.
    /// </summary>
    public interface IRootEntityManagerBC<TEntity> where TEntity : BaseEntity
    {
        TEntity Get(Guid id, long? databaseId = null);
        List<BrokenRule> Insert(TEntity entity, IEnumerable<HistoryRecord> historyRecords);
        List<BrokenRule> Update(TEntity entity, IEnumerable<HistoryRecord> historyRecords);
        List<BrokenRule> Delete(TEntity entity);
        List<BrokenRule> Delete(TEntity entity, IEnumerable<HistoryRecord> historyRecords);
        IList<TEntity> GetByParent(BaseEntity parent, IList<TEntity> childs);
        IList GetAllItems(Type parentType, Guid parentId, long? parentDatabaseId = null);
    }
}
