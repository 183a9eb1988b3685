namespace LormeNix.Defaults
{
	/// <summary>
	/// Specifies the deflection criteria.
	/// </summary>
	public enum DeflectionCriteria
	{
		/// <summary>Still air deflection criteria</summary>
		Standard,

		/// <summary>Ceiling spacing is 12 inch or less</summary>
		FlatCeiling,

		/// <summary>Ceiling spacing is greater than 12 inch</summary>
		PosiStrutFloor,

		/// <summary>Ceiling spacing is greater than 12 inch</summary>
		PosiStrutRoof
	}
}
