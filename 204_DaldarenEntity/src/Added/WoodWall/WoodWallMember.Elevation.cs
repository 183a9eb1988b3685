using System.Collections;

namespace Daldaren.Entity
{
    public partial class WoodWallMember
    {
        /// <summary>
        /// The member's outlines in the wall's elevation (its one outline): as framed, or, with
        /// flipDesignCoordinates, as the design sees it, mirrored along the wall when the wall's
        /// elevation starts at its right end.
        /// </summary>
        public ArrayList GetElevationPolys(bool flipDesignCoordinates)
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
    }
}
