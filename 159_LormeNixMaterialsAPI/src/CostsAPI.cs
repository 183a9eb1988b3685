using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Materials.API.BusinessLogic;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.BusinessModel.Ex;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.Materials.Model;
using LormeNix.EntityType.BusinessManagers;
using IMaterialProduct = LormeNix.Materials.ModelAccess.Interface.IMaterialProduct;
using MaterialCost = LormeNix.MaterialManagement.BusinessModel.Ex.MaterialCost;
using CostingUnitBaseType = LormeNix.Materials.Common.CostingUnitBaseType;
using RoundingWastage = LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;

namespace LormeNix.Materials.API
{
    public class CostsAPI
    {
        private DataHandle _dataHandle
        {
            get { return MaterialApi.Instance.DataHandle; }
        }

        private bool? _isMaterialCostSchemesEnabled;

        public bool IsMaterialCostSchemeFeatureEnabled
        {
            get
            {
                // Computed once and cached for the life of the singleton. Later changes to the
                // suppression settings are not seen. With no root organisation, the feature is
                // off.
                if(!_isMaterialCostSchemesEnabled.HasValue)
                {
                    var businessHandle = _dataHandle.GetRootOrganization();
                    if (businessHandle != null)
                    {
                        var settings = SettingsManagerBC.Get<FeatureSuppressionSettings>(FeatureSuppressionSettings.SettingsId, businessHandle.Id, true);
                        // Missing settings count as disabled, not as "not suppressed".
                        _isMaterialCostSchemesEnabled = settings != null && !settings.SuppressionTypes.HasFlag(LormeNix.Common.BusinessEntities.FeatureSuppression.FeatureSuppressionTypes.MaterialCostScheme);
                    }
                    else
                    {
                        _isMaterialCostSchemesEnabled = false;
                    }
                }

                return _isMaterialCostSchemesEnabled.Value;
            }
        }

        private readonly MaterialApi _materialApi;

		private CostsAPI()
		{
            _materialApi = MaterialApi.Instance;
		}

		private static readonly CostsAPI _instance = new CostsAPI();
		internal static CostsAPI Instance
		{
			get { return _instance; }
		}

		#region Get Material Cost Category

		/// <summary>
		/// Returns the material cost categories available in the specified organization.
		/// </summary>
		/// <param name="org">The organization for which to look up the material costs.  If null, use the current user's organization.</param>
		/// <returns>
		/// A list of all material cost category handles defined in the specified organization.
		/// </returns>
		public IEnumerable<CostCategoryHandle> GetMaterialCostCategories(IOrganization org)
		{
			var costingBlock = _materialApi.GetCostingConfigurationBlock(org);
			if (costingBlock == null)
				throw new ArgumentOutOfRangeException("Data error: costing block not found.");
			return costingBlock.CostCategoryCollection;
		}

        /// <summary>
        /// Returns the list of material cost categories from the specified organisation in the current model 
        /// </summary>
        /// <param name="org">The organization from which the cost categories will be returned.  If passing null, it will look for the organisation from the user.</param>
        /// <returns>
        /// A list of material cost categories for the organisation.
        /// </returns>
        public List<MaterialCostCategoryModel> GetCostCategoryModels(IOrganization org)
        {
            var costingBlock = _materialApi.GetCostingConfigurationBlock(org);

            if (costingBlock == null)
                return new List<MaterialCostCategoryModel>();

            return DataModel.Instance.MaterialCostCategoryCache.GetByParent(costingBlock.Id).ToList();
        }

        /// <summary>
        /// Returns the default material cost category.
        /// </summary>
        /// <param name="org">The organization to retrieve the default material cost category information from.  If null, then use the organization of the current user.</param>
        /// <returns>
        /// A handle to the current default material cost category.
        /// </returns>
        public CostCategoryHandle GetDefaultMaterialCostCategory(IOrganization org)
        {
            var costingBlock = _materialApi.GetCostingConfigurationBlock(org);

            if (costingBlock == null)
                throw new ArgumentOutOfRangeException("Costing block not found!");

		    // Falls back to the first category when none is marked default. Returns null only when
		    // the collection is empty.
		    var retVal = costingBlock.CostCategoryCollection.FirstOrDefault(cc => cc.IsDefault);
            if (retVal == null)
            {
				retVal = costingBlock.CostCategoryCollection.FirstOrDefault();
            }

		    return retVal;
		}

        /// <summary>
        /// Returns the default material cost category.
        /// </summary>
        /// <param name="org">The organization to retrieve the default material cost category information from.  If null, then use the organization of the current user.</param>
        /// <returns>
        /// A default material cost category.
        /// </returns>
        public MaterialCostCategoryModel GetDefaultMaterialCostCategoryModel(IOrganization org)
        {
            var costingBlock = _materialApi.GetCostingConfigurationBlock(org);

            if (costingBlock == null)
                return null;

            var dataHandle = _dataHandle;
            // The costing block is selected on the shared handle before the cache is read. This
            // changes the handle's current block for other callers too.
            dataHandle.SelectBlockHandle(costingBlock.Id);

            var mapCostCategory = DataModel.Instance.MaterialCostCategoryCache.GetByParent(costingBlock.Id);
            var retVal = mapCostCategory.FirstOrDefault(cc => cc.IsDefault);
            // An invalid default falls back to the category first by name. If that is also
            // invalid, null is returned instead of an invalid model.
            if (retVal == null || !retVal.IsValid)
            {
                retVal = mapCostCategory.OrderBy(x => x.Name).FirstOrDefault();
            }

            if (retVal == null || !retVal.IsValid)
            {
                retVal = null;
            }

            return retVal;
        }

        public CostCategoryHandle GetCostCategory(Guid costCategoryId)
        {
            if(costCategoryId == Guid.Empty)
            {
                return null;
            }

            var ccKey = _materialApi.DataHandle.FindCostCategoryKey(costCategoryId);
            var costCat = DataModel.Instance.MaterialCostCategoryCache[ccKey];
            return costCat.Handle;
        }

        public CostCategoryHandle GetCostCategory(CostCategoryKey costCategorykey)
        {
            var costCat = DataModel.Instance.MaterialCostCategoryCache[costCategorykey];
            return costCat.Handle;
        }

        public CostCategoryHandle GetCostCategory(IOrganization org, Guid idCostCategory)
        {
            // An empty id means the default category of the organisation.
            if (idCostCategory == Guid.Empty)
                return GetDefaultMaterialCostCategory(org);

            BlockHandle blk;
            // A null organisation looks in the root block only.
            if (org == null)
                blk = _dataHandle.GetRootBlock();
            else
            {
                BusinessHandle businessHandle;
                FacilityHandle facilityHandle;
                _dataHandle.SelectOrganization(org.Id, out businessHandle, out facilityHandle, out blk);     
            }

            if (blk == null)
                throw new ArgumentOutOfRangeException("Costing block not found!");

            var retVal = blk.CostCategoryCollection.FirstOrDefault(cc => cc.Id == idCostCategory);
            return retVal;
        }

        public MaterialCostCategoryModel GetMaterialCostCategory(Guid costCategoryId)
        {
            if(costCategoryId == Guid.Empty)
            {
                return null;
            }

            var ccKey = _materialApi.DataHandle.FindCostCategoryKey(costCategoryId);
            return DataModel.Instance.MaterialCostCategoryCache[ccKey];
        }

        public MaterialCostCategoryModel GetMaterialCostCategory(Guid costCategoryId, IOrganization org)
        {
            if (costCategoryId == Guid.Empty)
            {
                return null;
            }

            var block = _materialApi.GetCostingConfigurationBlock(org);
            if (block == null)
            {
                return null;
            }

            var matCostCatKey = new CostCategoryKey(block.Id, costCategoryId);
            return DataModel.Instance.MaterialCostCategoryCache[matCostCatKey];
        }

        public MaterialCostCategoryModel GetMaterialCostCategory(CostCategoryKey costCategoryKey)
        {
            return DataModel.Instance.MaterialCostCategoryCache[costCategoryKey];
        }
		#endregion


        #region Get Product Cost
        /// <summary>
        /// Returns the product cost information for the specified material and cost category at the current
        /// effective date.
        /// </summary>
        /// <param name="costCategory">The cost category to retrieve the material from.  Mandatory.</param>
        /// <param name="material">The material to retrieve the product cost information for.  Mandatory.</param>
        /// <returns>
        /// The product cost information stored in the specified cost category or null if the product is not available or has no cost information.
        /// </returns>
        public ProductCostHandle GetProductCost(CostCategoryHandle costCategory, MaterialHandle material)
        {
            if (costCategory == null || material == null)
                return null;

            var effectiveDate = costCategory.GetCurrentCostEffectiveDate();
            return GetProductCost(costCategory, material.Key, effectiveDate);
        }

        /// <summary>
        /// Returns the product cost information for the specified material and cost category at the current
        /// effective date.
        /// </summary>
        /// <param name="costCategory">The cost category to retrieve the material from.  Mandatory.</param>
        /// <param name="material">The material to retrieve the product cost information for.  Mandatory.</param>
        /// <returns>
        /// The product cost information stored in the specified cost category or null if the product is not available or has no cost information.
        /// </returns>
        public ProductCostHandle GetProductCost(CostCategoryHandle costCategory, IMaterialProduct material)
        {
            if (costCategory == null || material == null)
                return null;

            var effectiveDate = costCategory.GetCurrentCostEffectiveDate();
            return GetProductCost(costCategory, material.Key, effectiveDate);
        }

        /// <summary>
        /// Returns the product cost information for the specified material and cost category at the current
        /// effective date.
        /// </summary>
        /// <param name="costCategory">The cost category to retrieve the material from.  Mandatory.</param>
        /// <param name="material">The material to retrieve the product cost information for.  Mandatory.</param>
        /// <returns>
        /// The product cost information stored in the specified cost category or null if the product is not available or has no cost information.
        /// </returns>
        public ProductCostHandle GetProductCost(CostCategoryHandle costCategory, IMaterialModel material)
        {
            if (costCategory == null || material == null)
                return null;

            var effectiveDate = costCategory.GetCurrentCostEffectiveDate();
            return GetProductCost(costCategory, material.MaterialKey, effectiveDate);
        }

        /// <summary>
        /// Returns the product cost information for the specified material and cost category at the current
        /// effective date.
        /// </summary>
        /// <param name="costCategory">The cost category to retrieve the material from.  Mandatory.</param>
        /// <param name="materialKey">The material to retrieve the product cost information for. This is a Mandatory</param>
        /// <returns>
        /// The product cost information stored in the specified cost category or null if the product is not available or has no cost information.
        /// </returns>
        public ProductCostHandle GetProductCost(CostCategoryHandle costCategory, MaterialKey materialKey)
        {
            if (costCategory == null || materialKey == null)
                return null;

            var effectiveDate = costCategory.GetCurrentCostEffectiveDate();
            return GetProductCost(costCategory, materialKey, effectiveDate);
        }
        

        /// <summary>
        /// Returns the product cost information for the specified material and cost category and cost effective date.
        /// </summary>
        /// <param name="costCategory">The cost category to retrieve the material from.  Mandatory.</param>
        /// <param name="material">The material to retrieve the product cost information for.  Mandatory.</param>
        /// <param name="effectiveDate">The cost effective date to retrieve the product cost information from.  Mandatory.</param>
        /// <returns>
        /// The product cost information stored in the specified cost category or null if the product is not available or has no cost information.
        /// </returns>
        public ProductCostHandle GetProductCost(CostCategoryHandle costCategory, IMaterialProduct material, EffectiveDateHandle effectiveDate)
        {
            if (costCategory == null)
                throw new ArgumentNullException("costCategory");
            if (material == null)
                throw new ArgumentNullException("material");

            var costCollection = effectiveDate.ProductCostCollection;
            var productCost = costCollection.Find(material.MaterialKey);
            return productCost;
        }

        /// <summary>
        /// Returns the product cost information for the specified material and cost category and cost effective date.
        /// </summary>
        /// <param name="costCategory">The cost category to retrieve the material from.  Mandatory.</param>
        /// <param name="material">The material to retrieve the product cost information for.  Mandatory.</param>
        /// <param name="effectiveDate">The cost effective date to retrieve the product cost information from.  Mandatory.</param>
        /// <returns>
        /// The product cost information stored in the specified cost category or null if the product is not available or has no cost information.
        /// </returns>
        public ProductCostHandle GetProductCost(CostCategoryHandle costCategory, IMaterialModel material, EffectiveDateHandle effectiveDate)
        {
            if (costCategory == null)
                throw new ArgumentNullException("costCategory");
            if (material == null)
                throw new ArgumentNullException("material");

            var costCollection = effectiveDate.ProductCostCollection;
            var productCost = costCollection.Find(material.MaterialKey);
            return productCost;
        }

        /// <summary>
        /// Returns the product cost information for the specified material and cost category and cost effective date.
        /// </summary>
        /// <param name="costCategory">The cost category to retrieve the material from.  Mandatory.</param>
        /// <param name="materialKey">The key of the material to retrieve the product cost information for.  Mandatory.</param>
        /// <param name="effectiveDate">The cost effective date to retrieve the product cost information from.  Mandatory.</param>
        /// <returns>
        /// The product cost information stored in the specified cost category or null if the product is not available or has no cost information.
        /// </returns>
        public ProductCostHandle GetProductCost(CostCategoryHandle costCategory, MaterialKey materialKey, EffectiveDateHandle effectiveDate)
        {
            if (costCategory == null)
                throw new ArgumentNullException("costCategory");
            if (materialKey == null)
                throw new ArgumentException("Invalid material key.", "materialKey");

            var costCollection = effectiveDate.ProductCostCollection;
            var productCost = costCollection.Find(materialKey);
            return productCost;
        }

        /// <summary>
        /// Returns the product cost information for the specified material and cost category and cost effective date.
        /// </summary>
        /// <param name="costCategory">The cost category to retrieve the material from.  Mandatory.</param>
        /// <param name="material">The material to retrieve the product cost information for.  Mandatory.</param>
        /// <param name="effectiveDate">The cost effective date to retrieve the product cost information from.  Optional.  If not specified, then use the current date.</param>
        /// <returns>
        /// A list of the product cost information stored in the specified cost category.  Empty set is returned if the product is not available or has no cost information.
        /// </returns>
        public IEnumerable<LengthCostHandle> GetMaterialLengthCosts(CostCategoryHandle costCategory, MaterialHandle material, DateTime? effectiveDate = null, bool checkingForCost = true, bool checkingForStock = false)
        {
            if (costCategory == null)
                throw new ArgumentNullException("costCategory");
            if (material == null)
                throw new ArgumentNullException("material");

            // Without a date, the current effective date is used. Otherwise the nearest date to
            // the given one is used.
            var handle = effectiveDate.HasValue
                ? MaterialApi.GetNearestCostEffectiveDate(costCategory, effectiveDate.Value)
                : MaterialApi.GetCurrentCostEffectiveDate(costCategory);
            var productCost = handle.ProductCostCollection.Find(material.MaterialCategoryID, material.Id);
            if (productCost == null)
                return Enumerable.Empty<LengthCostHandle>();

            // Both flags on requires both conditions. With both off, every length cost is
            // returned.
            if(checkingForStock && checkingForCost)
            {
                return productCost.LengthCostCollection.Where(lch => lch.IsStocked && lch.IsUsedForCosting);
            }

            if(checkingForStock)
            {
                return productCost.LengthCostCollection.Where(lch => lch.IsStocked);
            }

            if(checkingForCost)
            {
                return productCost.LengthCostCollection.Where(lch => lch.IsUsedForCosting);
            }
            
            return productCost.LengthCostCollection;
        }

        private float GetLength(LengthCostHandle length)
        {
            // -1 sorts random lengths before every fixed length. 999999 sorts over lengths after
            // them.
            if (length.IsRandomLength)
                return -1.0f;

            if (length.IsOverLength)
                return 999999.0f;

            return length.StockLength;
        }

        /// <summary>
        /// Lower values rank first: plate 0, stud and noggin together 1, noggin only 2, anything
        /// else 3. Plate wins regardless of other flags.
        /// </summary>
        private int GetUsagePriority(LengthCostHandle length)
        {
            int usageValue;

            if ((length.Usage & StockLengthUsageTypes.Plate) == StockLengthUsageTypes.Plate)
            {
                usageValue = 0;
            }
            else
            {
                // Use both stud and noggin if available
                if ((int)(length.Usage & (StockLengthUsageTypes.Stud | StockLengthUsageTypes.Noggin)) == 
                    (int)(StockLengthUsageTypes.Stud | StockLengthUsageTypes.Noggin))
                {
                    usageValue = 1;
                }
                else
                {
                    if ((length.Usage & StockLengthUsageTypes.Noggin) == StockLengthUsageTypes.Noggin)
                    {
                        usageValue = 2;
                    }
                    else
                    {
                        usageValue = 3;
                    }
                }
            }

            return usageValue;
        }

        /// <summary>
        /// Returns a list of the product cost information for the specified cost category and cost effective date.
        /// </summary>
        /// <param name="costCategory">The cost category to retrieve the product cost information from.  Mandatory.</param>
        /// <param name="effectiveDate">The cost effective date to retrieve the product cost information from.  Optional.  If not specified, then use the current date.</param>
        /// <returns>
        /// A list of the product cost information stored in the specified cost category or an empty list if no costs exist.
        /// </returns>
        public IEnumerable<MaterialCost> GetMaterialCostsEx(CostCategoryHandle costCategory, 
                                                       DateTime? effectiveDate = null, 
                                                       bool checkingForCost = true, bool checkingForStock = false)
        {
            // A null category uses the current user's default category.
            if (costCategory == null)
            {
                costCategory = GetDefaultMaterialCostCategory(null);
            }

            /* Use the current date or the specified effective date */
            var costDate = effectiveDate ?? ManagerBCHelper.CurrentUtcDateTime;
            var utcCostDate = DateTime.SpecifyKind(costDate, DateTimeKind.Utc);

            // Effective dates are sorted newest first so the first date on or before the cost date
            // is the one in force. If every date is later than the cost date, the newest date is
            // used instead. Comparison is by day only, with both sides treated as UTC.
            var costEffectiveDates = costCategory.EffectiveDateCollection.OrderByDescending(e => e.DateTime);

            /* 
             * The default behaviour of the MaterialCost class is to use the current UTC date, to determine 
             * which set of costs to use (using the GetCurrentCostEffectiveDate method), so this method isn't 
             * limited to a specific local time (like the currently edited job / master file).
             */
            EffectiveDateHandle containingEffectiveDate =
                costEffectiveDates.FirstOrDefault(e => DateTime.SpecifyKind(e.DateTime, DateTimeKind.Utc).Date <= utcCostDate.Date) ??
                costEffectiveDates.FirstOrDefault();

            return GetMaterialCosts(containingEffectiveDate, checkingForCost, checkingForStock);
        }

        internal IEnumerable<MaterialCost> GetMaterialCosts(EffectiveDateHandle effectiveDate, bool checkingForCost, bool checkingForStock )
        {
            var costs = new List<MaterialCost>();

            // A null effective date, for example a category with no dates, gives an empty list
            // rather than an error.
            if (effectiveDate == null)
                return costs;

            var mgr = DataModel.Instance;
            if (mgr == null)
                throw new InvalidOperationException("MaterialModel has not been initialized.");

            var key = effectiveDate.Key;
            var map = mgr.GetMaterialCostMapEx(key);
            if (map != null)
            {
                var retCosts = map.Costs;
                // When neither check is asked for, all costs are returned unfiltered.
                if (checkingForCost || checkingForStock)
                {
                    retCosts = retCosts.Where(mc => (!checkingForCost || mc.IsUsedForCosting) &&
                                                    (!checkingForStock || mc.IsStocked));
                }
                costs.AddRange(retCosts);
            }

            return costs;
        }
        #endregion


        #region Consumption rule methods

        /// <summary>
        /// Gets the cost effective length of a material based on the consumption rule.
        /// </summary>
        /// <param name="lengthCosts">A list of lengths to select the material length cost from.</param>
        /// <param name="costParams">Optional parameters for material cost calculation.</param>
        /// <returns>
        /// The material length cost that will be paid for.
        /// </returns>
        public LengthCostHandle GetMaterialLengthCost(IEnumerable<LengthCostHandle> lengthCosts, MaterialCostParams costParams = null)
        {
            if (lengthCosts == null)
                throw new ArgumentNullException("lengthCosts");

            if (costParams == null)
            {
                // Without params, no length matching is done: the first entry is returned, or null
                // when the input is empty.
                return lengthCosts.FirstOrDefault();
            }

            var costList = lengthCosts.ToList();

            // The outputs are reset on every call because the same params object may be reused.
            // PercentCost 100 means the full cost of the stock length.
            costParams.WastageLength = 0;
            var costingLength = costParams.ActualLength;
            var stockLength = costParams.ActualLength;
            costParams.PercentCost = 100.0f;

            LengthCostHandle lengthCost = null;
            // With a rounding/wastage rule, the stock length comes from the rule (actual length
            // plus wastage), and that stock length becomes the costing length. Without a rule, the
            // costing length stays the actual length, and only the stock length is picked from the
            // length costs.
            var considerRoundingWastage = costParams.LengthRoundingWastageRule != null;
            if (considerRoundingWastage)
            {
                costParams.WastageLength = RoundingWastageAPI.Instance.CalculateWastageLength(costParams.LengthRoundingWastageRule, 
                                                                                              costParams.ActualLength);
               
                costParams.StockLength = RoundingWastageAPI.Instance.CalculateStockLength(costParams.LengthRoundingWastageRule,
                                                                                           costList, 
                                                                                           costParams.ActualLength, 
                                                                                           costParams.WastageLength);
                stockLength = costParams.StockLength;
                costingLength = stockLength;
                
                // The alternate cost prefers a random length, then an over length. Unlike
                // FindAlternateLengthCost, this branch does not require the random length to be
                // stocked.
                if (costParams.UseAlternateCost)
                {
                    // Find the alternate length cost item (random, if available; over length, otherwise).
                    lengthCost = costList.FirstOrDefault(cost => cost.IsRandomLength)
                                 ?? costList.FirstOrDefault(cost => cost.IsOverLength);
                }
                else
                {
                    switch (costParams.LengthRoundingWastageRule.CostType)
                    {
                        case RoundingWastage.CostTypeEnum.UseForCosting:
                            lengthCost = GetMaterialCost(costingLength, 
                                                         costParams.StockLengthUsage, 
                                                         costList, out stockLength);
                            break;
                        case RoundingWastage.CostTypeEnum.UseOverLength:
                            // Use over length cost
                            lengthCost = costList.FirstOrDefault(cost => cost.IsOverLength);
                            break;
                        case RoundingWastage.CostTypeEnum.UseRandomLength:
                            // Use random length cost
                            lengthCost = costList.FirstOrDefault(cost => cost.IsRandomLength);
                            break;
                        // Any other cost type leaves lengthCost null, and the caller then keeps no
                        // cost.
                        default:
                            break;
                    }
                }
            }
            else
            {
                if ( costParams.UseAlternateCost )
                {
                    lengthCost = FindAlternateLengthCost(costList);
                }
                else
                {
                    lengthCost = GetMaterialCost(costingLength, costParams.StockLengthUsage, 
                                                                costList, out stockLength);

                }

                // Here StockLength is taken from the matched length. Over and random lengths
                // report the actual length, as GetMaterialCost sets it. With UseAlternateCost, it
                // stays the actual length.
                costParams.StockLength = stockLength;
            }

            // Partial cost only applies when the costing length differs from the chosen stock
            // length. The zero check stops a division by zero. Example: costing length 2.4 on a
            // 4.8 stock length gives PercentCost 50.
            if (costParams.UsePartialCost && costingLength != stockLength && stockLength != 0)
                costParams.PercentCost = (costingLength / stockLength) * 100.0f;

            // CostingLength is set to the stock length even when PercentCost was reduced. The
            // caller scales cost by PercentCost rather than by length.
            costParams.CostingLength = stockLength;
            return lengthCost;
        }

        private LengthCostHandle GetMaterialCost(float materialLength, StockLengthUsageTypes usage, IEnumerable<LengthCostHandle> costs, out float costingLength)
        {
            var costHandle = MaterialCostLogic.GetMaterialLengthCostBaseMethod(materialLength, usage, true, costs, true, out costingLength);

            // If the cost is an over length or random length item, use the real material length
            if (costHandle == null || costHandle.IsOverLength || costHandle.IsRandomLength)
                costingLength = materialLength;

            return costHandle;
        }
        #endregion


        #region Get Material Cost
        /// <summary>
        /// Returns a list of the product cost information for the specified cost category and cost effective date.
        /// </summary>
        /// <param name="costCategory">The cost category to retrieve the product cost information from.  If null, then use the default organisation.</param>
        /// <param name="effectiveDate">The cost effective date to retrieve the product cost information from.  This cannot be null.</param>
        /// <returns>
        /// A list of the product cost information stored in the specified cost category or an empty list if no costs exist.
        /// </returns>
        public IEnumerable<MaterialCost> GetMaterialCosts(MaterialCostCategoryModel costCategory, DateTime effectiveDate,
                                                          bool checkingForCost, bool checkingForStock, bool checkingForInventory)
        {
            if (costCategory == null)
            {
                costCategory = GetDefaultMaterialCostCategoryModel(null);
            }

            // Same date choice as GetMaterialCostsEx: the latest date on or before the given day,
            // else the newest. An empty date list returns an empty sequence, so First below cannot
            // throw.
            var costEffectiveDates = costCategory.CostEffectiveDates.OrderByDescending(e => e.DateTime);
            if (!costEffectiveDates.Any())
            {
                return Enumerable.Empty<MaterialCost>();
            }

            var utcCostDate = DateTime.SpecifyKind(effectiveDate, DateTimeKind.Utc);
            var containingEffectiveDate = costEffectiveDates.FirstOrDefault(
                                          e => DateTime.SpecifyKind(e.DateTime, DateTimeKind.Utc).Date <= utcCostDate.Date)
                                          ?? costEffectiveDates.First();

            // The filters are applied lazily. The inventory check reads the block when the result
            // is enumerated, not when this method runs.
            var materialCosts = DataModel.Instance.MaterialCostCache.GetMaterialCosts(containingEffectiveDate);

            if (checkingForCost)
                materialCosts = materialCosts.Where(mc => mc.IsUsedForCosting);

            if (checkingForStock)
                materialCosts = materialCosts.Where(mc => mc.IsStocked);

            if (checkingForInventory)
            {
                var block = costCategory.Parent.Handle;
                materialCosts = materialCosts.Where(mc => block.InventoryCollection[mc.Key.MaterialKey]);
            }
            
            return materialCosts;
        }

        /// <summary>
        /// Returns information about the cost of a material piece.
        /// </summary>
        /// <param name="piece">The material piece information.</param>
        /// <param name="costCategory">The cost category to retrieve the product cost information from.  If null, then use the default organisation.</param>
        /// <param name="effectiveDate">The cost effective date to retrieve the product cost information from.</param>
        /// <param name="usePartialCost">Indicates whether to "use all of what you buy" for non stock length materials.</param>
        /// <param name="doRounding">Determines whether the calculated values should be rounded.</param>
        /// <param name="roundingPrecision">The number of digits after the decimal point to round the final value to.</param>
        /// <returns>The piece cost information.</returns>
        public MaterialPieceCost GetMaterialPieceCost(MaterialPieceInfo piece, CostCategoryHandle costCategory, DateTime? effectiveDate, 
                                                      bool usePartialCost = false, bool doRounding = true, int roundingPrecision = 2)
        {
            if (piece == null)
                throw new ArgumentNullException("piece");

            // The precision range keeps Math.Round within its valid digit range.
            if (roundingPrecision < 0 || roundingPrecision > 6)
                throw new ArgumentOutOfRangeException("roundingPrecision", "Precision must be between 0 and 6.");

            var retVal = new MaterialPieceCost();
            var productKey = piece.MaterialProduct;

            if(costCategory == null)
            {
                costCategory = GetDefaultMaterialCostCategory(null);
            }
            var costCatKey = _dataHandle.FindCostCategoryKey(costCategory.Id);
            // A product that is not in the category's block inventory returns an empty result with
            // zero cost and price.
            if (!_materialApi.IsMaterialInInventory(costCatKey.BlockKey, productKey))
                return retVal;

            var effectiveDateHandle = effectiveDate.HasValue
                ? MaterialApi.GetNearestCostEffectiveDate(costCategory, effectiveDate.Value)
                : MaterialApi.GetCurrentCostEffectiveDate(costCategory);

            ProductCostHandle productCost;
            // Composite products are costed from their members and priced per piece. They skip
            // length matching and the CostingMethod check.
            if (productKey is CompositeMaterialHandle)
            {
                var cost = this.CalculateCompositeMaterialCost((CompositeMaterialHandle) productKey, effectiveDateHandle);
                var unitType = UnitBaseHandle.Piece;
                var price = (float) this.GetPrice(productKey, ref unitType, costCategory, effectiveDateHandle);
                ApplyCostWastage(piece, ref cost);

                if (doRounding)
                {
                    cost = (float)Math.Round(cost, roundingPrecision);
                    price = (float)Math.Round(price, roundingPrecision);
                }

                retVal.UnitBaseType = unitType.Type;
                retVal.Cost = cost;
                retVal.Price = price;

                retVal.UnitCost = cost;
                retVal.UnitPrice = price;

                return retVal;
            }

            productCost = effectiveDateHandle.ProductCostCollection.Find(productKey.Key);
            if (productCost != null)
            {
                if (productCost.CostingMethod == CostingMethod.LengthBased)
                {
                    var lengthCosts = productCost.LengthCostCollection
                                                 .Where(lc => lc.IsUsedForCosting)
                                                 .ToList();

                    if (lengthCosts.Any())
                    {
                        // -1 marks cost and price as not yet computed. They are only copied into
                        // the result when a length cost was found and the pricing succeeded.
                        var cost = -1.0f;
                        var price = -1.0f;

                        var rules = RoundingWastageAPI.Instance.GetLengthRoundingWastageRule(piece.ActualLength, piece.EntityTypeId, piece.MemberType, 
                                                                                             piece.ApplicationCategoryId, piece.MaterialCategoryId, piece.RoundingWastageSchemeId);
                        
                        var materialCostParams = new MaterialCostParams()
                                                     {
                                                         ActualLength = piece.ActualLength, 
                                                         StockLengthUsage = piece.StockLengthUsage,
                                                         LengthRoundingWastageRule = piece.IsAccumulationPiece ? new LengthConsumptionRuleHandle() { StockType = RoundingWastage.StockTypeEnum.Actual }
                                                                                                             : rules,
                                                         UseAlternateCost = piece.UseAlternateLengthCost,
                                                         UsePartialCost = usePartialCost
                                                     };

                        var lengthCost = GetMaterialLengthCost(lengthCosts, materialCostParams);
                        var percentCostReturned = GetMaterialPricing(productKey, lengthCost,
                                                                     out cost, out price, 
                                                                     materialCostParams.CostingLength, 
                                                                     materialCostParams.PercentCost);
                        // Wastage is applied before the success check. When pricing fails, the
                        // adjusted cost is discarded, and Cost and Price keep their defaults.
                        ApplyCostWastage(piece, ref cost);

                        if (lengthCost != null && percentCostReturned)
                        {
                            retVal.StockLengthUsage = lengthCost.Usage;
                            retVal.UnitBaseType = lengthCost.UnitBaseType;
                            retVal.Cost = cost;
                            retVal.Price = price;
                            retVal.UnitCost = lengthCost.Cost;
                            retVal.UnitPrice = lengthCost.Price;
                        }

                        // StockLength is reported even when no cost was matched.
                        retVal.StockLength = materialCostParams.StockLength;

                        if (doRounding)
                        {
                            retVal.Cost = (float)Math.Round(retVal.Cost, roundingPrecision);
                            retVal.Price = (float)Math.Round(retVal.Price, roundingPrecision);
                        }
                    }
                }
                else if (productCost.IsUsedForCosting)
                {
                    var cost = -1.0f;
                    var price = -1.0f;
                    
                    MaterialCostLogic.CostPerConverter(out cost, productCost, UnitBaseHandle.Piece, false, -1.0f);
                    MaterialCostLogic.CostPerConverter(out price, productCost, UnitBaseHandle.Piece, true, -1.0f);

                    ApplyCostWastage(piece, ref cost);
                    retVal.Cost = cost;
                    retVal.Price = price;
                    retVal.StockLengthUsage = StockLengthUsageTypes.None;
                    retVal.UnitBaseType = productCost.UnitBaseType;
                    retVal.UnitCost = productCost.Cost;
                    retVal.UnitPrice = productCost.Price;

                    if (doRounding)
                    {
                        retVal.Cost = (float)Math.Round(retVal.Cost, roundingPrecision);
                        retVal.Price = (float)Math.Round(retVal.Price, roundingPrecision);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Sums quantity times per-piece cost over the members, recursing into nested composites.
        /// Members with an invalid quantity, no model, no cost, or no usable length are skipped and
        /// add nothing.
        /// </summary>
        private float CalculateCompositeMaterialCost(CompositeMaterialHandle compositeMaterial, EffectiveDateHandle effectiveDate)
        {
            var cost = 0.0f;

            if (compositeMaterial == null || effectiveDate == null)
                return cost;

            foreach (var member in compositeMaterial.CompositeMemberCollection)
            {
                if(!member.IsQuantityValid) continue;

                var productKey = member.MaterialKey;
                var memberMaterial = MaterialApi.Definitions.FindMaterialModel(productKey);
                if(memberMaterial == null) continue;

                var memberCost = 0.0f;
                if (memberMaterial.Handle is CompositeMaterialHandle)
                {
                    memberCost = CalculateCompositeMaterialCost((CompositeMaterialHandle)memberMaterial.Handle, effectiveDate);
                }
                else
                {
                    var productCost = effectiveDate.ProductCostCollection[productKey];
                    if(productCost == null) continue;
        
                    if (productCost.CostingMethod == CostingMethod.LengthBased)
                    {
                        // A missing member length falls back to the category's default dimension
                        // for that material. The member is skipped if it is still 0.
                        var length = member.IsLengthValid ? member.LengthValue : 0;

                        if (length == 0)
                        {
                            var matCatHandle = _dataHandle.MaterialCategoryCollection.Find(productKey.MaterialCategoryKey);
                            length = matCatHandle.CreateDimension((MaterialHandle)memberMaterial.Handle, _dataHandle).Length;
                        }

                        if (length == 0)
                            continue;

                        var lengthCost = productCost.FindNearestStockLengthCost(length);
                        if(lengthCost == null) continue;

                        MaterialCostLogic.CostPerConverter(out memberCost, memberMaterial, lengthCost, UnitBaseHandle.Piece, false, length, 1);
                    }
                    else
                    {
                        MaterialCostLogic.CostPerConverter(out memberCost, productCost, UnitBaseHandle.Piece, false, 0.0f);
                    }
                }

                cost += (memberCost * member.QuantityValue);
            }

            return cost;
        }

        private static void ApplyCostWastage(MaterialPieceInfo piece, ref float cost)
        {
            cost = MaterialApi.RoundingWastage.GetCostWastageAdjustedCost(piece.CostWastageSchemeId, piece.ProductType, piece.MaterialCategoryId, cost);
        }
        #endregion


        #region Get Product Material Cost
        /// <summary>
        /// Returns an amount of dollars to cost a piece of material using its length for them production at the default cost effective date.
        /// </summary>
        /// <param name="material">The material to analyse.</param>
        /// <returns>A cost value.</returns>
        public double GetCost(IMaterialModel material)
        {
            return GetCost(material, (IOrganization)null);
        }

        ///<summary>
        /// Returns an amount of dollars to cost a piece of material using its length for them production at the default cost effective date.
        /// </summary>
        /// <param name="material">The material to analyse.</param>
        /// <param name="org">The organisation to retrieve the default cost category from if necessary.</param>
        /// <returns>A cost value.</returns>
        public double GetCost(IMaterialModel material, IOrganization org)
        {
            return GetCost(material, GetDefaultMaterialCostCategory(org));
        }

        ///<summary>
        /// Returns an amount of dollars to cost a piece of material using its length for them production at the default cost effective date.
        /// </summary>
        /// <param name="material">The material to analyse.</param>
        /// <param name="costCategory">The materail cost category to use.</param>
        /// <returns>A cost value.</returns>
        public double GetCost(IMaterialModel material, CostCategoryHandle costCategory)
        {
            var unitBase = UnitBaseHandle.Piece;
            return GetCost(material, ref unitBase, costCategory);
        }

        /// <summary>
        /// Returns the cost of a material using its length for them production costing.
        /// </summary>
        /// <param name="material">The material to analyse.</param>
        /// <param name="basedUnit">The unit based cost to get the cost based upon.</param>
        /// <param name="costCategory">The material cost category to get the cost out from.  If null, then get the default from the model.</param>
        /// <returns>A cost value.</returns>            
        public double GetCost(IMaterialModel material, ref UnitBaseHandle basedUnit, CostCategoryHandle costCategory)
        {
            var costEffectiveDateHandle = MaterialApi.GetCurrentCostEffectiveDate(costCategory);

            return GetCost(material, ref basedUnit, costCategory, costEffectiveDateHandle);
        }

        ///<summary>
        /// Returns an amount of dollars to cost a piece of material using its length for them production at the passed cost effective date.
        /// </summary>
        /// <param name="material">The material to analyse.</param>
        /// <param name="costCategory">The materail cost category to use.</param>
        /// <param name="costEffectiveDate">Cost Effective Date to use.</param>
        /// <returns>A cost value.</returns>
        public double GetCost(IMaterialModel material, CostCategoryHandle costCategory, EffectiveDateHandle costEffectiveDate)
        {
            var unitBase = UnitBaseHandle.Piece;
            return GetCost(material, ref unitBase, costCategory, costEffectiveDate);
        }

        /// <summary>
        /// Returns the cost of a material using its length for them production costing.
        /// </summary>
        /// <param name="material">The material to analyse.</param>
        /// <param name="basedUnit">The unit based cost to get the cost based upon.</param>
        /// <param name="costCategory">The material cost category to get the cost out from.  If null, then get the default from the model.</param>
        /// <param name="costEffectiveDate">The effective date for which product cost information is desired.</param>
        /// <returns>A cost value.    </returns>            
        public double GetCost(IMaterialModel material, ref UnitBaseHandle basedUnit, CostCategoryHandle costCategory, EffectiveDateHandle costEffectiveDate)
        {
            double retVal = 0;
            if (material != null && costEffectiveDate != null)
            {
                var productCost = GetProductCost(costCategory, material, costEffectiveDate);
                retVal = _materialApi.GetBasedUnitCost(productCost, ref basedUnit, false, -1.0f);
            }

            return retVal;
        }

        /// <summary>
        /// Gets the cost of a material product.
        /// </summary>
        /// <param name="material">The product.</param>
        /// <param name="basedUnit">The unit to get the cost from.</param>
        /// <param name="costCategory">The cost category to get the cost from.</param>
        /// <param name="costEffectiveDate">The cost effective date.</param>
        /// <returns>The cost of the product.</returns>
        public double GetCost(IMaterialProduct material, ref UnitBaseHandle basedUnit, CostCategoryHandle costCategory, 
                              EffectiveDateHandle costEffectiveDate)
        {
            double retVal = 0;
            if (material != null && costEffectiveDate != null)
            {
                var productCost = GetProductCost(costCategory, material, costEffectiveDate);
                retVal = _materialApi.GetBasedUnitCost(productCost, ref basedUnit, false, -1.0f);
            }

            return retVal;
        }

        /// <summary>
        /// Returns the cost of a material using its length for them production costing.
        /// </summary>
        /// <param name="material">The material to analyse.</param>
        /// <param name="length">The actual length met by the material, which then may be updated if it uses a fixed length.</param>
        /// <param name="usage">The length costing usage to use for the length costing method.</param>
        /// <param name="basedUnit">The unit based cost to get the cost based upon.</param>
        /// <returns>A cost value.</returns>            
        public double GetCost(IMaterialModel material, ref float length, StockLengthUsageTypes usage, ref UnitBaseHandle basedUnit, CostCategoryHandle costCategory)
        {
            double retVal = 0;
            var productCost = GetProductCost(costCategory, material);
            if(productCost != null)
            {
                float stockLen;
                var lengthCost = MaterialCostLogic.GetMaterialCost(length, usage, false, productCost, out stockLen);
                // Fixed stock lengths replace the caller's length through the ref parameter. Over
                // and random lengths keep the requested length, as does a missing length
                // cost.
                if (lengthCost != null && lengthCost.IsOverLength == false && lengthCost.IsRandomLength == false)
                    length = stockLen;

                retVal = _materialApi.GetBasedUnitCost(productCost, ref basedUnit, false, length);
            }

            return retVal;
        }

        public double GetPrice(IMaterialProduct material, ref float length, StockLengthUsageTypes usage, ref UnitBaseHandle basedUnit, CostCategoryHandle costCategory)
        {
            var costEffectiveDateHandle = MaterialApi.GetCurrentCostEffectiveDate(costCategory);
            return GetPrice(material, ref length, usage, ref basedUnit, costCategory, costEffectiveDateHandle);
        }

        /// <summary>
        /// Returns the price of a material using its length for them production costing.
        /// </summary>
        /// <param name="material">The material to analyse.</param>
        /// <param name="length">The actual length met by the material, which then may be updated if it uses a fixed length.</param>
        /// <param name="usage">The length costing usage to use for the length costing method.</param>
        /// <param name="basedUnit">The unit based cost to get the cost based upon.</param>
        /// <param name="costCategory">The cost category to use.</param>
        /// <param name="effectiveDate">The effective date to retrieve costs from.</param>
        /// <returns>A price value.</returns>            
        public double GetPrice(IMaterialProduct material, ref float length, StockLengthUsageTypes usage, ref UnitBaseHandle basedUnit, CostCategoryHandle costCategory, EffectiveDateHandle effectiveDate)
        {
            double retVal = 0.0;
            var lengthOut = 0.0f;
            var productCost = GetProductCost(costCategory, material, effectiveDate);
            if(productCost != null)
            {
                var lengthCost = MaterialCostLogic.GetMaterialCost(length, usage, false, productCost, out lengthOut);
                if (lengthCost != null && lengthCost.IsOverLength == false && lengthCost.IsRandomLength == false)
                    length = lengthOut;
                retVal = _materialApi.GetBasedUnitCost(productCost, ref basedUnit, true, length);
            }

            return retVal;
        }

        internal LengthCostHandle GetMaterialLengthCost(MaterialHandle material, float length, StockLengthUsageTypes usage, 
                                                        CostCategoryHandle costCategory, EffectiveDateHandle effectiveDate, out float roundedLength)
        {
            var productCost = GetProductCost(costCategory, material.Key, effectiveDate);
            return MaterialCostLogic.GetMaterialCost(length, usage, true, productCost, out roundedLength);
        }

        ///<summary>
        /// Returns an amount of dollars to price a piece of material using its length for them production at the default cost effective date.
        /// </summary>
        /// <param name="material">The material to analyse.</param>
        /// <returns>A price value.</returns>
        public double GetPrice(IMaterialModel material)
        {
            return GetPrice(material, (IOrganization)null);
        }

        ///<summary>
        /// Returns an amount of dollars to price a piece of material using its length for them production at the default cost effective date.
        /// </summary>
        /// <param name="material">The material to analyse.</param>
        /// <param name="org">The organisation to retrieve the current cost effective date from if necessary.</param>
        /// <returns>A price value.</returns>
        public double GetPrice(IMaterialModel material, IOrganization org)
        {
            return GetPrice(material, GetDefaultMaterialCostCategory(org));
        }

        ///<summary>
        /// Returns an amount of dollars to price a piece of material using its length for them production at the default cost effective date.
        /// </summary>
        /// <param name="material">The material to analyse.</param>
        /// <param name="costCategory">The material cost category to use.</param>
        /// <returns>A price value.</returns>
        public double GetPrice(IMaterialModel material, CostCategoryHandle costCategory)
        {
            var basedUnit = UnitBaseHandle.Piece;
            return GetPrice(material, ref basedUnit, costCategory);
        }

        /// <summary>
        /// Returns the price of a material using its length for them production costing.
        /// </summary>
        /// <param name="material">The material to analyse.</param>
        /// <param name="basedUnit">The unit based cost to get the price based upon.</param>
        /// <param name="costCategory">The material cost category to get the price out from.  If null, then get the default from the model.</param>
        /// <returns>A price value.</returns>            
        public double GetPrice(IMaterialModel material, ref UnitBaseHandle basedUnit, CostCategoryHandle costCategory)
        {
            var costEffectiveDateHandle = MaterialApi.GetCurrentCostEffectiveDate(costCategory);

            return GetPrice(material, ref basedUnit, costCategory, costEffectiveDateHandle);
        }

        /// <summary>
        /// Returns the price of a material product at the current cost effective date.
        /// </summary>
        /// <param name="material">The material to analyse.</param>
        /// <param name="basedUnit">The unit based cost to get the price based upon.</param>
        /// <param name="costCategory">The material cost category to get the price out from.</param>
        /// <returns>A price value.</returns>            
        public double GetPrice(IMaterialProduct material, ref UnitBaseHandle basedUnit, CostCategoryHandle costCategory)
        {
            var costEffectiveDateHandle = MaterialApi.GetCurrentCostEffectiveDate(costCategory);

            return GetPrice(material, ref basedUnit, costCategory, costEffectiveDateHandle);
        }

        ///<summary>
        /// Returns an amount of dollars to price a piece of material using its length for them production at the passed cost effective date.
        /// </summary>
        /// <param name="material">The material to analyse.</param>
        /// <param name="costCategory">The material cost category to use.</param>
        /// <param name="costEffectiveDate">The cost effective date to use.</param>
        /// <returns>A price value.</returns>
        public double GetPrice(IMaterialModel material, CostCategoryHandle costCategory, EffectiveDateHandle costEffectiveDate)
        {
            var unitBase = UnitBaseHandle.Piece;
            return GetPrice(material, ref unitBase, costCategory, costEffectiveDate);
        }

        /// <summary>
        /// Returns an amount of dollars to price a piece of material using its length for them production at the passed cost effective date.
        /// </summary>
        /// <param name="material">The material to analyse.</param>
        /// <param name="costCategory">The material cost category to use.</param>
        /// <param name="costEffectiveDate">The cost effective date to use.</param>
        /// <returns>A price value.</returns>
        public double GetPrice(IMaterialProduct material, CostCategoryHandle costCategory, EffectiveDateHandle costEffectiveDate)
        {
            var unitBase = UnitBaseHandle.Piece;
            return GetPrice(material, ref unitBase, costCategory, costEffectiveDate);
        }

        /// <summary>
        /// Returns the price of a material using its length for them production costing.
        /// </summary>
        /// <param name="material">The material to analyse.</param>
        /// <param name="basedUnit">The unit based cost to get the price based upon.</param>
        /// <param name="costCategory">The cost category to use.</param>
        /// <param name="costEffectiveDate">The effective date to retrieve prices from.</param>
        /// <returns>A price value.</returns>            
        public double GetPrice(IMaterialModel material, ref UnitBaseHandle basedUnit, CostCategoryHandle costCategory, EffectiveDateHandle costEffectiveDate)
        {
            double retVal = 0;
            if (material != null && costEffectiveDate != null)
            {
                var productCost = GetProductCost(costCategory, material, costEffectiveDate);
                retVal = _materialApi.GetBasedUnitCost(productCost, ref basedUnit, true, -1.0f);
            }

            return retVal;

        }

        /// <summary>
        /// Returns the price of a material using its length for them production costing.
        /// </summary>
        /// <param name="material">The material to analyse.</param>
        /// <param name="basedUnit">The unit based cost to get the price based upon.</param>
        /// <param name="costCategory">The cost category to use.</param>
        /// <param name="costEffectiveDate">The effective date to retrieve prices from.</param>
        /// <returns>A price value.</returns>            
        public double GetPrice(IMaterialProduct material, ref UnitBaseHandle basedUnit, CostCategoryHandle costCategory, EffectiveDateHandle costEffectiveDate)
        {
            double retVal = 0;
            if (material != null && costEffectiveDate != null)
            {
                var productCost = GetProductCost(costCategory, material, costEffectiveDate);
                retVal = _materialApi.GetBasedUnitCost(productCost, ref basedUnit, true, -1.0f);
            }

            return retVal;
        }

        /// <summary>
        /// Checks whether or not the specfied material is a stock length material.
        /// </summary>
        /// <param name="material">Optional.  The material item to check whether or not it is stock length.</param>
        /// <returns>
        /// TRUE  - material is stock length.     FALSE - material is not stock length.
        /// </returns>
        public bool IsStockLengthMaterial(MaterialHandle material)
        {
            bool retVal = false;
            if (material != null)
            {
                var matCat = MaterialApi.Definitions.GetMaterialCategory(material.MaterialType).FirstOrDefault();
                if(matCat != null)
                {
                    retVal = matCat.IsStockLength;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Checks whether or not the specfied material is a stock length material.
        /// </summary>
        /// <param name="material">Optional.  The material item to check whether or not it is stock length.</param>
        /// <returns>
        /// TRUE  - material is stock length.     FALSE - material is not stock length.
        /// </returns>
        public bool IsStockLengthMaterial(IMaterialModel material)
        {
            return material != null && IsStockLengthMaterialCategory(material.MaterialCategoryId);
        }

        public bool IsStockLengthMaterial(MaterialManagement.BusinessInterfaces.IMaterialProduct materialProduct)
        {
            return materialProduct != null && IsStockLengthMaterialCategory(materialProduct.Key.MaterialCategoryKey);
        }

        /// <summary>
        /// Checks whether or not the specfied material is a stock length material.
        /// </summary>
        /// <param name="materialKey">The material key of the material to check.</param>
        /// <returns>
        /// TRUE  - material is stock length.     FALSE - material is not stock length.
        /// </returns>
        public bool IsStockLengthMaterial(MaterialKey materialKey)
        {
            return materialKey != null && IsStockLengthMaterialCategory(materialKey.MaterialCategoryKey);
        }

        /// <summary>
        /// Checks whether or not the specfied material category is a stock length material.
        /// </summary>
        /// <param name="matCatId">Optional.  The material category id to check whether or not it is stock length.</param>
        /// <returns>
        /// TRUE  - material is stock length.     FALSE - material is not stock length.
        /// </returns>
        public bool IsStockLengthMaterialCategory(Guid matCatId)
        {
            bool retVal = false;
            if (matCatId != Guid.Empty)
            {
                var matCat = MaterialApi.Definitions.GetMaterialCategory(matCatId);
                if(matCat != null)
                {
                    retVal = matCat.IsStockLength;
                }
            }
            
            return retVal;
        }

        /// <summary>
        /// Checks whether the specified material is available in the default cost category.
        /// </summary>
        /// <param name="material">The material to check.</param>
        /// <returns>TRUE  - material is available.     FALSE - material is not available. </returns>
        /// <see cref="IsInStock(LormeNix.MaterialManagement.BusinessModel.IMaterialModel,float,LormeNix.Materials.Common.StockLengthUsageTypes,LormeNix.Materials.ModelAccess.CostCategoryHandle,System.Nullable{System.DateTime})"/>
        public bool IsInStock(IMaterialModel material)
        {
            return IsInStock(material, 0, StockLengthUsageTypes.None, null, null);
        }

        /// <summary>
        /// Checks whether the specified material is available in the default cost category with the specified length and usage.
        /// </summary>
        /// <param name="material">The material to check.</param>
        /// <param name="length">The material length.</param>
        /// <param name="usage">The material length usage.</param>
        /// <returns>TRUE  - material is available.     FALSE - material is not available. </returns>
        /// <see cref="IsInStock(LormeNix.MaterialManagement.BusinessModel.IMaterialModel,float,LormeNix.Materials.Common.StockLengthUsageTypes,LormeNix.Materials.ModelAccess.CostCategoryHandle,System.Nullable{System.DateTime})"/>
        public bool IsInStock(IMaterialModel material, float length, Usage usage)
        {
            return IsInStock(material, length, usage, null, null);
        }

        /// <summary>
        /// Checks whether the specified material is available in the specified cost category with the specified length and usage.
        /// </summary>
        /// <param name="material">The material to check.</param>
        /// <param name="length">The material length.</param>
        /// <param name="usage">The material length usage.</param>
        /// <param name="costCategory">Optional.  The cost category to check the material in.</param>
        /// <param name="costEffectiveDate">Optional.  The cost effective date to check the material's cost information at.</param>
        /// <returns>TRUE  - material is available.     FALSE - material is not available. </returns>
        public bool IsInStock(IMaterialModel material, float length, Usage usage, 
                              CostCategoryHandle costCategory = null, DateTime? costEffectiveDate = null)
        {
            return IsInStock(material, length, (StockLengthUsageTypes)usage, costCategory, costEffectiveDate);
        }

        /// <summary>
        /// <para>Checks whether the specified material is available in the specified cost category.
        /// Optionally specifying a cost effective date to reference cost information from.</para>
        /// </summary>
        /// <param name="material">The material to check.</param>
        /// <param name="length">The material length.</param>
        /// <param name="usage">The material length usage.</param>
        /// <param name="costCategory">
        ///     <para>Optional.  The cost category to check the material in.</para>
        ///     <para>If not specified or NULL, then the default cost category is used.</para>
        /// </param>
        /// <param name="costEffectiveDate">
        ///     <para>Optional.  The cost effective date to check the material's cost information at.</para>
        ///     <para>If not specified or NULL, then the cost information is referenced at the current date.</para>
        /// </param>
        /// <returns>TRUE  - material is available.     FALSE - material is not available.</returns>
        public bool IsInStock(IMaterialModel material, float length = 0.0f, StockLengthUsageTypes usage = StockLengthUsageTypes.None, 
                              CostCategoryHandle costCategory = null, DateTime? costEffectiveDate = null)
        {          
            return IsInStock(material == null ? null : material.Handle, length, usage, costCategory, costEffectiveDate);
        }

        /// <summary>
        ///     <para>Checks whether the specified material product is available in the specified cost category.
        /// Optionally specifying a cost effective date to reference cost information from.</para>
        /// </summary>
        /// <param name="material">The material to check.</param>
        /// <param name="length">The material length.</param>
        /// <param name="usage">The material length usage.</param>
        /// <param name="costCategory">
        ///     <para>Optional.  The cost category to check the material in.</para>
        ///     <para>If not specified or NULL, then the default cost category is used.</para>
        /// </param>
        /// <param name="costEffectiveDate">
        ///     <para>Optional.  The cost effective date to check the material's cost information at.</para>
        ///     <para>If not specified or NULL, then the cost information is referenced at the current date.</para>
        /// </param>
        /// <returns>TRUE  - material is available.     FALSE - material is not available.</returns>
        public bool IsInStock(IMaterialProduct material, float length = 0.0f, StockLengthUsageTypes usage = StockLengthUsageTypes.None, 
                              CostCategoryHandle costCategory = null, DateTime? costEffectiveDate = null)
        {
            if (material == null)
                throw new ArgumentNullException("material");

            if (costCategory == null)
            {
				costCategory = GetDefaultMaterialCostCategory(null);
            }

			var productCost = GetProductCost(costCategory, material);
            if (productCost == null)
                return false;

			// With no usage or length, only the product-level stock flag counts.
			if (usage == StockLengthUsageTypes.None || length == 0)
			{
				return productCost.IsStocked;
			}
			
			//We will only consider the length constraint for stock length based materials. 
            if (productCost.LengthCostCollection.Any())
            {
                // An exact stock length is tried first, then any random length, which can supply
                // any length.
                var lengthCost = productCost.FindStockLengthCost(length, usage) ?? productCost.FindRandomLengthCost();
                if (lengthCost == null)
                    return false;

                return lengthCost.IsStocked;
            }
            // A product with usage and length given but no length costs is reported as not in
            // stock.
            return false;
        }

        /// <summary>
        /// Checks whether the specified material is present in the default cost category with a length that is precut.
        /// </summary>
        /// <param name="material">The material to check.</param>
        /// <param name="length">The material length.</param>
        /// <returns>TRUE  - material is available.     FALSE - material is not available. </returns>
        /// <see cref="IsInStock(LormeNix.MaterialManagement.BusinessModel.IMaterialModel,float,LormeNix.Materials.Common.StockLengthUsageTypes,LormeNix.Materials.ModelAccess.CostCategoryHandle,System.Nullable{System.DateTime})"/>
        public bool IsPrecutInStock(MaterialHandle material, float length, CostCategoryHandle costCategory)
        {
            if (material == null)
                throw new ArgumentNullException("material");

            // A zero length is never treated as a precut length.
            if (length == 0)
                return false;

            if(costCategory == null)
            {
                costCategory = GetDefaultMaterialCostCategory(null);
            }

            var productCost = GetProductCost(costCategory, material.Key);
            if (productCost == null)
                return false;

            //We will only consider the length constraint for stock length based materials. 
            if (productCost.LengthCostCollection.Any())
            {
                var lengthCost = productCost.FindPrecutStockLength(length);
                if (lengthCost != null)
                    return true;
            }
            return false;
        }

        public LengthCostHandle GetStockLengthMaterialCost(MaterialHandle material, float length)
        {
            var costCategory = GetDefaultMaterialCostCategory(null);
            var productCost = GetProductCost(costCategory, material.Key);

            var costParams = new MaterialCostParams() { ActualLength = length  };

            return GetMaterialLengthCost(productCost == null 
                                            ? Enumerable.Empty<LengthCostHandle>() 
                                            : productCost.LengthCostCollection, costParams);
        }

        /// <summary>
        /// Returns the cost and price for a material item.
        /// </summary>
        /// <param name="material">The material.</param>
        /// <param name="matCost">The length cost.</param>
        /// <param name="cost">The cost of the item.</param>
        /// <param name="price">The price of the item.</param>
        /// <param name="costingLength">The length of the item.</param>
        /// <param name="percentCost">The percentage cost off the material.</param>
        /// <param name="quantity">The quantity of the material.</param>
        public bool GetMaterialPricing(IMaterialModel material, LengthCostHandle matCost, out float cost, out float price, float costingLength = 0.0f, float percentCost = 100.0f, int quantity = 1)
        {
            var ret = MaterialCostLogic.CostPerConverter(out cost, material, matCost, UnitBaseHandle.Piece, false, costingLength, quantity);
            MaterialCostLogic.CostPerConverter(out price, material, matCost, UnitBaseHandle.Piece, true, costingLength, quantity);

            // A failed conversion returns zero cost and price, with false. Example: percentCost 50
            // halves both cost and price.
            if (ret)
            {
                var percentUsage = percentCost / 100.0f;
                cost = cost * percentUsage;
                price = price *  percentUsage;

                return ret;
            }

            cost = 0;
            price = 0;
            return ret;
        }

        /// <summary>
        /// Returns the cost and price for a material item.
        /// </summary>
        /// <param name="material">The material.</param>
        /// <param name="matCost">The length cost.</param>
        /// <param name="cost">The cost of the item.</param>
        /// <param name="price">The price of the item.</param>
        /// <param name="costingLength">The length of the item.</param>
        /// <param name="percentCost">The percentage cost off the material.</param>
        /// <param name="quantity">The quantity of the material.</param>
        public bool GetMaterialPricing(IMaterialProduct material, LengthCostHandle matCost, out float cost, out float price, float costingLength = 0.0f, float percentCost = 100.0f, int quantity = 1)
        {
            var ret = MaterialCostLogic.CostPerConverter(out cost, material, matCost, UnitBaseHandle.Piece, false, costingLength, quantity);
            MaterialCostLogic.CostPerConverter(out price, material, matCost, UnitBaseHandle.Piece, true, costingLength, quantity);
            if (ret)
            {
                var percentUsage = percentCost/100.0f;
                cost = cost*percentUsage;
                price = price*percentUsage;

                return ret;
            }

            cost = 0;
            price = 0;
            return ret;
        }

        public bool GetProductPricing(ProductCostHandle matCost, out float cost, out float price, float percentCost = 100.0f)
        {
            return GetProductPricing(matCost, UnitBaseHandle.Piece, out cost, out price, percentCost);
        }

        public bool GetProductPricing(ProductCostHandle matCost, UnitBaseHandle unitBasedHandle, out float cost, out float price, 
                                      float percentCost = 100.0f)
        {
            if (matCost == null)
            {
                cost = 0.0f;
                price = 0.0f;
                return false;
            }

            var ret = MaterialCostLogic.CostPerConverter(out cost, matCost, unitBasedHandle, false, -1.0f);
            MaterialCostLogic.CostPerConverter(out price, matCost, unitBasedHandle, true, -1.0f);

            if (ret)
            {
                var percentUsage = percentCost/100.0f;
                cost = cost*percentUsage;
                price = price*percentUsage;

                return ret;
            }

            cost = 0;
            price = 0;
            return ret;
        }

        /// <summary>
        /// Returns the unit based cost to use in applying consideration volumes to this material based upon the material's length
        /// </summary>
        /// <param name="material">The material.</param>
        /// <param name="considerGroup">The consider group to use, which indicates the default cost category to use.</param>
        /// <param name="materialLength">The material length to base consideration on.</param>
        /// <param name="usage">The usage of this material.</param>
        public UnitBaseHandle GetMaterialLengthCostMethod(MaterialHandle material, ConsiderGroupHandle considerGroup, float materialLength, 
                                                          StockLengthUsageTypes usage)
        {
            var retVal = UnitBaseHandle.None;
            if (material != null)
            {
                // Without a consider group, productCost comes from a null category, so it is null.
                var costCategory = (considerGroup == null) ? null : GetCostCategory(null, considerGroup.CostCategoryID);
                var productCost = GetProductCost(costCategory, material.Key);

                float lengthOut;
                var lengthCost = MaterialCostLogic.GetMaterialCost(materialLength, usage, true, productCost, out lengthOut);
                if (lengthCost != null)
                    retVal = UnitBaseHandle.Get(lengthCost.UnitBaseType, false);
            }
            return retVal;
        }

        /// <summary>
        /// Gets the max stock length for a material based on the consider grouping and current cost effective date.
        /// </summary>
        /// <param name="material">The material to get the stock length from.</param>
        /// <param name="considerGroup">The consider group to retrieve the cost category from.</param>
        /// <param name="usage">Usage of the material.</param>
        /// <returns>The stock length (if available) of the material.</returns>
        public float GetMaterialMaxStockLength(MaterialHandle material, ConsiderGroupHandle considerGroup, StockLengthUsageTypes usage)
        {
            return GetMaterialMaxStockLength(material, considerGroup, usage, null);
        }

        /// <summary>
        /// Gets the max stock length for a material based on the consider grouping and current cost effective date.
        /// </summary>
        /// <param name="material">The material to get the stock length from.</param>
        /// <param name="considerGroup">The consider group to retrieve the cost category from.</param>
        /// <param name="usage">Usage of the material.</param>
        /// <param name="org">Organisation to look for the consider group's cost category, if it is not found in default.</param>
        /// <returns>The stock length (if available) of the material.</returns>
        public float GetMaterialMaxStockLength(MaterialHandle material, ConsiderGroupHandle considerGroup, StockLengthUsageTypes usage, IOrganization org)
        {
            CostCategoryHandle costCategory = null;
            if(considerGroup != null)
            {
                if (org == null)
                {
                    costCategory = _dataHandle.GetRootBlock().CostCategoryCollection.Find(considerGroup.CostCategoryID);
                }
                else
                {
                    BlockHandle configBlock;
                    BusinessHandle bh;
                    FacilityHandle fh;
                    if (_dataHandle.SelectOrganization(org.Id, out bh, out fh, out configBlock))
                    {
                        costCategory = configBlock.CostCategoryCollection.Find(considerGroup.CostCategoryID);
                    }
                }
            }

            if(costCategory == null)
            {
                costCategory = GetDefaultMaterialCostCategory(org);
            }

            var effectiveDate = MaterialApi.GetCurrentCostEffectiveDate(costCategory);
            return GetMaterialMaxLengthBaseMethod(material, usage, effectiveDate);
        }

        private LengthCostHandle FindAlternateLengthCost(IEnumerable<LengthCostHandle> costs)
        {
            // The random length must be stocked. An over length is taken whether stocked or not.
            return costs.FirstOrDefault(cost => cost.IsRandomLength && cost.IsStocked)
                                          ?? costs.FirstOrDefault(cost => cost.IsOverLength);
        }

        public IList<LengthCostHandle> GetMaterialStockLengths(MaterialHandle material, CostCategoryHandle costCategory)
        {
            return GetMaterialLengthCosts(costCategory, material, checkingForCost:true).ToList();
        }

        /// <summary>
        /// Gets the max stock length for the material.  Takes account of all usage (only stock lengths and not over or random lengths).
        /// </summary>
        /// <param name="material">The material.</param>
        /// <param name="usage">The usage of the material.</param>
        /// <param name="effectiveDate">The effective date to get the stock lengths from.</param>
        /// <returns>The maximum stock length available for this material (between 0 and no upper bound, or less than 0 if not available).</returns>
        public static float GetMaterialMaxLengthBaseMethod(MaterialHandle material, Usage usage, EffectiveDateHandle effectiveDate)
        {
            return GetMaterialMaxLengthBaseMethod(material, (StockLengthUsageTypes)usage, effectiveDate);
        }

        /// <summary>
        /// Gets the max stock length for the material.  Takes account of all usage (only stock lengths and not over or random lengths).
        /// </summary>
        /// <param name="material">The material.</param>
        /// <param name="usage">The usage of the material.</param>
        /// <param name="effectiveDate">The effective date to get the stock lengths from.</param>
        /// <returns>The maximum stock length available for this material (between 0 and no upper bound, or less than 0 if not available).</returns>
        public static float GetMaterialMaxLengthBaseMethod(MaterialHandle material, StockLengthUsageTypes usage, EffectiveDateHandle effectiveDate)
        {
            // -1 means the length is not available. This matches the documented "less than 0"
            // return.
            if (material == null)
                return -1.0f;

            var costCollection = effectiveDate.ProductCostCollection;
            var productCost = costCollection.Find(material.MaterialCategoryID, material.Id);
            if (productCost == null)
                return -1.0f;

            // The operator precedence is what it is: `&&` binds tighter than `||`. So a length
            // whose LengthInfo has MaximumStockInformation qualifies even when it is not stocked,
            // does not match the usage, or is a random length. Otherwise the length must be
            // stocked, share a usage flag, not be random, and have no length options or
            // AllowUnstockedItem. The longest qualifying length wins.
            var matCost = productCost.LengthCostCollection
                                     .Where(cost => cost.IsStocked
                                                 && (cost.Usage & usage) != StockLengthUsageTypes.None
                                                 && !cost.IsRandomLength
                                                 && (cost.LengthInfo == OverLengthOptions.None || ((cost.LengthInfo & OverLengthOptions.AllowUnstockedItem) != 0))
                                                    || ((cost.LengthInfo & OverLengthOptions.StandardLength) != 0))
                                     .OrderByDescending(cost => cost.StockLength)
                                     .FirstOrDefault();
            if (matCost == null)
                return -1.0f;

            return matCost.StockLength;
        }

        public float GetMaterialStockLength(IMaterialModel material, float realLength, Usage usage, bool checkCost, MaterialCostCategoryModel costCategory, bool checkInventory)
        {
            return GetMaterialStockLength(material == null ? null : material.MaterialKey, realLength, usage, checkCost, costCategory, checkInventory);
        }

        public float GetMaterialStockLength(IMaterialModel material, float realLength, StockLengthUsageTypes usage, bool checkCost, MaterialCostCategoryModel costCategory, bool checkInventory)
        {
            return GetMaterialStockLength(material == null ? null : material.MaterialKey, realLength, usage, checkCost, costCategory, checkInventory);
        }

        public float GetMaterialStockLength(MaterialKey materialKey, float realLength, Usage usage, bool checkCost, MaterialCostCategoryModel costCategory, bool checkInventory)
        {
            return GetMaterialStockLength(materialKey, realLength, (StockLengthUsageTypes)usage, checkCost, costCategory, checkInventory);
        }

        public float GetMaterialStockLength(MaterialKey materialKey, float realLength, StockLengthUsageTypes usage,
                                            bool checkCost, MaterialCostCategoryModel costCategory, bool checkInventory)
        {
            if (materialKey == null) 
               return -1.0f; 

            // costCategory must not be null here, even though the material key null-checks it.
            // With no current effective date the result is -1; a material that is not stock length
            // gives 0.
            var currentEffectiveDate = _materialApi.GetCurrentEffectiveDate(costCategory.Handle);
            if (!currentEffectiveDate.HasValue)
                return -1.0f;

            var isStockLengthMat = IsStockLengthMaterial(materialKey);
            if (!isStockLengthMat)
                return 0.0f;

            // Products outside the inventory, or without a cost, are rounded by the generic
            // stock-length rule instead of the cost table.
            if(checkInventory && !costCategory.Parent.Handle.InventoryCollection[materialKey.MaterialCategoryKey][materialKey.EntityID])
                return MaterialCostLogic.GetRoundedStockLength(realLength);

            var materialCategoryKey = materialKey.MaterialCategoryKey;
            var materialEntityKey = materialKey.EntityID;
            var materialCost = MaterialApi.GetNearestCostEffectiveDate(costCategory.Handle, currentEffectiveDate.Value).ProductCostCollection[materialCategoryKey][materialEntityKey];
            if (materialCost == null)
                return MaterialCostLogic.GetRoundedStockLength(realLength);

            float roundedLength;
            MaterialCostLogic.GetMaterialLengthCostBaseMethod(realLength, usage, checkCost, materialCost.LengthCostCollection, false, out roundedLength);
            return roundedLength;
        }

        /// <summary>
        /// Checks that a material is to be costed using the given costing unit, and returns true if so.
        /// </summary>
        /// <param name="materialKey">The material to retrieve costing information from.</param>
        /// <param name="costingUnit">The unit to check.</param>
        /// <returns>True - the material is to use the costing unit.  False - otherwise.</returns>
        public bool IsApplicableCostUnit(MaterialKey materialKey, CostingUnitBaseType costingUnit)
        {
            var materialCat = MaterialApi.Definitions.GetMaterialCategory(materialKey.MaterialCategoryKey);

            return GetSupportedCostingUnits(materialCat).Any(cu => cu == costingUnit);
        }

        /// <summary>
        /// Collects the stocked, costing-enabled costs of aggregate products whose material is this
        /// product and that are in the block's aggregate inventory.
        /// </summary>
        private IEnumerable<MaterialCost> GetAggregateMaterialCosts(MaterialKey materialKey, BlockHandle block, MaterialCostMap costMap)
        {
            var materialCategoryId = materialKey.MaterialCategoryKey;
            var aggrProductCache = DataModel.Instance.AggregateMaterialCache.GetByMaterialCategory(materialCategoryId);
            var invMaterialCats = block.InventoryCollection[AggregateProduct.TypeId];
            var retCosts = new List<MaterialCost>();

            foreach (var amm in aggrProductCache.Where(p => p.AggregateProductHandle.MaterialId == materialKey.EntityID && invMaterialCats[p.Id]))
            {
                retCosts.AddRange(costMap[amm.Key.EntityID].Where(cost => cost.IsUsedForCosting && cost.IsStocked));
            }

            return retCosts;
        }

        /// <summary>
        /// Splits a quantity of a product into its bulk-pack (aggregate) products at the cost
        /// effective date nearest to now, then the base product. When no aggregate product is in
        /// inventory with a stocked cost, an empty list is returned and the base product is not
        /// listed.
        /// </summary>
        public IEnumerable<AggregateCostInfo> AggregateMaterialQuantity(MaterialModel material, int materialQuantity, MaterialCostCategoryModel costCategory)
        {
            var blockId = costCategory.Key.BlockKey;
            var block = DataModel.Instance.BlockCache[blockId].Handle;

            var currentDate = ManagerBCHelper.CurrentUtcDateTime;
            var effectiveDate = MaterialApi.GetNearestCostEffectiveDate(costCategory.Handle, currentDate);
            var matCostKey = new EffectiveDateKey(costCategory.Key, effectiveDate.Id);

            var costMap = DataModel.Instance.GetMaterialCostMapEx(matCostKey);

            var aggrCostList = new List<AggregateCostInfo>();
            var aggrProductCosts = GetAggregateMaterialCosts(material.Key, block, costMap);

            /* Aggregate products in inventory must take precedence over the base product. */
            if (aggrProductCosts.Any())
            {
                // Walks the bulk packs from the largest activation quantity down; each pass
                // consumes whole packs and carries the remainder on. The enumerator is advanced
                // one step ahead so leftoverQuantity is true while the current pack is the last
                // one. If the ordering or the early MoveNext changes, the last-pack rounding below
                // applies to the wrong pack.
                var aggrCosts = aggrProductCosts.OrderByDescending(c => ((AggregateMaterialModel) c.Material).ActivationQuantity);
                using (var enumerator = aggrCosts.GetEnumerator())
                {
                    // Primes the enumerator. aggrProductCosts is known to be non-empty here, so
                    // Current is valid on the first pass.
                    enumerator.MoveNext();
                    var leftoverQuantity = false;
                    while (!leftoverQuantity)
                    {
                        var currAggrCost = enumerator.Current;

                        // Moving ahead before the current pack is used is what tells this pass
                        // whether it is the final pack. The loop ends after the pass in which this
                        // becomes true.
                        leftoverQuantity = !enumerator.MoveNext();

                        var currAggrFactor = (AggregateMaterial)currAggrCost.Material.Entity;
                        // A pack gets quantity 0 when nothing is left. It also gets 0 when a
                        // smaller pack follows, the pack is bigger than the remaining quantity,
                        // and the remaining quantity is below its activation quantity. The entry
                        // is still added so every pack shows up in the result.
                        if (materialQuantity <= 0 ||
                            (!leftoverQuantity && currAggrFactor.Quantity > materialQuantity && materialQuantity < currAggrFactor.ActivationQuantity))
                        {
                            aggrCostList.Add(new AggregateCostInfo(currAggrCost, 0));
                            continue;
                        }

                        var aggrProdQty = 0;
                        // True when the part left over after whole packs reaches the activation
                        // quantity. That earns one more pack. Example: quantity 23, pack size 10,
                        // activation 3: 23 % 10 = 3 >= 3, so true.
                        var materialQuantityResidue = materialQuantity % currAggrFactor.Quantity >= currAggrFactor.ActivationQuantity;

                        // On the last pack, a qualifying residue rounds the whole quantity up.
                        // Example: 23 / 10 becomes 3 packs.
                        if (leftoverQuantity && materialQuantityResidue)
                        {
                            aggrProdQty = (int)Math.Ceiling((decimal)materialQuantity / (decimal)currAggrFactor.Quantity);
                        }
                        else
                        {
                            // Otherwise whole packs are used, plus one if the residue qualifies.
                            // Example: 23 / 10 = 2, then 3 with the residue.
                            aggrProdQty = materialQuantity / currAggrFactor.Quantity;

                            if (materialQuantityResidue)
                            {
                                aggrProdQty++;
                            }

                        }
                        var costInfo = new AggregateCostInfo(currAggrCost, aggrProdQty);
                        aggrCostList.Add(costInfo);
                        // Rounding up can take more than was asked for, so the running quantity
                        // may go negative. Example: 23 - 3 * 10 = -7.
                        materialQuantity -= aggrProdQty * currAggrFactor.Quantity;
                    }

                    // Any remaining quantity goes to the base product only if the base product is
                    // in the block's inventory and has a stocked cost used for costing. A negative
                    // remainder is clamped to 0 so a row with quantity 0 is still added.
                    if (block.InventoryCollection[material.Key])
                    {
                        var matCosts = costMap[material.Key.EntityID].Where(cost => cost.IsUsedForCosting && cost.IsStocked);
                        if (matCosts.Any())
                        {
                            if (materialQuantity < 0)
                                materialQuantity = 0;

                            var costInfo = new AggregateCostInfo(matCosts.FirstOrDefault(), materialQuantity);
                            aggrCostList.Add(costInfo);
                            materialQuantity = 0;
                        }
                    }
                }
            }

            return aggrCostList;
        }

        public IEnumerable<MaterialCostSchemeHandle> GetMaterialCostSchemes(IOrganization org, bool onlyMaterialCostCategorySchemes)
        {
            // Throws if the organisation has no costing block. When the feature is off, or only
            // category schemes are asked for, only proxy schemes are returned.
            var schemes = MaterialApi.Instance.GetCostingConfigurationBlock(org).MaterialCostSchemeCollection;
            if(IsMaterialCostSchemeFeatureEnabled && !onlyMaterialCostCategorySchemes)
            {
                return schemes;
            }
            return schemes.Where(s => s.IsProxy);
        }

        public MaterialCostSchemeHandle GetMaterialCostScheme(Guid schemeId)
        {
            if(schemeId == Guid.Empty)
            {
                return null;
            }

            MaterialCostSchemeHandle retHandle = null;

            var dataHandle = _materialApi.DataHandle;
            var configurationBlocks = dataHandle.GetConfigurationBlocks();

            // Searches every configuration block. The first block holding the id wins.
            foreach(var block in configurationBlocks)
            {
                retHandle = block.MaterialCostSchemeCollection.FirstOrDefault(s => s.Id == schemeId);
                if(retHandle != null)
                {
                    return retHandle;
                }
            }

            return null;
        }

        public MaterialCostSchemeHandle GetDefaultMaterialCostScheme(IOrganization org)
        {
            MaterialCostSchemeHandle retMCS = null;

            var block = MaterialApi.Instance.GetCostingConfigurationBlock(org);
            if (block != null)
            {
                IEnumerable<MaterialCostSchemeHandle> mcsCollection = block.MaterialCostSchemeCollection;
                if (!IsMaterialCostSchemeFeatureEnabled)
                {
                    mcsCollection = mcsCollection.Where(s => s.IsProxy);
                }
                
                // retMCS is always null at this point. Preference goes to the scheme tied to the
                // default cost category, then to the first scheme by name.
                if (retMCS == null)
                {
                    var defaultCostCategory = GetDefaultMaterialCostCategory(org);
                    if (defaultCostCategory != null)
                    {
                        retMCS = mcsCollection.FirstOrDefault(s => s.MaterialCostCategoryId == defaultCostCategory.Id);
                    }
                }
                if (retMCS == null)
                {
                    retMCS = mcsCollection.OrderBy(s => s.Name).FirstOrDefault();
                }
            }

            return retMCS;
        }

        public MaterialCostComponentRuleHandle GetMaterialCostComponentRule(IEnumerable<MaterialCostComponentRuleHandle> rules, LormeNix.Materials.Common.CostConsumptionProductType productType)
        {
            if (rules == null)
                throw new ArgumentNullException("rules");

            var rule = rules.FirstOrDefault(rule2 => rule2.ProductType == productType);
            return rule;
        }

        public MaterialCostComponentRuleHandle GetMaterialCostComponentRule(Guid schemeId, LormeNix.Materials.Common.CostConsumptionProductType productType)
        {
            var matCostScheme = GetMaterialCostScheme(schemeId);
            if (matCostScheme != null)
            {
                return GetMaterialCostComponentRule(matCostScheme.MaterialCostComponentRuleCollection, productType);
            }
            return null;
        }

        public MaterialCostMaterialCategoryRuleHandle GetMaterialCostMaterialCategoryRule(IEnumerable<MaterialCostMaterialCategoryRuleHandle> rules, Guid materialCategoryId)
        {
            if (rules == null)
                throw new ArgumentNullException("rules");

            var rule = rules.FirstOrDefault(rule2 => rule2.MaterialCategoryId == materialCategoryId);
            return rule;
        }

        public MaterialCostMaterialCategoryRuleHandle GetMaterialCostMaterialCategoryRule(Guid schemeId, Guid materialCategoryId)
        {
            var matCostScheme = GetMaterialCostScheme(schemeId);
            if(matCostScheme != null)
            {
                return GetMaterialCostMaterialCategoryRule(matCostScheme.MaterialCostMaterialCategoryRuleCollection, materialCategoryId);
            }
            return null;
        }

        /// <summary>
        /// Resolution order: material category rule, then component rule, then the scheme's own
        /// category. An unknown scheme gives Guid.Empty.
        /// </summary>
        public Guid GetMaterialCostCategoryIdFromMaterialCostScheme(Guid schemeId, Guid materialCategoryId, LormeNix.Materials.Common.CostConsumptionProductType productType)
        {
            var scheme = GetMaterialCostScheme(schemeId);
            if (scheme == null)
            {
                return Guid.Empty;
            }

            var matCatRule = GetMaterialCostMaterialCategoryRule(scheme.MaterialCostMaterialCategoryRuleCollection, materialCategoryId);
            if (matCatRule != null)
            {
                return matCatRule.MaterialCostCategoryId;
            }

            var compRule = GetMaterialCostComponentRule(scheme.MaterialCostComponentRuleCollection, productType);
            if (compRule != null)
            {
                return compRule.MaterialCostCategoryId;
            }

            return scheme.MaterialCostCategoryId;
        }
        
        #endregion

        #region Consumption
        /// <summary>
        /// Gets the effective date in use at the specified key.
        /// </summary>
        /// <param name="costEffectiveDateId">The cost effective date to fetch the date from.</param>
        /// <returns>The date the effective date is set element.</returns>
        public DateTime GetEffectiveDate(Guid costEffectiveDateId)
        {
            var effectiveKey = _dataHandle.FindEffectiveDateKey(costEffectiveDateId);
            var effectiveDate = DataModel.Instance.CostEffectiveDateCache[effectiveKey];

            // An invalid cached date falls back to today's local date, not to a UTC date.
            if (!effectiveDate.IsValid)
                return DateTime.Today;

            return effectiveDate.DateTime;
        }

        /// <summary>
        /// Gets the effective dates in use in a material cost category.
        /// </summary>
        /// <param name="costCategoryId">The cost category to fetch the dates from.</param>
        /// <returns>List of effective dates available in each cost category.</returns>
        public IEnumerable<DateTime> GetEffectiveDates(Guid costCategoryId)
        {
            return DataModel.Instance.CostEffectiveDateCache.GetDates(costCategoryId);
        }
        #endregion

        #region Helpers

        public IEnumerable<IOrganization> GetOrganizationsWithBlock()
        {
            var orgs = ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization>().GetOrganizations();
            return FilterHavingBlock(orgs);
        }

        private IEnumerable<IOrganization> FilterHavingBlock(IEnumerable<IOrganization> orgs)
        {
            // Keeps only organisations that resolve to a costing block.
            return orgs.Where(org => MaterialApi.Instance.GetCostingConfigurationBlock(org) != null);
        }

        /// <summary>
        /// Gets the supported costing units based on valid units for the specified material.
        /// </summary>
        /// <param name="materialCategory">The material category to subset units from.</param>
        public IEnumerable<CostingUnitBaseType> GetSupportedCostingUnits(MaterialCategoryModel materialCategory)
        {
            return GetSupportedCostingUnits(materialCategory.Handle);
        }

        /// <summary>
        /// Gets the supported costing units based on valid units for the specified material.
        /// </summary>
        /// <param name="matCat">The material category to subset units from.</param>
        public IEnumerable<CostingUnitBaseType> GetSupportedCostingUnits(MaterialCategoryHandle matCat)
        {
            return matCat.GetUnitBaseGroup().UnitBaseList.Select(ub => (CostingUnitBaseType)ub.Type);
        }
        #endregion

        #region Cost Lookup

        /// <summary>
        /// Holds the cost map for one category at the effective date nearest to a given date, so
        /// repeated per-material lookups skip the date search.
        /// </summary>
        public class MaterialCostLookup
        {
            private readonly EffectiveDateKey _effectiveDateKey;
            private readonly MaterialCostMap _costMap;

            public MaterialCostLookup(MaterialCostCategoryModel materialCostCategory, DateTime effectiveDate)
            {
                var mgr = DataModel.Instance;
                if (mgr == null)
                    throw new InvalidOperationException("MaterialModel has not been initialized.");

                var costEffectiveDate = MaterialApi.GetNearestCostEffectiveDate(materialCostCategory.Handle, effectiveDate);
                // The key is built from the parent block id and the category id. It must match the
                // key the cost map cache was filled with.
                var costCategoryKey = new CostCategoryKey(materialCostCategory.Parent.Id, materialCostCategory.Id);
                _effectiveDateKey = new EffectiveDateKey(costCategoryKey, costEffectiveDate.Id);
                _costMap = mgr.GetMaterialCostMapEx(_effectiveDateKey);
            }

            public bool TryGetValue(Guid materialId, out IEnumerable<MaterialCost> materialCosts)
            {
                materialCosts = _costMap[materialId];
                // False when the material has no cost rows. The out value is still set, to an
                // empty sequence.
                return materialCosts.Any();
            }
        }

        #endregion
    }
}
