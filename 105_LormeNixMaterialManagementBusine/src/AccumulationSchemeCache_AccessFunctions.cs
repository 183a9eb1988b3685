using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;

using LormeNix.MaterialManagement.BusinessEntities.Accumulation;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.MaterialManagement.BusinessModel
{
    public partial class AccumulationSchemeCache
    {
        /// <summary>
        /// Adds a model for each scheme handle of the block, keeping existing entries so models
        /// already handed out stay the same instances.
        /// </summary>
        private void Load(BlockModel parentModel)
        {
            foreach (AccumulationSchemeHandle asy in parentModel.Handle.AccumulationSchemeCollection)
            {
                if (!_cache.ContainsKey(asy.Id))
                {
                    _cache.Add(asy.Id, new AccumulationSchemeModel(asy, parentModel));
                }
            }
        }

        /// <summary>
        /// If the key is not among the block's handles, a model is still cached for it with a
        /// pending handle refresh; it reports IsValid false when no matching handle is found.
        /// </summary>
        private AccumulationSchemeModel Load(AccumulationSchemeKey key, BlockModel parentModel)
        {
            Load(parentModel);

            AccumulationSchemeModel m;
            if (!_cache.TryGetValue(key.EntityID, out m))
            {
                m = new AccumulationSchemeModel(key, parentModel);
                _cache.Add(key.EntityID, m);
            }
            return m;
        }

        /// <summary>
        /// Finds the specified handle.
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <param name="parentModel">The parent model.</param>
        /// <returns>AccumulationSchemeModel.</returns>
        public AccumulationSchemeModel Find(AccumulationSchemeHandle handle, BlockModel parentModel)
        {
            AccumulationSchemeModel m;
            if (!_cache.TryGetValue(handle.Id, out m))
            {
                // make sure all children are loaded
                Load(parentModel);

                // try once more since everything is now loaded
                if (!_cache.TryGetValue(handle.Id, out m))
                {
                // must need to load the model                
                    m = new AccumulationSchemeModel(handle, parentModel);
                    _cache.Add(handle.Id, m);
                }
            }
            return m;
        }

        // -- Accessor methods --
        /// <summary>
        /// Gets the accumulation scheme ids found by parent.
        /// </summary>
        /// <param name="idParent">The unique identifier for the block.</param>
        /// <returns>A set of IDs.</returns>
        public IEnumerable<Guid> GetIdsByParent(Guid idParent)
        {
            BlockModel parentModel = _dataModel.BlockCache[idParent];
            Load(parentModel);

            // The result is a lazy query over the live dictionary; enumerating it after another
            // load or insert reflects the changed cache.
            return _cache.Values.Where(c => c.Parent.Id == idParent).Select(c => c.Id);
        }

        public IEnumerable<AccumulationSchemeModel> GetByBlock(Guid idBlock)
        {
            BlockModel b = _dataModel.BlockCache[idBlock];
            Load(b);

            return _cache.Values.Where(c => c.Parent.Id == idBlock);
        }

        /// <summary>
        /// Persists the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>AccumulationSchemeModel.</returns>
        /// <exception cref="System.ApplicationException">Insert failure: entity already exists.</exception>
        public AccumulationSchemeModel Insert(AccumulationScheme entity)
        {
            // The block is resolved before anything else, so an unknown block fails before the
            // cache or handle collection changes.
            BlockModel block = _dataModel.BlockCache[entity.ConfigurationBlockID];

            // Make sure all children are loaded
            Load(block);

            AccumulationSchemeModel model;
            if (_cache.TryGetValue(entity.Id, out model))
            {
                // A cached model that lost its handle is treated as a placeholder and replaced;
                // only a model with a live handle blocks the insert.
                if (model.IsValid)
                {
                    throw new ApplicationException("Insert failure: entity already exists.");
                }
                _cache.Remove(entity.Id);
            }

            AccumulationSchemeHandle handle = new AccumulationSchemeHandle(
                entity.Id, entity.Name, entity.Description);

            // The new handle is added to the block before the model is cached, so a later handle
            // refresh on this model finds it in the block collection.
            block.Handle.AccumulationSchemeCollection.Add(handle);
            model = new AccumulationSchemeModel(entity, handle, block);
            _cache.Add(entity.Id, model);
            return model;
        }        

    }
}
