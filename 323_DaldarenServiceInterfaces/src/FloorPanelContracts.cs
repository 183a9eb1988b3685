using System;

// What a floor panel (part 204's FloorPanelEntity) and its exports (parts 021, 058, 170, 171, 185)
// read of the floor that holds the panel, and how a panel's decking is nailed. Written from their
// callers, with only the members called.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// How the nails that fasten a floor panel's decking to its members are laid out (the floor's
    /// fastener settings hold it; the exports' spacing and offsets carry it).
    /// </summary>
    public enum NailPlacementMethod
    {
        /// <summary>Each decking sheet is nailed to the members under it on its own, sheet by sheet.</summary>
        DeckToDeck,

        /// <summary>
        /// The decking is taken as one piece over the whole panel, so each member is nailed along
        /// its length within the panel's extent (part 185 merges the sheets into one keep-out).
        /// </summary>
        MemberGeneralPanelExtent
    }

    public partial interface IFloorContainer
    {
        /// <summary>The depth of the floor's members (the panels' thickness below the decking).</summary>
        float Depth { get; }
    }

    /// <summary>What the floor panel exports ask of a floor under another name.</summary>
    public static class FloorContainerSpacing
    {
        /// <summary>The on-centre spacing of the floor's joists or trusses (its framing spacing).</summary>
        public static float GetSpacing(this IFloorContainer floor)
        {
            if (floor == null)
            {
                throw new ArgumentNullException(nameof(floor));
            }
            return floor.FramingSpacing;
        }
    }
}
