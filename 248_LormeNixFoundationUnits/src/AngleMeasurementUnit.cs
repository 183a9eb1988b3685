namespace LormeNix.Foundation.Units
{
	using System;

	/// <summary>
	/// Represents available angle measurement units.
	/// </summary>
	public enum AngleMeasurementUnit
	{
		/// <summary>
		/// Pitch. (default: x/12)
		/// </summary>
		[UnitSymbol("pitch", "/12")]
		[OptionalUnitSymbolInput("/ 12")]
		[ConversionFactor(90d / 7.5d)]
		Pitch,

		/// <summary>
		/// Degrees.
		/// </summary>
		[UnitSymbol("degrees", "°")]
		[ConversionFactor(45d)]
		Degrees,

		/// <summary>
		/// Radians. (default: pi rad)
		/// </summary>
		[UnitSymbol("radians", "rad")]
		[ConversionFactor(45d * (Math.PI / 180))]
		Radians,

		/// <summary>
		/// Pitch riseOver 10.
		/// </summary>
		[UnitSymbol("pitchriseover10", "/10")]
		[OptionalUnitSymbolInput("/ 10")]
		[ConversionFactor(90d / 9d)]
		PitchRiseOver10,

		// Another spelling that callers use, with the factor and symbol of Degrees.
		[UnitSymbol("degrees", "°")]
		[ConversionFactor(45d)]
		Degree,
		// Spellings of part 184, with the factor and symbol of Degrees and Radians.
		[UnitSymbol("degrees", "°")]
		[ConversionFactor(45d)]
		DegreeDecimal,
		[UnitSymbol("radians", "rad")]
		[ConversionFactor(45d * (Math.PI / 180))]
		Radian,
		[UnitSymbol("radians", "rad")]
		[ConversionFactor(45d * (Math.PI / 180))]
		RADIAN,
	}
}
