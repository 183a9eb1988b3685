namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
    /// <summary>
    /// The four corners of a member's mitred ends, in the order that indexes the Y coordinates
    /// MitreUtils.GetMitreYCoord hands back.
    /// </summary>
    public enum Mitre
    {
        TopLeft,
        BottomLeft,
        TopRight,
        BottomRight
    }
}
