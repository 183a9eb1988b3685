using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Model;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessInterfaces.Utilites;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Foundation.Validation;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.BusinessModel.Ex;
using MaterialCost = LormeNix.MaterialManagement.BusinessModel.Ex.MaterialCost;

namespace LormeNix.Materials.API
{
    /// <summary>
    /// Encpsulates a series of material handle object changes 
    /// </summary>
    public class MaterialTransaction : IDisposable
    {
        /// <summary>
        /// The organization for this transaction
        /// </summary>
        private readonly IOrganization _organization;

        /// <summary>
        /// The block that defines the material set for this transaction.
        /// </summary>
        private readonly BlockHandle _block;

        /// <summary>
        /// Indicates if changes have been applied to the material data.
        /// </summary>
        private bool _altered;

        /// <summary>
        /// Initializes a new instance of the <see cref="MaterialTransaction" /> class.
        /// </summary>
        internal MaterialTransaction(IOrganization organization)
        {
            // The configuration block is fetched once per transaction, so consider lists and
            // inventory flags always act on the block current at construction, even if the block
            // changes later.
            _organization = organization;
            _block = MaterialApi.Instance.GetCostingConfigurationBlock(_organization);
        }

        /// <summary>
        /// Set a PartCode value for a MaterialKey and Stock Length using a <see cref="Usage"/> value.
        /// </summary>
        /// <param name="lengthUsage">A <see cref="Usage"/> value.</param>
        public void SetPartCode(MaterialKey materialKey, string partCode, Guid? facilityId, float stockLength, Usage lengthUsage, Guid? inventoryUnitId = null)
        {
            SetPartCode(materialKey, partCode, facilityId, stockLength, (StockLengthUsageTypes)lengthUsage, inventoryUnitId);
        }

        /// <summary>
        /// <para>Set a PartCode value for a MaterialKey and Stock Length.  Note stockLength and lengthUsage
        /// values are only supported on DeckPanel (Focal) and Light Gauge Steel (Purlin) entities.</para>
        /// 
        /// <param name="materialKey">The MaterialKey value locating the material.</param>
        /// <param name="partCode">The new value for the PartCode.  Pass an empty string or null
        /// to delete a partcode for the Stock Length.</param>
        /// <param name="facilityId">The Facility Id for the Facility specific part code.  Pass
        /// null value to indicate the default value (applies to all Facilities) - parameter's value
        /// must be of nullable type. </param>
        /// <param name="stockLength">The Entity Specific Length for the partCode value.  Only deck panels
        /// and Light gauge steel members can have multiple stock length part code values (empty in all other cases).</param>
        /// <param name="lengthUsage">The StockLengthUsageTypes value for the partCode value.  Deck
        /// panels and Light Gauge steel members can have stock lengths used for Minimum, Compound,
        ///  or Either resulting in 3 different partcode values for each length.</param>
        /// <param name="inventoryUnitId">The inventory unit guid to return the
        /// partcode value in.</param>
        /// </summary>
        public void SetPartCode(MaterialKey materialKey, string partCode, Guid? facilityId, float stockLength = 0f, StockLengthUsageTypes lengthUsage = StockLengthUsageTypes.None, Guid? inventoryUnitId = null)
        {
            if (materialKey == null)
                throw new ArgumentNullException("materialKey");

            // Only stock-length materials may carry a length or usage; any other material must
            // pass zero and None, otherwise the call throws before anything is touched.
            if (!CostsAPI.Instance.IsStockLengthMaterial(materialKey) && (stockLength != 0f || lengthUsage != StockLengthUsageTypes.None))
                throw new ArgumentException("Cannot apply stock length or usage to non-stocklength material. Use default stockLength and lengthUsage values.");

            //determine if a clear-out is required.
            bool clearValue = string.IsNullOrEmpty(partCode);

            // Get PartCodeMaterialHandle.
            DataHandle dataHandle = MaterialApi.Data;
            Guid matCatId = materialKey.MaterialCategoryKey;
            Guid materialId = materialKey.EntityID;
            PartCodeMaterialHandle partCodeMaterial = null;
            FacilityHandle facilityHandle = null;
            
            # region Get Material and Facility
            
            if (facilityId.HasValue)
            {
                Guid fId = facilityId.Value;
                // The facility is searched across every business and the first match wins; its
                // part-code material becomes the target for the rest of the call.
                foreach (var bh in dataHandle.BusinessCollection)
                {
                    FacilityHandle f = bh.FacilityCollection.Find(fId);
                    if (f != null)
                    {
                        facilityHandle = f;
                        partCodeMaterial = f.PartCodeMaterialCollection[matCatId].FindByMaterialID(materialId);
                        break;
                    }
                }

                // An unknown facility id throws even when the call is a delete, so deleting
                // against a missing facility is never a silent no-op.
                if (facilityHandle == null)
                    throw new ArgumentException("There was no facility found with the given Id", "facilityId");

                if (partCodeMaterial == null)
                {
                    // Deleting a part code that was never set returns early and leaves _altered
                    // unchanged.
                    if (clearValue) return; //Nothing to do.

                    // The new handle is inserted before any value is set, so a later early return
                    // (clearing a stock length that does not exist) cannot leave it behind,
                    // because that path is only reached when partCode is not empty.
                    partCodeMaterial = new PartCodeMaterialHandle(materialId, fId);

                    facilityHandle.PartCodeMaterialCollection[matCatId].Insert(partCodeMaterial);
                }
            }
            else
            {
                partCodeMaterial = MaterialApi.Data.PartCodeMaterialCollection[matCatId].FindByMaterialID(materialId);

                if (partCodeMaterial == null)
                {
                    if (clearValue) return; //Nothing to do.

                    //If there is no material.  Add this to MaterialCategory.
                    partCodeMaterial = new PartCodeMaterialHandle(materialId, Guid.Empty);

                    MaterialApi.Data.PartCodeMaterialCollection[matCatId].Insert(partCodeMaterial);
                }
            }

            # endregion
            # region Set Values
            // A zero or negative stock length always writes the header value, so a negative length
            // never creates a stock-length item.
            if (stockLength > 0f)
            {
                // Update material with stocklength.
                StockLength sl = new StockLength(stockLength, lengthUsage);
                // The match tolerance scales with the length; for 1000 any stored length within 10
                // of it with the same usage is treated as the same item.
                PartCodeItemHandle itemFound = partCodeMaterial.PartCodeItemCollection.Find(sl, (stockLength * 0.01f)); //search range is 1% of the set value

                if (itemFound == null)
                {
                    if (clearValue) return; //Nothing to do.

                    //No match for stocklength, add a new item.
                    PartCodeValueHandle pcHand = new PartCodeValueHandle(partCode, inventoryUnitId);

                    PartCodeItemHandle item = new PartCodeItemHandle(sl, pcHand);
                    partCodeMaterial.PartCodeItemCollection.Add(item);
                }
                else
                {
                    if (clearValue)
                    {
                        partCodeMaterial.PartCodeItemCollection.Remove(itemFound);

                        //If that was the last item in collection - delete parent as well.
                        if (partCodeMaterial.PartCodeItemCollection.Count == 0)
                        {
                            if (facilityId == null)
                                MaterialApi.Data.PartCodeMaterialCollection[matCatId].Delete(partCodeMaterial);
                            else
                                facilityHandle.PartCodeMaterialCollection[matCatId].Delete(partCodeMaterial);
                        }
                    }
                    else
                    {
                        itemFound.PartCodeValue.Text = partCode;
                        // A null inventory unit is stored as Guid.Empty, so clearing the unit on
                        // update needs no separate call.
                        itemFound.PartCodeValue.InventoryUnitId = inventoryUnitId ?? Guid.Empty;
                    }
                }
            }
            else //* Base value (not stocklength) */
            {
                // Clearing the base value deletes the whole material entry, including any
                // stock-length part codes under it.
                if (clearValue)
                {
                    if (facilityId == null)
                        MaterialApi.Data.PartCodeMaterialCollection[matCatId].Delete(partCodeMaterial);
                    else
                        facilityHandle.PartCodeMaterialCollection[matCatId].Delete(partCodeMaterial);
                }
                else
                {
                    partCodeMaterial.PartCodeValue.Text = partCode;
                    partCodeMaterial.PartCodeValue.InventoryUnitId = inventoryUnitId ?? Guid.Empty;
                }
            }

            // Reached only when something was inserted, changed or deleted; every early return
            // above leaves the flag unchanged.
            _altered = true;
            # endregion
        }

        /// <summary>
        /// Deletes the part code for a material, stock length and usage by setting it to an empty string.
        /// </summary>
        public void DeletePartCode(MaterialKey materialKey, Guid? facilityId, float stockLength, Usage lengthUsage)
        {
            SetPartCode(materialKey, string.Empty, facilityId, stockLength, lengthUsage);
        }

        /// <summary>
        /// Deletes the part code for a material, stock length and usage by setting it to an empty string.
        /// </summary>
        public void DeletePartCode(MaterialKey materialKey, Guid? facilityId, float stockLength = 0f, StockLengthUsageTypes lengthUsage = StockLengthUsageTypes.None)
        {
            SetPartCode(materialKey, string.Empty, facilityId, stockLength, lengthUsage);
        }

        /// <summary>
        /// Creates or updates the cost of a material in the <paramref name="effectiveDate"/>.
        /// </summary>
        public MaterialCost CreateNewMaterialCost(CostEffectiveDateModel effectiveDate, IMaterialModel material, float cost, float price, bool isStocked, bool isUsedForCosting, UnitBaseHandle unitBase)
        {
            MaterialKey key = material.MaterialKey;
            ProductCostHandle pch = effectiveDate.Handle.ProductCostCollection.Find(key);
            if (pch == null)
            {
                CostingMethod method = CostingMethod.Quantity;
                // Aggregate costing is chosen by model type only when the cost entry is first
                // created; an existing entry keeps its costing method.
                if (material is AggregateMaterialModel)
                    method = CostingMethod.Aggregate;

                pch = new ProductCostHandle(key.MaterialCategoryKey, key.EntityID, method, unitBase.Type);
                effectiveDate.Handle.ProductCostCollection[key.MaterialCategoryKey].Add(pch);
            }

            pch.Cost = cost;
            pch.Price = price;
            pch.IsStocked = isStocked;
            pch.IsUsedForCosting = isUsedForCosting;
            // The unit base is overwritten on every call, so an existing entry takes the unit of
            // the latest call rather than the unit it was created with.
            pch.UnitBaseType = unitBase.Type;
            _altered = true;

            return MaterialCost.Create(pch, effectiveDate);
        }

        /// <summary>
        /// Creates or updates the cost of a material stock length in the <paramref name="effectiveDate"/>.
        /// </summary>
        /// <param name="usage">A <see cref="Usage"/> value.</param>
        public MaterialCost CreateNewMaterialCost(CostEffectiveDateModel effectiveDate, IMaterialModel material, float cost, float price, bool isStocked, bool isUsedForCosting, UnitBaseHandle unitBase, float length, Usage usage)
        {
            return CreateNewMaterialCost(effectiveDate, material, cost, price, isStocked, isUsedForCosting, unitBase, length, (StockLengthUsageTypes)usage);
        }

        /// <summary>
        /// Creates or updates the cost of a material stock length in the <paramref name="effectiveDate"/>.
        /// </summary>
        /// <param name="usage">A <see cref="StockLengthUsageTypes"/> value.</param>
        public MaterialCost CreateNewMaterialCost(CostEffectiveDateModel effectiveDate, IMaterialModel material, float cost, float price, bool isStocked, bool isUsedForCosting, UnitBaseHandle unitBase, float length, StockLengthUsageTypes usage)
        {
            MaterialKey key = material.MaterialKey;
            ProductCostHandle pch = effectiveDate.Handle.ProductCostCollection.Find(key);
            if (pch == null)
            {
                // The parent cost entry for a stock length is always created as Quantity, unlike
                // the overload above, which checks for aggregate materials.
                pch = new ProductCostHandle(key.MaterialCategoryKey, key.EntityID, CostingMethod.Quantity, unitBase.Type);
                effectiveDate.Handle.ProductCostCollection[key.MaterialCategoryKey].Add(pch);
            }

            // Length is matched by exact float equality with no tolerance, unlike part-code
            // lookup, so 12.0 and 12.0001 produce separate cost rows.
            LengthCostHandle lc = pch.LengthCostCollection.FirstOrDefault(lc1 => lc1.StockLength == length && lc1.Usage == usage);
            if (lc == null)
            {
                lc = new LengthCostHandle(length, usage, unitBase.Type);
                pch.LengthCostCollection.Add(lc);
            }

            lc.Cost = cost;
            lc.Price = price;
            lc.IsStocked = isStocked;
            lc.IsUsedForCosting = isUsedForCosting;
            lc.UnitBaseType = unitBase.Type;
            _altered = true;

            return MaterialCost.Create(lc, pch, effectiveDate);
        }

        /// <summary>
        /// Updates a materials cost in an <paramref name="effectiveDate"/>.
        /// </summary>
        public ProductCostHandle UpdateProductCost(EffectiveDateHandle effectiveDate, MaterialKey materialKey, float cost, float price, bool isStocked, bool isUsedForCosting, UnitBaseHandle unitBase)
        {
            ProductCostHandle pch = effectiveDate.ProductCostCollection.Find(materialKey);
            if (pch == null)
            {
                // Here aggregate costing is chosen by category id rather than by model type,
                // because only a key is available.
                CostingMethod method = materialKey.MaterialCategoryKey == AggregateProduct.TypeId ? CostingMethod.Aggregate : CostingMethod.Quantity;
                pch = new ProductCostHandle(materialKey.MaterialCategoryKey, materialKey.EntityID, method, unitBase.Type);
                effectiveDate.ProductCostCollection[materialKey.MaterialCategoryKey].Add(pch);
            }

            pch.Cost = cost;
            pch.Price = price;
            pch.IsStocked = isStocked;
            pch.IsUsedForCosting = isUsedForCosting;
            pch.UnitBaseType = unitBase.Type;
            _altered = true;

            return pch;
        }

        /// <summary>
        /// Updates a materials cost in an <paramref name="effectiveDate"/>.
        /// </summary>
        public LengthCostHandle UpdateLengthCost(EffectiveDateHandle effectiveDate, MaterialKey materialKey, float cost, float price, bool isStocked, bool isUsedForCosting, UnitBaseHandle unitBase, float length, Usage usage)
        {
            return UpdateLengthCost(effectiveDate, materialKey, cost, price, isStocked, isUsedForCosting, unitBase, length, (StockLengthUsageTypes)usage);
        }

        /// <summary>
        /// Updates a materials cost in an <paramref name="effectiveDate"/>.
        /// </summary>
        public LengthCostHandle UpdateLengthCost(EffectiveDateHandle effectiveDate, MaterialKey materialKey, float cost, float price, bool isStocked, bool isUsedForCosting, UnitBaseHandle unitBase, float length, StockLengthUsageTypes usage)
        {
            ProductCostHandle pch = effectiveDate.ProductCostCollection.Find(materialKey);
            if (pch == null)
            {
                pch = new ProductCostHandle(materialKey.MaterialCategoryKey, materialKey.EntityID, CostingMethod.Quantity, unitBase.Type);
                effectiveDate.ProductCostCollection[materialKey.MaterialCategoryKey].Add(pch);
            }

            LengthCostHandle lc = pch.LengthCostCollection.FirstOrDefault(lc1 => lc1.StockLength == length && lc1.Usage == usage);
            if (lc == null)
            {
                lc = new LengthCostHandle(length, usage, unitBase.Type);
                pch.LengthCostCollection.Add(lc);
            }

            lc.Cost = cost;
            lc.Price = price;
            lc.IsStocked = isStocked;
            lc.IsUsedForCosting = isUsedForCosting;
            lc.UnitBaseType = unitBase.Type;

            _altered = true;

            return lc;
        }

        /// <summary>
        /// Update the material handles in the database and return any broken rules that result from the attempt to update.  
        /// </summary>
        public IEnumerable<BrokenRule> UpdateChanges()
        {
            List<BrokenRule> brokenRules = MaterialApi.Instance.UpdateChanges();
            // The flag is cleared whatever rules came back, so a save with broken rules still
            // counts as applied.
            _altered = false;

            // invalidate caches so we get the latest info
            DataModel.Instance.Invalidate();

            return brokenRules;
        }

        /// <summary>
        /// Update the material handles in the database and return any broken rules that result from the attempt to update.  
        /// </summary>
        public IEnumerable<BrokenRule> UpdateChanges(UpdatedMaterialsSectionFlags materialsUpdateFlag)
        {
            List<BrokenRule> brokenRules = MaterialApi.Instance.UpdateChanges(_organization.Id, materialsUpdateFlag);
            _altered = false;

            // invalidate caches so we get the latest info
            DataModel.Instance.Invalidate();

            return brokenRules;
        }
        #region Material queries

        public void SetMaterialInInventory(MaterialHandle material, bool inInventory)
        {
            // A null material is ignored silently instead of throwing, and the transaction is not
            // marked as altered.
            if (material == null)
                return;

            MaterialKey key = material.Key;
            DataModel.Instance.BlockCache[_block].SetInventory(key, inInventory);
            _altered = true;
        }

        public ConsiderGroupHandle CreateConsiderList(string name, ApplicationCategoryHandle appCat, IEnumerable<MaterialKey> materialKeys)
        {
            // Each list gets a fresh id inside this transaction's block, so two lists with the
            // same name and category can coexist.
            var handle = new ConsiderGroupHandle(new ConsiderGroupKey(_block.Id, Guid.NewGuid()), name, appCat.Id, materialKeys);
            _block.ConsiderGroupCollection.Add(handle);
            _altered = true;
            return handle;
        }

        public void DeleteConsiderList(ConsiderGroupHandle considerList)
        {
            // The name is captured before removal because it is used afterwards to find same-named
            // lists in sub-categories.
            string mlName = considerList.Name;
            ApplicationCategoryModel appCat = DataModel.Instance.ApplicationCategoryCache[considerList.ApplicationCategoryID];
            _block.ConsiderGroupCollection.Remove(considerList);

            //This table also contain the consider list whose parent application category id is empty. So if the deleted list have this category,
            //Need to search the consider list whose parent is this one. If such consider list exists, it would be delete as well.
            if(appCat.ParentApplicationCategoryID == Guid.Empty)
            {
                foreach (var subApp in MaterialApi.MaterialLists.GetSubApplicationCategories(appCat.Handle))
                {
                    ConsiderGroupHandle subList = MaterialApi.MaterialLists.GetAllConsiderLists(subApp.Id, _organization).FirstOrDefault(c => string.Equals(c.Name, mlName, StringComparison.InvariantCultureIgnoreCase));
                    if (subList != null)
                        _block.ConsiderGroupCollection.Remove(subList);
                }
            }

            _altered = true;
        }
        #endregion

        #region Cost methods
        /// <summary>
        /// Adds an effective date to a cost category.
        /// </summary>
        public CostEffectiveDateModel AddEffectiveDate(CostCategoryHandle costCategory, DateTime targetDate)
        {
            // The flag is set before the date is created, so it stays set even if creating the
            // date throws.
            _altered = true;
            EffectiveDateHandle eh = costCategory.NewEffectiveDate(targetDate);
            return DataModel.Instance.CostEffectiveDateCache.Insert(eh);
        }
        #endregion

        /// <summary>
        /// Ends the transaction.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
