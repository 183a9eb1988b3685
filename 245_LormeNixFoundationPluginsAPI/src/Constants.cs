namespace LormeNix.Foundation.PluginsAPI
{
	/// <summary>
	/// Category names used by this assembly's code-analysis suppressions.
	/// </summary>
	internal static class Constants
	{
		/// <summary>
		/// The StyleCop documentation rules category.
		/// </summary>
		public const string SA_SUPPRESS = "StyleCop.CSharp.DocumentationRules";
	}
}
