/*
 * Builds the drawing items and label positions for a frame diagram from its members, plywood
 * sheets, openings and joints. Panel items are turned into members, plywood sheets and openings
 * scaled to internal units. Members are then coloured and registered with the main shape, and
 * plywood is clipped to panel profiles. Stud rectangles are built for the horizontal view, and a
 * side view is shifted so its rightmost point lands at a given distance. Circled joint-number
 * labels are created and then placed inside their joints, avoiding the shape and labels placed
 * before them, so CreateInteriorJointLabels must fill _interiorLabels before
 * PositionInteriorJointLabels reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
    /// <summary>
    /// The Diagram class holds all the drawing items created automatically or manually to represent the image.
    /// </summary>
    internal partial class Diagram : ILoggable
    {
        #region Private Methods

        /// <summary>
        /// Adds the appropriate stud based truss polygon object to the <see cref="_horizontalViewDrawingItems"/> based on the type of cut, and the options used.
        /// </summary>
        /// <param name="trussPolygon">The truss polygon object containing member information.</param>
        /// <param name="points">The points collection to add to the DrawingItemXRectangle.</param>
        private void CreateStudinHorizontalView(Member trussPolygon, Vector2Collection points)
        {
            // Each case that draws assigns a new rectangle before it is used, so the null start
            // value is never drawn.
            DrawingItemRectangle polygon = null;

            // Above-opening and below-opening studs have their own options and colours; every
            // other member type, not only full studs, falls to the default case.
            switch (trussPolygon.MemberType)
            {
                case CutMemberType.StudAboveOpening:

                    // When this option is off the case breaks without adding anything, so a hidden
                    // above-opening stud gets no drawing item at all in the horizontal view.
                    if (_options.ShowStudAboveOpening)
                    {
                        polygon = _options.ShowAboveStudX ? new DrawingItemXRectangle() : new DrawingItemRectangle();
                        // Points must be set before the overlap test below, because FindExtremity
                        // reads this polygon's own points.
                        polygon.Points = points;

                        bool wasDrawn = false;

                        // Partner studs only matter when they are drawn too; otherwise wasDrawn
                        // stays false and the stud keeps its own colour.
                        if (_options.ShowStudBelowOpening)
                        {
                            foreach (PolygonContainer pc in _members)
                            {
                                if (pc.Member.MemberType == CutMemberType.StudBelowOpening)
                                {
                                    // Compares the x-range of each below-opening stud in _members
                                    // with the x-range of this new rectangle.
                                    double xLeft1 = pc.Member.GetExtremity(ExtremityType.Leftmost, true).X,
                                        xRight1 = pc.Member.GetExtremity(ExtremityType.Rightmost, true).X,
                                        xLeft = polygon.FindExtremity(ExtremityType.Leftmost).X,
                                        xRight = polygon.FindExtremity(ExtremityType.Rightmost).X;

                                    // Inclusive interval overlap: a rectangle spanning 100..138
                                    // and a stud spanning 138..176 give 100 <= 176 and 138 >= 138,
                                    // so touching edges count as overlapping.
                                    if (xLeft <= xRight1 && xRight >= xLeft1)
                                    {
                                        // The stud has a drawn Stud Below Opening.                                               
                                        wasDrawn = true;
                                        // One overlapping partner is enough to choose the neutral
                                        // fill.
                                        break;
                                    }
                                }
                            }
                        }

                        // We have to check if the stud has a Stud Below Opening that is being drawn, to prevent stacking shapes on top of each other (causing issues with colouring and borders).
                        if (wasDrawn == false)
                        {
                            polygon.UpdateFillColour(_options.AboveStudColour);
                        }
                        else
                        {
                            // With an overlapping partner both rectangles get the same default
                            // vertical fill, so the stacked shapes do not show two different
                            // colours.
                            polygon.UpdateFillColour(_options.DefaultVerticalMemberFill);
                        }

                        // The return skips the break below; the break is only reached when the
                        // stud type is hidden.
                        _horizontalViewDrawingItems.Add(polygon);
                        return;
                    }

                    break;

                case CutMemberType.StudBelowOpening:

                    if (_options.ShowStudBelowOpening)
                    {
                        // Mirrors the above-opening case with the below-stud X option and colour,
                        // and checks against above-opening studs.
                        polygon = _options.ShowBelowStudX ? new DrawingItemXRectangle() : new DrawingItemRectangle();
                        polygon.Points = points;

                        bool wasDrawn = false;

                        if (_options.ShowStudAboveOpening)
                        {
                            foreach (PolygonContainer pc in _members)
                            {
                                if (pc.Member.MemberType == CutMemberType.StudAboveOpening)
                                {
                                    double xLeft1 = pc.Member.GetExtremity(ExtremityType.Leftmost, true).X,
                                        xRight1 = pc.Member.GetExtremity(ExtremityType.Rightmost, true).X,
                                        xLeft = polygon.FindExtremity(ExtremityType.Leftmost).X,
                                        xRight = polygon.FindExtremity(ExtremityType.Rightmost).X;

                                    // Same inclusive x-range overlap test as for above-opening
                                    // studs.
                                    if (xLeft <= xRight1 && xRight >= xLeft1)
                                    {
                                        // The stud has a drawn Stud Above Opening.                                               
                                        wasDrawn = true;
                                        break;
                                    }
                                }
                            }
                        }

                        // We have to check if the stud has a Stud Above Opening that is being drawn, to prevent stacking shapes on top of each other (causing issues with colouring and borders).
                        if (wasDrawn == false)
                        {
                            polygon.UpdateFillColour(_options.BelowStudColour);
                        }
                        else
                        {
                            polygon.UpdateFillColour(_options.DefaultVerticalMemberFill);
                        }

                        _horizontalViewDrawingItems.Add(polygon);
                        return;
                    }

                    break;

                default:

                    // Members in this case are drawn whatever the opening-stud options say; only
                    // the X style and colour come from the full-stud options.
                    polygon = _options.ShowFullStudX ? new DrawingItemXRectangle() : new DrawingItemRectangle();
                    polygon.UpdateFillColour(_options.FullStudColour);
                    polygon.Points = points;
                    _horizontalViewDrawingItems.Add(polygon);

                    break;
            }
        }

        /// <summary>
        /// Generates the vertical view.
        /// </summary>
        /// <param name="distance">The distance.</param>
        private void GenerateVerticalView(double distance)
        {
            // Finds the rightmost extent of the vertical points.
            double maxValue = double.MinValue;

            // Pretend containers are included here, so they affect the translation even though
            // they are not drawn below.
            foreach (PolygonContainer polygonContainer in _members)
            {
                Vector2 extremePoint = polygonContainer.Member.VerticalPoints.FindExtremePoint(ExtremePoint.Rightmost);

                // Despite its name, yValue holds the X coordinate of the rightmost vertical-view
                // point.
                double yValue = extremePoint.X;

                if (yValue > maxValue)
                {
                    maxValue = yValue;
                }
            }

            // Plywood counts toward the rightmost extent even when ShowPlywoodSheet is off.
            foreach (Plywood plywood in _plywoodSheets)
            {
                Vector2 extremePoint = plywood.VerticalPoints.FindExtremePoint(ExtremePoint.Rightmost);

                double yValue = extremePoint.X;

                if (yValue > maxValue)
                {
                    maxValue = yValue;
                }
            }

            // Shifts the view so its rightmost point lands at x = distance: with maxValue 2400 and
            // distance 3000 the offset is (600, 0). With no members and no plywood maxValue stays
            // double.MinValue, but nothing is then translated.
            Vector2 translation = new Vector2(distance - maxValue, 0.0);

            // With no members this block is skipped and only plywood, if any, is drawn.
            if (_members.Count > 0)
            {
                List<Member> membersToRender = new List<Member>();

                foreach (PolygonContainer container in _members)
                {
                    // Pretend containers are kept out of the side view.
                    if (!container.IsPretend)
                    {
                        membersToRender.Add(container.Member);
                    }
                }

                // Returning here when every member is pretend also skips the plywood drawing
                // below.
                if (membersToRender.Count <= 0)
                {
                    return;
                }

                // Sorting by X fixes the order in which members are tested for being hidden and
                // inserted.
                membersToRender.Sort(Member.CompareByX);

                List<Member> verticalMembers = new List<Member>();
                List<Member> horizontalMembers = new List<Member>();
                foreach (Member trussPolygon in membersToRender)
                {
                    // A member needs more than two vertical points to form an area; members that
                    // are neither vertical nor horizontal are left out of the side view.
                    if (trussPolygon.VerticalPoints.Count > 2)
                    {
                        // IsVertical is tested first, so a member that would pass both tests goes
                        // to the vertical list.
                        if (trussPolygon.IsVertical(false))
                        {
                            verticalMembers.Add(trussPolygon);
                        }
                        else if (trussPolygon.IsHorizontal())
                        {
                            horizontalMembers.Add(trussPolygon);
                        }
                    }
                }

                foreach (Member trussMember in verticalMembers)
                {
                    // A vertical member is drawn only if its translated outline is not empty and
                    // not contained in an item already in the vertical view list, so a smaller
                    // rectangle inside a larger one is dropped.
                    if (TryTranslatePolygonPoints(trussMember.VerticalPoints, translation, out Vector2Collection points) &&
                        !IsMemberHidden(points, _verticalViewDrawingItems))
                    {
                        var drawingMember = new DrawingItemRectangle();
                        drawingMember.UpdateFillColour(_options.MemberColour);
                        drawingMember.Points = points;
                        // Inserting at the front leaves the vertical members in reverse of their
                        // sorted X order.
                        _verticalViewDrawingItems.Insert(0, drawingMember);
                    }
                }

                // Horizontal members are walked in reverse sorted order and appended after all
                // vertical members, with no hidden test.
                for (int i = horizontalMembers.Count - 1; i >= 0; i--)
                {
                    Member trussMember = horizontalMembers[i];

                    if (TryTranslatePolygonPoints(trussMember.VerticalPoints, translation, out Vector2Collection points))
                    {
                        DrawingItemRectangle memberDrawing = _options.ShowHorizontalMemberX ? new DrawingItemXRectangle() : new DrawingItemRectangle();
                        memberDrawing.UpdateFillColour(_options.DefaultHorizontalMemberFill);
                        memberDrawing.Points = points;
                        _verticalViewDrawingItems.Add(memberDrawing);
                    }
                }
            }

            if (_options.ShowPlywoodSheet && _plywoodSheets.Count > 0)
            {
                // A copy is sorted so _plywoodSheets keeps its own order.
                var sortedPlywood = new List<Plywood>(_plywoodSheets);
                sortedPlywood.Sort(Plywood.CompareByX);
                var plywoodDrawings = new List<DrawingItem>();

                foreach (Plywood plywoodSheet in sortedPlywood)
                {
                    // Plywood is tested for being hidden only against other plywood drawings, not
                    // against member rectangles.
                    if (TryTranslatePolygonPoints(plywoodSheet.VerticalPoints, translation, out Vector2Collection points) &&
                        !IsMemberHidden(points, plywoodDrawings))
                    {
                        var drawingPlywood = new DrawingItemRectangle();
                        drawingPlywood.UpdateFillColour(_options.MemberColour);
                        drawingPlywood.Points = points;
                        // As with vertical members, plywood ends up in reverse sorted order, and
                        // the whole block is appended after the members.
                        plywoodDrawings.Insert(0, drawingPlywood);
                    }
                }

                _verticalViewDrawingItems.AddRange(plywoodDrawings);
            }
        }

        /// <summary>
        /// Determines whether the <paramref name="memberPoints"/> are completely hidden by any <see cref="DrawingItem"/> in the <paramref name="verticalDrawingItems"/> list.
        /// This allows us to drop a <see cref="DrawingItem"/> if a smaller <see cref="DrawingItem"/> fits inside it.
        /// </summary>
        /// <param name="memberPoints">The member points.</param>
        /// <param name="verticalDrawingItems">The vertical drawing items.</param>
        /// <returns>
        ///   <c>true</c> if [is member hidden] [the specified truss polygon]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsMemberHidden(Vector2Collection memberPoints, List<DrawingItem> verticalDrawingItems)
        {
            // tolerance is only 0.1 so this shouldn't cause too many unintended deletions.
            const double tolerance = 0.1;

            // Takes the bounding box of the candidate from its leftmost, rightmost, top and bottom
            // extreme points.
            double topHiddenMemberTopLeftX = memberPoints.FindExtremePoint(ExtremePoint.Leftmost).X;
            double bottomHiddenMemberBottomRightX = memberPoints.FindExtremePoint(ExtremePoint.Rightmost).X;
            double topHiddenMemberTopLeftY = memberPoints.FindExtremePoint(ExtremePoint.Top).Y;
            double bottomHiddenMemberBottomRightY = memberPoints.FindExtremePoint(ExtremePoint.Bottom).Y;

            foreach (DrawingItem drawingItem in verticalDrawingItems)
            {
                // The same bounding box is taken for each existing item in turn.
                double topDrawingItemTopLeftX = drawingItem.Points.FindExtremePoint(ExtremePoint.Leftmost).X;
                double bottomDrawingItemBottomRightX = drawingItem.Points.FindExtremePoint(ExtremePoint.Rightmost).X;
                double topDrawingItemTopLeftY = drawingItem.Points.FindExtremePoint(ExtremePoint.Top).Y;
                double bottomDrawingItemBottomRightY = drawingItem.Points.FindExtremePoint(ExtremePoint.Bottom).Y;

                // Hidden when none of the candidate's four bounds goes past the item's matching
                // bound by more than the 0.1 tolerance; a candidate box 10..20 by 10..20 inside an
                // item box 0..50 by 0..50 is hidden.
                if (!Tolerance.IsLessThan(topHiddenMemberTopLeftX, topDrawingItemTopLeftX, tolerance) &&
                    !Tolerance.IsGreaterThan(bottomHiddenMemberBottomRightX, bottomDrawingItemBottomRightX, tolerance) &&
                    !Tolerance.IsLessThan(topHiddenMemberTopLeftY, topDrawingItemTopLeftY, tolerance) &&
                    !Tolerance.IsGreaterThan(bottomHiddenMemberBottomRightY, bottomDrawingItemBottomRightY, tolerance))
                {
                    // The first containing item settles it; an empty list returns false.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Attempts to create a new <see cref="Vector2Collection"/> by translating the <paramref name="originalPoints"/>.
        /// If no <see cref="Vector2"/> is in the output range, an empty array will be passed back and it will return <c>false</c>.
        /// </summary>
        /// <param name="originalPoints">The points to be translated.</param>
        /// <param name="offset">The desired offset for translation.</param>
        /// <param name="translatedPoints">The output translated points from <paramref name="originalPoints"/>.</param>
        /// <returns><c>true</c> if points were found in the output; otherwise, <c>false</c>.</returns>
        private bool TryTranslatePolygonPoints(Vector2Collection originalPoints, Vector2 offset, out Vector2Collection translatedPoints)
        {
            // Success depends only on whether the translated collection has any points.
            translatedPoints = originalPoints.TranslateTo(offset);
            return translatedPoints.Count > 0;
        }

        /// <summary>
        /// Processes the panel member information.
        /// </summary>
        /// <param name="panelInfo">The panel information.</param>
        private void ProcessPanelMemberInfo(IPanelItem panelInfo)
        {
            var context = _options.OutputContext;

            PolygonContainer polygonContainer;

            // Both sizes are formatted in the output context's units before being joined.
            string formattedThick = Units.FormatNativeDistance(context, panelInfo.MaterialThick);
            string formattedDepth = Units.FormatNativeDistance(context, panelInfo.MaterialDepth);
            // Joined as thickness x depth under the current UI culture, so formatted values 38 and
            // 90 give "38x90".
            string materialThickDepth = string.Format(System.Globalization.CultureInfo.CurrentUICulture, "{0}x{1}", formattedThick, formattedDepth);

            var scale = Units.CalculateScaleToInternalUnits(context);
            // The Y scale is negated here, so all three outlines of the member are mirrored in Y;
            // the sheet path below keeps the unnegated scale and applies _reverseY to its extents
            // instead.
            scale.Y = -scale.Y;

            polygonContainer = new PolygonContainer();
            polygonContainer.IsPretend = false;
            // The second argument is half the number of XZ outline points, e.g. 4 for an outline
            // of 8 points.
            polygonContainer.Member.InitialisePoints(panelInfo.OutlineXZ.ScaleTo(scale), panelInfo.OutlineXZ.Count / 2);
            polygonContainer.Member.InitialiseHorizontalPoints(panelInfo.OutlineXY.ScaleTo(scale));
            polygonContainer.Member.InitialiseVerticalPoints(panelInfo.OutlineYZ.ScaleTo(scale));
            polygonContainer.Member.IsStacked = false;
            polygonContainer.Member.MasterMemberId = string.Empty;
            polygonContainer.Member.Material = OutputMaterialType.Timber;
            polygonContainer.Member.InitialiseData(scale.X, panelInfo.ExternalLabel, string.Empty, materialThickDepth, panelInfo.InternalLabel, panelInfo.MemberType, 1, 0);
            // The as cast yields null when the panel item does not implement IColouredItem.
            polygonContainer.Member.InitialiseItemColours(panelInfo as IColouredItem, _options);
            polygonContainer.Member.Source = panelInfo;

            // Members added here are the ones ProcessPolygons, GenerateVerticalView and the stud
            // and label code later read.
            _members.Add(polygonContainer);
        }

        /// <summary>
        /// Processes the panel sheet information.
        /// </summary>
        /// <param name="panelInfo">The panel information.</param>
        private void ProcessPanelSheetInfo(IPanelItem panelInfo)
        {
            // Unlike the member path, this scale is not Y-negated.
            var scale = Units.CalculateScaleToInternalUnits(_options.OutputContext);
            Vector2Collection points = panelInfo.OutlineXZ.ScaleTo(scale);

            // No sheets of plywood should be created if there are less than four points since it will be impossible to make a rectangular sheet of plywood.
            if (points.Count >= 4)
            {
                // The rectangle comes from the scaled outline's extents multiplied by _reverseY.
                Rectangle extendedRectangle = (points.Extents * _reverseY);

                Vector2Collection horizontalPoints = panelInfo.OutlineXY.ScaleTo(scale);
                Vector2Collection verticalPoints = panelInfo.OutlineYZ.ScaleTo(scale);

                var plywood = new Plywood(_options.OutputContext);
                plywood.InitialiseHorizontalPoints(horizontalPoints);
                plywood.InitialiseVerticalPoints(verticalPoints);
                plywood.InitialiseData(extendedRectangle, false, BoardSide.BothSides, panelInfo.ExternalLabel, string.Empty, 0);
                plywood.InitialiseNoteFlags(_options.ShowPlywoodLocation, _options.ShowPlywoodWidth, _options.ShowPlywoodDesc);
                plywood.LineColour = _options.PlywoodColour;
                plywood.TextSize = _options.PlywoodTextSize;
                plywood.InternalLabel = panelInfo.InternalLabel;
                plywood.ExternalLabel = panelInfo.ExternalLabel;
                plywood.ShowLabel = _options.ShowPlywoodLabels;
                plywood.BoxLabel = _options.BoxPlywoodLabels;
                plywood.ShowLabelOpaque = _options.ShowPlywoodLabelsOpaque;
                plywood.ShowOrientation = _options.ShowPlywoodOrientation;
                plywood.SheathingOutputStyle = _options.PlywoodOutputStyle;
                plywood.NearSheetPenType = _options.NearSheetLineStyle;
                plywood.FarSheetPenType = _options.FarSheetLineStyle;
                plywood.Source = panelInfo;

                // Duplicate label hiding applies only when labels are shown and the option is on.
                if (_options.ShowPlywoodLabels && _options.HideDuplicatePlywoodLabels)
                {
                    // The set is created once and kept on the field, so a label already seen on an
                    // earlier sheet in this diagram is recognised on later sheets.
                    if (_outputPlywoodLabels == null)
                    {
                        _outputPlywoodLabels = new HashSet<string>();
                    }

                    plywood.CheckIfDuplicateLabel(_outputPlywoodLabels);
                }

                // The sheet is only handed to AddPlywood when the outline had at least four
                // points; shorter outlines are dropped silently.
                AddPlywood(plywood);
            }
        }

        /// <summary>
        /// Processes the panel opening information.
        /// </summary>
        /// <param name="panelInfo">The panel information.</param>
        /// <param name="outlineXYPoints">The outline XY points.</param>
        private void ProcessPanelOpeningInfo(IPanelItem panelInfo, Vector2Collection outlineXYPoints)
        {
            var panelOpening = new PanelOpening();

            // No openings can be created if there are less than four points, since it will be impossible to make a rectangle with less points.
            if (outlineXYPoints.Count >= 4)
            {
                // The point count is checked before scaling, and the opening takes its points from
                // the given XY outline, not from the panel item.
                panelOpening.Points = outlineXYPoints.ScaleTo(Units.CalculateScaleToInternalUnits(_options.OutputContext));

                AddPanelOpening(panelOpening);
            }
        }

        /// <summary>
        /// Chops any plywood that exists past a panel profile.
        /// </summary>
        private void CutPlywoodToPanelProfile()
        {
            // No sheets means nothing to clip, so the member scan is skipped.
            if (_plywoodSheets.Count <= 0)
            {
                return;
            }

            Vector2Collection clippedPoints = null;

            // record all the panel profiles
            var panelProfiles = new List<PolygonContainer>(3);

            foreach (PolygonContainer pc in _members)
            {
                if (pc.Member.MemberType == CutMemberType.PanelProfile)
                {
                    panelProfiles.Add(pc);
                }
            }

            // now check to see if any of these profiles overlap any of the plywood.  If they do, apply the overlap as
            // the truncation profile.
            foreach (Plywood plywood in _plywoodSheets)
            {
                foreach (PolygonContainer pc in panelProfiles)
                {
                    // Each sheet is clipped against the second member line of every panel profile;
                    // a positive result replaces MainPoints, so with several profiles each clip
                    // works on the already clipped outline.
                    if (Legacy.ClipPolygonOnLine(pc.Member.MemberLines[1].Line, plywood.MainPoints, plywood.MainPoints.Count, ref clippedPoints) > 0)
                    {
                        plywood.MainPoints = clippedPoints;
                    }
                }
            }
        }

        /// <summary>
        /// Processes the polygons.
        /// </summary>
        /// <param name="containsWoodMember">if set to <c>true</c> [contains wood member].</param>
        /// <param name="useWallAnnotations">if set to <c>true</c> [use wall annotations].</param>
        private void ProcessPolygons(ref bool containsWoodMember, ref bool useWallAnnotations)
        {
            // Once set to InternalJack this value is never reset, so it holds for every later
            // member in the loop.
            CutMemberType controlMemberType = CutMemberType.Standard;

            foreach (PolygonContainer pc in _members)
            {
                // Members with PartId 100 are handed to AddAccident and skip everything else,
                // including the part count and colouring.
                if (pc.Member.PartId == 100)
                {
                    _mainShape.AddAccident(pc.Member);
                    continue;
                }

                // _numberOfParts ends up as the highest PartId seen, counting pretend members and
                // members later filtered out.
                if (pc.Member.PartId > _numberOfParts)
                {
                    _numberOfParts = pc.Member.PartId;
                }

                // The truss type match ignores case; the "ST" match is ordinal and anywhere in the
                // Id.
                if (string.Compare(_trussType, "VALLEY", StringComparison.OrdinalIgnoreCase) == 0 &&
                    pc.Member.Id.IndexOf("ST", StringComparison.Ordinal) > -1) // if ID contains "ST" then it is a Jack, and it should be treated as CutMemberType.InternalJack
                {
                    controlMemberType = CutMemberType.InternalJack;
                }

                // Pretend members get the hidden colour for fill, line and both highlights and go
                // to the shape as pretend polygons, before the steel check and part filter.
                if (pc.IsPretend)
                {
                    pc.Member.FillColour = _options.HiddenMemberColour;
                    pc.Member.LineColour = _options.HiddenMemberColour;
                    pc.Member.HighlightFillColour = _options.HiddenMemberColour;
                    pc.Member.HighlightLineColour = _options.HiddenMemberColour;
                    _mainShape.AddPretendPolygon(pc.Member);
                    continue;
                }

                // Any steel member sets the flag, even one the part filter skips next; the flag is
                // never cleared here.
                if (pc.Member.Material == OutputMaterialType.Steel)
                {
                    _isUltraspanTruss = true;
                }

                // A _showPartId of 0 shows every part; any other value keeps only members of that
                // part.
                if (_showPartId != 0 && _showPartId != pc.Member.PartId)
                {
                    continue;
                }

                // Wall annotations can only be switched on here, never off.
                if (_options.ShowWallAnnotations && !useWallAnnotations && _showPartId != 0 && controlMemberType == CutMemberType.InternalJack)
                {
                    useWallAnnotations = true;
                }

                // Set for any member that passes the part filter, whatever its material.
                containsWoodMember = true;
                // The three bracing types get their own fill and outline colours, used for both
                // normal and highlight states.
                switch (pc.Member.MemberType)
                {
                    case CutMemberType.ElimPostMemBrace:
                    {
                        pc.Member.FillColour = _options.EliminatorMemberBracingColour;
                        pc.Member.LineColour = _options.EliminatorMemberBracingOutlineColour;
                        pc.Member.HighlightFillColour = _options.EliminatorMemberBracingColour;
                        pc.Member.HighlightLineColour = _options.EliminatorMemberBracingOutlineColour;
                    }

                        break;

                    case CutMemberType.TStiffenerMemberBracing:
                    {
                        pc.Member.FillColour = _options.TStiffenerMemberBracingColour;
                        pc.Member.LineColour = _options.TStiffenerMemberBracingOutlineColour;
                        pc.Member.HighlightFillColour = _options.TStiffenerMemberBracingColour;
                        pc.Member.HighlightLineColour = _options.TStiffenerMemberBracingOutlineColour;
                    }

                        break;

                    case CutMemberType.IStiffenerMemberBracingType:
                    {
                        pc.Member.FillColour = _options.IStiffenerMemberBracingColour;
                        pc.Member.LineColour = _options.IStiffenerMemberBracingOutlineColour;
                        pc.Member.HighlightFillColour = _options.IStiffenerMemberBracingColour;
                        pc.Member.HighlightLineColour = _options.IStiffenerMemberBracingOutlineColour;
                    }

                        break;

                    default:
                    {
                        // Layer ids -1 and 1 take scab colours, which override the normal member
                        // colours.
                        if (pc.Member.LayerId == -1 || pc.Member.LayerId == 1)
                        {
                            // Scabs - Overrides Truss, Raker, Panel color.
                            pc.Member.FillColour = _options.ScabColour;
                            pc.Member.LineColour = _options.ScabOutlineColour;
                            pc.Member.HighlightFillColour = _options.ScabColour;
                            pc.Member.HighlightLineColour = _options.ScabOutlineColour;
                        }
                        else
                        {
                            // Truss, Raker, Panel.
                            pc.Member.FillColour = _options.MemberColour;
                            pc.Member.LineColour = _options.MemberOutlineColour;
                            pc.Member.HighlightFillColour = _options.MemberColour;
                            pc.Member.HighlightLineColour = _options.MemberOutlineColour;
                            // The outline thickness override is applied only to normal members,
                            // not scabs or bracing.
                            pc.Member.OutlineThicknessOverride = _options.MemberOutlineThicknessOverride;

                            // Turbo web overlay settings are copied only for members flagged as
                            // turbo webs.
                            if (pc.Member.IsTurboWeb)
                            {
                                pc.Member.ShowTurboWebOverlay = _options.ShowTurboWebOverlay;
                                pc.Member.TurboWebOverlayFillColour = _options.TurboWebOverlayFillColour;
                                pc.Member.TurboWebOverlayLineColour = _options.TurboWebOverlayOutlineColour;
                            }
                        }

                        break;
                    }
                }

                // Every member that survives the filters is added to the shape with the colours
                // set above.
                _mainShape.AddPolygon(pc.Member);
            }
        }

        /// <summary>
        /// Processes the plywood information.
        /// </summary>
        private void ProcessPlywood()
        {
            // Every sheet is added to the shape, whether or not ShowPlywoodSheet is on.
            foreach (Plywood plywood in _plywoodSheets)
            {
                _mainShape.AddPlywood(plywood);
            }
        }

        /// <summary>
        /// Moves every label of every given dimension back to a zero offset, undoing any earlier
        /// shift.
        /// </summary>
        private static void ResetLabelListOffsets(IEnumerable<Dimension> dimensions)
        {
            foreach (Dimension dim in dimensions)
            {
                foreach (Label label in dim.Labels)
                {
                    label.LabelOffset = Vector2.Origin;
                }
            }
        }

        /// <summary>
        /// Creates one circled joint-number label per plated joint, filling _interiorLabels for
        /// PositionInteriorJointLabels.
        /// </summary>
        private void CreateInteriorJointLabels()
        {
            // Add interior labels for all plated joints.
            var labelTypeId = new Guid("DC9B11C1-258A-4C97-B4C8-387ACC1CF5F8");

            foreach (Joint joint in _mainShape.Joints)
            {
                var olj = joint.IsBearingJoint; // Save off the bearing flag before looking up the joint member.
                // Joints with no member found get no label.
                if (!_mainShape.TryFindJointMember(joint.Id, out string memberId, out CutMemberType cutMemberType, out Member member))
                {
                    continue;
                }

                // Every label here shares the same fixed label type id.
                var label = new Label(labelTypeId, _options.PointStyleDefaults)
                {
                    IsInterior = true,
                    MemberId = memberId,
                    Member = member,
                    JointId = joint.Id,
                };

                // Setting the original label position.
                label.UpdateOriginalLabelPosition(joint.Centre);

                // Only the joint number is shown, circled and with no box; plate name, size and
                // angle are turned off.
                label.DisplayPlateName = false;
                label.IsPlateAngleVisible = false;
                label.DisplayPlateSize = false;
                label.DisplayJointNumber = true;
                label.OrientationStyle = _options.PlateOrientationStyle;
                label.PlateLabelLayoutMode = _options.PlateLabelLayoutMode;
                label.FontName = _options.StandardFont;
                label.TextWeight = _options.InteriorJointLabelFontWeight;
                label.TextSize = _options.InteriorJointLabelFontSize;
                label.UseOpaqueBackground = _options.ShowPlateLabelOpaque;
                label.CircleValues = true;
                label.DrawBoxStatus = false;
                label.IsBearingJoint = olj;

                // The label is added only if some plate sits on this joint, and the break adds it
                // just once even when several plates match.
                foreach (Plate plate in _plates)
                {
                    if (plate.JointId != joint.Id)
                    {
                        continue;
                    }

                    label.IsPlated = true;

                    _interiorLabels.Add(label);
                    break;
                }
            }
        }

        /// <summary>
        /// Positions the interior joint labels.
        /// Splice joint labels are offset from the member centre line first; the remaining labels are then placed
        /// between the joint's members at the closest position that does not collide with the shape or already placed labels.
        /// </summary>
        /// <param name="output">The output.</param>
        private void PositionInteriorJointLabels(OutputContext output)
        {
            // Holds every label placed so far, so later labels are tested against them for
            // collisions.
            var jointLabelsToAvoid = new List<Label>();

            // The first pass places only splice joint labels.
            foreach (Label label in _interiorLabels)
            {
                Joint joint = _mainShape.FindJoint(label.JointId);
                if (joint == null || joint.Style != JointType.Splice)
                {
                    continue;
                }

                Vector2 jointPoint = joint.Centre;
                // Recalculating first makes Radius current before it is used in the offset.
                label.RecalculateLabel(output);

                // The offset is measured from the joint's first polygon only.
                Member member = joint.Polygons[0];

                var memberCentre = new LineEquation2();
                // The centre line lies halfway between the member's two member lines.
                Legacy.CalcLineDivision(ref memberCentre, member.MemberLines[0].Line, member.MemberLines[1].Line, 0.5);
                // Standard members start at -1 and others at +1, and the sign flips again for
                // non-vertical members, so a horizontal Standard member ends at +1.
                double offsetDirection = 1;
                if (member.MemberType == CutMemberType.Standard)
                {
                    offsetDirection = -1;
                }

                if (!member.IsVertical(false))
                {
                    offsetDirection *= -1;
                }

                // The offset is half the depth plus 1.15 radii: depth 90 and radius 20 give 45 +
                // 23 = 68, then times the sign.
                double memberCentreOffset = offsetDirection * ((member.Depth / 2.0) + (1.15 * label.Radius));

                // Offset the member line by the radius value, and then move the label to the jointcentre.
                var centreLineOffset = new LineEquation2();
                Legacy.CalcLineAbove(ref centreLineOffset, memberCentre, memberCentreOffset);

                var circleLine = new LineEquation2();
                // Drops a perpendicular from the joint centre onto the offset line, so the label
                // sits level with the joint.
                Legacy.CalcLinePerpPoint(ref circleLine, centreLineOffset, jointPoint);

                // If the lines do not meet, the label is not moved here, is not added to the avoid
                // list, and is also skipped by the second pass.
                if (Legacy.IntersectLines(ref jointPoint, circleLine, centreLineOffset))
                {
                    label.LabelPosition = jointPoint;
                    label.RecalculateLabel(output);
                    jointLabelsToAvoid.Add(label);
                }
            }

            // The second pass places every non-splice label that has a member.
            foreach (Label label in _interiorLabels)
            {
                // Recalculated so the radius reflects the current label text.
                label.RecalculateLabel(output);
                var radius = label.Radius;

                // if the joint cannot be found then it is not interior.
                Joint joint = _mainShape.FindJoint(label.JointId);
                if (joint == null || joint.Style == JointType.Splice || label.Member == null)
                {
                    continue;
                }

                Vector2 jointPoint = joint.Centre;

                Member memberToLabel = label.Member;
                var centre = new LineEquation2();
                Legacy.CalcLineDivision(ref centre, memberToLabel.MemberLines[0].Line, memberToLabel.MemberLines[1].Line, 0.5);

                var circleLine = new LineEquation2();
                Legacy.CalcLinePerpPoint(ref circleLine, centre, jointPoint);
                // Projects the joint centre onto the labelled member's centre line; distances
                // below are measured from this projected point.
                Legacy.IntersectLines(ref jointPoint, circleLine, centre);

                // get the members that this point is interior on, and sort them by angle.
                // Note this does not include the member for the label, since we have not re-positioned this label yet.
                var members = new List<Member>(joint.Polygons);
                // Only the first occurrence of the labelled member is removed.
                var membersCount = members.Count;
                for (var i = 0; i < membersCount; i++)
                {
                    if (members[i] == memberToLabel)
                    {
                        members.RemoveAt(i);
                        break;
                    }
                }

                // Sorting by angle and putting the labelled member at both ends makes consecutive
                // pairs walk round the joint: labelled M with others A and B gives M, A, B, M and
                // pairs (M,A), (A,B), (B,M).
                members.Sort(Member.CompareByAngle);
                members.Insert(0, memberToLabel);
                members.Add(memberToLabel);
                // The direction is passed by ref so each pair starts from the sign the previous
                // pair ended with.
                var labelDirection = 1;
                // h holds the smallest accepted distance so far.
                var h = double.MaxValue;
                var bIsValid = false;
                Vector2 edgePoint = joint.Centre, centrePoint = joint.Centre;

                membersCount = members.Count - 1;
                for (var i = 0; i < membersCount; i++)
                {
                    // The candidate sits 1.15 radii plus half depth away from both members of the
                    // pair; pairs with no intersection are skipped.
                    if (!CalculateInteriorLabelPosition(members[i], members[i + 1], 1.15 * radius, out centrePoint, ref labelDirection))
                    {
                        continue;
                    }

                    var distance = Legacy.GetDistPointPoint(centrePoint, jointPoint);

                    // The closest candidate that hits neither the shape nor any placed label wins.
                    if (distance < h && !CollisionCheckInteriorLabel(_mainShape, jointLabelsToAvoid, centrePoint, radius))
                    {
                        // find the point between i and i+1 that is closest to the joint point with a valid label.
                        h = distance;
                        edgePoint = centrePoint;
                        bIsValid = true;
                        continue;
                    }

                    // find the first valid label position (in the case where the angle is 180)
                    if (Tolerance.IsNearEqual(distance, h, 0.0001) & bIsValid)
                    {
                        edgePoint = centrePoint;
                    }
                }

                // With no valid candidate the label falls back to the centre point from the last
                // pair tried.
                if (!bIsValid)
                {
                    edgePoint = centrePoint;
                }

                label.LabelPosition = edgePoint;
                label.RecalculateLabel(output);
                // Once placed, this label becomes an obstacle for the labels placed after it.
                jointLabelsToAvoid.Add(label);
            }
        }

        /// <summary>
        /// Finds a label centre between two members by offsetting each centre line by offset plus
        /// half that member's depth and intersecting the two offset lines; false and the origin
        /// when either centre line or the intersection cannot be found.
        /// </summary>
        private bool CalculateInteriorLabelPosition(Member firstMember, Member secondMember, double offset, out Vector2 centrePoint, ref int offsetDirection)
        {
            // find the angle of the member (based on the centre line).
            if (!TryGetCentreLine(firstMember, out LineEquation2 line) ||
                !TryGetCentreLine(secondMember, out LineEquation2 secondLine))
            {
                centrePoint = Vector2.Origin;
                return false;
            }

            var member1OffsetDirection = 1;
            var member2OffsetDirection = 1;

            double angle1 = Legacy.GetLineAngle(line),
                angle2 = Legacy.GetLineAngle(secondLine);
            // Standard members always offset at -1 and external jacks at +1; any other first
            // member takes the opposite of the incoming direction.
            if (firstMember.MemberType == CutMemberType.Standard)
            {
                member1OffsetDirection = -1;
            }
            else if (firstMember.MemberType == CutMemberType.ExternalJack)
            {
                member1OffsetDirection = 1;
            }
            else
            {
                member1OffsetDirection = -1 * offsetDirection;
            }

            // The second member follows the same Standard and external jack rules; otherwise it
            // keeps the first member's sign when angle1 > 0 and angle2 < 0, and takes the opposite
            // sign in every other case.
            if (secondMember.MemberType == CutMemberType.Standard)
            {
                member2OffsetDirection = -1;
            }
            else if (secondMember.MemberType == CutMemberType.ExternalJack)
            {
                member2OffsetDirection = 1;
            }
            else if (angle1 > 0 && angle2 < 0)
            {
                member2OffsetDirection = member1OffsetDirection;
            }
            else
            {
                member2OffsetDirection = -member1OffsetDirection;
            }

            // The sign is stored before the horizontal flips below, so the next pair, whose first
            // member is this one, starts from the unflipped value.
            offsetDirection = member2OffsetDirection;

            // flip the direction if the member is horizontal.
            if (!firstMember.IsVertical(false))
            {
                member1OffsetDirection *= -1;
            }

            if (!secondMember.IsVertical(false))
            {
                member2OffsetDirection *= -1;
            }

            // apply the move and get the centre point location.
            double distance = member1OffsetDirection * (offset + (firstMember.Depth / 2.0));
            var lineOffset = new LineEquation2();
            Legacy.CalcLineAbove(ref lineOffset, line, distance);

            distance = member2OffsetDirection * (offset + (secondMember.Depth / 2.0));
            var lineOffset2 = new LineEquation2();
            Legacy.CalcLineAbove(ref lineOffset2, secondLine, distance);

            var intersectionPoint = new Vector2();
            // Parallel offset lines never meet, so such a pair gives no position.
            if (Legacy.IntersectLines(ref intersectionPoint, lineOffset, lineOffset2))
            {
                centrePoint = intersectionPoint;
                return true;
            }

            centrePoint = Vector2.Origin;
            return false;
        }

        /// <summary>
        /// Builds the line halfway across a member's depth, returning false only for a stacked
        /// member with no point off its top line.
        /// </summary>
        private bool TryGetCentreLine(Member member, out LineEquation2 centreLine)
        {
            centreLine = new LineEquation2();
            LineEquation2 topLine = member.MemberLines[0].Line;
            var randomLine = new LineEquation2();
            // Stacked members use the first point more than 0.1 off the top line to build a
            // parallel line, then take the line halfway between the two.
            if (member.MemberType == CutMemberType.StackedMember)
            {
                foreach (Vector2 p in member.Points)
                {
                    if (!Legacy.IsPointOnLine(p, topLine, 0.1))
                    {
                        Legacy.CalcLineParallelPoint(ref randomLine, topLine, p);
                        Legacy.CalcLineDivision(ref centreLine, topLine, randomLine, 0.5);
                        return true;
                    }
                }

                // Every point lay on the top line, so no depth can be measured and the line is
                // left empty.
                centreLine = new LineEquation2();
                return false;
            }

            // Other members use the line halfway between their first two member lines.
            Legacy.CalcLineDivision(ref centreLine, topLine, member.MemberLines[1].Line, 0.5);
            return true;
        }

        /// <summary>
        /// Returns true when a circle at the given centre and radius hits the shape or any given
        /// label.
        /// </summary>
        private bool CollisionCheckInteriorLabel(Shape shape, List<Label> labels, Vector2 centrePoint, double radius)
        {
            // returns true if a collision is found.
            if (CollisionChecker.ShapeAgainstCircle(shape, centrePoint, radius))
            {
                return true;
            }

            // The shape is checked first; with an empty label list only the shape test counts.
            return labels.Any(label => CollisionChecker.LabelAgainstCircle(label, centrePoint, radius));
        }

        /// <summary>
        /// Resets any label offsets present in Dimensions.
        /// </summary>
        private void ResetLabelOffsets()
        {
            // Clears offsets on all six dimension lists: raked, horizontal, truncated-area and
            // internal.
            ResetLabelListOffsets(_topRakedDimensions);
            ResetLabelListOffsets(_bottomRakedDimensions);
            ResetLabelListOffsets(_bottomHorizontalDimensions);
            ResetLabelListOffsets(_topHorizontalDimensions);
            ResetLabelListOffsets(_topTruncatedAreaDimensions);
            ResetLabelListOffsets(_internalDimensions);
        }

        /// <summary>
        /// Reset the stacked collision checks on all dimensions.
        /// </summary>
        private void ResetStackedCollisionAvoidance()
        {
            // Only the top horizontal, top truncated-area and bottom horizontal dimensions are
            // reset; raked and internal ones are left as they are.
            ResetStackedCollisionAvoidance(_topHorizontalDimensions);
            ResetStackedCollisionAvoidance(_topTruncatedAreaDimensions);
            ResetStackedCollisionAvoidance(_bottomHorizontalDimensions);
        }

        /// <summary>
        /// Reset the stacked collision checks on all dimensions in the collection.
        /// </summary>
        /// <param name="dimensions"></param>
        private static void ResetStackedCollisionAvoidance(IEnumerable<Dimension> dimensions)
        {
            foreach (Dimension dim in dimensions)
            {
                // Each dimension resets its own stacked collision state.
                dim.ResetStackedCollisionAvoidance();
            }
        }

        #endregion
    }
}
