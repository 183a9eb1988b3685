/*
 * Caches quantity consumption scheme models by scheme id across all configuration blocks. A miss
 * loads every scheme handle of the owning block at once, and an id still not found gets a model
 * built from the key or handle alone. Insert and Update load the block first, then add a new
 * handle to the block's collection and a model to the cache; Update instead edits an existing
 * valid handle in place. Clear empties the whole cache.
 */
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.MaterialManagement.BusinessModel
{
    public class QuantityConsumptionSchemeCache
    {
        #region Fields

        private readonly DataModel _dataModel;
        /// <summary>
        /// The dictionary is keyed by scheme id, and each model records its parent block, which
        /// GetByParent and GetIdsByParent filter on.
        /// </summary>
        private Dictionary<Guid, QuantityConsumptionSchemeModel> _cache;

        #endregion

        #region Indexers

        /// <summary>
        /// On a miss the whole parent block is loaded and every model Load returns is stored, so
        /// the next read of this key is a hit.
        /// </summary>
        public QuantityConsumptionSchemeModel this[MaterialSchemeKey key]
        {
            get
            {
                QuantityConsumptionSchemeModel model;
                if (!_cache.TryGetValue(key.EntityID, out model))
                {
                    var configurationBlockModel = _dataModel.BlockCache[key.BlockKey];
                    model = Load(key, configurationBlockModel);
                }

                return model;
            }
        }

        /// <summary>
        /// On a miss, asks the data handle for the full scheme key and then goes through the key
        /// indexer, which loads the owning block.
        /// </summary>
        public QuantityConsumptionSchemeModel this[Guid id]
        {
            get
            {
                QuantityConsumptionSchemeModel model;
                if (!_cache.TryGetValue(id, out model))
                {
                    var schemeKey = _dataModel.DataHandle.FindMaterialSchemeKey(id);
                    model = this[schemeKey];
                }

                return model;
            }
        }

        #endregion

        #region Constructor

        internal QuantityConsumptionSchemeCache(DataModel dataModel)
        {
            _dataModel = dataModel;
            _cache = new Dictionary<Guid, QuantityConsumptionSchemeModel>();
        }

        #endregion

        #region Methods

        internal void Clear()
        {
            _cache.Clear();
        }

        /// <summary>
        /// Adds a model for each handle of a valid block that is not yet cached. Existing models
        /// are kept, so repeated loads never replace objects that callers hold. An invalid block
        /// adds nothing.
        /// </summary>
        private void Load(BlockModel parentModel)
        {
            if (parentModel.IsValid)
            {
                foreach (var handle in parentModel.Handle.QuantityConsumptionSchemeCollection)
                {
                    if (!_cache.ContainsKey(handle.Id))
                    {
                        _cache.Add(handle.Id, new QuantityConsumptionSchemeModel(handle, parentModel));
                    }
                }
            }         
        }

        private QuantityConsumptionSchemeModel Load(MaterialSchemeKey key, BlockModel parentModel)
        {
            Load(parentModel);

            QuantityConsumptionSchemeModel model;
            if (!_cache.TryGetValue(key.EntityID, out model))
            {
                // Builds a model from the key alone for an id that the block's handles do not
                // contain.
                model = new QuantityConsumptionSchemeModel(key, parentModel);
                _cache.Add(key.EntityID, model);
            }
            return model;
        }

        /// <summary>
        /// Checks the cache before loading the block, then wraps the given handle if the block load
        /// did not produce a model for it.
        /// </summary>
        public QuantityConsumptionSchemeModel Find(QuantityConsumptionSchemeHandle handle, BlockModel parentModel)
        {
            QuantityConsumptionSchemeModel model;
            if (!_cache.TryGetValue(handle.Id, out model))
            {
                Load(parentModel);

                if (!_cache.TryGetValue(handle.Id, out model))
                {
                    model = new QuantityConsumptionSchemeModel(handle, parentModel);
                    _cache.Add(handle.Id, model);
                }
            }
            return model;
        }

        #region Get Specifc Model Extensions

        /// <summary>
        /// Loads the block first so the filter sees all of its schemes. The id filter runs lazily
        /// over the shared cache when the result is enumerated.
        /// </summary>
        public IEnumerable<Guid> GetIdsByParent(Guid idParent)
        {
            var parent = _dataModel.BlockCache[idParent];

            Load(parent);

            return _cache.Values
                .Where(c => c.Parent.Id == idParent)
                .Select(c => c.Id);
        }

        public IEnumerable<QuantityConsumptionSchemeModel> GetByParent(Guid idParent)
        {
            var parent = _dataModel.BlockCache[idParent];

            Load(parent);

            return _cache.Values.Where(c => c.Parent.Id == idParent);
        }
        #endregion
        #region Database Operations

        /// <summary>
        /// Loading the block before the lookup means an id already in the block is found and
        /// rejected when its model is valid. An invalid leftover model is removed and replaced.
        /// </summary>
        public QuantityConsumptionSchemeModel Insert(BusinessEntities.RoundingWastage.QuantityRoundingWastageScheme entity)
        {
            var parentModel = _dataModel.BlockCache[entity.ConfigurationBlockID];
            Load(parentModel);

            QuantityConsumptionSchemeModel model;
            if (_cache.TryGetValue(entity.Id, out model))
            {
                if (model.IsValid)
                {
                    throw new ApplicationException("Insert failure: entity already exists.");
                }
                _cache.Remove(entity.Id);
            }

            model = Insert(entity, parentModel);

            return model;
        }

        public QuantityConsumptionSchemeModel Update(BusinessEntities.RoundingWastage.QuantityRoundingWastageScheme entity)
        {
            var parentModel = _dataModel.BlockCache[entity.ConfigurationBlockID];
            Load(parentModel);

            QuantityConsumptionSchemeModel model;
            // Handles three cases: an uncached id is inserted, a cached but invalid model is
            // replaced by a fresh insert, and a valid model is edited in place.
            if (!_cache.TryGetValue(entity.Id, out model))
            {
                model = Insert(entity, parentModel);
            }
            else if (!model.IsValid)
            {
                _cache.Remove(entity.Id);

                model = Insert(entity, parentModel);
            }
            else
            {
                // Only name, description and obsolete flag are updated; disabled application
                // categories keep their old values. The model is cleared, so its entity is built
                // again from the handle.
                model.Handle.Description = entity.Description;
                model.Handle.IsObsolete = entity.IsObsolete;
                model.Handle.Name = entity.Name;
                model.Clear();
            }

            return model;
        }

        /// <summary>
        /// Requires that the id is not cached, because Add throws on duplicates, so callers check
        /// or remove it first. The new handle, carrying the ids of the disabled application
        /// categories, is added to the block's collection.
        /// </summary>
        private QuantityConsumptionSchemeModel Insert(BusinessEntities.RoundingWastage.QuantityRoundingWastageScheme entity, BlockModel parentModel)
        {
            var handle = new QuantityConsumptionSchemeHandle(entity.Id
                                                             , entity.Name
                                                             , entity.Description
                                                             , entity.IsObsolete
                                                             , entity.DisabledApplicationCategories.Select(a => a.Id));

            parentModel.Handle.QuantityConsumptionSchemeCollection.Add(handle);

            var model = new QuantityConsumptionSchemeModel(entity, handle, parentModel);

            _cache.Add(entity.Id, model);

            return model;
        }

        #endregion
        #endregion
    }
}
