using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessModel
{
    public class ConsiderListCache
    {
        private readonly DataModel _dataModel;

        private Dictionary<Guid, Dictionary<Guid, ConsiderListModel>> _cacheLookup; // block to (category, consider lists)
        private Dictionary<Guid, List<ConsiderListModel>> _apConsListMap;

        public ConsiderListModel this[ConsiderGroupKey key]
        {
            get
            {
                var cache = GetCache(key.BlockKey);
                ConsiderListModel model;
                if (!cache.TryGetValue(key.EntityID, out model))
                {
                    // A miss creates an unresolved model and caches it, so asking for an unknown
                    // id still returns a model whose IsValid is false.
                    BlockModel parent = _dataModel.BlockCache[key.BlockKey];
                    model = new ConsiderListModel(key, parent);
                    cache.Add(key.EntityID, model);
                }
                return model;
            }
        }

        internal ConsiderListCache(DataModel dataModel)
        {
            _dataModel = dataModel;
            _cacheLookup = new Dictionary<Guid, Dictionary<Guid, ConsiderListModel>>();
            _apConsListMap = new Dictionary<Guid, List<ConsiderListModel>>();
        }

        internal void Clear()
        {
            _cacheLookup.Clear();
            _apConsListMap.Clear();
        }

        internal void Refresh()
        {
            // The lookup is copied before the loop because removing or adding entries can touch
            // the dictionaries being walked.
            var enumeratedCacheLookup = _cacheLookup.ToList();
            foreach (var cachePair in enumeratedCacheLookup) // Each BlockModel has a cache of ConsiderListModels
            {
                var cache = cachePair.Value;
                var parentModel = _dataModel.BlockCache[cachePair.Key];
                var loadedCache = LoadCache(parentModel);

                var matchingIds = loadedCache.Keys.Intersect(cache.Keys).ToList();
                var mismatchedIds = loadedCache.Keys.Except(matchingIds).ToList();

                // we don't want to blow away the dictionary below, or lose references to the ConsiderLists because BlockModel needs them.
                // this happens if we move the considerListId from one block to another, we need to clean up the entities invalidate the other blockId.
                foreach (var considerListId in cache.Keys.Except(matchingIds).ToList())
                {
                    ConsiderListModel clModel;
                    if (cache.TryGetValue(considerListId, out clModel) && clModel.Entity != null)
                    {
                        // this happens when we move the considerListId from one block to another, we need to clean up the stale considerlist
                        RemoveEntityFromCache(cache, clModel.Entity);
                    }
                }

                // add the new ones to the existing dictionary.
                foreach (var considerListId in mismatchedIds)
                {
                    ConsiderListModel model;
                    if (loadedCache.TryGetValue(considerListId, out model))
                    {
                        AddModelToCache(cache, model);
                    }
                }

                // for the overlap, we will update the considerlists in the cache that we have already loaded, probably from open navigators.
                // maintain invariant, that the models exist in the cache as well as the pointer for BlockModel, which has its reference to child CLModels.
                foreach (var considerListId in matchingIds)
                {
                    ConsiderListModel clModel, cachedModel;
                    // Only models that already built an entity are updated; others will build
                    // fresh from the handle when first read.
                    if (cache.TryGetValue(considerListId, out clModel) && clModel.IsEntityCreated && loadedCache.TryGetValue(considerListId, out cachedModel))
                    {
                        if (clModel.Entity != null && cachedModel.Entity != null)
                        {   // copy the loaded values to the existing model so it is up to date
                            // Copies loaded values into the existing entity so holders of that
                            // entity see current data without swapping references.
                            ManagerBCHelper.DeepCopy(cachedModel.Entity, clModel.Entity, EntityCacheFactory.Instance.GetCache<ConsiderList>());
                        }
                    }
                }
            }
        }

        private void AddModelToCache(Dictionary<Guid, ConsiderListModel> cache, ConsiderListModel model)
        {
            // Throws if the id is already in this block cache; callers remove or check first.
            cache.Add(model.Id, model);

            List<ConsiderListModel> sortedCLList;
            if (_apConsListMap.TryGetValue(model.ApplicationCategoryID, out sortedCLList))
            {
                // Any older model with the same id is dropped from the category list so each id
                // appears there at most once.
                foreach (var clModelDupe in sortedCLList.Where(cl => cl.Id == model.Id).ToArray())
                {
                    sortedCLList.Remove(clModelDupe);
                }
            }
            else
            {
                sortedCLList = new List<ConsiderListModel>();
                _apConsListMap.Add(model.ApplicationCategoryID, sortedCLList);
            }
            sortedCLList.Add(model);
        }

        private void RemoveEntityFromCache(Dictionary<Guid, ConsiderListModel> cache, ConsiderList entity)
        {
            // Removal is keyed on the entity's own id and category, so the entity must carry the
            // same category as when the model was added.
            cache.Remove(entity.Id);

            List<ConsiderListModel> sortedCLList;
            if (_apConsListMap.TryGetValue(entity.ApplicationCategoryId, out sortedCLList))
            {
                foreach (var clModelDupe in sortedCLList.Where(cl => cl.Id == entity.Id).ToArray())
                {
                    sortedCLList.Remove(clModelDupe);
                }
                // Empty category lists are removed so a later lookup returns the empty sequence
                // instead of an empty list.
                if (sortedCLList.Count == 0)
                    _apConsListMap.Remove(entity.ApplicationCategoryId);
            }
        }

        private Dictionary<Guid, ConsiderListModel> GetCache(Guid idBlock)
        {
            Dictionary<Guid, ConsiderListModel> cache;
            if (!_cacheLookup.TryGetValue(idBlock, out cache))
            {
                BlockModel parentModel = _dataModel.BlockCache[idBlock];
                cache = LoadCache(parentModel);
                _cacheLookup.Add(parentModel.Id, cache);
            }
            return cache;
        }

        private Dictionary<Guid, ConsiderListModel> GetCache(BlockModel parentModel)
        {
            Dictionary<Guid, ConsiderListModel> cache;
            if (!_cacheLookup.TryGetValue(parentModel.Id, out cache))
            {
                cache = LoadCache(parentModel);
                _cacheLookup.Add(parentModel.Id, cache);
            }
            return cache;
        }

        private Dictionary<Guid, ConsiderListModel> LoadCache(BlockModel parentModel)
        {
            Dictionary<Guid, ConsiderListModel> cache = new Dictionary<Guid, ConsiderListModel>();
            if (parentModel.IsValid)
            {
                // sorting the collection by the category i.e. "Roof", "Roof - Alt 1", "Roof - Alt. 2",...
                // this is so we can assume that if someone adds a custom list with the same name it will go from the bottom up.
                List<Tuple<string, ConsiderGroupHandle>> sortedGroupKeys = new List<Tuple<string, ConsiderGroupHandle>>();
                foreach (var cgh in parentModel.Handle.ConsiderGroupCollection)
                {
                    ApplicationCategoryModel appCatModel = _dataModel.ApplicationCategoryCache[cgh.ApplicationCategoryID];
                    sortedGroupKeys.Add(new Tuple<string, ConsiderGroupHandle>(appCatModel.Name, cgh));
                }

                // Ordering by category name puts a base category before its alternates, so each
                // category list is filled base first.
                foreach (var cgKey in sortedGroupKeys.OrderBy(t => t.Item1).Select(t => t.Item2)) // order by so that the appCategory we get is "Roof" value and not "Roof - Alt. 1"
                {
                    AddModelToCache(cache, new ConsiderListModel(cgKey, parentModel));
                }

                // we need to take the consider lists that are overridden in their application category (DDT - Alt 1 has not custom list, while Alt 2's DDT has TrossTapeA)
                // since the material keys are sorted by MaterialCategory.Name, the material hashes are idential if an override is NOT present.
                HashSet<Guid> danglingAppCats = new HashSet<Guid>(_dataModel.ApplicationCategoryCache.GetParentApplicationCategories().Select(ac => ac.Id));
                List<ConsiderListModel> allModels = cache.Values.ToList();

                // Create map so we don't have to iterate allModels inside the allModels cycle
                Dictionary<string, List<ConsiderListModel>> nameToConsiderListModelMap = new Dictionary<string, List<ConsiderListModel>>();
                foreach(ConsiderListModel model in allModels)
                {
                    List<ConsiderListModel> cModel;
                    if (!nameToConsiderListModelMap.TryGetValue(model.Name, out cModel))
                    {
                        cModel = new List<ConsiderListModel>();
                        nameToConsiderListModelMap.Add(model.Name, cModel);
                    }
                    cModel.Add(model);
                }
                foreach (var model in allModels)
                {
                    List<ConsiderListModel> namesMatched;
                    // A parent list is merged only when another list in the block shares its name.
                    if (danglingAppCats.Contains(model.ApplicationCategoryID) && nameToConsiderListModelMap.TryGetValue(model.Name, out namesMatched) && namesMatched.Count > 1)
                    // if there exists another app cat
                    {
                        // this is an inefficient implementation. we collect all the children app cat ids first.
                        // we avoid this by checking for the parent = our model. however, we are stuck iterating through all the models in the cache.
                        // the app category cache is between 50 to 100 objects, so it shouldnt be that slow regardless.
                        HashSet<Guid> childAppCats = new HashSet<Guid>(_dataModel.ApplicationCategoryCache.GetChildren(model.ApplicationCategoryID).Select(ac => ac.Id));
                        // The parent's keys are replaced by the union of its same-named child
                        // lists' keys; the hash set drops duplicates, so children with keys {A, B}
                        // and {B, C} give the parent {A, B, C} in no guaranteed order.
                        if (childAppCats.Count > 0)
                        {
                            // if parent has children, we go through our list of all models and only flatten the  material ids of each child.
                            HashSet<MaterialKey> materialKeys = new HashSet<MaterialKey>(namesMatched.Where(x => childAppCats.Contains(x.ApplicationCategoryID)).SelectMany(x => x.MaterialKeys));
                            model.MaterialKeys = materialKeys;
                        }
                    }
                }
            }
            return cache;
        }

        public ConsiderListModel Find(ConsiderGroupHandle handle, BlockModel parentModel)
        {
            Dictionary<Guid, ConsiderListModel> cache = GetCache(parentModel);
            ConsiderListModel model;
            // Unlike the indexer, a miss builds the model straight from the given handle, so it
            // needs no later lookup.
            if (!cache.TryGetValue(handle.Id, out model))
            {
                model = new ConsiderListModel(handle, parentModel);
                cache.Add(handle.Id, model);
            }
            return model;
        }

        public IEnumerable<Guid> GetIdsByParent(Guid idParent)
        {
            return GetCache(idParent).Values.Select(c => c.Id);
        }

        public IEnumerable<MaterialKey> GetMaterialIdsInConsiderLists(Guid idBlock)
        {
            // Reads each handle's material list, so parent lists give their stored keys, not the
            // merged child keys.
            return GetCache(idBlock).Values.SelectMany(cl => cl.Handle.MaterialList);
        }

        public IEnumerable<Guid> GetIdsByApplicationCategory(Guid appCatId)
        {
            List<Guid> ids = new List<Guid>();

            // Loads the cache of every block as a side effect.
            foreach (var parentModel in _dataModel.BlockCache)
            {
                var cache = GetCache(parentModel);
                ids.AddRange(cache.Values.Where(c => c.ApplicationCategoryID == appCatId).Select(c => c.Id));
            }

            return ids;
        }

        public IEnumerable<ConsiderListModel> GetByBlock(Guid idBlock)
        {
            return GetCache(idBlock).Values.Where(cl => cl.IsValid);
        }

        public IEnumerable<ConsiderListModel> GetByApplicationCategory(Guid idBlock, Guid appCatId)
        {
            // The call fills the category map for this block before it is read.
            GetCache(idBlock); // loads family cache

            List<ConsiderListModel> sCLList;
            if (!_apConsListMap.TryGetValue(appCatId, out sCLList))
                return Enumerable.Empty<ConsiderListModel>();

            // The category map spans all blocks, so results are filtered to the requested block.
            return sCLList.Where(cl => (cl.IsValid && cl.Key.BlockKey == idBlock));
        }

        public bool IsConsiderListInApplicationCategory(Guid blockId, Guid appCatId, Guid considerListId)
        {
            var cache = GetCache(blockId);

            ConsiderListModel model;
            // A list with no material keys counts as not in the category.
            return cache.TryGetValue(considerListId, out model) && model.ApplicationCategoryID == appCatId && model.MaterialKeys.Any();
        }

        public bool IsValidConsiderListMaterial(Guid blockId, Guid appCatId, Guid considerListId, Guid materialId)
        {
            var cache = GetCache(blockId);

            ConsiderListModel model;
            return cache.TryGetValue(considerListId, out model) && model.ApplicationCategoryID == appCatId && model.MaterialKeys.Any(mk => mk.EntityID == materialId);
        }

        /// <summary>
        /// Returns true when another list in the block already has the name ignoring case, which is
        /// the opposite of what the name suggests; the list itself is excluded by id.
        /// </summary>
        public bool IsUniqueName(string name, Guid id, Guid idParent)
        {
            return GetCache(idParent).Values.Any(model => model.Id != id && String.Equals(model.Name, name, StringComparison.InvariantCultureIgnoreCase));
        }

        public ConsiderListModel Insert(ConsiderList entity)
        {
            BlockModel block = _dataModel.BlockCache[entity.ConfigurationBlocksID];
            var cache = GetCache(block);

            ConsiderListModel model;
            if (cache.TryGetValue(entity.Id, out model))
            {
                // A cached but unresolved model is replaced instead of raising, so inserting after
                // a delete or stale lookup succeeds.
                if (model.IsValid)
                    throw new ApplicationException("Insert failure: entity already exists.");

                RemoveEntityFromCache(cache, entity);
            }

            return Insert(cache, entity, block);
        }

        private ConsiderListModel Insert(Dictionary<Guid, ConsiderListModel> cache, ConsiderList entity, BlockModel parentModel)
        {
            ConsiderGroupHandle handle = new ConsiderGroupHandle(
                new ConsiderGroupKey(parentModel.Id, entity.Id), entity.Name, entity.ApplicationCategoryId,
                    entity.Materials.Select(m => ((IMaterialProduct)m).Key));
            // The handle is added to the block's collection before the model is built so later
            // Handle lookups by id find it.
            parentModel.Handle.ConsiderGroupCollection.Add(handle);

            ConsiderListModel model = new ConsiderListModel(entity, handle, parentModel);
            AddModelToCache(cache, model);
            return model;
        }

        public ConsiderListModel Update(ConsiderList entity)
        {
            BlockModel block = _dataModel.BlockCache[entity.ConfigurationBlocksID];
            var cache = GetCache(block);

            ConsiderListModel model;
            if (!cache.TryGetValue(entity.Id, out model))
            {
                return Insert(cache, entity, block);
            }

            // An unresolved cached model is rebuilt through Insert rather than updated in place.
            if (!model.IsValid)
            {
                RemoveEntityFromCache(cache, entity);
                return Insert(cache, entity, block);
            }

            // A null cost category is stored as an empty id, which list building reads as use the
            // block default.
            model.Handle.CostCategoryID = entity.MaterialCostCategoriesId ?? Guid.Empty;
            model.Handle.IsAutoManaged = entity.IsAutoManaged;
            model.Handle.IsDefault = entity.IsDefault;
            model.Handle.IsSealIncluded = entity.IsIncludedForSeals;
            model.Handle.MaterialList.Set(entity.Materials.Select(m => ((IMaterialProduct)m).Key));
            model.Handle.Name = entity.Name;

            return model;
        }

        public void Delete(ConsiderList entity)
        {
            BlockModel block = _dataModel.BlockCache[entity.ConfigurationBlocksID];
            var cache = GetCache(block);

            ConsiderListModel model;
            if (cache.TryGetValue(entity.Id, out model))
            {
                // The model is cleared first so any caller still holding it sees it as invalid.
                model.Clear();
                RemoveEntityFromCache(cache, entity);
            }

            // clean up the handle
            ConsiderGroupHandle handle = block.Handle.ConsiderGroupCollection.Find(entity.Id);
            if (handle != null)
            {
                block.Handle.ConsiderGroupCollection.Remove(handle);
            }
        }

        public ConsiderListModel GetParentConsiderList(Guid idBlock, string name, Guid appCatId)
        {
            ApplicationCategoryModel parentAppCatModel = _dataModel.ApplicationCategoryCache[appCatId];
            Guid idParentAppCat = parentAppCatModel.ParentApplicationCategoryID;
            if (idParentAppCat == Guid.Empty)
                return null;

            // Matches on exact, case-sensitive name within the parent category; returns null for a
            // top-level category or when no list matches.
            return GetCache(idBlock).Values.FirstOrDefault(cl => cl.ApplicationCategoryID == idParentAppCat && cl.Name == name);
        }
    }
}
