namespace LormeNix.ModeledWall
{
    /// <summary>
    /// Overall wall dimensions used by design.
    /// </summary>
    public interface IWallGeometry
    {

        /// <summary>
        /// The default spacing between studs.
        /// </summary>
        float StudDefaultSpacing { get; }

        /// <summary>
        /// The thickness of the wall
        /// </summary>
        float WallThickness { get; }
    }
}
