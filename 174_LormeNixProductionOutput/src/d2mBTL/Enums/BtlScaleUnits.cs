namespace LormeNix.Production.Output.d2mBTL.Enums
{
    /// <summary>
    /// The BTL file's scale unit: lengths are written in whole millimetres times ten to the power
    /// of the unit (see BTLHelpers.ScaleNumber).
    /// </summary>
    public enum BtlScaleUnits
    {
        Millimetre = 0,
    }
}
