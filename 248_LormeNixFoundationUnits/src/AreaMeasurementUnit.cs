namespace LormeNix.Foundation.Units
{
	/// <summary>
	/// Represents available area measurement units.
	/// </summary>
	public enum AreaMeasurementUnit
	{
		/// <summary>
		/// Square millimeters.
		/// </summary>
		[UnitSymbol("mm²")]
		[ConversionFactor(1000d * 1000d)]
		MillimeterSquare,

		/// <summary>
		/// Square centimeters.
		/// </summary>
		[UnitSymbol("cm²")]
		[ConversionFactor(1000d * 10d)]
		CentimeterSquare,

		/// <summary>
		/// Square meters.
		/// </summary>
		[UnitSymbol("m²")]
		[ConversionFactor(1d)]
		MeterSquare,

		/// <summary>
		/// Square kilometers.
		/// </summary>
		[UnitSymbol("km²")]
		[ConversionFactor(1d / 1000d / 1000d)]
		KilometerSquare,

		/// <summary>
		/// Square inches.
		/// </summary>
		[UnitSymbol("in²")]
		[ConversionFactor(1d / (0.0254d * 0.0254d))]
		SquareInch,

		/// <summary>
		/// Square feet.
		/// </summary>
		[UnitSymbol("ft²")]
		[ConversionFactor(1d / (0.3048d * 0.3048d))]
		SquareFoot,

		/// <summary>
		/// Acres.
		/// </summary>
		[UnitSymbol("acre")]
		[ConversionFactor(1d / 4046.8564224d)]
		Acre,

		/// <summary>
		/// Hectares.
		/// </summary>
		[UnitSymbol("hectare")]
		[ConversionFactor(1D / 10000)]
		Hectare,
		// Spellings of part 184, with the factor and symbol of their unit.
		[UnitSymbol("in²")]
		[ConversionFactor(1d / (0.0254d * 0.0254d))]
		Inch2,
		[UnitSymbol("in²")]
		[ConversionFactor(1d / (0.0254d * 0.0254d))]
		SquareInches,
		[UnitSymbol("mm²")]
		[ConversionFactor(1000d * 1000d)]
		Millimetre2,
		[UnitSymbol("mm²")]
		[ConversionFactor(1000d * 1000d)]
		SquareMillimeter,
		// Spellings of parts 185 and 186, with the factor and symbol of their unit.
		[UnitSymbol("in²")]
		[ConversionFactor(1d / (0.0254d * 0.0254d))]
		gsi2,
		[UnitSymbol("in²")]
		[ConversionFactor(1d / (0.0254d * 0.0254d))]
		Squareinch
	}
}
