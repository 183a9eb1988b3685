namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
	/// <summary>
	/// The different ways to calculate the distance to site.
	/// </summary>
	public enum DistanceToSiteCalculationMethod
	{
		/// <summary>
		/// Off is zero and is the default for an unset value.
		/// </summary>
		Off,
		Manual,
		Automatic,
		Override
	}
}
