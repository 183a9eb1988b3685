/*
 * Manages scheme-category relation entities. It resolves each relation's OutputScheme, lists the
 * SchemeCategory entities linked to a scheme through a custom data function, and groups relations
 * by SchemeCategoryId. BuildParentIdCache returns a fresh map and fills OutputScheme from the
 * transfer entities. CreateParentIdToEntityCache fills a field that TryGetByParentId reads before
 * it falls back to GetByParent. That field is built once and stays until
 * ClearParentIdToEntityCache sets it back to null, so Create must run again after a clear for
 * lookups to hit the cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.DataAccess.Output;
//UDO: ManagerBCUsingStatement
using LormeNix.Reporting.BusinessLogic.Output;
//END: ManagerBCUsingStatement
using LormeNix.Reporting.BusinessManagers.Helpers;
//UDO: ManagerBCUsingStatement
using LormeNix.Reporting.SystemHelper;
using LormeNix.Foundation.Utilities.Collections;
//END: ManagerBCUsingStatement

namespace LormeNix.Reporting.BusinessManagers.Output
{
	public class SchemeCategoryRelationManagerBC : ChildEntityManagerBC<SchemeCategoryRelation, SchemeCategoryRelationManagerBC>, ICacheByParentManagerBC<SchemeCategoryRelation>, ICacheByParentManagerBC, IDataManager
    {
    	//UDO: FKProperties
        /// <summary>
        /// Get's the OutputScheme child entity
        /// </summary>
		protected override bool Realize(SchemeCategoryRelation entity)
		{
		    // An empty OutputSchemeId counts as no reference, so the entity is left unchanged and
		    // realization succeeds.
		    if(entity.OutputSchemeId != System.Guid.Empty)
		    {
                OutputScheme outputScheme = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC,OutputScheme>().Get(entity.OutputSchemeId);
                if (null == outputScheme)
                {
                    // False reports that the referenced scheme could not be loaded, and
                    // OutputScheme keeps its previous value.
                    return false;
                }
                entity.OutputScheme = outputScheme;
            }

            return true;
		}
        //END: FKProperties

        
    /// <summary>
    /// Gets the SchemeCategory child entity
    /// </summary>
    /// <param name="scheme">OutputScheme</param>
    /// <returns>IList</returns>
    public IList<SchemeCategory> GetSchemeCategoriesForScheme(OutputScheme scheme)
    {
        // Delegates to the overload with the default transaction manager, which holds the actual
        // lookup logic.
        return GetSchemeCategoriesForScheme(scheme, TransactionManager.DefaultInstance);
    }

    /// <summary>
    /// Gets the SchemeCategory child entity.  Uses an explicitly given Transaction Manager
    /// </summary>
    /// <param name="scheme">OutputScheme</param>
    /// <returns>IList</returns>
    /// <param name="transactionManager">Transaction Manager owning the data.</param>
    public IList<SchemeCategory> GetSchemeCategoriesForScheme(OutputScheme scheme, TransactionManager transactionManager)
    {
        // This method liberally borrowed from BC domain -> Many to many support & customized because 
        // we are reversing the direction of the relationships.
            
        if (null != transactionManager)
        {
            //> Get all the related entities
            Guid[] relatedEntityIds = (Guid[])transactionManager.ExecuteCustomFunction(SchemeCategoryRelationBC.CustomFunction.GetCategoryIdsForSchemeId, typeof(SchemeCategoryRelation), scheme.Id);

            //> Create the List of categories
            List<SchemeCategory> schemeCategories = new List<SchemeCategory>();

            //> Process all the related SchemeCategory
            foreach (Guid entityId in relatedEntityIds)
            {
                // Ids for which Get yields no SchemeCategory are skipped, so the list can be
                // shorter than the id array; for example, three ids with one missing give two
                // categories.
                SchemeCategory schemeCategory = transactionManager.Get(typeof(SchemeCategory), entityId) as SchemeCategory;
                if (null != schemeCategory)
                {
                    // Add the category to our list
                    schemeCategories.Add(schemeCategory);
                }
            }

            //> return the list of categories
            return schemeCategories;
        }

        // Without a transaction manager the result is null rather than an empty list, so callers
        // must check for null.
        return null;
    }

    public object BuildParentIdCache(TransactionManager transactionManager, DataTransferEntities availableEntities)
    {
        MultiMap<Guid, SchemeCategoryRelation> cache = new MultiMap<Guid, SchemeCategoryRelation>();
        if (null != transactionManager)
        {
            // A null parent type asks for the relations without a parent filter, and they are
            // grouped by category id below.
            IList entities = transactionManager.GetByParent(typeof(SchemeCategoryRelation), null);
            if (null != entities)
            {
                foreach (object entityObj in entities)
                {
                    SchemeCategoryRelation entity = entityObj as SchemeCategoryRelation;
                    if (null != entity)
                    {
						// Relations without a SchemeCategoryId have no key to group under, so they
						// stay out of the cache.
						if(entity.SchemeCategoryId!=null){
                        OutputScheme schemeCategoryFK = null;
                        // OutputScheme is set only when a matching transfer entity is found;
                        // otherwise the relation keeps its current reference.
                        if (availableEntities.TryFindTransferEntity<OutputScheme>(entity.OutputSchemeId,out schemeCategoryFK))
                        {
                            entity.OutputScheme = schemeCategoryFK;
                        }

                        // The multimap keeps several relations under the same category id instead
                        // of overwriting.
                        cache.Add(entity.SchemeCategoryId.Value, entity);
						}
                    }
                }
            }
        }
        // The map is empty when there is no transaction manager or no entities come back.
        return cache;
    }

    /// <summary>
    /// Relations grouped by SchemeCategoryId; null means no cache, and TryGetByParentId then
    /// queries directly.
    /// </summary>
    private MultiMap<Guid, SchemeCategoryRelation> _parentIdToEntityCache;

    public void CreateParentIdToEntityCache()
    {
        // Repeated calls keep the existing cache and do not refresh it with newer data.
        if (_parentIdToEntityCache != null)
        {
            return;
        }

        _parentIdToEntityCache = new MultiMap<Guid, SchemeCategoryRelation>();
        SchemeCategoryRelation[] entities = GetByParent(null, Guid.Empty);

        if (entities != null)
        {
            foreach(SchemeCategoryRelation entity in entities)
            {
                if (null != entity)
                {
					if(entity.SchemeCategoryId!=null){
                    _parentIdToEntityCache.Add(entity.SchemeCategoryId.Value, entity);
					}
                }
            }
        }
    }

    public void ClearParentIdToEntityCache()
    {
        if (_parentIdToEntityCache == null)
        {
            return;
        }
        _parentIdToEntityCache.Clear();
        // Once this is null, TryGetByParentId goes back to calling GetByParent for every id.
        _parentIdToEntityCache = null;
    }

    public bool TryGetByParentId(Type parentType, Guid parentId, out SchemeCategoryRelation[] childEntities)
    {
        childEntities = null;
        if (_parentIdToEntityCache != null && _parentIdToEntityCache.ContainsKey(parentId))
        {
            // The grouped relations are copied into a new array, so changes to the returned array
            // do not touch the cache.
            List<SchemeCategoryRelation> entities = new List<SchemeCategoryRelation>(_parentIdToEntityCache[parentId]);
            childEntities = entities.ToArray();
            return true;
        }

        childEntities = GetByParent(parentType,parentId);
        // On a cache miss the direct query decides the result; an empty array still returns true,
        // and only null returns false.
        return childEntities!=null;
    }
}
}
