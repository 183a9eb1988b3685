/*
 * Builds the plate segments for a wall drawing: one bottom plate across the full wall width, then
 * one segment per top plate. Each beam pocket that reaches the top of the wall then splits any top
 * plate it crosses. The parts outside the pocket keep the plate's sloped line, and the part over
 * the pocket becomes a flat, zero-thickness gap at the pocket's top. PocketBreach decides whether
 * a pocket reaches that high by sampling wall heights across the pocket.
 */
using LanvaNor.Models;
using LanvaNor.Utils;
using AlveRen;
using System.Collections.Generic;

namespace LanvaNor.DrawUtils
{
    public class DrawingPlateUtil
    {
        /// <summary>
        /// Distance tolerance used both for pocket-edge tests and for the height comparison in
        /// PocketBreach.
        /// </summary>
        static double TOL_GEOMETRY = 0.001;

        public static List<DrawingPlate> GetDrawingPlates(WallDrawingZoneInfo info, WallExtension wallExt)
        {
            // init with bottom plate
            var ans = new List<DrawingPlate>();
            DrawingPlate dPlate = new DrawingPlate();
            dPlate.isDouble = info.bottomPlateIsDouble2x;
            dPlate.verticalThickness = BearingUtils.plateThickness(wallExt.bottomBearing.plateSize, 0.0);
            dPlate.X1 = 0.0;
            dPlate.X2 = wallExt.wall.width;
            // The bottom plate is horizontal, with both ends at a height equal to its own
            // thickness.
            dPlate.Y1 = dPlate.verticalThickness;
            dPlate.Y2 = dPlate.verticalThickness;
            dPlate.tag = "1";
            dPlate.plateStatus = DrawingPlate.PlateStatus.Bottom;
            ans.Add(dPlate);
            
            // add plates from wall
            foreach (var item in wallExt.topPlates)
            {
                dPlate = new DrawingPlate();
                dPlate.X1 = item.plate.distance;
                if (item.plate.distanceRightReference)
                {
                    // Right-referenced distances are mirrored. With a wall width of 120 and a
                    // distance of 30, X1 becomes 90 and X2 becomes 90 plus the plate length.
                    dPlate.X1 = wallExt.wall.width - dPlate.X1;
                }
                dPlate.X2 = dPlate.X1 + item.plate.length;
                dPlate.Y1 = item.plate.startHeight;
                dPlate.Y2 = item.plate.endHeight;
                dPlate.isDouble = info.topPlateIsDouble2x;
                // Thickness of top plates depends on the plate's slope, while the bottom plate
                // uses a slope of 0.
                dPlate.verticalThickness = BearingUtils.plateThickness(item.plate.plateSize, item.slope);
                dPlate.tag = "2";
                dPlate.plateStatus = DrawingPlate.PlateStatus.Normal;
                ans.Add(dPlate);
            }

            // apply plate corrections at pockets
            SplitPlatesAtPocket(wallExt, ans);

            return ans;
        }

        /// <summary>
        /// Changes the list in place: a split plate is shortened to the pocket span, and its outer
        /// parts are appended as new segments.
        /// </summary>
        private static void SplitPlatesAtPocket(LanvaNor.Models.WallExtension wallExt, List<DrawingPlate> list)
        {
            foreach (var pocket in wallExt.wall.beamPocketColl)
            {
                if (!PocketBreach(wallExt, pocket))
                    continue;

                // The start index is fixed before the loop, so segments appended while handling
                // this pocket are not revisited for it. Later pockets do see them.
                for (int i_plt = list.Count - 1; i_plt >= 0; i_plt--)
                {
                    DrawingPlate dPlate = list[i_plt];
                    if (dPlate.plateStatus == DrawingPlate.PlateStatus.Bottom)
                        continue;

                    double pocket_X1 = LanvaNor.Utils.WallUtils.GetBeamPocketX(pocket);
                    double pocket_X2 = pocket_X1 + pocket.pocketWidth;

                    // An edge counts only when it lies strictly inside the plate, more than 0.001
                    // from either end. A pocket that covers a whole plate, with no edge inside it,
                    // leaves that plate unchanged.
                    bool pocket1_intersection = (pocket_X1 > dPlate.X1 + TOL_GEOMETRY) && (pocket_X1 < dPlate.X2 - TOL_GEOMETRY);
                    bool pocket2_intersection = (pocket_X2 > dPlate.X1 + TOL_GEOMETRY) && (pocket_X2 < dPlate.X2 - TOL_GEOMETRY);

                    if (pocket1_intersection || pocket2_intersection)
                    {
                        // Despite the name, this is the plate's slope and is used to interpolate
                        // heights at the cut points. For a plate spanning x 0 to 100 at heights 80
                        // to 90, the slope is 0.1.
                        double top_width = (dPlate.Y2 - dPlate.Y1) / (dPlate.X2 - dPlate.X1);

                        DrawingPlate dPlates_postPocket = null;
                        // Continuing that example with a pocket from 40 to 60, the piece after the
                        // pocket spans 60 to 100 and starts at height 86.
                        if (pocket2_intersection)
                        {
                            dPlates_postPocket = dPlate.Clone();
                            dPlates_postPocket.X1 = pocket_X2;
                            dPlates_postPocket.Y1 = top_width * (dPlates_postPocket.X1 - dPlate.X1) + dPlate.Y1;
                            list.Add(dPlates_postPocket);

                            dPlate.X2 = dPlates_postPocket.X1;
                            dPlate.Y2 = dPlates_postPocket.Y1;
                        }

                        DrawingPlate dPlates_prePocket = null;
                        // In the same example, the piece before the pocket spans 0 to 40 and ends
                        // at height 84. The remaining piece, 40 to 60, becomes the gap.
                        if (pocket1_intersection)
                        {
                            dPlates_prePocket = dPlate.Clone();
                            dPlates_prePocket.X2 = pocket_X1;
                            dPlates_prePocket.Y2 = top_width * (dPlates_prePocket.X2 - dPlate.X1) + dPlate.Y1;
                            list.Add(dPlates_prePocket);

                            dPlate.X1 = dPlates_prePocket.X2;
                            dPlate.Y1 = dPlates_prePocket.Y2;
                        }

                        // Gap means both pocket edges were inside the plate. Gap_Left_End means
                        // only the pocket's right edge was inside, so the gap reaches the plate's
                        // left end. Gap_Right_End is the mirror case.
                        dPlate.plateStatus = DrawingPlate.PlateStatus.Gap;
                        if (pocket2_intersection && (!pocket1_intersection))
                            dPlate.plateStatus = DrawingPlate.PlateStatus.Gap_Left_End;
                        if (pocket1_intersection && (!pocket2_intersection))
                            dPlate.plateStatus = DrawingPlate.PlateStatus.Gap_Right_End;

                        // plate affected by pocket, update properties
                        double pocketTop = pocket.y + pocket.height;
                        dPlate.Y1 = pocketTop;
                        dPlate.Y2 = pocketTop;
                        dPlate.verticalThickness = 0.0;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the pocket's top comes within 0.001 of, or rises above, the second
        /// height GetHeight returns at a sampled x. The left edge is always sampled.
        /// </summary>
        public static bool PocketBreach(WallExtension wallExt, WallBeamPocket pocket)
        {
            double pocket_X1 = LanvaNor.Utils.WallUtils.GetBeamPocketX(pocket);

            double pocket_X = pocket_X1;
            double h1, h1_right;
            wallExt.GetHeight(pocket_X, out h1, out h1_right);
            double pocketTop = pocket.y + pocket.height;
            if ((h1_right - pocketTop) < TOL_GEOMETRY)
                return true;

            // test when slope exists
            if (wallExt.wall.slopeType != WallSlopeTypeEnum.NO_SLOPE)
            {
                double pocket_X2 = pocket_X1 + pocket.pocketWidth;
                double h2, h2_right;
                wallExt.GetHeight(pocket_X2, out h2, out h2_right);
                pocketTop = pocket.y + pocket.height;
                if ((h2_right - pocketTop) < TOL_GEOMETRY)
                    return true;
            }

            // test for multiple top plates
            if (wallExt.topPlates.Count > 1)
            {
                double pocketMiddle = pocket_X1 + pocket.pocketWidth / 2;
                double hm, hm_right;
                wallExt.GetHeight(pocketMiddle, out hm, out hm_right);
                pocketTop = pocket.y + pocket.height;
                if ((hm_right - pocketTop) < TOL_GEOMETRY)
                    return true;
            }

            return false;
        }
    }
}
