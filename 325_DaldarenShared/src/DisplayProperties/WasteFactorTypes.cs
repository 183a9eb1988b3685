namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How a waste factor of the length rounding settings (the wall sheathing's, the loose plates')
    /// is given: as a quantity added (of sheets, of pieces), or as a percentage of the total. Part
    /// 186's material reports read it by these names; Percentage is another name of Percent.
    /// </summary>
    public enum WasteFactorTypes
    {
        Quantity,
        Percent,
    }
}
