/*
 * Keeps one LengthConsumptionSchemeModel per scheme id for the whole DataModel and fills it lazily
 * from the scheme handles stored on each block. A cache miss in the indexers, in Find or in the
 * parent queries first loads every scheme handle of the owning block. Only when the id is not
 * among those handles is a detached model created. Insert and Update write to the block handle's
 * scheme collection and to the cache together, so the two stay in step. Each model finds its
 * handle and builds its business entity on demand, and Clear on a model makes it do both again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Materials.Common;

using BE = LormeNix.MaterialManagement.BusinessEntities.RoundingWastage;
using MA = LormeNix.Materials.ModelAccess;

namespace LormeNix.MaterialManagement.BusinessModel
{
    public class LengthConsumptionSchemeCache
    {
        private readonly DataModel _dataModel;
        /// <summary>
        /// Keyed by scheme entity id. Entries may be handle-less models created for ids the block
        /// did not list; they stay until Insert, Update or Clear removes them.
        /// </summary>
        private Dictionary<Guid, LengthConsumptionSchemeModel> _cache;

        public LengthConsumptionSchemeModel this[MaterialSchemeKey key]
        {
            get
            {
                LengthConsumptionSchemeModel me;
                // A miss goes through the block cache so that the whole block is loaded, not just
                // this one id.
                if (!_cache.TryGetValue(key.EntityID, out me))
                {
                    BlockModel parentModel = _dataModel.BlockCache[key.BlockKey];
                    me = Load(key, parentModel);
                }
                return me;
            }
        }
        public LengthConsumptionSchemeModel this[Guid id]
        {
            get
            {
                LengthConsumptionSchemeModel me;
                if (!_cache.TryGetValue(id, out me))
                {
                    // An id alone does not name its block, so the full key is looked up in the
                    // data handle first and the key indexer does the loading.
                    MaterialSchemeKey key = _dataModel.DataHandle.FindMaterialSchemeKey(id);
                    me = this[key];
                }
                return me;
            }
        }


        internal LengthConsumptionSchemeCache(DataModel dataModel)
        {
            _dataModel = dataModel;
            _cache = new Dictionary<Guid, LengthConsumptionSchemeModel>();
        }

        internal void Clear()
        {
            _cache.Clear();
        }

        void Load(BlockModel parentModel)
        {
            // An invalid block contributes no schemes, so lookups on it end in the detached model
            // built by the keyed Load.
            if (!parentModel.IsValid) return;

            foreach (var handle in parentModel.Handle.LengthConsumptionSchemeCollection)
            {
                // Existing entries win, so a model that was already handed out, cleared or updated
                // stays the one in the cache.
                if (!_cache.ContainsKey(handle.Id))
                {
                    _cache.Add(handle.Id, new LengthConsumptionSchemeModel(handle, parentModel));
                }
            }
        }
        LengthConsumptionSchemeModel Load(MaterialSchemeKey key, BlockModel parentModel)
        {
            // Loading the whole block first makes later lookups of sibling schemes plain cache
            // hits.
            Load(parentModel);

            LengthConsumptionSchemeModel me;
            if (!_cache.TryGetValue(key.EntityID, out me))
            {
                // The id is not among the block's handles, so the model is cached without a handle
                // and searches the block's collection on first use; its IsValid then depends on
                // what that search returns.
                me = new LengthConsumptionSchemeModel(key, parentModel);
                _cache.Add(key.EntityID, me);
            }

            return me;
        }

        /// <summary>
        /// Unlike the keyed path, a handle still missing after the load gets a model built directly
        /// around it, so no search in the block is needed.
        /// </summary>
        public LengthConsumptionSchemeModel Find(MA.LengthConsumptionSchemeHandle handle, BlockModel parentModel)
        {
            LengthConsumptionSchemeModel me;
            if (!_cache.TryGetValue(handle.Id, out me))
            {
                Load(parentModel);
                if (!_cache.TryGetValue(handle.Id, out me))
                {
                    me = new LengthConsumptionSchemeModel(handle, parentModel);
                    _cache.Add(handle.Id, me);
                }
            }
            return me;
        }

        public IEnumerable<Guid> GetIdsByParent(Guid idParent)
        {
            var parentModel = _dataModel.BlockCache[idParent];
            Load(parentModel);

            // The query is deferred: it reads the live cache when enumerated, and adding to the
            // cache during that enumeration makes the dictionary throw InvalidOperationException.
            return _cache.Values.Where(c => c.Parent.Id == idParent).Select(c => c.Id);
        }
        public IEnumerable<LengthConsumptionSchemeModel> GetByParent(Guid idParent)
        {
            var parentModel = _dataModel.BlockCache[idParent];
            Load(parentModel);

            return _cache.Values.Where(c => c.Parent.Id == idParent);
        }

        public LengthConsumptionSchemeModel Insert(BE.LengthRoundingWastageScheme entity)
        {
            var parentModel = _dataModel.BlockCache[entity.ConfigurationBlockID];
            Load(parentModel);

            LengthConsumptionSchemeModel me;
            // A cached but invalid model, such as a placeholder for an id that had no handle, is
            // dropped so the insert can replace it. A valid one means the id is already taken.
            if (_cache.TryGetValue(entity.Id, out me))
            {
                if (me.IsValid)
                {
                    throw new ApplicationException("Insert failure: entity already exists.");
                }
                _cache.Remove(entity.Id);
            }

            return Insert(entity, parentModel);
        }
        public LengthConsumptionSchemeModel Update(BE.LengthRoundingWastageScheme entity)
        {
            var parentModel = _dataModel.BlockCache[entity.ConfigurationBlockID];
            Load(parentModel);

            LengthConsumptionSchemeModel me;
            // Update works as an upsert: a missing or invalid model is replaced through Insert, so
            // callers need not check first that the scheme exists.
            if (!_cache.TryGetValue(entity.Id, out me))
            {
                return Insert(entity, parentModel);
            }
            if (!me.IsValid)
            {
                _cache.Remove(entity.Id);
                return Insert(entity, parentModel);
            }

            // Only name, description and obsolete flag are written back to the handle; the model
            // is cleared, so its entity is built again from them.
            var handle = me.Handle;

            handle.Description = entity.Description;
            handle.IsObsolete = entity.IsObsolete;
            handle.Name = entity.Name;
            me.Clear();

            return me;
        }

        LengthConsumptionSchemeModel Insert(BE.LengthRoundingWastageScheme entity, BlockModel parentModel)
        {
            // The handle joins the block's collection before the model is cached, so a later Load
            // over this block finds the id already cached and keeps this model.
            var handle = new MA.LengthConsumptionSchemeHandle(entity.Id, entity.Name, entity.Description, entity.IsObsolete);
            parentModel.Handle.LengthConsumptionSchemeCollection.Add(handle);
            LengthConsumptionSchemeModel me = new LengthConsumptionSchemeModel(entity, handle, parentModel);
            _cache.Add(entity.Id, me);
            return me;
        }
    }
    public class LengthConsumptionSchemeModel
    {
        private readonly MaterialSchemeKey _key;
        /// <summary>
        /// When set, _handle must be looked up again by Id in the parent block's collection on the
        /// next Handle read.
        /// </summary>
        private bool _refreshHandle;
       
        private readonly BlockModel _parent;
        private BE.LengthRoundingWastageScheme _entity;
        private MA.LengthConsumptionSchemeHandle _handle;

        public MaterialSchemeKey Key { get { return _key; } }
                
        public Guid Id { get { return _key.EntityID; } }

        public bool IsValid { get { return this.Handle != null; } }
        internal BlockModel Parent { get { return _parent; } }
        
        public BE.LengthRoundingWastageScheme Entity
        {
            get
            {
                if (_entity == null)
                {
                    // IsValid reads Handle, which fills _handle; CreateLengthRoundingWastageScheme
                    // relies on that because it reads the field directly.
                    if (!this.IsValid) return null;
                    CreateLengthRoundingWastageScheme();
                }
                return _entity;
            }
        }
        public MA.LengthConsumptionSchemeHandle Handle
        {
            get
            {
                if (_refreshHandle)
                {
                    // The flag is cleared before the parent check, so if the block is invalid
                    // Handle keeps returning null until Clear sets the flag again.
                    _refreshHandle = false;
                    if (!_parent.IsValid) return null;
                    _handle = _parent.Handle.LengthConsumptionSchemeCollection.Find(this.Id);
                }
                return _handle;
            }
        }


        internal LengthConsumptionSchemeModel(MaterialSchemeKey key, BlockModel parent)
        {
            _key = key;
            _parent = parent;

            _entity = null;
            _handle = null;
            _refreshHandle = true;
        }
        internal LengthConsumptionSchemeModel(BE.LengthRoundingWastageScheme entity, MA.LengthConsumptionSchemeHandle handle, BlockModel parent)
        {
            // The key is rebuilt from the block id, the length-wastage scheme type and the handle
            // id, so Id equals the handle id the cache is keyed by.
            _key = new MaterialSchemeKey(parent.Id, SchemeType.LengthWastage, handle.Id);
            _parent = parent;

            _entity = entity;
            _handle = handle;
            _refreshHandle = false;
        }
        internal LengthConsumptionSchemeModel(MA.LengthConsumptionSchemeHandle handle, BlockModel parent)
        {
            _key = new MaterialSchemeKey(parent.Id, SchemeType.LengthWastage, handle.Id);
            _parent = parent;

            _entity = null;
            _handle = handle;
            _refreshHandle = false;
        }

        /// <summary>
        /// Dropping both handle and entity means the next read finds the handle by Id in the block
        /// again and rebuilds the entity from it.
        /// </summary>
        internal void Clear()
        {
            _entity = null;
            _handle = null;
            _refreshHandle = true;
        }

        void CreateLengthRoundingWastageScheme()
        {
            var handle = _handle;

            // The entity gets an empty timestamp and only the handle's scalar fields. The block
            // entity is attached next, and Realize then passes this model to the rule cache of the
            // DataModel singleton.
            _entity = new BE.LengthRoundingWastageScheme(handle.Id, handle.Name, handle.Description, _parent.Id, handle.IsObsolete, LormeNix.Materials.Model.Timestamp.Empty);
            _entity.ConfigurationBlock = _parent.Entity;

            DataModel.Instance.LengthConsumptionRuleCache.Realize(this);
        }
    }
}
