namespace Daldaren.Entity
{
    /// <summary>
    /// What lies along a wall between two x (wall components, and the entities that shift in the
    /// wall): one declaration that both contracts take, so a junction (both a component and shifted
    /// in its wall) gives its extents once. The callers name it IFindExtents (the drop-off and sill
    /// dimensions of WoodWall_HeightDimensions).
    /// </summary>
    public interface IFindExtents
    {
        /// <summary>Where it starts and ends along the wall.</summary>
        void Extents(out float start, out float end);
    }
}
