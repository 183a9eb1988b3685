namespace LormeNix.ProductionShared.Geometry
{
    /// <summary>How a bounding box extends from its reference line along one axis.</summary>
    public enum BoundingExtentOrientation
    {
        Default,
        Centered,
        ExtendNegative,
        ExtendPositive,
    }
}
