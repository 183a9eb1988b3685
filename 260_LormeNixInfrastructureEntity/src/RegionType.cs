namespace LormeNix.Infrastructure.Entity
{
	/// <summary>
	/// Value 4 is not defined, so values are not contiguous.
	/// </summary>
	public enum RegionType : int
	{
		NorthAmerica = 0,
		Australia = 1,
		NewZealand = 2,
		BRAVERIA = 3,
		Europe = 4,
		EuroAfrica = 5,
		PacificRim = 6
	}
}
