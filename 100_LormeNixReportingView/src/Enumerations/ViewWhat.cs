namespace LormeNix.Reporting.View.Enumerations {
	/// <summary>
	/// Nothing is the first member and so the default value.
	/// </summary>
	public enum ViewWhat {
		Nothing,
		SchemeDetail,
		SchemeSummary,
		ReportDetail
	}
}
