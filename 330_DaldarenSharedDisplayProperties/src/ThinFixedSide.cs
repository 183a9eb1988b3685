namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The side of a wood wall member that stays in place when the member is thinned in depth.
    /// </summary>
    public enum ThinDepthFixedSideType
    {
        Default,
        None,
        Left,
        Right,
        Center,
        LowerLeft,
        Interior,
        Exterior
    }

    /// <summary>
    /// The side of a wood wall member that stays in place when the member is thinned in width, or
    /// that the width of the blocking material is fixed.
    /// </summary>
    public enum ThinWidthFixedSideType
    {
        Default,
        None,
        Left,
        Right,
        Center,
        Top,
        Bottom,
        WidthOfBlockingMaterialIsFixed
    }
}
