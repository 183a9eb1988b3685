namespace LormeNix.Reporting.ReportEngine.Core
{
	/// <summary>
	/// In which document area is the page item located.
	/// </summary>
	public enum PageRegion
	{
		/// <summary>
		/// Header is first, so an unset region reads as Header.
		/// </summary>
		Header,
		Body,
		Footer
	}
}
