using Daldaren.Security;

namespace WallMaterialsGrouping
{
    /// <summary>
    /// The wall material grouping as the wall reports use it (part 186's wall member material
    /// query asks whether it is licensed).
    /// </summary>
    public static class WallReportingMaterialsGrouping
    {
        /// <summary>
        /// Whether the licence grants the grouping: it groups the wall panels' bill of materials,
        /// so it goes with the panel wall bill of materials option.
        /// </summary>
        public static bool IsLicensed
        {
            get { return SecurityChecker.IsOptionSelected(LicenseCategory.PanelWallBOM); }
        }
    }
}
