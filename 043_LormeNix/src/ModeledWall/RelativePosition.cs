using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;

namespace LormeNix.ModeledWall
{
    /// <summary>
    /// Defines the relative position between two wall members.
    /// </summary>
    public enum RelativePosition
    {
        /// <summary>
        /// None is the default value, so an unset position reads as no contact.
        /// </summary>
        None,
        Side,
        Face,
        Top,
        Bottom,
        // Part 204's positions of two wall members' contact: the front and back (a trench member's
        // long sides), an end, and the left.
        Front,
        Back,
        End,
        Left,
    }
}
