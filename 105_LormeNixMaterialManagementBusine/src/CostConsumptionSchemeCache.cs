using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessEntities.RoundingWastage;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.MaterialManagement.BusinessModel
{
    /// <summary>
    /// Provides a collection of valueWastageScheme models for entities of unit type "Value Wastage Scheme".
    /// </summary>
    public class CostConsumptionSchemeCache
    {
        #region Fields

        /// <summary>
        /// The data model.
        /// </summary>
        private readonly DataModel _dataModel;

        /// <summary>
        /// The cached <see cref="CostConsumptionSchemeModel"/> instances.
        /// </summary>
        private Dictionary<Guid, CostConsumptionSchemeModel> _cache;
        #endregion Fields

        #region Indexers

        /// <summary>
        /// Gets the <see cref="CostConsumptionSchemeModel"/> for the specified entity value wastageScheme identifier.
        /// </summary>
        /// <value>
        /// The <see cref="CostConsumptionSchemeModel"/>.
        /// </value>
        /// <param name="key">The ids.</param>
        /// <returns>deliver value wastageScheme in entity format specific to the input ids.</returns>
        public CostConsumptionSchemeModel this[MaterialSchemeKey key]
        {
            get
            {
                // Get the costConsumption model
                CostConsumptionSchemeModel costConsumptionSchemeModel;
                // The cache is keyed by scheme id alone, across all blocks; a key whose id is
                // cached under another block returns that model.
                if (!_cache.TryGetValue(key.EntityID, out costConsumptionSchemeModel))
                {
                    // Get parent model
                    BlockModel parentModel = _dataModel.BlockCache[key.BlockKey];
                    // Load fills the cache with every scheme of the block, so one miss loads the
                    // whole block.
                    costConsumptionSchemeModel = Load(key, parentModel);
                }

                // Return costConsumption scheme
                return costConsumptionSchemeModel;
            }
        }

        /// <summary>
        /// Gets the <see cref="CostConsumptionSchemeModel"/> for the specified root identifier.
        /// </summary>
        /// <value>
        /// The <see cref="CostConsumptionSchemeModel"/>.
        /// </value>
        /// <param name="id">The root identifier.</param>
        /// <returns>deliver costConsumption scheme in entity format specific to the input id.</returns>
        public CostConsumptionSchemeModel this[Guid id]
        {
            get
            {
                // Get the costConsumption scheme model
                CostConsumptionSchemeModel costConsumptionSchemeModel;
                if (!_cache.TryGetValue(id, out costConsumptionSchemeModel))
                {
                    // Get parent model
                    MaterialSchemeKey key = _dataModel.DataHandle.FindMaterialSchemeKey(id);
                    // Resolving the id to a full key falls through to the key indexer, which
                    // caches a placeholder if the scheme is not found.
                    costConsumptionSchemeModel = this[key];
                }

                // Return costConsumption scheme
                return costConsumptionSchemeModel;
            }
        }

        #endregion Indexers

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CostConsumptionSchemeCache"/> class.
        /// </summary>
        /// <param name="dataModel">The data model.</param>
        internal CostConsumptionSchemeCache(DataModel dataModel)
        {
            _dataModel = dataModel;
            _cache = new Dictionary<Guid, CostConsumptionSchemeModel>();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Removes all items from this instance.
        /// </summary>
        internal void Clear()
        {
            _cache.Clear();
        }

        /// <summary>
        /// Loads the specified parent model.
        /// </summary>
        /// <param name="parentModel">The parent model.</param>
        private void Load(BlockModel parentModel)
        {
            if (!parentModel.IsValid)
            {
                return;
            }

            foreach (CostConsumptionSchemeHandle costConsumption in parentModel.Handle.CostConsumptionSchemeCollection)
            {
                // Schemes already cached, including placeholders, are kept; a placeholder is not
                // replaced by a handle-backed model here.
                if (!_cache.ContainsKey(costConsumption.Id))
                {
                    _cache.Add(costConsumption.Id, new CostConsumptionSchemeModel(costConsumption, parentModel));
                }
            }
        }

        /// <summary>
        /// Loads the scheme specified by scheme key and the parent model.
        /// </summary>
        /// <param name="key">The scheme key.</param>
        /// <param name="parentModel">The parent model.</param>
        /// <returns>The loaded model describing the scheme.</returns>
        private CostConsumptionSchemeModel Load(MaterialSchemeKey key, BlockModel parentModel)
        {
            // Load based on the parent model
            Load(parentModel);

            // Return the loaded object
            CostConsumptionSchemeModel costConsumptionSchemeModel;
            if (!_cache.TryGetValue(key.EntityID, out costConsumptionSchemeModel))
            {
                // Caches an invalid placeholder so a missing scheme is not searched for again;
                // Insert and Update remove it when the scheme is created.
                costConsumptionSchemeModel = new CostConsumptionSchemeModel(key, parentModel);
                _cache.Add(key.EntityID, costConsumptionSchemeModel);
            }

            return costConsumptionSchemeModel;
        }

        /// <summary>
        /// Finds the specified handle.
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <param name="parentModel">The parent model.</param>
        /// <returns>The model.</returns>
        public CostConsumptionSchemeModel Find(CostConsumptionSchemeHandle handle, BlockModel parentModel)
        {
            CostConsumptionSchemeModel model;
            if (!_cache.TryGetValue(handle.Id, out model))
            {
                // Load based on the parent model
                Load(parentModel);

                // Try again
                if (!_cache.TryGetValue(handle.Id, out model))
                {
                    // Provide a wrapper object for a recently created scheme
                    model = new CostConsumptionSchemeModel(handle, parentModel);
                    _cache.Add(handle.Id, model);
                }
            }

            return model;
        }

        /// <summary>
        /// Gets the costConsumption scheme ids by parent.
        /// </summary>
        /// <param name="idParent">The id parent.</param>
        /// <returns></returns>
        public IEnumerable<Guid> GetIdsByParent(Guid idParent)
        {
            // Find parent model
            BlockModel parentModel = _dataModel.BlockCache[idParent];

            // Load all schemes
            Load(parentModel);

            // Filters the shared cache by parent id because the cache holds schemes from every
            // block loaded so far.
            return from c in _cache.Values
                   where c.Parent.Id == idParent
                   select c.Id;
        }

        /// <summary>
        /// Gets the value wastage scheme models by parent.
        /// </summary>
        /// <param name="idParent">The id parent.</param>
        /// <returns></returns>
        public IEnumerable<CostConsumptionSchemeModel> GetByParent(Guid idParent)
        {
            // Find parent model
            BlockModel parentModel = _dataModel.BlockCache[idParent];

            // Load all schemes
            Load(parentModel);

            return from c in _cache.Values
                   where c.Parent.Id == idParent
                   select c;
        }

        /// <summary>
        /// Inserts the value wastageScheme for the specified valueWastageScheme entity.
        /// </summary>
        /// <param name="entity">The valueWastageScheme to be inserted.</param>
        /// <returns>A model for the newly inserted value wastageScheme.</returns>
        public CostConsumptionSchemeModel Insert(CostWastageScheme entity)
        {
            BlockModel costConsumptionBlock = _dataModel.BlockCache[entity.ConfigurationBlockID];
            // Loading first ensures an existing scheme is in the cache, so the duplicate check
            // below sees it.
            Load(costConsumptionBlock);

            CostConsumptionSchemeModel model;
            if (_cache.TryGetValue(entity.Id, out model))
            {
                if (model.IsValid)
                {
                    throw new ApplicationException("Insert failure: entity already exists.");
                }
                else
                {
                    // The placeholder is dropped because the private Insert adds with the same id
                    // and Add would throw.
                    _cache.Remove(entity.Id);
                }
            }

            return Insert(entity, costConsumptionBlock);
        }

        /// <summary>
        /// Updates the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        public CostConsumptionSchemeModel Update(CostWastageScheme entity)
        {
            BlockModel costConsumptionBlock = _dataModel.BlockCache[entity.ConfigurationBlockID];
            Load(costConsumptionBlock);

            // Find the specified model, insert if it doesn't exist
            CostConsumptionSchemeModel model;
            if (!_cache.TryGetValue(entity.Id, out model))
            {
                // A missing scheme is inserted instead, so Update never fails for an unknown id.
                return Insert(entity, costConsumptionBlock);
            }
            else if (!model.IsValid)
            {
                _cache.Remove(entity.Id);
                return Insert(entity, costConsumptionBlock);
            }

            // Just update the handle for the specified entity
            CostConsumptionSchemeHandle handle = model.Handle;
            // The handle is changed and the model cleared, so its entity is built again from the
            // new name, description and obsolete flag.
            handle.Description = entity.Description;
            handle.IsObsolete = entity.IsObsolete;
            handle.Name = entity.Name;

            model.Clear();

            return model;
        }

        /// <summary>
        /// Inserts the value wastageScheme for the specified valueWastageScheme entity.
        /// </summary>
        /// <param name="entity">The valueWastageScheme to be inserted.</param>
        /// <param name="parentModel">The parent model.</param>
        /// <returns>The new ValueWastageScheme model.</returns>
        private CostConsumptionSchemeModel Insert(CostWastageScheme entity, BlockModel parentModel)
        {
            // Insert the new ValueWastageScheme handle model
            CostConsumptionSchemeHandle scheme = new CostConsumptionSchemeHandle(entity.Id, entity.Name, entity.Description, entity.IsObsolete);
            // The handle joins the block's collection before the model is cached, matching the
            // rule cache's insert order.
            parentModel.Handle.CostConsumptionSchemeCollection.Add(scheme);

            // Provide a wrapper object for a recently created scheme
            CostConsumptionSchemeModel model = new CostConsumptionSchemeModel(entity, scheme, parentModel);
            _cache.Add(entity.Id, model);

            return model;
        }

        #endregion Methods
    }

}
