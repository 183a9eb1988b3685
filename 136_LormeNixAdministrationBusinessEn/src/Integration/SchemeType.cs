namespace LormeNix.Administration.BusinessEntities.Integration
{
	/// <summary>
	/// SchemeType
	/// </summary>
	public enum SchemeType
	{
		/// <summary>
		/// Components import patterns.
		/// </summary>
		ImportPattern,
		/// <summary>
		/// Requested products.
		/// </summary>
		RequestedProducts,
		/// <summary>
		/// Accumulation groups.
		/// </summary>
		AccumulationGroup
	}
}
