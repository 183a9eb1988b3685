/*
 * Loads child entities of a parent, first from the shared batch load cache and otherwise from the
 * database. GetBatchLoadedEntities decides whether the database is needed from the cache's
 * containsType answer, and GetByParent realizes the entities either way. It returns an empty array
 * when nothing is found and null when a database-loaded entity fails to realize.
 */
using System;
using System.Linq;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.ManagerBC
{
    public abstract class ChildEntityManagerBC<TEntity, TManagerBC> : BaseManagerBC<TEntity, TManagerBC>
        where TEntity : BaseEntity
        where TManagerBC : ChildEntityManagerBC<TEntity, TManagerBC>, new()
    {
        protected ChildEntityManagerBC()
            : this(DataContextBuilder.DefaultContext)
        {
        }

        protected ChildEntityManagerBC(IDataContext dataContext)
            : base(dataContext)
        {
        }

        /// <summary>
        /// With no batch cache in place the database is always used; otherwise the database is
        /// skipped whenever the cache claims the type, even if it returns null.
        /// </summary>
        private TEntity[] GetBatchLoadedEntities(Guid parentId, Type parentType, out bool loadFromDB)
        {
            var batchLoadCache = BatchLoadCache.SingletonBatchLoadCache;
            if (batchLoadCache == null)
            {
                loadFromDB = true;
                return null;
            }
            var rtn = batchLoadCache.GetBatchLoadedEntities<TEntity>(parentId, parentType, out var containsType);
            loadFromDB = !containsType;
            if (rtn != null)
                foreach (var entity in rtn)
                    Realize(entity);
            return rtn;
        }


        public TEntity[] GetByParent(Type parentType, Guid parentId, long? parentDatabaseId = null)
        {
            BaseEntity[] entities = GetBatchLoadedEntities(parentId, parentType, out var loadFromDatabase);
            if (loadFromDatabase)
            {
                var entityLoadBatch = new TransactionManager(DAC.DataContext);
                entities = entityLoadBatch.GetByParent(typeof(TEntity), parentType, parentId, parentDatabaseId);
                if (entities == null)
                    return new TEntity[0];
                // Stops at the first entity that fails to realize, and the whole call then returns
                // null rather than a partial result.
                var allEntitiesRealized = true;
                foreach (var entity in entities)
                {
                    if (Realize((TEntity)entity) == false)
                    {
                        allEntitiesRealized = false;
                        break;
                    }
                }
                if (allEntitiesRealized == false)
                    return null;
            }
            // A batch cache that claims the type but has no children for this parent, for example
            // with onlyLoadTypesInMasterContainer set and the type absent, ends here as an empty
            // array without a database query.
            return entities == null ? new TEntity[0] : entities.Cast<TEntity>().ToArray();
        }

        /// <summary>
        /// <see cref="GetByParent(Type, Guid, long?)"/>; a safe read is made under the entity
        /// cache's lock, so safe reads of this entity type run one at a time.
        /// </summary>
        public TEntity[] GetByParent(Type parentType, Guid parentId, long? parentDatabaseId, bool safe)
        {
            if (!safe)
            {
                return GetByParent(parentType, parentId, parentDatabaseId);
            }

            lock (Cache)
            {
                return GetByParent(parentType, parentId, parentDatabaseId);
            }
        }


    }
}
