/*
 * Draws a dimensioned side-view diagram of one horizontal member onto the report page through the
 * inherited gfx surface. The constructor measures the drawing area in points and builds three row
 * lists: loads, web stiffeners and location analyses. UpdateStage then reserves a 10-point row
 * above the member for each row of tags and fixes dTopMember, the member's top edge, from which
 * every later shape is placed. Draw paints the layers in a fixed order. DrawMember must run first
 * because it builds memberContour, including notch indents, and the last step reuses that contour
 * to stroke the outline again over everything drawn on top.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using QualaRio.Product;
using LanvaNor.Models;
using LanvaNor.Utils;
using AlveRen;
using RenteVio;
using MigraDocCore.DocumentObjectModel;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

namespace LanvaNor.DrawUtils
{
    /// <summary>
    /// This class has all calculation and drawing methods for span section
    /// Extends DisclosureDrawer
    /// </summary>
    internal class HeaderDrawer : DisclosureDrawer, IMemberDrawer
    {
        /// <summary>
        /// Source of the member, its payload and the optional design solution; Data.Member and
        /// Data.Solution are read by almost every drawing method.
        /// </summary>
        public MemberReportData Data { get; set; }

        private ReportGeneralInformation Info { get; set; }

        /// <summary>
        /// Loads grouped into drawing rows; DrawLoads walks the rows in order and raises each row
        /// 10 points above the previous one.
        /// </summary>
        public DrawingLoadsList LoadsList { get; set; }

        /// <summary>
        /// Web stiffeners grouped into rows; Data.Solution may be null here, in which case the
        /// accessories argument passed in is null.
        /// </summary>
        public WebStiffenersList StiffenersList { get; set; }

        /// <summary>
        /// Location-analysis tags grouped into rows; its Count is the starting number of 10-point
        /// rows reserved above the member.
        /// </summary>
        public DrawingLocationAnalysesList LocationAnalysesList { get; set; }

        /// <summary>
        /// Left edge of the drawing area in points. Example: 1 cm is about 28.35 pt and rounds to
        /// 28; 1.1 cm rounds to 31 when the first support is notched.
        /// </summary>
        private readonly double stageX;
        /// <summary>
        /// Top of the drawing area in points: 3.5 cm rounds to 99 on a cover page, otherwise 4.75
        /// cm rounds to 135.
        /// </summary>
        private double stageY;
        /// <summary>
        /// Drawing width in points, and the scale for every relative location: 19.4 cm rounds to
        /// 550, or 19.3 cm rounds to 547 when the last support is notched.
        /// </summary>
        private double stageLength;
        /// <summary>
        /// Member outline in polygon order. It starts with four corners from DrawMember, has notch
        /// indents spliced in by SetContourNotchBevel, and is stroked again by RedrawMemberOutline.
        /// </summary>
        private List<XPoint> memberContour = new List<XPoint>();
        /// <summary>
        /// Total height of the drawing area. Example: 15 plus 0.5 cm (14.17) rounds to 29, plus 30
        /// for the bearing row gives 59, and UpdateStage then adds 10 per reserved top row.
        /// </summary>
        public double stageHeight;

        #region Constants

        // rows height
        private const double memberRowHeight = 15;
        /// <summary>
        /// Height reserved below the member for bearings, span markers and names when the member is
        /// not fully supported.
        /// </summary>
        private const double bearingRowHeight = 30;
        /// <summary>
        /// Bearing-row height used when the member is fully supported and a single wall plate runs
        /// under its whole length.
        /// </summary>
        private const double bearingRowHeightFS = 10;
        private const double aboveRowHeight = 10;

        // hole constants
        private const double defaultHoleDiameter = 6;
        private const double defaultHoleRepairDiameter = 8;

        // accessories constants
        private const double stiffenerWidth = 20;  // don't confuse with blocking
        /// <summary>
        /// Bearing heights are fractions of stageLength. Example: with stageLength 550 a post is 11
        /// points tall and a wall plate (0.01) is 5.5.
        /// </summary>
        private const double postPercentHeight = 0.02;
        private const double wallPercentHeight = 0.01;
        /// <summary>
        /// Horizontal length of a support notch as a fraction of the stage: 0.08 × 550 = 44 points.
        /// </summary>
        private const double notchPercentLength = 0.08;
        private const double notchHeight = 5;

        // loads contants
        private const double reinforcementTagRadius = 5;

        #endregion

        /// <summary>
        /// Y coordinate of the member's top edge, set by UpdateStage. Members, tags, loads and
        /// repairs are all positioned relative to it.
        /// </summary>
        private double dTopMember;
        /// <summary>
        /// Offsets in points from stageX to where the member itself starts and ends; they differ
        /// from 0 and stageLength when end accessories take up part of the stage.
        /// </summary>
        private double startMemberLocation;
        private double endMemberLocation;
        /// <summary>
        /// Widths in points of the accessory blocks drawn before the member start and after the
        /// member end.
        /// </summary>
        private double startAccessoryWidth;
        private double endAccessoryWidth;
        private HorizontalMemberPayloadDTO payload;
        private TagVisibility tagVisibility;
        private XPdfFontOptions options;
        /// <summary>
        /// Vertical inset in points for the top and bottom flange strips: 2 for top-plate products,
        /// 0 otherwise. Many heights subtract it once or twice.
        /// </summary>
        private double flangeOffset;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">Member report data</param>
        /// <param name="info">Report general information</param>
        public HeaderDrawer(MemberReportData data, ReportGeneralInformation info)
        {
            Data = data;
            Info = info;
            tagVisibility = data.Member.tagVisibility;
            payload = Data.Member.horizontalMemberPayload;
            // Normalizes every support's positionReference before any location is measured,
            // because the relative-location helpers below read it.
            payload.supportColl.ForEach(s =>
            {
                s.positionReference = BearingUtils.UpdateDefaultPositionReference(s, payload.length);
            });
            // Only the first and last supports in collection order are checked. An empty
            // collection counts as not notched.
            bool notchedStart = (payload.supportColl.Count > 0) && (payload.supportColl.First().notchBevel != Support.NotchBevelEnum.NB_NONE);
            bool notchedEnd = (payload.supportColl.Count > 0) && (payload.supportColl.Last().notchBevel != Support.NotchBevelEnum.NB_NONE);
            // A notched start moves the stage about 3 points to the right, and a notched end makes
            // it about 3 points shorter.
            stageX = Math.Round(Unit.FromCentimeter(notchedStart ? 1.1 : 1).Point);
            stageY = Math.Round(Unit.FromCentimeter(info.IsCoverPage ? 3.5 : 4.75).Point);
            stageLength = Math.Round(Unit.FromCentimeter(notchedEnd ? 19.3 : 19.4).Point);
            // The base height is the member row plus 0.5 cm, rounded. The bearing row added next
            // depends on whether the member is fully supported.
            stageHeight = Math.Round(memberRowHeight + Unit.FromCentimeter(.5).Point);
            if (payload.fullySupported)
            {
                stageHeight += bearingRowHeightFS;
            }
            else
            {
                stageHeight += bearingRowHeight;
            }

            // The loads selected for the report are converted into drawing loads in member units.
            // The isUS flag is passed on to that conversion.
            List<GenericLoad> reportLoad = LoadUtils.getReportLoad(info, data.Member);
            LoadsList = new DrawingLoadsList(LoadUtils.getDrawingLoad(reportLoad, payload.length, info.IsUS));
            // Each row list is given the lists built before it, so loads, then stiffeners, then
            // location analyses is the order these must be created in.
            StiffenersList = new WebStiffenersList(stageLength, Data.Solution?.horizontalSpanningSolution?.accessories, payload, LoadsList);
            LocationAnalysesList = new DrawingLocationAnalysesList(stageLength, data.Member.locationAnalysesInput, payload, LoadsList, StiffenersList);
            isMetric = info.IsMetric;
            isFrench = info.IsFrench;

            // Must run after the three lists and stageLength exist, and before anything reads
            // dTopMember.
            UpdateStage();

            // Relative locations are multiplied by stageLength, which turns them into point
            // offsets from stageX.
            startMemberLocation = DrawingUtils.GetRelativeLocation(payload, 0) * stageLength;
            endMemberLocation = DrawingUtils.GetRelativeLocation(payload, payload.length) * stageLength;
            startAccessoryWidth = DrawingUtils.GetStartAccessoryWidthPercent(payload) * stageLength;
            endAccessoryWidth = DrawingUtils.GetEndAccessoryWidthPercent(payload) * stageLength;
            flangeOffset = HasFlange ? 2 : 0;
        }

        private void UpdateStage()
        {
            // Starts from the number of location-analysis rows; the slope and notch checks below
            // can only raise this, never lower it.
            int topRowsInRange = LocationAnalysesList.Count();

            if (Data.Member.memberTypeEnum == MemberPayload.DesignEngineMemberTypeEnum.SlopedMember ||
                Data.Member.memberTypeEnum == MemberPayload.DesignEngineMemberTypeEnum.MT_SIMPLEHIP ||
                Data.Member.memberTypeEnum == MemberPayload.DesignEngineMemberTypeEnum.SimpleValley)
            {
                double centerOfDiagramm = stageX + stageLength / 2;
                // The slope symbol sits one row above whatever occupies a 40-point window around
                // the stage centre, plus one more row for its own height. Example: 2 rows
                // underneath gives 1 + 2 + 1 = 4.
                int rowsRequiredForSlope = 1 + DrawingRowsUnderComponent(centerOfDiagramm - stiffenerWidth, centerOfDiagramm + stiffenerWidth);
                rowsRequiredForSlope += 1;
                topRowsInRange = Math.Max(topRowsInRange, rowsRequiredForSlope);
            }
            // Only the first support in collection order is checked for a start notch, and only
            // when the notch is cut at the support rather than on the member.
            Support notchedSupport = payload.supportColl.FirstOrDefault();
            if (notchedSupport != null && notchedSupport.notchBevel != Support.NotchBevelEnum.NB_NONE && notchedSupport.notchLocation == Support.SupportConfigurationTypeEnum.Support)
            {
                int rowsForNotchBevel = 0;
                if (notchedSupport.isNotchDimensionVisible)
                {
                    double startLocation = DrawingUtils.GetRelativeLocation(payload, 0) * stageLength;
                    // The dimension line needs one row above whatever lies over the 44-point notch
                    // length at the member start.
                    rowsForNotchBevel = 1 + DrawingRowsUnderComponent(stageX + startLocation, stageX + startLocation + notchPercentLength * stageLength);
                }
                if (notchedSupport.notchBevel == Support.NotchBevelEnum.HeelBevel && notchedSupport.isBevelSlopeIndicatorVisible)
                {
                    // A heel bevel with a visible slope indicator needs two extra rows for the
                    // slope symbol.
                    rowsForNotchBevel += 2;
                }
                // Requirements overlap rather than stack, so the largest one wins.
                topRowsInRange = Math.Max(topRowsInRange, rowsForNotchBevel);
            }

            Support notchedSupportEnd = payload.supportColl.LastOrDefault();
            if (notchedSupportEnd != null && notchedSupportEnd.notchBevel != Support.NotchBevelEnum.NB_NONE && notchedSupportEnd.notchLocation == Support.SupportConfigurationTypeEnum.Support)
            {
                int rowsForNotchBevel = 0;
                if (notchedSupportEnd.isNotchDimensionVisible)
                {
                    double endLocation = DrawingUtils.GetRelativeLocation(payload, payload.length) * stageLength;
                    rowsForNotchBevel = 1 + DrawingRowsUnderComponent(stageX + endLocation - notchPercentLength * stageLength, stageX + endLocation);
                }
                if (notchedSupportEnd.notchBevel == Support.NotchBevelEnum.HeelBevel && notchedSupportEnd.isBevelSlopeIndicatorVisible)
                {
                    rowsForNotchBevel += 2;
                }
                topRowsInRange = Math.Max(topRowsInRange, rowsForNotchBevel);
            }

            // Every reserved row is 10 points. Example: 3 rows add 30, taking stageHeight from 59
            // to 89.
            double topRowsHeight = 10 * topRowsInRange;
            stageHeight += topRowsHeight;
            // The member sits at the bottom of the stage, above the bearing row. Example: stageY
            // 135 and stageHeight 89 give 135 + 89 − 15 − 30 = 179 when not fully supported.
            dTopMember = stageY + stageHeight - memberRowHeight;

            if (payload.fullySupported)
            {
                dTopMember -= 10;
            }
            else
            {
                dTopMember -= bearingRowHeight;
            }
        }

        /// <summary>
        /// Draws all member objects
        /// </summary>
        public override void Draw()
        {
            // Must come first: it builds memberContour, splicing in the notch indents, and fills
            // the member shape that later layers paint over.
            DrawMember();

            if (HasFlange)
            {
                DrawFlange();
            }

            DrawAccessories();

            if (Data.Member.memberTypeEnum == MemberPayload.DesignEngineMemberTypeEnum.SlopedMember ||
                Data.Member.memberTypeEnum == MemberPayload.DesignEngineMemberTypeEnum.MT_SIMPLEHIP ||
                Data.Member.memberTypeEnum == MemberPayload.DesignEngineMemberTypeEnum.SimpleValley)
            {
                DrawSlope();

            }
            // Tags, reinforcements, bearings, loads, spans, holes and repairs are drawn after the
            // member fill so they stay visible on top of it.
            DrawLocationAnalyses();
            DrawReinforcements();
            DrawBearings();
            DrawLoads();
            DrawSpans();
            DrawHoles();
            DrawRepairs();

            if (Data.Member.memberTypeEnum == MemberPayload.DesignEngineMemberTypeEnum.SimpleValley)
            {
                DrawSimpleHipDiagram();
            }
            // Without a flange, the member outline is stroked once more over the overlays so the
            // edges stay visible.
            if (!HasFlange)
            {
                RedrawMemberOutline();
            }
        }

        /// <summary>
        /// A flange is drawn only for products of the top-plate class.
        /// </summary>
        private bool HasFlange => Data.ProductClassID() == ProductDataUtils.ProductClassID.Top_Plate;

        private void DrawLocationAnalyses()
        {
            if (tagVisibility != null && tagVisibility.locationAnalysisTagsVisible)
            {
                // Offset of the top row's tags above the member. Example: 3 rows start at 4 + 20 =
                // 24 points above dTopMember, then 14, then 4.
                double dHeight = 4 + (LocationAnalysesList.Count() - 1) * 10;
                double yTopRowLocation = dTopMember;
                // Rows are walked from last to first, so the last row gets the highest offset and
                // row 0 sits 4 points above the member. Each row must be a List for the cast
                // below.
                foreach (IEnumerable<LocationAnalysisInput> eachRow in LocationAnalysesList.Reverse())
                {
                    foreach (var la in (List<LocationAnalysisInput>)eachRow)
                    {
                        var location = DrawingUtils.GetRelativeLocation(payload, la.location) * stageLength;
                        var y = yTopRowLocation - dHeight;
                        // Pads single-digit tags to two digits: tag 5 becomes "L05" and tag 12
                        // becomes "L12".
                        var labelName = "L" + (la.tag >= 10 ? "" : "0") + la.tag;
                        DrawTag(location + stageX, y, labelName);
                    }
                    dHeight -= 10;
                }
            }
        }

        private void DrawReinforcements()
        {
            // Cantilever reinforcements are drawn only when the web stiffener collection is also
            // present.
            if (Data.Solution == null ||
                Data.Solution.horizontalSpanningSolution == null ||
                Data.Solution.horizontalSpanningSolution.accessories == null ||
                Data.Solution.horizontalSpanningSolution.accessories.webStiffenerColl == null) return;
            AccessoryDetails accessoryDetails = Data.Solution.horizontalSpanningSolution.accessories;
            if (accessoryDetails.reinforcementAtEnd != null)
            {
                DrawCantileverReinforcement(accessoryDetails.reinforcementAtEnd.length, accessoryDetails.reinforcementAtEnd.cantileverReinforcementType, isEndReinforcement: true);
            }
            if (accessoryDetails.reinforcementAtStart != null)
            {
                DrawCantileverReinforcement(accessoryDetails.reinforcementAtStart.length, accessoryDetails.reinforcementAtStart.cantileverReinforcementType);
            }
            // Same row stacking as the location-analysis tags: the first row drawn is the highest,
            // and each later row is 10 points lower.
            double heightOffset = 4 + (StiffenersList.Count() - 1) * 10;
            double yTopStiffenerLocation = dTopMember;

            // because the stiffeners collection is already sorted we can print the tags without worry for the order on the report
            foreach (IEnumerable<WebStiffener> eachRow in StiffenersList.Reverse())
            {
                foreach (WebStiffener stiffener in (List<WebStiffener>)eachRow)
                {
                    double stiffenerLocation = stiffener.location;
                    // A standard stiffener inside the first support's width is snapped to location
                    // 0, the member start. payload.supportColl must not be empty here.
                    if (stiffener.wsType == WebStiffener.WebStiffenerTypeEnum.StandardWSStiffener && stiffener.location < payload.supportColl.First().width)
                    {
                        stiffenerLocation = 0;
                    }
                    double xPosition = DrawingUtils.GetRelativeLocation(payload, stiffenerLocation) * stageLength;
                    double yTagLocation = yTopStiffenerLocation - heightOffset;
                   
                    // A standard stiffener inside the last support's width is moved to the member
                    // end minus half its width. DrawWebStiffener subtracts the other half, so its
                    // right edge lands on the member end.
                    if(stiffener.wsType == WebStiffener.WebStiffenerTypeEnum.StandardWSStiffener && stiffener.location > payload.length - payload.supportColl.Last().width)
                    {
                        xPosition = DrawingUtils.GetRelativeLocation(payload, payload.length) * stageLength;
                        xPosition -= stiffenerWidth / 2;
                    }
                    if (stiffener.wsType == WebStiffener.WebStiffenerTypeEnum.SquashBlocking)
                    {
                        DrawSquashBlock(xPosition, yTagLocation);
                    }
                    else
                    {
                        DrawWebStiffener(xPosition, yTagLocation, stiffener.wsType);
                    }
                }
                heightOffset -= 10;
            }
        }

        private void DrawCantileverReinforcement(double length, CantileverReinforcement.CantileverReinforcementTypeEnum CRType, bool isEndReinforcement = false)
        {
            // Converts the reinforcement length into a member position. Example: member length
            // 1000 with a 200 end reinforcement gives 800; a start reinforcement of 200 gives 200.
            double epoint = isEndReinforcement ? payload.length - length : length;
            double eposition = DrawingUtils.GetRelativeLocation(payload, epoint) * stageLength;
            // Semi-transparent fill (alpha 204), so members and holes under the reinforcement stay
            // faintly visible.
            XBrush brush = new XSolidBrush(XColor.FromArgb(204, 84, 138, 220));
            string CRText;
            switch (CRType)
            {
                case CantileverReinforcement.CantileverReinforcementTypeEnum.Type1:
                    CRText = "CR1";
                    break;
                case CantileverReinforcement.CantileverReinforcementTypeEnum.Type2:
                    CRText = "CR2";
                    break;
                case CantileverReinforcement.CantileverReinforcementTypeEnum.Normal:
                default:
                    CRText = "CR";
                    break;
            }
            if (isEndReinforcement)
            {
                // The end rectangle runs from 1 point left of the reinforcement start to 1 point
                // past the stage's right edge, because length2 adds 2 to the remaining width.
                double xOffset = eposition + stageX - 1;
                double length2 = stageLength - eposition + 2;
                // It is 18 tall from 2 points above the member top, so it overhangs the 15-point
                // member row by 2 points above and 1 below.
                gfx.DrawRectangle(brush, xOffset, dTopMember - 2, length2, 18);
                // A null tagVisibility means every tag is shown.
                if (tagVisibility == null || tagVisibility.cantileverReinforcementTagsVisible)
                {
                    double center = xOffset + (0.5 * length2);

                    // The tag row is found with stage-relative x, using a 20-point window around
                    // the rectangle centre. The tag goes 4 points above that row's base.
                    double xCenterLocation = center - stageX;
                    double yTagLocation = dTopMember - DrawingRowUnderStiffener(xCenterLocation - 10, xCenterLocation + 10) * 10 - 4;
                    DrawTag(center, yTagLocation, CRText);
                }
            }
            else
            {
                // Start rectangle: it begins at the stage left edge, with 1 point of overhang.
                double xOffset = stageX - 1;
                double length2 = eposition;
                gfx.DrawRectangle(brush, xOffset, dTopMember - 2, length2, 18);
                if (tagVisibility == null || tagVisibility.cantileverReinforcementTagsVisible)
                {
                    double center = xOffset + (0.5 * length2);

                    double xCenterLocation = center - stageX;
                    double yTagLocation = dTopMember - DrawingRowUnderStiffener(xCenterLocation - 10, xCenterLocation + 10) * 10 - 4;
                    DrawTag(center, yTagLocation, CRText);
                }
            }
        }

        /// <summary>
        /// Draws a 10-point-wide box centred on xLocation, which is stage-relative, starting 1
        /// point above the member top.
        /// </summary>
        private void DrawSquashBlock(double xLocation, double yTagLocation)
        {
            XBrush brush = new XSolidBrush(XColor.FromArgb(175, 175, 55, 222));
            gfx.DrawRectangle(brush, xLocation + stageX - 5, dTopMember - 1, 10, memberRowHeight);
            if (tagVisibility == null || tagVisibility.squashBlockTagsVisible)
            {
                DrawTag(xLocation + stageX, yTagLocation, "SB");
            }
        }

        private void DrawWebStiffener(double xLocation, double yTagLocation, WebStiffener.WebStiffenerTypeEnum WSType)
        {
            // Converts the stiffener's centre into its left edge before clamping.
            xLocation -= stiffenerWidth / 2;

            // fix the width 
            if (xLocation + stageX < stageX + startAccessoryWidth)
            {
                // Keeps the stiffener off the start accessory. Example: start accessory 12, centre
                // 5 gives left edge −5, clamped to 12. The end clamp below is applied after, so it
                // wins when both apply.
                xLocation = startAccessoryWidth;
            }
            if (xLocation + stageX + stiffenerWidth > stageX + (stageLength - endAccessoryWidth))
            {
                xLocation = stageLength - endAccessoryWidth - stiffenerWidth;
            }
            XBrush brush = new XSolidBrush(XColor.FromArgb(150, 102, 222, 55));
            // Inset by the flange on both sides, so on a top plate it fills only the web between
            // the flange strips.
            gfx.DrawRectangle(brush, xLocation + stageX, dTopMember + flangeOffset, stiffenerWidth, memberRowHeight - flangeOffset * 2);
            if (tagVisibility == null || tagVisibility.webStiffenerTagsVisible)
            {
                string wsText;
                switch (WSType)
                {
                    case WebStiffener.WebStiffenerTypeEnum.StandardWSStiffener:
                        wsText = "WSb";
                        break;
                    case WebStiffener.WebStiffenerTypeEnum.LX:
                        wsText = "WSl";
                        break;
                    default:
                        wsText = "WSc";
                        break;
                }
                // The tag is placed at the centre of the 20-point stiffener.
                DrawTag(xLocation + stageX + 10, yTagLocation, wsText);
            }

        }

        /// <summary>
        /// Gets the row under a stiffener
        /// The same row will be used for the stiffener tag
        /// </summary>
        /// <param name="start">The start x position of the range</param>
        /// <param name="end">The end x position of the range</param>
        /// <returns>Row index</returns>
        private int DrawingRowUnderStiffener(double start, double end)
        {
            // Unlike DrawingRowsUnderComponent, this looks only at loads and stiffeners, not
            // location analyses.
            return DrawingUtils.DrawingRowsUnderStiffener(start, end, stageLength, payload, LoadsList, StiffenersList);
        }

        private void DrawSingleHole(HorizontalMemberPayloadDTO.Hole hole, bool isSubHole = false, bool isRepair = false)
        {
            XBrush brush = XBrushes.White;
            // Holes measured from the right end are mirrored: center 300 on a 5000 member becomes
            // 4700.
            double xLocation = DrawingUtils.GetRelativeLocation(payload, hole.rightReference ? payload.length - hole.center : hole.center) * stageLength;
            double xx = stageX + xLocation;
            // 7.5 is half the 15-point member row, so every hole is centred vertically.
            double yy = dTopMember + 7.5;
            // Height is a fraction of the product depth, and width a fraction of the member
            // length. They are later scaled by the member row height and the stage length.
            double height = hole.Height / Data.ProductDepth();
            double width = hole.width / Data.Member.horizontalMemberPayload.length;
            // Repaired holes are at least 8 points wide so the R label fits.
            double holeWidth = Math.Max(stageLength * width, isRepair ? 8 : 0);
            double holeHeight = memberRowHeight * height;
            if (hole.shape == HorizontalMemberPayloadDTO.Hole.HoleShapeEnum.Circle && hole.orientation == HorizontalMemberPayloadDTO.Hole.HoleOrientationEnum.HORIZONTAL)
            {
                // A horizontal circle's size follows the hole height, 8 minimum for repairs;
                // DrawCircularHorizontalHole also enforces 6.
                DrawCircularHorizontalHole(xx, yy, isRepair ? Math.Max(holeHeight, 8) : holeHeight, brush);
            }
            else if (hole.shape == HorizontalMemberPayloadDTO.Hole.HoleShapeEnum.Circle && hole.orientation == HorizontalMemberPayloadDTO.Hole.HoleOrientationEnum.VERTICAL)
            {
                // A vertical circular hole ignores its measured size and is shown as a fixed
                // 6-point-wide dashed band the full member height.
                DrawCircularVerticalHole(xx, defaultHoleDiameter / 2, brush);
            }
            else if (hole.shape == HorizontalMemberPayloadDTO.Hole.HoleShapeEnum.Rectangle)
            {
                if (hole.holeGrpColl.Count > 0)
                {
                    // A rectangular hole with a group becomes a 6 × 6 marker at the centre of its
                    // group's outline, not at its own position.
                    holeWidth = 6;
                    holeHeight = 6;
                    xx = GetHoleGroupDrawingCenter(hole.holeGrpColl);
                }
                DrawRectangularHole(xx, yy, holeWidth, holeHeight, brush);
            }
            else if (hole.shape == HorizontalMemberPayloadDTO.Hole.HoleShapeEnum.Stadium)
            {
                DrawObroundHole(xx, yy, holeWidth, holeHeight, brush);
            }
            else if (hole.shape == HorizontalMemberPayloadDTO.Hole.HoleShapeEnum.RoundedLine)
            {
                DrawRoundedRectangularHole(xx, yy, holeWidth, holeHeight, brush);
            }

            string label = hole.id;
            if (isRepair) label = "R" + label;

            // The label is centred in a 6 × 6 box on the hole centre. Repaired holes get an "R"
            // prefix.
            gfx.DrawString(label, DrawingUtils.smallDrawingFont, XBrushes.Black,
                new XRect(xx - 3, yy - 3, 6, 6), XStringFormats.Center);
        }

        private void DrawHoles()
        {
            foreach (HorizontalMemberPayloadDTO.Hole hole in payload.holeColl)
            {
                // Sub-holes are drawn first and the group outline over them. The parent hole is
                // drawn last, on top.
                if (hole.holeGrpColl.Count > 0)
                {
                    foreach (HorizontalMemberPayloadDTO.Hole subHole in hole.holeGrpColl)
                    {
                        DrawSingleHole(subHole, isSubHole: true);
                    }
                    DrawGroupHoleOutline(hole.holeGrpColl);
                }
                DrawSingleHole(hole);
            }

        }

        private void DrawGroupHoleOutline(List<HorizontalMemberPayloadDTO.Hole> holeGrpColl, bool isRepair = false)
        {
            double lineWidth = 0.75;
            double offset = lineWidth / 2;
            // The outline takes the tallest hole's depth fraction. holeGrpColl must not be empty,
            // because FirstOrDefault would return null and Height would then fail.
            double maxHeight = holeGrpColl.OrderByDescending(h => h.Height).FirstOrDefault().Height / Data.ProductDepth();
            double xOutlineStart = GetHoleGroupDrawingStart(holeGrpColl);
            double xOutlineEnd = GetHoleGroupDrawingEnd(holeGrpColl);
            XBrush fillBrush = new XSolidBrush(XColor.FromArgb(178, 150, 150, 150));
            XPen blackpen = new XPen(XPens.Gray) { Width = lineWidth };
            // The outline runs from the left edge of the leftmost hole to the right edge of the
            // rightmost, widened by half the line width on each side. Example: 100 to 130 gives x
            // 99.625 and width 30.75.
            double outlineWidth = xOutlineEnd - xOutlineStart + offset * 2;
            // At least 6 points tall, and centred vertically in the member row by the next line.
            double outlineHegiht = Math.Max((memberRowHeight - flangeOffset) * maxHeight + offset * 2, 6);
            double xOutlineLocation = xOutlineStart - offset;
            double yOutlineLocation = dTopMember + (memberRowHeight - outlineHegiht) / 2;
            // For repairs, a gray band the full member height, inside any flange, is painted first
            // so the outline sits on it.
            if (isRepair)
            {
                gfx.DrawRectangle(DrawingUtils.inactiveGrayFill, xOutlineLocation, dTopMember + flangeOffset, outlineWidth, memberRowHeight - 2 * flangeOffset);
            }
            gfx.DrawRectangle(blackpen, fillBrush, xOutlineLocation, yOutlineLocation, outlineWidth, outlineHegiht);
        }

        private void DrawRectangularHole(double centerX, double centerY, double width, double heigth, XBrush brush)
        {
            // Every hole shape is at least 6 × 6 so it stays visible on short spans or shallow
            // products.
            width = Math.Max(width, 6);
            heigth = Math.Max(heigth, 6);
            gfx.DrawRectangle(DrawingUtils.thinBlackPen, brush, centerX - width / 2, centerY - heigth / 2, width, heigth);
        }

        private void DrawObroundHole(double centerX, double centerY, double width, double heigth, XBrush brush)
        {
            width = Math.Max(width, 6);
            heigth = Math.Max(heigth, 6);
            // Corner radii equal to the height make both ends fully rounded.
            gfx.DrawRoundedRectangle(DrawingUtils.thinBlackPen, brush, centerX - width / 2, centerY - heigth / 2, width, heigth, heigth, heigth);
        }

        private void DrawRoundedRectangularHole(double centerX, double centerY, double width, double heigth, XBrush brush)
        {
            width = Math.Max(width, 6);
            heigth = Math.Max(heigth, 6);
            // Fixed 3-point corners give a rounded rectangle instead of round ends.
            gfx.DrawRoundedRectangle(DrawingUtils.thinBlackPen, brush, centerX - width / 2, centerY - heigth / 2, width, heigth, 3, 3);
        }

        private void DrawCircularHorizontalHole(double centerX, double centerY, double holeRadius, XBrush brush)
        {
            holeRadius = Math.Max(holeRadius, 6);
            // holeRadius is used as the circle's full width and height, centred on the given
            // point.
            gfx.DrawEllipse(DrawingUtils.thinBlackPen, brush, centerX - holeRadius / 2, centerY - holeRadius / 2, holeRadius, holeRadius);
        }

        private void DrawCircularVerticalHole(double centerX, double holeRadius, XBrush brush)
        {
            // The shared thin pen is cloned before its dash style is changed, so other drawings
            // keep the solid pen.
            XPen sideRectangleBorderPen = DrawingUtils.thinBlackPen.Clone();
            sideRectangleBorderPen.DashStyle = XDashStyle.Custom;
            sideRectangleBorderPen.DashPattern = new double[] { stiffenerWidth, stiffenerWidth / 2 };

            gfx.DrawRectangle(sideRectangleBorderPen, brush,
                new XRect(centerX - holeRadius, dTopMember, holeRadius * 2, memberRowHeight));
        }

        private void DrawRepairs()
        {
            foreach (HorizontalMemberPayloadDTO.NotchRepair notch in payload.notchRepairColl)
            {
                // Every notch repair uses the first IRO_Capacity control value. With no solution
                // or no such control, null is passed and no reinforcement is drawn.
                DrawNotchRepair(notch, Data.Solution?.rawControlValuesColl.FirstOrDefault(x => x.complianceType == ControlValueDO.ComplianceTypeEnum.IRO_Capacity));
            }

            foreach (HorizontalMemberPayloadDTO.Hole hole in payload.holeRepairColl)
            {
                DrawHoleRepair(hole);
            }
        }

        private void DrawNotchRepair(HorizontalMemberPayloadDTO.NotchRepair notch, ControlValueDO control)
        {
            // Get the notch position
            double xLocation = DrawingUtils.GetRelativeLocation(payload, (notch.rightReference) ? payload.length - notch.location : notch.location) * stageLength;
            double xx = stageX + xLocation;
            double yy = dTopMember;
            // The notch's start and end, each half its length from the centre, converted to page
            // x.
            double xStart = stageX + DrawingUtils.GetRelativeLocation(payload, notch.rightReference ? payload.length - notch.location - notch.length / 2 : notch.location - notch.length / 2) * stageLength;
            double xEnd = stageX + DrawingUtils.GetRelativeLocation(payload, notch.rightReference ? payload.length - notch.location + notch.length / 2 : notch.location + notch.length / 2) * stageLength;
            double tagRad = 7;
            int markSize = 6;
            double markStart = xStart;
            double markEnd = xEnd;
            // A notch narrower than 6 points gets a 6-point mark centred on it. markSize / 2 is
            // integer division, giving 3.
            if (xEnd - xStart < markSize)
            {
                markStart = xx - markSize / 2;
                markEnd = xx + markSize / 2;
            }
            double markLength = markEnd - markStart;
            // A reinforcement strip is drawn only when the control has a percentAllowable of 10 or
            // more.
            if (control != null && control.percentAllowable >= 10)
            {
                // The strip is three times the mark length and centred on the notch. It is then
                // moved to stay between the member's start and end, and the start check takes
                // priority.
                double reinforcementLength = markLength * 3;
                double reinforcementStart = xx - reinforcementLength / 2;
                if (reinforcementStart < stageX + startMemberLocation)
                {
                    reinforcementStart = stageX + startMemberLocation;
                }
                else if (reinforcementStart + reinforcementLength > stageX + endMemberLocation)
                {
                    reinforcementStart = stageX + endMemberLocation - reinforcementLength;
                }
                // The strip is flangeOffset × 1.5 tall: 3 points on a top plate, and zero height
                // when there is no flange.
                gfx.DrawRectangle(DrawingUtils.cyanPen, XBrushes.Cyan, reinforcementStart, dTopMember + flangeOffset + .5, reinforcementLength, flangeOffset * 1.5);
            }
            XRect tagCircle = new XRect(xx - tagRad / 2, yy + 3, tagRad, tagRad);
            gfx.DrawRectangle(XPens.Black, XBrushes.White, tagCircle);
            gfx.DrawString(notch.tag.ToString(), DrawingUtils.smallDrawingFont, XBrushes.Black, tagCircle, XStringFormats.Center);
            // A 1-point black bar along the member's top edge marks the notched length.
            gfx.DrawRectangle(DrawingUtils.blackPen, XBrushes.Black, markStart, yy + .5, markLength, 1);
        }

        private void DrawHoleRepair(HorizontalMemberPayloadDTO.Hole hole)
        {
            // A hole with no group members is repaired alone; otherwise the whole group is drawn
            // as repaired.
            if (hole.holeGrpColl.Count == 0)
            {
                DrawSingleHoleRepair(hole);
                return;
            }
            if (hole.holeGrpColl.Count > 0)
            {
                DrawGroupedHoleRepair(hole);
            }
        }

        private void DrawSingleHoleRepair(HorizontalMemberPayloadDTO.Hole hole, bool isPartOfGroup = false, bool isMainTag = false)
        {
            double xLocation = DrawingUtils.GetRelativeLocation(payload, hole.rightReference ? payload.length - hole.center : hole.center) * stageLength;
            double xx = stageX + xLocation;
            // A single repaired hole gets its own gray band. Group members skip it because
            // DrawGroupHoleOutline already painted one.
            if (!isPartOfGroup)
            {
                int widthAdd = 2;
                bool isVertical = hole.shape == HorizontalMemberPayloadDTO.Hole.HoleShapeEnum.Circle;
                // Circles take their size from the depth fraction, and the other shapes from the
                // length fraction. Each gets 2 extra points, with an 8-point minimum.
                double width = isVertical ? hole.Height / Data.ProductDepth() : hole.width / Data.Member.horizontalMemberPayload.length;
                double holeWidth = isVertical ?
                        (memberRowHeight - flangeOffset) * width + widthAdd :
                        (stageLength * width + widthAdd);
                holeWidth = Math.Max(holeWidth, 8);
                gfx.DrawRectangle(DrawingUtils.inactiveGrayFill,
                    xx - holeWidth / 2,
                    dTopMember + flangeOffset,
                    holeWidth + 0,
                    memberRowHeight - 2 * flangeOffset);
            }
            DrawSingleHole(hole, isRepair: true);
        }

        private double GetHoleGroupDrawingCenter(List<HorizontalMemberPayloadDTO.Hole> holeGrpColl)
        {
            double xOutlineStart = GetHoleGroupDrawingStart(holeGrpColl);
            double xOutlineEnd = GetHoleGroupDrawingEnd(holeGrpColl);
            return xOutlineStart + (xOutlineEnd - xOutlineStart) / 2;
        }

        public double GetHoleGroupDrawingStart(List<HorizontalMemberPayloadDTO.Hole> holeGrpColl)
        {
            double memberLength = payload.length;
            // Picks the leftmost hole after mirroring right-referenced centres. An empty list
            // leaves first null, so callers must pass a non-empty group.
            HorizontalMemberPayloadDTO.Hole first = holeGrpColl.OrderBy(h => h.rightReference ? memberLength - h.center : h.center).FirstOrDefault();
            double center = first.rightReference ? memberLength - first.center : first.center;
            double width = GetHoleDrawingWidth(first);

            // Returns the page x of that hole's left edge, its centre minus half its drawn width.
            return DrawingUtils.GetRelativeLocation(payload, center) * stageLength + stageX - width / 2;
        }

        public double GetHoleGroupDrawingEnd(List<HorizontalMemberPayloadDTO.Hole> holeGrpColl)
        {
            double memberLength = payload.length;
            // Same as GetHoleGroupDrawingStart, but picks the rightmost hole and returns its right
            // edge.
            HorizontalMemberPayloadDTO.Hole last = holeGrpColl.OrderByDescending(h => h.rightReference ? memberLength - h.center : h.center).FirstOrDefault();
            double center = last.rightReference ? memberLength - last.center : last.center;
            double width = GetHoleDrawingWidth(last);
            return DrawingUtils.GetRelativeLocation(payload, center) * stageLength + stageX + width / 2;
        }

        public double GetHoleDrawingWidth(HorizontalMemberPayloadDTO.Hole hole)
        {
            if (hole.shape == HorizontalMemberPayloadDTO.Hole.HoleShapeEnum.Circle)
            {
                // Circles scale with the product depth; the other shapes scale with the member
                // length. Example: 100 wide on a 5000 member over 550 points gives 11. Both have a
                // 6-point minimum.
                return Math.Max(memberRowHeight * hole.Height / Data.ProductDepth(), 6);
            }
            else
            {
                return Math.Max(stageLength * hole.width / Data.Member.horizontalMemberPayload.length, 6);
            }
        }

        private void DrawGroupedHoleRepair(HorizontalMemberPayloadDTO.Hole hole)
        {
            // Draws the outline with its gray repair band first, then each sub-hole with an R
            // label, then the parent hole on top.
            DrawGroupHoleOutline(hole.holeGrpColl, isRepair: true);
            foreach (HorizontalMemberPayloadDTO.Hole subHole in hole.holeGrpColl)
            {
                DrawSingleHoleRepair(subHole, isPartOfGroup: true);
            }
            DrawSingleHoleRepair(hole, isPartOfGroup: true, isMainTag: true);
        }

        private void DrawSpans()
        {
            // total member width
            XRect xRecMember = new XRect(stageX, stageY + stageHeight + 3, stageLength, 0);
            // The total member length is printed centred just below the drawing area, whatever the
            // support layout.
            gfx.DrawString(string.Format(Resources.Web.TOTALHORIZONTALPRODUCTLENGTH, UnitUtils.GetLocation(payload.length, isMetric)), DrawingUtils.drawingFont, XBrushes.Black, xRecMember, XStringFormats.TopCenter);

            // clear spans
            List<DrawingClearSpan> drawingSpans = new List<DrawingClearSpan>();
            // Only visible supports, ordered by start, are used. A fully supported member, or one
            // with none visible, gets no clear spans and so no blocking or strapping.
            List<Support> supports = payload.supportColl.Where(s => s.bVisible).OrderBy(s => s.start).ToList();
            if (Data.Member.horizontalMemberPayload.fullySupported || supports.Count == 0) return;
            Support first = supports.First();
            if (BearingUtils.HasLeftCantilever(supports))
            {
                DrawingClearSpan firstSpan = new DrawingClearSpan()
                {
                    Start = 0,
                    End = DrawingUtils.GetRelativeReferenceLocation(payload, first, false, Support.PositionReferenceEnum.LeftSupportCenterLine) * payload.length,
                    RealLength = first.start
                };
                drawingSpans.Add(firstSpan);
            }

            for (int i = 0; i < supports.Count - 1; ++i)
            {
                // Interior spans index the filtered and sorted supports list used for the loop
                // bound.
                Support current = supports[i];
                Support next = supports[i + 1];
                // Drawing positions come from each support's reference line, but the real length
                // is the clear distance between the supports' faces.
                double start = DrawingUtils.GetRelativeReferenceLocation(payload, current, true, Support.PositionReferenceEnum.RightSupportCenterLine) * payload.length;
                double end = DrawingUtils.GetRelativeReferenceLocation(payload, next, false, Support.PositionReferenceEnum.LeftSupportCenterLine) * payload.length;
                double length = next.start - current.end;
                DrawingClearSpan span = new DrawingClearSpan() { Start = start, End = end, RealLength = length };
                drawingSpans.Add(span);
            }

            Support last = supports.Last();
            if (BearingUtils.HasRightCantilever(supports, payload.length))
            {
                DrawingClearSpan lastSpan = new DrawingClearSpan()
                {
                    Start = DrawingUtils.GetRelativeReferenceLocation(payload, last, true, Support.PositionReferenceEnum.RightSupportCenterLine) * payload.length,
                    End = payload.length,
                    RealLength = payload.length - last.end
                };
                drawingSpans.Add(lastSpan);
            }

            // blockingRowsCount holds the strapping row count and is paired with DrawStrapping;
            // strappingRowsCount holds the blocking count and is paired with DrawBlocking.
            int blockingRowsCount = payload.floorPerformance != null && payload.floorPerformance.strapping != FloorPerformance.StrappingTypeEnum.NoStrapping ? payload.floorPerformance.rowsOfStrapping : 0;
            int strappingRowsCount = payload.floorPerformance != null && payload.floorPerformance.blocking != FloorPerformance.BlockingPlyEnum.NoBlocking ? payload.floorPerformance.rowsOfBlocking : 0;

            DrawBlockingsStrappings(drawingSpans, blockingRowsCount, DrawStrapping);
            DrawBlockingsStrappings(drawingSpans, strappingRowsCount, DrawBlocking);
        }

        private void DrawBlockingsStrappings(List<DrawingClearSpan> spans, int numRows, Action<double> drawingFunc)
        {
            // Nothing is drawn for zero rows or no spans. This also avoids the Max call on an
            // empty list.
            if (numRows == 0 || spans.Count == 0)
            {
                return;
            }

            double offset = 0;
            double maxLength = spans.Max(x => x.RealLength);
            foreach (DrawingClearSpan span in spans)
            {
                offset = span.Start;
                // Each span gets a share of numRows + 1 in proportion to its length, rounded down.
                // The −0.01 stops exact results from rounding up. Example with 2 rows: the longest
                // span gives 2.99 → 2, a half-length span 1.49 → 1, and a third-length span 0.99 →
                // 0.
                int numBlockingPerSpan = (int)((numRows + 1) * (span.RealLength / maxLength) - 0.01);
                // Items split the span's drawing length into numBlockingPerSpan + 1 equal gaps.
                // The positions are in member units and are converted to page x for drawingFunc.
                double looseSpacing = span.Length / (numBlockingPerSpan + 1);
                for (int i = 0; i < numBlockingPerSpan; i++)
                {
                    double blockLocation = offset + (i + 1) * looseSpacing;
                    drawingFunc(stageX + DrawingUtils.GetRelativeLocation(payload, blockLocation) * stageLength);
                }
            }
        }

        private void DrawBlocking(double blockLoc)
        {
            bool twoBlockingPlies = payload.floorPerformance.blocking == FloorPerformance.BlockingPlyEnum.TwoPlies;
            double width = 6;
            double height = memberRowHeight;
            double yRectLocation = dTopMember;
            // A single ply is centred on the location. Two plies move left by a full width, so the
            // pair drawn side by side is centred on it.
            blockLoc -= twoBlockingPlies ? width : width / 2;
            DrawCrossedOutRectangle(blockLoc, yRectLocation, width, height);
            if (twoBlockingPlies)
            {
                DrawCrossedOutRectangle(blockLoc + width, yRectLocation, width, height);
            }
        }

        private void DrawCrossedOutRectangle(double xLoc, double yLoc, double width, double height, XBrush brush = null)
        {
            gfx.DrawRectangle(DrawingUtils.thinBlackPen, brush, xLoc, yLoc, width, height);
            gfx.DrawLine(DrawingUtils.thinBlackPen, xLoc, yLoc, xLoc + width, yLoc + height);
            gfx.DrawLine(DrawingUtils.thinBlackPen, xLoc + width, yLoc, xLoc, yLoc + height);
        }

        private void DrawStrapping(double strapLoc)
        {
            double width = stiffenerWidth;
            double height = 5;
            // A 20 × 5 crossed box hanging just below the member's bottom edge.
            DrawCrossedOutRectangle(strapLoc - width / 2, dTopMember + memberRowHeight, width, height);
        }

        /// <summary>
        /// Returns a fraction of stageLength, not points: 0.01 for walls and 0.02 for every other
        /// type.
        /// </summary>
        private double GetBearingHeightByType(Support support)
        {
            double heightPercent = postPercentHeight;
            if (support.supportType == Support.SupportTypeEnum.WALL)
            {
                heightPercent = wallPercentHeight;
            }
            return heightPercent;
        }

        private void DrawBearings()
        {
            if (payload.fullySupported)
            {
                // A fully supported member gets one gray wall plate as wide as the whole stage,
                // and no span markers or bearing names.
                double yRowPosition = stageY + stageHeight - bearingRowHeightFS;
                double xPosition = 0.5 * stageLength;
                double supportWidth = 1 * stageLength;
                double supportHieght = wallPercentHeight * stageLength;
                DrawWallPlateBearing(xPosition, yRowPosition, supportWidth, supportHieght, XBrushes.Gray);
                return;
            }


            List<Support> supports = payload.supportColl.Where(s => s.bVisible).OrderBy(s => s.start).ToList();
            DrawSpanMarkers(supports);
            double yRowPosition2 = stageY + stageHeight - bearingRowHeight;
            // Yellow bearings mark members that allow bearing analysis; otherwise they are gray.
            XSolidBrush supportColor = Data.Member.allowBearingAnalysis ? XBrushes.Yellow : XBrushes.Gray;
            foreach (Support support in supports)
            {
                double supportWidth = DrawingUtils.GetRelativeSupportWidth(payload, support) * stageLength;
                double capWidth = supportWidth * 2;
                double xPosition = 0;                
                double wallPosition = 0;
                if (BearingUtils.IsStart(support))
                {
                    // A start bearing is placed so its left edge meets the stage's left edge. Its
                    // column cap is 1.5 × the support width, also flush left.
                    xPosition = supportWidth / 2;
                    capWidth = supportWidth * 1.5;
                    wallPosition = capWidth / 2;
                }
                else if (BearingUtils.IsEnd(support, payload.length))
                {
                    // An end bearing mirrors this against the stage's right edge.
                    xPosition = stageLength - supportWidth / 2;
                    capWidth = supportWidth * 1.5;
                    wallPosition = stageLength - capWidth / 2;
                }
                else
                {
                    // An interior bearing is centred on the middle of its start and end, and its
                    // cap (2 × width) is centred there too.
                    xPosition = DrawingUtils.GetRelativeLocation(payload, (support.start + support.end) / 2) * stageLength;
                    wallPosition = xPosition;
                }
                double supportHieght = GetBearingHeightByType(support) * stageLength;
                double yRowSupportPosition = yRowPosition2;
                if(support.notchBevel == Support.NotchBevelEnum.TailBevel && support.notchLocation == Support.SupportConfigurationTypeEnum.Member)
                {
                    // Supports with a tail bevel cut on the member are raised 5 points to meet the
                    // notched underside.
                    yRowSupportPosition -= 5;
                }
                switch (support.supportType)
                {
                    case Support.SupportTypeEnum.WALL:
                        DrawWallPlateBearing(xPosition, yRowSupportPosition, supportWidth, supportHieght, supportColor);
                        break;
                    case Support.SupportTypeEnum.HANGER:
                        // Hangers are drawn against the member's start or end face and ignore
                        // xPosition.
                        DrawHangerBearing(supportWidth, BearingUtils.IsStart(support));
                        break;
                    case Support.SupportTypeEnum.BeamPlate:
                        DrawBeamBearing(xPosition, yRowSupportPosition, supportWidth, supportHieght, supportColor);
                        break;
                    case Support.SupportTypeEnum.POST:
                        DrawPostBearing(xPosition, yRowSupportPosition, supportWidth, supportHieght, supportColor);
                        break;
                    case Support.SupportTypeEnum.COLUMN_CAP:
                        DrawColumnCapBearing(wallPosition, capWidth);
                        DrawPostBearing(xPosition, yRowSupportPosition, supportWidth, supportHieght, supportColor);
                        break;
                }
                // Names use the unraised row position, so they stay aligned whatever the support's
                // offset.
                DrawBearingInfo(xPosition, yRowPosition2, supportWidth, support);
            }
        }

        private void DrawSpanMarkers(List<Support> supports)
        {
            if (supports.Count == 0)
            {
                return;
            }

            Support first = supports.First();
            // When the first support is not at the member start, a dimension runs from the stage
            // start to the support. Its label is the value from GetSpanEndLocation.
            if (!BearingUtils.IsStart(first))
            {
                double xStart = DrawingUtils.GetRelativeReferenceLocation(payload, first, false, Support.PositionReferenceEnum.Start) * stageLength;
                double xEnd = BearingUtils.GetSpanEndLocation(first, false, payload.length);
                bool bDrawSecondMarker = BearingUtils.IsEnd(first, payload.length) || first.positionReference == Support.PositionReferenceEnum.EndSupportCenterLine;
                DrawSpanMarker(0, xStart, xEnd, bDrawSecondMarker);
            }

            for (int i = 0; i < supports.Count - 1; ++i)
            {
                Support current = supports[i];
                double xStart = DrawingUtils.GetRelativeReferenceLocation(payload, current, true, Support.PositionReferenceEnum.Start) * stageLength;
                Support next = supports[i + 1];
                double xEnd = DrawingUtils.GetRelativeReferenceLocation(payload, next, false, Support.PositionReferenceEnum.Start) * stageLength;
                // The line runs between the two supports' reference points, and the label is the
                // difference of their span-end locations.
                double width = BearingUtils.GetSpanEndLocation(next, false, payload.length) - BearingUtils.GetSpanEndLocation(current, true, payload.length);
                // The closing tick is drawn only when the next support is at the member end or is
                // measured to the end support's centreline.
                bool bDrawSecondMarker = BearingUtils.IsEnd(next, payload.length) || next.positionReference == Support.PositionReferenceEnum.EndSupportCenterLine;
                DrawSpanMarker(xStart, xEnd, width, bDrawSecondMarker);
            }

            Support last = supports.Last();
            // A trailing dimension runs from the last support to the stage end and is labelled
            // with the remaining member length.
            if (!BearingUtils.IsEnd(last, payload.length))
            {
                double xStart = DrawingUtils.GetRelativeReferenceLocation(payload, last, true, Support.PositionReferenceEnum.Start) * stageLength ;
                double width = payload.length - BearingUtils.GetSpanEndLocation(last, true, payload.length);
                DrawSpanMarker(xStart, stageLength, width, bDrawSecondMarker: true);
            }
        }

        private void DrawSpanMarker(double dLocation, double dNextLocation, double dSpanWidth, bool bDrawSecondMarker)
        {
            double xPosition = stageX + dLocation;
            double xNextPosition = stageX + dNextLocation;
            // The dimension sits in the bearing row under the post height. Example with
            // stageLength 550: 30 − 11 = 19 above the stage bottom, then 4 lower, so 15 above it.
            double yPosition = stageY + stageHeight - (bearingRowHeight - postPercentHeight * stageLength) + 4;
            gfx.DrawLine(DrawingUtils.thinBlackPen, xPosition, yPosition, xNextPosition, yPosition);
            DrawMarker(xPosition, yPosition);
            if (bDrawSecondMarker)
            {
                DrawMarker(xNextPosition, yPosition);
            }
            // The label is pulled left of the midpoint by 9 (metric) or 13 points, and sits 9
            // points below the line.
            var offset = isMetric ? 9 : 13;
            gfx.DrawString(UnitUtils.GetLocation(dSpanWidth, isMetric), DrawingUtils.smallDrawingFont, XBrushes.Black, (xPosition + xNextPosition) / 2 - offset, yPosition + 9);

        }

        private void DrawMarker(double posX, double posY)
        {
            // A tick 5 up and 3 down through the point, crossed by a short 45° slash.
            gfx.DrawLine(DrawingUtils.thinBlackPen, posX, posY - 5, posX, posY + 3);
            gfx.DrawLine(DrawingUtils.thinBlackPen, posX - 2, posY + 2, posX + 2, posY - 2);
        }

        private void DrawPostBearing(double dLocation, double dY, double dSupportWidth, double dSupportHeight, XSolidBrush color)
        {
            double dLineOffset = 4;
            double xSupportPositon = stageX + dLocation - dSupportWidth / 2;
            double yStart = dY;

            // The right side stops 4 points short and the bottom slopes back down to the left
            // corner. Example: height 11 gives a right side of 7 and a left side of 11.
            double yMid = yStart + dSupportHeight - dLineOffset;
            double yEnd = yStart + dSupportHeight;

            XGraphicsPath path = new XGraphicsPath();
            path.AddLine(xSupportPositon, yStart, xSupportPositon + dSupportWidth, yStart);
            path.AddLine(xSupportPositon + dSupportWidth, yStart, xSupportPositon + dSupportWidth, yMid);
            path.AddLine(xSupportPositon + dSupportWidth, yMid, xSupportPositon, yEnd);
            path.AddLine(xSupportPositon, yEnd, xSupportPositon, yStart);
            path.CloseFigure();
            gfx.DrawPath(DrawingUtils.thinBlackPen, color, path);
        }

        private void DrawHangerBearing(double dSupportWidth, bool bIsStartBearing)
        {
            // A triangle against the member end, inside the member row: a vertical edge on the
            // stage edge and a base reaching one support width inward.
            double dWidthOffset = bIsStartBearing ? dSupportWidth : -dSupportWidth;
            double xMembPos = bIsStartBearing ? stageX : stageX + stageLength;
            double yMembPos = dTopMember + 1;
            double x1 = xMembPos;
            double y1 = yMembPos;
            double y2 = yMembPos + memberRowHeight - 1;
            double x2 = x1;
            double x3 = x1 + dWidthOffset;
            double y3 = y2;
            XGraphicsPath path = new XGraphicsPath();
            path.AddLine(x1, y1, x2, y2);
            path.AddLine(x2, y2, x3, y3);
            path.AddLine(x3, y3, x1, y1);
            path.CloseFigure();
            gfx.DrawPath(DrawingUtils.thinBlackPen, XBrushes.Gray, path);
        }

        

        private void DrawColumnCapBearing(double dLocation, double dSupportWidth)
        {
            double xSupportPos1 = stageX + dLocation - dSupportWidth / 2;
            // The cap covers the lower part of the member row, from 8 points below the top down to
            // the bottom edge.
            double ySupportPos1 = dTopMember + 1 + 7;
            double xSupportPos2 = xSupportPos1;
            double ySupportPos2 = dTopMember + 1 + memberRowHeight - 1;
            double xSupportPos3 = xSupportPos2 + dSupportWidth;
            double ySupportPos3 = ySupportPos2;
            double xSupportPos4 = xSupportPos3;
            double ySupportPos4 = ySupportPos1;
            XGraphicsPath path = new XGraphicsPath();
            path.AddLine(xSupportPos1, ySupportPos1, xSupportPos2, ySupportPos2);
            path.AddLine(xSupportPos2, ySupportPos2, xSupportPos3, ySupportPos3);
            path.AddLine(xSupportPos3, ySupportPos3, xSupportPos4, ySupportPos4);
            path.AddLine(xSupportPos4, ySupportPos4, xSupportPos1, ySupportPos1);
            path.CloseFigure();
            gfx.DrawPath(DrawingUtils.thinBlackPen, XBrushes.Gray, path);
        }

        private void DrawBeamBearing(double dLocation, double dY, double dSupportWidth, double dSupportHeight, XSolidBrush color)
        {
            double xPosition = stageX + dLocation - dSupportWidth / 2;
            double yPosition = dY;
            gfx.DrawRectangle(DrawingUtils.thinBlackPen, color, xPosition, yPosition, dSupportWidth, dSupportHeight);
            // Two vertical lines split the beam rectangle into thirds.
            for (int i = 1; i < 3; ++i)
            {
                double xCrossStart = xPosition + i * (dSupportWidth / 3);
                gfx.DrawLine(DrawingUtils.thinBlackPen, xCrossStart, yPosition, xCrossStart, yPosition + dSupportHeight);
            }
        }

        private void DrawWallPlateBearing(double dLocation, double dY, double dSupportWidth, double dSupportHeight, XSolidBrush color)
        {
            double xPosition = stageX + dLocation - dSupportWidth / 2;
            DrawCrossedOutRectangle(xPosition, dY, dSupportWidth, dSupportHeight, color);
        }

        private void DrawBearingInfo(double dLocation, double dY, double dSupportWidth, Support bearing)
        {
            string strName = bearing.name;
            double width = gfx.MeasureString(strName, DrawingUtils.drawingFont).Width;
            double xPosition = stageX + dLocation;
            // Start names align with the bearing's left edge, end names end at its right edge, and
            // the others are centred on the bearing.
            if (BearingUtils.IsStart(bearing))
            {
                xPosition -= dSupportWidth / 2;
            }
            else if (BearingUtils.IsEnd(bearing, payload.length))
            {
                xPosition += dSupportWidth / 2 - width;
            }
            else
            {
                xPosition -= width / 2;
            }
            gfx.DrawString(strName, DrawingUtils.drawingFont, XBrushes.Black, xPosition, dY + bearingRowHeight + 1);
        }

        /// <summary>
        /// Draws a solid side concentrated load connection
        /// </summary>
        /// <param name="connTag">connection tag</param>
        /// <param name="xStart">left x position</param>
        /// <param name="xEnd">right centered x position</param>
        private void DrawConcentratedSideLoadConnection(string connTag, double xStart, double xEnd)
        {
            // The box reaches 6 points beyond the outermost loads on each side. The coordinates
            // arrive stage-relative and get stageX added next.
            xStart -= 6;
            xEnd += 6;
            double width = xEnd - xStart;
            XBrush brush = new XSolidBrush(XColor.FromArgb(150, 102, 222, 55));
            double height = memberRowHeight - flangeOffset * 2;
            xStart += stageX;
            xEnd += stageX;
            double yStart = dTopMember + flangeOffset;

            gfx.DrawRectangle(brush, xStart, yStart, width, height);

            int holeWidth = 6;
            double holeHeight = height * .6;
            XBrush b1 = new XSolidBrush(XColor.FromArgb(255, 255, 255, 255));
            // A white 6-wide slot at 60% of the box height, 3 points below its top and centred
            // horizontally.
            gfx.DrawRectangle(b1, xStart + width / 2 - 3, yStart + 3, holeWidth, holeHeight);

            XBrush b = new XSolidBrush(XColor.FromArgb(255, 0, 0, 0));

            // Four 1 × 1 dots mark the box's corners.
            gfx.DrawRoundedRectangle(b, new RectangleF((float)xStart + 1, (float)yStart + 2, 1, 1), new Size(1, 1));
            gfx.DrawRoundedRectangle(b, new RectangleF((float)xEnd - 2, (float)yStart + 2, 1, 1), new Size(1, 1));
            gfx.DrawRoundedRectangle(b, new RectangleF((float)xStart + 1, (float)(yStart + height) - 3, 1, 1), new Size(1, 1));
            gfx.DrawRoundedRectangle(b, new RectangleF((float)xEnd - 2, (float)(yStart + height) - 3, 1, 1), new Size(1, 1));

            float centerX = (float)(xStart + width / 2);
            float centerY = (float)(yStart + height / 2);
            gfx.DrawString(connTag, DrawingUtils.smallDrawingFont, b, new PointF(centerX, centerY), XStringFormats.Center);
        }

        private void DrawConcentratedSideLoadConnections()
        {
            List<GenericLoad> concentratedLoads = Data.Member.loadColl.Where(l => l.category == GenericLoadCategory.Static).ToList();
            foreach (SideLoadConnection sc in Data.Member.horizontalMemberPayload.sideLoadConnectionColl)
            {
                // loadTag is a comma-separated list. A block with '+' joins several loads in one
                // box. Example: "3+4,7" draws one box over loads 3 and 4 and another at load 7.
                string[] loadBlocks = sc.loadTag.Split(',');
                for (int i = 0; i < loadBlocks.Length; i++)
                {
                    var block = loadBlocks[i];
                    if (block.Contains('+'))
                    {
                        // If no tag in a '+' block matches, minStart stays at MaxValue and no box
                        // is drawn.
                        double minStart = double.MaxValue;
                        double maxStart = 0;
                        string[] tags = block.Split('+');
                        for (int j = 0; j < tags.Length; j++)
                        {
                            string tag = tags[j];
                            // Tags are matched against the loadID text of static loads only. Tags
                            // with no match are skipped.
                            GenericLoad load = concentratedLoads.FirstOrDefault(x => x.load.loadID.ToString() == tag);
                            if (load != null)
                            {
                                double start = load.load.bReferenceRight ? payload.length - load.load.start : load.load.start;
                                double position = DrawingUtils.GetRelativeLocation(payload, start) * stageLength;
                                minStart = Math.Min(minStart, position);
                                maxStart = Math.Max(maxStart, position);
                            }
                        }
                        if (minStart != double.MaxValue)
                        {
                            DrawConcentratedSideLoadConnection(sc.sideloadconnectionTag, minStart, maxStart);
                        }
                    }
                    else if (!string.IsNullOrEmpty(block))
                    {
                        GenericLoad load = concentratedLoads.FirstOrDefault(x => x.load.loadID.ToString() == block);
                        if (load != null)
                        {
                            double start = load.load.bReferenceRight ? payload.length - load.load.start : load.load.start;
                            double position = DrawingUtils.GetRelativeLocation(payload, start) * stageLength;
                            DrawConcentratedSideLoadConnection(sc.sideloadconnectionTag, position, position);
                        }
                    }
                }
            }
        }

        private void DrawLoads()
        {
            double loadHeight = 2;
            double yLoadPosition = dTopMember;

            // Side load connections are drawn before the load symbols, which then sit over them.
            DrawConcentratedSideLoadConnections(); // needed above and under
            // Rows run in list order, each raised 10 points. Row 0 starts 2 points above the
            // member top.
            foreach (IEnumerable<DrawingLoad> eachRow in LoadsList)
            {
                foreach (DrawingLoad drawingLoad in (List<DrawingLoad>)eachRow)
                {
                    double loadStart = DrawingUtils.GetRelativeLocation(payload, drawingLoad.startLocation) * stageLength;
                    double loadEnd = DrawingUtils.GetRelativeLocation(payload, drawingLoad.endLocation) * stageLength;
                    switch (drawingLoad.type)
                    {
                        case GenericLoadType.PointDownward:
                        case GenericLoadType.PointUpward:
                            DrawingUtils.DrawPointLoad(gfx, DrawingUtils.thinBlackPen, DrawingUtils.smallDrawingFont, 10, loadStart, loadEnd, drawingLoad.tag, drawingLoad.positive, yLoadPosition - loadHeight, stageX, drawingLoad.type == GenericLoadType.PointUpward);
                            break;
                        case GenericLoadType.LineDownward:
                        case GenericLoadType.LineUpward:
                            DrawingUtils.DrawRectangularLoad(gfx, DrawingUtils.thinBlackPen, DrawingUtils.smallDrawingFont, 10, loadStart, loadEnd, drawingLoad.tag, drawingLoad.positive, yLoadPosition - loadHeight, stageX, drawingLoad.type == GenericLoadType.LineUpward);
                            break;
                        case GenericLoadType.TrapeziodalDownward:
                        case GenericLoadType.TrapeziodalUpward:
                            DrawTrapezoidalLoad(drawingLoad, loadStart, loadEnd, yLoadPosition - loadHeight, 10);
                            break;
                        case GenericLoadType.OutOfPlaneDownward:
                        case GenericLoadType.OutOfPlaneForward:
                        case GenericLoadType.OutOfPlaneRearward:
                            // Out-of-plane loads are drawn across the whole stage, whatever their
                            // position.
                            DrawingUtils.DrawHorizontalOutOfPlaneLoad(gfx, DrawingUtils.blackPen, drawingLoad.tag, DrawingUtils.smallDrawingFont, stageX, stageLength, yLoadPosition, memberRowHeight);
                            break;
                    }
                }
                loadHeight += 10;
            }
        }

        private void DrawTrapezoidalLoad(DrawingLoad drawingLoad, double loadStart, double loadEnd, double yPosition, double loadHeight)
        {
            // start holds the largest end magnitude and end holds the largest start magnitude. The
            // larger one is normalised to 1. Example: 200 and 100 give endDrawing2 = 1 and
            // endDrawing1 = 0.5.
            double start = drawingLoad.load.loadComponentColl.Max(l => Math.Abs(l.endValue));
            double end = drawingLoad.load.loadComponentColl.Max(l => Math.Abs(l.startValue));
            double endDrawing2, endDrawing1;
            if (end < start)
            {
                endDrawing2 = 1;
                endDrawing1 = end == 0 ? 0 : end / start;
            }
            else
            {
                endDrawing1 = 1;
                endDrawing2 = start == 0 ? 0 : start / end;
            }

            // Upward loads measured from the left, and downward loads measured from the right,
            // have their two heights swapped.
            if ((drawingLoad.type == GenericLoadType.TrapeziodalUpward && !drawingLoad.load.bReferenceRight) ||
                (drawingLoad.type == GenericLoadType.TrapeziodalDownward && drawingLoad.load.bReferenceRight))
            {
                double temp = endDrawing2;
                endDrawing2 = endDrawing1;
                endDrawing1 = temp;
            }
            DrawingUtils.DrawRectangularLoad(gfx, DrawingUtils.thinBlackPen, DrawingUtils.smallDrawingFont, loadHeight, loadStart, loadEnd, drawingLoad.tag, drawingLoad.positive, yPosition, stageX, false, endDrawing1, endDrawing2);
        }
                

        private void DrawSlope()
        {
            double center = stageX + stageLength / 2;
            int row = 1 + DrawingRowsUnderComponent(center - stiffenerWidth, center + stiffenerWidth);
            // Same row search as UpdateStage, one row above whatever is under the centre window,
            // then lifted another 20 points. Example: row 3 puts y at dTopMember − 52.
            double y = dTopMember - row * 10 - 2;
            y -= stiffenerWidth;
            DrawingUtils.DrawSlope(gfx, stageX + stageLength / 2, y, payload.slope, isMetric, false);
        }

        private int DrawingRowsUnderComponent(double start, double end)
        {
            return DrawingUtils.DrawingRowsUnderSlopeAndLocationAnalysis(start, end, stageLength, payload, LoadsList, StiffenersList, LocationAnalysesList);
        }

        private void DrawNotchBevel()
        {
            // The start support is the one starting at 0, and the end support the one with the
            // greatest end. With a single support both can be the same object.
            Support startSupport = payload.supportColl.FirstOrDefault(x => x.start == 0);
            Support endSupport = payload.supportColl.OrderByDescending(x => x.end).FirstOrDefault();

            Notch startNotch = GetNotchFromBearing(startSupport);
            Notch endNotch = GetNotchFromBearing(endSupport);

            // The start indent is spliced in first. The end splice reads memberContour.Count at
            // its own call, so its indices already include the start's extra points.
            List<XPoint> indentStart = SetContourNotchBevel(startNotch, startSupport);

            List<XPoint> indentEnd = SetContourNotchBevel(endNotch, endSupport);

            // When either end has a visible notch dimension, both ends go through
            // DrawDimensionLines, which returns at once for an end without a notch.
            if ((startSupport != null && startSupport.isNotchDimensionVisible) ||
                (endSupport != null && endSupport.isNotchDimensionVisible))
            {
                double yHeight = dTopMember - 10 - 2;
                DrawDimensionLines(startNotch, startSupport, indentStart, yHeight);
                DrawDimensionLines(endNotch, endSupport, indentEnd, yHeight);
            }
        }

        private Notch GetNotchFromBearing(Support support)
        {
            if (support == null)
            {
                return null;
            }

            if (support.notchBevel == Support.NotchBevelEnum.NB_NONE)
            {
                return null;
            }

            // The support's enums are cast to Notch's by numeric value, so their underlying values
            // must line up.
            return new Notch()
            {
                position = support.start == 0 ? Notch.EnumNotchPosition.LEFT : Notch.EnumNotchPosition.RIGHT,
                notchBevel = (Notch.EnumNotchBevel)support.notchBevel,
                notchLength = support.notchLength,
                notchingHeight = support.notchingHeight,
                notchLocation = (Notch.NotchConfigurationTypeEnum)support.notchLocation,
                heelDepth = support.heelDepth,
                bevelSlope = support.bevelSlope
            };
        }

        private List<XPoint> SetContourNotchBevel(Notch notch, Support support)
        {
            if (notch == null)
            {
                return null;
            }

            // A notch on the member cuts the bottom edge 5 points deep. A notch at the support
            // cuts the top edge 5 points deep.
            bool isOnMember = notch.notchLocation == Notch.NotchConfigurationTypeEnum.Member;
            double offset = 5;
            double yOutRowTopLocation = dTopMember + (isOnMember ? memberRowHeight - offset : 0);
            double yInRowTopLocation = yOutRowTopLocation + offset;

            bool isFront = notch.position == Notch.EnumNotchPosition.LEFT;
            double notchLengthPixels = notchPercentLength * stageLength;
            if (isOnMember)
            {
                // A member notch is as long as the support. A support notch uses the fixed
                // 44-point-style stage fraction.
                notchLengthPixels = DrawingUtils.GetRelativeSupportWidth(payload, support) * stageLength;
            }
            double xOutEdgeStartLocation = stageX + startMemberLocation + (isFront ? 0 : endMemberLocation - startMemberLocation - notchLengthPixels);
            double xOutEdgeEndLocation = stageX + startMemberLocation + (isFront ? notchLengthPixels : endMemberLocation - startMemberLocation);
            List<XPoint> indent = new List<XPoint>();
            int memberContoursCount = memberContour.Count;
            // The contour is top-left, bottom-left, bottom-right, top-right. Member notches
            // replace a bottom corner (index 1 or Count − 2) and support notches a top corner (0
            // or Count − 1).
            int contourEraseElementStart = isOnMember ? isFront ? 1 : memberContoursCount - 2 : isFront ? 0 : memberContoursCount - 1;

            bool isReversed = notch.notchBevel == Notch.EnumNotchBevel.HeelReversedBevel;
            if (isOnMember)
            {
                if (isFront)
                {
                    // These points replace the bottom-left corner so the outline steps up, runs
                    // along the notch, and drops back to the bottom edge.
                    indent.Add(new XPoint(xOutEdgeStartLocation, yOutRowTopLocation));
                    indent.Add(new XPoint(xOutEdgeEndLocation, yOutRowTopLocation));
                    indent.Add(new XPoint(xOutEdgeEndLocation, yOutRowTopLocation + offset));
                }
                else
                {
                    indent.Add(new XPoint(xOutEdgeStartLocation, yInRowTopLocation));
                    indent.Add(new XPoint(xOutEdgeStartLocation, yOutRowTopLocation));
                    indent.Add(new XPoint(xOutEdgeEndLocation, yOutRowTopLocation));
                }
            }
            else
            {
                if (isFront)
                {
                    indent.Add(new XPoint(xOutEdgeEndLocation, yOutRowTopLocation));
                    // A heel reversed bevel drops the vertical step, so the polygon joins the
                    // points with a diagonal instead of a square notch.
                    if (!isReversed)
                    {
                        indent.Add(new XPoint(xOutEdgeEndLocation, yInRowTopLocation));
                    }
                    indent.Add(new XPoint(xOutEdgeStartLocation, yInRowTopLocation));
                }
                else
                {
                    indent.Add(new XPoint(xOutEdgeEndLocation, yInRowTopLocation));
                    if (!isReversed)
                    {
                        indent.Add(new XPoint(xOutEdgeStartLocation, yInRowTopLocation));
                    }
                    indent.Add(new XPoint(xOutEdgeStartLocation, yOutRowTopLocation));
                }
            }

            // Replaces one corner with the indent points in place, keeping the polygon order
            // intact.
            memberContour.RemoveAt(contourEraseElementStart);
            memberContour.InsertRange(contourEraseElementStart, indent);
            return indent;
        }

        private void DrawDimensionLines(Notch notch, Support bearing, List<XPoint> indent, double yLoc)
        {
            if (notch == null)
            {
                return;
            }

            bool isFront = notch.position == Notch.EnumNotchPosition.LEFT;
            bool isReversed = notch.notchBevel == Notch.EnumNotchBevel.HeelReversedBevel;

            XPoint start = indent.First();
            XPoint end = indent.Last();
            if (notch.notchLocation == Notch.NotchConfigurationTypeEnum.Support)
            {
                double xLocationStart = Math.Min(start.X, end.X);
                double xLocationEnd = Math.Max(start.X, end.X);
                // The horizontal dimension goes one row above anything over the notch span,
                // replacing the yLoc passed in.
                int rowsUnderThebearing = 1 + DrawingRowsUnderComponent(xLocationStart, xLocationEnd);
                yLoc = dTopMember - rowsUnderThebearing * 10 - 2;
                gfx.DrawLine(DrawingUtils.thinBlackPen, xLocationStart, yLoc, xLocationEnd, yLoc);
                DrawNotchMarker(start, yLoc);
                DrawNotchMarker(end, yLoc);

                double xOffset = 0;
                // The label is the notch length plus the support length, or just the notch length
                // for a reversed bevel.
                string notchingLength = ConvertNotchDimension(notch.notchLength + (isReversed ? 0 : bearing.supportLength));
                gfx.DrawString(notchingLength, DrawingUtils.smallDrawingFont, XBrushes.Black, (xLocationStart + xLocationEnd) / 2 - xOffset, yLoc-3, XStringFormats.Center);
                
                if (isReversed && bearing.isBevelSlopeIndicatorVisible)
                {
                    // The slope indicator goes 30 points above the dimension. Its sign is flipped
                    // at the member end.
                    DrawingUtils.DrawSlope(gfx, (xLocationStart + xLocationEnd) / 2, yLoc - bearingRowHeight, isFront ? notch.bevelSlope : -notch.bevelSlope, isMetric, true);
                }

            }

            // XPoint is a struct, so these changes affect only the local copies, not the indent
            // list. For a reversed bevel the vertical dimension runs down to the member's bottom
            // edge, showing the heel depth.
            if (isReversed)
            {
                if (isFront)
                {
                    start.X = end.X;
                    start.Y = dTopMember + memberRowHeight;
                }
                else
                {
                    end.X = start.X;
                    end.Y = dTopMember + memberRowHeight;
                }
            }

            // The vertical dimension sits 5 points outside a front notch and 3 points outside an
            // end notch.
            double xLine = isFront ? Math.Min(start.X, end.X) - 5 : Math.Max(start.X, end.X) + 3;
            gfx.DrawLine(DrawingUtils.thinBlackPen, xLine, start.Y, xLine, end.Y);
            DrawNotchMarker(xLine, start);
            DrawNotchMarker(xLine, end);
            DrawNotchLineText(xLine, (start.Y + end.Y) / 2, isFront, isReversed ? notch.heelDepth : notch.notchingHeight);
        }

        private void DrawNotchLineText(double posX, double centerY, bool left, double dimension)
        {
            // The rotation is saved and restored so later drawing uses unrotated coordinates.
            XGraphicsState state = gfx.Save();

            gfx.RotateTransform(-90);
            int x = (int)posX - (left ? 25 : 14);
            string text = ConvertNotchDimension(dimension);
            Rectangle rect = DrawingUtils.RectangleAfterRotation(new Rectangle(x, (int)centerY - 6, 40, 12));
            gfx.DrawString(text, DrawingUtils.smallDrawingFont, XBrushes.Black, rect, XStringFormats.Center);
            gfx.Restore(state);
        }


        private void DrawNotchMarker(double posX, XPoint point)
        {
            double posY = point.Y;
            if (posX < point.X)
            {
                // Extension line from 1 point off the feature to 3 points past the dimension line,
                // plus a slash at the crossing.
                gfx.DrawLine(DrawingUtils.thinBlackPen, posX - 3, posY, point.X - 1, posY);
            }
            else
            {
                gfx.DrawLine(DrawingUtils.thinBlackPen, point.X + 1, posY, posX + 3, posY);
            }
            gfx.DrawLine(DrawingUtils.thinBlackPen, posX - 2, posY + 2, posX + 2, posY - 2);
        }

        private void DrawNotchMarker(XPoint point, double posY)
        {
            double posX = point.X;
            // Vertical extension from just above the feature to 3 points past the horizontal
            // dimension line.
            gfx.DrawLine(DrawingUtils.thinBlackPen, posX, point.Y - 1, point.X, posY - 3);
            gfx.DrawLine(DrawingUtils.thinBlackPen, posX - 2, posY + 2, posX + 2, posY - 2);
        }

        private string ConvertNotchDimension(double length)
        {
            return UnitUtils.ConvertSmallLength(length, isMetric);
        }

        private void DrawMember()
        {
            options = new XPdfFontOptions(PdfFontEncoding.WinAnsi);
            // Corners in order top-left, bottom-left, bottom-right, top-right.
            // SetContourNotchBevel relies on this order for its splice indices.
            memberContour.Add(new XPoint(stageX + startMemberLocation, dTopMember));
            memberContour.Add(new XPoint(stageX + startMemberLocation, dTopMember + memberRowHeight));
            memberContour.Add(new XPoint(stageX + endMemberLocation, dTopMember + memberRowHeight));
            memberContour.Add(new XPoint(stageX + endMemberLocation, dTopMember));
            DrawNotchBevel();

            // Filled only after the notch indents are spliced in, so notches appear as cut-outs.
            gfx.DrawPolygon(DrawingUtils.thinBlackPen, DrawingUtils.woodOrangeFill, memberContour.ToArray(), XFillMode.Alternate);
        }

        private void RedrawMemberOutline() {
            gfx.DrawPolygon(DrawingUtils.thinBlackPen, memberContour.ToArray());
        }

        private void DrawAccessories()
        {
            if (startAccessoryWidth > 0)
            {
                gfx.DrawRectangle(DrawingUtils.thinBlackPen, DrawingUtils.accessoryFill, stageX, dTopMember, startAccessoryWidth, memberRowHeight);
            }
            if (endAccessoryWidth > 0)
            {
                // The end accessory starts where the member ends and fills the rest of the stage.
                gfx.DrawRectangle(DrawingUtils.thinBlackPen, DrawingUtils.accessoryFill, stageX + endMemberLocation, dTopMember, endAccessoryWidth, memberRowHeight);
            }
        }

        private void DrawFlange()
        {
            XBrush brush = new XSolidBrush(XColor.FromArgb(255, 255, 127, 63));
            // Two flangeOffset-high strips along the member's length, one at the top of the member
            // row and one at the bottom.
            gfx.DrawRectangle(brush, stageX + startMemberLocation, dTopMember, endMemberLocation - startMemberLocation, flangeOffset);
            gfx.DrawRectangle(brush, stageX + startMemberLocation, dTopMember + memberRowHeight - flangeOffset, endMemberLocation - startMemberLocation, flangeOffset);
        }

        private void DrawSimpleHipDiagram()
        {
            double frontSlope = QualaRio.Utils.SimpleHipUtils.getFrontSlope(payload.slope, payload.hipAngle);
            double backSlope = QualaRio.Utils.SimpleHipUtils.getBackSlope(payload.slope, payload.hipAngle);
            // Back slope is labelled A and front slope B. The overall beam slope line always
            // passes true as the first argument to GetSlope.
            gfx.DrawString(string.Format(Resources.Language.SLOPE + " A: {0}",
                (UnitUtils.GetSlope(isMetric, false, (float)backSlope, true))), DrawingUtils.drawingFont, XBrushes.Black, stageX + 230, stageY + stageHeight + 34);
            gfx.DrawString(string.Format(Resources.Language.SLOPE + " B: {0}",
                (UnitUtils.GetSlope(isMetric, false, (float)frontSlope, true))), DrawingUtils.drawingFont, XBrushes.Black, stageX + 230, stageY + stageHeight + 44);
            gfx.DrawString(string.Format(Resources.Language.OVERALLBEAMSLOPE + ": {0}",
                (UnitUtils.GetSlope(true, false, (float)payload.hipAngle, false))), DrawingUtils.drawingFont, XBrushes.Black, stageX + 230, stageY + stageHeight + 54);
            // The schema image depends on the simple-hip input type. It is loaded from the
            // assembly directory and disposed after drawing.
            string schemaName = Data.Member.simpleHipInputTypeEnum == MemberPayload.SimpleHipInputTypeEnum.Inner_Raft ? @"\Images\SimpleHipSchemaRedesign.png" : @"\Images\SimpleValleySchema.png";
            using (XImage schemaImage = XImage.FromFile(DocumentUtils.GetAssemblyDirectory() + schemaName))
            {
                gfx.DrawImage(schemaImage, stageX + 370, stageY + stageHeight + 17, 95, 55);
            }
        }

        private void DrawTag(double xLocation, double yLocation, string text)
        {
            // Every tag's leader starts from the member row's vertical middle, 7.5 points below
            // dTopMember.
            double middleYLocation = dTopMember + 7.5;
            DrawingUtils.DrawTag(gfx, DrawingUtils.thinBlackPen, DrawingUtils.xSmallDrawingFont, xLocation, middleYLocation, yLocation, 5, text);
        }
    }
}
