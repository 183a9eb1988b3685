namespace LormeNix.Foundation.Units
{
    /// <summary>
    /// The ids of the built-in unit formats under the names that unit attributes give them, as in
    /// [ExternalUnit(LengthMeasurementUnit.Inch, DisplayNameHint.StandardSymbol)] (part 238).
    /// </summary>
    public static class DisplayNameHint
    {
        public const string StandardSymbol = StandardUnitFormats.StandardSymbol;
    }
}
