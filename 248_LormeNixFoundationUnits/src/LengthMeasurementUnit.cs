namespace LormeNix.Foundation.Units
{
    /// <summary>
    /// Each factor is how many of that unit make one internal unit, the metre (factor 1). Example:
    /// 2 m internal shows as 2 × 1000 = 2000 mm.
    /// </summary>
    public enum LengthMeasurementUnit
    {
        [UnitSymbol("mm")]
        [ConversionFactor(1000)]
        Millimeter,
        [UnitSymbol("cm")]
        [ConversionFactor(100)]
        Centimeter,
        [UnitSymbol("dm")]
        [ConversionFactor(10)]
        Decimeter,
        [UnitSymbol("m")]
        [ConversionFactor(1)]
        Meter,
        [UnitSymbol("km")]
        [ConversionFactor(0.001)]
        Kilometer,
        /// <summary>
        /// The second symbol is an extra accepted form, so both "in" and a double quote mark
        /// inches. Foot accepts a single quote the same way.
        /// </summary>
        [UnitSymbol("in", "\"")]
        [ConversionFactor(39.37007874015748)]
        Inch,
        [UnitSymbol("ft", "'")]//Foot: "'"
        [ConversionFactor(3.2808398950131235)]
        Foot,
        [UnitSymbol("mi")]
        [ConversionFactor(0.000621371192)]
        Mile,
        /// <summary>
        /// Feet, Inches and USFeet are the names the design and analysis callers use for the foot
        /// and the inch; each is its own member with the same factor, since the unit tables take
        /// one member per value.
        /// </summary>
        [UnitSymbol("ft", "'")]
        [ConversionFactor(3.2808398950131235)]
        Feet,
        [UnitSymbol("ft", "'")]
        [ConversionFactor(3.2808398950131235)]
        USFeet,
        // Other spellings that callers use; each repeats the factor and symbol of its unit.
        [UnitSymbol("mm")]
        [ConversionFactor(1000)]
        Millimeters,
        [UnitSymbol("mm")]
        [ConversionFactor(1000)]
        Metric,
        [UnitSymbol("m")]
        [ConversionFactor(1)]
        Metres,
        [UnitSymbol("in", "\"")]
        [ConversionFactor(39.37007874015748)]
        Inches,
        /// <summary>
        /// Sixteenths of an inch, for small lengths shown as a plain count.
        /// </summary>
        [UnitSymbol("sixteenth")]
        [ConversionFactor(629.9212598425197)]
        Sixteenths,
        // Spellings the member design engine (part 071) uses; each repeats the factor and symbol of its unit.
        [UnitSymbol("m")]
        [ConversionFactor(1)]
        Meters,
        [UnitSymbol("in", "\"")]
        [ConversionFactor(39.37007874015748)]
        InchDecimal,
        [UnitSymbol("mm")]
        [ConversionFactor(1000)]
        MillimeterDecimal,
        // Thickness units of rolls (part 162): thousandths and ten-thousandths of an inch, a
        // percentage of the metre, and the gauge forms shown in inches.
        [UnitSymbol("mil")]
        [ConversionFactor(39370.07874015748)]
        Mil,
        [UnitSymbol("tenth-mil")]
        [ConversionFactor(393700.7874015748)]
        TenThousandthsInch,
        [UnitSymbol("%")]
        [ConversionFactor(100)]
        Percent,
        [UnitSymbol("in", "\"")]
        [ConversionFactor(39.37007874015748)]
        Special,
        [UnitSymbol("in", "\"")]
        [ConversionFactor(39.37007874015748)]
        Numband,
        // Spellings the single member design engine (part 184) uses; each repeats the factor and symbol of its unit.
        [UnitSymbol("ft", "'")]
        [ConversionFactor(3.2808398950131235)]
        FOOT,
        [UnitSymbol("ft", "'")]
        [ConversionFactor(3.2808398950131235)]
        DecimalFeet,
        [UnitSymbol("ft", "'")]
        [ConversionFactor(3.2808398950131235)]
        FeetDecimal,
        [UnitSymbol("in", "\"")]
        [ConversionFactor(39.37007874015748)]
        INCH,
        [UnitSymbol("mm")]
        [ConversionFactor(1000)]
        Millimetre,
        [UnitSymbol("m")]
        [ConversionFactor(1)]
        Metre,
        // Spellings of part 186, with the factor and symbol of their unit.
        [UnitSymbol("in", "\"")]
        [ConversionFactor(39.37007874015748)]
        INCH_DECIMAL,
        [UnitSymbol("in", "\"")]
        [ConversionFactor(39.37007874015748)]
        ImperialInch,
        // Part 324's repair ghost geometry's spelling of the inch.
        [UnitSymbol("in", "\"")]
        [ConversionFactor(39.37007874015748)]
        InchesDecimal,
        [UnitSymbol("m")]
        [ConversionFactor(1)]
        MetricMeter
    }
}
