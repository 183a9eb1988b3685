/*
 * Caches MaterialCategoryModel objects by id over the data handle's material category collection,
 * building the table lazily and dropping it on Clear. Lookups by id or handle create and cache a
 * model on a miss. The aggregate product type id is the exception and is answered by the aggregate
 * material cache. Insert writes new user-defined categories into both the data handle's collection
 * and the table, so a rebuild after Clear still finds them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Materials.ModelAccess;
using MaterialCategory = LormeNix.MaterialManagement.BusinessEntities.MaterialCategory;

namespace LormeNix.MaterialManagement.BusinessModel
{
    public class MaterialCategoryCache : IEnumerable<MaterialCategoryModel>
    {
        private readonly DataModel _dataModel;
        private Dictionary<System.Guid, MaterialCategoryModel> _table;

        internal Dictionary<System.Guid, MaterialCategoryModel> Table
        {
            get
            {
                if (_table == null)
                {
                    // One model per handle in the collection; ToDictionary throws if two handles
                    // share an id.
                    _table = _dataModel.DataHandle.MaterialCategoryCollection.ToDictionary(h => h.Id, h => new MaterialCategoryModel(h, _dataModel));
                }

                return _table;
            }
        }

        public MaterialCategoryModel this[System.Guid id]
        {
            get
            {
                MaterialCategoryModel model;
                if (!Table.TryGetValue(id, out model))
                {
                    // The aggregate category is returned without being stored here, so TryGetValue
                    // and enumeration do not see it.
                    if (id == AggregateProduct.TypeId)
                    {
                        return _dataModel.AggregateMaterialCache.AggregateMaterialCategoryModel;
                    }
                    model = new MaterialCategoryModel(id, _dataModel);
                    _table.Add(id, model);
                }
                return model;
            }
        }

        public MaterialCategoryModel this[MaterialCategoryHandle handle]
        {
            get
            {
                MaterialCategoryModel model;
                if (!Table.TryGetValue(handle.Id, out model))
                {
                    model = new MaterialCategoryModel(handle, _dataModel);
                    _table.Add(handle.Id, model);
                }
                return model;
            }
        }


        internal MaterialCategoryCache(DataModel dataModel)
        {
            _dataModel = dataModel;
            _table = null;
        }

        internal void Clear()
        {
            _table = null;
        }

        public IEnumerable<MaterialModel> GetAllInventoryMaterials()
        {
            List<MaterialModel> dataSet = new List<MaterialModel>();
            // Blocks are copied once so the block cache is not re-enumerated for each category.
            // Every category is paired with every block: 3 categories and 2 blocks give 6
            // GetInventoryMaterials calls. Results are concatenated without removing duplicates.
            List<BlockModel> blockSet = Enumerable.ToList<BlockModel>(_dataModel.BlockCache);

            foreach (MaterialCategoryModel matCat in Table.Values)
            {
                foreach (BlockModel block in blockSet)
                {
                    dataSet.AddRange(matCat.GetInventoryMaterials(block));
                }
            }

            return dataSet;
        }

        public bool TryGetValue(System.Guid matCatId, out MaterialCategoryModel materialCategory)
        {
            // Unlike the indexer, a miss creates nothing and the aggregate id is not
            // special-cased.
            return Table.TryGetValue(matCatId, out materialCategory);
        }

        public MaterialCategoryModel Insert(MaterialCategory entity)
        {
            MaterialCategoryModel model;
            if (Table.TryGetValue(entity.Id, out model))
            {
                // A valid existing category makes Insert throw; an invalid one is removed and
                // replaced by a new user-defined category.
                if (model.IsValid)
                    throw new ApplicationException("Insert failure: entity already exists.");

                _table.Remove(entity.Id);
            }

            MaterialCategoryHandle handle = MaterialCategoryModel.CreateUserDefined(entity);
            _dataModel.DataHandle.MaterialCategoryCollection.Add(handle);
            model = new MaterialCategoryModel(entity, handle, _dataModel);
            _table.Add(entity.Id, model);
            return model;
        }

        public MaterialCategoryModel Update(MaterialCategory entity)
        {
            MaterialCategoryModel model;
            // Any cached model, valid or not, is updated in place; only a missing id falls through
            // to Insert.
            if (Table.TryGetValue(entity.Id, out model))
            {
                model.Update(entity);
            }
            else
            {
                model = Insert(entity);
            }

            return model;
        }


        #region IEnumerator<MaterialCategoryModel> Implementation
        /// <returns>IEnumerator for MaterialCategory</returns>
        public IEnumerator<MaterialCategoryModel> GetEnumerator()
        {
            // Enumerates every table value, including invalid models, unlike
            // ApplicationCategoryCache. The value collection's enumerator implements
            // IEnumerator<MaterialCategoryModel>, so the cast succeeds.
            return (IEnumerator<MaterialCategoryModel>)Table.Values.GetEnumerator();
        }

        /// <returns>IEnumerator for MaterialCategory</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (System.Collections.IEnumerator)GetEnumerator();
        }

        #endregion
    }
}
