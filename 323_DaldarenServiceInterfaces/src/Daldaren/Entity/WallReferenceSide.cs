namespace Daldaren.Entity
{
    /// <summary>
    /// The side of a wall that a wall's sheathing and labels are measured from (the wood wall's
    /// current reference side starts at BottomChord; the program's wall settings give the side
    /// walls are seen from in elevation, WallProgramLevelProperties.WallElevationViewSide): its primary or secondary face, its exterior
    /// face, the face of its material, or the bottom chord of a truss-like wall.
    /// </summary>
    public enum GenericWallReferenceSide
    {
        Primary,
        Secondary,
        External,
        Material,
        BottomChord
    }
}
