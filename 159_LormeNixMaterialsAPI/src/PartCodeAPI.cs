using System;
using System.Collections.Generic;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using System.Linq;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Materials.Model;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.BusinessModel.Ex;

namespace LormeNix.Materials.API
{
    /// <summary>
    /// Part Code API.
    /// </summary>
    public class PartCodeAPI
    {
        /// <summary>
        /// Part Code API instance.
        /// </summary>
        private static readonly PartCodeAPI _instance = new PartCodeAPI();

        /// <summary>
        /// Material API instance.
        /// </summary>
        private readonly MaterialApi _materialApi;

        /// <summary>
        /// Initializes a new instance of the <see cref="PartCodeAPI"/> class.
        /// </summary>
        private PartCodeAPI()
        {
            _materialApi = MaterialApi.Instance;
        }

        /// <summary>
        /// Gets the part code API instance.
        /// </summary>
        /// <value>The instance.</value>
        internal static PartCodeAPI Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Returns the PartCode for the passed in LocalMaterialKey and a specific stock length and <see cref="Usage"/> values.
        /// </summary>
        public PartCodeValueHandle GetPartCodeForMaterial(Guid? facilityId, Guid matCatId, Guid materialId, float stockLength, Usage lengthUsage, Usage fallBackUsage = default(Usage))
        {
            return GetPartCodeForMaterial(facilityId, matCatId, materialId, stockLength, (StockLengthUsageTypes)lengthUsage, (StockLengthUsageTypes)fallBackUsage);
        }

        /// <summary>
        /// Returns the PartCode for the passed in LocalMaterialKey and a specific stock length and length usage.
        /// </summary>
        /// <param name="facilityId">The facility Id.  Use null to indicate that the default (all facilities) value should be used.</param>
        /// <param name="matCatId">The Material Category Id.</param>
        /// <param name="materialId">The material Id.</param>
        /// <param name="stockLength">The length of the stock defined in the inventory unit for the entity</param>
        /// <param name="lengthUsage">The intended usage of the stock.</param>
        /// <param name="fallBackUsage">The fallback usage of the stock.  Pass this value if you also want to check another usage if one isn't found for the lengthUsage parameter.</param>
        public PartCodeValueHandle GetPartCodeForMaterial(Guid? facilityId, Guid matCatId, Guid materialId, float stockLength = 0f, StockLengthUsageTypes lengthUsage = StockLengthUsageTypes.None, StockLengthUsageTypes fallBackUsage = StockLengthUsageTypes.None)
        {
            //we need to fall back to checking the none value of stock lengths in cases where there is no real value for min or compound.
            float altStockLength = fallBackUsage == StockLengthUsageTypes.None ? 0f : stockLength;

            // The lookup order is the facility entry first, then the default entry, then an empty
            // handle; null is never returned.
            PartCodeMaterialHandle pch = null;

            // Passing the root organization id is treated the same as null and goes straight to
            // the default entry.
            if (facilityId != null && facilityId.Value != _materialApi.RootOrganization.Id)
            {
                FacilityHandle f = _materialApi.DataHandle.FindFacility(facilityId.Value);
                if (f != null)
                {
                    pch = f.PartCodeMaterialCollection.FindByMaterialID(matCatId, materialId);
                }
            }

            if (pch == null)
            {
                pch = _materialApi.DataHandle.PartCodeMaterialCollection.FindByMaterialID(matCatId, materialId);
                if (pch == null)
                    return new PartCodeValueHandle();
            }

            bool fallBackFound = false;

            //I've made it so that none of the stock lengths are only checked as a last resort in the case that
            //There is no length at all. Some information is not encoded by most places so we don't want to return null.
            bool checkNone = fallBackUsage != StockLengthUsageTypes.None;

            PartCodeValueHandle ret;
            // Stock-length items are checked only for a positive length; otherwise the header
            // value is returned even if items exist.
            if (stockLength > 0 && pch.PartCodeItemCollection.Count > 0)
            {
                ret = new PartCodeValueHandle();
                foreach (var item in pch.PartCodeItemCollection)
                {
                    //Ok.  We have the item with a stock length.  If we found an exact match on the stockLength and length usage then return.
                    if (item.StockLength.Usage == lengthUsage && Math.Abs(item.StockLength.Length - stockLength) <= ConstantTable.SizeTolerance)
                    {
                        return item.PartCodeValue;
                    }
                    //If we didn't - keep checking.  If we find an alt fall back next return that value.
                    if (!fallBackFound && item.StockLength.Usage == fallBackUsage && Math.Abs(item.StockLength.Length - altStockLength) <= ConstantTable.SizeTolerance)
                    {
                        //Save it so we can return it if we don't find our exact match.
                        ret = item.PartCodeValue;
                        fallBackFound = true;
                    }
                    //Now check for None and record it - if it is the last one in the collection - don't return.  We will return 
                    //the overall value.
                    else if (checkNone && !fallBackFound && item.StockLength.Usage == StockLengthUsageTypes.None && item.StockLength.Length <= ConstantTable.SizeTolerance)
                    {
                        ret = item.PartCodeValue;
                    }
                }

                //There were no stocklengths that matched from what was chceked either for exact or fall back values.
                //Return the the headers value.
                if (ret.IsDefault)
                {
                    ret = pch.PartCodeValue;
                }
            }
            else
            {
                ret = pch.PartCodeValue;
            }

            return ret;
        }

        /// <summary>
        /// Gets all the Facility Part Code models associated with a FacilityId.  
        /// </summary>
        /// <param name="facilityId">The Id of the Facility to get the Part Codes for.  Pass a null value to use only default.</param>
        /// <returns></returns>
        public IEnumerable<FacilityPartCodeModel> GetAllPartCodesForFacility(Guid? facilityId)
        {
            // Only non-empty codes are kept that are either plain or have both the Compounded and
            // Min usage bits set; a single-bit usage is excluded.
            return
                DataModel.Instance.FacilityPartCodeCache.GetAllFacilityPartCodes(facilityId).Where(fpc => !string.IsNullOrEmpty(fpc.PartCode.Text) && (fpc.StockLength.Usage == StockLengthUsageTypes.None || (fpc.StockLength.Usage & StockLengthUsageTypes.CompoundedAndMin) == StockLengthUsageTypes.CompoundedAndMin));
        }

        /// <summary>
        /// Gets the Part Code models associated with materials (E.g DeckPanel, Joist etc) associated with the Ids in <paramref name="materialIds"/>
        /// in a facility (or default if no facility given).  
        /// </summary>
        /// <param name="materialIds">A HashSet of Ids of Dexigner materials to match when search for Foundry parts.</param>
        /// <param name="facilityId">The Id of the Facility to get the Part Codes for.  Use a null value to use only default.</param>
        /// <returns></returns>
        public IEnumerable<FacilityPartCodeModel> GetPartCodeModelsForMaterials(HashSet<Guid> materialIds, Guid? facilityId)
        {
            return
                DataModel.Instance.FacilityPartCodeCache.GetAllFacilityPartCodes(facilityId).Where(p => !string.IsNullOrEmpty(p.PartCode.Text) && materialIds.Contains(p.MaterialKey.EntityID));
        }

        /// <summary>
        /// Gets the materials (E.g DeckPanel, Joist etc) associated with Part Codes in <paramref name="partCodes"/> in a facility (or default
        /// if no facility given).  
        /// </summary>
        /// <param name="facilityId">The Id of the Facility to get the Part Codes for. Pass a null value to use only default.</param>
        /// <param name="partCodes">The part codes to search against.</param>
        /// <returns></returns>
        public IEnumerable<FacilityPartCodeModel> GetMaterialsForPartCodeModels(Guid? facilityId, IEnumerable<string> partCodes)
        {
            if (partCodes == null)
                throw new ArgumentNullException("partCodes");

            return
                DataModel.Instance.FacilityPartCodeCache.GetAllFacilityPartCodes(facilityId).Where(p => !string.IsNullOrEmpty(p.PartCode.Text)).Where(fpc => partCodes.Contains(fpc.PartCode.Text));
        }

        /// <summary>
        /// Returns the value for a specific formula unit guid.  This only handles static formula units.  It will not work for units
        /// that can change from production system to production system.
        /// </summary>
        /// <param name="formulaUnitId">The formula unit Guid</param>
        public string GetValueOfFormulaUnit(Guid formulaUnitId)
        {
            // An empty id returns an empty string before the selection list is loaded.
            if (formulaUnitId == Guid.Empty) return string.Empty;

            ApplicationSelectionListItem aslItem = GetFormulaUnits().FirstOrDefault(fu => fu.Id == formulaUnitId);

            if (aslItem == null)
                return string.Empty;

            //Found it.  Return it the value.
            return aslItem.Value;
        }

        /// <summary>
        /// Gets the formula units for the material.
        /// </summary>        
        public List<ApplicationSelectionListItem> GetFormulaUnits()
        {
            // The list is loaded again on every call with no caching, including once per
            // GetValueOfFormulaUnit call.
            return ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListCategoryManagerBC, ApplicationSelectionListCategory>()
                .Get(PartCodeValueHandle.FormulaUnitSelectionListCategoryId)
                .ApplicationSelectionListItems.ToList();
        }
    }
}
