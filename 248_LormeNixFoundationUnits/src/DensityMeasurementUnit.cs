namespace LormeNix.Foundation.Units
{
	/// <summary>
	/// Represents available density measurement units.
	/// </summary>
	public enum DensityMeasurementUnit
	{
		/// <summary>
		/// Newton per millimeter cube.
		/// </summary>
		[UnitSymbol("N/mm³")]
		[ConversionFactor(9.80665d / (1000d * 1000d * 1000d))]
		NewtonPerMillimeterCube,

		/// <summary>
		/// Newton per meter cube.
		/// </summary>
		[UnitSymbol("N/m³")]
		[ConversionFactor(9.80665d)]
		NewtonPerMeterCube,

		/// <summary>
		/// KiloNewton per meter cube.
		/// </summary>
		[UnitSymbol("kN/m³")]
		[ConversionFactor(9.80665d / 1000d)]
		KiloNewtonPerMeterCube,

		/// <summary>
		/// Kilogram per meter cube.
		/// </summary>
		[UnitSymbol("kg/m³")]
		[ConversionFactor(1d)]
		KilogramPerMeterCube,

		/// <summary>
		/// Pounds per inch cube.
		/// </summary>
		[UnitSymbol("lb/in³")]
		[ConversionFactor(0.0254d * 0.0254d * 0.0254d / 0.45359237d)]
		PoundsPerInchCube,

		/// <summary>
		/// Pounds per feet cube.
		/// </summary>
		[UnitSymbol("lb/ft³")]
		[ConversionFactor(0.3048d * 0.3048d * 0.3048d / 0.45359237d)]
		PoundsPerFeetCube,

		/// <summary>
		/// Kilogram per centimeter cube.
		/// </summary>
		[UnitSymbol("kg/cm³")]
		[ConversionFactor(1 / 1000d / 1000d)]
		KilogramPerCentimeterCube,

		/// <summary>
		/// Kilogram per millimeter cube.
		/// </summary>
		[UnitSymbol("kg/mm³")]
		[ConversionFactor(1 / 1000d / 1000d / 1000d)]
		KilogramPerMillimeterCube,

		/// <summary>
		/// Gram per millimeter cube.
		/// </summary>
		[UnitSymbol("g/mm³")]
		[ConversionFactor(1 / 1000d / 1000d)]
		GramPerMillimeterCube,
		// The name part 184 uses for pounds per cubic foot.
		[UnitSymbol("lb/ft³")]
		[ConversionFactor(0.3048d * 0.3048d * 0.3048d / 0.45359237d)]
		PcfReference,
	}
}
