/*
 * Moves every part of the diagram through one 2D transformation matrix, maps the rotation style to
 * a rotation angle, and builds stacked dimensions for moment connections and for plate stacks
 * along a chord. The moment column and row methods group connector points by label, ignoring case,
 * and pass each group to AddMomentConnectionDimension, which projects the points onto a line
 * offset from the member line. AddStackFixedDimensions finds a chord line from the start or end
 * joint and collects plate and joint reference points on the common member. ShiftStackPoints
 * projects those points 50 units off the chord, and the method then adds one stacked dimension
 * plus offset dimensions for each plate. Each dimension is built from a template DimPoint that is
 * cloned for each point, then Calculate is called, then AddUserInternalDimension.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.FrameImageHelper.SystemHelper;
using LormeNix.Reporting.FrameImageRenderer.Styles;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using static LormeNix.Reporting.Utilities.MathHelper.Legacy;
using LormeNix.Reporting.Utilities.MathHelper.ShapeHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal partial class Diagram : ILoggable
    {
        #region Transformation
        
        /// <summary>
        /// Applies the same matrix to each plate, user dimension, offset user dimension, bearing,
        /// plywood sheet, opening, annotation and bracing, then to the main shape, deflection,
        /// moments and analog; the apex is the one value reassigned from the matrix's return value
        /// instead of transforming itself.
        /// </summary>
        private void Transform(TransformationMatrix2 transform)
        {
            foreach (Plate plate in _plates)
            {
                plate.Transform(transform);
            }

            foreach (UserDimension dim in _userDimensions)
            {
                dim.Transform(transform);
            }

            foreach (UserDimension dim in _offsetUserDimensions)
            {
                dim.Transform(transform);
            }

            foreach (Bearing bearing in _bearings)
            {
                bearing.Transform(transform);
            }

            foreach (var plywood in _plywoodSheets)
            {
                plywood.Transform(transform);
            }

            foreach (var opening in _panelOpenings)
            {
                opening.Transform(transform);
            }

            foreach (var annotation in _annotations)
            {
                annotation.Transform(transform);
            }

            foreach (var bracing in _bracings)
            {
                bracing.Transform(transform);
            }

            // Only RotateClockwise90 and Rotate180 pass true here; every other style passes false,
            // alongside the separate _isRotated state.
            var rotated = _rotationStyle == RotationStyle.RotateClockwise90 || _rotationStyle == RotationStyle.Rotate180;
            _mainShape.Transform(transform, _isRotated, rotated);

            _deflection.Transform(transform);
            _moments.Transform(transform);
            _analog.Transform(transform);

            _apex = transform.Transform(_apex);
        }

        /// <summary>
        /// Converts an angle in radians for the current rotation style; for example, with an
        /// initial angle of π/6, RotateClockwise90 gives 7π/6, RotateCounterClockwise90 gives 11π/6
        /// and Rotate180 gives 5π/6.
        /// </summary>
        private double CalculateRotationAngle(double initialRotationAngle)
        {
            double rotationAngle;
            switch (_rotationStyle)
            {
                case RotationStyle.Normal:
                    rotationAngle = initialRotationAngle;
                    break;
                case RotationStyle.RotateClockwise90:
                    rotationAngle = Math.PI + initialRotationAngle;
                    break;
                case RotationStyle.RotateCounterClockwise90:
                    rotationAngle = (2*Math.PI) - initialRotationAngle;
                    break;
                case RotationStyle.Rotate180:
                    rotationAngle = Math.PI - initialRotationAngle;
                    break;
                case RotationStyle.RotateCounterClockwise270:
                    // This style ignores the input angle entirely and always yields zero.
                    rotationAngle = 0;
                    break;
                default:
                    // Unlisted styles are treated the same as Rotate180.
                    rotationAngle = Math.PI - initialRotationAngle;
                    break;
            }
            return rotationAngle;
        }

        #endregion

        #region Dimensions

        /// <summary>
        /// Returns true only for DistanceLocation.Above; any other location counts as bottom or
        /// right. As a side effect it writes TextSpot and ToggleMidText onto the supplied point, so
        /// the caller's DimPoint is changed either way.
        /// </summary>
        private bool CalculateMidTextStatus(DistanceLocation distanceLocation, DimPoint dimPoint)
        {
            var midTextRequired = false;

            var textOnBottomOrRight = true;
            if (distanceLocation == DistanceLocation.Above)
                textOnBottomOrRight = false;
            if (textOnBottomOrRight)
            {
                dimPoint.TextSpot = true;
                dimPoint.ToggleMidText = 0;
            }
            else
            {
                midTextRequired = true;
                dimPoint.TextSpot = false;
                dimPoint.ToggleMidText = 1;
            }
            return midTextRequired;
        }

        /// <summary>
        /// Projects the point perpendicularly onto the line: it builds the perpendicular through
        /// the point and intersects it with the line. The point is replaced only when the
        /// intersection exists; otherwise it is left unchanged and false is returned.
        /// </summary>
        private static bool PlaceOnLine(LineEquation2 projectionLine, ref Vector2 inputPoint)
        {
            var successful = false;
            LineEquation2 perpLine = new LineEquation2();
            Legacy.CalcLinePerpPoint(ref perpLine, projectionLine, inputPoint, 0);
            Vector2 intersection = new Vector2();
            if (Legacy.IntersectLines(ref intersection, perpLine, projectionLine))
            {
                inputPoint = intersection;
                successful = true;
            }
            return successful;
        }
        #endregion

        /// <summary>
        /// Builds one dimension per distinct column label, offset -70 from the member's LongTop
        /// line; nothing is added when no column joint points are found.
        /// </summary>
        private void AddMomentColumnDimensions()
        {
            SortedLabelledPoints columnConnectorPoints;
            if (_mainShape.TryFindMomentConnectionPoints(MomentConnectorPoints.ColumnJoints, out columnConnectorPoints))
            {
                List<string> columnLabels = new List<string>();
                HashSet<string> foundMembers = new HashSet<string>();

                // Collects the distinct labels in first-seen order, comparing upper-invariant
                // forms; the first spelling seen is kept, so "C1", "c1", "C2" yield the two labels
                // "C1" and "C2".
                foreach (var kvp in columnConnectorPoints)
                {
                    var upperValue = kvp.Value.ToUpperInvariant();
                    if (!foundMembers.Contains(upperValue))
                    {
                         columnLabels.Add(kvp.Value);
                         foundMembers.Add(upperValue);
                    }
                }

                // For each label, gathers every point whose label matches while ignoring case; the
                // points keep the iteration order of the sorted collection, so the "C1" group
                // above holds two points.
                foreach (var label in columnLabels)
                {
                    Vector2Collection labelledPoints = new Vector2Collection();
                    foreach (var kvp in columnConnectorPoints)
                    {
                        if(string.Compare(kvp.Value, label, true) == 0)
                            labelledPoints.Add(kvp.Key);
                    }
                    
                    AddMomentConnectionDimension(labelledPoints, label, -70, ObjectLine.LongTop);
                }
            }
        }
        
        /// <summary>
        /// Mirrors the column method for row joints, using an offset of +70 from the member's
        /// ShortBottom line.
        /// </summary>
        private void AddMomentRowDimensions()
        {
            SortedLabelledPoints rowConnectorPoints;
            if (_mainShape.TryFindMomentConnectionPoints(MomentConnectorPoints.RowJoints, out rowConnectorPoints))
            {
                List<string> rowLabels = new List<string>();
                HashSet<string> foundMembers = new HashSet<string>();

                foreach (var kvp in rowConnectorPoints)
                {
                    var upperValue = kvp.Value.ToUpperInvariant();
                    if (!foundMembers.Contains(upperValue))
                    {
                        rowLabels.Add(kvp.Value);
                        foundMembers.Add(upperValue);
                    }
                }

                foreach (var label in rowLabels)
                {
                    Vector2Collection labelledPoints = new Vector2Collection();
                    foreach (var kvp in rowConnectorPoints)
                    {
                        if(string.Compare(kvp.Value, label, true) == 0)
                            labelledPoints.Add(kvp.Key);
                    }
                    
                    AddMomentConnectionDimension(labelledPoints, label, 70, ObjectLine.ShortBottom);
                }
            }
        }
        
        /// <summary>
        /// Adds nothing when the member line for memberId and lineType is not found. It expects at
        /// least one point, since the first and last entries are read by index.
        /// </summary>
        private void AddMomentConnectionDimension(Vector2Collection momentConnectionPoints, string memberId, double offset, 
            ObjectLine lineType)
        {
            LineEquation2 connectionMemberLine;
            if (_mainShape.TryFindMemberLine(memberId, lineType, out connectionMemberLine))
            {
                LineEquation2 offsetConnectionLine = new LineEquation2();
                // The offset line runs parallel to the member line at the given distance, so the
                // sign of offset picks the side: -70 for columns and +70 for rows.
                Legacy.CalcLineAbove(ref offsetConnectionLine, connectionMemberLine, offset);

                // Each point is copied out, projected onto the offset line and written back by
                // index, so the collection afterwards holds the projected positions.
                for (int i = 0; i < momentConnectionPoints.Count; i++)
                {
                    var vertex = momentConnectionPoints[i];
                    PlaceOnLine(offsetConnectionLine, ref vertex);
                    momentConnectionPoints[i] = vertex;
                }
                
                Dimension stackedDim = CreateDimension(_options.DefaultDimension, DimensionOrientation.None);
                
                Vector2 firstPoint = momentConnectionPoints[0];
                Vector2 lastPoint = momentConnectionPoints[momentConnectionPoints.Count - 1];
                // The angle from the first to the last projected point drives both the dimension
                // line and, converted to degrees, the text angle.
                var lineAngle = Legacy.GetLsegAngle2(firstPoint, lastPoint, 0);
                
                stackedDim.DimensionLineAngle = lineAngle;
                stackedDim.TickHeight = _options.DefaultTickHeight;
               
                stackedDim.EndStyle = EndStyle.LongArrow;
                stackedDim.LineStyle = LineStyle.RawPoints;
                stackedDim.UpdateDistanceStyle(DistanceStyle.LeftArrow);

                // One DimPoint is configured as a template and cloned for each point, so every
                // added point carries its own position while sharing the style.
                DimPoint dimpt = new DimPoint(_options.PointStyleDefaults);
                UpdateTickLengths(stackedDim.Orientation, dimpt);

                dimpt.TickStyle = TickStyle.TickCrossedDistance;
                dimpt.TextOrientation = TextOrientation.Below;
                dimpt.TextLocation = TextPosition.Above;
                dimpt.UpdateTextFontName(_options.StandardFont);
                dimpt.UpdateTextSize(_options.DefaultTextSize);
                dimpt.UpdateTextWeight(_options.StandardFontWeight);
                dimpt.UpdateAngle(Angle.RadiansToDegrees(lineAngle));
                dimpt.TextSpot = false;
                dimpt.ToggleMidText = 1;
                dimpt.UseMarker = false;
                dimpt.MarkerSize = _markerSize;
                dimpt.MarkerStyle = MarkerStyle.Triangle;
                dimpt.MarkerColour = _originMarkerColour;
                dimpt.HideOriginalPosition = false;

                // Picks the measured component from the end points. If their X values are within
                // 0.5 the line is vertical and Y is shown, for example (0,0) to (0.3,400); if
                // their Y values are within 0.5, X is shown; otherwise the slope length is shown.
                DistanceValue displayValue = DistanceValue.X;
                if (Tolerance.IsNearEqual(firstPoint.X, lastPoint.X, 0.5))
                    displayValue = DistanceValue.Y;
                else if (Tolerance.IsNearEqual(firstPoint.Y, lastPoint.Y, 0.5))
                    displayValue = DistanceValue.X;
                else
                    displayValue = DistanceValue.Slope;

                foreach (var point in momentConnectionPoints)
                {
                    // Original and coordinate positions are both set to the projected point, so
                    // the values are measured along the offset line.
                    dimpt.UpdateOriginalPosition(point, true);
                    dimpt.UpdateCoordinatePosition(point);
                    dimpt.DisplayValue = displayValue;
                    stackedDim.AddPoint(dimpt.Clone() as DimPoint);
                }

                // Calculate runs after all points are added and before the dimension is
                // registered.
                stackedDim.Calculate();
                AddUserInternalDimension(stackedDim);
            }
        }
        
        /// <summary>
        /// Collects points for a stacked dimension from every non-null joint whose combined
        /// member-name string contains commonMember, found with a substring search. Joints whose
        /// reference X or Y is 90000 or more are skipped. Each point is flipped by _reverseY and
        /// stored with an empty label.
        /// </summary>
        private void FindStackPlatePoints(string commonMember, double lineAngle, out SortedLabelledPoints stackPlatePoints)
        {
            stackPlatePoints = new SortedLabelledPoints();
            foreach (Joint joint in _mainShape.Joints)
            {
                if(joint == null) continue;

                string joinedMemberIds;
                joint.FindAllMemberNames(out joinedMemberIds);
                if (joinedMemberIds.IndexOf(commonMember) < 0) continue; // Joint isn't connected to our member
                
                Vector2 jointReferencePoint = joint.ReferencePoint;
                if (jointReferencePoint.X >= 90000 || jointReferencePoint.Y >= 90000) continue;
                
                foreach (Plate plate in _plates)
                {
                    if (plate.JointId != joint.Id)
                        continue;

                    // Boards are left out unless ShowBoards is set.
                    if (plate.IsBoard && !_options.ShowBoards)
                        continue;

                    bool includePlate = true;
                    // When StackDimOnlyUsePerParPlates is set, a plate is kept only if its angle
                    // is within 0.01 rad of the line angle or differs from it by about π/2; for
                    // example, a line at 0.5 and a plate at 2.07 differ by 1.57, so the plate is
                    // kept.
                    if (_options.StackDimOnlyUsePerParPlates)
                    {
                        var plateAngle = plate.FindAngle();
                        includePlate = Tolerance.IsNearEqual(plateAngle, lineAngle, 0.01)
                                       || Tolerance.IsNearEqual(Math.Abs(plateAngle - lineAngle), Math.PI / 2, 0.01);
                    }

                    if(includePlate)
                        stackPlatePoints.Add(plate.ReferencePoint*_reverseY, string.Empty);
                }
                
                // The joint's own reference point is added after its plates, whether or not any
                // plate qualified.
                stackPlatePoints.Add(jointReferencePoint*_reverseY, string.Empty);
            }
        }

        /// <summary>
        /// Finds the chord line through the joint's primary member. lineType is 1 for the top
        /// chord, or 0 when the secondary cut type is Bottom, and the line is then looked up by
        /// that type. When there is no primary member, both points are the origin, lineType is 0
        /// and false is returned.
        /// </summary>
        private bool TryGetStackLine(int jointId, out Vector2 firstPoint, out Vector2 secondPoint, out int lineType)
        {
            var found = false;

            string memberId;
            Member secondaryMember;
            CutMemberType secondaryCutType;
            if (_mainShape.FindJoint(jointId).FindPrimaryMember(out memberId, out secondaryCutType, out secondaryMember))
            {
                lineType = 1; // Top Chord
                if (secondaryCutType == CutMemberType.Bottom)
                    lineType = 0; //Lower Chord

                found = _mainShape.TryFindMemberLine(lineType, memberId, out firstPoint, out secondPoint);
            }
            else
            {
                firstPoint = Vector2.Origin;
                secondPoint = Vector2.Origin;
                lineType = 0;
            }
            return found;
        }

        private void ShiftStackPoints(LabelledPointList originalPoints, int startJointId, int endJointId, out LabelledPointList shiftedPoints)
        {
            shiftedPoints = new LabelledPointList();

            Vector2 firstPoint;
            Vector2 secondPoint;
            int lineType;
            var foundLine = TryGetStackLine(startJointId, out firstPoint, out secondPoint, out lineType);
            foundLine = foundLine || TryGetStackLine(endJointId, out firstPoint, out secondPoint, out lineType);

            if (!foundLine) return;

            LineEquation2 memberLine = new LineEquation2();
            if (Legacy.CalcLinePointPoint(ref memberLine, firstPoint, secondPoint, 0) == 0) return;
            
            // Shifting Distance moves the line parallel to itself: +50 for a lower chord and -50
            // for a top chord, so the stack is drawn off the chord.
            var offset = lineType == 0 ? 50D : -50D;
            memberLine.Distance += offset;
            
            // Points that cannot be projected are dropped, so the shifted list can be shorter than
            // the input; labels are carried over unchanged.
            foreach (var pointPair in originalPoints)
            {
                var point = pointPair.Key;
                if (!PlaceOnLine(memberLine, ref point)) continue;
                shiftedPoints.Add(point, pointPair.Value);
            }
        }
        
        /// <summary>
        /// Adds a stacked dimension along the member shared by the two joints, then offset
        /// dimensions for each plate on either joint that run parallel to the perpendicular at the
        /// start of the chord. Nothing is added unless a chord line is found from the start or end
        /// joint and CalcLinePointPoint returns a positive result for it.
        /// </summary>
        private void AddStackFixedDimensions(int startJointId, int endJointId)
        {
            Dimension stackedDim = CreateDimension(_options.DefaultDimension, DimensionOrientation.None);
            stackedDim.LineStyle = LineStyle.RawPoints;
            stackedDim.EndStyle = EndStyle.Variable;
            stackedDim.UpdateDistanceStyle(DistanceStyle.TwoArrows);

            //Addition of variable dimension
            string stackedPlyMember = _mainShape.FindCommonMember(startJointId, endJointId);
            Vector2 startLineFirstPoint, startLineSecondPoint;
            int startLineType = 0;
            LineEquation2 memberLine = new LineEquation2();
            // The end joint is tried only when the start joint fails, and that second call
            // overwrites the out values.
            if (TryGetStackLine(startJointId, out startLineFirstPoint, out startLineSecondPoint, out startLineType) 
            ||  TryGetStackLine(endJointId, out startLineFirstPoint, out startLineSecondPoint, out startLineType))
            {
                var r = Legacy.CalcLinePointPoint(ref memberLine, startLineFirstPoint, startLineSecondPoint, 0);
                if (r > 0)
                {
                    var lineAngle = Legacy.GetLsegAngle2(startLineFirstPoint, startLineSecondPoint, 0.1);
                    SortedLabelledPoints unshiftedPoints ;
                    FindStackPlatePoints(stackedPlyMember, lineAngle, out unshiftedPoints);
                    
                    LabelledPointList points;
                    ShiftStackPoints(unshiftedPoints, startJointId, endJointId, out points);

                    // The stacked dimension is built only when at least two plate or joint points
                    // were collected.
                    if (unshiftedPoints.Count > 1)
                    {
                        Vector2 firstPoint = points[0].Key;
                        Vector2 lastPoint = points[points.Count - 1].Key;
                        // The dimension angle comes from the shifted end points, which lie on the
                        // line offset from the chord.
                        var stackLineAngle = Legacy.GetLsegAngle(firstPoint, lastPoint);
                        stackedDim.DimensionLineAngle = stackLineAngle;
                        stackedDim.Apex = _apex;
                        stackedDim.UpdateDistanceStyle(DistanceStyle.TwoArrows);
                        
                        DimPoint dimpt = new DimPoint(_options.PointStyleDefaults);
                        UpdateTickLengths(stackedDim.Orientation, dimpt);

                        dimpt.TickStyle = TickStyle.TickCrossedDistance;
                        dimpt.TextOrientation = TextOrientation.Below;
                        dimpt.TextLocation = TextPosition.Below;
                        dimpt.UpdateTextFontName(_options.StandardFont);
                        dimpt.UpdateTextSize(_options.DefaultTextSize);
                        dimpt.UpdateTextWeight(_options.StandardFontWeight);
                        dimpt.UpdateAngle(Angle.RadiansToDegrees(stackLineAngle));
                        dimpt.TextSpot = false;
                        dimpt.ToggleMidText = 1;
                        // Unlike the moment dimensions, these points show round markers and hide
                        // their original positions.
                        dimpt.UseMarker = true;
                        dimpt.MarkerSize = _markerSize;
                        dimpt.MarkerStyle = MarkerStyle.Round;
                        dimpt.MarkerColour = _originMarkerColour;
                        dimpt.HideOriginalPosition = true;

                        DistanceValue displayValue;
                        if (Tolerance.IsNearEqual(firstPoint.X, lastPoint.X, 0.5))
                            displayValue = DistanceValue.Y;
                        else if (Tolerance.IsNearEqual(firstPoint.Y, lastPoint.Y, 0.5))
                            displayValue = DistanceValue.X;
                        else
                            displayValue = DistanceValue.Slope;


                        // Pairs each unshifted point, as its original position, with the shifted
                        // point at the same index; Math.Min keeps the loop within the shorter list
                        // when projections dropped points.
                        int recordCount = Math.Min(points.Count, unshiftedPoints.Count);
                        for (var i = 0; i < recordCount; i++)
                        {
                            dimpt.UpdateOriginalPosition(unshiftedPoints[i].Key, true);
                            dimpt.UpdateCoordinatePosition(points[i].Key);
                            dimpt.DisplayValue = displayValue;
                            stackedDim.AddPoint(dimpt.Clone() as DimPoint);
                        }

                        stackedDim.Calculate();
                        AddUserInternalDimension(stackedDim);
                    }

                    // The perpendicular to the chord at the start line's first point gives the
                    // reference direction that plate offset dimensions must match.
                    LineEquation2 perpStartLine = new LineEquation2();
                    Legacy.CalcLinePerpPoint(ref perpStartLine, memberLine, startLineFirstPoint, 0);

                    // This plate pass runs even when no stacked dimension was added above.
                    foreach (Plate plate in _plates)
                    {
                        if(plate.JointId != startJointId && plate.JointId != endJointId)
                            continue;

                        if (plate.IsBoard && !_options.ShowBoards)
                            continue;

                        // Offset dimensions are numbered from 1 to the count the plate reports;
                        // each end pair is flipped by _reverseY to match the stack points.
                        var offsetDimensions = plate.FindNumberOfOffsetDimensions();
                        for (var i = 1; i <= offsetDimensions; i++)
                        {
                            Vector2 p1, p2;
                            plate.TryFindOffsetDimensions(i, out p1, out p2);
                            p1 = p1 * _reverseY;
                            p2 = p2 * _reverseY;

                            LineEquation2 perpLine = new LineEquation2();
                            var result = Legacy.CalcLinePointPoint(ref perpLine, p1, p2, 0);
                            // Pairs that define no line are skipped, as are lines not parallel to
                            // the start perpendicular within 0.01.
                            if (result <= 0)
                                continue;

                            if (!Legacy.AreLinesParallel(perpLine, perpStartLine, 0.01))
                                continue;

                            Dimension platePointsDim;
                            platePointsDim = CreateDimension(_options.DefaultDimension, DimensionOrientation.None);
                            platePointsDim.DimensionLineAngle = Legacy.GetLineAngle(perpLine);
                            platePointsDim.TickHeight = _options.OffsetTickHeight;
                            platePointsDim.Apex = _apex;
                            platePointsDim.LineStyle = LineStyle.RawPoints;
                            platePointsDim.EndStyle = EndStyle.LongArrow;
                            platePointsDim.UpdateDistanceStyle(DistanceStyle.LeftArrow);

                            DimPoint dimpt = new DimPoint(_options.PointStyleDefaults);
                            UpdateTickLengths(stackedDim.Orientation, dimpt);

                            dimpt.TickStyle = TickStyle.TickCrossedDistance;
                            dimpt.TextOrientation = TextOrientation.Below;
                            Vector2 trussPlateCentre;
                            plate.TryFindCentre(out trussPlateCentre);

                            // The text goes on the side where the plate centre lies: a positive
                            // distance of the centre above the line puts it Above, otherwise
                            // Below.
                            if (Legacy.GetLineDistAbovePoint(perpLine, trussPlateCentre) 
                                > 0)
                            {
                                dimpt.TextLocation = TextPosition.Above;
                            }
                            else
                            {
                                dimpt.TextLocation = TextPosition.Below;
                            }
                            dimpt.UpdateTextFontName(_options.StandardFont);
                            dimpt.UpdateTextSize(_options.OffsetTextSize);
                            dimpt.UpdateTextWeight(_options.StandardFontWeight);
                            dimpt.UpdateAngle(Angle.RadiansToDegrees(Legacy.GetLineAngle(perpLine)));
                            dimpt.TextSpot = false;
                            dimpt.ToggleMidText = 1;
                            dimpt.UseMarker = false;
                            dimpt.HideOriginalPosition = true;
                            
                            DistanceValue displayValue = DistanceValue.Slope;

                            // The first end is added as a clone because the template is then moved
                            // to the second end, which is added as the template itself.
                            dimpt.UpdateOriginalPosition(p1, true);
                            dimpt.UpdateCoordinatePosition(p1);
                            dimpt.DisplayValue = displayValue;
                            platePointsDim.AddPoint(dimpt.Clone() as DimPoint);
                            dimpt.UpdateOriginalPosition(p2, true);
                            dimpt.UpdateCoordinatePosition(p2);
                            platePointsDim.AddPoint(dimpt);

                            // Each offset dimension is calculated and registered on its own,
                            // separate from the stacked dimension.
                            platePointsDim.Calculate();
                            AddUserInternalDimension(platePointsDim);
                        }
                    }
                }
            }
        }
    }

}
