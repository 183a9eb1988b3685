/*
 * Caches FacilityCostingModel objects by id, creating all of them from
 * DataHandle.FacilityCostingCollection the first time Table is read. The indexers return the
 * cached model or create and store one from an id, entity or handle. The class enumerates its
 * cached models, and two queries turn a facility's cost category rows into id and name pairs,
 * keeping only categories whose MaterialCostCategoryModel reports IsDefault.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessModel.Cache;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Materials.ModelAccess;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.MaterialManagement.BusinessModel
{
    /// <summary>
    /// This object provide caching cache for Facility Costing Items
    /// </summary>
    public class FacilityCostingCache : IEnumerable<FacilityCostingModel>
    {
        private readonly DataModel _dataModel;
        /// <summary>
        /// Null until Table is first read; Clear empties it but leaves it non-null, so the
        /// collection is not reloaded afterwards.
        /// </summary>
        private Dictionary<Guid, FacilityCostingModel> _table; //keyed on Id
        #region Properties

        /// <summary>
        /// Gets the _table for FacilityCostingCache.  Create new Dictionary if it hasn't been created yet.
        /// </summary>
        internal Dictionary<Guid, FacilityCostingModel> Table
        {
            get
            {
                if (_table == null)
                {
                    // ToDictionary throws ArgumentException if the collection holds two handles
                    // with the same id.
                    _table = _dataModel.DataHandle.FacilityCostingCollection
                        .ToDictionary(h => h.Id, h => new FacilityCostingModel(h, _dataModel));
                }
                return _table;
            }
        }

        /// <summary>
        /// Gets the <see cref="FacilityCostingModel"/> with the specified id.
        /// </summary>
        public FacilityCostingModel this[Guid id]
        {
            get
            {
                // Reading Table here ensures _table is set before the Add below.
                if (!Table.TryGetValue(id, out var item))
                {
                    // An id missing from the collection gets a model with empty values whose
                    // Handle searches the collection again on first use.
                    item = new FacilityCostingModel(id, _dataModel);
                    _table.Add(id, item);
                }
                return item;
            }
        }

        /// <summary>
        /// Gets the <see cref="FacilityCostingModel"/> with the specified entity.
        /// </summary>
        public FacilityCostingModel this[FacilityMaterialCostCategory entity]
        {
            get
            {
                if (!Table.TryGetValue(entity.Id, out var item))
                {
                    item = new FacilityCostingModel(entity, _dataModel);
                    _table.Add(entity.Id, item);
                }
                return item;
            }
        }

        /// <summary>
        /// Gets the <see cref="FacilityCostingModel"/> with the specified provider.
        /// </summary>
        public FacilityCostingModel this[FacilityCostingHandle handle]
        {
            get
            {
                if (!Table.TryGetValue(handle.Id, out var item))
                {
                    item = new FacilityCostingModel(handle, _dataModel);
                    _table.Add(handle.Id, item);
                }
                return item;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FacilityCostingCache"/> class.
        /// </summary>
        public FacilityCostingCache(DataModel dataModel)
        {
            _dataModel = dataModel;
        }

        #endregion Constructors

        #region Methods puplic

        /// <summary>
        /// 	<para>Clears the cache.</para>
        /// </summary>
        public void Clear()
        {
            // Each model is cleared first so references held elsewhere drop their entity and
            // handle; if the table was never loaded, reading Table loads it just to clear it.
            foreach (var item in Table.Values)
            {
                item.Clear();
            }
            Table.Clear();
        }

        public IdValuePair GetDefaultCostCategoryInfo(Guid blocksId, Guid facilitiesId)
        {
            // The first facility row marked default is used; if its category model is not also
            // default, null is returned even when another row would match.
            var facilityCostRule = _dataModel.FacilityCostingCache.FirstOrDefault(fc => (fc.FacilityID == facilitiesId) && fc.IsDefault); //aka DefaultMaterialCostCategory
            if (facilityCostRule != null)
            {
                // The key pairs the caller's blocksId with the row's category id rather than
                // looking the key up.
                var costCategoryKey = new CostCategoryKey(blocksId, facilityCostRule.CostCategoryID);
                var materialCostCategoryModel = _dataModel.MaterialCostCategoryCache[costCategoryKey];
                if (materialCostCategoryModel.IsDefault)
                {
                    return new IdValuePair(materialCostCategoryModel.Id, materialCostCategoryModel.Name);
                }

            }
            return null;
        }

        public IEnumerable<IdValuePair> GetMaterialCostCategoryNamesByFacility(Guid facilitiesId)
        {
            // This is an iterator, so the filtering and category lookups run only as the caller
            // enumerates.
            var facilityCostCategories = _dataModel.FacilityCostingCache.Where(fc => fc.FacilityID == facilitiesId);
            foreach (var costCategory in facilityCostCategories)
            {
                var costCategoryKey = _dataModel.DataHandle.FindCostCategoryKey(costCategory.CostCategoryID);
                var matCategoryModel = _dataModel.MaterialCostCategoryCache[costCategoryKey];
                if (matCategoryModel.IsDefault)
                {
                    yield return new IdValuePair(matCategoryModel.Id, matCategoryModel.Name);

                }
            }
        }

        #endregion Methods public

        #region IEnumerable Members
        public IEnumerator<FacilityCostingModel> GetEnumerator()
        {
            // Reading Table may load the cache; adding to it through an indexer while this
            // enumerator is in use makes the enumerator throw InvalidOperationException.
            return Table.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

    }

}
