namespace LormeNix.Foundation.Units
{
	/// <summary>
	/// Represent available currency units.
	/// </summary>
	public enum CurrencyMeasurementUnit
	{
		/// <summary>
		/// Normal denomination unit.
		/// </summary>
		[UnitSymbol("$")]
		[ConversionFactor(1)]
		NormalDenomination,

		/// <summary>
		/// Penny denomination unit.
		/// </summary>
		[UnitSymbol("cents")]
		[ConversionFactor(100)]
		PennyDenomination
	}
}
