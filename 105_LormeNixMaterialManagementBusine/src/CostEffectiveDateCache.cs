/*
 * Keeps a two-level lookup of CostEffectiveDateModel objects: the outer dictionary is keyed by
 * cost category id and each inner one by effective date id. An inner dictionary is built the first
 * time its category is touched, filled from the category handle's EffectiveDateCollection when the
 * category is valid, and kept until Clear. Lookups by key or handle create and store a model on a
 * miss, so they do not return null. Insert and Delete change the inner dictionary and the parent
 * handle's EffectiveDateCollection together. Id-based queries first resolve the parent key through
 * DataHandle.FindCostCategoryKey.
 */
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessModel.Cache;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Materials.ModelAccess;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.MaterialManagement.BusinessModel
{
    /// <summary>
    /// Cache reference for fast look up of CostEffectiveDate items.
    /// </summary>
    public class CostEffectiveDateCache
    {
        private readonly DataModel _dataModel;
        /// <summary>
        /// Outer key is the cost category id and inner key the effective date id; an inner
        /// dictionary stays until Clear.
        /// </summary>
        private Dictionary<Guid, Dictionary<Guid, CostEffectiveDateModel>> _cacheLookup;
        #region Properties

        /// <summary>
        /// Gets the <see cref="CostEffectiveDateModel"/> with the specified key.
        /// </summary>
        public CostEffectiveDateModel this[EffectiveDateKey key]
        {
            get
            {
                // Loading the category's dictionary first means a model built from the handle
                // collection is found before a new one is made.
                var effectiveDateDictionary = GetCache(key.CostCategoryKey);
                if (!effectiveDateDictionary.TryGetValue(key.EntityID, out var item))
                {
                    // A miss yields a model built from the key alone; its handle is looked up in
                    // the parent on first use and is null if the parent has no date with this id.
                    var costCategoryModel = _dataModel.MaterialCostCategoryCache[key.CostCategoryKey];
                    item = new CostEffectiveDateModel(key, costCategoryModel);
                    effectiveDateDictionary.Add(key.EntityID, item);
                }
                return item;
            }
        }

        #endregion Properties

        internal CostEffectiveDateCache(DataModel dataModel)
        {
            _dataModel = dataModel;
            _cacheLookup = new Dictionary<Guid, Dictionary<Guid, CostEffectiveDateModel>>();
        }

        internal void Clear()
        {
            // Only the dictionaries are dropped; the cached models are not cleared, so models
            // already handed out keep their state.
            _cacheLookup.Clear();
        }

        /// <summary>
        /// Used by key- and id-based callers; the category model is fetched from
        /// MaterialCostCategoryCache only when the category is not cached yet.
        /// </summary>
        private Dictionary<Guid, CostEffectiveDateModel> GetCache(CostCategoryKey costCategoryKey)
        {
            if (!_cacheLookup.TryGetValue(costCategoryKey.EntityID, out var itemDictionary))
            {
                var costCategoryModel = _dataModel.MaterialCostCategoryCache[costCategoryKey];
                itemDictionary = LoadCache(costCategoryModel);
                _cacheLookup.Add(costCategoryModel.Id, itemDictionary);
            }
            return itemDictionary;
        }

        /// <summary>
        /// Used by callers that already hold the category model, so no category lookup is needed.
        /// </summary>
        private Dictionary<Guid, CostEffectiveDateModel> GetCache(MaterialCostCategoryModel parentModel)
        {
            if (!_cacheLookup.TryGetValue(parentModel.Id, out var itemDictionary))
            {
                itemDictionary = LoadCache(parentModel);
                _cacheLookup.Add(parentModel.Id, itemDictionary);
            }
            return itemDictionary;
        }

        private Dictionary<Guid, CostEffectiveDateModel> LoadCache(MaterialCostCategoryModel parentModel)
        {
            var result = new Dictionary<Guid, CostEffectiveDateModel>();
            // An invalid parent yields an empty dictionary, which is still stored by the callers,
            // so later lookups do not reload it.
            if (parentModel.IsValid)
            {
                foreach (var handle in parentModel.Handle.EffectiveDateCollection)
                {
                    // When the collection holds two handles with the same id, the first one is
                    // kept.
                    if (!result.ContainsKey(handle.Id))
                    {
                        result.Add(handle.Id, new CostEffectiveDateModel(handle, parentModel));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Finds the model corresponding to the specified handle
        /// </summary>
        public CostEffectiveDateModel Find(EffectiveDateHandle handle, MaterialCostCategoryModel parentModel)
        {
            var itemCache = GetCache(parentModel);
            // A handle not in the dictionary is wrapped and stored, so later lookups by the same
            // id return this same model.
            if (!itemCache.TryGetValue(handle.Id, out var item))
            {
                item = new CostEffectiveDateModel(handle, parentModel);
                itemCache.Add(handle.Id, item);
            }
            return item;
        }

        /// <summary>
        /// Returns all CostEffectiveDateItem Ids whose parent id matches the specified parameter.
        /// </summary>
        public IEnumerable<Guid> GetIdsByParent(Guid idParent)
        {
            var costCategoryKey = _dataModel.DataHandle.FindCostCategoryKey(idParent);
            // The Select is deferred, so ids are read from the dictionary when the caller
            // enumerates, not when this method returns.
            return GetCache(costCategoryKey).Values.Select(d => d.Id);
        }

        /// <summary>
        /// Gets the dates.
        /// </summary>
        public IEnumerable<DateTime> GetDates(Guid idParent)
        {
            var costCategoryKey = _dataModel.DataHandle.FindCostCategoryKey(idParent);
            // Each DateTime is read through the model's Handle, so enumerating may trigger handle
            // lookups in the parent.
            return GetCache(costCategoryKey).Values.Select(d => d.DateTime);
        }

        public IEnumerable<CostEffectiveDateModel> GetEffectiveDates(Guid parentId)
        {
            var costCategoryKey = _dataModel.DataHandle.FindCostCategoryKey(parentId);
            // Returns the dictionary's live Values view, so later inserts and deletes for this
            // category show through it.
            return GetCache(costCategoryKey).Values;
        }

        /// <summary>
        /// Inserts specified effective date into the collection
        /// </summary>
        public CostEffectiveDateModel Insert(CostEffectiveDate entity)
        {
            // The parent key comes from the entity's attached MaterialCostCategory, so that
            // reference must be set.
            var parentKey = new CostCategoryKey(entity.MaterialCostCategory.ConfigurationBlockId, entity.MaterialCostCategoryId);
            var parentModel = _dataModel.MaterialCostCategoryCache[parentKey];
            var itemCache = GetCache(parentModel);
            // A valid cached model with this id makes the insert throw; an invalid one, such as
            // one whose handle is gone, is dropped and replaced.
            if (itemCache.TryGetValue(entity.Id, out var item))
            {
                if (item.IsValid)
                    throw new ApplicationException("Insert failure: entity already exists.");

                itemCache.Remove(entity.Id);
            }

            // create and insert model equivalent of the entity.
            var handle = new EffectiveDateHandle(new EffectiveDateKey(parentKey, entity.Id), entity.EffectiveDate);
            // When the parent is invalid, the new handle is not added to any collection and lives
            // only in the returned model.
            if (parentModel.IsValid)
                parentModel.Handle.EffectiveDateCollection.Add(handle);

            // This constructor takes the entity and handle directly, so the model's Entity and
            // DateTime need no lookup.
            item = new CostEffectiveDateModel(entity, handle, parentModel);
            itemCache.Add(entity.Id, item);
            return item;
        }

        /// <summary>
        /// Insert the specified item
        /// </summary>
        public CostEffectiveDateModel Insert(EffectiveDateHandle handle)
        {
            var parentModel = _dataModel.MaterialCostCategoryCache[handle.Key.CostCategoryKey];
            var itemCache = GetCache(parentModel);
            // Unlike the entity overload, any cached model with this id is replaced, valid or not.
            if (itemCache.TryGetValue(handle.Id, out var item))
            {
                itemCache.Remove(handle.Id);
            }

            if (parentModel.IsValid)
                parentModel.Handle.EffectiveDateCollection.Add(handle);

            item = new CostEffectiveDateModel(handle, parentModel);
            itemCache.Add(handle.Id, item);
            return item;
        }

        /// <summary>
        /// Deletes specified effective date from the collection
        /// </summary>
        public void Delete(CostEffectiveDate entity)
        {
            var parentKey = new CostCategoryKey(entity.MaterialCostCategory.ConfigurationBlockId, entity.MaterialCostCategoryId);
            var parentModel = _dataModel.MaterialCostCategoryCache[parentKey];
            var itemCache = GetCache(parentModel);
            // Because GetCache fills from the handle collection, a miss here means neither the
            // collection nor an earlier insert knows this id.
            if (!itemCache.TryGetValue(entity.Id, out var item))
            {
                throw new ApplicationException("Delete failure: entity does not exist.");
            }

            // The handle is removed from the parent's collection only when both parent and model
            // are valid.
            if (parentModel.IsValid && item.IsValid)
                parentModel.Handle.EffectiveDateCollection.Remove(item.Handle);

            // After Clear the model looks up its handle again by id; since it was just removed,
            // Handle becomes null and holders see IsValid as false.
            item.Clear();
            itemCache.Remove(entity.Id);
        }

        /// <summary>
        /// Creates single effective date cache for current dated cost model parent
        /// </summary>
        public void CreateCostEffectiveDateCache(MaterialCostCategoryModel costCategoryModel)
        {
            var costEffectiveDates = GetCache(costCategoryModel);
            // match the closest date
            var utcCostDate = DateTime.UtcNow.Date;
            // Picks the date nearest to today's UTC date in either direction; with one date nine
            // days before and one five days after, the later one wins. Ties keep dictionary order,
            // and First throws when the category has no dates.
            var effectiveDate =
                costEffectiveDates.Values.OrderBy(x => Math.Abs((utcCostDate - x.DateTime).TotalSeconds)).First()
                    .Entity;
            // Entity returns null for an invalid model, in which case null is added.
            costCategoryModel.Entity.CostEffectiveDates.Add(effectiveDate);
        }

        public EffectiveDateKey BuildEffectiveDateKey(CostEffectiveDate entity)
        {
            // Uses the category attached to the entity when present; otherwise the key is resolved
            // from the entity id by DataHandle.
            var key = entity.MaterialCostCategory != null
                ? new EffectiveDateKey(new CostCategoryKey(entity.MaterialCostCategory.ConfigurationBlockId, entity.MaterialCostCategory.Id), entity.Id)
                : _dataModel.DataHandle.FindEffectiveDateKey(entity.Id);

            return key;
        }
    }

}
