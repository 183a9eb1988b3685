/*
 * Groups the colours used when drawing moment connections, one per connector part.
 * MomentConnection reads all of them except CentroidColour. Being a struct, the whole set is
 * copied wherever it is assigned or passed.
 */
using LormeNix.Reporting.Utilities.GraphicsHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
    /// <summary>
    /// Represents the colour settings for the connections of the member's moments.
    /// </summary>
    internal struct MomentConnectionColours
    {
        public Colour NailColour;
        public Colour BoltColour;
        public Colour NutColour;
        public Colour WasherColour;
        public Colour CentroidColour;
        public Colour ScrewColour;
        public Colour ToothPlateColour;

        /// <summary>
        /// Every field is public and set only by position, so the argument order must match the
        /// parameter names.
        /// </summary>
        public MomentConnectionColours(Colour nailColour, Colour boltColour, Colour nutColour,
                                       Colour washerColour, Colour centroidColour, Colour screwColour,
                                       Colour toothPlateColour)
        {
            NailColour = nailColour;
            BoltColour = boltColour;
            NutColour = nutColour;
            WasherColour = washerColour;
            CentroidColour = centroidColour;
            ScrewColour = screwColour;
            ToothPlateColour = toothPlateColour;
        }
    }
}
