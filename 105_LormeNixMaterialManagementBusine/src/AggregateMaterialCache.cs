/*
 * Caches aggregate material models by entity ID for one data model and loads every aggregate
 * product of a material category on the first miss for that category. The key indexer resolves the
 * category through the material category cache and loads it. The Guid indexer obtains the full key
 * from the data handle and defers to the key indexer. A category model for the aggregate product
 * type is also created on demand, and Clear discards it together with the cached entries.
 */
using System;
using System.Collections.Generic;

using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.MaterialManagement.BusinessModel
{
    /// <summary>
    /// Wraps the loading of aggregate materials into historical objects
    /// for this in memory session and providing accessors.
    /// </summary>
    public partial class AggregateMaterialCache
    {
        #region Fields

        private readonly DataModel _dataModel;

        // cache of aggregate materials
        private Dictionary<Guid, AggregateMaterialModel> _cache = null;
        private MaterialCategoryModel _aggregateMaterialCategoryModel = null;

        #endregion

        #region Properties

        public MaterialCategoryModel AggregateMaterialCategoryModel
        {
            get 
            {
                if (_aggregateMaterialCategoryModel == null)
                {
                    // Created on first read from AggregateProduct.TypeId and the data model, then
                    // reused until Clear resets it to null.
                    _aggregateMaterialCategoryModel = new MaterialCategoryModel(AggregateProduct.TypeId, _dataModel);
                }
                return _aggregateMaterialCategoryModel; 
            }
        }

        public AggregateMaterialModel this[AggregateProductKey key]
        {
            get
            {               
                AggregateMaterialModel m;
                if (! _cache.TryGetValue(key.EntityID, out m))
                {
                    MaterialCategoryModel mCat = _dataModel.MaterialCategoryCache[key.MaterialCategoryKey];
                    // Load adds models for all of the category's aggregate products. A key that
                    // the category does not list still gets a cached model built from the key,
                    // whose handle is looked up on first use.
                    m = Load(key, mCat);
                }
                return m;
            }
        }

        public AggregateMaterialModel this[Guid id]
        {
            get
            {
                AggregateMaterialModel m;
                if (! _cache.TryGetValue(id, out m))
                {
                    AggregateProductKey key = _dataModel.DataHandle.FindAggregateProductKey(id);
                    m = this[key];
                }
                return m;
            }
        }

        #endregion

        #region Construction

        internal AggregateMaterialCache(DataModel dataModel)
        {
            _dataModel = dataModel;
            _cache = new Dictionary<Guid, AggregateMaterialModel>();
        }

        #endregion

        #region Functions

        /// <summary>
        /// Both the entries and the lazily built category model are dropped, so the next reads
        /// rebuild them from the data model.
        /// </summary>
        internal void Clear()
        {
            _cache.Clear();
            _aggregateMaterialCategoryModel = null;
        }

        #endregion
    }
}
