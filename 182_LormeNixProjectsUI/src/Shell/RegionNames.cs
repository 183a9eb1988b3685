namespace LormeNix.Projects.UI.Shell
{
    /// <summary>
    /// The Prism region names of the projects shell; each must match the name its view registers
    /// under (the shell views and the other shells name the working region "MainWorkingRegion").
    /// </summary>
    public static class RegionNames
    {
        /// <summary>The region where the selected entity's screens are shown.</summary>
        public const string MainWorkingRegion = "MainWorkingRegion";
    }
}
