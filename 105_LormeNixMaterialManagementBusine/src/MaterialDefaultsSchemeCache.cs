using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessEntities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.MaterialManagement.BusinessModel
{
    /// <summary>
    /// Provides a collection of materialDefaultScheme models for entities of unit type "Material Default Scheme".
    /// </summary>
    public class MaterialDefaultsSchemeCache
    {
        #region Fields

        /// <summary>
        /// The data model.
        /// </summary>
        private readonly DataModel _dataModel;

        /// <summary>
        /// The cached <see cref="MaterialDefaultsSchemeModel"/> instances.
        /// </summary>
        private Dictionary<Guid, MaterialDefaultsSchemeModel> _cache;
        #endregion Fields

        #region Indexers

        /// <summary>
        /// Gets a material default scheme based on the specified scheme key.
        /// </summary>
        /// <param name="key">The scheme key.</param>
        /// <returns>
        /// delivers a <see cref="MaterialDefaultsSchemeModel"/> specified by the key
        /// </returns>
        public MaterialDefaultsSchemeModel this[TrussMaterialSchemeKey key]
        {
            get
            {
                // Get the materialDefault model
                MaterialDefaultsSchemeModel materialDefaultsSchemeModel;
                // The cache is keyed by scheme id alone, across all blocks.
                if (!_cache.TryGetValue(key.EntityID, out materialDefaultsSchemeModel))
                {
                    // Get parent model
                    BlockModel parentModel = _dataModel.BlockCache[key.BlockKey];
                    materialDefaultsSchemeModel = Load(key, parentModel);
                }

                // Return materialDefault scheme
                return materialDefaultsSchemeModel;
            }
        }

        #endregion Indexers

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MaterialDefaultsSchemeCache"/> class.
        /// </summary>
        /// <param name="dataModel">The data model.</param>
        internal MaterialDefaultsSchemeCache(DataModel dataModel)
        {
            _dataModel = dataModel;
            _cache = new Dictionary<Guid, MaterialDefaultsSchemeModel>();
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

            // Runs validation with save on every Load of a valid block, before its schemes are
            // cached, so each call to the indexer on a miss or GetByParent may save.
            DataModel.ValidateMaterialDefaultSchemesWithSave(_dataModel.DataHandle, parentModel.Handle);

            foreach (MaterialDefaultSchemeHandle materialDefault in parentModel.Handle.MaterialDefaultSchemeCollection)
            {
                // Schemes already cached, including placeholders, are kept.
                if (!_cache.ContainsKey(materialDefault.Id))
                {
                    _cache.Add(materialDefault.Id, new MaterialDefaultsSchemeModel(materialDefault, parentModel));
                }
            }
        }

        /// <summary>
        /// Loads the scheme specified by scheme key and the parent model.
        /// </summary>
        /// <param name="key">The scheme key.</param>
        /// <param name="parentModel">The parent model.</param>
        /// <returns>The loaded model describing the scheme.</returns>
        private MaterialDefaultsSchemeModel Load(TrussMaterialSchemeKey key, BlockModel parentModel)
        {
            // Load based on the parent model
            Load(parentModel);

            // Return the loaded object
            MaterialDefaultsSchemeModel materialDefaultsSchemeModel;
            if (!_cache.TryGetValue(key.EntityID, out materialDefaultsSchemeModel))
            {
                // Caches an invalid placeholder for a scheme not found in the block, so later
                // lookups do not reload.
                materialDefaultsSchemeModel = new MaterialDefaultsSchemeModel(key, parentModel);
                _cache.Add(key.EntityID, materialDefaultsSchemeModel);
            }

            return materialDefaultsSchemeModel;
        }

        /// <summary>
        /// Gets the material default scheme models by parent.
        /// </summary>
        /// <param name="idParent">The id parent.</param>
        /// <returns></returns>
        public IEnumerable<MaterialDefaultsSchemeModel> GetByParent(Guid idParent)
        {
            // Find parent model
            BlockModel parentModel = _dataModel.BlockCache[idParent];

            // Load all schemes
            Load(parentModel);

            // Filters the shared cache by parent because it holds schemes from every block loaded
            // so far; the query is lazy and reads the live dictionary.
            return from c in _cache.Values
                   where c.Parent.Id == idParent
                   select c;
        }
        #endregion Methods
    }
}
