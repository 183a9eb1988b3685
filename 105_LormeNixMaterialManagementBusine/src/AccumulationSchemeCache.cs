/*
 * Caches accumulation scheme models by entity ID for one in-memory data model and loads them
 * lazily from the scheme collection of their parent block. Both indexers check the dictionary
 * first. On a miss, the key indexer resolves the block through the data model's block cache and
 * loads every scheme of that block. The Guid indexer first asks the data handle for the full key
 * and then defers to the key indexer.
 */
using System;
using System.Collections.Generic;

using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.MaterialManagement.BusinessModel
{
    /// <summary>
    /// Wraps the loading of accumulation schemes and rules into historical objects
    /// for this in memory session and providing accessors.
    /// </summary>
    public partial class AccumulationSchemeCache
    {
        #region Fields

        private readonly DataModel _dataModel;

        // cache of accumulation schemes
        private Dictionary<Guid, AccumulationSchemeModel> _cache;

        #endregion

        #region Properties

        public AccumulationSchemeModel this[AccumulationSchemeKey key]
        {
            get
            {               
                AccumulationSchemeModel m;
                if (! _cache.TryGetValue(key.EntityID, out m))
                {
                    BlockModel b = _dataModel.BlockCache[key.BlockKey];
                    // Load adds a model for every scheme of the block. If the key is still not
                    // among them, it caches a model built from the key alone, whose handle is
                    // looked up on first use, so a miss still returns a cached model that may
                    // report IsValid as false.
                    m = Load(key, b);
                }
                return m;
            }
        }

        public AccumulationSchemeModel this[Guid id]
        {
            get
            {
                AccumulationSchemeModel m;
                if (! _cache.TryGetValue(id, out m))
                {
                    AccumulationSchemeKey key = _dataModel.DataHandle.FindAccumulationSchemeKey(id);
                    m = this[key];
                }
                return m;
            }
        }

        #endregion

        #region Construction

        internal AccumulationSchemeCache(DataModel dataModel)
        {
            _dataModel = dataModel;
            _cache = new Dictionary<Guid, AccumulationSchemeModel>();
        }

        #endregion

        #region Functions

        /// <summary>
        /// Only the dictionary is emptied; models already handed out keep their own entity and
        /// handle.
        /// </summary>
        internal void Clear()
        {
            _cache.Clear();
        }
        #endregion
    }
}
