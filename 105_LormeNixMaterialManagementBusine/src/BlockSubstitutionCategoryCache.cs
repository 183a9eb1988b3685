/*
 * Keeps one BlockSubstitutionCategoryModel per substitution group ID and fills the dictionary one
 * block at a time from that block's handle SubstitutionGroupCollection. A lookup by key, or by
 * bare ID, resolves the parent through the shared DataModel's BlockCache. A miss loads every group
 * of that block at once, so later lookups for sibling groups are served from the dictionary. When
 * the requested ID is not in the block's collection, a model is still built from the key and
 * stored, and that model decides its own validity when it looks up its handle. Insert adds a new
 * handle to the block's collection and caches its model.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BE = LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.MaterialManagement.BusinessModel
{
    // Represents a cache of BlockSubstitutionCategoryModels. These are held by blocks.
    public class BlockSubstitutionCategoryCache
    {
        #region Fields
        private readonly DataModel _dataModel;
        /// <summary>
        /// Keyed by the substitution group ID alone (the key's EntityID), not by block, so each ID
        /// maps to a single model.
        /// </summary>
        private Dictionary<Guid, BlockSubstitutionCategoryModel> _cache;
        #endregion

        #region Properties
        public BlockSubstitutionCategoryModel this[SubstitutionGroupKey key]
        {
            get
            {
                BlockSubstitutionCategoryModel model;
                // On a miss the parent block is fetched from DataModel.BlockCache first, because
                // loading works per block.
                if (!_cache.TryGetValue(key.EntityID, out model))
                {
                    var parentModel = _dataModel.BlockCache[key.BlockKey];
                    model = Load(key, parentModel);
                }
                return model;
            }
        }

        // Get handle
        public BlockSubstitutionCategoryModel this[Guid id]
        {
            get
            {
                BlockSubstitutionCategoryModel model;
                if (!_cache.TryGetValue(id, out model))
                {
                    // Only the ID is known here, so the data handle supplies the full key with its
                    // block, and resolution continues through the key indexer above.
                    SubstitutionGroupKey key = _dataModel.DataHandle.FindSubstitutionGroupKey(id);
                    model = this[key];
                }

                return model;
            }
        }
        #endregion



        #region Constructors

        internal BlockSubstitutionCategoryCache(DataModel dataModel)
        {
            _dataModel = dataModel;
            _cache = new Dictionary<Guid, BlockSubstitutionCategoryModel>();
        }

        #endregion

        #region Methods

        internal void Clear()
        {
            _cache.Clear();
        }

        // Loads all substitution groups for a block. Does nothing if already loaded.
        // Throws an exception if parent does not exist.
        private void Load(BlockModel parentModel)
        {
            foreach(var handle in parentModel.Handle.SubstitutionGroupCollection)
            {
                // Existing entries are never replaced, so a repeated load of the same block adds
                // nothing and keeps earlier model instances.
                if (!_cache.ContainsKey(handle.Id))
                    _cache.Add(handle.Id, new BlockSubstitutionCategoryModel(handle, parentModel));
            }
        }

        // Finds a substitution group. Loads all for this block if not in store yet.
        // Throws an exception if parent does not exist.
        private BlockSubstitutionCategoryModel Load(SubstitutionGroupKey key, BlockModel parentModel)
        {
            // The whole block is loaded first, so the lookup below finds any group present in the
            // block's handle collection.
            Load(parentModel);


            BlockSubstitutionCategoryModel model;
            if (!_cache.TryGetValue(key.EntityID, out model))
            {
                // The ID is not in the block's collection. The model built from the key alone has
                // no handle yet, and its IsValid is decided by its own lookup on first access.
                model = new BlockSubstitutionCategoryModel(key, parentModel);
                _cache.Add(key.EntityID, model);
            }
            return model;
        }

        public BlockSubstitutionCategoryModel Find(SubstitutionGroupHandle handle, BlockModel parentModel)
        {
            BlockSubstitutionCategoryModel model;
            if (!_cache.TryGetValue(handle.Id, out model))
            {
                Load(parentModel);

                // Try again
                if (!_cache.TryGetValue(handle.Id, out model))
                {
                    // Reached only when the block's collection does not list this handle's ID. The
                    // model is then built directly from the given handle, so it is valid at once.
                    model = new BlockSubstitutionCategoryModel(handle, parentModel);
                    _cache.Add(handle.Id, model);
                }
            }
            return model;
        }

        // Get IDs of substitution groups belonging to a configuration block.
        public IEnumerable<Guid> GetIdsByParent(Guid idParent)
        {
            var parentModel = _dataModel.BlockCache[idParent];
            Load(parentModel);      // Ensure that _cache.Values contains all category models
        
           // The query is deferred, so the filter runs when the caller enumerates it and sees the
           // dictionary as it is at that moment.
           return _cache.Values
                  .Where(c => c.Parent.Id == idParent)
                  .Select(c => c.Id);
        }

        // Get substitution group belonging to a configuration block.
        public IEnumerable<BlockSubstitutionCategoryModel> GetByParent(Guid idParent)
        {
            var parentModel = _dataModel.BlockCache[idParent];
            Load(parentModel);      // Ensure that _cache.Values contains all category models
            return _cache.Values
                .Where(c => c.Parent.Id == idParent);
        }
        #endregion

        public BlockSubstitutionCategoryModel Insert(BE.BlockSubstitutionCategory entity)
        {
            if (_cache.TryGetValue(entity.Id, out BlockSubstitutionCategoryModel model))
            {
                // A valid existing model means the ID is live in its block, so a second insert is
                // refused. An invalid one is removed so that the Add below does not hit a
                // duplicate key.
                if (model.IsValid)
                    throw new ApplicationException("Insert failure: entity already exists.");

                _cache.Remove(entity.Id);
            }

            // Get the substitution group
            var groupModel = _dataModel.SubstitutionCategoryCache[entity.SubstitutionCategoriesId];
            // The category record copies only the ID and name of the cached substitution category.
            // The handle pairs that record with the new entity's ID and IsCheckStock flag.
            var substitutionCategory = new SubstitutionCategory(groupModel.Id,
                                                                groupModel.Name);

            var groupHandle = new SubstitutionGroupHandle(
                                                            entity.Id,
                                                            substitutionCategory,
                                                            entity.IsCheckStock
                                                        );

            // Add to collection
            var blockModel = _dataModel.BlockCache[entity.ConfigurationBlockId];
            // Adding the handle to the block's collection lets a later handle refresh, for example
            // after a Clear, find this group through the block.
            blockModel.Handle.SubstitutionGroupCollection.Add(groupHandle);

            // Create the model
            model = new BlockSubstitutionCategoryModel(entity, groupHandle, blockModel);

            // Add to cache
            _cache.Add(entity.Id, model);
            return model;
        }
    }
}
