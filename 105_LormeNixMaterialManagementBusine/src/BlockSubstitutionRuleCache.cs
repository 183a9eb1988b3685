/*
 * Caches BlockSubstitutionRuleModel objects in one flat dictionary keyed by rule id, filling it
 * one parent substitution category at a time. A miss resolves the parent through the DataModel's
 * BlockSubstitutionCategoryCache and loads all of that parent's rules. Only if the rule is still
 * absent is a standalone model created. The id indexer first asks the data handle for the rule's
 * full key and then defers to the key indexer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Materials;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;

using LormeNix.MaterialManagement.BusinessEntities;

namespace LormeNix.MaterialManagement.BusinessModel
{
    public class BlockSubstitutionRuleCache
    {
        private readonly DataModel _dataModel;
        private Dictionary<System.Guid, BlockSubstitutionRuleModel> _cache;

        public BlockSubstitutionRuleModel this[SubstitutionOrderKey key]
        {
            get
            {
                BlockSubstitutionRuleModel model;

                if (!_cache.TryGetValue(key.EntityID, out model))
                {
                    BlockSubstitutionCategoryModel parentModel = _dataModel.BlockSubstitutionCategoryCache[key.SubstitutionGroupKey];
                    Load(parentModel);
                    // Re-checked after Load, because loading the parent can bring in the requested
                    // rule. The model built from the key alone is the fallback and is cached so
                    // repeat lookups return it.
                    if (!_cache.TryGetValue(key.EntityID, out model))
                    {
                        model = new BlockSubstitutionRuleModel(key, parentModel);
                        _cache.Add(key.EntityID, model);
                    }
                }

                return model;
            }
        }

        public BlockSubstitutionRuleModel this[System.Guid id]
        {
            get
            {
                BlockSubstitutionRuleModel model;


                if (!_cache.TryGetValue(id, out model))
                {
                    // The full key supplies the parent group, which the key indexer needs to load
                    // the rule's siblings.
                    SubstitutionOrderKey key = _dataModel.DataHandle.FindSubstitutionOrderKey(id);
                    model = this[key];
                }

                return model;
            }
        }


        internal BlockSubstitutionRuleCache(DataModel dataModel)
        {
            _dataModel = dataModel;
            _cache = new Dictionary<System.Guid, BlockSubstitutionRuleModel>();
        }

        internal void Clear()
        {
            // Unlike the category caches, this empties the existing dictionary instead of dropping
            // it, so no rebuild step is needed.
            _cache.Clear();
        }

        private void Load(BlockSubstitutionCategoryModel parentModel)
        {
            // An invalid parent loads nothing. Rules already cached are skipped, so existing model
            // instances are kept.
            if (parentModel.IsValid)
            {
                foreach (SubstitutionOrderHandle handle in parentModel.Handle.SubstitutionOrderCollection)
                {
                    if (!_cache.ContainsKey(handle.Id))
                        _cache.Add(handle.Id, new BlockSubstitutionRuleModel(handle, parentModel));
                }
            }
        }

        public BlockSubstitutionRuleModel Find(SubstitutionOrderHandle handle, BlockSubstitutionCategoryModel parentModel)
        {
            BlockSubstitutionRuleModel model;

            if (!_cache.TryGetValue(handle.Id, out model))
            {
                Load(parentModel);
                if (!_cache.TryGetValue(handle.Id, out model))
                {
                    model = new BlockSubstitutionRuleModel(handle, parentModel);
                    _cache.Add(handle.Id, model);
                }
            }

            return model;
        }

        public IEnumerable<System.Guid> GetIdsByParent(System.Guid idParent)
        {
            BlockSubstitutionCategoryModel parentModel = _dataModel.BlockSubstitutionCategoryCache[idParent];
            Load(parentModel);
            // Filters on the group key's EntityID only. The query is deferred, so it reads _cache
            // when enumerated and fails if the cache is added to meanwhile.
            return _cache.Values.Where(d => d.Key.SubstitutionGroupKey.EntityID == idParent).Select(d => d.Id);
        }

        public IEnumerable<BlockSubstitutionRuleModel> GetByParent(BlockSubstitutionCategory parentEntity)
        {
            // The key is built from the entity's configuration block id and its own id, the form
            // the category cache indexer takes.
            SubstitutionGroupKey parentKey = new SubstitutionGroupKey(parentEntity.ConfigurationBlockId, parentEntity.Id);
            BlockSubstitutionCategoryModel parentModel = _dataModel.BlockSubstitutionCategoryCache[parentKey];

            Load(parentModel);

            return _cache.Values.Where(d => d.Key.SubstitutionGroupKey.EntityID == parentKey.EntityID);
        }
    }
}
