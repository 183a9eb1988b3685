/*
 * Draws a stud's elevation view on the shared gfx surface: sheathing panels, bottom plate, column,
 * top plate, lateral bracing markers and loads, in that painter's order, so later shapes cover
 * earlier ones. Draw sets up the shared stage values (StageX, StageY, ColumnY, scaled sizes)
 * inherited from VerticalDrawer, and the private helpers read them back, so PrepareDrawingValues
 * and the StageX shift must run before any helper. Plate thicknesses come from the member's
 * support collection and are scaled into drawing units. Bracing and sheathing positions map a
 * bracing elevation onto the drawing height, measured down from StageY.
 */
using LanvaNor.Models;
using AlveRen;
using MigraDocCore.DocumentObjectModel;
using PdfSharpCore.Drawing;
using System;
using System.Collections.Generic;
using System.Linq;
using static AlveRen.VerticalMemberPayloadDTO;

namespace LanvaNor.DrawUtils;

public class StudDrawer : VerticalDrawer
{


    public StudDrawer(MemberReportData data, ReportGeneralInformation info) : base(data, info) { }

    public override void Draw()
    {

        PrepareDrawingValues(true, 10);
        // Moves the stage origin left by half the scaled member width. Every anchor below, and the
        // StageX read inside DrawSheathing and DrawBracings, uses this shifted value.
        StageX -= MemberWidthScaled / 2;

        //Get dimensions for header
        var platesColl = Data.Member.verticalMemberPayload.supportColl;
        // Each lookup uses the first support with the matching configuration and returns 0 when
        // there is none, so a missing plate draws with zero thickness.
        double studPlateWidth = GetPlateDimension(Support.SupportConfigurationTypeEnum.Studplate_corner, platesColl);
        double headerHeight = GetPlateDimension(Support.SupportConfigurationTypeEnum.Headercap, platesColl);
        studPlateWidth *= ScalingFactor;
        headerHeight *= ScalingFactor;

        bool headerIsDoubleThick = isPlateDouble2X(Support.SupportConfigurationTypeEnum.Headercap, platesColl);
        bool studPlateIsDoubleThick = isPlateDouble2X(Support.SupportConfigurationTypeEnum.Studplate_corner, platesColl);

        //shift column accordingly for plate
        ColumnY += studPlateWidth;
        double maxColHeight = _memberDrawingHeight - headerHeight;

        double topPlateY = StageY;
        // Uses the same formula as columnOffsetOnViewable in DrawSheathing, so the sheathing
        // rectangles end exactly at this plate's anchor.
        double bottomPlateY = ColumnY + maxColHeight - MemberDepthScaled / 2 + 1; //add 1px to the column y to prevent gap between the plate and column


        bool allowBearingAnalysis = Data.Member.allowBearingAnalysis;
        // True when the on-center spacing is below the first threshold, or when width times plies
        // times depth, divided by the spacing, exceeds the second; DrawColumn receives the
        // negation.
        bool allowSheathingCalculator = Data.Member.product.onCenterSpacing < 12 * 0.0254 || Data.ProductWidth() * Data.Member.product.plies * Data.ProductDepth() / Data.Member.product.onCenterSpacing > 1.5 * 0.0254;



        // Sheathing is drawn first so the plates and column paint over it, and the top plate is
        // drawn after the column so it covers the column's upper end.
        DrawSheathing();
        DrawStudPlate(MemberWidthScaled, MemberDepthScaled, StageX, bottomPlateY, headerHeight, DistanceBetweenStuds, headerIsDoubleThick, allowBearingAnalysis);//draw bottom plate of stud
        DrawColumn(MemberWidthScaled, MemberDepthScaled, StageX, ColumnY, maxColHeight, DistanceBetweenStuds, true, !allowSheathingCalculator, false);//Draw column of stud in center of winwod
        DrawStudPlate(MemberWidthScaled, MemberDepthScaled, StageX, topPlateY, studPlateWidth, DistanceBetweenStuds, studPlateIsDoubleThick, allowBearingAnalysis);//draw top plate of stud
        DrawBracings();
        DrawLoads(LoadsList, StageX, StageY, MemberWidthScaled, MemberDepthScaled, _horizontalDrawingLimit, maxColHeight, ColumnY, DistanceBetweenStuds, LoadHeight, true);
    }

    /// <summary>
    /// Draws a plate as an oblique box from four corner points, with the depth offset applied
    /// equally in x and y by memberDepth / 2. Example with AnchorX 100, AnchorY 50, memberWidth 10,
    /// memberDepth 20, distanceBetweenStuds 30, headerHeight 4: bottomLeft (45, 53), bottomMiddle
    /// (55, 63), middleRight (135, 59), bottomRight (125, 49). The front face then spans x 55 to
    /// 135 and y 59 to 63, a height of headerHeight.
    /// </summary>
    private void DrawStudPlate(double memberWidth, double memberDepth, double AnchorX, double AnchorY, double headerHeight, double distanceBetweenStuds, bool isDouble2X, bool allowBearingAnalysis)
    {
        // Every point is raised by this amount so the plate overlaps the neighbouring column by
        // one unit.
        double unit5 = 1; //1px to prevent a gap
        //points of stud from bottom left and clockwise
        var bottomLeft = new { x = AnchorX - memberDepth / 2 - distanceBetweenStuds - memberWidth * 1.5, y = AnchorY + headerHeight - unit5 };
        var bottomMiddle = new { x = AnchorX - distanceBetweenStuds - memberWidth * 1.5, y = AnchorY - unit5 + memberDepth / 2 + headerHeight };
        var middleRight = new { x = AnchorX + distanceBetweenStuds + memberWidth / 2, y = AnchorY - unit5 + memberDepth / 2 };
        var bottomRight = new { x = AnchorX - memberDepth / 2 + distanceBetweenStuds + memberWidth / 2, y = AnchorY - unit5 };

        XSolidBrush plateColor = DrawingUtils.woodOrangeFill;
        // A member without bearing analysis gets a gray plate instead of the wood fill.
        if (!allowBearingAnalysis)
        {
            plateColor = DrawingUtils.inactiveGrayFill;
        }


        //track the front face of the plate
        XGraphicsPath firstSide = new XGraphicsPath();
        // Front face: the rectangle between bottomMiddle and middleRight.
        firstSide.AddLine(bottomMiddle.x, bottomMiddle.y, bottomMiddle.x, middleRight.y); //left
        firstSide.AddLine(bottomMiddle.x, middleRight.y, middleRight.x, middleRight.y); //top
        firstSide.AddLine(middleRight.x, middleRight.y, middleRight.x, bottomMiddle.y);//right
        firstSide.AddLine(middleRight.x, bottomMiddle.y, bottomMiddle.x, bottomMiddle.y); //bottom
        firstSide.CloseFigure();

        gfx.DrawPath(DrawingUtils.standardPen, plateColor, firstSide);


        //track the top face of the plate
        XGraphicsPath secondSide = new XGraphicsPath();
        // Top face: a parallelogram joining the front face's upper edge to the back edge from
        // bottomLeft.x to bottomRight.x.
        secondSide.AddLine(bottomMiddle.x, middleRight.y, middleRight.x, middleRight.y); //bottom
        secondSide.AddLine(middleRight.x, middleRight.y, bottomRight.x, bottomRight.y); //right
        secondSide.AddLine(bottomRight.x, bottomRight.y, bottomLeft.x, bottomRight.y);//top
        secondSide.AddLine(bottomLeft.x, bottomRight.y, bottomMiddle.x, middleRight.y); //left
        secondSide.CloseFigure();

        gfx.DrawPath(DrawingUtils.standardPen, plateColor, secondSide);

        //track the side face of the plate
        XGraphicsPath thirdSide = new XGraphicsPath();
        // Side face: joins the front face's left edge to the back-left corners.
        thirdSide.AddLine(bottomLeft.x, bottomLeft.y, bottomMiddle.x, bottomMiddle.y); //bottom
        thirdSide.AddLine(bottomMiddle.x, bottomMiddle.y, bottomMiddle.x, middleRight.y); //right
        thirdSide.AddLine(bottomMiddle.x, middleRight.y, bottomLeft.x, bottomRight.y); //top
        thirdSide.AddLine(bottomLeft.x, bottomRight.y, bottomLeft.x, bottomLeft.y); //left
        thirdSide.CloseFigure();

        gfx.DrawPath(DrawingUtils.standardPen, plateColor, thirdSide);

        // A doubled plate gets a line halfway up the front and side faces, splitting them into two
        // layers.
        if (isDouble2X)
        {
            //top line for middle to right
            double lineStartX = bottomMiddle.x;
            double lineStartY = (bottomMiddle.y + middleRight.y) / 2; //the middle between both y points
            double lineEndX = middleRight.x;
            double lineEndY = lineStartY; //the middle between both y points
            gfx.DrawLine(DrawingUtils.standardPen, lineStartX, lineStartY, lineEndX, lineEndY);

            //top line for left to middle
            double lineStartX2 = bottomLeft.x;
            double lineStartY2 = (bottomLeft.y + bottomRight.y) / 2; //the middle between both y points
            double lineEndX2 = bottomMiddle.x;
            double lineEndY2 = (bottomMiddle.y + middleRight.y) / 2; //the middle between both y points
            gfx.DrawLine(DrawingUtils.standardPen, lineStartX2, lineStartY2, lineEndX2, lineEndY2);
        }
    }

    protected override void DrawAxialLoad(DrawingLoad load, double xOffset, double loadHeight, double horizontalDrawingLimit, double topVerticalOffset)
    {
        // Load positions are fractions of the drawing width; for example, 0.25 with a limit of 400
        // gives x 100.
        double actualStartPos = load.startLocation * horizontalDrawingLimit;
        double actualEndPos = load.endLocation * horizontalDrawingLimit;
        DrawingUtils.DrawPointLoad(gfx, DrawingUtils.thinBlackPen, DrawingUtils.smallDrawingFont, loadHeight, actualStartPos, actualEndPos, load.tag, load.positive, topVerticalOffset, xOffset);
    }


    /// <summary>
    /// Only the first support with the requested configuration is checked; no match returns false.
    /// </summary>
    private bool isPlateDouble2X(Support.SupportConfigurationTypeEnum plateLocation, List<Support> supports)
    {
        foreach (Support support in supports)
        {
            if (support.configuration == plateLocation)
            {

                return support.plateSize == Support.PlateSizeEnum._2X;
            }

        }
        return false;
    }

    private double GetPlateDimension(Support.SupportConfigurationTypeEnum plateLocation, List<Support> supports)
    {
        foreach (Support support in supports)
        {
            if (support.configuration == plateLocation)
            {
                return GetPlateMeasurement(support.plateSize);
            }

        }
        return 0;
    }

    /// <summary>
    /// The _2X size is twice the _DETAIL size, and any other size maps to 0.
    /// </summary>
    private double GetPlateMeasurement(Support.PlateSizeEnum plateSize) => plateSize switch
    {
        Support.PlateSizeEnum._DETAIL => 0.0381,
        Support.PlateSizeEnum._2X => (0.0381 + 0.0381),
        Support.PlateSizeEnum._STRAP => 0.0635,
        _ => 0
    };

    //all_verticals_seismic
    protected override void DrawBracings()
    {
        // Bracing elevations are measured in the same units as this length.
        double memberHeight = Data.Member.verticalMemberPayload.length; //in meter, not feet
        double widthOffset = StageX - MemberWidthScaled - (MemberDepthScaled / 4);

        double unit5 = MemberDepthScaled / 4;
        double unit10 = MemberWidthScaled / 2;
        double lineSize = 5;

        // Bracings are drawn from the highest elevation to the lowest.
        foreach (LateralBracing bracing in Data.Member.verticalMemberPayload.braceColl.OrderByDescending(x => x.elevation).ToList())
        {
            // Converts elevation into a distance below StageY. Example: length 3, elevation 1 and
            // drawing height 300 give (3 - 1) / 3 * 300 = 200. An elevation above the length
            // clamps to 0, the top of the drawing.
            double actualElevation = Math.Max(memberHeight - bracing.elevation, 0) / memberHeight * _memberDrawingHeight;
            double centerOfCircle = widthOffset;
            double drawingYOffset = StageY + actualElevation + unit5 - lineSize / 2;
            // Every bracing except Base gets a small white circle left of the member.
            if (bracing.bracingLocationEnum != BracingLocationEnum.Base) gfx.DrawEllipse(DrawingUtils.blackPen, XBrushes.White, centerOfCircle - lineSize / 2, drawingYOffset, lineSize, lineSize);

            //draw a line from the circle to the text if it is a top lateral bracing
            if (bracing.bracingLocationEnum == BracingLocationEnum.BL_TOP)
            {
                // The leader runs leftward from the circle's left edge to where the location text
                // is placed.
                gfx.DrawLine(DrawingUtils.blackPen, centerOfCircle - lineSize / 2, drawingYOffset + lineSize / 2, centerOfCircle - MemberDepthScaled / 4 - 20, drawingYOffset + lineSize / 2);
            }


            //Draw text showing location
            if (bracing.bracingLocationEnum == BracingLocationEnum.BL_TOP)
            {
                XSize locationTextSize = new XSize(0, unit10);
                // The text x is never less than 437, so the label cannot move further left than
                // that, however far left the circle is.
                gfx.DrawString(UnitUtils.GetLocation(bracing.elevation, isMetric), DrawingUtils.drawingFont, XBrushes.Black, Math.Max(centerOfCircle - 70, 437), drawingYOffset + locationTextSize.Height);
            }
        }
    }

    //all_verticals_seismic
    private void DrawSheathing()
    {
        double memberHeight = Data.Member.verticalMemberPayload.length; //in meter, not feet
        double memberDepthVisual = MemberDepthScaled;

        double unit7 = MemberDepthScaled / 4;

        List<Support> platesColl = Data.Member.verticalMemberPayload.supportColl;
        double headerHeight = GetPlateDimension(Support.SupportConfigurationTypeEnum.Headercap, platesColl);
        headerHeight *= ScalingFactor;


        double maxColHeight = _memberDrawingHeight - headerHeight;
        double columnOffsetOnViewable = ColumnY + maxColHeight - memberDepthVisual / 2 + 1;
        foreach (LateralBracing bracing in Data.Member.verticalMemberPayload.braceColl.OrderByDescending(x => x.elevation).ToList())
        {
            // The width equals bottomRight.x minus bottomLeft.x in DrawStudPlate, so the panel
            // spans the plate's back edge.
            double sheathWidth = (DistanceBetweenStuds + MemberWidthScaled) * 2;
            var color = new XSolidBrush(XColor.FromArgb(255, 211, 211, 211));
            // The same elevation-to-drawing mapping as in DrawBracings.
            double actualElevation = Math.Max(memberHeight - bracing.elevation, 0) / memberHeight * _memberDrawingHeight;

            //sheathing on the weak axis is drawn gray, otherwise white
            if (!bracing.SheathingOnWeakAxis)
            {
                color = XBrushes.White;
            }

            //only draws sheathing for base and/or top, never for mid
            if (bracing.bracingLocationEnum == BracingLocationEnum.BL_TOP || bracing.bracingLocationEnum == BracingLocationEnum.Base)
            {
                // Matches bottomLeft.x of the plates drawn in Draw.
                double PositionX = StageX - MemberDepthScaled / 2 - DistanceBetweenStuds - (1.5 * MemberWidthScaled);//start the rectangle where the left stud plate start
                // Because unit7 equals MemberDepthScaled / 4, this works out to StageY +
                // actualElevation + unit7 + 0.5.
                double PositionY = StageY + actualElevation + unit7 * 2 - MemberDepthScaled / 4 + 0.5;//start the rectangle where the bottom stud plate end + 1
                // The rectangle's top is at StageY + actualElevation + 0.5, and its height is
                // chosen so its bottom lands on columnOffsetOnViewable, the bottom plate's anchor.
                // Lower bracings, drawn later, paint over the rectangles of higher ones.
                gfx.DrawRectangle(color, PositionX, PositionY - unit7, sheathWidth, columnOffsetOnViewable - PositionY + unit7);

                if (bracing.SheathingOnWeakAxis)
                {
                    // A weak-axis panel also gets a gray line along its top edge.
                    gfx.DrawLine(XPens.Gray, PositionX, PositionY - unit7, PositionX + sheathWidth, PositionY - unit7);
                }
            }
        }

    }
}
