/*
 * Holds string constants that name the shell's UI regions, grouped into shell regions, action bar
 * regions and result regions. Each value is spelled exactly like its constant name.
 */
namespace LormeNix.Management.Projects.UI.Shell
{
    public static class RegionNames
    {
        #region NEW SHELL REGION NAMES (SHELL REGIONS)
        /// <summary>
        /// Because these are const fields, their values are copied into calling code at compile
        /// time, so changing one requires the callers to be rebuilt.
        /// </summary>
        public const string SimpleTreeRegion = "SimpleTreeRegion";

        public const string SimpleProjectOverviewRegion = "SimpleProjectOverviewRegion";

        public const string SimpleNavigationRegion = "SimpleNavigationRegion";

        public const string SimpleStatusBarRegion = "SimpleStatusBarRegion";

        #region SIMPLE ACTION BAR REGIONS
        public const string SimpleAttachmentsRegion = "SimpleAttachmentsRegion";

        public const string SimpleJobInfoRegion = "SimpleJobInfoRegion";

        public const string SimpleJobSiteRegion = "SimpleJobSiteRegion";

        public const string SimpleNotesControlRegion = "SimpleNotesControlRegion";
        #endregion

        #region Simple Result Regions
        public const string SimpleProductionGroupsRegion = "SimpleProductionGroupsRegion";

        public const string SimplePricingDetailsRegion = "SimplePricingDetailsRegion";

        #endregion

        #endregion
    }
}
