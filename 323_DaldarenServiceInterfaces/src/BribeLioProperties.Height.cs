using Daldaren.Shared.DisplayProperties;

namespace Daldaren.ServiceInterfaces
{
    public partial class BribeLioProperties
    {
        /// <summary>
        /// The level's elevation above the building's datum, as input (the level's bottom
        /// elevation keeps it here, as its name is kept here).
        /// </summary>
        public float Elevation { get; set; }

        /// <summary>
        /// The height of the level measured to the given surfaces (the level reports, the
        /// structure export's datum, the brickwork's top holdback read it). The level holds only
        /// its input elevation: no floor or sheathing depth is kept with it, so every surface
        /// below and within the level measures at that elevation.
        /// </summary>
        public float CalculateLevelHeight(SurfaceBelowLevel surfaceBelow, SurfaceWithinLevel surfaceWithin)
        {
            return Elevation;
        }
    }
}
