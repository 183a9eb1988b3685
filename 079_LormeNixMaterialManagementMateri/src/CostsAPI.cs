using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using LormeNix.Common;
using LormeNix.Common.BusinessManagers;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Materials.Security;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Substitution;
using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;
using LormeNix.MaterialManagement.BusinessManagers;
using LormeNix.MaterialManagement.BusinessManagers.MaterialsLaborCostingConfiguration;
using LormeNix.MaterialManagement.BusinessManagers.RoundingWastage;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.BusinessModel.CostingModel;
using LormeNix.MaterialManagement.V5Adapter;
using LormeNix.MaterialManagement.MaterialsAPI.MaterialCostExport;
using System.Diagnostics.CodeAnalysis;
using LormeNix.MaterialManagement.BusinessModel.Legacy;
using CostingUnitBaseType = LormeNix.Materials.Common.CostingUnitBaseType;

namespace LormeNix.MaterialManagement.MaterialsAPI
{
    public class CostsAPI
    {
        #region Constructor
        private CostsAPI()
        {
            _materialApi = MaterialApi.Instance;
        }
        #endregion Constructor

        #region Properties
        internal static CostsAPI Instance
        {
            get { return _instance; }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// This method returns the material cost categories for a given costing configuration block
        /// </summary>
        /// <param name="org">the organization possessing the costing configuration block holding the cost categories</param>
        /// <returns>the list of material cost categories, without their extended properties loaded</returns>
        public IList<IMaterialCostCategory> GetMaterialCostCategories(IOrganization org)
        {
            var categories = new EntityCollection<MaterialCostCategory>();
            IConfigurationBlock block = _materialApi.GetCostingConfigurationBlock(org);
            if (block != null)
            {
                //Load all the material costs categories of the configuration block
                LormeNix.MaterialManagement.BusinessManagers.MaterialsLaborCostingConfiguration.MaterialCostCategoryManagerBC.GetByParent(block, categories);
            }
            return new List<IMaterialCostCategory>(categories);
        }

        /// <summary>
        /// This method returns the material cost categories for a given organization configuration block (if one exists).
        /// Material costs will be considered valid if cost effective date and costs exist for a cost category.
        /// </summary>
        /// <param name="org">The organization possessing the costing configuration block.</param>
        /// <returns>The list of material cost categories.</returns>
        public List<MaterialCostCategoryModel> GetCostCategoryModels(IOrganization org)
        {
            var block = _materialApi.GetCostingConfigurationBlock(org);

            if (block != null)
            {
                return DataModel.Instance.MaterialCostCategoryCache.GetByParent(block.Id).ToList();
            }

            //Return empty list, instead of null, to prevent breaking things that are expecting a list
            return new List<MaterialCostCategoryModel>();
        }

        /// <summary>
        /// This method returns the material cost categories for a given costing configuration block
        /// </summary>
        /// <param name="block">the costing configuration block holding the cost categories</param>
        /// <param name="costCategories">a collection where the results will be stored into</param>
        public void GetMaterialCostCategories(IConfigurationBlock block, IList<MaterialCostCategory> costCategories)
        {
            //Load all the material costs categories of the configuration block
            LormeNix.MaterialManagement.BusinessManagers.MaterialsLaborCostingConfiguration.MaterialCostCategoryManagerBC.GetByParent(block, costCategories);
        }

        /// <summary>
        /// This method returns the default material cost category for a given organization's costing configuration block
        /// </summary>
        /// <param name="org">the organization</param>
        /// <returns>the material cost category</returns>
        public IMaterialCostCategory GetDefaultMaterialCostCategory(IOrganization org)
        {
            IMaterialCostCategory defaultCategory = null;
            IConfigurationBlock block = _materialApi.GetCostingConfigurationBlock(org);            
            if (block != null)
            {
                defaultCategory = LormeNix.MaterialManagement.BusinessManagers.MaterialsLaborCostingConfiguration.MaterialCostCategoryManagerBC.GetDefaultCostCategoryByParent(block);
            }
            return defaultCategory;
        }

        /// <summary>
        /// This method returns the default material cost category for a given organization's costing configuration block
        /// </summary>
        /// <param name="org">the organization</param>
        /// <returns>the material cost category</returns>
        public MaterialCostCategoryModel GetDefaultMaterialCostCategoryModel(IOrganization org)
        {
            MaterialCostCategoryModel defaultCategory = null;
            var block = _materialApi.GetCostingConfigurationBlock(org);
            
            if (block != null)
            {
                var dataModel = DataModel.Instance;
                // The block handle is selected before the cache is read, so the lookups below run
                // against this organization's block.
                dataModel.DataHandle.SelectBlockHandle(block.Id);

                // The flagged default is preferred. If it is missing or invalid, the first
                // category by name is used instead. Either way, null is returned unless the chosen
                // category is valid.
                defaultCategory = dataModel.MaterialCostCategoryCache.GetByParent(block.Id).FirstOrDefault(mc => mc.IsDefault);

                if (defaultCategory == null || !defaultCategory.IsValid)
                {
                    defaultCategory = dataModel.MaterialCostCategoryCache.GetByParent(block.Id)
                        .OrderBy(x => x.Name).FirstOrDefault();
                }

                MaterialCostCategoryModel validCostCategory = null;
                if (defaultCategory != null && defaultCategory.IsValid)
                {
                    validCostCategory = defaultCategory;
                }
                return validCostCategory;
            }
            // This point is reached only when there is no costing block, so defaultCategory is
            // still null here.
            return defaultCategory;
        }

        /// <summary>
        /// An empty id returns null without touching the data handle.
        /// </summary>
        public MaterialCostCategoryModel GetMaterialCostCategory(Guid costCategoryId)
        {
            if (costCategoryId == Guid.Empty)
                return null;

            var key = DataModel.Instance.DataHandle.FindCostCategoryKey(costCategoryId);
            return DataModel.Instance.MaterialCostCategoryCache[key];
        }

        public MaterialCostCategoryModel GetMaterialCostCategory(Guid costCategoryId, IOrganization org)
        {
            if (costCategoryId == Guid.Empty)
                return null;

            var block = _materialApi.GetCostingConfigurationBlock(org);
            if (block == null)
                return null;

            var parent = new CostCategoryKey(block.Id, costCategoryId);
            return DataModel.Instance.MaterialCostCategoryCache[parent];
        }

        public void PreloadCurrentEffectiveDate(IMaterialCostCategory materialCostCategory)
        {
            var cstCat = materialCostCategory as MaterialCostCategory;
            if (cstCat != null)
            {
                CostEffectiveDate cefUsed = _materialApi.GetCurrentCostEffectiveDate(cstCat);
                LormeNix.MaterialManagement.BusinessManagers.MaterialsLaborCostingConfiguration.MaterialCostManagerBC.BulkLoadByParent(cefUsed);
            }
        }

        /// <summary>
        /// This method returns a list of material costs for a given MaterialCostCategory that may be specified as well as the MaterialCostEffectiveDate defaulting to the most recent effective date given the category specification.
        /// </summary>
        /// <param name="costCategory">The MaterialCostCategory</param>
        /// <param name="material">The material used to do the filtering on the set of MaterialCosts</param>
        /// <param name="checkingForCost">if true, means that we want the material cost to be valid for costing.</param>
        /// <param name="checkingForStock">if true, means that we want the stock and over length material cost to be stocked.</param>
        /// <param name="checkingForInventory">if true, means that we want the stock materials that are not in inventory</param>
        /// <param name="effectiveDate">Cost effectve date to be used.  If not supplised, the current effective date is used.</param>
        /// <returns>The MaterialCosts that meet the criteria's specifications</returns>
        public IEnumerable<IMaterialCost> GetMaterialCosts(IMaterialCostCategory costCategory, IMaterial material = null, DateTime? effectiveDate = null, bool checkingForCost = true, bool checkingForStock = false, bool checkingForInventory = true, bool getAggregateCosts = false)
        {
            var matCosts = new EntityCollection<IMaterialCost>();
            var cat = (MaterialCostCategory)costCategory;
            // An explicit date selects the nearest cost effective date. Otherwise the category's
            // current one is used.
            CostEffectiveDate cefUsed = effectiveDate.HasValue ? _materialApi.GetNearestCostEffectiveDate(cat, effectiveDate.Value) : _materialApi.GetCurrentCostEffectiveDate(cat);

            if (material != null)
            {
                var costs = getAggregateCosts 
                    ? LormeNix.MaterialManagement.BusinessManagers.MaterialsLaborCostingConfiguration.MaterialCostManagerBC.GetAggregateMaterialCosts(material, cefUsed, checkingForInventory)
                    : LormeNix.MaterialManagement.BusinessManagers.MaterialsLaborCostingConfiguration.MaterialCostManagerBC.GetMaterialCosts(material, cefUsed);

                // Only the first cost is checked for inventory, and that result decides for every
                // cost of the material.
                IMaterialCost cost = costs.FirstOrDefault();
                bool inStock = false;

                // When checkingForInventory is false, the inventory lookup is skipped entirely and
                // all costs go on to filtering.
                if (!checkingForInventory)
                {
                    inStock = true;
                }
                else if (cost != null)
                {
                    var c = (MaterialCost)cost;
                    if (c.Material == null)
                    {
                        // Aggregate costs resolve their material from the aggregate cache. Plain
                        // costs use the material cache. Using the wrong cache would look up the id
                        // in the wrong table.
                        c.Material = getAggregateCosts 
                            ? DataModel.Instance.AggregateMaterialCache[c.MaterialId].Entity 
                            : DataModel.Instance.MaterialCache[c.MaterialId].Entity;
                    }
                    if (c.Material != null)
                    {
                        inStock = _materialApi.IsMaterialInInventory(c);
                    }
                }

                if (inStock)
                {
                    //filter out those costs that are not for costing or flagged out of stock...only when we require Costs
                    costs = costs.Where(mc => (!checkingForCost || mc.IsUsedForCosting) && (!checkingForStock || mc.IsStocked));

                    var lengths = costs.OfType<IStockLengthMaterialCost>();
                    var flat = costs.Except(lengths);
                    matCosts.AddRange(flat);

                    var lengthList = lengths.ToList();
                    // The sort puts random lengths first (treated as -1), then fixed stock lengths
                    // in ascending order, then over-lengths (treated as 999999). Lengths that
                    // differ by less than 0.0001 are treated as equal and ordered by usage
                    // priority. This ordering is what the first-match lookups that consume the
                    // list rely on.
                    lengthList.Sort((IStockLengthMaterialCost x, IStockLengthMaterialCost y) =>
                    {
                        var lengthDiff = GetLength(x) - GetLength(y);

                        if (Math.Abs(lengthDiff) < 0.0001f)
                        {
                            return GetUsagePriority(x) - GetUsagePriority(y);
                        }

                        return Math.Sign(lengthDiff);
                    });
                    matCosts.AddRange(lengthList);

                }
            }
            else
            {
                // Without a material, every cost of the effective date is returned, filtered only
                // by the cost and stock flags. No inventory check and no length sorting apply in
                // this case.
                matCosts.AddRange(_materialApi.GetMaterialCosts(cefUsed, checkingForCost, checkingForStock));
            }
            return matCosts;
        }

        /// <summary>
        /// These are sentinel lengths used only for sorting. -1 puts random lengths before every
        /// real stock length, and 999999 puts over-lengths after them.
        /// </summary>
        float GetLength(IStockLengthMaterialCost length)
        {
            if (length.IsRandomLength)
                return -1;
            if (length.IsOverLength)
                return 999999;
            return length.StockLength;
        }

        /// <summary>
        /// A lower value sorts earlier among equal lengths. Exact costing comes first, then costs
        /// flagged both over and random, then over only, then everything else.
        /// </summary>
        int GetUsagePriority(IStockLengthMaterialCost length)
        {
            if ((length.LengthUsage & Usage.CostingExact) == Usage.CostingExact)
                return 0;
            if ((length.LengthUsage & (Usage.CostingOver | Usage.CostingRandom)) == (Usage.CostingOver | Usage.CostingRandom))
                return 1;
            if ((length.LengthUsage & Usage.CostingOver) == Usage.CostingOver)
                return 2;
            return 3;
        }

        public IMaterialCost GetMaterialCost(IEnumerable<IMaterialCost> matCosts, MaterialCostParams costParams = null)
        {
            if (matCosts == null) throw new ArgumentNullException("matCosts");

            var matCost = matCosts.FirstOrDefault();
            if (costParams == null || !(matCost is StockLengthMaterialCost))
                return matCost;

            var lengths = matCosts.OfType<StockLengthMaterialCost>();

            // The three local lengths play different roles. actualLength is the piece length.
            // rawLength is the length before an exact-cost lookup replaces it. length is the
            // length that is finally costed. PercentCost below compares rawLength with length.
            var actualLength = costParams.ActualLength;
            // WastageLength and PercentCost are reset first so that a reused params object never
            // carries values from an earlier call. PercentCost stays at 100 unless partial costing
            // changes it.
            costParams.WastageLength = 0;
            var length = actualLength;
            var rawLength = length;
            costParams.PercentCost = 100;
            IStockLengthMaterialCost costToUse = null;
            if (costParams.LengthRoundingWastageRule != null)
            {
                // Wastage has to be calculated before the stock length, because
                // CalculateStockLength takes the wastage as an input.
                costParams.WastageLength = LengthRoundingWastageRuleManagerBC.CalculateWastageLength(costParams.LengthRoundingWastageRule, costParams.ActualLength);
                costParams.StockLength = LengthRoundingWastageRuleManagerBC.CalculateStockLength(costParams.LengthRoundingWastageRule, lengths, costParams.ActualLength, costParams.WastageLength);
                length = costParams.StockLength;
                rawLength = length;
                // With an alternate cost, the random-length cost is preferred and the over-length
                // cost is the fallback. Unlike FindAlternateLengthCost, this branch does not
                // require the random length to be stocked.
                if (costParams.UseAlternateCost)
                {
                    var alt = lengths.FirstOrDefault(cost => cost.IsRandomLength);
                    if (alt == null)
                    {
                        alt = lengths.FirstOrDefault(cost => cost.IsOverLength);
                    }

                    costToUse = alt;
                }
                else
                {
                    switch (costParams.LengthRoundingWastageRule.CostType)
                    {
                        case CostTypeEnum.UseForCosting:
                            {
                                // Only the Exact cost type can change length, through the out
                                // parameter, to the stock length of the chosen cost. For Over and
                                // Random, length stays at the rule's stock length.
                                costToUse = GetMaterialCost(rawLength, costParams.CostUsage, lengths, out length);
                                break;
                            }
                        case CostTypeEnum.UseOverLength:
                            {
                                costToUse = lengths.FirstOrDefault(cost => cost.IsOverLength);
                                break;
                            }
                        case CostTypeEnum.UseRandomLength:
                            {
                                costToUse = lengths.FirstOrDefault(cost => cost.IsRandomLength);
                                break;
                            }
                    }
                }
            }
            else
            {
                // Without a rounding rule, the stock length reported is whatever length the chosen
                // cost settled on. For the alternate cost it is the unchanged actual length.
                costToUse = (costParams.UseAlternateCost) ? FindAlternateLengthCost(lengths) : GetMaterialCost(rawLength, costParams.CostUsage, lengths, out length);
                costParams.StockLength = length;
            }

            // Partial cost charges only the used share of the costing length. Example: rawLength
            // 90 against a costing length of 120 gives PercentCost 75. The check for a length of 0
            // avoids dividing by zero.
            if (costParams.UsePartialCost && rawLength != length && length != 0)
            { costParams.PercentCost = (rawLength / length * 100); }
            costParams.CostingLength = length;
            return costToUse;
        }

        private IStockLengthMaterialCost GetMaterialCost(float materialLength, Usage usage, IEnumerable<StockLengthMaterialCost> costs, out float costingLength)
        {
            var cost = LormeNix.MaterialManagement.BusinessManagers.MaterialsLaborCostingConfiguration.MaterialCostManagerBC.GetMaterialCost(materialLength, usage, true, costs, out costingLength);
            // Over-length and random-length costs have no fixed stock size, so the piece's own
            // length is costed in their place. The same happens when no cost is found at all.
            if (cost == null || cost.IsOverLength || cost.IsRandomLength)
            {
                costingLength = materialLength;
            }
            return cost;
        }

        public MaterialPieceCost GetMaterialPieceCost(MaterialPieceInfo piece, MaterialCostCategory costCategory, DateTime? effectiveDate, bool usePartialCost = false, bool doRounding = true, int roundingPrecision = 2)
        {
            if (piece == null) throw new ArgumentNullException("piece");
            if (roundingPrecision < 0 || roundingPrecision > 6) throw new ArgumentOutOfRangeException("roundingPrecision", "Precision must be between 0 and 6.");

            var cost = new MaterialPieceCost();
            var material = piece.Material;

            // A null category falls back to the default category of a null organization.
            if (costCategory == null)
                costCategory = (MaterialCostCategory)GetDefaultMaterialCostCategory(null);

            CostEffectiveDate cefUsed = effectiveDate.HasValue ? _materialApi.GetNearestCostEffectiveDate(costCategory, effectiveDate.Value) : _materialApi.GetCurrentCostEffectiveDate(costCategory);

            // Composite materials skip the length and rule logic. Cost and price are each treated
            // as a unit value, and only the cost receives the cost-wastage adjustment.
            if (material.IsComposite)
            {
                // Wastage is applied before rounding, so the rounded figure already includes it.
                float compositeCost = _materialApi.CalculateCompositeMaterialCost(material, cefUsed);
                float compositePrice = (float)GetPrice(material, cefUsed);
                ApplyCostWastage(piece, ref compositeCost);

                if (doRounding)
                {
                    compositeCost = (float)Math.Round(compositeCost, roundingPrecision);
                    compositePrice = (float)Math.Round(compositePrice, roundingPrecision);
                }

                cost.BasedUnitsType = CostingUnitBaseType.Unit;

                // for composite materials, the cost equals the unit cost and the price equals the unit price
                cost.Cost = compositeCost;
                cost.Price = compositePrice;
                cost.UnitCost = compositeCost;
                cost.UnitPrice = compositePrice;

                return cost;
            }

            var matCosts = GetMaterialCosts(costCategory, material, effectiveDate, true, false, true);

            if (matCosts.Any())
            {
                // The -1 initial values are always overwritten by the out parameters before they
                // are used.
                float matCost = -1;
                float matPrice = -1;

                IMaterialCost firstCost = matCosts.First();
                if (firstCost is StockLengthMaterialCost)
                {
                    // This object will contain the approriate rounding wastage rules that represents the logic for all the materials in a production facility.
                    ILengthRoundingWastageRule lengthRoundingWastageRule = RoundingWastageAPI.Instance.GetLengthRoundingWastageRule(piece.ActualLength, piece.EntityTypeId, piece.MemberType, piece.ApplicationCategoryId,  piece.MaterialCategoryId, piece.RoundingWastageSchemeId);

                    var costParam = new MaterialCostParams
                    {
                        ActualLength = piece.ActualLength,
                        CostUsage = piece.RequestedUsage,
                        LengthRoundingWastageRule = lengthRoundingWastageRule,
                        UseAlternateCost = piece.UseAlternateLengthCost,
                        UsePartialCost = usePartialCost
                    };

                    var materialCost = GetMaterialCost(matCosts, costParam);
                    // CostingLength and PercentCost come from the GetMaterialCost call just before
                    // this, so the order of these two calls matters.
                    var isPricingFound = GetMaterialPricing(materialCost, out matCost, out matPrice, costParam.CostingLength, costParam.PercentCost);
                    ApplyCostWastage(piece, ref matCost);

                    var smc = materialCost as IStockLengthMaterialCost;
                    // If no stock-length cost was chosen, or pricing failed, Cost and Price keep
                    // their default values and only StockLength is set.
                    if (smc != null && isPricingFound)
                    {
                        cost.CostingUsage = smc.LengthUsage;
                        cost.BasedUnitsType = smc.BasedUnitsType;
                        cost.Cost = matCost;
                        cost.Price = matPrice;
                        cost.UnitCost = smc.Cost;
                        cost.UnitPrice = smc.Price;
                    }

                    cost.StockLength = costParam.StockLength;
                }
                else
                {
                    var materialCostBase = (MaterialCost)firstCost;

                    // Non-length costs are converted to a per-unit cost and price. Only the cost
                    // receives wastage, and the unit fields keep the raw cost record values.
                    LormeNix.MaterialManagement.BusinessManagers.MaterialsLaborCostingConfiguration.MaterialCostManagerBC.CostPerConverter(out matCost, firstCost, CostingUnitBaseType.Unit, false);
                    LormeNix.MaterialManagement.BusinessManagers.MaterialsLaborCostingConfiguration.MaterialCostManagerBC.CostPerConverter(out matPrice, firstCost, CostingUnitBaseType.Unit, true);
                    ApplyCostWastage(piece, ref matCost);

                    cost.Cost = matCost;
                    cost.Price = matPrice;
                    cost.CostingUsage = Usage.None;
                    cost.BasedUnitsType = materialCostBase.BasedUnitsType.ToUnitBaseType();
                    cost.UnitCost = materialCostBase.Cost;
                    cost.UnitPrice = materialCostBase.Price;
                }

                // Rounding happens after wastage, so it applies to the final figures. The
                // precision is limited to the 0–6 range checked at entry.
                if (doRounding)
                {
                    cost.Cost = (float)Math.Round(cost.Cost, roundingPrecision);
                    cost.Price = (float)Math.Round(cost.Price, roundingPrecision);
                }
            }
            return cost;
        }

        private static void ApplyCostWastage(MaterialPieceInfo piece, ref float cost)
        {
            cost = MaterialApi.RoundingWastage.GetCostWastageAdjustedCost(piece.CostWastageSchemeId, piece.ProductType,
                piece.MaterialCategoryId, cost);
        }

        /// <summary>
        /// Calculate the material cost for a per unit cost.
        /// </summary>
        /// <param name="material">The material of the piece for which we want to calculate the cost.</param>
        /// <returns>The material cost as a scalar.</returns>
        public double GetCost(IMaterial material)
        {
            return GetCost(material, (IOrganization)null);
        }

        /// <summary>
        /// Calculate the material cost for a per unit cost.
        /// </summary>
        /// <param name="material">The material of the piece for which we want to calculate the cost.</param>
        /// <param name="org">The organization to use.</param>
        /// <returns>The material cost as a scalar.</returns>
        public double GetCost(IMaterial material, IOrganization org)
        {
            return GetCost(material, GetDefaultMaterialCostCategory(org));
        }

        /// <summary>
        /// Calculate the material cost for a per unit cost.
        /// </summary>
        /// <param name="material">The material of the piece for which we want to calculate the cost.</param>
        /// <param name="materialList">The materialList to be used.</param>
        /// <returns>The material cost as a scalar.</returns>
        public double GetCost(IMaterial material, IConsiderList materialList)
        {
            IMaterialCostCategory mcc = materialList == null ? null : materialList.MaterialCostCategory;
            return GetCost(material, mcc);
        }

        /// <summary>
        /// Calculate the material cost for a per unit cost.
        /// </summary>
        /// <param name="material">The material of the piece for which we want to calculate the cost.</param>
        /// <param name="costCategory">The costCategory to be used.</param>
        /// <returns>The material cost as a scalar.</returns>
        public double GetCost(IMaterial material, IMaterialCostCategory costCategory)
        {
            CostingUnitBaseType basedUnit = CostingUnitBaseType.Unit;
            return GetCost(material, ref basedUnit, costCategory);
        }

        /// <summary>
        /// Calculate the material cost and provide the applied cost unit (unit/per foot) as a out parameter.
        /// </summary>
        /// <param name="material">The material of the piece for which we want to calculate the cost.</param>
        /// <param name="basedUnit">Cost unit which was applied for the cost calculation.</param>
        /// <param name="costCategory">The costCategory to be used.</param>
        /// <returns>The material cost as a scalar.</returns>
        public double GetCost(IMaterial material, ref CostingUnitBaseType basedUnit, IMaterialCostCategory costCategory)
        {
            var ced = _materialApi.GetCurrentCostEffectiveDate((MaterialCostCategory)costCategory);
            return GetCost(material, ref basedUnit, ced);
        }

        /// <summary>
        /// Calculate the material cost for a per unit cost.
        /// </summary>
        /// <param name="material">The material of the piece for which we want to calculate the cost.</param>
        /// <param name="costEffectiveDate">CostEffectiveDate to be used.</param>
        /// <returns>The material cost as a scalar.</returns>
        public double GetCost(IMaterial material, CostEffectiveDate costEffectiveDate)
        {
            CostingUnitBaseType basedUnit = CostingUnitBaseType.Unit;
            return GetCost(material, ref  basedUnit, costEffectiveDate);
        }

        /// <summary>
        /// Calculate the material cost and provide the applied cost unit (unit/per foot) as a out parameter.
        /// </summary>
        /// <param name="material">The material of the piece for which we want to calculate the cost.</param>
        /// <param name="basedUnit">Cost unit which was applied for the cost calculation.</param>
        /// <param name="costEffectiveDate">CostEffectiveDate to be used.</param>
        /// <returns>The material cost as a scalar.</returns>
        public double GetCost(IMaterial material, ref CostingUnitBaseType basedUnit, CostEffectiveDate costEffectiveDate)
        {
            double cost = 0;

            // A null material or effective date gives a cost of 0.
            if ((material != null) && (costEffectiveDate != null))
            {
                // Composite materials return the composite total directly, and basedUnit is not
                // updated.
                if (material.IsComposite)
                {
                    // composite material cost always requires a cost effective date
                    return _materialApi.CalculateCompositeMaterialCost(material, costEffectiveDate);
                }
                IList<MaterialCost> matCosts = GetMaterialCosts(costEffectiveDate.MaterialCostCategory, material, costEffectiveDate.EffectiveDate).Cast<MaterialCost>().ToList();
                cost = _materialApi.GetBasedUnitCost(matCosts, ref basedUnit, false);
            }
            return cost;
        }

        /// <summary>
        /// Calculate the material cost for a given length of the material and provide the adjusted piece length which was used for the cost calculation as out parameter. 
        /// </summary>
        /// <param name="material">The material of the piece for which we want to calculate the cost.</param>
        /// <param name="length">Actual length of the piece, this method updates the value of this parameter by the stock length according to the computed length cost.</param>
        /// <param name="usage">The usage of the piece, standard/over/random etc.</param>
        /// <param name="org">The organization to use.</param>
        /// <returns>The material cost as a scalar.</returns>
        public double GetCost(IMaterial material, ref float length, Usage usage, IOrganization org)
        {
            return GetCost(material, ref length, usage, GetDefaultMaterialCostCategory(org));
        }

        /// <summary>
        /// Calculate the material cost for a given length of the material and provide the adjusted piece length which was used for the cost calculation as out parameter. 
        /// </summary>
        /// <param name="material">The material of the piece for which we want to calculate the cost.</param>
        /// <param name="length">Actual length of the piece, this method updates the value of this parameter by the stock length according to the computed length cost.</param>
        /// <param name="usage">The usage of the piece, standard/over/random etc.</param>
        /// <param name="costCategory">The costCategory to be used.</param>
        /// <returns>The material cost as a scalar.</returns>
        public double GetCost(IMaterial material, ref float length, Usage usage, IMaterialCostCategory costCategory)
        {
            CostingUnitBaseType basedUnit = CostingUnitBaseType.Unit;
            return GetCost(material, ref length, usage, ref basedUnit, costCategory);
        }

        /// <summary>
        /// Calculate the material cost for a given length of the material and provide the adjusted piece length which was used for the cost calculation as out parameter. 
        /// </summary>
        /// <param name="material">The material of the piece for which we want to calculate the cost.</param>
        /// <param name="length">Actual length of the piece, this method updates the value of this parameter by the stock length according to the computed length cost.</param>
        /// <param name="usage">The usage of the piece, standard/over/random etc.</param>
        /// <param name="basedUnit">Cost unit which was applied for the cost calculation.</param>
        /// <param name="costCategory">The costCategory to be used.</param>
        /// <returns>The material cost as a scalar.</returns>
        public double GetCost(IMaterial material, ref float length, Usage usage, ref CostingUnitBaseType basedUnit, IMaterialCostCategory costCategory)
        {
            double cost = 0;
            float roundedLength = 0;
            StockLengthMaterialCost matCost = GetMaterialLengthCost(material, length, usage, costCategory, null, out roundedLength);
            if (matCost != null)
            {
                // For over-length and random-length costs the caller's length is left as it was.
                // Only fixed stock costs round it up to the stock length.
                if (!(matCost.IsOverLength || matCost.IsRandomLength))
                {
                    length = roundedLength;
                }
                cost = _materialApi.GetBasedUnitCost(matCost, ref basedUnit, false, length);
            }
            return cost;
        }

        /// <summary>
        /// Calculate the material price for a given length of the material and provide the adjusted piece length which was used for the cost calculation as out parameter. 
        /// </summary>
        /// <param name="material">The material of the piece for which we want to calculate the cost</param>
        /// <param name="length">actual length of the piece, this method updates the value of this parameter by the stock length according to the computed length cost.</param>
        /// <param name="usage">The usage of the piece, standard/over/random etc.</param>
        /// <param name="org">The organization to use.</param>
        /// <returns>The material cost as a scalar.</returns>
        public double GetPrice(IMaterial material, ref float length, Usage usage, IOrganization org)
        {
            return GetPrice(material, ref length, usage, GetDefaultMaterialCostCategory(org));
        }

        /// <summary>
        /// Calculate the material price for a given length of the material and provide the adjusted piece length which was used for the cost calculation as out parameter. 
        /// </summary>
        /// <param name="material">The material of the piece for which we want to calculate the cost.</param>
        /// <param name="length">Actual length of the piece, this method updates the value of this parameter by the stock length according to the computed length cost.</param>
        /// <param name="usage">The usage of the piece, standard/over/random etc.</param>
        /// <param name="costCategory">The costCategory to be used.</param>
        /// <returns>The material cost as a scalar.</returns>
        public double GetPrice(IMaterial material, ref float length, Usage usage, IMaterialCostCategory costCategory)
        {
            CostingUnitBaseType basedUnit = CostingUnitBaseType.Unit;
            return GetPrice(material, ref length, usage, ref basedUnit, costCategory);
        }

        /// <summary>
        /// Calculate the material price for a given length of the material and provide the adjusted piece length which was used for the cost calculation as out parameter. 
        /// </summary>
        /// <param name="material">The material of the piece for which we want to calculate the cost.</param>
        /// <param name="length">Actual length of the piece, this method updates the value of this parameter by the stock length according to the computed length cost.</param>
        /// <param name="usage">The usage of the piece, standard/over/random etc.</param>
        /// <param name="basedUnit">Cost unit which was applied for the cost calculation.</param>
        /// <param name="costCategory">The costCategory to be used.</param>
        /// <returns>The material cost as a scalar.</returns>
        public double GetPrice(IMaterial material, ref float length, Usage usage, ref CostingUnitBaseType basedUnit, IMaterialCostCategory costCategory)
        {
            var ced = _materialApi.GetCurrentCostEffectiveDate((MaterialCostCategory)costCategory);
            return GetPrice(material, ref length, usage, ref basedUnit, ced);
        }

        /// <summary>
        /// Calculate the material costs for a given length of the material and provide the adjusted piece length which was used for the cost calculation as out parameter. 
        /// </summary>
        /// <param name="material">The material of the piece for which we want to calculate the cost.</param>
        /// <param name="length">Actual length of the piece, this method updates the value of this parameter by the stock length according to the computed length cost.</param>
        /// <param name="usage">The usage of the piece, standard/over/random etc.</param>
        /// <param name="costEffectiveDate">The CostEffectiveDate to be used</param>
        /// <returns>The material price as a scalar.</returns>
        public double GetPrice(IMaterial material, ref float length, Usage usage, CostEffectiveDate costEffectiveDate)
        {
            CostingUnitBaseType basedUnit = CostingUnitBaseType.Unit;
            return GetPrice(material, ref length, usage, ref basedUnit, costEffectiveDate);
        }

        /// <summary>
        /// Calculate the material costs for a given length of the material and provide the adjusted piece length which was used for the cost calculation as out parameter. 
        /// </summary>
        /// <param name="material">The material of the piece for which we want to calculate the cost.</param>
        /// <param name="length">Actual length of the piece, this method updates the value of this parameter by the stock length according to the computed length cost.</param>
        /// <param name="usage">The usage of the piece, standard/over/random etc.</param>
        /// <param name="basedUnit">Cost unit which was applied for the cost calculation.</param>
        /// <param name="costEffectiveDate">The CostEffectiveDate to be used</param>
        /// <returns>The material price as a scalar.</returns>
        public double GetPrice(IMaterial material, ref float length, Usage usage, ref CostingUnitBaseType basedUnit, CostEffectiveDate costEffectiveDate)
        {
            double price = 0;
            float roundedLength = 0;
            StockLengthMaterialCost matCost = GetMaterialLengthCost(material, length, usage, costEffectiveDate, out roundedLength);
            if (matCost != null)
            {
                // This follows the same rule as GetCost: the ref length changes only for fixed
                // stock-length costs.
                if (!(matCost.IsOverLength || matCost.IsRandomLength))
                {
                    length = roundedLength;
                }
                price = _materialApi.GetBasedUnitCost(matCost, ref basedUnit, true, length);
            }
            return price;
        }

        //This method will return the correct material Length Cost. The cost might be an over length mat cost or a 'Usable' cost depending on the passed in length
        private StockLengthMaterialCost GetMaterialLengthCost(IMaterial material, float length, Usage usage, CostEffectiveDate costEffectiveDate, out float roundedLength)
        {
            return GetMaterialLengthCost(material, length, usage, costEffectiveDate.MaterialCostCategory, costEffectiveDate.EffectiveDate, out roundedLength);
        }

        //This method will return the correct material Length Cost. The cost might be an over length mat cost or a 'Usable' cost depending on the passed in length
        internal StockLengthMaterialCost GetMaterialLengthCost(IMaterial material, float length, Usage usage, IMaterialCostCategory costCategory, DateTime? effectiveDate, out float roundedLength)
        {
            var costs = GetMaterialCosts(costCategory, material, effectiveDate)
                .OfType<StockLengthMaterialCost>();
                
            var matCost = MaterialCostManagerBC.GetMaterialCost(length, usage, true, costs, out roundedLength);
            return matCost;
        }

        /// <summary>
        /// Calculate the material costs for a given length of the material and provide the adjusted piece length which was used for the cost calculation as out parameter. 
        /// </summary>
        /// <param name="material">The material of the piece for which we want to calculate the cost.</param>
        /// <returns>The material price as a scalar.</returns>
        public double GetPrice(IMaterial material)
        {
            return GetPrice(material, (IOrganization)null);
        }

        /// <summary>
        /// Calculate the material costs for a given length of the material and provide the adjusted piece length which was used for the cost calculation as out parameter. 
        /// </summary>
        /// <param name="material">The material of the piece for which we want to calculate the cost.</param>
        /// <param name="org">The organization to use</param>
        /// <returns>The material price as a scalar.</returns>
        public double GetPrice(IMaterial material, IOrganization org)
        {
            return GetPrice(material, GetDefaultMaterialCostCategory(org));
        }

        /// <summary>
        /// Calculate the material costs for a given length of the material and provide the adjusted piece length which was used for the cost calculation as out parameter. 
        /// </summary>
        /// <param name="material">The material of the piece for which we want to calculate the cost.</param>
        /// <param name="materialList">The materialList to be used.</param>
        /// <returns>The material price as a scalar.</returns>
        public double GetPrice(IMaterial material, IConsiderList materialList)
        {
            IMaterialCostCategory mcc = materialList == null ? null : materialList.MaterialCostCategory;
            return GetPrice(material, mcc);
        }

        /// <summary>
        /// Calculate the material costs for a given length of the material and provide the adjusted piece length which was used for the cost calculation as out parameter. 
        /// </summary>
        /// <param name="material">The material of the piece for which we want to calculate the cost.</param>
        /// <param name="costCategory">The costCategory to be used.</param>
        /// <returns>The material price as a scalar.</returns>
        public double GetPrice(IMaterial material, IMaterialCostCategory costCategory)
        {
            CostingUnitBaseType basedUnit = CostingUnitBaseType.Unit;
            return GetPrice(material, ref basedUnit, costCategory);
        }

        /// <summary>
        /// Calculate the material price and provide the applied cost unit (unit/per foot) as a out parameter.  
        /// </summary>
        /// <param name="material">The material of the piece for which we want to calculate the cost.</param>
        /// <param name="basedUnit">Cost unit which was applied for the cost calculation.</param>
        /// <param name="costCategory">The costCategory to be used.</param>
        /// <returns>The material cost as a scalar.</returns>
        public double GetPrice(IMaterial material, ref CostingUnitBaseType basedUnit, IMaterialCostCategory costCategory)
        {
            var ced = _materialApi.GetCurrentCostEffectiveDate((MaterialCostCategory)costCategory);
            return GetPrice(material, ref basedUnit, ced);
        }

        /// <summary>
        /// Calculate the material price.  
        /// </summary>
        /// <param name="material">The material of the piece for which we want to calculate the cost.</param>
        /// <param name="costEffectiveDate">The CostEffectiveDate to be used</param>
        /// <returns>The material cost as a scalar.</returns>
        public double GetPrice(IMaterial material, CostEffectiveDate costEffectiveDate)
        {
            var basedUnit = CostingUnitBaseType.Unit;
            return GetPrice(material, ref basedUnit, costEffectiveDate);
        }

        /// <summary>
        /// Calculate the material price and provide the applied cost unit (unit/per foot) as a out parameter.  
        /// </summary>
        /// <param name="material">The material of the piece for which we want to calculate the cost.</param>
        /// <param name="basedUnit">Cost unit which was applied for the cost calculation.</param>
        /// <param name="costEffectiveDate">The CostEffectiveDate to be used</param>
        /// <returns>The material cost as a scalar.</returns>
        public double GetPrice(IMaterial material, ref CostingUnitBaseType basedUnit, CostEffectiveDate costEffectiveDate)
        {
            double price = 0;

            // A null material or effective date gives a price of 0.
            if ((material != null) && (costEffectiveDate != null))
            {
                IList<MaterialCost> matCosts = GetMaterialCosts(costEffectiveDate.MaterialCostCategory, material, costEffectiveDate.EffectiveDate).Cast<MaterialCost>().ToList();
                price = _materialApi.GetBasedUnitCost(matCosts, ref basedUnit, true);
            }

            return price;
        }

        /// <summary>
        /// This method checks whether the specified material belongs to the list of material categories to consider standard lengths 
        /// or not.
        /// </summary>
        /// <param name="material">The material whose is to be validated</param>
        /// <returns>A boolean indicating the outcome of the test</returns>
        public bool IsStockLengthMaterial(IMaterial material)
        {
            bool returnValue = false;
            if (material != null)
            {
                IMaterialCategory materialCategory = MaterialApi.Definitions.GetMaterialCategory(((Material)material).MaterialCategoriesId);
                if (materialCategory != null)
                {
                    returnValue = ((MaterialCategory)materialCategory).IsStockLength;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// This API tell if the cost unit is applicable for the given material, i.e., the material category of the given material supports the given cost unit:
        /// cost per unit/cost per foot.
        /// </summary>
        /// <param name="material">The material which is used to get the material category and entity type.</param>
        /// <param name="costingUnit">The cost unit either per unit or per foot.</param>
        /// <returns>Return true if it is applicable.</returns>
        public bool IsApplicableCostUnit(IMaterial material, CostingUnitBaseType costingUnit)
        {
            bool returnValue = false;
            Type entityType = null;
            if (material != null)
            {
                entityType = MaterialManagementManagerBCHelper.Instance.GetEntityTypeAndMaterialCategoryMapping(((Material)material).MaterialCategoriesId);
            }
            if (entityType != null)
            {
                MaterialCategory materialCategory = (MaterialCategory)MaterialApi.Definitions.GetMaterialCategory(((Material)material).MaterialCategoriesId);
                var supportedCostingUnit = ConstantTable.GetSupportedCostingUnits(entityType, materialCategory.IsStockLength);

                returnValue = supportedCostingUnit.SupportedUnits.Select(unit => unit.ToUnitBaseType()).Contains(costingUnit);
            }
            return returnValue;
        }

        /// <summary>
        /// This method returns how we handle OverLengths if one exists for this material.
        /// </summary>
        /// <param name="material">The material to get Over Length information from.</param>
        /// <param name="materialList">The list containing the cost category.</param>
        /// <returns>The over length option.</returns>
        public OverLengthOption GetOverLengthOption(IMaterial material, IConsiderList materialList)
        {
            var costCategory = (materialList != null) ? materialList.MaterialCostCategory : null;

            if(costCategory != null)
            {
                return GetOverLengthOption(material, costCategory);
            }
            return OverLengthOption.None;
        }

        /// <summary>
        /// This method returns how we handle OverLengths if one exists for this material.
        /// </summary>
        /// <param name="material">The material to get Over Length information from.</param>
        /// <param name="costCategory">The cost category to use.</param>
        /// <returns>The over length option.</returns>
        public OverLengthOption GetOverLengthOption(IMaterial material, IMaterialCostCategory costCategory)
        {
            var overLengthOptions = OverLengthOption.None;
            var matCost = GetMaterialCosts(costCategory, material)
                .OfType<IStockLengthMaterialCost>()
                .FirstOrDefault(item => item.IsOverLength);
            
            // The mask keeps only the MultiplePieces bit of the first over-length cost's option. A
            // material with no over-length cost gives None.
            if (matCost != null)
            {
                overLengthOptions = matCost.OverLengthOption & OverLengthOption.MultiplePieces;
            }
            return overLengthOptions;
        }

        /// <summary>
        /// This method checks whether the specified material is in stock or not.
        /// </summary>
        /// <param name="material">The material to check.</param>
        /// <returns>Boolean indicating if stocked or not.</returns>
        public bool IsInStock(IMaterial material, IConsiderList materialList)
        {
            var costCategory = (materialList != null) ? materialList.MaterialCostCategory : null;
            return IsInStock(material, 0, Usage.None, costCategory, null);
        }

        /// <summary>
        /// This method checks whether the specified material is in stock or not.
        /// </summary>
        /// <param name="material">The material to check.</param>
        /// <returns>Boolean indicating if stocked or not.</returns>
        public bool IsInStock(IMaterial material, float length, Usage usage)
        {
            return IsInStock(material, length, usage, null, null);
        }

        /// <summary>
        /// This method checks whether the specified material is in stock or not.
        /// </summary>
        /// <param name="material">The material to check.</param>
        /// <returns>Boolean indicating if stocked or not.</returns>
        public bool IsInStock(IMaterial material, float length = 0, Usage usage = Usage.None, IMaterialCostCategory costCategory = null, DateTime? costEffectiveDate = null)
        {
            if(material == null)
                throw new ArgumentNullException("material");

            IEnumerable<IMaterialCost> matCost = GetMaterialCosts(costCategory, material, costEffectiveDate, false, true);

            // Without a usage, any stocked cost counts as in stock. Costing validity is not
            // required, because checkingForCost is false.
            if (usage == Usage.None)
                return matCost.Any();

            var costs = matCost.OfType<StockLengthMaterialCost>();
            float prevLength;

            // With a usage, stock is decided by the stock-length rules for that length, and the
            // previous length is discarded.
            var result = MaterialCostManagerBC.GetMaterialStock(length, usage, true, costs, out prevLength);
            return result != null;
        }

        /// <summary>
        /// This method returns the stock length material cost used for the given length of the material.
        /// </summary>
        /// <param name="material">The material whose cost is to be determined.</param>
        /// <param name="length">The actual length of the piece.</param>
        /// <returns>The stock length material cost, or null if none applies.</returns>
        public IStockLengthMaterialCost GetStockLengthMaterialCost(IMaterial material, float length)
        {
            var matCosts = GetMaterialCosts(null, material);
            var costParams = new MaterialCostParams { ActualLength = length };
            var materialCost = GetMaterialCost(matCosts, costParams);
            return materialCost as IStockLengthMaterialCost;
        }

        /// <summary>
        /// Gets the material pricing. This is usually this method should be used in place of GetMaterialCost, unless the MaterialCost is needed.
        /// </summary>
        /// <param name="matCost">Cost</param>
        /// <param name="cost">The cost of the material, as a float.</param>
        /// <param name="price">The price of the material, as a float.</param>
        /// <param name="costingLength">The length to be used to calculate cost, generally used in conjunction with percentCost. If not used, the cost length will be based on MaterialCost unit and the piece's length.</param>
        /// <param name="percentCost">The percentCost to use with the costingLength. If not used, is equal to 100%, or cost of the material.</param>
        /// <returns>Returns true/false depending on whether pricing was possible with the unit round type.</returns>
        public bool GetMaterialPricing(IMaterialCost matCost, out float cost, out float price, float costingLength = 0, float percentCost = 100)
        {
            // Success is taken from the cost conversion alone. If it fails, both outputs are
            // forced to 0, even if the price conversion succeeded.
            bool result = MaterialCostManagerBC.CostPerConverter(out cost, matCost, CostingUnitBaseType.Unit, false, costingLength);
            MaterialCostManagerBC.CostPerConverter(out price, matCost, CostingUnitBaseType.Unit, true, costingLength);
            if (result)
            {
                // Example: percentCost 75 scales a cost of 40 to 30. The default of 100 leaves
                // values unchanged.
                float percent = percentCost / 100;
                cost *= percent;
                price *= percent;
            }
            else
            {
                cost = 0.0f;
                price = 0.0f;
            }
            return result;
        }

        /// <summary>
        /// This method returns the cost for the given length of the material
        /// </summary>
        /// <param name="material">The material whose Length is to be determined</param>
        /// <param name="materialLength">The length of the material</param>
        /// <param name="usage">The usage</param>
        /// <returns>The length of the material corresponding to the workpiece length</returns>
        public float GetMaterialLengthCost(IMaterial material, IConsiderList considerList, float materialLength, Usage usage)
        {
            // -1 signals a null material. A cost of 0 can still come back from the conversion.
            if (material == null)
                return -1.0f;

            var costCategory = (considerList != null) ? considerList.MaterialCostCategory : null;

            if (costCategory == null)
                costCategory = GetDefaultMaterialCostCategory(null);

            var effDate = _materialApi.GetCurrentCostEffectiveDate((MaterialCostCategory)costCategory);

            IEnumerable<StockLengthMaterialCost> cost = GetStockLengthMaterialCosts(effDate, material);

            float roundedLength;
            var retLength = MaterialCostManagerBC.GetMaterialCost(materialLength, usage, true, cost, out roundedLength);
            float cost1;
            MaterialCostManagerBC.CostPerConverter(out cost1, retLength, CostingUnitBaseType.Foot, roundedLength);
            return cost1;
        }

        /// <summary>
        /// Returns the material Cost based on given cost effective date.
        /// </summary>
        /// <param name="ced">Cost effective date</param>
        /// <param name="material">Material for which the cost needs to be returned</param>
        /// <returns>Returns the material cost based on given cost effective date.</returns>
        private IEnumerable<StockLengthMaterialCost> GetStockLengthMaterialCosts(CostEffectiveDate ced, IMaterial material)
        {
            var costs = MaterialCostManagerBC.GetMaterialCosts(material, ced);
            var usableCosts = costs.Where(cost => cost.IsUsedForCosting);
            var realCosts = usableCosts.OfType<StockLengthMaterialCost>().ToList();
            // This uses the same ordering as GetMaterialCosts, so lookups on this list behave the
            // same way. Only costs used for costing are kept.
            realCosts.Sort((x, y) =>
            {
                var lengthDiff = GetLength(x) - GetLength(y);

                if (Math.Abs(lengthDiff) < 0.0001f)
                {
                    return GetUsagePriority(x) - GetUsagePriority(y);
                }

                return Math.Sign(lengthDiff);
            });
            return realCosts;
        }

        /// <summary>
        /// This method returns the material cost per unit or per foot for the given length of the material
        /// </summary>
        /// <param name="material">The material whose Length is to be determined</param>
        /// <param name="materialLength">The length of the material</param>
        /// <param name="usage">The usage</param>
        /// <returns>The basedUnit of the material corresponding to the workpiece length</returns>
        public CostingUnitBaseType GetMaterialLengthCostMethod(IMaterial material, IConsiderList considerList, float materialLength, Usage usage)
        {
            // Default is returned when there is no material or no matching cost.
            var bUtype = CostingUnitBaseType.Default;
            if (material != null)
            {
                var costCategory = considerList == null ? null : considerList.MaterialCostCategory;
                // The inventory check is off here, so the costing unit can be found even for
                // materials not in inventory.
                var matCost = GetMaterialCosts(costCategory, material, null, true, false, false)
                    .OfType<StockLengthMaterialCost>();
                float roundedLength;
                var cost = MaterialCostManagerBC.GetMaterialCost(materialLength, usage, true, matCost, out roundedLength);
                if (cost != null)
                    bUtype = cost.BasedUnitsType.ToUnitBaseType();
            }
            return bUtype;
        }

        /// <summary>  
        /// This method returns the maximun stock length for a material
        /// </summary>
        /// <param name="material">The material whose Length is to be determined</param>
        /// <param name="considerList">The consider list holding the cost category</param>
        /// <param name="usage">The usage of the length</param>
        /// <returns>The maximun stock length for the material.</returns>
        public float GetMaterialMaxStockLength(IMaterial material, IConsiderList considerList, Usage usage)
        {
            return GetMaterialMaxStockLength(material, considerList, usage, null);
        }

        /// <summary>  
        /// This method returns the maximun stock length for a material
        /// </summary>
        /// <param name="material">The material whose Length is to be determined</param>
        /// <param name="considerList">The consider list holding the cost category</param>
        /// <param name="usage">The usage of the length</param>
        /// <param name="org">The organization to use.</param>
        /// <returns>The maximun stock length for the material.</returns>
        public float GetMaterialMaxStockLength(IMaterial material, IConsiderList considerList, Usage usage, IOrganization org)
        {
            IMaterialCostCategory costCategory;
            // A list without a category falls back to the organization's default category.
            if (considerList == null || considerList.MaterialCostCategory == null)
            {
                costCategory = GetDefaultMaterialCostCategory(org);
            }
            else
            {
                costCategory = considerList.MaterialCostCategory;
            }
            var ced = _materialApi.GetCurrentCostEffectiveDate((MaterialCostCategory)costCategory);
            return MaterialCostManagerBC.GetMaterialMaxLengthBaseMethod(material, usage, ced);
        }

        private IStockLengthMaterialCost FindAlternateLengthCost(IEnumerable<IStockLengthMaterialCost> costs)
        {
            // The random length must also be stocked. The over-length fallback carries no stock
            // condition.
            var alt = costs.FirstOrDefault(cost => cost.IsRandomLength && cost.IsStocked);
            if (alt == null)
            {
                alt = costs.FirstOrDefault(cost => cost.IsOverLength);
            }
            return alt;
        }

        /// <summary>
        /// This method returns the one-foot stock length corresponding to the length of the door.
        /// </summary>
        /// <param name="material">The material whose Length is to be determined</param>
        /// <param name="considerList">The consider list</param>
        /// <param name="workPieceLength">The length of the workpiece</param>
        /// <param name="usage">The usage of the length</param>
        /// <param name="checkCost">Discard costs not valid for costing</param>
        /// <param name="prevLength">(out parameter) The length corresponding to the previous (one-foot lesser) stock length</param>
        /// <returns>The length of the material corresponding to the workpiece length</returns>
        public float GetMaterialStockLength(IMaterial material, IConsiderList considerList, float realLength, Usage usage, bool checkCost, ref float prevLength)
        {
            StockLengthMaterialCost returnValue = null;
            StockLengthMaterialCost prevLengthCost = null;
            var length = 0.0f;

            var mcc = considerList != null ? considerList.MaterialCostCategory : null;
            returnValue = GetMaterialStockLengthBaseMethod(material, mcc, realLength, usage, checkCost, ref prevLengthCost, out length);

            if (returnValue != null)
            {
                // prevLength is written only when a stock length was found. It becomes 0 when no
                // shorter qualifying length exists, and the caller's value is left untouched when
                // nothing matched.
                prevLength = prevLengthCost != null ? prevLengthCost.StockLength : 0;
                return length;
            }
            // A return of 0 means no stock length matched the piece.
            return 0;
        }

        /// <summary>
        /// The second pass finds the longest cost that is strictly shorter than the chosen one and
        /// whose usage overlaps the requested usage. When checkCost is set, that cost must also be
        /// used for costing and stocked. The loop can stop at the first length that is not shorter
        /// because the costs are visited in ascending StockLength order.
        /// </summary>
        private StockLengthMaterialCost GetMaterialStockLengthBaseMethod(IMaterial material, IMaterialCostCategory costCategory, float realLength, Usage usage, bool checkCost, ref StockLengthMaterialCost prevLengthCost, out float roundedLength)
        {
            var costs = GetMaterialCosts(costCategory, material).OfType<StockLengthMaterialCost>();
            var result = MaterialCostManagerBC.GetMaterialCost(realLength, usage, checkCost, costs, out roundedLength);

            if(result != null)
            {
                foreach(var cost in costs.OrderBy(mc => mc.StockLength))
                {
                    if (cost.StockLength >= result.StockLength)
                        break;                    

                    //Check the usage first since that method is the fastest.
                    if((cost.LengthUsage & usage) != Usage.None)
                    {
                        if (!checkCost || (cost.IsUsedForCosting && cost.IsStocked))
                        {
                            prevLengthCost = cost;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The form the North American truss helper (part 189) calls when it reckons a member's volume
        /// (board feet) from its stock length: the stock length is the same as for costing; the
        /// caller multiplies it by the section.
        /// </summary>
        public float GetMaterialStockLength(IMaterial material, IConsiderList considerList, float realLength, Usage usage, bool checkCost = false, bool calculateVolume = false)
        {
            return GetMaterialStockLength(material, considerList, realLength, usage, checkCost);
        }

        #region Overloads to handle IOrganization
        /// <summary>This method returns the one-foot stock length corresponding to the length of the door</summary>
        /// <param name="material">The material whose Length is to be determined</param>
        /// <param name="considerList">The consider list</param>
        /// <param name="realLength">The length of the workpiece</param>
        /// <param name="usage">The usage of the length</param>
        /// <param name="checkCost">Discard costs not valid for costing</param>
        /// <returns>The length of the material corresponding to the workpiece length</returns>
        public float GetMaterialStockLength(IMaterial material, IConsiderList considerList, float realLength, Usage usage, bool checkCost)
        {
            return GetMaterialStockLength(material, considerList, realLength, usage, checkCost, (IOrganization)null);
        }

        /// <summary>This method returns the one-foot stock length corresponding to the length of the door</summary>
        /// <param name="material">The material whose Length is to be determined</param>
        /// <param name="considerList">The consider list</param>
        /// <param name="workPieceLength">The length of the workpiece</param>
        /// <param name="usage">The usage of the length</param>
        /// <param name="checkCost">Discard costs not valid for costing</param>
        /// <param name="org">The organization to use.</param>
        /// <returns>The length of the material corresponding to the workpiece length</returns>
        public float GetMaterialStockLength(IMaterial material, IConsiderList considerList, float realLength, Usage usage, bool checkCost, IOrganization org)
        {
            if (considerList == null || considerList.MaterialCostCategory == null)
                return GetMaterialStockLength(material, realLength, usage, checkCost, org);

            return GetMaterialStockLength(material, realLength, usage, checkCost, considerList.MaterialCostCategory);
        }
        #endregion

        /// <summary>This method returns the one-foot stock length corresponding to the length of the door</summary>
        /// <param name="material">The material whose Length is to be determined</param>
        /// <param name="considerList">The consider list</param>
        /// <param name="realLength">The length of the workpiece</param>
        /// <param name="usage">The usage of the length</param>
        /// <param name="checkCost">Discard costs not valid for costing</param>
        /// <returns>The length of the material corresponding to the workpiece length</returns>
        /// <param name="org">The organization to use.</param>
        public float GetMaterialStockLength(IMaterial material, float realLength, Usage usage, bool checkCost, IOrganization org)
        {
            // -1 means no default cost category was found. This differs from the 0 that signals no
            // match.
            float returnValue = -1;
            MaterialCostCategory dmcc = (MaterialCostCategory)GetDefaultMaterialCostCategory(org);
            if (dmcc != null)
            {
                returnValue = GetMaterialStockLength(material, realLength, usage, checkCost, dmcc);
            }
            return returnValue;
        }

        /// <summary>This method returns the one-foot stock length corresponding to the length of the door</summary>
        /// <param name="material">The material whose Length is to be determined</param>
        /// <param name="costCategory">The cost category to be used</param>
        /// <param name="realLength">The length of the workpiece</param>
        /// <param name="usage">The usage of the length</param>
        /// <param name="checkCost">Discard costs not valid for costing</param>
        /// <returns>The length of the material corresponding to the workpiece length</returns>
        public float GetMaterialStockLength(IMaterial material, float realLength, Usage usage, bool checkCost, IMaterialCostCategory costCategory)
        {
            return GetMaterialStockLength(material, realLength, usage, checkCost, costCategory, false);
        }

        public float GetMaterialStockLength(IMaterial material, float realLength, Usage usage, bool checkCost, IMaterialCostCategory costCategory, bool checkInventory)
        {
            // A category without a current effective date yields -1 without looking up any costs.
            var effectiveDate = _materialApi.GetCurrentEffectiveDate((MaterialCostCategory) costCategory);
            if (!effectiveDate.HasValue)
            {
                return -1;
            }

            return GetMaterialStockLength(material, realLength, usage, checkCost, costCategory, effectiveDate.Value, checkInventory);
        }

        /// <summary>This method returns the one-foot stock length corresponding to the length of the door, using the cost effective date specified closest to the input date</summary>
        /// <param name="material">The material whose Length is to be determined</param>
        /// <param name="realLength">The length of the workpiece</param>
        /// <param name="usage">The usage of the length</param>
        /// <param name="checkCost">Discard costs not valid for costing</param>
        /// <returns>The length of the material corresponding to the workpiece length</returns>
        public float GetMaterialStockLength(IMaterial material, float realLength, Usage usage, bool checkCost, IMaterialCostCategory costCategory, DateTime effectiveDate, bool checkInventory)
        {
            var returnValue = -1.0f;
            
            if(material != null)
            {
                var cefUsed = _materialApi.GetNearestCostEffectiveDate((MaterialCostCategory)costCategory, effectiveDate);
                var c = MaterialCostManagerBC.GetMaterialCosts(material, cefUsed);
                var costs = c.OfType<StockLengthMaterialCost>();

                if (checkInventory)
                {
                    // This inventory filter is lazy and runs once for each cost as the stock
                    // lookup enumerates.
                    costs = costs.Where(cost => _materialApi.IsMaterialInInventory(cost));
                }

                returnValue = GetMaterialStockLength(material, realLength, usage, checkCost, costs);
            }

            return returnValue;
        }

        /// <summary>This method returns the stock length corresponding to the length of the door</summary>
        /// <param name="material">The material whose Length is to be determined</param>
        /// <param name="realLength">The length of the workpiece</param>
        /// <param name="usage">The usage of the length</param>
        /// <param name="checkCost">Discard costs not valid for costing</param>
        /// <param name="costs">A list of material costs which are stock length costs.</param>
        /// <returns>The length of the material corresponding to the workpiece length</returns>
        private float GetMaterialStockLength(IMaterial material, float realLength, Usage usage, bool checkCost, IEnumerable<StockLengthMaterialCost> costs)
        {
            var returnValue = 0.0f;
            // A null cost list gives 0. Otherwise the result comes from the out parameter of
            // GetMaterialStock, whatever that method returns.
            if (costs == null)
            {
                return returnValue;
            }
            MaterialCostManagerBC.GetMaterialStock(realLength, usage, checkCost, costs, out returnValue);            
            return returnValue;
        }

        /// <summary>
        /// Gets the material stock length for the purpose of costing of the given material. Since the material has multiple material costs with different
        /// usages, several stock materials could be returned
        /// </summary>
        /// <param name="material">The material whose Length is to be determined.</param>
        /// <param name="costCategory">The cost category to use.</param>
        /// <returns>The valid material costs for the purpose of costing, where stock length costs are fully populated.</returns>
        public IList<IStockLengthMaterialCost> GetMaterialStockLengths(IMaterial material, IMaterialCostCategory costCategory)
        {
            var cost = GetMaterialCosts(costCategory, material).
                OfType<IStockLengthMaterialCost>().ToList();
            return cost;
        }

        /// <summary>
        /// Returns AggregateCostInfo object, which contains material's cost and the Quantity fromselected costing ladder. 
        /// This method will pick the costing ladders which are valid considering the quantity passed
        /// This can be achieved by fetching Aggregate Material Cost from CED, which looks like below:
        /// A CED can have 6 materials Each can have multiple costs. Following are samples:
        /// Mat 1, ActivationQuantity = 1000, Quantity = 1000, Cost1
        /// Mat 1, ActivationQuantity = 1000, Quantity = 1000, Cost2
        /// Mat 2, ActivationQuantity = 750, Quantity = 750, Cost1
        /// Mat 2, ActivationQuantity = 750, Quantity = 750, Cost2
        /// Mat 3, ActivationQuantity = 430, Quantity = 430, Cost1
        /// Mat 3, ActivationQuantity = 430, Quantity = 430, Cost2
        /// Mat 4, ActivationQuantity = 370, Quantity = 370, Cost1
        /// Mat 4, ActivationQuantity = 370, Quantity = 370, Cost2
        /// Mat 5, ActivationQuantity = 200, Quantity = 200, Cost1
        /// Mat 5, ActivationQuantity = 200, Quantity = 200, Cost2
        /// Mat 6, ActivationQuantity = 50,  Quantity = 1 , Cost1
        /// Mat 6, ActivationQuantity = 50,  Quantity = 1 , Cost2
        /// Hence the result could be ranging from 1 to more than a 1 Materials.
        /// Default quantity passed to this method is 0 - if 0 is passed then this method returns AggregateCostInfo object for all costs,
        /// which will have quantity 0 for the material.
        /// This default behavior is for getting full list of costs for a CED.
        /// Any quantity left after the aggregate costs is assigned to the first non-aggregate cost of the material, if one exists.
        /// </summary>
        /// <param name="material">The material</param>
        /// <param name="materialQuantity">The quantity for costing purpose. This can affect costing ladders and/or material.</param>
        /// <param name="costCategory">The cost category</param>
        /// <param name="includeAllAggregateCosts">Include all costs for aggregate materials</param>
        /// <param name="effectiveDate">Cost effective date to be considered for aggregate materials</param>
        /// <returns>IEnumerable of AggregateCostInfo</returns>
        public IEnumerable<AggregateCostInfo> AggregateMaterialQuantity(IMaterial material, int materialQuantity, IMaterialCostCategory costCategory, bool includeAllAggregateCosts   , DateTime? effectiveDate = null, bool checkingForCost = true, bool checkingForStock = true, bool checkingForInventory = true)
        {
            var returnValue = new List<AggregateCostInfo>();
            var costs = GetMaterialCosts(costCategory, material, effectiveDate, checkingForCost, checkingForStock, checkingForInventory, true);

            if(costs.Any())
            {
                var current = costs.OrderByDescending(c => ((AggregateMaterial)c.Material).ActivationQuantity);

                // The loop walks the aggregate costs from the largest ActivationQuantity down. The
                // first MoveNext has to run before the do-loop so that isLast can be worked out
                // one element ahead. costs.Any() above guarantees that e.Current is valid on the
                // first pass.
                using (var e = current.GetEnumerator())
                {
                    bool isLast = !e.MoveNext();
                    do
                    {
                        var cost = e.Current;
                        isLast = !e.MoveNext();
                        var material2 = (AggregateMaterial)cost.Material;

                        // This skips a step of the ladder when the quantity is not positive, or
                        // when this is not the last step and the remaining quantity is below both
                        // the step's Quantity and its ActivationQuantity. A skipped step only
                        // appears in the result, with quantity 0, when includeAllAggregateCosts is
                        // set. Example with the ladder in the summary and a quantity of 1200: the
                        // 1000 step is used once, leaving 200. The 750, 430 and 370 steps are
                        // skipped. The 200 step is used once, leaving 0.
                        if ((materialQuantity <= 0) || (!isLast && material2.Quantity > materialQuantity && materialQuantity < material2.ActivationQuantity))
                        {
                            if (includeAllAggregateCosts)
                            {
                                returnValue.Add(new AggregateCostInfo(cost, 0));
                            }
                        }
                        else
                        {
                            int answer = 0;
                            // The leftover after whole packs counts as one more pack only when it
                            // reaches the step's ActivationQuantity. Example: with Quantity 1000,
                            // ActivationQuantity 800 and a quantity of 1900, the leftover is 900,
                            // so 2 packs are used and the remaining quantity becomes -100.
                            bool quantityIsRemainder = materialQuantity % material2.Quantity >= material2.ActivationQuantity;

                            if(isLast && quantityIsRemainder)
                            {
                                // The last step rounds up instead of leaving a remainder, because
                                // no smaller step is left to absorb it. Example: 1050 against
                                // Quantity 1000, when the remainder counts, gives ceiling(1.05) =
                                // 2.
                                answer = (int)Math.Ceiling((decimal)materialQuantity / (decimal)material2.Quantity);
                            }
                            else
                            {
                                answer = materialQuantity / material2.Quantity;

                                if(quantityIsRemainder)
                                {
                                    answer++;
                                }
                            }
                            var aci = new AggregateCostInfo(cost, answer);
                            returnValue.Add(aci);
                            // The remaining quantity can go negative when a pack is rounded up.
                            // The non-aggregate branch below clamps it back to 0.
                            materialQuantity -= answer * material2.Quantity;
                            
                        }                       
                    }
                    while (!isLast && materialQuantity > 0 | includeAllAggregateCosts);// If we ran out of selecting the appropriate cost but we want all aggregate costs, loop again to clean up.
                    
                    // Any quantity the ladder did not cover goes to the first non-aggregate cost.
                    // When includeAllAggregateCosts is set, that cost is added even with nothing
                    // left over, so the full list includes it.
                    if( materialQuantity > 0 | includeAllAggregateCosts)
                    {
                        var nonAggregateCosts = GetMaterialCosts(costCategory, material, effectiveDate, checkingForCost, checkingForStock, checkingForInventory, false);

                        if (nonAggregateCosts.Any())
                        {
                            // A negative remainder means the ladder over-supplied through
                            // rounding. The non-aggregate entry then carries 0 instead of a
                            // negative count.
                            if (materialQuantity < 0)
                            {
                                materialQuantity = 0;
                            }
                            var aci = new AggregateCostInfo(nonAggregateCosts.FirstOrDefault(), materialQuantity);
                            returnValue.Add(aci);
                            materialQuantity = 0;
                        }
                    }
                }
            }            
            return returnValue;
        }

        /// <summary>
        /// This methos returns the cost category facilities
        /// </summary>
        /// <param name="typeFacility">The facility type</param>
        /// <param name="idFacility">The facility id</param>
        /// <returns>Returns the collection of costcategory facilities</returns>
        public IEnumerable<FacilityMaterialCostCategory> GetCostCategoryFacilities(Type typeFacility, Guid idFacility)
        {
            return FacilityMaterialCostCategoryAD.GetIdsByParent(typeFacility, idFacility).Select(id => FacilityMaterialCostCategoryAD.Get(id));
        }

        /// <summary>
        /// This method returns the effective date which corresponds to the guid.
        /// </summary>
        /// <param name="costEffectiveDateId">The effective date id</param>
        /// <returns>Returns the effective date of the effective date id.</returns>
        public DateTime GetEffectiveDate(Guid costEffectiveDateId)
        {
            var key = DataModel.Instance.DataHandle.FindEffectiveDateKey(costEffectiveDateId);
            var ced = DataModel.Instance.CostEffectiveDateCache[key];

            // An invalid cached effective date is reported as today's date, not as an error.
            if (!ced.IsValid)
            {
                return DateTime.Today;
            }

            return ced.DateTime;
        }

        /// <summary>
        /// This method gets the list of the effective dates from a cost category.
        /// </summary>
        /// <param name="costCategoryId">The cost category's id</param>
        /// <returns>Returns the list of the effective dates.</returns>
        public IEnumerable<DateTime> GetEffectiveDates(Guid costCategoryId)
        {
            return DataModel.Instance.CostEffectiveDateCache.GetDates(costCategoryId);
        }

        public MaterialCostDataProvider ExportMaterialCostData(IEnumerable<MaterialCostCategory> costCategories, IEnumerable<MaterialCategory> materialCategories, IEnumerable<DateTime> effectiveDates)
        {
            return new MaterialCostDataProvider(costCategories, materialCategories, effectiveDates);
        }

        public void ImportMaterialCostData(MaterialCostDataProvider materialCostData)
        {
            materialCostData.LoadDataIntoSystem();
        }

        public void WriteMaterialCostsToFile(MaterialCostDataProvider materialCostData, string fileName)
        {
            // The provider is written as XML, and ReadMaterialCostsFromFile expects that same
            // format.
            SerializationHelper.XmlSerializeObject(materialCostData, fileName);
        }

        public MaterialCostDataProvider ReadMaterialCostsFromFile(string fileName)
        {
            return (MaterialCostDataProvider)SerializationHelper.DeXmlSerializeObject(typeof(MaterialCostDataProvider), fileName);
        }
       
        public IEnumerable<IOrganization> GetOrganizationsWithBlock()
        {
            var orgs = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LormeNix.Common.ConfigurationBlockComponent.Logic.OrganizationManagerBC, LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization>().GetOrganizations();
            return FilterHavingBlock(orgs);
        }
        
        private IEnumerable<IOrganization> FilterHavingBlock(IEnumerable<IOrganization> orgs)
        {
            // Only organizations with a costing configuration block are kept.
            return orgs.Where(org => _materialApi.GetConfigurationBlock(org, ConfigurationBlockTypeIds.Costing) != null);
        }

        public IEnumerable<CostingUnitBaseType> GetSupportedCostingUnits(IMaterialCategory materialCategory)
        {
            var entityType = MaterialApi.Definitions.GetEntityTypeAndMaterialCategoryMapping((MaterialCategory)materialCategory);
            var supportedCostingUnit = ConstantTable.GetSupportedCostingUnits(entityType, materialCategory.IsStockLength);
            return supportedCostingUnit.SupportedUnits.Select(unit => unit.ToUnitBaseType()).Distinct();
        }

        public IEnumerable<CostingUnitBaseType> GetSupportedCostingUnits(MaterialCategoryModel materialCategory)
        {
            var entityType = MaterialApi.Definitions.GetEntityTypeAndMaterialCategoryMapping(materialCategory.Entity);
            var supportedCostingUnit = ConstantTable.GetSupportedCostingUnits(entityType, materialCategory.IsStockLength);
            return supportedCostingUnit.SupportedUnits.Select(unit => unit.ToUnitBaseType()).Distinct();
        }

        /// <summary>
        /// The body is intentionally empty. The domain-model caches are kept current by
        /// publish/subscribe, so nothing is invalidated here.
        /// </summary>
        public void Invalidate()
        {
            //this method exists to invalidate caches.  it can do nothing when using the new domain model because
            //it follows a strict publish/subscribe model with no invalidation at the cache level
        }
        #endregion Methods
        #region Fields
        private readonly MaterialApi _materialApi;
        /// <summary>
        /// A single instance is created eagerly with the type, and the private constructor prevents
        /// any others. Every caller shares its MaterialApi reference.
        /// </summary>
        private static readonly CostsAPI _instance = new CostsAPI();
        #endregion Fields

        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public class MaterialCostLookup
        {
            private readonly EffectiveDateKey _effectiveDateKey;
            private MaterialCostMap _costMap;

            /// <summary>
            /// The cost map is resolved from the nearest effective date at construction time and
            /// then kept. An uninitialized data model fails immediately, not on the first lookup.
            /// </summary>
            public MaterialCostLookup(MaterialCostCategoryModel materialCostCategory, DateTime effectiveDate)
            {
                var dataModel = DataModel.Instance;
                if (dataModel == null)
                {
                    throw new InvalidOperationException("MaterialModel has not been initialized.");
                }

                var ceh = LormeNix.Materials.API.MaterialApi.GetNearestCostEffectiveDate(materialCostCategory.Handle, effectiveDate);
                var ckey = new CostCategoryKey(materialCostCategory.Parent.Id, materialCostCategory.Id);
                _effectiveDateKey = new EffectiveDateKey(ckey, ceh.Id);
                _costMap = dataModel.GetMaterialCostMapLegacy(_effectiveDateKey);
            }

            public bool TryGetValue(Guid materialId, out IEnumerable<MaterialCost> materialCosts)
            {
                // The map is fetched again with the stored key if it is null, so a map that was
                // missing at construction can still be loaded later.
                if (_costMap == null)
                {
                    _costMap = DataModel.Instance.GetMaterialCostMapLegacy(_effectiveDateKey);
                }
                materialCosts = _costMap[materialId];

                // A material with no costs in the map reports false, even though materialCosts has
                // been assigned.
                return materialCosts.Any();
            }
        }
    }
}
