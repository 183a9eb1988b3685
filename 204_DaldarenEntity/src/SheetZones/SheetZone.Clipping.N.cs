using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity.SheetZones
{
    internal partial class SheetZone
    {
        /// <summary>
        /// The pieces of a sheet (a slanted strap) that lie within the region: their common part,
        /// which may fall apart into several pieces where the region is not convex; none when they
        /// do not overlap. Pieces too small to make a polygon are left out.
        /// </summary>
        private List<PolygonN> ClipSheetToRegion(PolygonN sheet, PolygonN region)
        {
            List<PolygonN> pieces = new List<PolygonN>();
            if (sheet == null || region == null || sheet.NumPoints < 3 || region.NumPoints < 3)
            {
                return pieces;
            }
            if (sheet.IsConvex() && region.IsConvex())
            {
                PolygonN piece = sheet.ClipConvexToConvex(region);
                if (piece != null && piece.NumPoints > 2)
                {
                    pieces.Add(piece);
                }
                return pieces;
            }
            pieces.AddRange(PolygonN.GenericClip(sheet, region).OfType<PolygonN>().Where(p => p.NumPoints > 2));
            return pieces;
        }

        /// <summary>
        /// A strap cut back to the wall: to the wall's outline as the strapping sees it (moved in
        /// past the side and/or top and bottom rows of straps, as asked); where the cut leaves
        /// several pieces the largest is kept, and a strap wholly outside is left as it was.
        /// </summary>
        private PolygonN ClipStrappingToWallPolygon(PolygonN strappingPoly, PolygonN wallPolygon, StrappingStruct strappingStruct, bool includeLeftRightStrapping, bool includeTopBottomStrapping)
        {
            if (strappingPoly == null || wallPolygon == null)
            {
                return strappingPoly;
            }
            PolygonN adjusted = WallAdjustedPolygon(wallPolygon, strappingStruct, includeLeftRightStrapping, includeTopBottomStrapping);
            PolygonN largest = ClipSheetToRegion(strappingPoly, adjusted).OrderByDescending(p => p.Area()).FirstOrDefault();
            return largest ?? strappingPoly;
        }
        /// <summary>
        /// An opening's hole in the wall's elevation as the zone's sheets meet it: where the sheets
        /// are cut out or routed round the opening they follow its shape (an arch's curve), else
        /// they stop at the rectangle round it.
        /// </summary>
        private PolygonN GetOpeningPolygon(IRoughOpening opening, SheetZoneProperties sheetZoneProperties)
        {
            bool followShape = sheetZoneProperties != null
                && (sheetZoneProperties.SheetOpenings == SheetZoneProperties.SheetOpeningsType.Cutouts
                    || sheetZoneProperties.SheetOpenings == SheetZoneProperties.SheetOpeningsType.Rout);
            return opening.CalcAbsoluteOpeningHolePolygon(parentWall, followShape);
        }
    }
}
