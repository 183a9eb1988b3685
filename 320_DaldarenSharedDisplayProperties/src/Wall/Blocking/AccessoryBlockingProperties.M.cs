namespace Daldaren.Shared.DisplayProperties.Wall.Blocking
{
    public partial class AccessoryBlockingProperties
    {
        /// <summary>
        /// A copy of the row with its stagger, spacing and distance from the wall's face replaced,
        /// set at the given heights of its start and end (part 204 rebuilds a row level, both
        /// heights the same). The settings keep one height, the start's: the row's line carries
        /// any slope.
        /// </summary>
        public AccessoryBlockingProperties(IBlockingProperties source, float staggerDistance, float spacing, float distanceFromWallSide, float startHeight, float endHeight)
            : this(source)
        {
            StaggerDistance = staggerDistance;
            Spacing = spacing;
            DistanceFromWallSide = distanceFromWallSide;
            Height = startHeight;
            this.endHeight = endHeight;
        }
    }
}
