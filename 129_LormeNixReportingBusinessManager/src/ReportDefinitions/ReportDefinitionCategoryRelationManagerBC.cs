using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.DataAccess;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Reporting.BusinessManagers.ReportDefinitions
{
    /// <summary>
    /// Provides methods to search and retreive <see cref="ReportDefinitionCategoryRelation"/> entities as well as to update and reattach
    /// disconnected <see cref="ReportDefinitionCategoryRelation"/> instances.
    /// </summary>
    public class ReportDefinitionCategoryRelationManagerBC : ChildEntityManagerBC<ReportDefinitionCategoryRelation, ReportDefinitionCategoryRelationManagerBC>, ICacheByParentManagerBC<ReportDefinitionCategoryRelation>
    {
        private MultiMap<Guid, ReportDefinitionCategoryRelation> _parentIdToEntityCache = null;

        /// <summary>
        /// See <see cref="ManagerBCBase{Entity, Manager}.Realize"/>
        /// </summary>
        protected override bool Realize(ReportDefinitionCategoryRelation entity)
        {
            // An empty report definition id skips the lookup and still counts as realized.
            if (entity.ReportDefinitionId != Guid.Empty)
            {
                ReportDefinition reportDefinition=ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().Get(entity.ReportDefinitionId);
                // A relation whose report definition cannot be found is reported as not realized.
                if (reportDefinition == null)
                    return false;
                entity.ReportDefinition = reportDefinition;
            }
            return true;
        }

        /// <inheritdoc/>
        public object BuildParentIdCache(TransactionManager transactionManager, DataTransferEntities availableEntities)
        {
            MultiMap<Guid, ReportDefinitionCategoryRelation> results = new MultiMap<Guid, ReportDefinitionCategoryRelation>();
            // With no transaction manager the result is an empty map rather than null.
            if (transactionManager != null)
            {
                System.Collections.IList allRelations = transactionManager.GetByParent(typeof(ReportDefinitionCategoryRelation), null, Guid.Empty);
                if (allRelations != null)
                {
                    foreach (object relation in allRelations)
                    {
                        ReportDefinitionCategoryRelation relnEntity = relation as ReportDefinitionCategoryRelation;
                        if (relnEntity != null)
                        {
                            if (relnEntity.ReportDefinitionCategoryId.HasValue)
                            {
                                ReportDefinition refdEntity;
                                // The report definition is attached only when it is among the
                                // available transfer entities; otherwise the relation is still
                                // added with that reference left as it was.
                                if (availableEntities.TryFindTransferEntity(relnEntity.ReportDefinitionId, out refdEntity))
                                    relnEntity.ReportDefinition = refdEntity;

                                // Relations without a category id are dropped, so a report
                                // definition linked to no category never appears in the map.
                                results.Add(relnEntity.ReportDefinitionCategoryId.Value, relnEntity);
                            }
                        }
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Creates a MultiMap of all the Report Definition Category Relation instances. 
        /// Handles both categories and variables (as per ReportDefinitionCategoryRelation.ReportDefinitionCategoryId) as Parents
        /// </summary>
        public void CreateParentIdToEntityCache()
        {
            // The cache is built only once; a rebuild with fresh data needs a call to
            // ClearParentIdToEntityCache first.
            if (_parentIdToEntityCache == null)
            {
                _parentIdToEntityCache = new MultiMap<Guid, ReportDefinitionCategoryRelation>();

                // We'll go for all relations in one call, usually the result set is small (few hundred).
                ReportDefinitionCategoryRelation[] allRels = GetByParent(null, Guid.Empty);

                if (allRels != null)
                {
                    foreach (ReportDefinitionCategoryRelation rel in allRels)
                    {
                        if (rel != null)
                        {
                            // Same rule as in BuildParentIdCache: only relations with a category
                            // id are keyed, by that id.
                            if (rel.ReportDefinitionCategoryId.HasValue)
                            {
                                _parentIdToEntityCache.Add(rel.ReportDefinitionCategoryId.Value, rel);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears all the Report Definition Category Relation instances that were previously cached.
        /// </summary>
        public void ClearParentIdToEntityCache()
        {
            if (_parentIdToEntityCache != null)
            {
                _parentIdToEntityCache.Clear();
                // Setting the field back to null is what lets CreateParentIdToEntityCache rebuild
                // and makes TryGetByParentId go to the database meanwhile.
                _parentIdToEntityCache = null;
            }
        }
        
        /// <summary>
        /// Description: Checks if the specific parent id exists on our cache
        ///              and returns the child entities based on whether we have
        ///              cached that specific entry or not. Otherwise, it will retrieve
        ///              the list from the database and cache the entries.
        /// </summary>
        /// <param name="parentType">Type of entity of parent</param>
        /// <param name="parentId">Parent id</param>
        /// <param name="childEntities">List of result enties</param>
        /// <returns></returns>
        public bool TryGetByParentId(Type parentType, Guid parentId, out ReportDefinitionCategoryRelation[] childEntities)
        {
            childEntities = null;

            if ((_parentIdToEntityCache != null) && _parentIdToEntityCache.ContainsKey(parentId))
            {
                // The cached bucket is copied into a fresh list before building the array, so
                // callers never get a direct handle on the cached entries.
                List<ReportDefinitionCategoryRelation> listRelations = new List<ReportDefinitionCategoryRelation>(_parentIdToEntityCache[parentId]);
                childEntities = listRelations.ToArray();
                return true;
            }

            // If cache is not already initialized, then retrieve required data from DB Directly
            // Query results are not cached here, since they can easily take over all the memory.
            childEntities = GetByParent(parentType, parentId);

            // True whenever the query returns an array, even an empty one; false only when it
            // returns null.
            return (childEntities != null);
        }

    }
}
