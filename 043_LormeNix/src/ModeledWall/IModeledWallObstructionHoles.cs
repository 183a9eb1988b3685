namespace LormeNix.ModeledWall
{
    /// <summary>
    /// interface for obstruction holes
    /// </summary>
    public interface IModeledWallObstructionHoles
    {
        /// <summary>
        /// shape of the hole
        /// </summary>
        HoleShape PanelObstructionShape { get; }
        /// <summary>
        /// x coordinate of center of the hole
        /// </summary>
        float XLocation { get; }
        /// <summary>
        /// y coordinate of center of the hole 
        /// </summary>
        float YLocation { get; }
        /// <summary>
        /// z coordinate of center of the hole 
        /// </summary>
        float ZLocation { get; }
        /// <summary>
        /// width of the hole
        /// </summary>
        float Width { get; }
        /// <summary>
        /// height of the hole
        /// </summary>
        float Height { get; }
        /// <summary>
        /// slope of the hole
        /// </summary>
        float Slope { get; }
        /// <summary>
        /// whether the hole is a lifting point hole
        /// </summary>
        bool IsLiftingPointHole { get; }
    }

    /// <summary>
    /// enum for showing hole shape
    /// </summary>
    public enum HoleShape
    {
        /// <summary>
        /// circular shape of hole
        /// </summary>
        Circular,
        /// <summary>
        /// rectangular shape of hole
        /// </summary>
        Rectangular
    }
}
