namespace LormeNix.Defaults
{
    /// <summary>
    /// Components and cladding wind cases for parapets, roof and end verticals.
    /// </summary>
    public enum CAParapetEndVerticalCCWind
	{
		/// <summary>
		/// NonCAParapetEndVerticalCCWind
		/// </summary>
		NonCAParapetEndVerticalCCWind = -1,

		/// <summary>
		/// PARAPETRIGHTWIND
		/// </summary>
		PARAPETRIGHTWIND = 0,

		/// <summary>
		/// PARAPETLEFTWIND
		/// </summary>
		PARAPETLEFTWIND = 1,

		/// <summary>
		/// ROOFWIND
		/// </summary>
		ROOFWIND = 2,

		/// <summary>
		/// LEFTENDVERTICALWIND
		/// </summary>
		LEFTENDVERTICALWIND = 3,

		/// <summary>
		/// RIGHTENDVERTICALWIND
		/// </summary>
		RIGHTENDVERTICALWIND = 4
	}
}
