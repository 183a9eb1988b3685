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
		AccumulationGroupScheme = AccumulationGroup,
		// The projects shell (part 182): the names it reads for schemes above (the import patterns
		// its model import dialogs list, the requested products scheme, the accumulation groups);
		// then the schemes it names that have none above, appended.
		ManagementIntegration = ImportPattern,
		ModelImport = ImportPattern,
		Product = RequestedProducts,
		Accumulation = AccumulationGroup,
		Submit = Process + 1,
		XML,
		TrussDesignXML,
		Library,
		// The Management load test (part 075): the name it reads for the requested products scheme
		// it gives a new transaction, as 182's job creator does with Product.
		Cap = RequestedProducts
	}
}
