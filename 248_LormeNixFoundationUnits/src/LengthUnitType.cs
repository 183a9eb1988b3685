namespace LormeNix.Foundation.Units
{
    /// <summary>
    /// The sizes of the length external units, each named as the unit's key ("Tiny", "Small",
    /// "Medium", "Large"), so that a value's name is what a length converter's ExternalUnits
    /// takes (the add material dialog of part 182 sets "Small" this way).
    /// </summary>
    public enum LengthUnitType
    {
        Tiny,
        Small,
        Medium,
        Large
    }
}
