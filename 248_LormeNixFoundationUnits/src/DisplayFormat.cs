namespace LormeNix.Foundation.Units
{
	/// <summary>
	/// Represents available display formats.
	/// </summary>
	public enum DisplayFormat
	{
		/// <summary>
		/// Represents a value.
		/// </summary>
		Value,

		/// <summary>
		/// Represents a value and its measurement unit.
		/// </summary>
		ValueWithMeasurementUnitSymbol,

		/// <summary>
		/// Represents a value and its abbreviation.
		/// </summary>
		ValueWithMeasurementAbbreviation,
		ValueAndUnit = ValueWithMeasurementUnitSymbol,
		// Part 184's name for a length shown in fractional inches with its symbol (the format id names the fractions).
		FRACTIONINCH = ValueWithMeasurementUnitSymbol,
	}
}
