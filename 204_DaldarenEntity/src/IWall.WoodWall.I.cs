using Daldaren.Shared.DisplayProperties;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity
{
    /// <summary>
    /// What the wood wall's components read of the wall they stand in through the wall contract
    /// (IWall, part 323) though it is the wood wall's own, or of a type that part 323 can't name
    /// (the elevation regions of part 008, the wall settings of parts 320 and 330): the contract
    /// points at the wall that holds it (the wood wall, or for the member production scheme the
    /// common wall; a header component's own wall for the component case).
    /// </summary>
    public static class WallContractWoodWallMembers
    {
        extension(IWall wall)
        {
            /// <summary>The wood wall's framing regions in its elevation.</summary>
            public Region2DCollection WallRegions
            {
                get { return (wall as IWoodWall)?.WallRegions; }
            }

            /// <summary>The wood wall's settings.</summary>
            public WoodWallProperties Properties
            {
                get { return (wall as IWoodWall)?.Properties; }
            }

            /// <summary>How the wall's members are made (its settings' production scheme).</summary>
            public WallMemberProductionScheme MemberProductionScheme
            {
                get { return (wall as CommonWall)?.MemberProductionScheme; }
            }

            /// <summary>True when the wall is a header component's own wall (the component case of a
            /// truss header), not a wall of the model.</summary>
            public bool IsComponentCase
            {
                get { return wall is ComponentOpeningWall; }
            }

            /// <summary>The wood wall's framing regions less the plates at its top and bottom.</summary>
            public Region2DCollection GetWallRegionsMinusPlates()
            {
                return (wall as IWoodWall)?.GetWallRegionsMinusPlates();
            }

            /// <summary>The transformer from the wall's engineering view to its elevation (the common
            /// wall's).</summary>
            public Daldaren.Commonwall.Utilities.ElevViewTransformer GetWallElevViewTransformer()
            {
                return ((CommonWall)wall).GetWallElevViewTransformer();
            }

            /// <summary>Places a component's label along the given face of the wall, at the point (the
            /// common wall's).</summary>
            public Daldaren.ServiceInterfaces.LocationLabel SetLabelParallelPositionProperties(CommonWallProperties.WallSide side, System.Drawing.PointF loc, ILabel labelArg)
            {
                return ((CommonWall)wall).SetLabelParallelPositionProperties(side, loc, labelArg);
            }

            /// <summary>How far the wood wall's pads stop short of the wall's end.</summary>
            public float PadOffsetAtEnd(WallInputEnd wallEnd)
            {
                return ((IWoodWall)wall).PadOffsetAtEnd(wallEnd);
            }

            /// <summary>How the wood wall's elevation is dimensioned (null for another kind of wall).</summary>
            public WallAutoDimensionProperties AutoDimensionProps
            {
                get { return (wall as IWoodWall)?.AutoDimensionProps; }
            }
        }
    }
}
