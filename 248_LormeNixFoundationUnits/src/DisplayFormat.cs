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
	}
}
