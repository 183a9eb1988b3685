/*
 * Renders a vertical member report figure with PdfSharpCore. The figure has a scaled top section
 * showing plies and any load eccentricity, then an oblique three-face view of the column. Around
 * that view it adds an optional column cap, corner guides, brace bubbles with sheathing panels and
 * load symbols. The constructor picks which loads to show and converts them into grouped drawing
 * loads. Draw first calls PrepareDrawingValues, which draws the section and sets the shared scale
 * and stage properties that every later step reads. DrawColumnCap can push ColumnY and StageY
 * down, so it runs before the main column is drawn, and gfx and isMetric must be set by the caller
 * beforehand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PdfSharpCore.Drawing;
using LanvaNor.Utils;
using LanvaNor.Resources;
using AlveRen;
using static AlveRen.GenericLoad;
using static AlveRen.VerticalMemberPayloadDTO;
//Xusing static AlveRen.VerticalMemberPayloadDTO.LateralBracingGroup;
//Xusing static AlveRen.BasePayloadDTO;
using LanvaNor.Models;
using QualaRio.Utils;
using static LanvaNor.DrawUtils.DrawingUtils;
using CSUtil;
using BCUnits;
using static BCUnits.BCUnitTool;

namespace LanvaNor.DrawUtils
{
    /// <summary>
    /// Derived drawers can override Draw, DrawBracings and DrawAxialLoad, while the protected
    /// helpers DrawColumn, DrawSheating, DrawLoads and PrepareDrawingValues take explicit anchors
    /// or flags so they can be reused with other layouts.
    /// </summary>
    public class VerticalDrawer : IMemberDrawer, IDrawer
    {
        /// <summary>
        /// Target surface for every drawing call; nothing in this class assigns it, so it has to be
        /// set before Draw.
        /// </summary>
        public XGraphics gfx { get; set; }
        /// <summary>
        /// Selects millimetre or inch formatting for elevations, section sizes and eccentricities;
        /// it is separate from Info.IsUS, which the constructor uses when converting loads.
        /// </summary>
        public bool isMetric { get; set; }
        public MemberReportData Data { get; set; }
        private ReportGeneralInformation Info { get; set; }
        public DrawingLoadsList LoadsList { get; set; }
        /// <summary>
        /// StageX is the right edge and StageY the top reference of the column figure in page
        /// units; both are set in PrepareDrawingValues, and StageY grows by 180 when DrawColumnCap
        /// finds a cap.
        /// </summary>
        protected double StageX { get; set; }
        protected double StageY { get; set; }
        /// <summary>
        /// Top of the main column's front face: StageY plus half the scaled depth, so the top face
        /// drawn half a depth above it starts at StageY.
        /// </summary>
        protected double ColumnY { get; set; }
        /// <summary>
        /// On-centre spacing in page units; the spacing is raised to at least 0.1524 before it is
        /// multiplied by ScalingFactor.
        /// </summary>
        protected double DistanceBetweenStuds { get; set; }
        /// <summary>
        /// Page units per model length unit, taken from getScalingFactor as a multiple of 10
        /// between 0 and 990.
        /// </summary>
        protected double ScalingFactor { get; set; }
        /// <summary>
        /// Includes every ply when the product is not rotated; MemberDepthScaled includes them when
        /// it is rotated.
        /// </summary>
        protected double MemberWidthScaled { get; set; }
        protected double MemberDepthScaled { get; set; }
        protected double LoadHeight { get; set; }
        /// <summary>
        /// _memberDrawingHeight is the page height of the full column, so elevations map linearly
        /// onto it; _horizontalDrawingLimit is the width budget used to pick the scale and to
        /// centre both the section and the column.
        /// </summary>
        protected double _memberDrawingHeight = 275.0, _horizontalDrawingLimit = 155.0;
        /// <summary>
        /// Running horizontal offset for stacked axial load markers; it only increases and is not
        /// reset in this class, so a second Draw on the same instance continues from the last
        /// value.
        /// </summary>
        protected int _axialLoadOffset;

        /// <summary>
        /// Stores the report data and chooses between Applied and Design loads before converting
        /// them; drawing values are not computed here but in PrepareDrawingValues.
        /// </summary>
        public VerticalDrawer(MemberReportData data, ReportGeneralInformation info)
        {
            Data = data;
            Info = info;
            // Report details are looked up by the member GUID; when none are found, the Applied
            // loads are kept whatever other categories exist.
            var details = SolutionUtils.GetMemberReportDetails(info.Details, data.Member.GUID);
            var loads = data.Member.loadColl.Where(l => l.category == GenericLoadCategory.Applied).ToList();
            // Counts loads outside the Applied category, e.g. 5 loads with 2 Applied gives 3, so
            // the switch below needs at least one such load.
            var appliedCount = data.Member.loadColl.Count - loads.Count;

            //check if we need to print all loads, or just applied loads (relevant load combos).
            if (details != null && !details.DisplayAllLoads && appliedCount > 0)
                loads = data.Member.loadColl.Where(l => l.category == GenericLoadCategory.Design).ToList();
            // The result is a sequence of load groups; horizontalLoadCount counts groups and
            // DrawLoads walks each group in turn.
            LoadsList = new DrawingLoadsList(Utils.LoadUtils.getDrawingLoad(loads, data.Member.verticalMemberPayload.length, info.IsUS));
        }

        public virtual void Draw()
        {
            // Load rows are off, so PrepareDrawingValues reserves no height for loads; this must
            // come first because every later call reads the scale and stage values it sets.
            PrepareDrawingValues(false, 16.0);
            DrawColumnCap(StageX, ColumnY);
            // ColumnY is read after DrawColumnCap returns, so a cap pushes the main column 180
            // units lower; studs are off and the bearing triangle is on, so one column with a base
            // marker is drawn.
            DrawColumn(MemberWidthScaled, MemberDepthScaled, StageX, ColumnY, _memberDrawingHeight, 0.0, true, false, true);
            DrawColumnUsage();
            DrawBracings();
            // Passing false for bUseLoadRows keeps all load groups at one top offset, matching the
            // zero height reserved in PrepareDrawingValues.
            DrawLoads(LoadsList, StageX, StageY, MemberWidthScaled, MemberDepthScaled, _horizontalDrawingLimit, _memberDrawingHeight, ColumnY, DistanceBetweenStuds, LoadHeight, false);
        }

        /// <summary>
        /// Places one bubble per lateral brace at its elevation along the column, adds leader lines
        /// and an elevation label, and lets DrawSheating paint the sheathing panels under each
        /// bubble.
        /// </summary>
        protected virtual void DrawBracings()
        {
            var length = Data.Member.verticalMemberPayload.length;
            var yloc = StageY;
            // left is the horizontal middle of the left side face (front face left edge minus a
            // quarter depth); left + leftS equals StageX - MemberWidthScaled / 2, the middle of
            // the front face.
            var left = StageX - MemberWidthScaled - MemberDepthScaled / 4;
            var top = MemberDepthScaled / 4;
            var leftS = MemberDepthScaled / 4 + MemberWidthScaled / 2;

            //bubble radius
            var bubbleinches = 5D;
            // DrawEllipse receives this value as both width and height, so it is the bubble
            // diameter in page units.
            var bubbleheight = bubbleinches;
            // Highest elevation first, so bubbles are drawn from the top of the column downward.
            var sorted = Data.Member.verticalMemberPayload.braceColl.ToList().OrderByDescending(x => x.elevation).ToList();
            // fb and lr hold the previous brace's sheathing flags; the first brace is drawn with
            // both false.
            bool fb = false, lr = false;
            foreach (var bracing in sorted)
            {
                // Elevations are clamped to the column: for length 3 and elevation 1, py = 2 / 3 *
                // 275 = 183.33, while an elevation at or above the length gives 0 (top).
                var py = Math.Max(length - bracing.elevation, 0) / length * _memberDrawingHeight;
                //bubble uses left,top as center point
                var xloc = left;
                // yloc2 is the bubble's top edge: the mapped elevation plus a quarter depth,
                // raised by half the bubble so the bubble centres on that point.
                var yloc2 = yloc + py + top - bubbleheight / 2;
                // Side braces are moved from the side face to the middle of the front face and a
                // quarter depth down.
                if (bracing.bracingLocationEnum == BracingLocationEnum.SideStructuralOutside)
                {
                    xloc += leftS;
                    yloc2 += MemberDepthScaled / 4;
                }
                // Sheathing is painted before the white-filled bubble so the bubble stays on top
                // of the panel.
                DrawSheating(bracing, xloc, yloc2, bubbleheight, fb, lr);
                fb = bracing.SheathingOnStrongAxis;
                lr = bracing.SheathingOnWeakAxis;


                // xloc is the bubble's horizontal centre, so its left edge is half the diameter to
                // the left.
                gfx.DrawEllipse(blackPen, XBrushes.White, xloc - bubbleheight / 2, yloc2, bubbleheight, bubbleheight);

                //Draw leader lines from the brace circle to the visual location on the beam.
                if (bracing.bracingLocationEnum == BracingLocationEnum.FrontLeftLocation || bracing.bracingLocationEnum == BracingLocationEnum.LeftStructuralOutside || bracing.bracingLocationEnum == BracingLocationEnum.TopLocation)
                {
                    // Horizontal leader from the bubble's left edge to 20 units beyond a quarter
                    // depth left of it, pointing at the left face.
                    gfx.DrawLine(blackPen, xloc - bubbleheight / 2, yloc2 + bubbleheight / 2, xloc - MemberDepthScaled / 4 - 20, yloc2 + bubbleheight / 2);
                }
                if (bracing.bracingLocationEnum == BracingLocationEnum.SideStructuralOutside)
                {
                    // Diagonal leader running down and to the right from the side-position bubble.
                    gfx.DrawLine(blackPen, xloc + bubbleheight / 4, yloc2 + (bubbleheight * 1), xloc + MemberWidthScaled / 2 + 20, yloc2 + bubbleheight / 2 + MemberWidthScaled / 2 + 20);
                }
                if (bracing.bracingLocationEnum == BracingLocationEnum.FrontLeftLocation || bracing.bracingLocationEnum == BracingLocationEnum.TopLocation)
                {
                    // Front-left and top braces get a second bubble and leader on the front face,
                    // shifted by leftS and a quarter depth.
                    gfx.DrawEllipse(blackPen, XBrushes.White, xloc - bubbleheight / 2 + leftS, yloc2 + MemberDepthScaled / 4, bubbleheight, bubbleheight);
                    gfx.DrawLine(blackPen, xloc + bubbleheight / 4 + leftS, yloc2 + (bubbleheight * 1) + top, xloc + MemberWidthScaled / 2 + 20 + leftS, yloc2 + bubbleheight / 2 + MemberWidthScaled / 2 + 20 + top);
                }
                //"Bracing Location" Text to left-side/right-side depending on the corresponding tack/bubble location.
                if (bracing.bracingLocationEnum == BracingLocationEnum.FrontLeftLocation || bracing.bracingLocationEnum == BracingLocationEnum.LeftStructuralOutside || bracing.bracingLocationEnum == BracingLocationEnum.TopLocation)
                {
                    // The elevation label drops by half the scaled width by default; for top
                    // braces it drops by the measured height of the TOP label so the two lines do
                    // not overlap.
                    XSize TOPstringheight = new XSize(0, MemberWidthScaled / 2);
                    if (bracing.bracingLocationEnum == BracingLocationEnum.TopLocation)
                    {
                        TOPstringheight = gfx.MeasureString(Language.TOP, drawingFont);
                        // Math.Max keeps the label's left edge at 437 or further right, e.g. xloc
                        // 480 gives 437 instead of 410.
                        gfx.DrawString(Language.TOP, drawingFont, XBrushes.Black, Math.Max(xloc - 70, 437), yloc2);
                    }
                    gfx.DrawString(UnitUtils.GetLocation(bracing.elevation, isMetric), drawingFont, XBrushes.Black, Math.Max(xloc - 70, 437), yloc2 + TOPstringheight.Height);
                }
                else if (bracing.bracingLocationEnum == BracingLocationEnum.SideStructuralOutside)
                {
                    // Side braces are labelled to the right of the front face, level with the end
                    // of their diagonal leader.
                    gfx.DrawString(UnitUtils.GetLocation(bracing.elevation, isMetric), drawingFont, XBrushes.Black, StageX + 23, yloc2 + bubbleheight / 2 + MemberWidthScaled / 2 + 20);
                }
            }
        }

        /// <summary>
        /// Paints the weak-axis panel, an 18-wide strip left of the side face from the brace down
        /// to the column foot. It also paints the strong-axis panel, a slanted strip right of the
        /// front face. Each panel is gray when the brace has sheathing on that axis and white
        /// otherwise. The two flags come from the previous brace and only decide whether a gray top
        /// edge is drawn.
        /// </summary>
        protected void DrawSheating(LateralBracing bracing, double xLoc, double yLoc, double bracingCircleRadius, bool drawFBSheatingLine, bool drawLRSheatingLine)
        {
            // Light gray (211, 211, 211), opaque; replaced by white when the brace has no
            // weak-axis sheathing.
            XSolidBrush sheatingBrush = new XSolidBrush(XColor.FromArgb(255, 211, 211, 211));
            if (bracing.bracingLocationEnum == BracingLocationEnum.FrontLeftLocation ||
                bracing.bracingLocationEnum == BracingLocationEnum.LeftStructuralOutside ||
                bracing.bracingLocationEnum == BracingLocationEnum.TopLocation)
            {
                if (!bracing.SheathingOnWeakAxis)
                {
                    sheatingBrush = XBrushes.White;
                }

                //move locations if switching out location is LeftSideOutsideProductFace
                if (bracing.bracingLocationEnum == BracingLocationEnum.LeftStructuralOutside)
                {
                    // xLoc stays shifted for left structural braces; the strong-axis part below
                    // adds half a depth plus a width, so the net shift matches the other left-side
                    // positions.
                    xLoc -= MemberDepthScaled / 4 + MemberWidthScaled / 2;
                }

                if (bracing.bracingLocationEnum == BracingLocationEnum.FrontLeftLocation ||
                    bracing.bracingLocationEnum == BracingLocationEnum.LeftStructuralOutside ||
                    bracing.bracingLocationEnum == BracingLocationEnum.TopLocation)
                {
                    // For a front-left brace xLoc is the side-face middle, so xSheatin lands 18.5
                    // left of the back-left edge, leaving a 0.5 gap beside the 18-wide strip.
                    var xSheatin = xLoc - MemberDepthScaled / 4 - (18.5);
                    var ySheatin = yLoc - MemberDepthScaled / 4 + bracingCircleRadius / 2 + 0.5;
                    if (bracing.bracingLocationEnum == BracingLocationEnum.LeftStructuralOutside)
                    {
                        xSheatin += MemberDepthScaled / 4 + MemberWidthScaled / 2;
                    }
                    // The strip bottom ends at StageY + _memberDrawingHeight - 1, one unit above
                    // the side face's lower edge.
                    gfx.DrawRectangle(sheatingBrush, xSheatin, ySheatin + .5, 18, (StageY + _memberDrawingHeight) - ySheatin - 1.5);
                    // The gray top edge is drawn when either this brace or the one before it has
                    // weak-axis sheathing.
                    if (drawLRSheatingLine || bracing.SheathingOnWeakAxis)
                        gfx.DrawLine(XPens.Gray, xSheatin, ySheatin + .5, xSheatin + 17.5, ySheatin + .5);
                }

            }
            // The strong-axis brush is chosen independently of the weak-axis result above.
            if (!bracing.SheathingOnStrongAxis)
            {
                sheatingBrush = XBrushes.White;
            }
            else
            {
                sheatingBrush = new XSolidBrush(XColor.FromArgb(255, 211, 211, 211));
            }
            if (
                bracing.bracingLocationEnum == BracingLocationEnum.FrontLeftLocation ||
                bracing.bracingLocationEnum == BracingLocationEnum.TopLocation
                )
            {
                // Front-left and top braces move by a quarter depth plus half a width; left
                // structural braces reach the same net x through the two shifts, and side braces
                // arrive already moved by DrawBracings.
                xLoc += MemberDepthScaled / 4 + MemberWidthScaled / 2;
                yLoc += MemberDepthScaled / 4;
            }
            if (bracing.bracingLocationEnum == BracingLocationEnum.LeftStructuralOutside)
            {
                xLoc += MemberDepthScaled / 2 + MemberWidthScaled;
            }
            // Four corners of a parallelogram: the top starts just right of the front face's
            // middle and runs 18 right and about 19 down, and the bottom edge reaches the front
            // face bottom.
            var topX = xLoc + MemberWidthScaled / 2 + 1;
            var topY = yLoc + bracingCircleRadius;
            var rightX = xLoc + MemberWidthScaled / 2 + (18);
            var rightY = topY + 19 - bracingCircleRadius / 2;
            var bottomX = topX;
            // Equals ColumnY + _memberDrawingHeight, the bottom of the front face.
            var bottomY = StageY + _memberDrawingHeight + MemberDepthScaled / 2;
            var leftX = rightX;
            var leftY = bottomY + 17.5;
            XGraphicsPath hexagon = new XGraphicsPath();
            hexagon.AddLine(topX, topY, rightX, rightY);
            hexagon.AddLine(rightX, rightY, leftX, leftY);
            hexagon.AddLine(leftX, leftY, bottomX, bottomY);
            hexagon.AddLine(bottomX, bottomY, topX, topY);
            hexagon.CloseFigure();
            // A transparent pen leaves only the fill; the outline is limited to the gray top edge
            // drawn next.
            gfx.DrawPath(XPens.Transparent, sheatingBrush, hexagon);
            if (drawFBSheatingLine ||
                bracing.SheathingOnStrongAxis)
                gfx.DrawLine(XPens.Gray, topX, topY, rightX, rightY + .5);
        }
        /// <summary>
        /// Only corner usage adds guides; every other usage value draws nothing here.
        /// </summary>
        private void DrawColumnUsage()
        {
            switch (Data.Member.verticalMemberPayload.columnUsage)
            {
                case ColumnUsageEnum.kColumnCorner:
                    DrawColumnCorner();
                    break;
            }
        }
        /// <summary>
        /// Draws dashed, translucent black guide lines (alpha 153) beside the column. One
        /// three-segment outline is offset 19 units diagonally from the front-right edge. Another
        /// is offset 19 units to the left of the back-left edge.
        /// </summary>
        private void DrawColumnCorner()
        {
            var orangeBrush = new XPen(XColor.FromArgb(153, 0, 0, 0));
            orangeBrush.DashStyle = XDashStyle.Dash;
            var ext = 19d;
            var left = StageX;
            var lefttop = StageY + MemberDepthScaled / 2;
            var leftbottom = lefttop + _memberDrawingHeight;
            // x of the back-left edge: StageX minus the width and half the depth, the leftmost
            // vertical of the oblique view.
            var right = StageX - (MemberDepthScaled / 2 + MemberWidthScaled);
            var righttop = StageY;
            var rightbottom = righttop + _memberDrawingHeight;
            gfx.DrawLine(orangeBrush, left, lefttop, left + ext, lefttop + ext);
            gfx.DrawLine(orangeBrush, left + ext, lefttop + ext, left + ext, leftbottom + ext);
            gfx.DrawLine(orangeBrush, left, leftbottom, left + ext, leftbottom + ext);
            gfx.DrawLine(orangeBrush, right, righttop, right - ext, righttop);
            gfx.DrawLine(orangeBrush, right - ext, righttop, right - ext, rightbottom);
            gfx.DrawLine(orangeBrush, right, rightbottom, right - ext, rightbottom);
        }
        /// <summary>
        /// Draws an oblique prism from three filled, outlined faces: front rectangle, top
        /// parallelogram and left side parallelogram. The depth is projected up-left at half its
        /// length. AnchorX is the front face's right edge and AnchorY its top.
        /// </summary>
        protected void DrawColumn(double memberWidth, double memberDepth, double AnchorX, double AnchorY, double memberDrawingHeight, double distanceBetweenStuds = 0.0,
                                          bool isActive = true, bool drawStuds = false, bool drawBearing = false)
        {
            if (drawStuds)
            {
                // The extra stud offset to the right is drawn first, inactive and without studs,
                // so the main column is painted over it; the recursion goes one level deep.
                double newStandPosX = AnchorX + distanceBetweenStuds;
                DrawColumn(memberWidth, memberDepth, newStandPosX, AnchorY, memberDrawingHeight, distanceBetweenStuds, false);
            }
            if (drawBearing)
            {
                // Marker apex sits left of the front face middle by an eighth depth, a quarter
                // depth above the front face bottom.
                DrawBearingAnalysisDisabled(AnchorX - (MemberWidthScaled / 2) - (MemberDepthScaled / 8), AnchorY - MemberDepthScaled / 4 + memberDrawingHeight);
            }
            var Corner0X = AnchorX;
            var Corner0Y = AnchorY;
            var Corner1X = Corner0X;
            var Corner1Y = AnchorY + (memberDrawingHeight);

            var Corner2X = AnchorX - memberWidth;
            var Corner2Y = Corner1Y;

            var Corner3X = Corner2X;
            var Corner3Y = Corner0Y;

            // Corners 4 and 5 are the back top corners, shifted left and up by half the depth.
            var Corner4X = AnchorX - memberDepth / 2;
            var Corner4Y = AnchorY - memberDepth / 2;

            var Corner5X = AnchorX - (memberDepth / 2 + memberWidth);
            var Corner5Y = Corner4Y;

            var Corner6X = Corner5X;
            var Corner6Y = Corner4Y + (memberDrawingHeight);

            // Active members use the wood fill and inactive studs the gray fill.
            var fill = woodOrangeFill;
            if (!isActive)
                fill = inactiveGrayFill;

            // Faces are drawn front, top, side; each shares edges with the front face.
            XGraphicsPath FrontSide = new XGraphicsPath();
            FrontSide.AddLine(Corner0X, Corner0Y, Corner1X, Corner1Y);
            FrontSide.AddLine(Corner1X, Corner1Y, Corner2X, Corner2Y);
            FrontSide.AddLine(Corner2X, Corner2Y, Corner3X, Corner3Y);
            FrontSide.AddLine(Corner3X, Corner3Y, Corner0X, Corner0Y);
            FrontSide.CloseFigure();
            gfx.DrawPath(standardPen, fill, FrontSide);

            XGraphicsPath TopSide = new XGraphicsPath();
            TopSide.AddLine(Corner0X, Corner0Y, Corner4X, Corner4Y);
            TopSide.AddLine(Corner4X, Corner4Y, Corner5X, Corner5Y);
            TopSide.AddLine(Corner5X, Corner5Y, Corner3X, Corner3Y);
            TopSide.AddLine(Corner3X, Corner3Y, Corner0X, Corner0Y);
            TopSide.CloseFigure();
            gfx.DrawPath(standardPen, fill, TopSide);

            XGraphicsPath SideSide = new XGraphicsPath();
            SideSide.AddLine(Corner5X, Corner5Y, Corner6X, Corner6Y);
            SideSide.AddLine(Corner6X, Corner6Y, Corner2X, Corner2Y);
            SideSide.AddLine(Corner2X, Corner2Y, Corner3X, Corner3Y);
            SideSide.AddLine(Corner3X, Corner3Y, Corner5X, Corner5Y);
            SideSide.CloseFigure();
            gfx.DrawPath(standardPen, fill, SideSide);

            if (drawStuds)
            {
                // The stud offset to the left is drawn after the main column, so it overlaps it.
                double newStandPosX = AnchorX - distanceBetweenStuds;
                DrawColumn(memberWidth, memberDepth, newStandPosX, AnchorY, memberDrawingHeight, distanceBetweenStuds, false);
            }
        }
        /// <summary>
        /// Draws a filled black triangle with its apex at (xLoc, yLoc), plus four short hatch lines
        /// under its base.
        /// </summary>
        private void DrawBearingAnalysisDisabled(double xLoc, double yLoc)
        {
            var triWidth = 12;
            var triHeight = 10;
            XGraphicsPath triangle = new XGraphicsPath();
            triangle.AddLine(xLoc, yLoc,
                             xLoc - triWidth / 2,
                             yLoc + triHeight);
            triangle.AddLine(xLoc - triWidth / 2,
                             yLoc + triHeight,
                             xLoc + triWidth / 2,
                             yLoc + triHeight);
            triangle.AddLine(xLoc + triWidth / 2,
                             yLoc + triHeight,
                             xLoc,
                             yLoc);
            gfx.DrawPath(XPens.Black, XBrushes.Black, triangle);

            var diagLineLength = 6;
            // Integer arithmetic with triWidth 12 gives base offsets -6, -2, 2 and 6; each hatch
            // line slants 2 left and 6 down.
            for (int i = 0; i < 4; i++)
            {
                gfx.DrawLine(XPens.Black,
                             xLoc - triWidth / 2 + i * triWidth / 3,
                             yLoc + triHeight,
                             xLoc - triWidth / 2 + i * triWidth / 3 - 2,
                             yLoc + triHeight + diagLineLength);
            }
        }
        /// <summary>
        /// Draws a column cap: a short column stub, a metal angle, one to three beam blocks with
        /// metal faces depending on the cap type, and load IDs for loads linked from those beams.
        /// It then moves the main column down.
        /// </summary>
        private void DrawColumnCap(double stageX, double columnY)
        {
            ColumnCapFilter capfilter;
            ColumnCapModel capModel;
            List<QualaRio.Models.MemberModel> members;
            // Without a cap nothing is drawn and ColumnY and StageY keep their values.
            if (!PayloadUtils.ColumnCapPresent(Info.AnalysisProblems.folderColl, Data.Member, out capfilter, out capModel, out members))
            {
                return;
            }
            // columnY is a local copy, so the 10-unit offset only affects the cap drawing.
            columnY += 10;
            var colright = stageX - MemberDepthScaled / 2;
            var coltop = columnY - MemberDepthScaled / 2;
            double memberWidth = 0;
            double memberDepth = 0;
            // Each position falls back to default dimensions when the filter has no member there;
            // all results are already scaled.
            ColumnCapBeamDimensions(capfilter, ColumnCapFilter.ConnectingMember.MemberPosition.AtToggle, out memberWidth, out memberDepth);
            double memberWidth2 = 0;
            double memberDepth2 = 0;
            ColumnCapBeamDimensions(capfilter, ColumnCapFilter.ConnectingMember.MemberPosition.LeftOfToggle, out memberWidth2, out memberDepth2);
            double memberWidth3 = 0;
            double memberDepth3 = 0;
            ColumnCapBeamDimensions(capfilter, ColumnCapFilter.ConnectingMember.MemberPosition.RightOfToggle, out memberWidth3, out memberDepth3);
            // The widest of the three beams plus 0.0508 scaled caps each beam depth on the next
            // lines.
            double MemberWidthMax = Math.Max(memberWidth, Math.Max(memberWidth2, memberWidth3)) + 0.0508 * ScalingFactor;
            memberDepth = Math.Min(memberDepth, MemberWidthMax);
            memberDepth2 = Math.Min(memberDepth2, MemberWidthMax);
            memberDepth3 = Math.Min(memberDepth3, MemberWidthMax);
            // cx, cy anchor the beam at the toggle position; cx2, cy2 the left beam; cx3, cy3 the
            // right beam, pushed out by stepBack.
            var cx = colright + MemberDepthScaled;
            var cy = coltop + MemberDepthScaled;

            var cx2 = colright - memberWidth + memberWidth2 / 2;
            var cy2 = coltop + memberWidth2 / 2;

            var stepBack = 0.1778 * ScalingFactor;
            var cx3 = colright + memberWidth3 / 2 + stepBack;
            var cy3 = coltop + memberWidth3 / 2;
            var MemberMaxDepth = Math.Max(memberDepth, Math.Max(memberDepth2, memberDepth3));
            // A quarter-height stub drawn below the deepest beam, so the beams sit on top of it.
            DrawColumn(MemberWidthScaled, MemberDepthScaled, stageX, columnY + MemberMaxDepth, _memberDrawingHeight / 4, 0.0, true, false, false);
            //Metal plate on the column.
            var metalSide = 0.0635;//2.5 inches
            // circum is the column depth back in model units, so (circum - metalSide) *
            // ScalingFactor / 4 centres the plate.
            var circum = MemberDepthScaled / ScalingFactor;
            var extension = stageX - MemberWidthScaled - (circum - metalSide) * ScalingFactor / 2 / 2;
            var top = (columnY + MemberMaxDepth) - (circum - metalSide) * ScalingFactor / 2 / 2;
            DrawColumnCapMetalAngle(extension, top, (metalSide * ScalingFactor), _memberDrawingHeight / 8);
            var columnCapMetalAngleX = cx - MemberWidthScaled - MemberDepthScaled / 2;
            var columnCapMetalAngleY = cy - MemberDepthScaled / 2 + memberDepth / 2;
            var columnCapMetalFaceX = cx2;
            var columnCapMetalFaceY = cy2 + memberDepth2 / 2;
            //get ColumnCapType.
            var type = capfilter.columnCapType;
            // Single and Left draw the toggle beam with twice the column depth as projected depth,
            // the others three times; Both, Left and Right add the left beam, and Right adds the
            // right beam.
            switch (type)
            {
                case ColumnCapFilter.CapTypeEnum.Single: //L1.
                    // DrawColumn is reused for beams: the beam width is the face width, a multiple
                    // of the column depth is the projected depth, and the beam depth is the face
                    // height.
                    DrawColumn(memberWidth, MemberDepthScaled * 2, cx, cy, memberDepth, 0, true, false, false);
                    DrawColumnCapMetalAngle(columnCapMetalAngleX, columnCapMetalAngleY, MemberDepthScaled, memberDepth / 2);
                    break;
                case ColumnCapFilter.CapTypeEnum.Triple:  // L2.
                    DrawColumn(memberWidth, MemberDepthScaled * 3, cx, cy, memberDepth, 0, true, false, false);
                    DrawColumnCapMetalAngle(columnCapMetalAngleX, columnCapMetalAngleY, MemberDepthScaled, memberDepth / 2);
                    break;
                case ColumnCapFilter.CapTypeEnum.Both:   // L3.
                    DrawColumn(memberWidth, MemberDepthScaled * 3, cx, cy, memberDepth, 0, true, false, false);
                    DrawColumnCapMetalAngle(columnCapMetalAngleX, columnCapMetalAngleY, MemberDepthScaled, memberDepth / 2);

                    // Side beams are drawn end-on: stepBack is the face width and the beam's
                    // scaled width is the projected depth.
                    DrawColumn(stepBack, memberWidth2, cx2, cy2, memberDepth2, 0, true, false, false);
                    DrawColumnCapMetalFace(columnCapMetalFaceX, columnCapMetalFaceY, stepBack / 2, memberDepth2 / 2);
                    break;
                case ColumnCapFilter.CapTypeEnum.Right:   // L4.
                    DrawColumn(stepBack, memberWidth3, cx3, cy3, memberDepth3, 0, true, false, false);
                    DrawColumnCapMetalFace(cx3 - stepBack / 2, columnCapMetalFaceY, stepBack / 2, memberDepth3 / 2);

                    DrawColumn(memberWidth, MemberDepthScaled * 3, cx, cy, memberDepth, 0, true, false, false);
                    DrawColumnCapMetalAngle(columnCapMetalAngleX, columnCapMetalAngleY, MemberDepthScaled, memberDepth / 2);

                    DrawColumn(stepBack, memberWidth2, cx2, cy2, memberDepth2, 0, true, false, false);
                    DrawColumnCapMetalFace(columnCapMetalFaceX, columnCapMetalFaceY, stepBack / 2, memberDepth2 / 2);
                    break;
                case ColumnCapFilter.CapTypeEnum.Left:   // L5.
                    DrawColumn(memberWidth, MemberDepthScaled * 2, cx, cy, memberDepth, 0, true, false, false);
                    DrawColumnCapMetalAngle(columnCapMetalAngleX, columnCapMetalAngleY, MemberDepthScaled, memberDepth / 2);

                    DrawColumn(stepBack, memberWidth2, cx2, cy2, memberDepth2, 0, true, false, false);
                    DrawColumnCapMetalFace(columnCapMetalFaceX, columnCapMetalFaceY, stepBack / 2, memberDepth2 / 2);
                    break;
                // Any other cap type draws only the stub and plate.
                default:
                    break;
            }

            // Only loads with link info can belong to a cap beam; loads whose position resolves to
            // None get no label.
            foreach (var mm in Data.Member.loadColl.Where(x => x.load.linkedLoadInfo != null))
            {
                var pos = ColumnCapLoadPosition(members, mm);
                if (pos != ColumnCapFilter.ConnectingMember.MemberPosition.None)
                {
                    var stringLength = gfx.MeasureString((mm.load.loadID).ToString(), drawingFont);
                    var baseSize = gfx.MeasureString("8", drawingFont);
                    // The label's right edge sits half a digit width left of the beam anchor, and
                    // it starts half a line below it.
                    var width = stringLength.Width + baseSize.Width / 2;
                    var height = baseSize.Height / 2;
                    switch (pos)
                    {
                        case ColumnCapFilter.ConnectingMember.MemberPosition.AtToggle:
                            gfx.DrawString((mm.load.loadID).ToString(), drawingFont, XBrushes.Black,
                                            cx - width,
                                            cy + height, XStringFormats.TopLeft);
                            break;
                        case ColumnCapFilter.ConnectingMember.MemberPosition.LeftOfToggle:
                            gfx.DrawString((mm.load.loadID).ToString(), drawingFont, XBrushes.Black,
                                            cx2 - width,
                                            cy2 + height, XStringFormats.TopLeft);
                            break;
                        case ColumnCapFilter.ConnectingMember.MemberPosition.RightOfToggle:
                            gfx.DrawString((mm.load.loadID).ToString(), drawingFont, XBrushes.Black,
                                            cx3 - width,
                                            cy3 + height, XStringFormats.TopLeft);
                            break;
                        default:
                            break;
                    }
                }
            }
            // The cap occupies the space above, so the main column and bracing start 180 units
            // lower.
            ColumnY += 180;
            StageY += 180;
        }
        /// <summary>
        /// Gray rectangle whose top-right corner is (right, top), extending width to the left and
        /// height down.
        /// </summary>
        private void DrawColumnCapMetalFace(double right, double top, double width, double height)
        {
            double Corner1X = right;
            double Corner1Y = top;

            double Corner2X = Corner1X;
            double Corner2Y = top + height;

            double Corner3X = right - width;
            double Corner3Y = Corner2Y;

            double Corner4X = Corner3X;
            double Corner4Y = Corner1Y;

            XGraphicsPath metalLoad = new XGraphicsPath();
            metalLoad.AddLine(Corner1X, Corner1Y, Corner2X, Corner2Y);
            metalLoad.AddLine(Corner2X, Corner2Y, Corner3X, Corner3Y);
            metalLoad.AddLine(Corner3X, Corner3Y, Corner4X, Corner4Y);
            metalLoad.AddLine(Corner4X, Corner4Y, Corner1X, Corner1Y);
            metalLoad.CloseFigure();
            gfx.DrawPath(thinBlackPen, XBrushes.Gray, metalLoad);
        }
        /// <summary>
        /// Gray parallelogram: a vertical edge at right running height down, and a matching edge
        /// shifted up-left by half the width.
        /// </summary>
        private void DrawColumnCapMetalAngle(double right, double top, double width, double height)
        {
            double Corner1X = right;
            double Corner1Y = top;

            double Corner2X = Corner1X;
            double Corner2Y = top + height;

            double Corner3X = right - width / 2;
            double Corner3Y = top - width / 2;

            double Corner4X = Corner3X;
            double Corner4Y = Corner3Y + height;

            XGraphicsPath metalLoad = new XGraphicsPath();
            metalLoad.AddLine(Corner3X, Corner3Y, Corner4X, Corner4Y);
            metalLoad.AddLine(Corner4X, Corner4Y, Corner2X, Corner2Y);
            metalLoad.AddLine(Corner2X, Corner2Y, Corner1X, Corner1Y);
            metalLoad.AddLine(Corner1X, Corner1Y, Corner3X, Corner3Y);
            gfx.DrawPath(thinBlackPen, XBrushes.Gray, metalLoad);
        }
        /// <summary>
        /// Returns the plies-times-width and the depth of the cap member at the given position,
        /// both multiplied by ScalingFactor.
        /// </summary>
        private void ColumnCapBeamDimensions(ColumnCapFilter capfilter, ColumnCapFilter.ConnectingMember.MemberPosition position, out double width, out double height)
        {
            // Fallbacks when no member is at this position: 0.0381 wide and 0.0889 deep before
            // scaling.
            width = 3 * 1.27 / 100; //given a number 
            height = 3.5 * 2.54 / 100; //given a number
            var member = capfilter.member.FirstOrDefault(x => x.position == position);
            if (member != null)
            {
                // The width covers all plies, e.g. 3 plies of 0.04 give 0.12.
                width = member.plies * member.width;
                height = member.depth;
            }
            width = width * ScalingFactor;
            height = height * ScalingFactor;
        }
        /// <summary>
        /// Maps a linked load to the cap position of its source beam, returning None when the beam,
        /// the matching support or its cap filter is missing.
        /// </summary>
        private ColumnCapFilter.ConnectingMember.MemberPosition ColumnCapLoadPosition(List<QualaRio.Models.MemberModel> members, GenericLoad load)
        {
            //checks the loadid of the sourcemember beam
            var beamguid = StringUtil.GetStringFromByteArray(load.load.linkedLoadInfo.sourceMemberGUID);
            // GUID byte arrays are compared as converted strings.
            var beam = members.FirstOrDefault(x => StringUtil.GetStringFromByteArray(x.Payload.GUID) == beamguid);
            if (beam == null) return ColumnCapFilter.ConnectingMember.MemberPosition.None;
            //then reference supportcoll to find the position using this column's guid.
            var columnguid = StringUtil.GetStringFromByteArray(Data.Member.GUID);
            // The support must both point at this column and be a column-cap support; the first
            // match is used.
            var hsupport = beam.Payload.horizontalMemberPayload.supportColl.FirstOrDefault(x =>
            StringUtil.GetStringFromByteArray(x.linkGUID) == columnguid && x.supportType == Support.SupportTypeEnum.COLUMN_CAP);
            if (hsupport == null || hsupport.columnCapFilter == null) return ColumnCapFilter.ConnectingMember.MemberPosition.None;
            else return hsupport.columnCapFilter.thisBeam; //either 1, 2 or 3 which corresponds to the position.
        }
        /// <summary>
        /// Draws the scaled top section at y 150: rectangle, ply lines, size labels, optional
        /// dotted sheathing lines, the eccentricity marker and text, and corner guides. The scaled
        /// section size is returned so PrepareDrawingValues can place the column below it.
        /// </summary>
        private void drawEccentricity(VerticalMemberPayloadDTO vm, double horizontalDrawingLimit, double memberWidth, double memberDepth, int nPlies, out double memberWidthEcc, out double memberDepthEcc)
        {
            List<LateralBracing> bracings = vm.braceColl;
            if (Data.Member.product.isRotated)
            {
                // The ply count multiplies depth when rotated and width otherwise, matching
                // PrepareDrawingValues.
                memberDepth *= nPlies;
            }
            else
            {
                memberWidth *= nPlies;
            }
            var doSheathing = false;
            // Only the first brace is inspected: the loop breaks on its first pass either way, and
            // an empty list leaves doSheathing false.
            foreach (LateralBracing bracing in bracings)
            {
                if (!bracing.SheathingOnWeakAxis)
                    break;
                doSheathing = true;
                break;
            }
            memberWidthEcc = memberWidth;
            memberDepthEcc = memberDepth;
            double max = Math.Max(memberWidthEcc, memberDepthEcc);
            double maxFit = 0;

            // maxFit is the last multiple of 10 from 20 with max * i + 40 below 100: max 0.2 stops
            // at 300, giving 290; max 3 or more leaves maxFit at 0.
            for (int i = 20; i < 1000; i += 10)
            {
                if ((((max * i) + 40) >= 100))
                {
                    break;
                }
                maxFit = i;
            }
            memberWidthEcc = memberWidthEcc * (maxFit);
            memberDepthEcc = memberDepthEcc * (maxFit);
            // Centres the section in the horizontal budget: with limit 155 and scaled width 20, x
            // = 450 + 77.5 - 10 = 517.5.
            double ecFLx = 450 + horizontalDrawingLimit / 2 - memberWidthEcc / 2;
            double ecFLy = 150;
            var unit = isMetric ? UnitsType.kMmFmt : UnitsType.kInchesFmt;
            var precision = isMetric ? 1 : 2;
            // Labels show the unscaled multi-ply sizes, with 1 decimal in millimetres and 2 in
            // inches.
            var memberWidthStr = GetString(memberWidth, unit, precision, true, true);
            var memberDepthStr = GetString(memberDepth, unit, precision, true, true);
            XRect width = new XRect(ecFLx, ecFLy - 15, memberWidthEcc, 15);
            gfx.DrawString(memberWidthStr, drawingFont, XBrushes.Black, width, XStringFormats.Center);
            XRect depth = new XRect(ecFLx + memberWidthEcc, ecFLy, isMetric ? 50 : 25, memberDepthEcc);
            gfx.DrawString(memberDepthStr, drawingFont, XBrushes.Black, depth, XStringFormats.Center);
            // Dotted lines extend 10 past both sides along the top and bottom edges; corner
            // columns skip them.
            if (doSheathing && Data.Member.verticalMemberPayload.columnUsage != ColumnUsageEnum.kColumnCorner)
            {
                XPen dashed = XPens.Black.Clone();
                dashed.DashStyle = XDashStyle.Dot;
                dashed.Width -= 0.1;
                gfx.DrawLine(dashed, ecFLx - 10, ecFLy, ecFLx + memberWidthEcc + 10, ecFLy);
                gfx.DrawLine(dashed, ecFLx - 10, ecFLy + memberDepthEcc, ecFLx + memberWidthEcc + 10, ecFLy + memberDepthEcc);
            }
            gfx.DrawRectangle(standardPen, woodOrangeFill, ecFLx, ecFLy, memberWidthEcc, memberDepthEcc);
            DrawEccLines(standardPen, ecFLx, ecFLy, nPlies, memberWidthEcc, memberDepthEcc);
            // The first axial or moment load supplies the eccentricity.
            var eccentricity = Data.Member.loadColl.FirstOrDefault(x => x.loadType == GenericLoadType.VerticalMemberLoad || x.loadType == GenericLoadType.MOMENT);
            if (eccentricity != null)
            {
                double containerWidth = 5;
                // The marker starts at the section centre, offset by half its 5-unit size so it
                // centres there.
                double eccLoadRefPointX = ecFLx + memberWidthEcc / 2 - containerWidth / 2;
                double eccLoadRefPointY = ecFLy + memberDepthEcc / 2 - containerWidth / 2;
                var EccLoadLeftRightValue = "";
                var EccLoadFrontBackValue = "";
                // Other eccentricity kinds keep the marker at the centre and leave both text lines
                // empty.
                switch (eccentricity.eccentricity.eccentricity)
                {
                    case EccentricityEnum.UniDirectional:
                    case EccentricityEnum.BiDirectional:
                        // Offsets scale with the section: eWeakAxis 0.02 on width 0.1 drawn 40
                        // wide moves the marker 8 right; strong-axis offsets move it up.
                        eccLoadRefPointX += ((eccentricity.eccentricity.eWeakAxis / memberWidth) * memberWidthEcc);
                        eccLoadRefPointY -= ((eccentricity.eccentricity.eStrongAxis / memberDepth) * memberDepthEcc);
                        var eccentricityPrecision = isMetric ? 1 : 4;
                        EccLoadLeftRightValue = Language.ELEFTRIGHT1.Replace("%1", GetString(eccentricity.eccentricity.eWeakAxis, unit, eccentricityPrecision, true, true));
                        EccLoadFrontBackValue = Language.EFRONTBACK1.Replace("%1", GetString(eccentricity.eccentricity.eStrongAxis, unit, eccentricityPrecision, true, true));
                        break;
                }
                gfx.DrawEllipse(XBrushes.Red, eccLoadRefPointX, eccLoadRefPointY, containerWidth, containerWidth);
                var font = new XFont("Arial", 7);
                // Both text lines start at x 440 just below the section.
                gfx.DrawString(EccLoadLeftRightValue, font, XBrushes.Black, 440, ecFLy + memberDepthEcc + 7.5);
                gfx.DrawString(EccLoadFrontBackValue, font, XBrushes.Black, 440, ecFLy + memberDepthEcc + 15);
            }
            // Corner columns get two dashed 15-unit guides: one left from the top-left corner, one
            // down from the bottom-right corner.
            if (Data.Member.verticalMemberPayload.columnUsage == ColumnUsageEnum.kColumnCorner)
            {
                var ext = 15d;
                var left = ecFLx;
                var top = ecFLy;
                var orangeBrush = new XPen(XColor.FromArgb(153, 0, 0, 0));
                orangeBrush.DashStyle = XDashStyle.Dash;
                gfx.DrawLine(orangeBrush, left, top,
                                          left - ext, top
                                          );
                gfx.DrawLine(orangeBrush, left + memberWidthEcc, top + memberDepthEcc,
                                          left + memberWidthEcc, top + memberDepthEcc + ext
                                          );
            }
        }
        /// <summary>
        /// Draws ply boundaries across the section and evenly spaced gray lines inside each ply;
        /// plies run vertically unless the product is rotated.
        /// </summary>
        private void DrawEccLines(XPen pen, double EccAnchorX, double EccAnchorY, int nPlies, double memberWidthEcc, double memberDepthEcc)
        {
            double spacesBetweenLaminates = 0;
            if (Data.Member.product.isRotated)
            {
                spacesBetweenLaminates = memberDepthEcc / nPlies;
            }
            else
            {
                spacesBetweenLaminates = memberWidthEcc / nPlies;
            }
            double nailWidth = 3;
            // Spacing 10 gives floor(10 / 3) + 1 = 4 and gap (10 - 9) / 3 = 0.333, so inner lines
            // fall 3.333 apart.
            double maxNumOfNails = Math.Floor(spacesBetweenLaminates / nailWidth) + 1;
            double gapBetweenNails = 0;
            if (maxNumOfNails > 1)
            {
                gapBetweenNails = (spacesBetweenLaminates - (maxNumOfNails - 1) * nailWidth) / (maxNumOfNails - 1);
            }
            // Boundary i sits at i times the ply spacing; i = 0 coincides with the rectangle edge.
            for (int i = 0; i < nPlies; i++)
            {
                //linear where you draw black part:
                double coordinateI = 0;
                if (Data.Member.product.isRotated)
                {
                    coordinateI = EccAnchorY + (spacesBetweenLaminates * i);
                    gfx.DrawLine(pen, EccAnchorX, coordinateI, EccAnchorX + memberWidthEcc, coordinateI);
                }
                else
                {
                    coordinateI = EccAnchorX + (spacesBetweenLaminates * i);
                    gfx.DrawLine(pen, coordinateI, EccAnchorY, coordinateI, EccAnchorY + memberDepthEcc);
                }
                // j runs from 1 to maxNumOfNails - 2, so the spacing above draws 2 inner lines per
                // ply; spacing below 6 draws none.
                for (int j = 1; j < maxNumOfNails - 1; j++)
                {
                    var coordinateJ = coordinateI + (j * (nailWidth + gapBetweenNails));
                    if (Data.Member.product.isRotated)
                    {
                        gfx.DrawLine(XPens.Gray, EccAnchorX, coordinateJ, EccAnchorX + memberWidthEcc, coordinateJ);
                    }
                    else
                    {
                        gfx.DrawLine(XPens.Gray, coordinateJ, EccAnchorY + 0.5,
                                             coordinateJ, EccAnchorY + memberDepthEcc - 0.5);
                    }
                }
            }
        }
        /// <summary>
        /// Dispatches each drawing load to its symbol by type, using the given anchors. Point and
        /// rectangular side loads use StageX and MemberWidthScaled instead of the parameters. Load
        /// types not listed here are skipped.
        /// </summary>
        protected void DrawLoads(IEnumerable<IEnumerable<DrawingLoad>> listLoad, double AnchorX, double AnchorY, double memberWidthScaled, double memberDepthScaled, double horizontalDrawingLimit, double studHeight, double studY, double distanceBetweenStuds, double loadHeight, bool bUseLoadRows = true)
        {
            var styles = new List<XRect>();
            var ptlStyled = new List<XRect>();

            // Average of AnchorY and AnchorY + half depth, i.e. a quarter depth below AnchorY, the
            // middle of the top face.
            var topVerticalOffset = (AnchorY + (AnchorY + memberDepthScaled / 2)) / 2;

            foreach (var loads in listLoad)
            {
                foreach (var load in loads)
                {
                    if (load.type == GenericLoadType.VerticalMemberLoad)
                    {
                        // Axial loads point at the middle of the top face: half a width and a
                        // quarter depth left of AnchorX.
                        var newXOffset_Column = AnchorX - 0.5 * memberWidthScaled - 0.25 * memberDepthScaled;
                        DrawAxialLoad(load, newXOffset_Column, loadHeight, horizontalDrawingLimit, topVerticalOffset);
                    }
                    else if (load.type == GenericLoadType.VerticalAreaLoad)
                    {
                        // The area load spans from left of a neighbouring stud to right of the
                        // other, so its width covers both stud spacings and the column.
                        var newXOffset_Stud2_AL = AnchorX - 1.5 * memberWidthScaled - 0.25 * memberDepthScaled - distanceBetweenStuds + 1;
                        var width = AnchorX - 0.25 * memberDepthScaled + distanceBetweenStuds + 0.5 * memberWidthScaled - newXOffset_Stud2_AL;
                        DrawingUtils.DrawRectangularLoad(gfx, thinBlackPen, smallDrawingFont, loadHeight, 0, width, load.tag, load.positive, topVerticalOffset, newXOffset_Stud2_AL, false);
                    }
                    else if (load.type == GenericLoadType.StudAreaLoad)
                    {
                        DrawStudAreaLoadFrontBack(gfx, load.tag, memberWidthScaled, memberDepthScaled, studHeight, AnchorX, studY, distanceBetweenStuds);
                    }
                    else if (load.type == GenericLoadType.StudLinearLoad)
                    {
                        // Each helper receives the rectangles already placed for its kind, and its
                        // returned rectangle is added for later loads.
                        styles.Add(DrawingUtils.DrawStudLinearLoadFrontBack(gfx, load.tag, memberWidthScaled, studHeight, AnchorX, studY, load.positive, load.startLocationRatio, load.endLocationRatio, styles));
                    }
                    else if (load.type == GenericLoadType.StudPointLoad)
                    {
                        styles.Add(DrawingUtils.DrawStudPointLoadFrontBack(gfx, load.tag, memberWidthScaled, studHeight, AnchorX, studY, load.positive, load.startLocationRatio, load.endLocationRatio, styles));
                    }
                    else if (load.type == GenericLoadType.LT_PointLoad)
                    {
                        //left point load
                        ptlStyled.Add(DrawingUtils.DrawPointLoadLeftRight(gfx, studHeight, StageX - MemberWidthScaled - (MemberDepthScaled / 4), studY - MemberDepthScaled / 4, load.positive, load.startLocationRatio, ptlStyled, load.tag));
                    }
                    else if (load.type == GenericLoadType.RectangularLoad)
                    {
                        ptlStyled.Add(DrawingUtils.DrawLRRectangularLoad(gfx, loadHeight, load.startLocationRatio, load.endLocationRatio, load.tag, load.positive, _memberDrawingHeight, studY - MemberDepthScaled / 4, StageX - MemberWidthScaled - (MemberDepthScaled / 4), ptlStyled));
                    }
                }
                // With load rows on, each group moves up by one load height plus 0.5, e.g. 16.5
                // for the default height.
                if (bUseLoadRows)
                {
                    topVerticalOffset -= loadHeight + 0.5;
                }
            }
        }
        /// <summary>
        /// Draws an axial marker at the running offset, then advances it: 7 for tags below 10,
        /// otherwise 10, plus 4 once the offset is past zero. Tags 3, 12, 5 give offsets 0, 7, 21.
        /// </summary>
        protected virtual void DrawAxialLoad(DrawingLoad load, double xOffset, double loadHeight, double horizontalDrawingLimit, double topVerticalOffset)
        {
            DrawingUtils.DrawColumnAxialLoad(gfx, xOffset, topVerticalOffset, load.tag, _axialLoadOffset);
            _axialLoadOffset += (load.tag < 10 ? 7 : 10) + (_axialLoadOffset > 0 ? 4 : 0);
        }
        /// <summary>
        /// Computes section, scale and stage values for all later steps, and draws the top section
        /// through drawEccentricity as a side effect.
        /// </summary>
        protected void PrepareDrawingValues(bool bUseLoadRows = true, double dLoadHeight = 16.0)
        {
            // Counts groups holding any load other than stud area loads; used only when load rows
            // are on.
            int loadCount = horizontalLoadCount(LoadsList);
            double nomMemberWidthUnscaled = 0.0, nomMemberDepthUnscaled = 0.0;

            // Rotation swaps width and depth so later maths can treat width as the front face.
            if (!Data.Member.product.isRotated)
            {
                nomMemberWidthUnscaled = Data.Member.product.productWidth;
                nomMemberDepthUnscaled = Data.Member.product.productDepth;
            }
            else
            {
                nomMemberWidthUnscaled = Data.Member.product.productDepth;
                nomMemberDepthUnscaled = Data.Member.product.productWidth;
            }
            var eMemberWidthUnscaled = nomMemberWidthUnscaled;
            var eMemberDepthUnscaled = nomMemberDepthUnscaled;
            // The returned values are the scaled section sizes; only one of them is used for
            // vertical placement.
            drawEccentricity(Data.Member.verticalMemberPayload, _horizontalDrawingLimit, nomMemberWidthUnscaled, nomMemberDepthUnscaled, Data.Member.product.plies, out eMemberWidthUnscaled, out eMemberDepthUnscaled);
            LoadHeight = dLoadHeight;
            double heightReservedForLoads = bUseLoadRows ? loadCount * LoadHeight : 0.0;
            // Rotated products use the scaled width as vertical extent, others the scaled depth.
            var depth = Data.Member.product.isRotated ? eMemberWidthUnscaled : eMemberDepthUnscaled;
            StageX = 450;
            // The column area begins 40 units under the section, which starts at y 150, plus any
            // reserved load rows.
            StageY = 150 + depth + 40 + heightReservedForLoads;
            double OCSValueScaled = Data.Member.product.onCenterSpacing;
            // Spacings below 0.1524 are raised so the studs never draw closer than that.
            if (OCSValueScaled < 0.1524) { OCSValueScaled = 0.1524; }
            int nPlies = Data.Member.product.plies;
            // Ply multiplication happens after drawEccentricity, which applies the ply count
            // itself to the unmultiplied values.
            if (Data.Member.product.isRotated)
            {
                nomMemberDepthUnscaled = nomMemberDepthUnscaled * nPlies;
            }
            else
            {
                nomMemberWidthUnscaled = nomMemberWidthUnscaled * nPlies;
            }


            // The width used here already includes all plies.
            ScalingFactor = getScalingFactor(nomMemberWidthUnscaled, nomMemberDepthUnscaled, OCSValueScaled, _horizontalDrawingLimit);
            DistanceBetweenStuds = OCSValueScaled * ScalingFactor;
            MemberWidthScaled = nomMemberWidthUnscaled * ScalingFactor;
            MemberDepthScaled = nomMemberDepthUnscaled * ScalingFactor;

            ColumnY = StageY + 0.5 * MemberDepthScaled;
            // Shifts StageX right by half the budget plus the front face width, so with limit 155
            // and width 30 it becomes 557.5.
            StageX = StageX + _horizontalDrawingLimit / 2 + (Data.Member.product.isRotated ? MemberDepthScaled : MemberWidthScaled);
        }
        /// <summary>
        /// Tries multiples of 10 from 0 to 990 and keeps the last one whose figure width stays
        /// under the limit. Width 0.09, depth 0.04 and spacing 0.4 give a unit width of 1.18, so
        /// 130 is kept. i = 0 passes whenever the limit is positive, so the starting 1 is then
        /// replaced by 0 at least.
        /// </summary>
        private double getScalingFactor(double memberWidth, double memberDepth, double OCSValue, double horizontalDrawingLimit)
        {
            double scalingFactor = 1;
            var remainderheight = memberWidth + 0.5 * memberDepth;
            for (int i = 0; i < 1000; i += 10)
            {
                // Unit width is three side-face widths, the front width and two stud gaps reduced
                // by half the depth each.
                if (((remainderheight * 3) + memberWidth + (2 * (OCSValue - 0.5 * memberDepth))) * i < horizontalDrawingLimit)
                {
                    scalingFactor = i;
                }
            }
            return scalingFactor;
        }
        /// <summary>
        /// A group counts once if it has any load other than a stud area load; empty groups and
        /// groups of only stud area loads count zero.
        /// </summary>
        private int horizontalLoadCount(IEnumerable<IEnumerable<DrawingLoad>> listLoad)
        {
            int nRows = 0;
            bool isModellLoad = false;
            foreach (var loads in listLoad)
            {
                foreach (var load in loads)
                {
                    if (load.type != GenericLoadType.StudAreaLoad)
                    {
                        isModellLoad = true;
                        break;
                    }
                }
                if (isModellLoad)
                {
                    nRows++;
                }
                isModellLoad = false;
            }
            return nRows;
        }
    }
}
