using Daldaren.Geometry;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    public partial class WoodWallMember
    {
        /// <summary>The member as the bottom plate view shows it: its outline in the wall's plan
        /// (plan outlines are the same from either side, as the sheet's and the strip brace's).</summary>
        public override PolygonN BottomPolygon(BottomPlateViewSide perspective)
        {
            return LocalPlanPolygon;
        }
    }
}
