namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
	/// <summary>
	/// Used to determine a given chart's properties type
	/// </summary>
	public enum GraphPropertiesType
	{
		/// <summary>
		/// Property can be graphed
		/// </summary>
		IndependentValue,

		/// <summary>
		/// Property can be calculated
		/// </summary>
		DependentValue
	}
}
