namespace LormeNix.Common.UI
{
	/// <summary>
	/// Class definition to hold the names for the major shells in the system.
	/// </summary>
	public static class ShellNames
	{
		/// <summary>
		/// Project shell identifier.
		/// </summary>
		public static readonly string ProjectShell = "ProjectShell";
		/// <summary>
		/// Project simple shell identifier.
		/// </summary>
		public static readonly string ProjectSimpleShell = "ProjectLiteShell";
		/// <summary>
		/// MMS shell identifier.
		/// </summary>
		public static readonly string MMSShell = "MMSShell";
		/// <summary>
		/// Admin shell identifier.
		/// </summary>
		public static readonly string AdminShell = "AdminShell";
		/// <summary>
		/// Dashboard shell identifier.
		/// </summary>
		public static readonly string DashboardShell = "DashboardShell";
		/// <summary>
		/// Scheduling shell identifier.
		/// </summary>
		public static readonly string SchedulingShell = "SchedulingShell";
		/// <summary>
		/// Transfer Center shell identifier.
		/// </summary>
		public static readonly string TransferCenterShell = "TransferCenterShell";
        /// <summary>
        /// Work Assignment shell identifier.
        /// </summary>
        public static readonly string WorkAssignmentShell = "WorkAssignmentShell";
        /// <summary>
        /// Quick Search shell identifier.
        /// </summary>
        public static readonly string QuickSearchShell = "QuickSearchShell";
        /// <summary>
        /// Notification shell identifier.
        /// </summary>
        public static readonly string NotificationsShell = "NotificationsShell";
        /// <summary>
        /// Company Contacts shell identifier.
        /// </summary>
        public static readonly string CompanyContactsShell = "CompanyContactsShell";
	}
}
