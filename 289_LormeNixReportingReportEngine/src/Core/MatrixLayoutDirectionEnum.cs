namespace LormeNix.Reporting.ReportEngine.Core
{
	/// <summary>
	/// Determines direction of matrix layout.
	/// </summary>
	internal enum MatrixLayoutDirectionEnum
	{
		/// <summary>
		/// Left to right layout
		/// </summary>
		LTR,
		/// <summary>
		/// Right to left layout
		/// </summary>
		RTL

	}
}
