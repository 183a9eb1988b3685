/*
 * Defines int-backed enums numbered from zero in declaration order, so reordering or inserting
 * members changes the stored numbers.
 */
namespace LormeNix.Production.Output.Drivers.BVX
{
    // Enums

    public enum EnumReferenceSide
    {
        /// <summary>
        /// Zero through Four get the values 0 through 4, so each name matches its number.
        /// </summary>
        Zero,
        One,
        Two,
        Three,
        Four
    }

    public enum EnumOrientation
    {
        Left,
        Center,
        Right
    }

    public enum EnumTextDirection
    {
        Normal,
        UpsideDown,
        Right,
        VerticalRight,
        Left,
        VerticalLeft
    }

    public enum EnumFontSize
    {
        Small,
        Large
    }

    public enum EnumTextPlacement
    {
        Inferior,
        Center,
        Superior
    }

    public enum EnumArcForm
    {
        Concave,
        Convex
    }

    public enum EnumDimensionProfile
    {
        Rectangular,
        IBeam
    }
}
