namespace Daldaren.Shared
{
    /// <summary>
    /// The direction a dimension runs in: Auto lets its layout choose, Aligned follows the measured
    /// points, the others fix the line's angle.
    /// </summary>
    public enum DimensioningOrientation
    {
        Auto,
        Aligned,
        Horizontal,
        Vertical,
        Angle45,
        AngleEast,
        AngleNorth,
        AngleSouth
    }
}
