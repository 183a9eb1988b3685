namespace LormeNix.Common.UI
{
	/// <summary>
	/// Class defining the identifiers for management modules.
	/// </summary>
    public static class ManagementModuleNames
    {
		/// <summary>
		/// Admin module identifier.
		/// </summary>
        public static readonly string AdminModule = "AdminModule";

        /// <summary>
        /// Projects module identifier.
        /// </summary>
        public static readonly string ProjectsModule = "ProjectsModule";

        /// <summary>
        /// Dashboard module identifier.
        /// </summary>
        public static readonly string DashboardModule = "DashboardModule";

        /// <summary>
        /// Scheduling module identifier.
        /// </summary>
        public static readonly string SchedulingModule = "SchedulingModule";

		/// <summary>
		/// Logon module identifier.
		/// </summary>
        public static readonly string LogonModule = "LogonModule";

        /// <summary>
        /// Reporting module identifier.
        /// </summary>
        public static readonly string ReportingModule = "ReportingModule";

		/// <summary>
		/// MMS module identifier.
		/// </summary>
		public static readonly string MMSModule = "MMSModule";
    }
}
