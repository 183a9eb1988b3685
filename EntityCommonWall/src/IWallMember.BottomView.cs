using Daldaren.Geometry;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    /// <summary>What the panel output files (part 283's ShopNet export) read of a wall member: its
    /// outline in the wall's bottom plate view.</summary>
    public partial interface IWallMember
    {
        /// <summary>The member as the bottom plate view shows it from the side (its outline in the
        /// wall's plan: x along the wall, y across it).</summary>
        PolygonN BottomPolygon(BottomPlateViewSide perspective);
    }

    public abstract partial class CommonWallMember
    {
        /// <summary>The member in the bottom plate view (the wood wall member gives its plan outline).</summary>
        public abstract PolygonN BottomPolygon(BottomPlateViewSide perspective);
    }
}
