/*
 * Turns the configured dimension options into validated dimensions and adds them to the diagram.
 * AddDimensions first finds the truncated-area bounds and decides which hangers show on the
 * elevation. It then builds one Dimension per option set and passes it through the post-processing
 * passes, which may split it into several dimensions or drop it. GenerateDimension validates each
 * result, and option sets that produce nothing are recorded as unused. The file also reads panel
 * items into member and opening data, resets diagram and scaling state, applies member-text
 * offsets, and provides cloning and plate-visibility helpers.
 */
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.MathHelper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal partial class Diagram : ILoggable
    {

        #region Methods

        /// <summary>
        /// Handles each DimensionOptions entry in turn: orientation and end style are remapped,
        /// points are added, tick lengths applied, the dimension is post-processed, and every
        /// resulting dimension goes to GenerateDimension. The truncated-area bounds and hanger
        /// visibility are computed once, before any points are added.
        /// </summary>
        private void AddDimensions()
        {
            // The bounds are kept in fields because IsDimensionInsideTruncatedArea reads them
            // later for MaximumJackLength dimensions.
            _isTruncatedAreaAvailable = TryFindTruncatedAreaStartExtremities(out _startLeftTruncatedArea,
                out _startRightTruncatedArea);
            CalculateHangerVisibility();
            foreach (DimensionOptions dimensionSettings in _options.Dimensions)
            {
                EndStyle dimensionEndStyle;
                // The TopExternal orientation passed here is only provisional; the remapped
                // orientation replaces it further down.
                Dimension dimension = CreateDimension(dimensionSettings, DimensionOrientation.TopExternal);
                bool combineSettingsValue = dimensionSettings.Combine;
                double topTickLength = dimensionSettings.TopTickLength;
                double bottomTickLength = dimensionSettings.BottomTickLength;
                // The global text distance is only a fallback; a distance the dimension already
                // carries is kept.
                if (!dimension.HasOwnTextDistance)
                {
                    dimension.TextDistance = _options.DimTextDistance;
                }
                dimension.Priority = dimensionSettings.Priority;

                DimensionOrientation dimOrientation = dimensionSettings.Orientation;
                // While the symmetric enlargement is shown, a Top dimension is moved to Bottom.
                if (ShowSymmetricEnlargement() && dimOrientation == DimensionOrientation.Top)
                {
                    dimOrientation = DimensionOrientation.Bottom;
                }

                // HorizontalSpecial is never kept as an orientation: it becomes BottomExternal,
                // and the special-bottom-panel flag is set instead.
                if (dimOrientation == DimensionOrientation.HorizontalSpecial)
                {
                    dimOrientation = DimensionOrientation.BottomExternal;
                    dimension.IsSpecialBottomPanel = true;
                }
                dimension.Orientation = dimOrientation;

                dimensionEndStyle = dimensionSettings.EndStyle;
                // External means the option does not override the end style, so the style the
                // dimension was created with stays.
                if (dimensionEndStyle != EndStyle.External)
                {
                    dimension.EndStyle = dimensionSettings.EndStyle;
                }
                dimension.Apex = _apex;
                dimension.LowerApex = _lowerApex;

                dimension.JigRef = _mainShape.JigReference;

                foreach (DimensionPointOptions dimensionInfo in dimensionSettings.Points)
                {
                    // SetBackAll points are only added when jig extra data is supported; every
                    // other distance style is always added.
                    if (dimensionInfo.DistanceStyle != DistanceStyle.SetBackAll || _isJigExtraDataSupported)
                    {
                        DimensionAddPoints(dimension, dimensionSettings, dimensionInfo);
                    }
                }
                // A negative tick length leaves the dimension's own length unchanged. Zero counts
                // as a real value and is applied.
                if (topTickLength >= 0)
                {
                    dimension.UpdateTickLengthTop(topTickLength);
                }
                if (bottomTickLength >= 0)
                {
                    dimension.SetTickLengthBottom(bottomTickLength);
                }

                // This returns either the original dimension alone, several split dimensions, or
                // an empty list when a pass claims the dimension but yields nothing.
                IList<Dimension> dimensions = PostProcessInternalDimension(dimension, dimensionSettings);
                int notAddedDimensionCounter = 0;
                foreach (Dimension singleDimension in dimensions)
                {
                    if (!GenerateDimension(singleDimension, combineSettingsValue))
                    {
                        notAddedDimensionCounter++;
                    }
                }
                // The option set is recorded as unused when none of its dimensions were added. An
                // empty list also qualifies, since 0 equals 0. Nothing is recorded when the unused
                // list is null.
                if (notAddedDimensionCounter == dimensions.Count && _unusedDimensions != null)
                {
                    _unusedDimensions.Add(new UnusedDimension(dimensionSettings));
                }
            }
        }

        /// <summary>
        /// Sets ShowOnElevation for every hanger. All flags start at the AlwaysShowAllHangers
        /// value. If that option is off, each dimension point that targets hangers switches on the
        /// hangers it selects. If no dimension targets hangers at all, every hanger is shown.
        /// </summary>
        private void CalculateHangerVisibility()
        {
            // Indices for which TryFindHanger finds nothing are skipped.
            for (int hangerIndex = 0; hangerIndex < _hangerData.Size; hangerIndex++)
            {
                Hanger hanger = null;
                if (_hangerData.TryFindHanger(hangerIndex, out hanger))
                {
                    hanger.ShowOnElevation = _options.AlwaysShowAllHangers;
                }
            }

            if (!_options.AlwaysShowAllHangers)
            {
                bool hasHangers = false;
                foreach (DimensionOptions d in _options.Dimensions)
                {
                    foreach (DimensionPointOptions dimensionInfo in d.Points)
                    {
                        if (dimensionInfo.PointId == FramePoint.Hanger)
                        {
                            hasHangers = true;
                            // Called once per hanger point of each dimension. Because the overload
                            // only ORs flags in, a hanger selected by any dimension stays visible.
                            CalculateHangerVisibility(d, dimensionInfo);
                        }
                    }
                }
                if (!hasHangers)
                {
                    for (int hangerIndex = 0; hangerIndex < _hangerData.Size; hangerIndex++)
                    {
                        Hanger hanger = null;
                        if (_hangerData.TryFindHanger(hangerIndex, out hanger))
                        {
                            hanger.ShowOnElevation = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies one hanger dimension point's selection to the hangers. HangerSelection defaults
        /// to Both.
        /// </summary>
        private void CalculateHangerVisibility(DimensionOptions dimensionSettings
            , DimensionPointOptions dimensionInfo)
        {
            DimensionOrientation orientation = dimensionSettings.Orientation;
            HangerSelection hangerSelection = dimensionInfo.PointOptions
                .GetEnumPropertyValue<HangerSelection>("HangerSelection", HangerSelection.Both);

            HangerType hangerType = HangerType.Unspecified;
            // The hanger type is only read for a face selection. With Both it stays Unspecified,
            // so every type matches.
            if (hangerSelection != HangerSelection.Both)
            {
                hangerType = dimensionInfo.PointOptions.GetEnumPropertyValue<HangerType>("HangerType", HangerType.Unspecified);
            }
            for (int hangerIndex = 0; hangerIndex < _hangerData.Size; hangerIndex++)
            {
                Hanger hanger = null;
                if (_hangerData.TryFindHanger(hangerIndex, out hanger)
                    && ConsiderHanger(hanger, orientation, hangerSelection))
                {
                    // OR-ing keeps visibility that an earlier dimension already granted.
                    hanger.ShowOnElevation |= IsHangerSelected(hanger, hangerSelection, hangerType);
                }
            }
        }

        /// <summary>
        /// Decides whether a hanger is eligible for a hanger point at all. Hold-downs never are.
        /// With Both, only hangers on the dimension's side qualify: top hangers for TopExternal,
        /// non-top hangers for BottomExternal, none for other orientations. With a face selection,
        /// every non-hold-down hanger qualifies whatever the orientation.
        /// </summary>
        private bool ConsiderHanger(Hanger hanger, DimensionOrientation orientation, HangerSelection hangerSelection)
        {
            if (hanger.IsHoldDown)
            {
                return false;
            }
            return hangerSelection != HangerSelection.Both || ((orientation == DimensionOrientation.TopExternal && hanger.IsTopHanger) || (orientation == DimensionOrientation.BottomExternal && !hanger.IsTopHanger));
        }

        /// <summary>
        /// A hanger is selected only when both its type and its face match. Unspecified or any
        /// other unlisted type matches all hangers, and Both matches any face.
        /// </summary>
        private static bool IsHangerSelected(Hanger hanger, HangerSelection hangerSelection, HangerType hangerType)
        {
            bool hangerTypeMatch;
            switch (hangerType)
            {
                case HangerType.FactoryFitted:
                    hangerTypeMatch = hanger.IsFactoryFitted;
                    break;
                case HangerType.Standard:
                    hangerTypeMatch = hanger.IsStandard;
                    break;
                case HangerType.Nail:
                    hangerTypeMatch = hanger.IsNail;
                    break;
                case HangerType.Embed:
                    // Embed is judged negatively, as neither factory fitted nor standard, so a
                    // nail hanger that is neither also counts as embed.
                    hangerTypeMatch = !hanger.IsFactoryFitted && !hanger.IsStandard;
                    break;
                default:
                    hangerTypeMatch = true;
                    break;
            }

            bool hangerSelectionMatch;
            switch (hangerSelection)
            {
                case HangerSelection.LeftFace:
                    // LeftFace means a physical hanger on the back face, and RightFace a physical
                    // hanger not on it. Non-physical hangers match neither face.
                    hangerSelectionMatch = hanger.IsPhysicalHanger && hanger.IsOnBackFace;
                    break;
                case HangerSelection.RightFace:
                    hangerSelectionMatch = hanger.IsPhysicalHanger && !hanger.IsOnBackFace;
                    break;
                default:
                    hangerSelectionMatch = true;
                    break;
            }

            return hangerTypeMatch && hangerSelectionMatch;
        }
        /// <summary>
        /// Runs five passes in a fixed order on the same original dimension and collects whatever
        /// each produces. Passes mutate the original. When the frame-point pass splits a dimension
        /// it clears the original's points, so the later passes then see an empty point list and
        /// the beam-pocket passes cannot fire.
        /// </summary>
        private IList<Dimension> PostProcessInternalDimension(Dimension originalDimension
            , DimensionOptions dimensionSettings)
        {
            IList<Dimension> postProcessedDimensions;
            List<Dimension> result = new List<Dimension>();
            bool processed = PostProcessDimensionByFramePoint(originalDimension, dimensionSettings
                , FramePoint.SetbackTopChord, out postProcessedDimensions);
            result.AddRange(postProcessedDimensions);
            processed |= PostProcessDimensionByFramePoint(originalDimension, dimensionSettings
                , FramePoint.SetbackBottomChord, out postProcessedDimensions);
            result.AddRange(postProcessedDimensions);
            processed |= PostProcessSetbackDimension(originalDimension, dimensionSettings, out postProcessedDimensions);
            result.AddRange(postProcessedDimensions);
            processed |= PostProcessBeamPocketWidthDimension(originalDimension, dimensionSettings, out postProcessedDimensions);
            result.AddRange(postProcessedDimensions);
            processed |= PostProcessBeamPocketHeightDimension(originalDimension, dimensionSettings, out postProcessedDimensions);
            result.AddRange(postProcessedDimensions);

            // When no pass claims the dimension it is returned unchanged. A pass that claims it
            // without producing output, such as a failed true-setback check, leaves the result
            // empty and so drops the dimension.
            if (!processed)
            {
                return new Dimension[] { originalDimension };
            }
            return result;
        }

        /// <summary>
        /// Fires when the dimension has at least two points and its first point is a beam pocket.
        /// Exactly two points keep the original dimension. More points are paired in order, so five
        /// points give the pairs (0,1) and (2,3), and the unpaired fifth point is dropped.
        /// </summary>
        private bool PostProcessBeamPocketWidthDimension(Dimension originalDimension
            , DimensionOptions dimensionSettings, out IList<Dimension> availableDimensions)
        {
            availableDimensions = new List<Dimension>();
            if (originalDimension.Points.Count >= 2 && originalDimension.Points[0].SelectedPoint == FramePoint.BeamPocket)
            {
                if (originalDimension.Points.Count == 2)
                {
                    availableDimensions.Add(originalDimension);
                }
                else
                {
                    for (int j = 0; j + 1 < originalDimension.Points.Count; j += 2)
                    {
                        // Each clone keeps the original's settings, but its point list is replaced
                        // by the current pair.
                        Dimension newDimension = (Dimension)originalDimension.Clone();
                        newDimension.Points.Clear();
                        newDimension.Points.Add(originalDimension.Points[j]);
                        newDimension.Points.Add(originalDimension.Points[j + 1]);
                        availableDimensions.Add(newDimension);
                    }
                }
            }
            return availableDimensions.Count > 0;
        }

        /// <summary>
        /// Same pairing as the width pass, triggered by a beam-pocket-height first point.
        /// </summary>
        private bool PostProcessBeamPocketHeightDimension(Dimension originalDimension
            , DimensionOptions dimensionSettings, out IList<Dimension> availableDimensions)
        {
            availableDimensions = new List<Dimension>();
            if (originalDimension.Points.Count >= 2 && originalDimension.Points[0].SelectedPoint == FramePoint.BeamPocketHeight)
            {
                // Vertical measurement is set on the original before any clone is made, so each
                // pair is built from the vertically configured dimension.
                originalDimension.InternalDistanceOrientation = DistanceValue.Vertical;
                if (originalDimension.Points.Count == 2)
                {
                    availableDimensions.Add(originalDimension);
                }
                else
                {
                    for (int j = 0; j + 1 < originalDimension.Points.Count; j += 2)
                    {
                        Dimension newDimension = (Dimension)originalDimension.Clone();
                        newDimension.Points.Clear();
                        newDimension.Points.Add(originalDimension.Points[j]);
                        newDimension.Points.Add(originalDimension.Points[j + 1]);
                        availableDimensions.Add(newDimension);
                    }
                }
            }
            return availableDimensions.Count > 0;
        }

        /// <summary>
        /// Applies only to Setback dimensions carrying the internal setback definition name. On
        /// success, the points are reordered with the setback start first, moved to one common Y,
        /// and made the new original positions. On failure it returns true with an empty list, so
        /// the caller drops the dimension.
        /// </summary>
        private bool PostProcessSetbackDimension(Dimension originalDimension
            , DimensionOptions dimensionSettings, out IList<Dimension> availableDimensions)
        {
            availableDimensions = new List<Dimension>();
            if (originalDimension.Orientation == DimensionOrientation.Setback && originalDimension.DefinitionName == "~internalSetbackDimension~")
            {
                List<DimPoint> updatedPoints;
                if (TryGetTrueSetbackDimension(originalDimension.Points, out updatedPoints))
                {
                    originalDimension.Points.Clear();
                    originalDimension.Points.AddRange(updatedPoints);
                    double updatePositionY = CalculateSetbackPositionY(originalDimension.Points);
                    foreach (DimPoint point in originalDimension.Points)
                    {
                        point.Position = new Vector2(point.Position.X, updatePositionY);
                        point.UpdateOriginalPosition(point.Position, updateOrigin: true);
                        // After the reorder, only the single inserted start point can pass this
                        // test. A start point loses its tick unless it is a member end centre.
                        if (IsSetbackStartPoint(point) && point.SelectedPoint != FramePoint.MemberEndCenter)
                        {
                            point.HasTickSpot = false;
                        }
                    }
                    availableDimensions.Add(originalDimension);
                }
                else
                {
                    return true;
                }
            }
            return availableDimensions.Count > 0;
        }

        /// <summary>
        /// Keeps only the setback start with the largest X and puts it first, followed by the
        /// non-start points in their original order. It fails when there is no start, when any
        /// other point lies left of that X, or when an anchor's top-right corner lies right of it.
        /// Example: starts at X 100 and 250, other points at 300 and 400, and an anchor reaching
        /// 240 give [start 250, 300, 400].
        /// </summary>
        private bool TryGetTrueSetbackDimension(List<DimPoint> points, out List<DimPoint> updatedPoints)
        {
            updatedPoints = new List<DimPoint>(2);
            List<DimPoint> setbackStarts = new List<DimPoint>(3);
            foreach (DimPoint point in points)
            {
                if (IsSetbackStartPoint(point))
                {
                    setbackStarts.Add(point);
                }
                else
                {
                    updatedPoints.Add(point);
                }
            }
            double maximumXForSetbackStart = double.MinValue;
            DimPoint setbackStart = null;
            foreach (DimPoint point in setbackStarts)
            {
                // The null check ensures the first candidate is taken. The strict comparison keeps
                // the earlier of two starts with equal X.
                if (setbackStart == null || maximumXForSetbackStart < point.Position.X)
                {
                    maximumXForSetbackStart = point.Position.X;
                    setbackStart = point;
                }
            }
            if (setbackStart == null)
            {
                return false;
            }
            foreach (DimPoint point in updatedPoints)
            {
                if (point.Position.X < maximumXForSetbackStart)
                {
                    return false;
                }
            }
            foreach (PolygonContainer memberPolygon in _members)
            {
                Member member = memberPolygon.Member;
                Vector2 anchorRightMostPoint;
                if (member.MemberType == CutMemberType.Anchor && member.TryFindTopRight(out anchorRightMostPoint)
                    && anchorRightMostPoint.X > maximumXForSetbackStart)
                {
                    return false;
                }
            }
            updatedPoints.Insert(0, setbackStart);
            return true;
        }

        /// <summary>
        /// Derives the common Y from the first setback start point found, which after the reorder
        /// is the first point. The result lowers that point by two thirds of a reference height or
        /// length. It returns 0 when the list has no start point.
        /// </summary>
        private double CalculateSetbackPositionY(List<DimPoint> points)
        {
            double newPositionY = 0;
            foreach (DimPoint point in points)
            {
                if (IsSetbackStartPoint(point))
                {
                    string memberId;
                    Member member;
                    if (point.SelectedPoint == FramePoint.MemberEndCenter
                        || point.SelectedPoint == FramePoint.MemberCenter)
                    {
                        //for anchors and stumps the y-Position would be in the middle
                        //the method has to determine the attached member and assume it is a truss
                        //so that there is a better y-position
                        Vector2 pointPosition = new Vector2(point.Position.X, point.Position.Y);
                        // A copy of the position is passed by reference, so the DimPoint's own
                        // position is not handed to the joint search.
                        int jointIndex = MainShape.FindClosestJoint(ref pointPosition, point.MemberId);
                        Joint joint = MainShape.FindJoint(jointIndex);
                        if (joint != null)
                        {
                            Member extremeMember = null;
                            double extremeX = double.MinValue;
                            for (int j = 0; j < joint.MemberIds.Count; j++)
                            {
                                // Only joint entries with a non-zero member end are examined.
                                // Among these, the anchor or stump reaching furthest right becomes
                                // the reference.
                                if (joint.MemberEnds[j] != 0)
                                {
                                    Member nMember;
                                    if (MainShape.TryFindMemberById(joint.MemberIds[j], out nMember) 
                                        && (nMember.MemberType == CutMemberType.Anchor || nMember.MemberType == CutMemberType.Stump))
                                    {
                                        double x = nMember.GetExtremity(ExtremityType.Rightmost).X;
                                        if (extremeMember == null || extremeX < x)
                                        {
                                            extremeMember = nMember;
                                            extremeX = x;
                                        }
                                    }
                                }
                            }
                            if (extremeMember != null)
                            {
                                double top = extremeMember.GetExtremity(ExtremityType.Topmost).Y;
                                double btm = extremeMember.GetExtremity(ExtremityType.Bottommost).Y;
                                // Lowers the point by two thirds of the reference member's
                                // vertical extent. The absolute value makes this independent of
                                // axis direction. Example: Y 500 with top 300 and bottom 150 gives
                                // 500 − 150 × 2/3 = 400.
                                return point.Position.Y - Math.Abs(top - btm) * 2.0 / 3;
                            }

                        }
                    }
                    // Also reached for centre points when no joint or no anchor/stump was found.
                    // The first bottom chord's length is then used, and the Y stays unchanged if
                    // no bottom chord member is found.
                    if (MainShape.TryFindPoint(out Vector2 extremity, out memberId, TrussPoint.Bottomchord, 0)
                        && MainShape.TryFindMemberById(memberId, out member))
                    {
                        newPositionY = point.Position.Y - member.CalculateLength() * 2.0 / 3;
                        break;
                    }
                    else
                    {
                        newPositionY = point.Position.Y;
                        break;
                    }
                }
            }
            return newPositionY;
        }

        /// <summary>
        /// Identifies points that mark where a setback starts. A member end centre qualifies only
        /// with RightMostOnly true and JointPoint Bottom, both of which differ from their defaults.
        /// A member centre needs JointPoint Bottom, and a member left needs the bottom-chord truss
        /// point. Raked points always qualify, and every other frame point never does.
        /// </summary>
        private bool IsSetbackStartPoint(DimPoint point)
        {
            if (point.SelectedPoint == FramePoint.MemberEndCenter)
            {
                bool rightMostOnly = point.Style.PointOptions.GetBoolPropertyValue("RightMostOnly", false);
                JointPoint jointPoint = point.Style.PointOptions.GetEnumPropertyValue<JointPoint>("JointPoint", JointPoint.Top);
                return rightMostOnly && jointPoint == JointPoint.Bottom;
            }
            else if (point.SelectedPoint == FramePoint.MemberCenter)
            {
                JointPoint jointPoint = point.Style.PointOptions.GetEnumPropertyValue<JointPoint>("JointPoint", JointPoint.Top);
                return jointPoint == JointPoint.Bottom;
            }
            else if (point.SelectedPoint == FramePoint.MemberLeft)
            {
                TrussPoint trussPoint = point.Style.PointOptions.GetEnumPropertyValue<TrussPoint>("TrussPoint", TrussPoint.RafterLeftMiddle);
                return trussPoint == TrussPoint.Bottomchord;
            }
            else if (point.SelectedPoint == FramePoint.Raked)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Acts only when the option set's own orientation is Setback, not the remapped one. Each
        /// point of the requested frame point gets a new vertical dimension: copies of all other
        /// points moved to its X, followed by the point itself. Example: requested points at X 100
        /// and 600 with others at Y 0 and 50 give two dimensions, at X 100 and at X 600.
        /// </summary>
        private bool PostProcessDimensionByFramePoint(Dimension originalDimension, DimensionOptions dimensionSettings
            , FramePoint requestedFramePoint, out IList<Dimension> availableDimensions)
        {
            availableDimensions = new List<Dimension>();
            bool found = false;
            List<DimPoint> normalDimensions = new List<DimPoint>();
            List<DimPoint> setbackDimensions = new List<DimPoint>();

            if (dimensionSettings.Orientation == DimensionOrientation.Setback)
            {
                foreach (DimPoint dimPoint in originalDimension.Points)
                {
                    if (dimPoint.SelectedPoint == requestedFramePoint)
                    {
                        setbackDimensions.Add(dimPoint);
                    }
                    else
                    {
                        normalDimensions.Add(dimPoint);
                    }
                }
                if (setbackDimensions.Count > 0)
                {
                    found = true;
                    // The original is made vertical at 90° and emptied before cloning, so every
                    // clone starts from that state with no points.
                    originalDimension.InternalDistanceOrientation = DistanceValue.Vertical;
                    originalDimension.Points.Clear();
                    originalDimension.DimensionLineAngle = Angle.DegreesToRadians(90);

                    foreach (DimPoint setbackDimension in setbackDimensions)
                    {
                        Dimension newDimension = originalDimension.Clone() as Dimension;
                        foreach (DimPoint normalDimension in normalDimensions)
                        {
                            DimPoint newPoint = normalDimension.Clone() as DimPoint;
                            newPoint.Position = new Vector2(setbackDimension.Position.X, normalDimension.Position.Y);
                            newPoint.DisplayValue = DistanceValue.Vertical;
                            newPoint.UpdateAngle(90);
                            newDimension.AddPoint(newPoint);
                        }
                        setbackDimension.UpdateAngle(90);
                        setbackDimension.DisplayValue = DistanceValue.Vertical;
                        // The requested point itself is added rather than a copy, and it is
                        // changed to a 90° vertical display first.
                        newDimension.AddPoint(setbackDimension);
                        availableDimensions.Add(newDimension);
                    }
                }
                else
                {
                    // When no point resolved to the requested frame point but the options still
                    // request it, the dimension is claimed with no output and is dropped unless
                    // another pass produces something.
                    foreach (DimensionPointOptions dimensionInfo in dimensionSettings.Points)
                    {
                        if (dimensionInfo.PointId == requestedFramePoint)
                        {
                            found = true;
                            break;
                        }
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Routes each panel item by wood-engine type; items of other types are ignored, and
        /// openings get their XZ outline scaled first. After the loop, the remaining steps run even
        /// when no panel item existed: optional sheathing cut, polygon processing, stud clustering,
        /// and rebuilding the dimensioning member list. The return value only reports whether any
        /// panel item was seen.
        /// </summary>
        private bool ReadPanelInfo(IFrameDimensionInfo frameDimensionInfo)
        {
            bool hasPanel = false;
            foreach (IPanelItem panelItem in frameDimensionInfo.PanelItems)
            {
                hasPanel = true;
                WoodEngineType panelWoodEngineType = panelItem.WoodEngine;
                if (panelWoodEngineType == WoodEngineType.Member)
                {
                    ProcessPanelMemberInfo(panelItem);
                }
                else if (panelWoodEngineType == WoodEngineType.Sheet)
                {
                    ProcessPanelSheetInfo(panelItem);
                }
                else if (panelWoodEngineType == WoodEngineType.Opening)
                {
                    Vector2Collection shape = panelItem.OutlineXZ.ScaleTo(_reverseY);
                    ProcessPanelOpeningInfo(panelItem, shape);
                }
            }

            if (_options.CutSheathingToProfile)
            {
                CutPlywoodToPanelProfile();
            }

            bool showRightSheathing = false;
            bool showLeftSheathing = false;
            ProcessPolygons(ref showRightSheathing, ref showLeftSheathing);

            DetermineClusters(_members, out _studClusters);

            // Clearing first means repeated calls rebuild the list rather than append to it. Outer
            // jacks are removed only from this copy, so _members keeps them.
            _dimensioningMembers.Clear();
            _dimensioningMembers.AddRange(_members);

            // Remove member polygons not required for dimension calculation i.e. outer jacks
            RemoveOuterJacks(_panelOpenings, _dimensioningMembers);

            return hasPanel;
        }

        /// <summary>
        /// Resets the diagram's flags, identifiers, references and rotation state to their starting
        /// values. The lower apex starts equal to the apex at the origin.
        /// </summary>
        private void InitialiseWithDefaultValues()
        {
            _apex = Vector2.Origin;
            _lowerApex = _apex;

            _isScabJointDiagram = false;
            _scabJointId = 0;

            _trussDetail = string.Empty;

            _showMemberText = false;
            _showSymmetricZigZag = true;
            _showAutoNotes = true;

            _scaleToDisplay = 1.0;
            _showPartId = 0;
            _numberOfParts = 0;

            InitialiseScaling();

            _isSymmetric = false;

            _isLeftStubDefined = false;
            _isRightStubDefined = false;

            _isUltraspanTruss = false;
            _isRotated = false;
            _rotationAngle = 0.0;

            _rotationStatus = TrussRotationStatus.None;
            _rotationStyle = RotationStyle.RotateLinear;

            _isVariant = false;

            _jointId = 0;
            _plateId = -1;

            _jobReference = string.Empty;
            _trussReference = string.Empty;

            _hideDefaultRafterBracing = false;
        }

        /// <summary>
        /// Resets the scaling state: the world-to-logical scale factor goes to 1.0, world and
        /// scaled sizes go to zero, and a fresh rectangle and ScaleData are created.
        /// </summary>
        private void InitialiseScaling()
        {
            _isChanged = true;
            _oldWidth = 1.0;
            _oldHeight = 1.0;
            _rectangle = new Rectangle();
            _widthInWorldUnits = 0.0;
            _heightInWorldUnits = 0.0;
            _scaledWidthInLogicalUnits = 0.0;
            _scaledHeightInLogicalUnits = 0.0;
            _origin.X = 0.0;
            _origin.Y = 0.0;
            _scaleWorldUnitsToLogicalUnits = 1.0;
            _setScaleInWorldUnits = 0.0;
            _scaleData = new ScaleData();
        }

        /// <summary>
        /// When member text is shown, the top and top-raked offsets are raised to at least the
        /// larger of the scab and rafter text offsets, and the bottom offsets use the simple-anchor
        /// offset instead. Offsets are only ever raised, never lowered.
        /// </summary>
        private void ReadDiagramStyleSettings(IFrameDimensionInfo frameDimensionInfo)
        {
            _showMemberText = _options.ShowMemberText != ShowMemberText.None;
            _isRotated = false;
            if (_showMemberText)
            {
                double scabMemberTextBCData = _mainShape.CalculateScabMemberTextExtraOffset();
                double headerTextBCData = Math.Max(scabMemberTextBCData, _mainShape.CalculateMemberTextExtraOffset(CutMemberType.Rafter));

                _options.TopDimOffset = Math.Max(headerTextBCData, _options.TopDimOffset);
                _options.TopRakedDimOffset = Math.Max(headerTextBCData, _options.TopRakedDimOffset);

                headerTextBCData = Math.Max(scabMemberTextBCData, _mainShape.CalculateMemberTextExtraOffset(CutMemberType.SimpleAnchor));

                _options.BottomDimOffset = Math.Max(headerTextBCData, _options.BottomDimOffset);
                _options.BottomRakedDimOffset = Math.Max(headerTextBCData, _options.BottomRakedDimOffset);
            }

            if (frameDimensionInfo != null)
            {
                // The span is converted to millimetres so it can be compared with the threshold. A
                // non-positive span skips the check.
                double spanInMillimetres = Units.NativeUnitsToMillimetres(_options.OutputContext, frameDimensionInfo.TrussSpan);
                if (spanInMillimetres > 0)
                {
                    double suppressSizeSetting = _options.SuppressSizeIfShorter;
                    // A zero threshold disables suppression. Example: a threshold of 3000 and a
                    // span of 2400 mm hide member sizes. The flag is never switched back on here.
                    if (suppressSizeSetting > 0.0 && suppressSizeSetting > spanInMillimetres)
                    {
                        //disable since the size is smaller than the specified threshold by the user
                        _mainShape.DefaultMemberTextSettings.ShowMemberSize = false;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new collection of the same capacity holding each dimension's Clone result.
        /// Because of the "as" cast, a clone of another type is added as null.
        /// </summary>
        private static DimensionCollection CloneDimensions(DimensionCollection dimensionsToClone)
        {
            DimensionCollection returnDimensionsCollection = new DimensionCollection(dimensionsToClone.Count);
            foreach (Dimension dimensionClone in dimensionsToClone)
            {
                returnDimensionsCollection.Add(dimensionClone.Clone() as Dimension);
            }
            return returnDimensionsCollection;
        }

        /// <summary>
        /// Same element-by-element cloning for user dimensions, with the same null result for a
        /// mistyped clone.
        /// </summary>
        private static List<UserDimension> CloneUserDimensions(List<UserDimension> dimensionsToClone)
        {
            List<UserDimension> returnDimensionsCollection = new List<UserDimension>(dimensionsToClone.Count);
            foreach (UserDimension dimensionClone in dimensionsToClone)
            {
                returnDimensionsCollection.Add(dimensionClone.Clone() as UserDimension);
            }
            return returnDimensionsCollection;
        }

        /// <summary>
        /// Validates a dimension and adds it, returning true if anything was added. Raked
        /// orientations are split into one dimension per connected section and are added only while
        /// raked display is on; otherwise the method returns false. Any other orientation is
        /// calculated and added whole.
        /// </summary>
        private bool GenerateDimension(Dimension dimension, bool combine)
        {
            bool added;
            if (_options.UseUndersideApex)
            {
                // With the underside-apex option, the dimension's apex becomes the first underside
                // rafter apex found, and it is left unchanged when none is found.
                Vector2Collection lowerApexList;
                List<string> lowerApexMemberIdList;
                _mainShape.FindJointPoints(CutMemberType.Rafter,
                    JointType.Apex,
                    JointPoint.Underside,
                    false, 1,
                    null,
                    Shape.MemberTerminationCheck.NoCheck,
                    false,
                    out lowerApexList, out lowerApexMemberIdList);
                if (lowerApexList.Count > 0)
                {
                    dimension.Apex = lowerApexList[0];
                }
            }

            added = false;
            // Relies on enum order: every orientation from Raked through BottomRaked counts as
            // raked.
            if (dimension.Orientation >= DimensionOrientation.Raked && dimension.Orientation <= DimensionOrientation.BottomRaked)
            // Is it needed to be drawn a raked object.
            {
                if (_showRaked)
                {
                    // Get a list of the sections required for the dimensions from the
                    // current view.
                    List<string> returnMemberIdList;
                    List<string> memberIdList = new List<string>();
                    int sectionCounter = 0;
                    dimension.CreateMemberList(out returnMemberIdList);
                    // Continue until the list is empty.
                    while (returnMemberIdList.Count > 0)
                    {
                        bool hasLabels = false;
                        bool hasAngles = false;

                        // Clear the previously used member id list.
                        memberIdList.Clear();

                        // Check if there are labels which need to be displayed,
                        // but have no equivalent point.
                        if (dimension.Labels.Count > 0 && dimension.AngleDimensions.Count < 1 && dimension.Points.Count < 1)
                        {
                            hasLabels = true;
                        }
                        // Check if there are angles which need to be displayed,
                        // but have no equivalent point.
                        if (dimension.AngleDimensions.Count > 0 && dimension.Labels.Count < 1 && dimension.Points.Count < 1)
                        {
                            hasAngles = true;
                        }

                        // Get the list of regions which are connected to the dimension.
                        _mainShape.FindSectionList(returnMemberIdList[sectionCounter]
                            , memberIdList
                            , returnMemberIdList
                            , hasLabels
                            , hasAngles
                            , combine);

                        // Setup the new dimension.
                        Dimension newDimension = dimension.Clone() as Dimension;
                        // Each section clone keeps only the points belonging to that section's
                        // members before the raked geometry is calculated.
                        newDimension.KeepOnly(memberIdList);
                        newDimension.RakedCalculate(_mainShape);

                        // Add the raked distances to the list of raked lines.
                        foreach (DimPoint newPoint in newDimension.Points)
                        {
                            LineEquation2 eq = newPoint.Line;
                            AddRakedLine(newPoint, eq, newDimension.Orientation);
                        }

                        // Add the raked Labels
                        foreach (Label label in newDimension.Labels)
                        {
                            LineEquation2 eq = label.Line;
                            AddRakedLine(label, eq, newDimension.Orientation);
                        }

                        // Add the raked angle dimensions
                        if (newDimension.AngleDimensions.Count > 0 && newDimension.HasValidAngleDimension())
                        {
                            RakedLine tempLine;
                            tempLine.Line = newDimension.AngleDimensions[0].Line;
                            tempLine.Offset = 0;
                            // Bottom-raked angle lines go to their own list; all other raked
                            // orientations share _rakedLines.
                            if (newDimension.Orientation == DimensionOrientation.BottomRaked)
                            {
                                _bottomRakedLines.Add(tempLine);
                            }
                            else
                            {
                                _rakedLines.Add(tempLine);
                            }
                        }

                        // Is it a valid dimension.
                        bool valid = false;

                        // Does it point alone?
                        if (newDimension.Points.Count > 1)
                        {
                            valid = CheckValidDimension(newDimension);

                            if (valid && newDimension.DefinitionName == "~combinedOverhangsDimension~")
                            {
                                valid = IncludeCombinedOverhangsDimension(newDimension);
                            }
                        }
                        // Check if it is a valid dimension first.
                        else if (newDimension.Labels.Count > 0 || newDimension.AngleDimensions.Count > 0 && newDimension.HasValidAngleDimension())
                        {
                            // If it is a valid dimension added it to the collection of dimensions.
                            valid = true;
                        }
                        if (valid)
                        {
                            AddDimension(newDimension);
                            added = true;
                        }
                    }
                }
            }
            else
            {
                dimension.Calculate();
                if ((dimension.Points.Count > 1) || (dimension.Labels.Count > 0) || (dimension.AngleDimensions.Count > 0 && dimension.HasValidAngleDimension()))
                {
                    bool valid = CheckValidDimension(dimension);
                    // For MaximumJackLength, the truncated-area test replaces the general check
                    // entirely, so the dimension is kept only when it lies inside that area.
                    if (dimension.Orientation == DimensionOrientation.MaximumJackLength)
                    {
                        valid = IsDimensionInsideTruncatedArea(dimension);
                    }
                    if (valid)
                    {
                        AddDimension(dimension);
                        added = true;
                    }
                }
            }
            return added;
        }

        /// <summary>
        /// With more than one point, the dimension is valid only if some point is not near-equal to
        /// the first within 0.5. Points at (0,0) and (0.3,0.2) would count as all the same, so the
        /// dimension is rejected. Zero or one point passes this step.
        /// </summary>
        private bool CheckValidDimension(Dimension dimension)
        {
            bool isValid = false;
            if (dimension.Points.Count > 1)
            {
                bool allTheSame = true;
                Vector2 position1 = dimension.Points[0].Position;
                Vector2 position2 = position1;
                foreach (DimPoint point in dimension.Points)
                {
                    position2 = point.Position;
                    if (!position1.IsNearEqual(position2, 0.5)) { allTheSame = false; break; }
                }
                if (!allTheSame)
                {
                    isValid = true;
                }
            }
            else
            {
                isValid = true;
            }

            // If it is a valid dimension as far, check to see if it has any labels.
            if (isValid && dimension.Labels.Count < 1)
            {
                // If there are not labels check if the dimension is non zero.
                isValid = dimension.IsNonZero;
            }

            return isValid;
        }

        /// <summary>
        /// True when any point is a member element node. An empty point list returns false.
        /// </summary>
        private bool IncludeCombinedOverhangsDimension(Dimension dimension)
        {
            foreach (DimPoint point in dimension.Points)
            {
                if (point.SelectedPoint == FramePoint.MemberElementNode)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Both the leftmost and rightmost X of the dimension must lie between the left and right
        /// truncated-area starts, within a tolerance of 0.01. Without a truncated area nothing
        /// qualifies.
        /// </summary>
        private bool IsDimensionInsideTruncatedArea(Dimension dimension)
        {
            if (_isTruncatedAreaAvailable)
            {
                Vector2 startExtremities = dimension.FindExtremity(ExtremityType.Leftmost);
                Vector2 endExtremities = dimension.FindExtremity(ExtremityType.Rightmost);

                return Tolerance.IsValueInRange(startExtremities.X, _startLeftTruncatedArea.X, _startRightTruncatedArea.X, 0.01)
                    && Tolerance.IsValueInRange(endExtremities.X, _startLeftTruncatedArea.X, _startRightTruncatedArea.X, 0.01);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Structural plates are always shown; non-structural plates only when the option allows
        /// them.
        /// </summary>
        private bool ShowPlate(Plate plate)
        {
            return _options.ShowNonStructuralPlates || plate.IsStructural;
        }

        #endregion
    }
}
