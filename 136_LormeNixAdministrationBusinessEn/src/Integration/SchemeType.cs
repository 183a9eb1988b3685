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
		// The projects shell (part 182): the names it reads for schemes above (the import patterns
		// its model import dialogs list, the requested products scheme, the accumulation groups);
		// then the schemes it names that have none above, appended.
		Submit = Process + 1,
		XML,
		TrussDesignXML,
		Library,
	}
}
