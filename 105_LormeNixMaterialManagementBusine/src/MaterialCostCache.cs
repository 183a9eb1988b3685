/*
 * Keeps material costs in memory as a two-level lookup. The outer key is a cost effective date's
 * id and the inner key is a cost id, and a date's lookup is filled lazily the first time any cost
 * under it is asked for. Loading batch-loads the date's handle and walks every material category
 * plus the aggregate category, so one request fills the whole date. Insert, Update and Delete keep
 * the cached MaterialCost objects in step with the product and length cost handles under the date.
 * Clear drops everything, and the next access reloads from the data model.
 */
using LormeNix.MaterialManagement.BusinessModel.Ex;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.MaterialManagement.BusinessModel
{
    public class MaterialCostCache
    {
        #region Fields

        private readonly DataModel _dataModel;

        /// <summary>
        /// The inner key is the product cost id, or for stock-length costs the length cost id. An
        /// inner dictionary stays empty when its date model was invalid at load time.
        /// </summary>
        private Dictionary<Guid, Dictionary<Guid, MaterialCost>> _cacheLookup;

        #endregion

        #region Constructor

        internal MaterialCostCache(DataModel dataModel)
        {
            _dataModel = dataModel;
            _cacheLookup = new Dictionary<Guid, Dictionary<Guid, MaterialCost>>();
        }

        #endregion

        #region Methods

        #region Indexers

        /// <summary>
        /// Loads the key's whole effective date first if it is not cached yet. A key still missing
        /// after that gets a new MaterialCost built from the key and the date model, and that
        /// object is stored so later reads return the same one.
        /// </summary>
        public MaterialCost this[MaterialCostKey key]
        {
            get
            {
                var costCache = GetCache(key.EffectiveDateKey);

                MaterialCost model;
                if (!costCache.TryGetValue(key.EntityID, out model))
                {
                    // The date model is fetched only on this miss path, since GetCache already
                    // resolved it once for its own use.
                    var costEffectiveDateModel = _dataModel.CostEffectiveDateCache[key.EffectiveDateKey];

                    model = MaterialCost.Create(key, costEffectiveDateModel);
                    costCache.Add(key.EntityID, model);
                }
                return model;
            }
        }

        #endregion

        /// <summary>
        /// Drops every date's lookup in one step, without calling Clear on the cached MaterialCost
        /// objects the way Delete does.
        /// </summary>
        internal void Clear()
        {
            _cacheLookup.Clear();
        }

        /// <summary>
        /// Fetches the date model from CostEffectiveDateCache only on a miss, then stores the
        /// loaded lookup under that model's Id.
        /// </summary>
        private Dictionary<Guid, MaterialCost> GetCache(EffectiveDateKey effectiveDateKey)
        {
            Dictionary<Guid, MaterialCost> materialCostLookup;
            if (!_cacheLookup.TryGetValue(effectiveDateKey.EntityID, out materialCostLookup))
            {
                var costEffectiveDateModel = _dataModel.CostEffectiveDateCache[effectiveDateKey];

                materialCostLookup = LoadCache(costEffectiveDateModel);
                _cacheLookup.Add(costEffectiveDateModel.Id, materialCostLookup);
            }
            return materialCostLookup;
        }

        /// <summary>
        /// Does the same as the key overload for callers that already hold the date model, so
        /// CostEffectiveDateCache is not queried.
        /// </summary>
        private Dictionary<Guid, MaterialCost> GetCache(CostEffectiveDateModel parentModel)
        {
            Dictionary<Guid, MaterialCost> materialCostLookup;
            if (!_cacheLookup.TryGetValue(parentModel.Id, out materialCostLookup))
            {
                materialCostLookup = LoadCache(parentModel);
                _cacheLookup.Add(parentModel.Id, materialCostLookup);
            }
            return materialCostLookup;
        }

        /// <summary>
        /// Builds a fresh lookup for one date. An invalid date model yields an empty dictionary
        /// that GetCache still stores, so later reads for that date do not try the load again.
        /// </summary>
        private Dictionary<Guid, MaterialCost> LoadCache(CostEffectiveDateModel parentModel)
        {
            Dictionary<Guid, MaterialCost> materialCostLookup = new Dictionary<Guid, MaterialCost>();
            if (parentModel.IsValid)
            {
                var categoryModels = _dataModel.MaterialCategoryCache.ToList();
                // The aggregate category is not in MaterialCategoryCache, so it is appended to a
                // copy made by ToList, leaving the cache itself unchanged.
                categoryModels.Add(_dataModel.AggregateMaterialCache.AggregateMaterialCategoryModel);
                var handle = parentModel.Handle;
                // BatchLoad runs once on the handle before any category's ProductCostCollection is
                // read.
                handle.BatchLoad();
                foreach (var categoryModel in categoryModels)
                {
                    var categoryId = categoryModel.Id;
                    var productCosts = handle.ProductCostCollection[categoryId];
                    foreach (var productCost in productCosts)
                    {
                        // The ContainsKey checks skip ids that are already present, so a cost met
                        // under two categories is kept once, from the first category that lists
                        // it.
                        if (!materialCostLookup.ContainsKey(productCost.Id))
                        {
                            // A stock-length product cost gets no entry of its own; instead each
                            // of its length costs is stored under the length cost id. Example: a
                            // product with three stock lengths adds three entries and none for the
                            // product id.
                            if (productCost.CostingMethod == CostingMethod.StockLength)
                            {
                                foreach (var lengthCost in productCost.LengthCostCollection)
                                {
                                    if (!materialCostLookup.ContainsKey(lengthCost.Id))
                                    {
                                        materialCostLookup.Add(lengthCost.Id, MaterialCost.Create(lengthCost, productCost, parentModel));
                                    }
                                }
                            }
                            else
                            {
                                materialCostLookup.Add(productCost.Id, MaterialCost.Create(productCost, parentModel));
                            }
                        }
                    }
                }                
            }
            return materialCostLookup;
        }

        #region Get Specific Model Extensions

        /// <summary>
        /// Returns the live Values view of the date's lookup, so later inserts or deletes on that
        /// date show up in it, and changing the lookup while enumerating it throws.
        /// </summary>
        public IEnumerable<MaterialCost> GetMaterialCosts(CostEffectiveDateModel parentModel)
        {
            var lookup = GetCache(parentModel);
            return lookup.Values;
        }

        /// <summary>
        /// Filters by the material entity id in each cost's key; the filter runs when the result is
        /// enumerated, not when this method returns.
        /// </summary>
        public IEnumerable<MaterialCost> GetMaterialCosts(CostEffectiveDateModel parentModel, Guid materialId)
        {
            var lookup = GetCache(parentModel);
            return lookup.Values.Where(c => c.Key.MaterialKey.EntityID == materialId);
        }

        #endregion
        #region Database Operations
        /// <summary>
        /// Builds the key straight from the entity's loaded effective date and its cost category
        /// when both are present. Otherwise it asks the data handle to resolve the key from
        /// CostEffectiveDateId alone.
        /// </summary>
        public EffectiveDateKey BuildEffectiveDateKey(BusinessEntities.MaterialCost entity)
        {
            EffectiveDateKey key;
            if (entity.CostEffectiveDate != null && entity.CostEffectiveDate.MaterialCostCategory != null)
            {
                var materialCostCategory = entity.CostEffectiveDate.MaterialCostCategory;
                key = new EffectiveDateKey(new CostCategoryKey(materialCostCategory.ConfigurationBlockId, materialCostCategory.Id), entity.CostEffectiveDate.Id);
            }
            else
            {
                key = _dataModel.DataHandle.FindEffectiveDateKey(entity.CostEffectiveDateId);
            }
            return key;
        }

        /// <summary>
        /// Adds a new cost to the cached lookup and, when the date model is valid, to the date's
        /// product cost collection. An existing entry blocks the insert only when it is valid; an
        /// invalid leftover is removed and replaced.
        /// </summary>
        public MaterialCost Insert(BusinessEntities.MaterialCost entity)
        {
            var effectiveDateKey = BuildEffectiveDateKey(entity);
            var materialCategoryId = entity.Material.MaterialCategoriesId;

            var cedModel = _dataModel.CostEffectiveDateCache[effectiveDateKey];
            
            var lookup = GetCache(cedModel);

            MaterialCost model;
            if (lookup.TryGetValue(entity.Id, out model))
            {
                if (model.IsValid)
                {
                    throw new ApplicationException("Insert Fail: Material cost already in database.");
                }
                lookup.Remove(entity.Id);
            }

            // With a valid date, an existing product cost handle for this category and material is
            // reused, so several stock lengths hang off one product. A new one is created and
            // added only when none is found.
            if (entity.IsStockLength)
            {
                var entityStockLength = (BusinessEntities.StockLengthMaterialCost)entity;

                ProductCostHandle productCostHandle = null;
                LengthCostHandle lengthCostHandle = null;

                if (cedModel.IsValid)
                {
                    productCostHandle = cedModel.Handle.ProductCostCollection.Find(materialCategoryId, entity.MaterialId);
                    if (productCostHandle == null)
                    {
                        productCostHandle = new ProductCostHandle(entityStockLength.Id
                            , materialCategoryId
                            , entityStockLength.MaterialId
                            , CostingMethod.StockLength
                            , (LormeNix.Materials.Common.CostingUnitBaseType)entityStockLength.BasedUnitsType);

                        cedModel.Handle.ProductCostCollection[materialCategoryId].Add(productCostHandle);
                    }

                    lengthCostHandle = new LengthCostHandle(entityStockLength.Id
                        , entityStockLength.StockLength
                        , entityStockLength.StockLengthUsage
                        , (LormeNix.Materials.Common.CostingUnitBaseType)entityStockLength.BasedUnitsType
                        , true);

                    productCostHandle.LengthCostCollection.AddCost(lengthCostHandle);
                }
                else
                {
                    productCostHandle = new ProductCostHandle(entityStockLength.Id
                        , materialCategoryId
                        , entityStockLength.MaterialId
                        , CostingMethod.StockLength
                        , (LormeNix.Materials.Common.CostingUnitBaseType)entityStockLength.BasedUnitsType);

                    lengthCostHandle = new LengthCostHandle(entityStockLength.Id
                        , entityStockLength.StockLength
                        , entityStockLength.StockLengthUsage
                        , (LormeNix.Materials.Common.CostingUnitBaseType)entityStockLength.BasedUnitsType
                        , true);
                }

                // Only an exact stock length of zero also copies cost, stock, costing and price
                // values onto the product handle. Example: StockLength 0.0 sets
                // productCostHandle.Cost to the entity's Cost, while StockLength 12.0 leaves the
                // product handle as it is.
                if (entityStockLength.StockLength == 0.0f)
                {
                    productCostHandle.Cost = entityStockLength.Cost;
                    productCostHandle.IsStocked = entityStockLength.IsStocked;
                    productCostHandle.IsUsedForCosting = entityStockLength.IsUsedForCosting;
                    productCostHandle.Price = entityStockLength.Price;
                }

                lengthCostHandle.Cost = entityStockLength.Cost;
                lengthCostHandle.IsCycleToNextMaterial = entityStockLength.IsCycleToNextMaterial;
                lengthCostHandle.IsStocked = entityStockLength.IsStocked;
                lengthCostHandle.IsUsedForCosting = entityStockLength.IsUsedForCosting;
                lengthCostHandle.Price = entityStockLength.Price;

                model = MaterialCost.Create(entityStockLength, lengthCostHandle, cedModel);
            }
            else
            {
                var entityNonStockLength = (BusinessEntities.NonStockLengthMaterialCost)entity;

                // IsAggregate selects the aggregate costing method; every other non-stock-length
                // cost uses Normal.
                var costingMethod = entity.IsAggregate
                                                   ? CostingMethod.Aggregate
                                                   : CostingMethod.Normal;

                var productCostHandle = new ProductCostHandle(entityNonStockLength.Id
                     , materialCategoryId
                     , entityNonStockLength.MaterialId
                     , costingMethod
                     , (LormeNix.Materials.Common.CostingUnitBaseType)entityNonStockLength.BasedUnitsType);

                productCostHandle.Cost = entityNonStockLength.Cost;
                productCostHandle.IsStocked = entityNonStockLength.IsStocked;
                productCostHandle.IsUsedForCosting = entityNonStockLength.IsUsedForCosting;
                productCostHandle.Price = entityNonStockLength.Price;

                // A new product handle is added here without first looking for an existing one for
                // the material, unlike the stock-length branch.
                if (cedModel.IsValid)
                {
                    cedModel.Handle.ProductCostCollection[materialCategoryId].Add(productCostHandle);
                }

                model = MaterialCost.Create(entityNonStockLength, productCostHandle, cedModel);
            }

            // Add cannot collide here, because any earlier entry with this id was either rejected
            // or removed above.
            lookup.Add(entity.Id, model);

            return model;
        }

        /// <summary>
        /// Updates a cached cost in place, even when that cached model is invalid, unlike Insert. A
        /// cost not in the lookup falls back to Insert, which builds the key and fetches the lookup
        /// a second time.
        /// </summary>
        public MaterialCost Update(BusinessEntities.MaterialCost entity)
        {
            var effectiveDateKey = BuildEffectiveDateKey(entity);

            var cedModel = _dataModel.CostEffectiveDateCache[effectiveDateKey];
                       
            var lookup = GetCache(cedModel);

            MaterialCost model;
            if (lookup.TryGetValue(entity.Id, out model))
            {
                model.Update(entity);
            }
            else
            {
                model = Insert(entity);
            }

            return model;
        }

        /// <summary>
        /// Removes the cost from the cache and, when both the date model and the cached cost are
        /// valid, from the handle collections. An entity that is not in the lookup is ignored.
        /// </summary>
        public void Delete(BusinessEntities.MaterialCost entity)
        {
            var effectiveDateKey = BuildEffectiveDateKey(entity);
            var materialCategoryId = entity.Material.MaterialCategoriesId;

            var cedModel = _dataModel.CostEffectiveDateCache[effectiveDateKey];          
                       
            var lookup = GetCache(cedModel);

            MaterialCost model;
            if (lookup.TryGetValue(entity.Id, out model))
            {
                if (cedModel.IsValid && model.IsValid)
                {
                    var productCostHandle = cedModel.Handle.ProductCostCollection.Find(materialCategoryId, entity.MaterialId);
                    if (productCostHandle != null)
                    {
                        if (entity.IsStockLength)
                        {
                            var entityStockLength = (BusinessEntities.StockLengthMaterialCost)entity;

                            // The length cost is matched by stock length and usage, not by id.
                            // When the product's last length is gone, the product handle itself is
                            // removed from its category.
                            productCostHandle.LengthCostCollection.RemoveCost(entityStockLength.StockLength, entityStockLength.StockLengthUsage);

                            if (productCostHandle.LengthCostCollection.Count == 0)
                            {
                                cedModel.Handle.ProductCostCollection[materialCategoryId].Remove(productCostHandle);
                            }
                        }
                        else
                        {
                            cedModel.Handle.ProductCostCollection[materialCategoryId].Remove(productCostHandle);
                        }
                    }
                }

                // The model is cleared and removed even when the handle collections were left
                // untouched because the date or cost was invalid.
                model.Clear();
                lookup.Remove(entity.Id);

            }
        }
        #endregion
        #endregion
    }
}
