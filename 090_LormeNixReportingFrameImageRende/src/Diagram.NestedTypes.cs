/*
 * Holds part of the Diagram class. The first helpers compute the drawing's right, top and bottom
 * extents from the CAD lines, rectangles, circles and valid annotations. Smaller Y counts as
 * higher, so top is a minimum and bottom is a maximum. Other helpers decide which annotation types
 * need a clipping check, compute the jig height and log the diagram's state through ILoggable. The
 * nested types are comparers and small holders used to sort dimensions, bearings, members,
 * projected points and jigs, to map summary symbols, and to stack dimensions in offset lines
 * grouped by priority.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Globalization;

using LormeNix.Reporting.Utilities.MathHelper;

using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.FrameImageHelper.Settings.TrussDesignerFormat;
using LormeNix.Reporting.Utilities.GraphicsHelper;

using LormeNix.Reporting.SystemHelper;
using HatchType = LormeNix.Reporting.FrameImageHelper.PlywoodSheet.HatchType;
using FrameData = LormeNix.Reporting.FrameImageHelper.FrameData;
using Settings = LormeNix.Reporting.FrameImageHelper.Settings;

namespace LormeNix.Reporting.FrameImageRenderer
{
    // Diagram.cs
    internal partial class Diagram : ILoggable
    {
        #region Private Methods

        /// <summary>
        /// Takes the largest X among the rightmost points of every CAD line, rectangle, circle and
        /// valid annotation. For example, a line reaching X=120 and a circle reaching X=150 give
        /// 150. With no objects, or only invalid annotations, the double.MinValue seed comes back
        /// unchanged, so callers must treat that value as "nothing found".
        /// </summary>
        private double FindRightExtremityForCadObjects()
        {
            // Seeded with the smallest double so that the first real coordinate always replaces it
            // through Math.Max.
            double dRight = double.MinValue;
            foreach (CadLine cadLine in _cadLines)
            {
                dRight = Math.Max(cadLine.FindExtremity(ExtremityType.Rightmost).X, dRight);
            }

            foreach (CadRectangle cadRectangle in _cadRectangles)
            {
                dRight = Math.Max(cadRectangle.FindExtremity(ExtremityType.Rightmost).X, dRight);
            }

            foreach (CadCircle cadCircle in _cadCircles)
            {
                dRight = Math.Max(cadCircle.FindExtremity(ExtremityType.Rightmost).X, dRight);
            }

            foreach (CadAnnotation cadAnnotation in _cadAnnotations)
            {
                // Annotations that are not valid are skipped entirely, so they can never widen the
                // extent.
                if (cadAnnotation.IsValid)
                {
                    dRight = Math.Max(cadAnnotation.FindExtremity(ExtremityType.Rightmost).X, dRight);
                }
            }

            return dRight;
        }

        /// <summary>
        /// Topmost means the smallest Y here. The seed is double.MaxValue and Math.Min lowers it,
        /// so an empty set of objects returns double.MaxValue. For example, a rectangle topping out
        /// at Y=40 and a line at Y=25 give 25.
        /// </summary>
        private double FindTopExtremityForCadObjects()
        {
            double dTop = double.MaxValue;
            foreach (CadLine cadLine in _cadLines)
            {
                dTop = Math.Min(cadLine.FindExtremity(ExtremityType.Topmost).Y, dTop);
            }

            foreach (CadRectangle cadRectangle in _cadRectangles)
            {
                dTop = Math.Min(cadRectangle.FindExtremity(ExtremityType.Topmost).Y, dTop);
            }

            foreach (CadCircle cadCircle in _cadCircles)
            {
                dTop = Math.Min(cadCircle.FindExtremity(ExtremityType.Topmost).Y, dTop);
            }

            foreach (CadAnnotation cadAnnotation in _cadAnnotations)
            {
                // As with the right extent, only valid annotations take part.
                if (cadAnnotation.IsValid)
                {
                    dTop = Math.Min(cadAnnotation.FindExtremity(ExtremityType.Topmost).Y, dTop);
                }
            }

            return dTop;
        }

        /// <summary>
        /// Bottommost means the largest Y, found the same way as the right extent. An empty set
        /// returns the double.MinValue seed.
        /// </summary>
        private double FindBottomExtremityForCadObjects()
        {
            double dBottom = double.MinValue;
            foreach (CadLine cadLine in _cadLines)
            {
                dBottom = Math.Max(cadLine.FindExtremity(ExtremityType.Bottommost).Y, dBottom);
            }

            foreach (CadRectangle cadRectangle in _cadRectangles)
            {
                dBottom = Math.Max(cadRectangle.FindExtremity(ExtremityType.Bottommost).Y, dBottom);
            }

            foreach (CadCircle cadCircle in _cadCircles)
            {
                dBottom = Math.Max(cadCircle.FindExtremity(ExtremityType.Bottommost).Y, dBottom);
            }

            foreach (CadAnnotation cadAnnotation in _cadAnnotations)
            {
                if (cadAnnotation.IsValid)
                {
                    dBottom = Math.Max(cadAnnotation.FindExtremity(ExtremityType.Bottommost).Y, dBottom);
                }
            }

            return dBottom;
        }

        /// <summary>
        /// The tests run in sequence and each can only switch the flag on, except the final
        /// PlySheet test, which overwrites whatever came before. Airport markers are always checked
        /// regardless of options. Misc and WallColumn are never switched on by any branch, so they
        /// always return false. Tank, wall and leader line types depend only on their own options,
        /// because the general ShowAnnotations test excludes them.
        /// </summary>
        private bool IsAnnotationCheckNeeded(FrameData.AnnotationType annotationType)
        {
            bool bIsClippingCheckNeeded = false;

            // Check for tank annotations
            if (_options.ShowTankAnnotation && annotationType == FrameData.AnnotationType.Tank)
            {
                // Tank annotations also fall in the exclusion list of the general test, so
                // ShowAnnotations alone never turns this on.
                bIsClippingCheckNeeded = true;
            }

            // Always check airport markers
            if (annotationType == FrameData.AnnotationType.AirportMarker ||
                annotationType == FrameData.AnnotationType.GableMeetingAirportMarker)
            {
                bIsClippingCheckNeeded = true;
            }

            // Check for wall annotations
            if (_options.ShowWallAnnotations)
            {
                // Wall, WallEndMark and WallRidge need ShowWallAnnotations. ShowAnnotations does
                // not cover them because the general test excludes them.
                if (annotationType == FrameData.AnnotationType.Wall ||
                    annotationType == FrameData.AnnotationType.WallEndMark ||
                    annotationType == FrameData.AnnotationType.WallRidge)
                {
                    bIsClippingCheckNeeded = true;
                }
            }

            // Check for leader line annotations.
            if (_options.ShowLeaderLineAnnotations && annotationType == FrameData.AnnotationType.LeaderLine)
            {
                bIsClippingCheckNeeded = true;
            }

            // Check for other annotations
            if (_options.ShowAnnotations && annotationType != FrameData.AnnotationType.Wall &&
                annotationType != FrameData.AnnotationType.WallRidge &&
                annotationType != FrameData.AnnotationType.Misc &&
                annotationType != FrameData.AnnotationType.Tank &&
                annotationType != FrameData.AnnotationType.WallColumn &&
                annotationType != FrameData.AnnotationType.LeaderLine &&
                annotationType != FrameData.AnnotationType.WallEndMark)
            {
                // Reached for every type outside the exclusion list. That includes airport
                // markers, which are already on, and PlySheet, which the next test can still turn
                // off.
                bIsClippingCheckNeeded = true;
            }

            // Ply sheets are checked only when drawing notes are displayed and included in scaling.
            if (annotationType == FrameData.AnnotationType.PlySheet)
            {
                // This assignment comes last so that it wins. For example, a PlySheet with
                // ShowAnnotations on is first flagged by the general test. It ends as false if
                // either DisplayDrawingNotes or IncludeNotesInScaling is off.
                bIsClippingCheckNeeded = _options.DisplayDrawingNotes && _options.IncludeNotesInScaling;
            }

            return bIsClippingCheckNeeded;
        }

        /// <summary>
        /// With the alternate option, the height is the vertical distance from the main shape's jig
        /// reference to the highest jig point, meaning the smallest Y. It falls back to the apex
        /// distance when no jig points exist or when the highest point sits exactly at the
        /// reference height. Without the option, the main shape's own JigHeight is used.
        /// SummarySymbolMapper calls this for the JIGHEIGHT symbol.
        /// </summary>
        private double CalculateJigHeight()
        {
            double dJigHeight;

            if (_options.UseAlternateJigHeightCalculation)
            {
                Vector2Collection jigPoints;
                // Fills jigPoints through the out parameter. The loop below relies on the
                // collection it returns.
                FindJigPoints(out jigPoints, true, false, false, false, false);

                // double.MaxValue doubles as the "no point seen" marker. If it survives the loop,
                // the collection was empty and the apex fallback is used.
                double dFail = double.MaxValue;
                double dTopmost = dFail;

                // Find the topmost jig point.
                foreach (Vector2 jigPoint in jigPoints)
                {
                    // The first point always replaces the marker. After that, only a smaller Y,
                    // meaning a higher point, replaces the current value.
                    if (dTopmost == dFail || jigPoint.Y < dTopmost)
                    {
                        dTopmost = jigPoint.Y;
                    }
                }

                if (dTopmost != dFail)
                {
                    // Sometimes we may aready be on a parallel heel - which is not a valid indication of the actual height if raked members are on the chord - so take the apex point in that case.
                    if (dTopmost != _mainShape.JigReference.Y)
                    {
                        // For example, a topmost jig point at Y=200 with the reference at Y=1400
                        // gives a jig height of 1200.
                        dJigHeight = Math.Abs(dTopmost - _mainShape.JigReference.Y);
                    }
                    else
                    {
                        // Used only when the highest jig point's Y is exactly equal to the
                        // reference Y. A tiny difference takes the branch above instead.
                        dJigHeight = Math.Abs(_mainShape.Apex.Y - _mainShape.JigReference.Y);
                    }
                }
                else
                {
                    // Nothing - so stick with the old way (2014.3).
                    dJigHeight = Math.Abs(_mainShape.Apex.Y - _mainShape.JigReference.Y);
                }
            }
            else
            {
                // Standard approach - up to 2014.3.
                dJigHeight = _mainShape.JigHeight;
            }

            return dJigHeight;
        }

        #endregion

        #region ILoggable Members

        /// <summary>
        /// Identifies the diagram in log output by job, truss reference and style. When _options is
        /// still null, both style parts read "(unknown)", so the id can be built without options.
        /// </summary>
        public string LogId
        {
            get
            {
                string styleName;
                string styleId;

                if (_options == null)
                {
                    styleName = styleId = "(unknown)";
                }
                else
                {
                    styleName = _options.StyleName;
                    styleId = _options.StyleId.ToString();
                }

                return String.Format("Job={0}, Ref={1}, Style={2} ({3})", _jobReference, _trussReference, styleName, styleId);
            }
        }

        public string ObjectType
        {
            get { return "Frame Diagram"; }
        }

        /// <summary>
        /// Does nothing unless the log is active. Each section is gated by a flag in the log's
        /// options. Frame geometry and the main shape, analog and hanger data need HasFrame. Scalar
        /// fields need IsVerbose. Dimension collections need any of HasDimensions, HasLabels or
        /// HasAnnotations. Labels, annotations and CAD objects each have their own flag. Scale data
        /// and auto notes are written whenever logging is on. The write order is fixed, so log
        /// readers see the sections in this sequence.
        /// </summary>
        public void DumpState(Log output)
        {
            if (output.IsLogging)
            {
                Settings.LoggingOptions settingsOptions = output.Options;

                if (settingsOptions.HasFrame)
                {
                    // Output Geometry
                    output.LogState(MembersStyleOverrideName, _members);
                    output.LogState("Dimensioning Members", _dimensioningMembers);
                    output.LogState("Posi Members", _posiMembers);
                    output.LogState(PlatesStyleOverrideName, _plates);
                    output.LogState("Panel Openings", _panelOpenings);
                    output.WriteCollection("Top Raked Lines", String.Empty, _rakedLines);
                    output.WriteCollection("Bottom Raked Lines", String.Empty, _bottomRakedLines);
                    output.LogState("Top User Dimensions", _userDimensions);
                    output.LogState("Offset User Dimensions", _offsetUserDimensions);
                    output.LogState(BearingsStyleOverrideName, _bearings);
                    output.LogState("Plywood Sheets", _plywoodSheets);
                    output.LogState("Bracing", _bracings);
                    output.LogState("Jig Points", _jigPoints);
                    output.LogState("Stud Clusters", _studClusters);
                }

                // Auto notes are not tied to HasFrame. They are listed whenever any exist,
                // numbered from 1 and quoted, for example 1: "note text".
                if (_autoNotes != null && _autoNotes.Count > 0)
                {
                    output.WriteLine("BEGIN Auto Notes");
                    int nIndex = 1;

                    foreach (string autoNote in _autoNotes)
                    {
                        output.WriteLine("\t{0}: \"{1}\"", nIndex++, autoNote);
                    }

                    output.WriteLine("END Auto Notes");
                }

                if (settingsOptions.HasFrame)
                {
                    // Written after the auto notes and still under HasFrame, so frame output is
                    // split around the notes.
                    output.LogState(_mainShape);
                    output.LogState(_analog);
                    output.LogState(_hangerData);
                }

                // The only state logged unconditionally once logging is on.
                output.LogState(_scaleData);

                // Reads the same options object as settingsOptions, through the log again.
                if (output.Options.IsVerbose)
                {
                    output.WriteBoolField("Is Changed", _isChanged);
                    output.WriteBoolField("Is Scab Joint Diagram", _isScabJointDiagram);
                    output.WriteIntField("Scab Joint ID", _scabJointId);
                    output.WriteStringField("Diagram Type Name", _diagramTypeName);
                    output.WritePositionField("Apex", _apex);
                    output.WritePositionField("Lower Apex", _lowerApex);
                    output.WriteBoolField("Is Symmetric", _isSymmetric);
                    output.WriteEnumField("Truss Application", _trussApplication);
                    output.WriteStringField("Truss Type", _trussType);
                    output.WriteRealField("Scale", _scaleWorldUnitsToLogicalUnits);
                    output.WriteScaleField("Set Scale", _setScaleInWorldUnits);
                    output.WriteRectangleField("Rectangle", _rectangle);
                    output.WriteDistanceField("Width", _widthInWorldUnits);
                    output.WriteDistanceField("Height", _heightInWorldUnits);
                    output.WritePaperSizeField("Scaled Width", _scaledWidthInLogicalUnits);
                    output.WritePaperSizeField("Scaled Height", _scaledHeightInLogicalUnits);
                    output.WritePositionField("Origin", _origin);
                    output.WritePositionField("Zoom Origin", _zoomOrigin);
                    output.WriteDistanceField("Zoom Width", _zoomWidth);
                    output.WriteDistanceField("Zoom Height", _zoomHeight);
                    output.WriteDistanceField("External Zoom Width", _externalZoomWidth);
                    output.WriteDistanceField("External Zoom Height", _externalZoomHeight);
                    output.WriteDistanceField("Total Zoom Width", _totalZoomWidth);
                    output.WriteDistanceField("Total Zoom Height", _totalZoomHeight);
                    output.WritePositionField("Zoom Point", _zoomPoint);
                    output.WriteScaleField("Scale in Use", _scaleToDisplay);
                    output.WriteBoolField("Show Member Text", _showMemberText);
                    output.WriteBoolField("Show Symmetric Zigzag", _showSymmetricZigZag);
                    output.WriteBoolField("Show Auto Notes", _showAutoNotes);
                    output.WriteBoolField("Show Raked", _showRaked);
                    output.WriteIntField("Show Part ID", _showPartId);
                    output.WriteIntField("Part Count", _numberOfParts);

                    // The stub line equations are written only when their defined flags are set,
                    // so undefined stubs leave no entry.
                    if (_isLeftStubDefined)
                    {
                        output.WriteLineEquation("Left Stub Line", _leftStubLine);
                    }

                    if (_isRightStubDefined)
                    {
                        output.WriteLineEquation("Right Stub Line", _rightStubLine);
                    }

                    output.WriteStringField("Detail", _trussDetail);
                    output.WriteBoolField("Room Height Dimension Added", _isRoomHeightDimensionAdded);
                    output.WriteBoolField("Is Ultraspan", _isUltraspanTruss);
                    output.WriteBoolField("Is Rotated", _isRotated);
                    output.WriteEnumField("Rotation Status", _rotationStatus);
                    output.WriteAngleField("Rotation Angle", _rotationAngle);
                    output.WriteEnumField("Rotation Style", _rotationStyle);
                    output.WriteDistanceField("Old Width", _oldWidth);
                    output.WriteDistanceField("Old Height", _oldHeight);
                    output.WriteBoolField("Is Variant", _isVariant);
                    output.WriteIntField("Display Joint ID", _jointId);
                    output.WriteIntField("Display Plate ID", _plateId);
                    output.WriteStringField("Job", _jobReference);
                    output.WriteStringField("Truss", _trussReference);
                    output.WriteBoolField("Hide Default Rafter Bracing", _hideDefaultRafterBracing);
                    output.LogState("Truss Part Descriptions", _partNames);
                    output.LogState("Horizontal View", _horizontalViewDrawingItems);
                    output.LogState("Vertical View", _verticalViewDrawingItems);
                    output.WriteEnumField("View Type", _viewType);
                    output.WriteStringField("WMF Path", _wmfPath);
                }

                // Any one of the three flags brings in every dimension collection, including the
                // title and annotation dimensions.
                if (settingsOptions.HasDimensions || settingsOptions.HasLabels || settingsOptions.HasAnnotations)
                {
                    // Output Dimensions
                    output.LogState(_titleDimension);
                    output.LogState(_topAnnotationDimension);
                    output.LogState(_bottomAnnotationDimension);
                    output.LogState("Internal Dimensions", _internalDimensions);
                    output.LogState("Top Horizontal Truncated Area Dimensions", _topTruncatedAreaDimensions);
                    output.LogState("Top Horizontal Dimensions", _topHorizontalDimensions);
                    output.LogState("Bottom Horizontal Dimensions", _bottomHorizontalDimensions);
                    output.LogState("Left Vertical Dimensions", _leftVerticalDimensions);
                    output.LogState("Right Vertical Dimensions", _rightVerticalDimensions);
                    output.LogState("Top Raked Dimensions", _topRakedDimensions);
                    output.LogState("Bottom Raked Dimensions", _bottomRakedDimensions);
                    output.LogState("User Dimensions", _userInternalDimensions);
                    output.LogState("Offset Dimensions", _offsetDimensions);

                    // Unused dimensions appear only when missing points are also requested, and
                    // only inside this dimension section.
                    if (settingsOptions.IncludeMissingPoints)
                    {
                        output.LogState("Unused Dimensions", _unusedDimensions);
                    }
                }

                if (settingsOptions.HasLabels)
                {
                    output.LogState("Interior Labels", _interiorLabels);
                }

                if (settingsOptions.HasAnnotations)
                {
                    output.LogState("Annotations", _annotations);
                    output.LogState("User Annotations", _userAnnotations);
                    // The attic room annotation is logged only once it has been initialised.
                    if (_atticRoomAnnotation.IsInitialised)
                    {
                        output.LogState(_atticRoomAnnotation);
                    }
                }

                if (settingsOptions.HasCadObjects)
                {
                    output.LogState("CAD Lines", _cadLines);
                    output.LogState("CAD Circles", _cadCircles);
                    output.LogState("CAD Rectangles", _cadRectangles);
                    output.LogState("CAD Annotations", _cadAnnotations);
                }
            }
        }

        #endregion
        
        #region Private Nested Helper Classes for Sorting

        // Defines the order in which to arrange dimensions for offseting
        private class DimensionOriginalPointSort : IComparer<Dimension>
        {
            /// <summary>
            /// Chooses the axis and direction used by Compare. The default constructor sets
            /// ascending X.
            /// </summary>
            private SortOrder _sortOrder;

            public DimensionOriginalPointSort()
            {
                _sortOrder = SortOrder.XLesserToGreater;
            }

            public DimensionOriginalPointSort(SortOrder sortOrder)
            {
                _sortOrder = sortOrder;
            }

            /// <summary>
            /// Orders dimensions by the position of their first point only, so every dimension
            /// compared must have at least one point. Ties need exactly equal coordinates on the
            /// chosen axis. For example, XGreaterToLesser with left X=10 and right X=5 returns -1,
            /// which puts the left dimension first.
            /// </summary>
            public int Compare(Dimension left, Dimension right)
            {
                int nResult;
                Vector2 leftPoint = left.Points[0].Position;
                Vector2 rightPoint = right.Points[0].Position;

                switch (_sortOrder)
                {
                    case SortOrder.XGreaterToLesser:
                        if (leftPoint.X == rightPoint.X)
                        {
                            nResult = 0;
                        }
                        else
                        {
                            nResult = leftPoint.X > rightPoint.X ? -1 : 1;
                        }

                        break;
                    case SortOrder.YGreaterToLesser:
                        if (leftPoint.Y == rightPoint.Y)
                        {
                            nResult = 0;
                        }
                        else
                        {
                            // Descending Y: for example, left Y=300 and right Y=100 returns -1, so
                            // 300 sorts ahead of 100.
                            nResult = leftPoint.Y > rightPoint.Y ? -1 : 1;
                        }

                        break;
                    case SortOrder.YLesserToGreater:
                        if (leftPoint.Y == rightPoint.Y)
                        {
                            nResult = 0;
                        }
                        else
                        {
                            // Ascending Y: a smaller left Y returns -1 and sorts first.
                            nResult = leftPoint.Y > rightPoint.Y ? 1 : -1;
                        }

                        break;
                    case SortOrder.XLesserToGreater:
                    // Any sort order not matched above falls through to ascending X.
                    default:
                        if (leftPoint.X == rightPoint.X)
                        {
                            nResult = 0;
                        }
                        else
                        {
                            nResult = leftPoint.X > rightPoint.X ? 1 : -1;
                        }

                        break;
                }

                return nResult;
            }
        }

        // Defines the order in which to arrange bearings by a reference point
        private class BearingPointComparer : IComparer<Bearing>
        {
            /// <summary>
            /// When true, bearings are compared on X. Otherwise they are compared on Y.
            /// </summary>
            private bool _horizontalSort;
            private ObjectPoint _comparisonPoint;

            public BearingPointComparer(ObjectPoint comparisonPoint, bool horizontalSort)
            {
                _horizontalSort = horizontalSort;
                _comparisonPoint = comparisonPoint;
            }

            /// <summary>
            /// Both bearings are measured at the same reference point. Horizontal sorting is
            /// ascending X. Vertical sorting is descending Y, so a bearing at Y=300 comes before
            /// one at Y=100. Exactly equal values compare as 0.
            /// </summary>
            public int Compare(Bearing lhs, Bearing rhs)
            {
                Vector2 ptCompLhs = lhs.FindPoint(_comparisonPoint);
                Vector2 ptCompRhs = rhs.FindPoint(_comparisonPoint);

                double dCompLhs = _horizontalSort ? ptCompLhs.X : ptCompLhs.Y;
                double dCompRhs = _horizontalSort ? ptCompRhs.X : ptCompRhs.Y;

                if (dCompLhs == dCompRhs)
                {
                    return 0;
                }
                else if (_horizontalSort)
                {
                    return (dCompLhs < dCompRhs) ? -1 : 1;
                }
                else
                {
                    return (dCompLhs > dCompRhs) ? -1 : 1;
                }
            }
        }

        // Defines the order in which to arrange members for a pseudo truss.
        private class FptMemberLowYFirst : IComparer<PointMember>
        {
            /// <summary>
            /// Puts the larger Y first. For example, Y=50 against Y=20 returns -1. Under the file's
            /// convention that smaller Y is higher, this places the lowest members first. Ties need
            /// exactly equal Y.
            /// </summary>
            public int Compare(PointMember left, PointMember right)
            {
                int nResult;

                if (left.Point.Y > right.Point.Y)
                {
                    nResult = -1;
                }
                else if (left.Point.Y < right.Point.Y)
                {
                    nResult = 1;
                }
                else
                {
                    nResult = 0;
                }

                return nResult;
            }

            /// <summary>
            /// The comparer holds no state, so one shared instance serves every sort.
            /// </summary>
            public static readonly FptMemberLowYFirst Instance = new FptMemberLowYFirst();
        }

        private class FptMemberLeftToRight : IComparer<PointMember>
        {
            /// <summary>
            /// Sorts by ascending X. X values within 0.01 of each other count as the same column
            /// and are then ordered by ascending Y using exact equality. For example, X=10.004 and
            /// X=10.0 are treated as one column, so the member with the smaller Y comes first.
            /// </summary>
            public int Compare(PointMember lhs, PointMember rhs)
            {
                int nResult;

                if (Tolerance.IsNearEqual(lhs.Point.X, rhs.Point.X, 0.01))
                {
                    nResult = (lhs.Point.Y == rhs.Point.Y) ? 0 : (lhs.Point.Y > rhs.Point.Y) ? 1 : -1;
                }
                else
                {
                    nResult = lhs.Point.X < rhs.Point.X ? -1 : 1;
                }

                return nResult;
            }

            /// <summary>
            /// Stateless shared instance, like FptMemberLowYFirst.Instance.
            /// </summary>
            public static readonly FptMemberLeftToRight Instance = new FptMemberLeftToRight();
        }

        // Defines the order in which to arrange projected points.
        private class ProjectedPointPairComparer : IComparer<KeyValuePair<Vector2, Vector2>>
        {
            private bool _sortByY;

            public ProjectedPointPairComparer(bool sortByY)
            {
                _sortByY = sortByY;
            }

            /// <summary>
            /// Only the keys take part, and the paired values are ignored. Keys that are near equal
            /// within a tolerance of 1 compare as 0 before any axis test. Otherwise the chosen axis
            /// is compared exactly in ascending order. A near-equal pair can still differ on the
            /// axis, so a sort may place such pairs in either order.
            /// </summary>
            public int Compare(KeyValuePair<Vector2, Vector2> lhs, KeyValuePair<Vector2, Vector2> rhs)
            {
                int nResult;

                if (lhs.Key.IsNearEqual(rhs.Key, 1))
                {
                    nResult = 0;
                }
                else
                {
                    if (_sortByY)
                    {
                        nResult = (lhs.Key.Y == rhs.Key.Y) ? 0 :
                            (lhs.Key.Y < rhs.Key.Y) ? -1 : 1;
                    }
                    else
                    {
                        nResult = (lhs.Key.X == rhs.Key.X) ? 0 :
                            (lhs.Key.X < rhs.Key.X) ? -1 : 1;
                    }
                }

                return nResult;
            }
        }

        /// <summary>
        /// Wraps a dimension definition so that it can be written to the log as an unused
        /// dimension.
        /// </summary>
        private class UnusedDimension : ILoggable
        {
            private DimensionOptions _dimensionOptions;

            public UnusedDimension(DimensionOptions dimension)
            {
                _dimensionOptions = dimension;
            }

            public string LogId
            {
                // Formatted with the invariant culture, giving the id followed by the name in
                // brackets.
                get { return String.Format(CultureInfo.InvariantCulture, "{0} ({1})", _dimensionOptions.Id, _dimensionOptions.Name); }
            }

            public string ObjectType
            {
                get { return "Unused Dimension"; }
            }

            /// <summary>
            /// Writes the orientation, then each point with a two-digit index starting at #01,
            /// between BEGIN and END markers.
            /// </summary>
            public void DumpState(Log output)
            {
                output.WriteEnumField("Orientation", _dimensionOptions.Orientation);

                int pointIndex = 1;
                output.WriteLine("BEGIN Dimension Points");

                foreach (DimensionPointOptions point in _dimensionOptions.Points)
                {
                    output.WriteLine("\t#{0:D2}: {1}", pointIndex++, Log.SummariseDimensionPoint(point));
                }

                output.WriteLine("END Dimension Points");
            }
        }

        /// <summary>
        /// Carries the top and bottom heel points with a flag saying whether a heel height was set.
        /// A default instance has the flag false. Being a struct, it is copied on assignment, so
        /// setting a property on a copy leaves the original unchanged.
        /// </summary>
        internal struct HeelHeightInfo
        {
            #region Public Properties

            public bool IsHeelHeightSet
            {
                get { return _isHeelHeightSet; }
                set { _isHeelHeightSet = value; }
            }

            public Vector2 HeelBottom
            {
                get { return _heelBottom; }
                set { _heelBottom = value; }
            }

            public Vector2 HeelTop
            {
                get { return _heelTop; }
                set { _heelTop = value; }
            }

            #endregion

            #region Private Data

            private bool _isHeelHeightSet;
            private Vector2 _heelBottom;
            private Vector2 _heelTop;

            #endregion

            #region Constructors

            /// <summary>
            /// Note the argument order: top, then bottom, then the flag.
            /// </summary>
            public HeelHeightInfo(Vector2 top, Vector2 bottom, bool isHeightSet)
            {
                _isHeelHeightSet = isHeightSet;
                _heelTop = top;
                _heelBottom = bottom;
            }

            #endregion
        }

        /// <summary>
        /// A truss part with a display name and a quantity text. Instances sort and log by PartId
        /// alone.
        /// </summary>
        internal class PartDescriptor : IComparable<PartDescriptor>, ILoggable
        {
            #region Public Properties

            public string PartName
            {
                get { return _partName; }
            }

            public string Quantity
            {
                get { return _quantity; }
            }

            public int PartId
            {
                get { return _partId; }
                set { _partId = value; }
            }

            #endregion

            #region Private Members

            private string _partName;
            private string _quantity;
            private int _partId;

            #endregion

            #region Constructor

            public PartDescriptor()
            {
                _partName = String.Empty;
                _quantity = String.Empty;
                // -1 marks a descriptor without an id. It sorts before any non-negative id.
                _partId = -1;
            }

            public PartDescriptor(int id, string name, string quantity)
            {
                _partId = id;
                _partName = name;
                _quantity = quantity;
            }

            #endregion

            #region IComparable Members

            /// <summary>
            /// Compares PartId only, so two descriptors with equal ids compare as 0 even when their
            /// names differ. For example, ids 3 and 7 return -1.
            /// </summary>
            public int CompareTo(PartDescriptor other)
            {
                int nCompareResult;

                if (_partId == other._partId)
                {
                    nCompareResult = 0;
                }
                else if (_partId > other._partId)
                {
                    nCompareResult = 1;
                }
                else
                {
                    nCompareResult = -1;
                }

                return nCompareResult;
            }

            #endregion

            #region ILoggable Members

            public string LogId
            {
                // Gives the id in plain decimal with a hash, for example #5, or #-1 for a default
                // descriptor.
                get { return String.Format(CultureInfo.InvariantCulture, "#{0:D}", _partId); }
            }

            public string ObjectType
            {
                get { return "Truss Part Description"; }
            }

            public void DumpState(Log output)
            {
                output.WriteStringField("Part Name", _partName);
                output.WriteStringField("Quantity", _quantity);
            }

            #endregion
        }

        // Links a member with a flag saying whether or not it's a pretend one in order to add it to a list.
        internal class PolygonContainer : ILoggable
        {
            /// <summary>
            /// Set only by the constructors. Only the pretend flag can change afterwards.
            /// </summary>
            private Member _member;
            private bool _isPretend;

            public Member Member
            {
                get { return _member; }
            }

            public bool IsPretend
            {
                get { return _isPretend; }
                set { _isPretend = value; }
            }

            public PolygonContainer()
            {
                // The default constructor supplies a fresh Member rather than null, so Member is
                // non-null unless null is passed to the other constructor.
                _member = new Member();
                _isPretend = false;
            }

            public PolygonContainer(Member member, bool isPretend)
            {
                _member = member;
                _isPretend = isPretend;
            }

            #region ILoggable Members

            public string LogId
            {
                // Falls back to "(unknown)" only when a null member was passed in.
                get { return _member != null ? this.Member.LogId : "(unknown)"; }
            }

            public string ObjectType
            {
                get { return "Member Container"; }
            }

            public void DumpState(Log output)
            {
                output.WriteBoolField("Is Pretend", _isPretend);
            }

            #endregion
        }

        /// <summary>
        /// A group of members identified by RefId, which is -1 until assigned.
        /// </summary>
        internal class MemberCluster : ILoggable
        {
            #region Public Properties

            public int RefId
            {
                get { return _refId; }
                set { _refId = value; }
            }

            /// <summary>
            /// Returns the live list, so callers can add or remove members in place.
            /// </summary>
            public List<Member> Members
            {
                get { return _members; }
            }

            #endregion

            #region Constructors

            public MemberCluster(IEnumerable<Member> members)
            {
                _refId = -1;
                // Builds a new list from the given sequence, so later changes to the source
                // collection do not alter the cluster's list.
                _members = new List<Member>(members);
            }

            public MemberCluster()
            {
                _refId = -1;
                _members = new List<Member>();
            }

            #endregion

            #region Private Data

            private int _refId;
            private List<Member> _members;

            #endregion

            #region ILoggable Members

            public string LogId
            {
                // Uses at least two digits, so RefId 4 logs as #04 and the unassigned -1 logs as
                // #-01.
                get { return String.Format(CultureInfo.InvariantCulture, "#{0:D2}", _refId); }
            }

            public string ObjectType
            {
                get { return "Member Cluster"; }
            }

            /// <summary>
            /// Lists each member's Id numbered from 1, or writes "(no members)" when the list is
            /// empty.
            /// </summary>
            public void DumpState(Log output)
            {
                // Members
                if (_members != null && _members.Count > 0)
                {
                    int membersCounter = 1; output.WriteLine("BEGIN Members");

                    foreach (Member member in _members)
                    {
                        output.WriteLine("\t{0}: {1}", membersCounter++, member.Id);
                    }

                    output.WriteLine("END Members");
                }
                else
                {
                    output.WriteLine("(no members)");
                }
            }

            #endregion
        }

        #endregion

        #region Classes

        /// <summary>
        /// Resolves the JIGHEIGHT and PRATCHHEIGHT summary symbols to lengths formatted for the
        /// parent diagram's output. It reads the parent's _options and _mainShape directly, so both
        /// must be set before any symbol is mapped.
        /// </summary>
        private class SummarySymbolMapper : ISymbolMapping
        {
            private const string _jigHeightSymbol = "JIGHEIGHT";
            private const string _pratchHeightSymbol = "PRATCHHEIGHT";

            public SummarySymbolMapper(Diagram parent)
            {
                _diagram = parent;
            }

            /// <summary>
            /// Treats the value as millimetres, converts it to the output context's native units,
            /// then formats it as a distance.
            /// </summary>
            private string FormatLength(double lengthValue)
            {
                FrameOutputContext outputContext = _diagram._options.OutputContext;
                double convertedLengthValue = Units.MillimetresToNativeUnits(outputContext, lengthValue);
                string formattedLengthValue = outputContext.FormatMeasurementValue(convertedLengthValue, MeasurementType.Distance, false, false, String.Empty);
                return formattedLengthValue;
            }

            #region ISymbolMapping Implementation

            /// <summary>
            /// Searches for known symbols - comparisons are performed against an upper-case version of the string.
            /// </summary>
            public bool TryMapSymbol(string symbolName, out string symbolValue)
            {
                bool mappedSymbol;

                // Null, empty or whitespace names map to nothing and return false with an empty
                // value.
                if (String.IsNullOrWhiteSpace(symbolName))
                {
                    symbolValue = String.Empty;
                    mappedSymbol = false;
                }
                else
                {
                    mappedSymbol = true;

                    // The symbol constants are upper case, so "jigHeight" and "JigHeight" both
                    // match JIGHEIGHT.
                    string upperCaseSymbolName = symbolName.ToUpperInvariant();
                    switch (upperCaseSymbolName)
                    {
                        case _jigHeightSymbol:
                            symbolValue = FormatLength(_diagram.CalculateJigHeight());
                            break;

                        case _pratchHeightSymbol:
                            symbolValue = FormatLength(_diagram._mainShape.PratchHeight);
                            break;

                        default:
                            // Unknown symbols return false with an empty value, so callers can try
                            // other mappings.
                            mappedSymbol = false;
                            symbolValue = String.Empty;
                            break;
                    }
                }

                return mappedSymbol;
            }

            #endregion

            /// <summary>
            /// Set once by the constructor and shared by every mapping call.
            /// </summary>
            private Diagram _diagram;
        }

        private class CompareJigPositions : IComparer<Jig>
        {
            #region Constructor

            /// <summary>
            /// Ascending X is chosen when isSortAscendingX is true. Otherwise the sort is
            /// descending Y.
            /// </summary>
            public CompareJigPositions(bool isSortAscendingX, bool withCamber, bool isRelative)
            {
                _pointComparer = isSortAscendingX ? Vector2.CompareAscendingX : Vector2.CompareDescendingY;
                _withCamber = withCamber;
                _isRelative = isRelative;
            }

            #endregion

            #region Private Methods

            /// <summary>
            /// Without camber, the plain jig point is returned. With relative camber, Y becomes the
            /// camber itself. With absolute camber, the camber is added to Y. For example, a jig
            /// point at Y=500 with camber 12 yields Y=12 in relative mode and Y=512 in absolute
            /// mode.
            /// </summary>
            private Vector2 CalculateJigPoint(Jig jig)
            {
                Vector2 calculatedJigPoint = jig.JigPoint;
                if (_withCamber)
                {
                    if (_isRelative)
                    {
                        calculatedJigPoint.Y = jig.Camber;
                    }
                    else
                    {
                        calculatedJigPoint.Y += jig.Camber;
                    }
                }

                return calculatedJigPoint;
            }

            #endregion

            #region IComparer Members

            /// <summary>
            /// Both jigs are adjusted by the same camber rule before the chosen point comparer
            /// decides their order.
            /// </summary>
            public int Compare(Jig lhs, Jig rhs)
            {
                Vector2 calculatedLeft = CalculateJigPoint(lhs);
                Vector2 calculatedCenter = CalculateJigPoint(rhs);
                return _pointComparer.Compare(calculatedLeft, calculatedCenter);
            }

            #endregion

            #region Private Data

            private IComparer<Vector2> _pointComparer;
            private bool _withCamber;
            private bool _isRelative;
            #endregion
        }

        /// <summary>
        /// Assists in the management of dimension manager areas. These are groups of related dimensions to sstack that are offset in some way from the holding frame.
        /// </summary>
        private class DimensionsAreaManager
        {
            #region Public Methods

            /// <summary>
            /// Starts with no priority groups. Each group is created the first time a dimension
            /// with that priority is placed.
            /// </summary>
            public DimensionsAreaManager()
            {
                _groupDimensionsManagers = new Dictionary<int, PriorityGroupDimensionsManager>();
            }

            /// <summary>
            /// Adds up the new-line total offset of every group whose priority value is strictly
            /// greater than the given one. For example, with groups 1, 2 and 3 totalling 5, 7 and
            /// 9, priority 1 gets 16 and priority 3 gets 0. A priority that has no group yet still
            /// gets the sum of the groups above it.
            /// </summary>
            public double CalculateOffsetForPriorityGroup(int priority)
            {
                double dNeededOffset = 0;

                if (_groupDimensionsManagers != null)
                {
                    foreach (int groupPriority in _groupDimensionsManagers.Keys)
                    {
                        if (groupPriority > priority)
                        {
                            PriorityGroupDimensionsManager manager = _groupDimensionsManagers[groupPriority];
                            dNeededOffset += manager.CalculateTotalOffsetNewLine();
                        }
                    }
                }

                return dNeededOffset;
            }

            #endregion

            #region Public Methods

            public PriorityGroupDimensionsManager GetGroupDimensionsManager(Dimension dimension, bool checkHorizontalCollision, out int lineId, out double dimensionOffset)
            {
                dimensionOffset = 0;
                lineId = 0;
                PriorityGroupDimensionsManager returnManager = null;

                if (dimension != null)
                {
                    int dimensionPriority = dimension.Priority;

                    if (_groupDimensionsManagers.TryGetValue(dimension.Priority, out returnManager))
                    {
                        // Only the out values are used. Whether a new line is needed is not passed
                        // back to the caller.
                        returnManager.IsNewLineRequired(dimension, checkHorizontalCollision, out lineId, out dimensionOffset);
                    }
                    else
                    {
                        returnManager = new PriorityGroupDimensionsManager(dimensionPriority);
                        _groupDimensionsManagers.Add(dimensionPriority, returnManager);
                    }

                    // For example, an offset of 4 within the group plus 16 from higher-valued
                    // groups gives a dimensionOffset of 20.
                    dimensionOffset += CalculateOffsetForPriorityGroup(dimensionPriority);
                }

                return returnManager;
            }

            /// <summary>
            /// Applies the same extra offset to every priority group, passing -1 as the third
            /// argument to each.
            /// </summary>
            public void AddOffset(OutputContext output, double offsetToAdd)
            {
                foreach (PriorityGroupDimensionsManager lineManager in _groupDimensionsManagers.Values)
                {
                    lineManager.UpdateDimensionPosition(output, offsetToAdd, -1);
                }
            }

            #endregion

            #region Private Data

            /// <summary>
            /// Keyed by dimension priority, with one manager per priority value.
            /// </summary>
            private Dictionary<int, PriorityGroupDimensionsManager> _groupDimensionsManagers;

            #endregion
        }

        /// <summary>
        /// Assists in the management of dimensions of the same priority - which reside at different offsets.
        /// </summary>
        private partial class PriorityGroupDimensionsManager
        {
            #region Public Constructors

            /// <summary>
            /// The lines are held in a SortedDictionary keyed by line id, so they are always
            /// visited in ascending id order.
            /// </summary>
            public PriorityGroupDimensionsManager(int priority)
            {
                _priority = priority;
                _groupedDimensions = new SortedDictionary<int, DimensionsLineManager>();
            }

            #endregion

            #region Public Methods

            public bool IsNewLineRequired(Dimension dimension, bool checkHorizontalCollision, out int lineId, out double offset)
            {
                bool isNewLineRequired = true;
                offset = 0;
                lineId = 0;

                if (dimension.Priority == _priority)
                {
                    DimensionsLineManager lineManager = FindFirstFittingLine(dimension, checkHorizontalCollision, Int32.MinValue, out isNewLineRequired);
                    lineId = lineManager.LineId;
                    offset = CalculateOffsetToLine(lineId);
                }

                return isNewLineRequired;
            }

            public bool FindOffsetToFirstFittingPosition(Dimension dimension, bool checkHorizontalCollision, out double offset)
            {
                offset = 0;
                double dimensionHeight = dimension != null ? dimension.CalculateHeight() : 0;

                foreach (KeyValuePair<int, DimensionsLineManager> kvp in _groupedDimensions)
                {
                    DimensionsLineManager lineManager = kvp.Value;

                    if (lineManager.CanDimensionFitInLine(dimension, checkHorizontalCollision))
                    {
                        if (dimensionHeight < lineManager.Height || Tolerance.IsNearEqual(dimensionHeight, lineManager.Height, 0.01))
                        {
                            offset = CalculateOffsetToLine(kvp.Key);
                            return true;
                        }
                    }
                }

                offset = CalculateTotalOffsetNewLine();
                return false;
            }

            #endregion

            #region Private Data

            /// <summary>
            /// Only dimensions with this priority are accepted by IsNewLineRequired.
            /// </summary>
            private int _priority;
            private SortedDictionary<int, DimensionsLineManager> _groupedDimensions;

            #endregion
        }

        #endregion 
    }
}
