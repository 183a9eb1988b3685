/*
 * Draws one wall onto the shared `gfx` surface, in layers. The layers are a white stage, area
 * loads, fireblocks, openings, members, plates, beam pockets, member tags, dimensions, the
 * remaining loads and slope markers. The constructor only wraps the wall payload and copies unit
 * and language flags. `Draw` builds a `WallDrawingZoneInfo` that every later step reads for
 * scaling, the wall box coordinates and the load rows, so `Draw` must run before any private
 * method. State passes between steps: the area-load pass sets `hasAreaLoadTag` for `DrawOpenings`
 * and `DrawComponentTag`, `DrawPockets` decides whether the second load pass moves up a row, and
 * `DrawComponents` can clear `info.drawingToScale`, which `DrawDimensions` reads.
 */
using LanvaNor.Models;
using LanvaNor.Utils;
using PdfSharpCore.Drawing;
using System.Collections.Generic;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Linq;
using System;

namespace LanvaNor.DrawUtils
{
    public class WallDrawer : DisclosureDrawer
    {
        /// <summary>
        /// Set when the area-load pass draws an area load; `DrawComponentTag` clears it once the
        /// tag has been placed, so the tag is drawn at most once per `Draw`.
        /// </summary>
        private bool hasAreaLoadTag;
        /// <summary>
        /// Tag number of the last area load drawn; a later area load overwrites it. Its digit count
        /// sets how wide a gap between members must be to hold the tag.
        /// </summary>
        private int areaLoadTag;
        /// <summary>
        /// Passed to `WallDrawingZoneInfo` when it is built in `Draw`.
        /// </summary>
        private bool isUS;

        public WallExtension wallExt
        {
            get;
            set;
        }
        public Point startLocation
        {
            get;
            set;
        }
        /// <summary>
        /// The constructor replaces this default with the payload's flag. It also chooses how many
        /// load rows `DrawLoads` shows: 5 when visible, 8 when hidden.
        /// </summary>
        private bool isSlopeIndicatorVisible = true;

        /// <summary>
        /// Stays null until `Draw` runs and is rebuilt on each call. `DrawComponents` writes
        /// `drawingToScale` on it, so that flag only holds for the current drawing.
        /// </summary>
        private WallDrawingZoneInfo info;

        /// <summary>
        /// The `info` parameter hides the field of the same name, so the field is not set here;
        /// only the metric, French and US flags are copied from it.
        /// </summary>
        public WallDrawer(AlveRen.WallPayload pWall, Point pStartLocation, ReportGeneralInformation info)
        {
            wallExt = new WallExtension(pWall);
            startLocation = pStartLocation;
            isSlopeIndicatorVisible = pWall.isSlopeIndicatorVisible;
            isMetric = info.IsMetric;
            isFrench = info.IsFrench;
            isUS = info.IsUS;
        }

        public override void Draw()
        {
            // Clears the area-load tag state so a tag from an earlier `Draw` call does not carry
            // into this drawing.
            hasAreaLoadTag = false;
            areaLoadTag = 0;

            hasAreaLoadTag = false;
            areaLoadTag = 0;

            // Calculations to simplify drawing
            info = new WallDrawingZoneInfo(wallExt, isUS);

            // Drawing zones
            DrawStage();

            // Loads
            DrawLoads(true, false);

            // Fireblocks
            DrawFireBlock();

            // Drawing openings
            DrawOpenings();

            // Draw components
            DrawComponents();

            // Draw plates
            DrawPlate();

            // Pockets are drawn after the plates so they sit over them. The result tells the final
            // load pass whether to start one row higher, clear of a pocket clipped above the wall
            // top.
            bool isPocketBreachingTopPlate = DrawPockets();

            // Draw component tags
            DrawComponentTag();

            // Dimensions
            DrawDimensions();

            // Draw remaining vertical loads
            DrawLoads(false, isPocketBreachingTopPlate);

            // Slope markers are drawn last so they lie on top of the load rows.
            DrawSlope();
        }

        private void DrawStage()
        {
            // Fills `stageWidth` by `totalHeight` in white from `startLocation`, so the layers
            // that follow draw over a blank area.
            gfx.DrawRectangle(DrawingUtils.whiteFill,
                              new Rectangle(startLocation.X, startLocation.Y, info.stageWidth, (int)info.totalHeight));
        }

        private void DrawSlope()
        {
            // Nothing is drawn for vertical walls or when the indicator is hidden.
            if (isSlopeIndicatorVisible && wallExt.wall.slopeType != AlveRen.WallSlopeTypeEnum.verticalWall)
            {
                double x1 = info.wallDrawingX1;
                double x2;
                // Uses zero rows when the wall's only load is an area load, because that load is a
                // fill over the wall rather than a row above it; otherwise uses the number of load
                // rows.
                int loadRowNumber = wallExt.wall.loadColl.Count() == 1 && wallExt.wall.loadColl[0].loadType == AlveRen.GenericLoadType.LT_AreaLoad ? 0 : info.drawingLoads.Count();
                // Places markers 32 points plus one row height per load row above `wallDrawingY2`,
                // capped at 5 rows to match the rows `DrawLoads` shows with the indicator on. With
                // 3 rows and a row height of 10, the marker sits 62 points above.
                double slopeY = 32 + info.loadRowheight * Math.Min(loadRowNumber, 5);

                // Walks the top plates left to right, putting each marker at the midpoint of its
                // span. Zero-length plates are skipped and do not move `x1`. With a scale of 50
                // and lengths 2 and 3, the spans are 0–100 and 100–250 past `wallDrawingX1`, with
                // markers at 50 and 175.
                foreach (var topPlate in wallExt.wall.topPlateColl)
                {
                    if (topPlate.length > 0)
                    {
                        x2 = topPlate.length * info.scalingFactor + x1;

                        var topPlateExt = new WallPlateExtension(topPlate);
                        DrawingUtils.DrawSlope(gfx, (x2 + x1) / 2, info.wallDrawingY2 - slopeY, (float)topPlateExt.slope, isMetric, false);

                        x1 = x2;
                    }
                }
            }
        }
        /// <summary>
        /// Called twice. With `lateralOnly` true it draws only area loads, so they lie beneath
        /// every later layer. With false it draws every other load type on top. Rows stack upward
        /// from 2 points above `wallDrawingY2`, one `loadRowheight` per row.
        /// </summary>
        private void DrawLoads(bool lateralOnly, bool isPocketBreachingTopPlate)
        {
            // When a pocket was clipped to one row above the wall top, the rows start one row
            // higher so they clear it.
            double startY = info.wallDrawingY2 - 2 - (isPocketBreachingTopPlate ? info.loadRowheight : 0);
            int numberOfLoadRows = isSlopeIndicatorVisible ? 5 : 8;
            // Rows beyond the limit are dropped and a notice is drawn at mid-stage width.
            if (numberOfLoadRows < info.drawingLoads.Count())
            {
                DrawingUtils.DrawNotAllLoadsShown(gfx, (int)info.totalHeight, (int)info.stageWidth / 2);
            }

            for (int i = 0; i < Math.Min(info.drawingLoads.Count(), numberOfLoadRows); i++)
            {
                var rowLoads = info.drawingLoads.ElementAt(i);
                foreach (var load in rowLoads)
                {
                    if (lateralOnly && load.type != AlveRen.GenericLoadType.LT_AreaLoad)
                    {
                        continue;
                    }
                    if (!lateralOnly && load.type == AlveRen.GenericLoadType.LT_AreaLoad)
                    {
                        continue;
                    }

                    // Load positions are ratios of the wall length. They become offsets from
                    // `wallDrawingX1`, which is passed separately to the draw routines. On a
                    // 400-point wall, ratios 0.25 and 0.75 give offsets 100 and 300.
                    double rowScaling = info.wallDrawingX2 - info.wallDrawingX1;

                    double loadStartX = load.startLocationRatio * rowScaling;
                    double loadEndX = load.endLocationRatio * rowScaling;

                    if (load.type == AlveRen.GenericLoadType.Uniform || load.type == AlveRen.GenericLoadType.Partial)
                    {
                        DrawingUtils.DrawRectangularLoad(gfx, DrawingUtils.thinBlackPen, DrawingUtils.smallDrawingFont,
                                                         info.loadRowheight, loadStartX, loadEndX, load.tag, load.positive, startY, info.wallDrawingX1, false);
                    }
                    else if (load.type == AlveRen.GenericLoadType.LT_TrapezoidalLinearLoad)
                    {
                        // Trapezoidal loads use the same rectangular routine, with start and end
                        // amplitudes added.
                        DrawingUtils.DrawRectangularLoad(gfx, DrawingUtils.thinBlackPen, DrawingUtils.smallDrawingFont,
                                                         info.loadRowheight, loadStartX, loadEndX, load.tag, load.positive, startY, info.wallDrawingX1, false, load.startAmplitude, load.endAmplitude);
                    }
                    else if (load.type == AlveRen.GenericLoadType.LT_AreaLoad)
                    {
                        // An area load ignores its position ratios and covers the whole wall box,
                        // inset by 2 points on each side.
                        DrawingUtils.DrawAreaLoad(gfx, DrawingUtils.graySemiTransparentFill, (int)info.wallDrawingX1 + 2, (int)info.wallDrawingY1 - 2, (int)info.wallDrawingX2 - 2, (int)info.wallDrawingY2 + 2);
                        hasAreaLoadTag = true;
                        areaLoadTag = load.tag;
                    }
                    else if (load.type == AlveRen.GenericLoadType.LT_PointLoad)
                    {
                        DrawingUtils.DrawPointLoad(gfx, DrawingUtils.thinBlackPen, DrawingUtils.smallDrawingFont,
                                                   info.loadRowheight, loadStartX, loadEndX, load.tag, load.positive, startY, info.wallDrawingX1, false);
                    }
                }

                // The row offset advances even when the pass skipped every load in the row, so
                // each row keeps the same height in both passes.
                startY -= info.loadRowheight;
            }
        }

        /// <summary>
        /// Draws horizontal fireblocks at every multiple of 2.4384 m up the wall. Each one must
        /// stay below the highest wall point minus the top plate thickness there and half the block
        /// width. For a 5.0 m peak with a 0.1 m plate, blocks land at 2.4384 and 4.8768 m; a wall
        /// below about 2.44 m gets none.
        /// </summary>
        private void DrawFireBlock()
        {
            double height = 2.4384; // 8 feet
            double y = 0;
            // The block is 0.0381 m scaled to the drawing, but never thinner than the minimum
            // drawn member width.
            double componentWidth = Math.Max(0.0381 * info.scalingFactor, info.minimumComponentWidth);
            // Thickness of the top plate found at the x of the wall's highest point, adjusted for
            // that plate's slope.
            double maxTopPlateSize = BearingUtils.plateThickness(wallExt.topBearing.plateSize, WallUtils.GetTopPlateAt(info.wallMaxHeight.x, wallExt).slope);

            double h = height;
            // The half width is divided back by the scaling factor so it is compared in wall
            // units, not drawing points.
            while (h < info.wallMaxHeight.y - maxTopPlateSize - (componentWidth / info.scalingFactor / 2))
            {
                y = info.wallDrawingY1 - h * info.scalingFactor;
                DrawingUtils.DrawHorizontalComponent(gfx, info.wallDrawingX1 + 2, y, info.wallDrawingX2 - 2, y, componentWidth, true, 1, AlveRen.PositionMemberTypeEnum.NO_TYPE);
                h += height;
            }
        }

        private void DrawOpenings()
        {
            // Drawing openings
            double x1 = 0;
            double x2 = 0;
            double y1_1 = 0;
            double y1_2 = 0;
            double y2_1 = 0;
            double y2_2 = 0;
            // The wall's opening-dimension visibility flag is passed to the drawing routine for
            // each opening.
            bool drawSeparatedLines = wallExt.wall.isOpeningsDimensionVisible;
            foreach (var opening in wallExt.wall.openingColl)
            {
                // Converts each opening to drawing points: x grows right from `wallDrawingX1`, and
                // heights are subtracted from the base line `wallDrawingY1`. Separate start and
                // end heights let the top edge slope. `y1_1` and `y2_1` are both the opening's
                // bottom.
                x1 = info.wallDrawingX1 + opening.x * info.scalingFactor;
                x2 = info.wallDrawingX1 + (opening.x + opening.width) * info.scalingFactor;
                y1_1 = info.wallDrawingY1 - opening.y * info.scalingFactor;
                y1_2 = info.wallDrawingY1 - (opening.y + opening.startHeight) * info.scalingFactor;
                y2_1 = info.wallDrawingY1 - opening.y * info.scalingFactor;
                y2_2 = info.wallDrawingY1 - (opening.y + opening.endHeight) * info.scalingFactor;
                // Receives `hasAreaLoadTag`, which by this point holds the result of the area-load
                // pass.
                DrawingUtils.DrawOpeningZone(gfx, x1, y1_1, y1_2, x2, y2_1, y2_2, hasAreaLoadTag, opening.tag.ToString(),
                                             opening.startHeight, opening.endHeight, opening.width, isMetric,
                                             drawSeparatedLines);

            }
        }

        bool DrawPockets()
        {
            // Drawing pockets
            double x1 = 0;
            double x2 = 0;
            double y1_1 = 0;
            double y1_2 = 0;
            double y2_1 = 0;
            double y2_2 = 0;

            // Becomes true if any pocket reaches above the wall top line; `Draw` uses it for the
            // final load pass.
            bool isPocketBreachingTopPlates = false;

            foreach (var pocket in wallExt.wall.beamPocketColl)
            {
                // The left edge comes from `WallUtils.GetBeamPocketX` with `pocketWidth` as its
                // span, not from `pocket.x`.
                var x = WallUtils.GetBeamPocketX(pocket);
                x1 = info.wallDrawingX1 + x * info.scalingFactor;
                x2 = info.wallDrawingX1 + (x + pocket.pocketWidth) * info.scalingFactor;
                y1_1 = info.wallDrawingY1 - pocket.y * info.scalingFactor;
                y1_2 = info.wallDrawingY1 - (pocket.y + pocket.height) * info.scalingFactor;
                y2_1 = info.wallDrawingX1 + pocket.x * info.scalingFactor;
                y2_2 = info.wallDrawingX1 + (pocket.x + pocket.width) * info.scalingFactor;
                // A smaller Y is higher on the page. A pocket top above `wallDrawingY2` is clamped
                // to one load row above the wall top, and the breach is recorded.
                if (y1_2 < info.wallDrawingY2)
                {
                    y1_2 = info.wallDrawingY2 - info.loadRowheight;
                    isPocketBreachingTopPlates = true;
                }
                DrawingUtils.DrawPocketZone(gfx, x1, y1_1, x2, y1_2, y2_1, y2_2, pocket.tag.ToString());
            }

            return isPocketBreachingTopPlates;
        }

        private void DrawComponents()
        {
            double x1 = 0;
            double x2 = 0;
            double y1 = 0;
            double y2 = 0;
            for (int i = 0; i < wallExt.wall.memberPayloadColl.Count; i++)
            {
                var member = wallExt.wall.memberPayloadColl[i];
                var position = member.position;

                // Member positions are in wall units. X is offset from `wallDrawingX1`, and Y is
                // subtracted from the base line so larger heights sit higher.
                x1 = info.wallDrawingX1 + position.X1 * info.scalingFactor;
                x2 = info.wallDrawingX1 + position.X2 * info.scalingFactor;
                y1 = info.wallDrawingY1 - position.Y1 * info.scalingFactor;
                y2 = info.wallDrawingY1 - position.Y2 * info.scalingFactor;

                double componentWidth = position.Width * info.scalingFactor;
                // Members thinner than the minimum drawn width are widened to it, and the drawing
                // is flagged as not to scale. `alignLeft` moves `x1` right by half the added width
                // and `alignRight` moves it left; other statuses keep `x1`. For a width of 2 and a
                // minimum of 4, `x1` moves 1 point.
                if (componentWidth < info.minimumComponentWidth)
                {
                    if (position.status == AlveRen.PositionMemberTypeEnum.alignLeft)
                    {
                        x1 += (info.minimumComponentWidth - componentWidth) / 2;
                    }
                    else if (position.status == AlveRen.PositionMemberTypeEnum.alignRight)
                    {
                        x1 -= (info.minimumComponentWidth - componentWidth) / 2;
                    }
                    componentWidth = info.minimumComponentWidth;
                    info.drawingToScale = false;
                }

                // Horizontal Component
                if (position.status == AlveRen.PositionMemberTypeEnum.kineticWall
                    || position.status == AlveRen.PositionMemberTypeEnum.kineticWallRedFront
                    || position.status == AlveRen.PositionMemberTypeEnum.kineticWallRedBehind
                    || position.status == AlveRen.PositionMemberTypeEnum.kineticWallBlueBehind
                    || position.status == AlveRen.PositionMemberTypeEnum.kineticWallStudImage)
                {
                    // Kinetic-wall statuses are drawn as horizontal members from (`x1`, `y1`) to
                    // (`x2`, `y2`).
                    DrawingUtils.DrawHorizontalComponent(gfx, x1, y1, x2, y2, componentWidth, true, 1, position.status);
                }
                else // Vertical component or studs
                {
                    // The component must be a little lower because otherwise it's drawn at the same height than the bottom plate, preventing correct color drawing
                    y2 -= 0.5;
                    // Only `x1` is used for vertical members, so they are drawn straight up at
                    // that x, and `x2` plays no part.
                    y1 += 0.5;

                    // Converts the bottom and top slope angles (radians, as `Math.Tan` takes) into
                    // the vertical offset across half the drawn width, for the slanted member
                    // ends.
                    double circleSlope = Math.Tan(position.bottomSlope) * componentWidth / 2;
                    double circleSlope2 = Math.Tan(position.topSlope) * componentWidth / 2;

                    // A rotated product is drawn as a single ply whatever its ply count.
                    int numberOfPlies = member.memberPayload.product.isRotated ? 1 : member.memberPayload.product.plies;
                    DrawingUtils.DrawVerticalComponent(gfx, x1, y1, x1, y2, componentWidth, true, numberOfPlies, circleSlope2, circleSlope, position.status);
                }
            }
        }

        private void DrawPlate()
        {
            // Plates are handled in two passes over the same list. First a clearing zone is drawn
            // for every plate except `NoBearingNoGap`, then plates are drawn for every status
            // except the gap ones. Doing all clearing first keeps one plate's clearing zone from
            // painting over a plate line already drawn.
            var drawingPlates = DrawingPlateUtil.GetDrawingPlates(info, wallExt);
            foreach (var dPlate in drawingPlates)
            {
                if (dPlate.plateStatus != DrawingPlate.PlateStatus.NoBearingNoGap)
                {
                    // Plate ends next to a gap are pulled in by 1 point; other ends are pushed out
                    // by 2. `Gap` affects both ends, and the end-specific statuses affect only the
                    // opposite side.
                    double correctEndPointLeft = dPlate.plateStatus == DrawingPlate.PlateStatus.Gap
                               || dPlate.plateStatus == DrawingPlate.PlateStatus.Gap_Right_End ? -1 : 2;
                    double correctEndPointRight = dPlate.plateStatus == DrawingPlate.PlateStatus.Gap
                                || dPlate.plateStatus == DrawingPlate.PlateStatus.Gap_Left_End ? -1 : 2;

                    // Turns each x end adjustment into a y adjustment using the plate's rise over
                    // run, so the clearing zone stays on the plate's slope.
                    double correctEndPointLeftTop = (dPlate.Y2 - dPlate.Y1) / (dPlate.X2 - dPlate.X1) * correctEndPointLeft;
                    double correctEndPointRightTop = (dPlate.Y2 - dPlate.Y1) / (dPlate.X2 - dPlate.X1) * correctEndPointRight;

                    DrawingUtils.DrawClearOverTopPlateZone(gfx, info.wallDrawingX1 + dPlate.X1 * info.scalingFactor - correctEndPointLeft,
                        info.wallDrawingY1 - dPlate.Y1 * info.scalingFactor + correctEndPointLeftTop,
                        info.wallDrawingX1 + dPlate.X2 * info.scalingFactor + correctEndPointRight,
                        info.wallDrawingY1 - dPlate.Y2 * info.scalingFactor - correctEndPointRightTop,
                        0);
                }
            }

            foreach (var dPlate in drawingPlates)
            {
                if (dPlate.plateStatus != DrawingPlate.PlateStatus.Gap
                    && dPlate.plateStatus != DrawingPlate.PlateStatus.Gap_Left_End
                    && dPlate.plateStatus != DrawingPlate.PlateStatus.Gap_Right_End)
                {
                    // The plate's thickness is scaled to the drawing and held at the minimum
                    // member width. Both end points move down by half that width so the stroke
                    // lies below the plate line.
                    double plateDrawingWidth = info.scalingFactor * dPlate.verticalThickness;
                    plateDrawingWidth = Math.Max(plateDrawingWidth, info.minimumComponentWidth);

                    DrawingUtils.DrawKineticWallStudTopBottomPlates(gfx, info.wallDrawingX1 + dPlate.X1 * info.scalingFactor,
                                                                    info.wallDrawingY1 - dPlate.Y1 * info.scalingFactor + plateDrawingWidth / 2,
                                                                    info.wallDrawingX1 + dPlate.X2 * info.scalingFactor,
                                                                    info.wallDrawingY1 - dPlate.Y2 * info.scalingFactor + plateDrawingWidth / 2,
                                                                    plateDrawingWidth,
                                                                    wallExt.wall.bAllowBearingAnalysis, dPlate.isDouble);
                }
            }
        }

        /// <summary>
        /// Tags members. Kinetic stud image members are tagged at their centre at once. Other
        /// qualifying members are buffered, and each one's tag is drawn when the next arrives, so
        /// crowded neighbours at similar heights can be moved alternately up and down by
        /// `tagThreshold` points. The area-load tag is dropped into the first gap between members
        /// wide enough to hold it.
        /// </summary>
        private void DrawComponentTag()
        {
            AlveRen.DesignComponent lastVerticalComponent = null;
            int tagThreshold = 20;
            double lastYPosition = 0;
            double componentX1 = 0;
            double previousComponentX1 = 0;
            bool lastComponentWasTooLittleToBeShown = false;
            bool greaterYIsDisplayed = false;
            for (int i = 0; i < wallExt.wall.memberPayloadColl.Count; i++)
            {
                var member = wallExt.wall.memberPayloadColl[i];
                var position = member.position;
                var attribute = member.attribute;
                // Bit 0 of `ignoredComponent` marks a member as too short to tag. When the wall
                // has a non-empty material list, that is replaced by comparing the member's height
                // with its `shortThreshold`.
                bool isComponentAreaTooLittleToBeShown = ((int)member.memberPayload.ignoredComponent & 1) == 1;

                if (wallExt.wall.materialList != null && wallExt.wall.materialList.productList.Count > 0)
                {
                    isComponentAreaTooLittleToBeShown = position.Y2 - position.Y1 < wallExt.wall.materialList.shortThreshold;
                }

                // Members that qualify for a tag; some statuses qualify only when the member is
                // not too short.
                if ((attribute.isCriticalLoad && !isComponentAreaTooLittleToBeShown)
                    || position.status == AlveRen.PositionMemberTypeEnum.alignLeft
                    || position.status == AlveRen.PositionMemberTypeEnum.alignRight
                    || (position.status == AlveRen.PositionMemberTypeEnum.kineticWallVertical && !isComponentAreaTooLittleToBeShown)
                    || position.status == AlveRen.PositionMemberTypeEnum.kineticWallStudImageForText
                    || position.status == AlveRen.PositionMemberTypeEnum.kineticWallRedFront
                    || position.status == AlveRen.PositionMemberTypeEnum.kineticWallRedBehind
                    || position.status == AlveRen.PositionMemberTypeEnum.kineticWallBlueBehind
                    || position.status == AlveRen.PositionMemberTypeEnum.kineticWallStudImage
                    || position.status == AlveRen.PositionMemberTypeEnum.endStudImage
                    || position.status == AlveRen.PositionMemberTypeEnum.kineticWallRedEdge
                    || position.status == AlveRen.PositionMemberTypeEnum.kineticWallBlueEdge
                    || (position.status == AlveRen.PositionMemberTypeEnum.kineticWallFront && !isComponentAreaTooLittleToBeShown)
                    || (position.status == AlveRen.PositionMemberTypeEnum.kineticWallBehind && !isComponentAreaTooLittleToBeShown)
                    || (position.status == AlveRen.PositionMemberTypeEnum.kineticWallBlue && !isComponentAreaTooLittleToBeShown)
                    || (position.status == AlveRen.PositionMemberTypeEnum.kineticWallRed && !isComponentAreaTooLittleToBeShown)
                    || position.status == AlveRen.PositionMemberTypeEnum.stackedStudPanelR
                    || position.status == AlveRen.PositionMemberTypeEnum.frontCap
                    || position.status == AlveRen.PositionMemberTypeEnum.insulatedWallPanelR
                    || (position.status == AlveRen.PositionMemberTypeEnum.crossStudImage && !isComponentAreaTooLittleToBeShown))
                {
                    if (position.status == AlveRen.PositionMemberTypeEnum.kineticWallRedFront
                         || position.status == AlveRen.PositionMemberTypeEnum.kineticWallRedBehind
                        || position.status == AlveRen.PositionMemberTypeEnum.kineticWallBlueBehind
                        || position.status == AlveRen.PositionMemberTypeEnum.kineticWallStudImage)
                    {
                        double unitX1 = info.wallDrawingX1 + (position.X1 + (position.X2 - position.X1) / 2) * info.scalingFactor;
                        double unitY1 = info.wallDrawingY1 - position.Y1 * info.scalingFactor;
                        double unitY2 = info.wallDrawingY1 - position.Y2 * info.scalingFactor;
                        DrawingUtils.DrawKineticWallStudComponentTag(gfx, unitX1, (unitY1 + unitY2) / 2, member.memberPayload.memberName, false);
                        continue;
                    }

                    // The first buffered member is only stored; its tag is drawn on the next pass
                    // or after the loop.
                    if (lastVerticalComponent == null)
                    {
                        lastVerticalComponent = member;
                        continue;
                    }

                    var lastPosition = lastVerticalComponent.position;

                    double lastComponentWidth = lastPosition.Width * info.scalingFactor;
                    if (lastComponentWidth < info.minimumComponentWidth)
                    {
                        lastComponentWidth = info.minimumComponentWidth;
                    }
                    previousComponentX1 = info.wallDrawingX1 + lastPosition.X1 * info.scalingFactor;

                    double currentComponentWidth = position.Width * info.scalingFactor;
                    if (currentComponentWidth < info.minimumComponentWidth)
                    {
                        currentComponentWidth = info.minimumComponentWidth;
                    }
                    componentX1 = info.wallDrawingX1 + position.X1 * info.scalingFactor;


                    lastYPosition = info.wallDrawingY1 - (lastPosition.Y1 + lastPosition.Y2) / 2 * info.scalingFactor;
                    double currentYPosition = info.wallDrawingY1 - (position.Y1 + position.Y2) / 2 * info.scalingFactor;

                    // True when the current member's left edge is within one minimum width of the
                    // previous member's right edge. For example, previous `x1` 100, current 103,
                    // widths and minimum 4: 103 − 2 ≤ 100 + 2 + 4, so they are crowded.
                    bool shouldDrawComponentTag = componentX1 - currentComponentWidth / 2
                        <= previousComponentX1 + lastComponentWidth / 2 + info.minimumComponentWidth;
                    // Despite its name, this is true when the two members' vertical centres are
                    // less than 20 points apart.
                    bool componentIsTallEnough = Math.Abs(currentYPosition - lastYPosition) < tagThreshold;

                    // For crowded members at similar heights, or right after a crowded step, the
                    // previous tag is moved 20 points, but only if that member is over 20 points
                    // tall. The direction flips on each such step, which alternates the tags.
                    if ((shouldDrawComponentTag && componentIsTallEnough) || lastComponentWasTooLittleToBeShown)
                    {
                        if ((lastPosition.Y2 - lastPosition.Y1) * info.scalingFactor > tagThreshold)
                        {
                            lastYPosition += greaterYIsDisplayed ? tagThreshold : -tagThreshold;
                        }
                        greaterYIsDisplayed = !greaterYIsDisplayed;
                        lastComponentWasTooLittleToBeShown = shouldDrawComponentTag;
                    }

                    // Draw last vertical component
                    DrawingUtils.DrawKineticWallStudComponentTag(gfx, previousComponentX1, lastYPosition, lastVerticalComponent.memberPayload.memberName, true);

                    // Places the area-load tag in a gap wider than about 9 points per digit plus
                    // 2. Tag 12, for example, needs more than 20 points between the two members'
                    // edges.
                    if (componentX1 - currentComponentWidth / 2 - (previousComponentX1 + lastComponentWidth / 2) > (areaLoadTag.ToString().Length * 9 + 2)
                        && hasAreaLoadTag)
                    {
                        // Area load tag
                        double unitX1 = info.wallDrawingX1 + (lastPosition.X1 + lastPosition.Width / 2) / wallExt.wall.width * info.wallDrawingWidth;
                        // The y position is measured down from `wallDrawingY2` by the member's
                        // distance below the wall's highest point, plus one and a half top-plate
                        // drawing widths.
                        double unitY1 = info.wallDrawingY2 + (info.wallMaxHeight.y - lastPosition.Y2) * info.scalingFactor + info.GetTopPlateDrawingWidth(wallExt.topPlates[0]) * 1.5;
                        DrawingUtils.DrawAreaLoadTag(gfx, areaLoadTag, unitX1 + 2, unitY1);
                        hasAreaLoadTag = false;
                    }

                    lastVerticalComponent = member;
                }
            }

            // No qualifying buffered member means no final tag.
            if (lastVerticalComponent == null)
            {
                return;
            }

            componentX1 = info.wallDrawingX1 + lastVerticalComponent.position.X1 * info.scalingFactor;
            lastYPosition = info.wallDrawingY1 - (lastVerticalComponent.position.Y1 + lastVerticalComponent.position.Y2) / 2 * info.scalingFactor;

            // The last buffered member is moved only if the final comparison found it crowded.
            if (lastComponentWasTooLittleToBeShown)
            {
                lastYPosition += greaterYIsDisplayed ? tagThreshold : -tagThreshold;
                greaterYIsDisplayed = !greaterYIsDisplayed;
            }

            // Draw last vertical component
            DrawingUtils.DrawKineticWallStudComponentTag(gfx, componentX1, lastYPosition, lastVerticalComponent.memberPayload.memberName, true);
        }

        private void DrawDimensions()
        {
            string wallHeight = "";
            string wallSlope = "";

            double unitY1 = 0;
            double referenceY;

            // Draw dimensions
            // Wall length
            wallHeight = UnitUtils.GetHeigthString(wallExt.wall.width, isMetric);

            // Slope types ordered after `SINGLE_SLOPE` get one dimension for each top plate after
            // the first, spaced 22 points apart below the base, with the overall length below
            // them. With 3 top plates, the partial lines sit at `wallDrawingY1` and +22, and the
            // total at +44.
            referenceY = wallExt.wall.slopeType > AlveRen.WallSlopeTypeEnum.SINGLE_SLOPE
                                       ? info.wallDrawingY1 + (wallExt.topPlates.Count - 1) * 22
                                       : info.wallDrawingY1;
            if (wallExt.wall.slopeType > AlveRen.WallSlopeTypeEnum.SINGLE_SLOPE)
            {
                for (int i = 1; i < wallExt.topPlates.Count; i++)
                {
                    var currentTopPlate = wallExt.topPlates[i];
                    double distance = currentTopPlate.plate.distance;
                    string topPlateDistance = UnitUtils.GetHeigthString(distance, isMetric);
                    // A plate distance measured from the right end spans from `wallDrawingX1` plus
                    // (1 − distance/width) of the drawing width to the right edge. With width 10,
                    // distance 4 and a 400-point drawing, it spans from 240 to 400. Otherwise it
                    // runs from the left edge to distance/width of the drawing width.
                    double xMin = currentTopPlate.plate.distanceRightReference ?
                        info.wallDrawingX1 + (info.wallDrawingX2 - info.wallDrawingX1) * (1 - distance / wallExt.wall.width) :
                        info.wallDrawingX1;
                    double xMax = currentTopPlate.plate.distanceRightReference ?
                        info.wallDrawingX2 :
                        info.wallDrawingX1 + (info.wallDrawingX2 - info.wallDrawingX1) * (distance / wallExt.wall.width);

                    DrawingUtils.DrawWallLeftRightDimensions(gfx, xMin, info.wallDrawingY1 + (i - 1) * 22, xMax, topPlateDistance);
                }
            }


            DrawingUtils.DrawWallLeftRightDimensions(gfx, info.wallDrawingX1, referenceY, info.wallDrawingX2, wallHeight);

            // Wall height
            // Right & Left
            List<double> uniqueHeigth = wallExt.DistinctTopPlateStartHeight;
            // Non-vertical walls get a right-side height dimension, 15 points outside the wall, to
            // the last top plate's end height.
            if (wallExt.wall.slopeType != AlveRen.WallSlopeTypeEnum.verticalWall)
            {
                var endHeigth = wallExt.topPlates.Last().plate.endHeight;
                unitY1 = info.wallDrawingY1 - endHeigth * info.scalingFactor;
                wallSlope = UnitUtils.GetHeigthString(endHeigth, isMetric);

                DrawingUtils.DrawWallTopBottomDimensions(gfx, info.wallDrawingX2 + 15, info.wallDrawingY1, unitY1, wallSlope, true);
            }

            // Left
            var startHeigth = -15;
            foreach (var topPlateHeigth in uniqueHeigth)
            {
                unitY1 = info.wallDrawingY1 - topPlateHeigth * info.scalingFactor;
                wallSlope = UnitUtils.GetHeigthString(topPlateHeigth, isMetric);
                DrawingUtils.DrawWallTopBottomDimensions(gfx, info.wallDrawingX1 + startHeigth, info.wallDrawingY1, unitY1, wallSlope, false);

                startHeigth -= 22;
            }

            // The not-to-scale notice appears when `drawingToScale` is false, which
            // `DrawComponents` sets when it widens a member.
            if (!info.drawingToScale)
            {
                DrawingUtils.DrawWallNotToScale(gfx, info.wallDrawingY1 + 37, info.availableDrawingWidth);
            }
        }
    }
}
