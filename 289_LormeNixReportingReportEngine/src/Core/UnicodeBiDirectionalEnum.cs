namespace LormeNix.Reporting.ReportEngine.Core
{
	/// <summary>
	/// From WPF - needs to map back to RDL (2008) XML type
	/// </summary>
	public enum UnicodeBiDirectionalEnum
	{
		/// <summary>
		/// Text is accessible to the bidirectional ordering algorithm
		/// </summary>
		Normal = 0,

		/// <summary>
		/// Embed is 1 and BiDi_Override is 2, following Normal at zero.
		/// </summary>
		Embed,

		BiDi_Override,

		Inherited,
	}
}
