/*
 * Supplies the loading, lookup and insert operations of the aggregate material cache. Each
 * category-based operation first calls Load for the category so all of its aggregate products have
 * models. It then filters the whole dictionary by the category stored in each model's key. Insert
 * registers a new aggregate: it refuses an ID whose cached model is still valid, strips the
 * unit-of-measure suffix from the original name, adds a handle to the target category's collection
 * and caches a model holding the supplied entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.MaterialManagement.BusinessModel
{
    public partial class AggregateMaterialCache
    {
        /// <summary>
        /// Adding only missing IDs makes repeated loads cheap and keeps models already handed out
        /// from being replaced. Each new model's key uses this category's ID.
        /// </summary>
        private void Load(MaterialCategoryModel parentModel)
        {
            foreach (var mat in parentModel.Handle.AggregateProductCollection)
            {
                if (!_cache.ContainsKey(mat.Id))
                {
                    _cache.Add(mat.Id, new AggregateMaterialModel(mat, parentModel.Id, _dataModel));
                }
            }
        }

        /// <summary>
        /// Runs after the category load, so the fallback model is created only for an ID the
        /// category does not list; its handle lookup is deferred through the key's category.
        /// </summary>
        private AggregateMaterialModel Load(AggregateProductKey key, MaterialCategoryModel parentModel)
        {
            Load(parentModel);

            AggregateMaterialModel m;
            if (!_cache.TryGetValue(key.EntityID, out m))
            {
                m = new AggregateMaterialModel(key, _dataModel);
                _cache.Add(key.EntityID, m);
            }
            return m;
        }

        /// <summary>
        /// Finds the specified handle.
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <param name="parentModel">The parent model.</param>
        /// <returns>AggregateMaterialModel.</returns>
        public AggregateMaterialModel Find(AggregateProductHandle handle, MaterialCategoryModel parentModel)
        {
            // Fast path: no category load is needed when the ID is already cached.
            AggregateMaterialModel m;
            if (!_cache.TryGetValue(handle.Id, out m))
            {
                // make sure all children are loaded
                Load(parentModel);

                // try once more since everything is now loaded
                if (!_cache.TryGetValue(handle.Id, out m))
                {
                // must need to load the model                
                    m = new AggregateMaterialModel(handle, parentModel.Id, _dataModel);
                    // The handle is cached directly, even though the category's collection did not
                    // contain it.
                    _cache.Add(handle.Id, m);
                }
            }
            return m;
        }

        // -- Accessor methods --

        public IEnumerable<AggregateMaterialModel> GetByMaterialCategory(Guid matCatId)
        {
            // The category must resolve through the material category cache before its products
            // can be loaded.
            MaterialCategoryModel m = _dataModel.MaterialCategoryCache[matCatId];
            Load(m);

            // Where is deferred, so the filter runs at enumeration against the cache as it is
            // then. Models of this category cached earlier through Find or Insert are included
            // alongside the loaded ones.
            return _cache.Values.Where(a => a.Key.MaterialCategoryKey == matCatId);
        }

        /// <summary>
        /// Gets the aggregate material ids found by parent.
        /// </summary>
        /// <param name="idParent">The unique identifier for the material category.</param>
        /// <returns>A set of IDs.</returns>
        public IEnumerable<Guid> GetIdsByParent(Guid idParent)
        {
            MaterialCategoryModel parentModel = _dataModel.MaterialCategoryCache[idParent];
            Load(parentModel);

            // Same filter as GetByMaterialCategory, projected to IDs.
            return _cache.Values.Where(c => c.Key.MaterialCategoryKey == idParent).Select(c => c.Id);
        }

        /// <summary>
        /// Persists the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>AggregateMaterialModel.</returns>
        /// <exception cref="System.ApplicationException">Insert failure: entity already exists.</exception>
        public AggregateMaterialModel Insert(AggregateMaterial entity)
        {
            AggregateMaterialModel mat;
            // A cached model that is no longer valid is removed so a fresh one can take its ID; a
            // valid one raises ApplicationException.
            if (_cache.TryGetValue(entity.Id, out mat))
            {
                if (mat.IsValid)
                {
                    throw new System.ApplicationException("Insert failure: entity already exists.");
                }
                _cache.Remove(entity.Id);
            }

            // Remove aggregate suffix from the original name
            String delimiter = string.Format(Resource.Alias_NameUOMSuffixFormat, entity.UnitOfMeasure);
            // LastIndexOf finds where the suffix formatted with the entity's unit begins. For a
            // 20-character name whose suffix starts at index 14, the handle keeps the first 14
            // characters. If that suffix is absent, the same format with an empty unit is tried;
            // if neither is found, the whole name is kept.
            int index = entity.OriginalName.LastIndexOf(delimiter);
            if (index < 0)
            {
                delimiter = string.Format(Resource.Alias_NameUOMSuffixFormat, string.Empty);
                index = entity.OriginalName.LastIndexOf(delimiter);
            }

            var handle = new AggregateProductHandle(entity.Id, index > -1 ? entity.OriginalName.Substring(0, index) : entity.OriginalName, entity.Alias, entity.IsObsolete, new MaterialKey(entity.OriginalMaterialCategoryId, entity.OriginalMaterialsId), entity.UnitOfMeasure, entity.Quantity, entity.ActivationQuantity);
            // The handle goes into the collection of MaterialCategoriesId, while the model's key,
            // built in its constructor, takes OriginalMaterialCategoryId. Category filters match
            // on the key's value.
            MaterialCategoryModel matCatModel = _dataModel.MaterialCategoryCache[entity.MaterialCategoriesId];

            matCatModel.Handle.AggregateProductCollection.Add(handle);
            mat = new AggregateMaterialModel(entity, handle, _dataModel);
            // Dictionary.Add throws if the ID was cached between the check above and here.
            _cache.Add(entity.Id, mat);

            return mat;
        }

    }
}
