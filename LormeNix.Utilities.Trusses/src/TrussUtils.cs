using LormeNix.Analogs.Analysis;
using LormeNix.Common;
using LormeNix.Defaults;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.EngMaterialsAPI;

namespace LormeNix.Utilities.Trusses
{
    /// <summary>
    /// Truss helpers of the job manager (part 077): a truss's design result, and the plate consider
    /// list that a job's plating options saved by id, read in the facility of the job's settings.
    /// </summary>
    public static class TrussUtils
    {
        /// <summary>
        /// Stores the result in the truss's design data; the truss counts as designed only on success,
        /// so a truss set to NeedsDesign reads as not designed (as its own invalidation leaves it).
        /// </summary>
        public static void SetAnalysisResult(LormeNix.Truss.Truss truss, AnalysisResult result)
        {
            truss.DesignDataBuilder.analysis_result = (int)result;
            truss.DesignDataBuilder.bTrussDesigned = result == AnalysisResult.AR_SUCCESS;
        }

        public static void SetPlateOptionSerializedConsiderListToFloor(PlatingOptions platingOptions, IOrganization organization)
        {
            SetPlateOptionSerializedConsiderList(platingOptions, organization);
        }

        public static void SetPlateOptionSerializedConsiderListToRoof(PlatingOptions platingOptions, IOrganization organization)
        {
            SetPlateOptionSerializedConsiderList(platingOptions, organization);
        }

        /// <summary>
        /// Floor and roof plates are both truss plating lists (the category part 276's plating options
        /// read): the saved id is looked up in the given facility, else that facility's default list.
        /// </summary>
        private static void SetPlateOptionSerializedConsiderList(PlatingOptions platingOptions, IOrganization organization)
        {
            IConsiderList considerList = EngMaterialApi.GetConsiderList(platingOptions.ConsiderListID, ApplicationCategoryEnum.TrussPlating, organization, false);
            if (considerList != null)
                platingOptions.ConsiderList = considerList;
        }
    }
}
