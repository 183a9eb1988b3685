namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Where a dimension to a row of blocking measures to on its blocks: their top, centre or
    /// bottom (the wall's auto dimensions).
    /// </summary>
    public enum TopCenterOrBottom
    {
        Top,
        Center,
        Bottom
    }

    /// <summary>
    /// Where a sloped plate's dimension is measured from (the wall's auto dimensions): each rake's
    /// top left or top right end (swapped when the wall's elevation starts at its right end), or
    /// on both rakes their higher end (top) or their lower end (bottom).
    /// </summary>
    public enum SlopedPlateDimensionEnd
    {
        MeasureFrom_EachRake_TopLeft,
        MeasureFrom_EachRake_TopRight,
        MeasureFrom_BothRakes_Top,
        MeasureFrom_BothRakes_Bottom
    }

    /// <summary>
    /// How a spliced plate is cut where it runs along a raked wall (the job's intersection
    /// settings): square across, or graduated along the rake.
    /// </summary>
    public enum SplicedPlateCutType
    {
        Square,
        Graduated
    }

    /// <summary>
    /// Where a wall's sheathing zone is placed up the wall (its sheathing settings): filling the
    /// wall below its top and above its bottom holdbacks, or at its own offset and height.
    /// </summary>
    public enum SheetZonePlacementType
    {
        Fillbelow,
        Custom
    }

    /// <summary>
    /// Whether a wall's sheathing panels step where its bottom or top steps (Normal) or run
    /// straight along it (None, the default).
    /// </summary>
    public enum SheetZoneSteppedPanelEdgesType
    {
        None,
        Normal
    }

    /// <summary>
    /// Where a wall's plates take a wall header (its per-wall plate settings): none, in the top
    /// plates, or in the bottom plates.
    /// </summary>
    public enum WallHeaderPlacement
    {
        None,
        Top,
        Bottom
    }
}
