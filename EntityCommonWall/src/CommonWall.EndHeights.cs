using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// The wall's top and bottom heights at one of its ends (part 204's sheathing and top plates
    /// compare them with the walls they meet), and its face and centre lines by side.
    /// </summary>
    public abstract partial class CommonWall
    {
        /// <summary>The height of the wall's top at the end: above its level (LOCAL) or with its
        /// level's height added (Elevation).</summary>
        public float GetWallTopHeight(WallInputEnd end, CoordinateSystem system)
        {
            float height = TopHeightLocal(end == WallInputEnd.Start ? 0f : Length);
            return system == CoordinateSystem.Elevation ? height + LevelHeight : height;
        }

        /// <summary>The height of the wall's bottom at the end, in the frame given.</summary>
        public float GetWallBottomHeight(WallInputEnd end, CoordinateSystem system)
        {
            float height = BottomHeightLocal(end == WallInputEnd.Start ? 0f : Length);
            return system == CoordinateSystem.Elevation ? height + LevelHeight : height;
        }

        /// <summary>The wall's line in plan on the side: its primary face, its secondary face or its
        /// centre line.</summary>
        public LineSeg GetWallLineSegment(CommonWallProperties.WallSide side)
        {
            switch (side)
            {
                case CommonWallProperties.WallSide.Secondary:
                    return SecondaryLineSegment;
                case CommonWallProperties.WallSide.Centre:
                    return CenterSegment;
                default:
                    return PrimaryLineSegment;
            }
        }

        /// <summary>
        /// Lays the wall's reference and face segments into a wall's bottom plate view: out of plan
        /// into that wall's own frame (x along it, y across it), raised by the view's start height (the
        /// plate's height in the drawing). The callers keep the plan segments and put them back.
        /// </summary>
        public void AlterWallSegmentsForBottomPlateView(PlanViewTransformer transform, float startHeight)
        {
            RefSegment = ToBottomPlateView(transform, RefSegment, startHeight);
            LeftSegment = ToBottomPlateView(transform, LeftSegment, startHeight);
            RightSegment = ToBottomPlateView(transform, RightSegment, startHeight);
        }

        private static LineSeg ToBottomPlateView(PlanViewTransformer transform, LineSeg planSegment, float startHeight)
        {
            LineSeg local = transform.Reverse(planSegment);
            return new LineSeg(new FPoint(local[0].X, local[0].Y + startHeight), new FPoint(local[1].X, local[1].Y + startHeight));
        }
    }

    /// <summary>A wall's line by side as its components ask for it through IWall (the side's kind
    /// lives with the common wall's settings, which the contract's assembly does not see).</summary>
    public static class WallLineSegmentExtensions
    {
        public static LineSeg GetWallLineSegment(this IWall wall, CommonWallProperties.WallSide side)
        {
            return ((CommonWall)wall).GetWallLineSegment(side);
        }
    }
}
