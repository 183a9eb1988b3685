namespace Daldaren.Shared.DisplayProperties.Wall.Blocking
{
    /// <summary>
    /// The layout of a row of blocks part 204's walls read beside AccessoryBlockingProperties'
    /// material and justification: how far alternate blocks are staggered, how far apart the
    /// blocks are, how far the row stands in from the wall's face, and the side of the row its
    /// reference line gives (its justification).
    /// </summary>
    public partial class AccessoryBlockingProperties
    {
        /// <summary>How far alternate blocks of the row are moved up and down from its line (none: a straight row).</summary>
        public float StaggerDistance { get; private set; }

        /// <summary>The space between the blocks of the row (none: blocks fill every bay).</summary>
        public float Spacing { get; private set; }

        /// <summary>How far the blocks stand in from the wall's face they are placed from.</summary>
        public float DistanceFromWallSide { get; private set; }

        /// <summary>The side of the row its reference line gives (its justification).</summary>
        public BlockingJustification ReferenceSide
        {
            get { return Justification; }
        }

        private void CopyRowFrom(AccessoryBlockingProperties source)
        {
            StaggerDistance = source.StaggerDistance;
            Spacing = source.Spacing;
            DistanceFromWallSide = source.DistanceFromWallSide;
        }
    }
}
