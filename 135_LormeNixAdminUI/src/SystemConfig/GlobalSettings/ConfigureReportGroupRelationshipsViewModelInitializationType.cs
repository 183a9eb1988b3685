namespace LormeNix.Admin.UI.SystemConfig.GlobalSettings
{
    /// <summary>
    /// Kind of items the report group relationships are initialized with.
    /// </summary>
    public enum ConfigureReportGroupRelationshipsViewModelInitializationType
    {
        /// <summary>
        /// Values are explicit and may be stored or compared as numbers, so keep each one
        /// unchanged.
        /// </summary>
        ApplicationCategories = 0,
        EntityTypes = 1,
        Services = 2,
        MaterialCategories = 3
    }
}
