namespace Daldaren.Entity
{
    /// <summary>The kinds of wall component that hold members of an entity outside the wall.</summary>
    public enum ExternalWoodWallComponentType
    {
        HoldownComponent,
        HoldownConnectorAssembly
    }

    /// <summary>
    /// The lines of a rough opening that a subassembly template's member links to: its top,
    /// centre or bottom across, its left, centre or right up.
    /// </summary>
    public enum RoughOpeningLinkLines
    {
        Horizontal_Top,
        Horizontal_Center,
        Horizontal_Bottom,
        Vertical_Left,
        Vertical_Center,
        Vertical_Right
    }
}
