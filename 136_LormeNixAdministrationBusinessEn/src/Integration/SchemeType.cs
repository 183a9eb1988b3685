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
		AccumulationGroup,
		// The schemes the admin screens (part 135) name that have none above, appended; then the names they read for schemes above.
		IPNameMap,
		Process,
		Import = ImportPattern,
		AccumulationGroupScheme = AccumulationGroup
	}
}
