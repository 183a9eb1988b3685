namespace LormeNix.Reporting.ReportEngine.Constants
{
	public static class DBConstants
	{
		/// <summary>
		/// This tag is used to protect defaults that must not be moved between databases.
		/// </summary>
		public const string SapphireDBTag = "[SAPPHIRE]";

		/// <summary>
		/// This tag is used to protect defaults that should not be moved between databases.
		/// </summary>
		public const string DefaultDBTag = "[DEFAULT]";

		/// <summary>
		/// Path separator to delimit parts of a sub-report path
		/// </summary>
		public const string SubreportPathSeparator = "\\";
	}
}
