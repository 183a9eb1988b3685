using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The rules of breaking a wall into panels automatically, as a wall checks a break point
    /// against them (part 204's WoodWall.IsValidBreakPoint): the shortest wall piece a break may
    /// leave, and how close to a tee junction a break may fall.
    /// </summary>
    [Serializable]
    public class AutoBreakProperties
    {
        public float MinimumWallLength { get; set; }

        public float DistanceFromTeeJunction { get; set; }
    }
}
