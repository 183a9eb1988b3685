using LormeNix.Admin.UI.Shell;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    /// <summary>
    /// A facility's resource management page (its navigation key), whose tabs the scheduling
    /// views fill.
    /// </summary>
    public static class FacilityResourceManagement
    {
        public const string NavigationKey = NavigationKeys.FacilityResourceManagementNavigationKey;
    }

    /// <summary>
    /// The tabs of the resource management page, in the order the views take them.
    /// </summary>
    public enum FacilityResourceManagementTabs
    {
        ConfigureCalendar = 0,
        WorkStations = 1,
        ProductionSortConfiguration = 2,
        SortScheme = 3,
        TripBuilderConfiguration = 4,
        WorkDayExceptions = 5
    }
}
