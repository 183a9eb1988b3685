namespace LormeNix.Foundation.PluginsAPI
{
	/// <summary>
	/// Rule ids of the <see cref="Constants.SA_SUPPRESS"/> category that this assembly suppresses.
	/// </summary>
	internal static class CommonRules
	{
		/// <summary>
		/// A property's summary must say whether it gets or sets.
		/// </summary>
		public const string PropertyDocumentationRule = "SA1623:PropertySummaryDocumentationMustMatchAccessors";

		/// <summary>
		/// Every enumeration item must be documented.
		/// </summary>
		public const string EnumWordingRule = "SA1602:EnumerationItemsMustBeDocumented";
	}
}
