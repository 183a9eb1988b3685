namespace LormeNix.Reporting.ReportEngine.Core
{
	/// <summary>
	/// From WPF - needs to map back to RDL (2008) XML type
	/// </summary>
	public enum TextDecorationEnum
	{
		/// <summary>
		/// Underline is zero, so an unset decoration reads as Underline, not None.
		/// </summary>
		Underline = 0,
		Overline,
		LineThrough,
		None,
		Inherited,
	}
}
