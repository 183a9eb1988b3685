namespace LormeNix.Reporting.ReportEngine.Core
{
	/// <summary>
	/// Summary description for ICacheData.
	/// </summary>
	internal interface ICacheData
	{
		/// <summary>
		/// Drops any cached data held for the given report.
		/// </summary>
		void ClearCache(Report report);
	}
}
