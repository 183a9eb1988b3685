using System.Collections;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Entity
{
    public partial class WoodWallMember
    {
        /// <summary>
        /// The member's outlines in the wall's elevation (its one outline): as framed, or, with
        /// flipDesignCoordinates, as the design sees it, mirrored along the wall when the wall's
        /// elevation starts at its right end.
        /// </summary>
        public override ArrayList GetElevationPolys(bool flipDesignCoordinates)
        {
            ArrayList polys = new ArrayList();
            if (Poly == null)
                return polys;
            CommonWall wall = ParentWall as CommonWall;
            if (flipDesignCoordinates && wall != null && wall.StartsAtRightEnd)
                polys.Add(wall.MirrorElevation(Poly));
            else
                polys.Add(Poly);
            return polys;
        }

        /// <summary>The member as the wall's bottom plate view shows it: its outline in the wall's plan.</summary>
        public PolygonN BottomPlateViewPolygon
        {
            get { return LocalPlanPolygon; }
        }

        /// <summary>The member's outline in the bottom plate view, drawn with the mask.</summary>
        public PrimitiveBuffer GetBottomPlateViewDrawingBuffer(Mask mask)
        {
            PrimitiveBuffer buffer = new PrimitiveBuffer();
            buffer.Add(new PolyLine(mask, BottomPlateViewPolygon));
            return buffer;
        }
    }
}
