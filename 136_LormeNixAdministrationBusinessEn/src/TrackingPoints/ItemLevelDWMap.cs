namespace LormeNix.Administration.BusinessEntities.TrackingPoints
{
	/// <summary>
	/// Item level data warehouse mapping.
	/// </summary>
	public enum ItemLevelDWMap
	{
		/// <summary>
		/// Only member; DttmBuilt is zero, also the default value.
		/// </summary>
		DttmBuilt = 0
	}
}
