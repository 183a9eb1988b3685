namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// Flange type is used by I joist.
    /// </summary>
    public enum FlangeType
    {
        /// <summary>
        /// Explicit values keep stored numbers stable even if members are reordered.
        /// </summary>
        Normal = 0,
        Reversed = 1,
        Other = 2,
        None = 3,
        SingleAngle = 4,
        Planed = 5,
        VerticalFlange = 6
    }
}
