namespace Daldaren.Geometry
{
    /// <summary>
    /// How a BoundingBox extends along one of its axes from the centre segment.
    /// </summary>
    public enum BoundingExtentOrientation
    {
        /// <summary>Keep the box's own default for that axis.</summary>
        Default,
        Centered,
        ExtendNegative,
        ExtendPositive,
    }
}
