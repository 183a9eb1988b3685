/*
 * Caches MaterialCostCategoryModel objects in two levels: an outer dictionary keyed by block id,
 * each entry holding that block's cost categories keyed by their own id. A block's inner
 * dictionary is built from the block handle's cost category collection the first time any method
 * asks for that block. It stays until Clear empties the outer dictionary. Insert and the add path
 * of Update put the new handle into the block's collection as well as the inner dictionary. Delete
 * removes it from both when block and model are valid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Materials.Common;
using System.Globalization;

namespace LormeNix.MaterialManagement.BusinessModel
{
    public class MaterialCostCategoryCache
    {
        private readonly DataModel _dataModel;
        /// <summary>
        /// Outer key is the block id and inner key is the cost category id. Each inner dictionary
        /// is loaded from its block once and then edited in place.
        /// </summary>
        private Dictionary<System.Guid, Dictionary<System.Guid, MaterialCostCategoryModel>> _cacheLookup;

        public MaterialCostCategoryModel this[CostCategoryKey key]
        {
            get
            {
                Dictionary<System.Guid, MaterialCostCategoryModel> dataSet = GetCache(key.BlockKey);

                MaterialCostCategoryModel model;
                // A miss after loading the block builds a model from the key alone and caches it
                // in that block's set.
                if (!dataSet.TryGetValue(key.EntityID, out model))
                {
                    BlockModel block = _dataModel.BlockCache[key.BlockKey];
                    model = new MaterialCostCategoryModel(key, block);
                    dataSet.Add(key.EntityID, model);
                }

                return model;
            }
        }


        internal MaterialCostCategoryCache(DataModel dataModel)
        {
            _dataModel = dataModel;
            _cacheLookup = new Dictionary<Guid, Dictionary<Guid, MaterialCostCategoryModel>>();
        }

        internal void Clear()
        {
            _cacheLookup.Clear();
        }

        private Dictionary<Guid, MaterialCostCategoryModel> GetCache(Guid blockKey)
        {
            Dictionary<Guid, MaterialCostCategoryModel> dataSet;

            if (!_cacheLookup.TryGetValue(blockKey, out dataSet))
            {
                // The loaded set is stored under block.Id as returned by the block cache.
                BlockModel block = _dataModel.BlockCache[blockKey];

                dataSet = LoadCache(block);

                _cacheLookup.Add(block.Id, dataSet);
            }

            return dataSet;
        }


        private Dictionary<Guid, MaterialCostCategoryModel> GetCache(BlockModel parentModel)
        {
            Dictionary<Guid, MaterialCostCategoryModel> dataSet;

            if (!_cacheLookup.TryGetValue(parentModel.Id, out dataSet))
            {
                dataSet = LoadCache(parentModel);

                _cacheLookup.Add(parentModel.Id, dataSet);
            }

            return dataSet;
        }

        private Dictionary<Guid, MaterialCostCategoryModel> LoadCache(BlockModel parentModel)
        {
            Dictionary<Guid, MaterialCostCategoryModel> dataSet = new Dictionary<Guid, MaterialCostCategoryModel>();

            // An invalid block yields an empty set, which is still cached, so later calls don't
            // reload it until Clear. For duplicate handle ids the first one is kept.
            if (parentModel.IsValid)
            {
                foreach (CostCategoryHandle handle in parentModel.Handle.CostCategoryCollection)
                {
                    if (!dataSet.ContainsKey(handle.Id))
                        dataSet.Add(handle.Id, new MaterialCostCategoryModel(handle, parentModel));
                }
            }
            return dataSet;
        }

        public MaterialCostCategoryModel Find(CostCategoryHandle handle, BlockModel parentModel)
        {
            Dictionary<Guid, MaterialCostCategoryModel> dataSet = GetCache(parentModel);

            MaterialCostCategoryModel model;
            if (!dataSet.TryGetValue(handle.Id, out model))
            {
                model = new MaterialCostCategoryModel(handle, parentModel);
                dataSet.Add(handle.Id, model);
            }

            return model;
        }

        public bool IsNameUniqueInBlock(string name, System.Guid id, System.Guid idParent)
        {
            // True when another category in the block, with a different id, already has exactly
            // this name. The == operator compares ordinally and case-sensitively, so "Steel" and
            // "steel" do not match here, though they do in CreateMaterialCostCategory.
            return GetCache(idParent).Values.Any(model => ((model.Id != id) && (model.Name == name)));
        }

        public IEnumerable<MaterialCostCategoryModel> GetAll()
        {
            List<MaterialCostCategoryModel> result = new List<MaterialCostCategoryModel>();

            // Loads every configuration block's set, so after this call all blocks are cached. The
            // result is a separate list and includes invalid models.
            foreach (BlockHandle block in _dataModel.DataHandle.GetConfigurationBlocks())
            {
                BlockModel blockModel = _dataModel.BlockCache[block];
                Dictionary<Guid, MaterialCostCategoryModel> dataSet = GetCache(blockModel);
                result.AddRange(dataSet.Values);
            }

            return result;
        }

        public IEnumerable<MaterialCostCategoryModel> GetByParent(System.Guid idParent)
        {
            // Returns the live value collection of the block's inner dictionary, which changes as
            // the cache is edited.
            return GetCache(idParent).Values;
        }

        public MaterialCostCategoryModel GetDefaultCostCategory(System.Guid idBlock)
        {
            Dictionary<Guid, MaterialCostCategoryModel> dataSet = GetCache(idBlock);

            // Falls back to the first category by name when there is no default or the default is
            // invalid. For example, "Cast" marked default but invalid, plus "Alloy" and "Bronze",
            // gives "Alloy". An empty block gives null, and the fallback model can itself be
            // invalid.
            MaterialCostCategoryModel model = dataSet.Values.FirstOrDefault(mc => mc.IsDefault);

            if ((model == null) || !model.IsValid)
                model = dataSet.Values.OrderBy(x => x.Name).FirstOrDefault();

            return model;
        }

        public MaterialCostCategoryModel Insert(MaterialCostCategory entity)
        {
            BlockModel block = _dataModel.BlockCache[entity.ConfigurationBlockId];
            Dictionary<Guid, MaterialCostCategoryModel> dataSet = GetCache(block);

            MaterialCostCategoryModel model;
            // A valid existing category is returned without applying the entity; an invalid one is
            // removed and rebuilt from the entity.
            if (dataSet.TryGetValue(entity.Id, out model))
            {
                if (model.IsValid)
                    return model;

                dataSet.Remove(entity.Id);
            }

            CostCategoryHandle handle = new CostCategoryHandle(
                       entity.Id, entity.ConfigurationBlockId, entity.Name, entity.Description,
                       entity.Note, entity.IsDefault);

            block.Handle.CostCategoryCollection.Add(handle);
            model = new MaterialCostCategoryModel(entity, handle, block);
            dataSet.Add(entity.Id, model);
            return model;
        }

        public MaterialCostCategoryModel Update(MaterialCostCategory entity)
        {
            BlockModel block = _dataModel.BlockCache[entity.ConfigurationBlockId];
            Dictionary<Guid, MaterialCostCategoryModel> dataSet = GetCache(block);

            MaterialCostCategoryModel model;
            // An existing model is updated in place whatever its validity; a missing one is
            // created as in Insert, without any validity check.
            if (dataSet.TryGetValue(entity.Id, out model))
            {
                model.Update(entity);
            }
            else
            {
                CostCategoryHandle handle = new CostCategoryHandle(
                       entity.Id, entity.ConfigurationBlockId, entity.Name, entity.Description,
                       entity.Note, entity.IsDefault);

                block.Handle.CostCategoryCollection.Add(handle);
                model = new MaterialCostCategoryModel(entity, handle, block);
                dataSet.Add(entity.Id, model);
            }

            return model;
        }

        public void Delete(MaterialCostCategory entity)
        {
            BlockModel block = _dataModel.BlockCache[entity.ConfigurationBlockId];
            Dictionary<Guid, MaterialCostCategoryModel> dataSet = GetCache(block);

            MaterialCostCategoryModel model;
            if (dataSet.TryGetValue(entity.Id, out model))
            {
                // The handle is removed from the block only when both block and model are valid;
                // the cache entry is dropped in either case. An unknown id does nothing.
                if (block.IsValid && model.IsValid)
                    block.Handle.CostCategoryCollection.Remove(model.Handle);

                dataSet.Remove(entity.Id);
            }
        }
        
        public MaterialCostCategoryModel CreateMaterialCostCategory(BlockHandle block, string costCategoryName)
        {
            BlockModel blockModel = _dataModel.BlockCache[block.Id];
            Dictionary<Guid, MaterialCostCategoryModel> dataSet = GetCache(blockModel);

            // The name check ignores case using the current culture, unlike IsNameUniqueInBlock. A
            // clash throws before anything is created.
            if (dataSet.Values.Any(m => string.Compare(m.Name, costCategoryName, true, CultureInfo.CurrentCulture) == 0))
                throw new ApplicationException(string.Format("A cost category with the name {0} already exists.", costCategoryName));

            MaterialCostCategoryModel model = new MaterialCostCategoryModel(block.NewCostCategory(costCategoryName, DateTime.Today),
                blockModel);

            // Dictionary.Add throws if the new model's id is already cached in this block.
            dataSet.Add(model.Id, model);
            return model;
        }
    }
}
