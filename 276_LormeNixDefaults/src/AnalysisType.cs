namespace LormeNix.Defaults
{
	/// <summary>
	/// The analysis type
	/// </summary>
	public enum AnalysisType
	{
		/// <summary>
		/// The first member is Truss, with the value 0.
		/// </summary>
		Truss,
		MatrixFrame
	};
}
