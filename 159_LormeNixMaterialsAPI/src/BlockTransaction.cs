/*
 * Groups edits to one configuration block's materials data and then either commits or rolls them
 * back. Each mutating method changes in-memory handles, such as inventory flags, consider lists,
 * cost categories, product and length costs, and substitution rule order, and then sets _altered.
 * Save commits through the DataHandle shared via MaterialApi.Instance and clears the flag. Dispose
 * rolls back only if the flag is still set. Commit and Rollback take no block argument, so they
 * act on the shared DataHandle rather than on this block alone. Callers open a transaction, edit,
 * call Save, and then dispose it, typically with a using block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces.Utilites;
using LormeNix.Foundation.Validation;

using CostingMethod = LormeNix.Materials.Common.CostingMethod;
using StockLengthUsageTypes = LormeNix.Materials.Common.StockLengthUsageTypes;

namespace LormeNix.Materials.API
{
    public class BlockTransaction : IDisposable
    {
        /// <summary>
        /// Set by every method that changes data and cleared only after a successful Commit, so
        /// Dispose can tell whether unsaved or failed edits must be rolled back.
        /// </summary>
        private bool _altered;
        private readonly BlockHandle _block;

        /// <summary>
        /// Resolved from the singleton on each access, so every transaction reads and commits
        /// through the same DataHandle.
        /// </summary>
        private static DataHandle _data
        {
            get { return MaterialApi.Instance.DataHandle; }
        }

        /// <summary>
        /// Private, so instances come only from the Open overloads, which resolve the block handle
        /// first.
        /// </summary>
        private BlockTransaction(BlockHandle block)
        {
            _block = block;
        }

        /// <summary>
        /// Resolves the block handle by the interface's Id on the shared data.
        /// </summary>
        public static BlockTransaction Open(IConfigurationBlock v4Block)
        {
            return new BlockTransaction(_data.SelectBlockHandle(v4Block.Id));
        }

        /// <summary>
        /// Uses the costing configuration block that MaterialApi selects for the organization.
        /// </summary>
        public static BlockTransaction Open(IOrganization org)
        {
            return new BlockTransaction(MaterialApi.Instance.SelectCostingConfigurationBlock(org));
        }

        internal void SetV2MaterialInInventory(MaterialHandle material, bool inInventory, string color)
        {
            // The null check runs before any write, so a null material leaves both collections
            // unchanged.
            if (material == null) throw new ArgumentNullException("material");
            _block.InventoryCollection[material.MaterialCategoryID][material.Id] = inInventory;
            // Besides the inventory flag, this overload records the color in the selected color
            // list, keyed by the material's id.
            _block.ColorListCollection.Selected[material.Id] = color;

            _altered = true;
        }

        public void SetV2MaterialInInventory(MaterialHandle material, bool inInventory)
        {
            if (material == null) throw new ArgumentNullException("material");
            // The inventory is indexed first by material category and then by material id.
            _block.InventoryCollection[material.MaterialCategoryID][material.Id] = inInventory;

            _altered = true;
        }

        public void SetV2MaterialInInventory(MaterialKey materialKey, string legId, bool inInventory)
        {
            // A key that resolves to no material makes this a silent no-op, and _altered stays
            // unchanged.
            MaterialHandle matHandle = MaterialApi.Definitions.FindMaterial(materialKey);
            if (matHandle == null)
                return;

            SetV2MaterialInInventory(matHandle, inInventory);
        }

        public void AddV2InventoryIdMapping(Guid materialListsId, string inventoryId)
        {
            // The mapping is stored on the engineering handle of the shared data, not on the
            // block, but the flag is still set so that Save commits it.
            _data.EngineeringHandle.AddV2InventoryIdMapping(materialListsId, inventoryId);
            _altered = true;
        }

        public void UpdateCurrentDefaultConsiderList(ConsiderGroupHandle considerList, bool isDefault)
        {
            considerList.IsDefault = isDefault;
            _altered = true;
        }

        public void AddMaterialToConsiderList(ConsiderGroupHandle considerList, MaterialHandle material)
        {
            // Only the material's key is stored in the list, not the handle.
            considerList.MaterialList.Add(material.Key);
            _altered = true;
        }

        public void CleanConsiderMaterials(ConsiderGroupHandle considerList)
        {
            considerList.MaterialList.Clear();
            _altered = true;
        }

        /// <summary>
        /// The new list gets a fresh Guid within this block's key. _altered is set here, so the
        /// new list is committed on Save or rolled back on Dispose.
        /// </summary>
        public ConsiderGroupHandle CreateConsiderList(string name, Guid appCatId)
        {
            ConsiderGroupHandle handle = new ConsiderGroupHandle(new ConsiderGroupKey(_block.Id, Guid.NewGuid()), name, appCatId, Enumerable.Empty<MaterialKey>());
            // Adding the handle to the block's collection is what makes it visible to Find and to
            // DeleteConsiderList.
            _block.ConsiderGroupCollection.Add(handle);
            _altered = true;
            return handle;
        }

        public void InsertConsiderList(ConsiderGroupHandle considerList)
        {
            // A list whose Id is already present is ignored, and _altered stays unchanged.
            if (_block.ConsiderGroupCollection.Any(cl => (cl.Id == considerList.Id)))
                return;

            _block.ConsiderGroupCollection.Add(considerList);
            _altered = true;
        }


        public void DeleteConsiderList(ConsiderGroupHandle considerList, bool propagate)
        {
            // Looks the list up by Id, so the caller's handle does not have to be the stored
            // instance, and a missing list is skipped without error.
            ConsiderGroupHandle handle = _block.ConsiderGroupCollection.Find(considerList.Id);
            if (handle != null)
            {
                _block.ConsiderGroupCollection.Remove(handle);
                _altered = true;
            }
            if (propagate == false)
                return;

            ApplicationCategoryHandle cat = _data.ApplicationCategoryCollection.Find(considerList.ApplicationCategoryID);
            // Propagation applies only to a known top-level category, meaning one whose Parent is
            // Guid.Empty. A child category or an unknown one stops here.
            if(cat == null || cat.Parent != Guid.Empty)
                return;

            Guid idParent = cat.Id;
            IEnumerable<ApplicationCategoryHandle> childAppCats = _data.ApplicationCategoryCollection.Where(ac => ac.Parent == idParent);
            HashSet<Guid> idChildAppCats = new HashSet<Guid>(childAppCats.Select(ac => ac.Id));
            // Matches lists in the direct child categories by name, ignoring case. For example,
            // deleting "Studs" under a root category also removes "STUDS" lists under its
            // children. ToList copies the matches before removal, so the collection is not changed
            // while it is being enumerated.
            List<ConsiderGroupHandle> childConsiderLists = _block.ConsiderGroupCollection.Where(cl => string.Equals(cl.Name, considerList.Name, StringComparison.InvariantCultureIgnoreCase) && idChildAppCats.Contains(cl.ApplicationCategoryID)).ToList();
            if (childConsiderLists.Any())
            {
                foreach (var childCl in childConsiderLists)
                {
                    _block.ConsiderGroupCollection.Remove(childCl);
                }

                _altered = true;
            }
        }

        public CostCategoryHandle CreateMaterialCostCategory(string name)
        {
            // The new category is stamped with today's date.
            CostCategoryHandle costCategory = _block.NewCostCategory(name, DateTime.Today);
            _altered = true;
            return costCategory;
        }

        public void DeleteMaterialCostCategory(CostCategoryHandle costCategory)
        {
            _block.CostCategoryCollection.Remove(costCategory);
            _altered = true;
        }

        public ProductCostHandle UpdateProductCost(EffectiveDateHandle effectiveDate, MaterialHandle material, UnitBaseHandle unitBase, float cost, float price, bool isStocked, bool isUsedForCosting)
        {
            // Find-or-create: when no entry exists, one is added with the Product costing method.
            // An existing entry keeps its costing method and only has the fields below
            // overwritten.
            ProductCostHandle productCost = effectiveDate.ProductCostCollection.Find(material.MaterialCategoryID, material.Id);
            if (productCost == null)
            {
                CostingMethod method = CostingMethod.Product;
                productCost = new ProductCostHandle(material.MaterialCategoryID, material.Id, method, unitBase.Type);
                effectiveDate.ProductCostCollection[material.MaterialCategoryID].Add(productCost);
            }

            productCost.UnitBaseType = unitBase.Type;
            productCost.Cost = cost;
            productCost.Price = price;
            productCost.IsStocked = isStocked;
            productCost.IsUsedForCosting = isUsedForCosting;

            _altered = true;
            return productCost;
        }        

        public ProductCostHandle UpdateAggregateProductCost(EffectiveDateHandle effectiveDate,
                                                            MaterialHandle material,
                                                            AggregateProductHandle aggregateMaterial,
                                                            UnitBaseHandle unitBase,
                                                            float cost,
                                                            float price,
                                                            bool isStocked,
                                                            bool isUsedForCosting)
        {
            // The entry is keyed by the aggregate's id but filed under the plain material's
            // category.
            ProductCostHandle productCost = effectiveDate.ProductCostCollection.Find(material.MaterialCategoryID, aggregateMaterial.Id);
            if (productCost == null)
            {
                CostingMethod method = CostingMethod.Product;
                productCost = new ProductCostHandle(material.MaterialCategoryID, aggregateMaterial.Id, method, unitBase.Type);
                effectiveDate.ProductCostCollection[material.MaterialCategoryID].Add(productCost);
            }

            productCost.UnitBaseType = unitBase.Type;
            productCost.Cost = cost;
            productCost.Price = price;
            productCost.IsStocked = isStocked;
            productCost.IsUsedForCosting = isUsedForCosting;

            _altered = true;
            return productCost;
        }

        public LengthCostHandle UpdateLengthCost(EffectiveDateHandle effectiveDate, MaterialHandle material, UnitBaseHandle unitBase, float cost, float price, bool isStocked, bool isUsedForCosting, float stockLength, Usage usageType, bool isCustom)
        {
            // Converts Usage to StockLengthUsageTypes by its underlying value and delegates.
            return UpdateLengthCost(effectiveDate, material, unitBase, cost, price, isStocked, isUsedForCosting, stockLength, (StockLengthUsageTypes)usageType, isCustom);
        }

        public LengthCostHandle UpdateLengthCost(EffectiveDateHandle effectiveDate, MaterialHandle material, UnitBaseHandle unitBase, float cost, float price, bool isStocked, bool isUsedForCosting, float stockLength, StockLengthUsageTypes usageType, bool isCustom)
        {
            // A missing product cost is created with the LinearLength costing method, and an
            // existing one keeps its own method.
            ProductCostHandle productCost = effectiveDate.ProductCostCollection.Find(material.MaterialCategoryID, material.Id);
            if (productCost == null)
            {
                CostingMethod method = CostingMethod.LinearLength;
                productCost = new ProductCostHandle(material.MaterialCategoryID, material.Id, method, unitBase.Type);
                effectiveDate.ProductCostCollection[material.MaterialCategoryID].Add(productCost);
            }

            LengthCostHandle lengthCost;
            // The stock length picks which entry to look up: 0 selects the random-length entry,
            // 999999f selects the over-length entry, and any other value, such as 240f, matches by
            // length together with usageType. The comparisons are exact float equality.
            if (stockLength == 0)
            {
                lengthCost = productCost.FindRandomLengthCost();
            }
            else if (stockLength == 999999f)
            {
                lengthCost = productCost.FindOverLengthCost();
            }
            else
            {
                lengthCost = productCost.FindStockLengthCost(stockLength, usageType);
            }

            if (lengthCost == null)
            {
                // Only a newly created entry receives isCustom and usageType. An existing entry
                // keeps them and has only its unit base, cost, price and flags replaced.
                lengthCost = new LengthCostHandle(stockLength, usageType, unitBase.Type, cost, price, isUsedForCosting, isStocked, isCustom);
                productCost.LengthCostCollection.AddCost(lengthCost);
            }
            else
            {
                lengthCost.UnitBaseType = unitBase.Type;
                lengthCost.Cost = cost;
                lengthCost.IsStocked = isStocked;
                lengthCost.IsUsedForCosting = isUsedForCosting;
                lengthCost.Price = price;
            }

            _altered = true;
            return lengthCost;
        }

        public void UpdateCurrentDefaultCostCategory(CostCategoryHandle costCategory, bool isDefault)
        {
            costCategory.IsDefault = isDefault;
            _altered = true;
        }

        public void DeleteMaterialCost(EffectiveDateHandle effectiveDate, ProductCostHandle productCost)
        {
            // Removes the whole product cost, together with its length costs, from its category's
            // list on that effective date.
            effectiveDate.ProductCostCollection[productCost.MaterialCategoryID].Remove(productCost);
            _altered = true;
        }

        public void DeleteMaterialCost(ProductCostHandle productCost, LengthCostHandle lengthCost)
        {
            // Removes a single length entry and leaves the product cost in place.
            productCost.LengthCostCollection.Remove(lengthCost);
            _altered = true;
        }

        public void UpdateSubstitutionRuleOrder(SubstitutionGroupHandle group, SubstitutionOrderHandle rule, byte order)
        {
            group.SubstitutionOrderCollection.SetRuleOrder(rule, order);
            _altered = true;
        }

        public void UpdateSubstitutionRuleOrder(SubstitutionGroupHandle group, SubstitutionOrderHandle rule, byte order, bool isActive)
        {
            group.SubstitutionOrderCollection.SetRuleOrder(rule, order);
            // The order is set before the active flag, so the rule's position changes even when it
            // is being deactivated.
            rule.IsActive = isActive;
            _altered = true;
        }

        public List<BrokenRule> Save(bool autoSort)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            // With nothing altered, no commit happens and an empty list is returned.
            if (_altered)
            {
                try
                {
                    _data.Commit();
                    _altered = false;
                }
                catch (Exception exc)
                {
                    // A failed commit is turned into a single BrokenRule instead of being thrown.
                    // _altered stays true, so a later Dispose rolls the changes back.
                    brokenRules.Add(new BrokenRule(exc));
                }
            }
            return brokenRules;
        }

        public List<BrokenRule> Save(bool autoSort, UpdatedMaterialsSectionFlags materialsUpdateFlag)
        {
            // Delegates to Save(autoSort), and the flags argument is passed on to nothing.
            return Save(autoSort);
        }

        public List<BrokenRule> Save()
        {
            // Same as Save(false).
            return Save(false);
        }

        public void Dispose()
        {
            // Rolls back only edits that were never committed or whose commit failed. After a
            // successful Save this does nothing.
            if (_altered)
                _data.Rollback();
        }
    }
}
