using System.Linq;
using LormeNix.MaterialManagement.BusinessModel; 
using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;
using LormeNix.Utilities;

namespace Daldaren.Materials
{
    /// <summary>
    /// provides a means to interact with the substitution rules engine available in the Suite Platform Data API for 
    /// the daldaren client
    /// </summary>
    public class SubstitutionRulesEngine
    {
        /// <summary>
        /// provides a means to interact with the substitution rules engine available in the Suite Platform Data API for 
        /// the daldaren client
        /// </summary>
        /// <param name="materialToSubstitute">material to attempt to find a substitution for</param>
        /// <param name="facilityAccessor">facility desiging from</param>
        /// <param name="newMaterialSelection">new material found</param>
        /// <param name="substitutionResult">result of sub operation</param>
        /// <returns>boolean to indicate whether or not there was a replacement found</returns>
        public static bool SubstituteMaterial(MaterialSelectionBase materialToSubstitute, IFacilityAccessor facilityAccessor, out MaterialSelectionBase newMaterialSelection, out SubstitutionResultsEnum substitutionResult)
        {
            // Both out values are set before any early return, so every false return reports
            // Ignored with a null selection unless the engine itself ran.
            newMaterialSelection = null;
            substitutionResult = SubstitutionResultsEnum.SubstitutionSkipped;
            // Generic manufacturer materials are never substituted; the method returns false
            // without asking the engine.
            if (MaterialManufacturers.IsGeneric(materialToSubstitute.SelectedInventoryMaterial.Manufacturer))
                return false;

            //we have a material, and required configuration info
            //get the application category handle from the suite
            var matCat = MatCatHelper.ValidateApplicationCategory(materialToSubstitute.ApplicationCategory);
            // A category that cannot be mapped to a suite application category has nothing to
            // substitute against, so the call returns false.
            if (!matCat.MapToSuiteAppCat(out var idAppCat))
                return false;
            
            var appCat = MaterialApi.Instance.DataHandle.ApplicationCategoryCollection.FirstOrDefault(ac => ac.Id == idAppCat);

            if (appCat == null)
                return false;

            //use the existing replace manually API to attempt to resolve a new material 
            ApplicationCategoryHandle sampleMatCat = appCat;

            // The existing suite handle is tried first; the exchange conversion at line 53 is only
            // a fallback when no handle is found.
            MaterialHandle fromMaterial = SuiteHelpers.Materials.GetMaterialHandle(materialToSubstitute.SelectedInventoryMaterial);

            if (fromMaterial == null)
            {
                fromMaterial =SuiteHelpers.V3Exchange.Material(materialToSubstitute.SelectedInventoryMaterial);
            }
            ConsiderGroupHandle fromList = MaterialApi.MaterialLists.GetConsiderList(materialToSubstitute.SelectedInventoryConsiderList.ID,
                sampleMatCat.Id, facilityAccessor.Organization, false);

            // Manually entered replacement rules are given priority over other rules in the engine
            // search.
            bool useManuallyPlugedRulesFirst = true;
            // The names are passed only when the handle lookup failed, so the engine can still
            // match by name; otherwise they are empty.
            var materialName = fromMaterial == null ? materialToSubstitute.SelectedInventoryMaterial.Name : string.Empty;
            var listnName = fromList == null ? materialToSubstitute.SelectedInventoryConsiderList.DisplayName : string.Empty;
            //get the actual substituting and result found
            
            var pricingConfigBlockHandle = MaterialApi.Instance.GetCostingConfigurationBlock(facilityAccessor.Organization);

            // fromMaterial and fromList are passed by ref and on success hold the replacement
            // material and list, not the originals.
            substitutionResult = MaterialApi.Substitutions.FindReplacement(sampleMatCat, ref fromMaterial, ref fromList, pricingConfigBlockHandle,
                useManuallyPlugedRulesFirst, materialName, listnName);
            
            if (substitutionResult == SubstitutionResultsEnum.SubstitutionPerformed)
            {
                //the engine found a result, so create a inventory material and new list, and return back in the out args the selection
                var subUsedInvMaterialStack = DataMap.GetInventoryMaterial(fromMaterial.Id);
                var subUsedInvList = DataMap.GetConsiderLists(facilityAccessor).GetConsiderList(matCat, fromList.Id);

                // Success from the engine is not enough on its own: the replacement must also
                // exist in local inventory and the facility's consider lists, or false is
                // returned.
                if (subUsedInvMaterialStack != null && subUsedInvList != null)
                {
                    newMaterialSelection = materialToSubstitute.Copy_SetSelected(subUsedInvList, subUsedInvMaterialStack, materialToSubstitute.SelectedMaterialIsFlat);
                }
            }
            
            // The return value follows the out selection, so it can be false even when
            // substitutionResult is Success.
            return newMaterialSelection != null;
        }

        /// <summary>
        /// clears the cache out of suites substitution engine
        /// </summary>
        public static void ClearSubstitutionCache()
        {
            // Rules found by the manual replacement search are cached by the suite; clear them
            // after rule changes so later substitutions see the new rules.
            MaterialApi.Substitutions.ClearManualReplacementCache();
        }
    }
}
