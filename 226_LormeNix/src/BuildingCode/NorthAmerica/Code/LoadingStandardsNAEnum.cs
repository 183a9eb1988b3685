namespace LormeNix.BuildingCode.NorthAmerica.Code
{
	/// <summary>
	/// The North American loading standards in the order the truss defaults (part 276) compare a
	/// code's loading standard with; only the value they name is known.
	/// </summary>
	public enum LoadingStandardsNAEnum
	{
		NBCC1990
	}
}
