/*
 * Moves output records of walls and floors into a WUP-local frame and supplies the polygon helpers
 * used for sheathing, beampocket and obstruction layouts. The Convert...WUPOrigin methods walk an
 * assembly tree top-down with one Transform3D supplied by the caller. Each assembly converts its
 * members (outline points, side views, cut features), then its sub-assemblies by recursion, then
 * rebuilds its feature list from opening holes, obstructions and nailing lines. The wall path
 * changes the records it is given. ConvertFloorToWUPDirection builds its own
 * shift-and-optional-turn transform from the non-decking member extents and returns a clone,
 * though opening holes and nailing lines of the original floor record are still updated in place.
 * The remaining static methods are geometry helpers on PolygonN, FPoint and LineSeg: bounds,
 * merging, point ordering, intersection and rectangle building for beampockets and obstructions.
 */
namespace LormeNix.Production.Output.WUP.Utilities
{
    #region Namespace Declarations

    using LormeNix.ProductionShared.CommonUtilities;
    using LormeNix.ProductionShared.DriverControlImplementations;
    using LormeNix.ProductionShared.DriverControlInterfaces;
    using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
    using LormeNix.ProductionShared.DriverControlInterfaces.Common;
    using LormeNix.ProductionShared.Geometry;
    using LormeNix.Production.Output.WUP.Layers.Components;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    #endregion

    /// <summary>
    /// Every member is static and the only field is the read-only MinPoint; all working state lives
    /// in the records and Transform3D objects that callers pass in, and many methods change those
    /// objects.
    /// </summary>
    public static class WUPGeometryHelper
    {
        #region Public Methods

        /// <summary>
        /// Adds to the transform a turn about a vertical axis through origin: shift origin to zero,
        /// turn by radianAngle about Y, shift back, so origin itself stays put. The three calls
        /// must stay in this order; turning first would swing the shape about the frame's zero
        /// instead. Example, with the steps applied in call order: a turn of π through origin (20,
        /// 0, 10) sends x to 40 - x and z to 20 - z.
        /// </summary>
        public static void RotateYAroundOriginPoint(this Transform3D transform, float radianAngle, Point3D origin)
        {
            transform.Translate(-origin.X, -origin.Y, -origin.Z);
            transform.RotateY(radianAngle);
            transform.Translate(origin.X, origin.Y, origin.Z);
        }

        /// <summary>
        /// Converts a tree of assembly records in place and returns a new list holding the same
        /// record objects. Each record gets its members converted, then its sub-assemblies by
        /// recursion with the same transform, then a rebuilt feature list. Because the records
        /// themselves change, calling this twice on the same tree applies the transform twice.
        /// </summary>
        public static List<IOutputAssemblyRecord> ConvertAssemblyListToWUPOrigin(IEnumerable<IOutputAssemblyRecord> assemblyRecordList, Transform3D transform)
        {
            var convertedAssemblyList = new List<IOutputAssemblyRecord>();
            // Cast throws InvalidCastException when a record is not an OutputAssemblyRecord, since
            // the setters used below exist only on the concrete type; an empty input yields an
            // empty list.
            foreach (OutputAssemblyRecord assemblyRecord in assemblyRecordList.Cast<OutputAssemblyRecord>())
            {
                assemblyRecord.MemberList = ConvertMembersToWUPOrigin(assemblyRecord.MemberList, transform);
                assemblyRecord.AssemblyList = ConvertAssemblyListToWUPOrigin(assemblyRecord.AssemblyList, transform);
                // The feature list is rebuilt from only three kinds, in the order opening holes,
                // obstructions, nailing lines; features of any other kind are not carried over and
                // vanish from the record once the new list is assigned below.
                List<IOutputAssemblyFeature> assemblyFeatureList = new List<IOutputAssemblyFeature>();
                assemblyFeatureList.AddRange(ConvertOpeningHolesToWUPOrigin(assemblyRecord.AssemblyFeatures.OfType<IOutputOpeningHole>(), transform));
                // Only the Obstruction and ObstructionSafeWorkingLoad functions pass, meeting the
                // precondition of ConvertObstructionRecordsToWUPOrigin; obstructions that method
                // then declines are dropped from the record as well.
                assemblyFeatureList.AddRange(ConvertObstructionRecordsToWUPOrigin(assemblyRecord.AssemblyFeatures.OfType<IOutputAssemblyObstructionRecord>().Where(a => a.Function == ObstructionFunction.Obstruction || a.Function == ObstructionFunction.ObstructionSafeWorkingLoad), transform));
                // Nailing lines use the wall mode of ConvertNailingLineRecordsToWUPOrigin: their
                // points are changed in place and their ends are then swapped so the start has the
                // larger X.
                assemblyFeatureList.AddRange(ConvertNailingLineRecordsToWUPOrigin(assemblyRecord.AssemblyFeatures.OfType<IOutputNailingLineRecord>().Where(a => a != null), transform));
                assemblyRecord.AssemblyFeatures = assemblyFeatureList;
                convertedAssemblyList.Add(assemblyRecord);
            }

            return convertedAssemblyList;
        }

        /// <summary>
        /// Converts each member in place, its outline points, its side views and its cut features,
        /// all through the same transform; the returned list holds the same objects. Cast throws
        /// InvalidCastException for a member that is not an OutputMemberRecord.
        /// </summary>
        public static List<IOutputMemberRecord> ConvertMembersToWUPOrigin(IEnumerable<IOutputMemberRecord> memberRecordList, Transform3D transform)
        {
            var convertedMemberList = new List<IOutputMemberRecord>();
            foreach (OutputMemberRecord memberRecord in memberRecordList.Cast<OutputMemberRecord>())
            {
                // Points go through ConvertPoints2ToWUPOrigin, so a member outline of exactly two
                // points has only its first point moved.
                memberRecord.Points = ConvertPoints2ToWUPOrigin(memberRecord.Points, transform);
                memberRecord.SideViews = ConvertSideViewsToWUPOrigin(memberRecord.SideViews, transform);
                // Cut features are replaced by mirrored copies rather than moved point by point,
                // see ConvertPieceFeaturesToWUPOrigin; other piece features pass through
                // unchanged.
                memberRecord.PieceFeatures = ConvertPieceFeaturesToWUPOrigin(memberRecord.PieceFeatures, transform);
                convertedMemberList.Add(memberRecord);
            }

            return convertedMemberList;
        }

        /// <summary>
        /// Moves each opening hole's coordinate list in place and returns the same hole objects in
        /// a new list; the two-point rule of ConvertPoints2ToWUPOrigin applies to hole coordinates
        /// too.
        /// </summary>
        public static List<IOutputOpeningHole> ConvertOpeningHolesToWUPOrigin(IEnumerable<IOutputOpeningHole> openingHoleList, Transform3D transform)
        {
            var convertedOpeningHoleList = new List<IOutputOpeningHole>();
            foreach (OutputOpeningHole openingHole in openingHoleList.Cast<OutputOpeningHole>())
            {
                openingHole.CoordinateList = ConvertPoints2ToWUPOrigin(openingHole.CoordinateList, transform);
                convertedOpeningHoleList.Add(openingHole);
            }

            return convertedOpeningHoleList;
        }

        /// <summary>
        /// This function will only handle obstruction which function is Obstruction or ObstructionSafeWorkingLoad
        /// Don't call this function with any other obstruction functions, like Liftingpoint, etc.
        /// </summary>
        public static List<IOutputAssemblyObstructionRecord> ConvertObstructionRecordsToWUPOrigin(IEnumerable<IOutputAssemblyObstructionRecord> obstructionRecordList, Transform3D transform)
        {
            // Records this method does not keep are neither changed nor returned, so a caller that
            // replaces its feature list with the result loses them. Kept records are changed in
            // place: receptacle obstructions by the first branch, then circular obstructions and
            // lifting points by the second.
            var convertedObstructionList = new List<IOutputAssemblyObstructionRecord>();
            foreach (OutputAssemblyObstructionRecord obstructionRecord in obstructionRecordList.Cast<OutputAssemblyObstructionRecord>())
            {
                // For some label like receptable, they are not Obstruction Function by 
                // what they are really displayed in WUP isn't center of the hole
                if (obstructionRecord.Function == ObstructionFunction.Obstruction && !string.IsNullOrEmpty(obstructionRecord.Label) && obstructionRecord.Label.Contains("Receptacle"))
                {
                    // The Receptacle label is matched as a case-sensitive substring, and only for
                    // the Obstruction function. Such a record is kept whatever its shape: its
                    // centre is moved as a 3D point, narrowed to float for Transform3D, and its
                    // polygon goes through ConvertPoints2ToWUPOrigin, not the circle layout; the
                    // continue keeps it out of the circle branch below.
                    var centerPoint = new Point3D((float)obstructionRecord.CenterPoint.X, (float)obstructionRecord.CenterPoint.Y, (float)obstructionRecord.CenterPoint.Z);
                    var transformedCenterPoint = transform.Transform(centerPoint);
                    obstructionRecord.CenterPoint = new Point3(transformedCenterPoint.X, transformedCenterPoint.Y, transformedCenterPoint.Z);
                    obstructionRecord.Polygon = ConvertPoints2ToWUPOrigin(obstructionRecord.Polygon, transform);
                    convertedObstructionList.Add(obstructionRecord);
                    continue;
                }

                // Two cases pass: a plain Obstruction not flagged as a lifting point, and an
                // ObstructionSafeWorkingLoad that is flagged as one. An Obstruction flagged as a
                // lifting point, or a safe-working-load record without the flag, is dropped.
                if ((obstructionRecord.Function == ObstructionFunction.Obstruction && !obstructionRecord.IsLiftingPoint) || (obstructionRecord.Function == ObstructionFunction.ObstructionSafeWorkingLoad && obstructionRecord.IsLiftingPoint))
                {
                    // This is for Bolt and Liftingpoint, currently Bolt is not calculated, because Design doesn't give Bolt obstruction
                    if (obstructionRecord.Shape == ObstructionShape.Circle)
                    {
                        var centerPoint = new Point3D((float)obstructionRecord.CenterPoint.X, (float)obstructionRecord.CenterPoint.Y, (float)obstructionRecord.CenterPoint.Z);
                        var transformedCenterPoint = transform.Transform(centerPoint);
                        obstructionRecord.CenterPoint = new Point3(transformedCenterPoint.X, transformedCenterPoint.Y, transformedCenterPoint.Z);
                        obstructionRecord.Polygon = ConvertCircleObstructionPointsToWUPOrigin(obstructionRecord.Polygon, transform);
                        convertedObstructionList.Add(obstructionRecord);
                    }
                }
            }

            return convertedObstructionList;
        }

        /// <summary>
        /// Floor variant: unlike the wall method it applies no function or shape filter, converts
        /// every obstruction, and works on clones, so the input records keep their coordinates.
        /// Each clone's polygon goes through ConvertPoints2ToWUPOrigin and its centre is moved as a
        /// 3D point.
        /// </summary>
        public static List<IOutputAssemblyObstructionRecord> ConvertFloorObstructionRecordsToWUPOrigin(IEnumerable<IOutputAssemblyObstructionRecord> obstructionRecordList, Transform3D transform)
        {
            var convertedObstructionList = new List<IOutputAssemblyObstructionRecord>();
            foreach (IOutputAssemblyObstructionRecord obstructionRecord in obstructionRecordList)
            {
                // Records must clone to an OutputAssemblyObstructionRecord: the as cast gives null
                // otherwise, and the property sets below then throw NullReferenceException.
                var clonedRecord = obstructionRecord.Clone() as OutputAssemblyObstructionRecord;
                var centerPoint = new Point3D((float)obstructionRecord.CenterPoint.X, (float)obstructionRecord.CenterPoint.Y, (float)obstructionRecord.CenterPoint.Z);
                clonedRecord.Polygon = ConvertPoints2ToWUPOrigin(obstructionRecord.Polygon, transform);
                var transformedCenterPoint = transform.Transform(centerPoint);
                clonedRecord.CenterPoint = new Point3(transformedCenterPoint.X, transformedCenterPoint.Y, transformedCenterPoint.Z);
                convertedObstructionList.Add(clonedRecord);
            }

            return convertedObstructionList;
        }

        /// <summary>
        /// For circle obstruction, current output has 2 points, because of inconsistent on
        /// the output. 
        /// For Obstruction, output 2 points, first one point is x of center point, and y is radius.
        /// the second point is x to radius, and y is z of center.
        /// 
        /// For LiftingPoint, on the other hand, output the bounding box which has 4 points
        /// </summary>
        public static List<Point2> ConvertCircleObstructionPointsToWUPOrigin(IEnumerable<Point2> pointList, Transform3D transform)
        {
            // First one is (centerpoint.x, radius), second one is (centerpoint.z, radius), need to change into (center.x,center.y, center.z)
            Point2 first = pointList.ElementAt(0);
            // ElementAt throws ArgumentOutOfRangeException when fewer than two points are given;
            // points after the second are ignored, and the X of the second point is never read.
            Point2 second = pointList.ElementAt(1);

            // The 3D location is (first.X, first.Y, second.Y). Example: first (30, 5) and second
            // (40, 12) give (30, 5, 12); a transform that only shifts X by -10 yields (20, 5, 12),
            // returned as (20, 5) and (20, 12), so the two-point layout survives with both points
            // sharing the moved X.
            var locationPoint = new Point3D((float)first.X, (float)first.Y, (float)second.Y);

            var tranformedCenterPoint = transform.Transform(locationPoint);

            // For there only has Obstruction, which uses radius, so ignores shape height, shape with... info
            var firstPoint = new Point2(tranformedCenterPoint.X, tranformedCenterPoint.Y);
            var secondPoint = new Point2(tranformedCenterPoint.X, tranformedCenterPoint.Z);

            return new List<Point2>
            {
                firstPoint,
                secondPoint,
            };
        }

        /// <summary>
        /// Each side view is lifted to 3D according to its face, moved with
        /// ConvertPoints3DToWUPOrigin and flattened back onto the same plane; the side view objects
        /// are changed in place and returned in a new list. Cast throws InvalidCastException for
        /// side views that are not OutputSideView.
        /// </summary>
        public static List<ISideView> ConvertSideViewsToWUPOrigin(IEnumerable<ISideView> sideViewList, Transform3D transform)
        {
            var convertedSideViewList = new List<ISideView>();
            foreach (OutputSideView sideView in sideViewList.Cast<OutputSideView>())
            {
                var points = new List<Point3D>();

                // In PDL file, the sideview for top is Y, okay, that's because in PDL file for Studwall, the height is Y
                // And that side for [0], is the height, becuause, CreateWallSideView(0, 0, 0, studLength, outsideMemberWidth, annotation, LayerDefinitions.Panel);
                // [1] is the othe direction, 
                if (sideView.Face == 1)
                {
                    // Face 1 stores its second coordinate as Z, so a point (x, h) becomes (x, 0,
                    // h); every other face value treats it as Y with Z zero. ConvertToPoint2 must
                    // undo the same choice by face, or heights would come back from the wrong
                    // axis.
                    foreach (Point2 onePoint in sideView.PointList)
                    {
                        points.Add(new Point3D((float)onePoint.X, 0, (float)onePoint.Y));
                    }
                }
                else
                {
                    foreach (Point2 onePoint in sideView.PointList)
                    {
                        points.Add(new Point3D((float)onePoint.X, (float)onePoint.Y, 0));
                    }
                }

                var convertedPoints = ConvertPoints3DToWUPOrigin(points, transform);
                // Example: a face 1 point (100, 2400) lifts to (100, 0, 2400); a pure X shift of
                // -100 gives (0, 0, 2400), which flattens back to (0, 2400).
                sideView.PointList = ConvertToPoint2(convertedPoints, sideView.Face);
                convertedSideViewList.Add(sideView);
            }

            return convertedSideViewList;
        }

        /// <summary>
        /// Each 2D point is moved as (x, y, 0) and the transformed Z is discarded; an empty input
        /// gives an empty list. Count() and First() run on each pass, so a lazy input sequence is
        /// enumerated again every time.
        /// </summary>
        public static List<Point2> ConvertPoints2ToWUPOrigin(IEnumerable<Point2> pointList, Transform3D transform)
        {
            var convertedPointList = new List<Point2>();
            foreach (var onePoint in pointList)
            {
                var point = transform.Transform(new Point3D((float)onePoint.X, (float)onePoint.Y, 0));
                if (pointList.Count() == 2)
                {
                    // To avoid the cut end is changed, only first point will be converted, last piont data will be reused
                    if (onePoint == pointList.First())
                    {
                        convertedPointList.Add(new Point2(point.X, point.Y));
                    }
                    else
                    {
                        convertedPointList.Add(onePoint);
                    }
                }
                else 
                {
                    convertedPointList.Add(new Point2(point.X, point.Y));
                }               
            }

            return convertedPointList;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Flattens 3D points to 2D: face 1 keeps (X, Z), every other face keeps (X, Y), mirroring
        /// the lifting in ConvertSideViewsToWUPOrigin; the default face 0 therefore takes the (X,
        /// Y) path.
        /// </summary>
        private static List<Point2> ConvertToPoint2(List<Point3D> point3DList, byte sideViewFace = 0)
        {
            var point2List = new List<Point2>();

            // convert to 2d plane where Y is height
            if (sideViewFace != 1)
            {
                foreach (Point3D onePoint in point3DList)
                {
                    point2List.Add(new Point2(onePoint.X, onePoint.Y));
                }
            }
            else
            {
                // convert to 2d plane where z is height
                foreach (Point3D onePoint in point3DList)
                {
                    point2List.Add(new Point2(onePoint.X, onePoint.Z));
                }
            }

            return point2List;
        }

        /// <summary>
        /// Builds a new list in which every IOutputCut is replaced by a fresh OutputCutFeature and
        /// every other feature is the same object. The copy keeps only Id, face, the two offsets
        /// and the two angles: the face is swapped to its opposite, both offsets are mapped through
        /// the transform's X, and bevel and miter change sign. Other properties of the cut are not
        /// copied.
        /// </summary>
        public static List<IOutputPieceFeature> ConvertPieceFeaturesToWUPOrigin(IEnumerable<IOutputPieceFeature> pieceFeatureList, Transform3D transform)
        {
            var convertedPieceFeatureList = new List<IOutputPieceFeature>();
            foreach (IOutputPieceFeature onePieceFeature in pieceFeatureList)
            {
                if (onePieceFeature is IOutputCut cutFeature)
                {
                    // Example: a cut on FaceA with miter 15 and bevel -5 becomes a cut on FaceB
                    // with miter -15 and bevel 5; with a turn of π through x = 20, a miter offset
                    // of 5 becomes 35.
                    var clonedFeature = new OutputCutFeature
                    {
                        Id = cutFeature.Id,
                        Face = GetOppositeFace(cutFeature.Face),
                        MiterOffset = GetOffsetForYMirror(transform, cutFeature.MiterOffset),
                        BevelOffset = GetOffsetForYMirror(transform, cutFeature.BevelOffset),
                        Bevel = -cutFeature.Bevel,
                        Miter = -cutFeature.Miter,
                    };

                    convertedPieceFeatureList.Add(clonedFeature);
                }
                else
                {
                    convertedPieceFeatureList.Add(onePieceFeature);
                }
            }

            return convertedPieceFeatureList;
        }

        /// <summary>
        /// Swaps FaceA with FaceB and EdgeA with EdgeB; any other face, including Unknown, maps to
        /// Unknown.
        /// </summary>
        private static PieceFace GetOppositeFace(PieceFace face)
        {
            switch (face)
            {
                case PieceFace.FaceA:
                    return PieceFace.FaceB;
                case PieceFace.FaceB:
                    return PieceFace.FaceA;
                case PieceFace.EdgeB:
                    return PieceFace.EdgeA;
                case PieceFace.EdgeA:
                    return PieceFace.EdgeB;
                default:
                    return PieceFace.Unknown;
            }
        }

        /// <summary>
        /// Treats the offset as the point (offset, 0, 0) and returns its moved X, so any
        /// translation in the transform is applied too, not only the turn. Example: for a turn of π
        /// about a vertical axis through x = 20, offset 5 gives 40 - 5 = 35.
        /// </summary>
        private static double GetOffsetForYMirror(Transform3D transform, double originalOffset)
        {
            return transform.Transform(new Point3D((float)originalOffset, 0, 0)).X;
        }

        /// <summary>
        /// Two modes. In floor mode each record gets a new Line3 from its moved ends, ordered so
        /// the start has the smaller X, or the smaller Y when X ties within Tolerance.Distance, and
        /// a new list is returned. In wall mode the existing end points are changed field by field,
        /// each line is then reordered so the start has the larger X, and the input sequence itself
        /// is returned, so a lazy caller query is enumerated again by whoever reads the result.
        /// </summary>
        public static IEnumerable<IOutputNailingLineRecord> ConvertNailingLineRecordsToWUPOrigin(IEnumerable<IOutputNailingLineRecord> nailingLineRecordList, Transform3D transform, bool isConvertForFloor = false)
        {
            if (isConvertForFloor)
            {
                var output = new List<IOutputNailingLineRecord>();
                foreach (var nailingRecord in nailingLineRecordList.Cast<OutputNailingLineRecord>())
                {
                    // Line ends are narrowed to float before Transform3D moves them: X and Y
                    // through ConvertToFPoint, Z by a separate cast.
                    var startPoint = new Point3D(ConvertToFPoint(nailingRecord.NailLine.StartPoint), (float)nailingRecord.NailLine.StartPoint.Z);
                    var endPoint = new Point3D(ConvertToFPoint(nailingRecord.NailLine.EndPoint), (float)nailingRecord.NailLine.EndPoint.Z);

                    var convertedStartPoint = transform.Transform(startPoint);
                    var convertedEndPoint = transform.Transform(endPoint);
                    Point3 formattedStartPoint;
                    Point3 formattedEndPoint;

                    // For some reason, when calculating new point, the start point may not be the left point
                    // Like from (1,1) (2,2), may convert to (3, 3), (1,1), which is odd,
                    // So need to readjust the start point
                    if (NumericComparisonHelper.IsGreaterThan(convertedStartPoint.X, convertedEndPoint.X, Tolerance.Distance))
                    {
                        // Example: ends moved to (3, 3) and (1, 1) have the greater X at the
                        // start, so they are swapped to run from (1, 1) to (3, 3).
                        formattedStartPoint = new Point3(convertedEndPoint.X, convertedEndPoint.Y, convertedEndPoint.Z);
                        formattedEndPoint = new Point3(convertedStartPoint.X, convertedStartPoint.Y, convertedStartPoint.Z);
                    }
                    else if(NumericComparisonHelper.IsEqual(convertedStartPoint.X, convertedEndPoint.X, Tolerance.Distance) && NumericComparisonHelper.IsGreaterThan(convertedStartPoint.Y, convertedEndPoint.Y, Tolerance.Distance))
                    {
                        // X equal within tolerance: the end with the lower Y becomes the start, so
                        // (2, 5) and (2, 1) become (2, 1) to (2, 5).
                        formattedStartPoint = new Point3(convertedEndPoint.X, convertedEndPoint.Y, convertedEndPoint.Z);
                        formattedEndPoint = new Point3(convertedStartPoint.X, convertedStartPoint.Y, convertedStartPoint.Z);
                    }
                    else
                    {
                        formattedStartPoint = new Point3(convertedStartPoint.X, convertedStartPoint.Y, convertedStartPoint.Z);
                        formattedEndPoint = new Point3(convertedEndPoint.X, convertedEndPoint.Y, convertedEndPoint.Z);
                    }

                    // The record object is kept and only its NailLine replaced, so records reached
                    // from the original floor record's features change as well.
                    nailingRecord.NailLine = new Line3(formattedStartPoint, formattedEndPoint);
                    output.Add(nailingRecord);
                }

                return output;
            }
            else 
            {
                // Wall mode writes the moved coordinates into the existing StartPoint and EndPoint
                // objects, so anything else holding those point objects sees the change.
                foreach (var nailingLine in nailingLineRecordList)
                {
                    var startPointX = (float)nailingLine.NailLine.StartPoint.X;
                    var startPointY = (float)nailingLine.NailLine.StartPoint.Y;
                    var startPointZ = (float)nailingLine.NailLine.StartPoint.Z;
                    var startPoint = new Point3D(startPointX, startPointY, startPointZ);

                    var endPointX = (float)nailingLine.NailLine.EndPoint.X;
                    var endPointY = (float)nailingLine.NailLine.EndPoint.Y;
                    var endPointZ = (float)nailingLine.NailLine.EndPoint.Z;
                    var endPoint = new Point3D(endPointX, endPointY, endPointZ);

                    var convertedStartPoint = transform.Transform(startPoint);
                    var convertedEndPoint = transform.Transform(endPoint);
                    nailingLine.NailLine.StartPoint.X = convertedStartPoint.X;
                    nailingLine.NailLine.StartPoint.Y = convertedStartPoint.Y;
                    nailingLine.NailLine.StartPoint.Z = convertedStartPoint.Z;
                    nailingLine.NailLine.EndPoint.X = convertedEndPoint.X;
                    nailingLine.NailLine.EndPoint.Y = convertedEndPoint.Y;
                    nailingLine.NailLine.EndPoint.Z = convertedEndPoint.Z;
                }

                // A second pass over the same sequence orders each line; Cast throws
                // InvalidCastException for records that are not OutputNailingLineRecord, by which
                // time the first loop has already moved every point.
                foreach (OutputNailingLineRecord nailingRecord in nailingLineRecordList.Cast<OutputNailingLineRecord>())
                {
                    nailingRecord.NailLine = SetDirectionRightBelowToLeftAbove(nailingRecord.NailLine);
                }
            }

            return nailingLineRecordList;
        }

        /// <summary>
        /// Puts the end with the larger X first; when X ties within tolerance, the end with the
        /// smaller Y comes first. Example: (1, 1) to (3, 3) becomes (3, 3) to (1, 1), and (2, 5) to
        /// (2, 1) becomes (2, 1) to (2, 5); a line already in that order is returned as the same
        /// object.
        /// </summary>
        private static Line3 SetDirectionRightBelowToLeftAbove(Line3 line)
        {
            if (NumericComparisonHelper.IsLessThan(line.StartPoint.X, line.EndPoint.X, (double)Tolerance.Distance))
            {
                line = new Line3(line.EndPoint, line.StartPoint);
            }
            else if (NumericComparisonHelper.IsEqual(line.StartPoint.X, line.EndPoint.X, (double)Tolerance.Distance) && NumericComparisonHelper.IsGreaterThan(line.StartPoint.Y, line.EndPoint.Y, (double)Tolerance.Distance))
            {
                line = new Line3(line.EndPoint, line.StartPoint);
            }

            return line;
        }

        /// <summary>
        /// 3D counterpart of ConvertPoints2ToWUPOrigin with the same two-point rule, so a two-point
        /// side view keeps its second point as given; every other count has all points moved.
        /// </summary>
        public static List<Point3D> ConvertPoints3DToWUPOrigin(IEnumerable<Point3D> pointList, Transform3D transform)
        {
            var convertedPointList = new List<Point3D>();
            foreach (var onePoint in pointList)
            {
                var point = transform.Transform(onePoint);
                if (pointList.Count() == 2)
                {
                    // To avoid the cut end is changed, only first point will be converted, last piont data will be reused
                    if (onePoint == pointList.First())
                    {
                        convertedPointList.Add(point);
                    }
                    else
                    {
                        convertedPointList.Add(onePoint);
                    }
                }
                else
                {
                    convertedPointList.Add(point);
                }
            }

            return convertedPointList;
        }

        /// <summary>
        /// Returns a converted clone of the floor record. The extents come only from non-decking
        /// members, so decking does not shift the alignment corner, yet decking members are still
        /// converted with the same transform. Without flip the record is shifted so minimum X and Y
        /// become zero; with flip it is shifted to its minimum X, Y and Z and then turned by π
        /// about a vertical axis through the centre of the shifted extent.
        /// </summary>
        public static IOutputFloorPanelRecord ConvertFloorToWUPDirection(OutputFloorPanelRecord floorPanelRecord, WUPScheme scheme)
        {
            var clonedFloorRecord = floorPanelRecord.Clone() as OutputFloorPanelRecord;
            var allMemberRecordList = clonedFloorRecord.MemberList;
            // Only for none decking module, if is decking, will ignore the left bottom alignment
            var filteredMemberRecordList = allMemberRecordList.Where(m => !m.MemberIsOfType(WUPTypeSpecification.Decking));
            var globalMinX = filteredMemberRecordList.GetMembersMinX();
            var globalMaxX = filteredMemberRecordList.GetMembersMaxX();
            var globalMinZ = filteredMemberRecordList.GetMembersMinZ();
            var globalMaxZ = filteredMemberRecordList.GetMembersMaxZ();
            var memberRecordTransform = new Transform3D();

            if (scheme.IsFlip)
            {
                memberRecordTransform.Translate((float)-(globalMinX), (float)-(filteredMemberRecordList.GetMembersMinY()), (float)-(globalMinZ));
                // The turn axis is the centre of the extent after the shift, half the X and Z
                // spans, with Y zero. Example: X 10 to 50 and Z 0 to 20 give the axis (20, 0, 10),
                // so a point at the minimum corner, shifted to x 0 and z 0, ends at x 40 and z 20.
                var originPoint = new Point3D((float)(globalMaxX - globalMinX) / 2, 0, (float)(globalMaxZ - globalMinZ) / 2);
                memberRecordTransform.RotateYAroundOriginPoint((float)Math.PI, originPoint);
            }
            else
            {
                // Only X and Y are shifted on this path; Z keeps its original values.
                memberRecordTransform.Translate((float)-globalMinX, (float)-filteredMemberRecordList.GetMembersMinY(), 0);
            }

            // Features are read from the original floorPanelRecord, not the clone; opening holes
            // and nailing lines are converted in place, so those objects in the original record
            // change too, while obstructions are cloned first.
            clonedFloorRecord.AssemblyFeatures = ConvertFloorAssemblyFeatureToWUPDirection(floorPanelRecord.AssemblyFeatures, memberRecordTransform);
            // Members are cloned before conversion, and their piece features are not converted on
            // this path, unlike ConvertMembersToWUPOrigin.
            clonedFloorRecord.MemberList = ConvertFloorMemberToWUPDirection(allMemberRecordList, memberRecordTransform);

            return clonedFloorRecord;
        }

        private static List<IOutputMemberRecord> ConvertFloorMemberToWUPDirection(IEnumerable<IOutputMemberRecord> memberRecordList, Transform3D transform)
        {
            var convertedMemberList = new List<IOutputMemberRecord>();
            foreach (IOutputMemberRecord memberRecord in memberRecordList)
            {
                // Points and side views are read from the original member and assigned to the
                // clone; ConvertSideViewsToWUPOrigin changes the side view objects it is given,
                // which here are the original member's.
                var clonedRecord = memberRecord.Clone() as OutputMemberRecord;
                clonedRecord.Points = ConvertPoints2ToWUPOrigin(memberRecord.Points, transform);
                clonedRecord.SideViews = ConvertSideViewsToWUPOrigin(memberRecord.SideViews, transform);
                convertedMemberList.Add(clonedRecord);
            }

            return convertedMemberList;
        }

        /// <summary>
        /// Converts only opening holes, every obstruction (as clones) and nailing lines in floor
        /// mode; any other feature kind is left out of the returned list.
        /// </summary>
        private static List<IOutputAssemblyFeature> ConvertFloorAssemblyFeatureToWUPDirection(IEnumerable<IOutputAssemblyFeature> assemblyFeatureList, Transform3D transform)
        {
            var convertedAssemblyFeatureList = new List<IOutputAssemblyFeature>();
            convertedAssemblyFeatureList.AddRange(ConvertOpeningHolesToWUPOrigin(assemblyFeatureList.OfType<IOutputOpeningHole>(), transform));
            convertedAssemblyFeatureList.AddRange(ConvertFloorObstructionRecordsToWUPOrigin(assemblyFeatureList.OfType<IOutputAssemblyObstructionRecord>(), transform));
            convertedAssemblyFeatureList.AddRange(ConvertNailingLineRecordsToWUPOrigin(assemblyFeatureList.OfType<IOutputNailingLineRecord>().Where(a => a != null), transform, true));
            return convertedAssemblyFeatureList;
        }

        /// <summary>
        /// Drops Z; the floor nailing path pairs this FPoint with a separate Z to build its Point3D
        /// values.
        /// </summary>
        public static FPoint ConvertToFPoint(Point3 point)
        {
            return new FPoint((float)point.X, (float)point.Y);
        }

        public static FPoint ConvertToFPoint(this Point2 point)
        {
            return new FPoint((float)point.X, (float)point.Y);
        }

        /// <summary>
        /// Returns true at the first side of poly2 that poly1.IsLineIntersectingOrInside accepts.
        /// The sides of poly1 are never tested against poly2, so swapping the arguments can change
        /// the answer.
        /// </summary>
        public static bool IsIntersect(PolygonN poly1, PolygonN poly2)
        {
            foreach (var line in poly2.Sides)
            {
                if (poly1.IsLineIntersectingOrInside(line))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Compares the polygons built from the two members, with member2's sides tested against
        /// member1's polygon.
        /// </summary>
        public static bool IsIntersect(IOutputMemberRecord member1, IOutputMemberRecord member2)
        {
            var poly1 = member1.GetMemberPolygon();
            var poly2 = member2.GetMemberPolygon();

            return IsIntersect(poly1, poly2);
        }

        /// <summary>
        /// Repeatedly replaces an intersecting pair with the pieces from Merge2Polygons until no
        /// pair intersects; a single polygon comes back as a one-element copy. On a hit the pieces
        /// are appended, j is removed before index (j is larger, so index stays valid), and index
        /// is decreased so the increment revisits the same slot. Example: A, B, C with A and C
        /// overlapping become B plus the merged A and C.
        /// </summary>
        public static List<PolygonN> MergePolygons(IEnumerable<PolygonN> polygonList)
        {
            if (!polygonList.Any())
            {
                return new List<PolygonN>();
            }

            int index = 0;
            var mergedList = new List<PolygonN>(polygonList);
            while (index != mergedList.Count - 1)
            {
                for (int j = index + 1; j < mergedList.Count; j++)
                {
                    if (IsIntersect(mergedList[index], mergedList[j]))
                    {
                        var resultList = Merge2Polygons(mergedList[index], mergedList[j]);
                        mergedList.AddRange(resultList);
                        mergedList.RemoveAt(j);
                        mergedList.RemoveAt(index);
                        index--;
                        break;
                    }
                }

                index++;
            }

            return mergedList;
        }

        /// <summary>
        /// Returns an empty list when the polygons do not meet. Otherwise both are grown by
        /// Tolerance.Distance so edges that only touch overlap, combined with PolygonN's +
        /// operator, cleared of collinear points, filtered to pieces no other piece contains, and
        /// shrunk back by the same amount.
        /// </summary>
        public static List<PolygonN> Merge2Polygons(PolygonN basePolygon, PolygonN checkPolygon)
        {
            if (!IsIntersect(basePolygon, checkPolygon))
            {
                return new List<PolygonN>();
            }

            basePolygon.Inflate(Tolerance.Distance, out var extendedBase);
            checkPolygon.Inflate(Tolerance.Distance, out var extendedCheck);
            var polygonList = (extendedBase + extendedCheck).ToArray().Select(o => (o as PolygonN).RemoveCollinearPoints(Tolerance.Distance)).ToList();
            var mergedPolygons = new List<PolygonN>();
            var firstPolygon = polygonList.First();

            // Each pass takes the first piece and removes it together with every piece it contains
            // or equals within tolerance; the loop relies on RemoveAll matching the piece against
            // itself through Equals, so each pass shortens the list. A piece is kept only if
            // nothing left contains it.
            while (polygonList.Count > 0)
            {
                var currentPolygon = polygonList.First();
                polygonList.RemoveAll(p => currentPolygon.CompletelyContains(p) || currentPolygon.Equals(p, Tolerance.Distance));
                if (polygonList.Count == 0 || !polygonList.Any(p => p.CompletelyContains(currentPolygon)))
                {
                    // Shrinking by the same tolerance used for growing returns kept outlines to
                    // about their original size.
                    currentPolygon.Inflate(-Tolerance.Distance, out var shrinkResult);
                    mergedPolygons.Add(shrinkResult);
                }
            }

            return mergedPolygons;
        }

        /// <summary>
        /// Clockwise order from MakeClockwise, then collinear points removed within
        /// Tolerance.Distance.
        /// </summary>
        public static PolygonN OrderPolygonClockwise(PolygonN polygon)
        {
            return MakeClockwise(polygon).RemoveCollinearPoints(Tolerance.Distance);
        }

        /// <summary>
        /// Makes the polygon clockwise, then keeps the first point and lists the rest backwards,
        /// which reverses the direction while keeping the same start. Example: clockwise (0,0),
        /// (0,1), (1,1), (1,0) becomes (0,0), (1,0), (1,1), (0,1).
        /// </summary>
        public static PolygonN OrderPolygonCounterClockwise(this PolygonN polygon)
        {
            polygon = MakeClockwise(polygon);
            var newPolygon = new PolygonN();
            newPolygon.AddPoint(polygon.Points.First());
            for (int i = polygon.Points.Length - 1; i > 0; i--)
            {
                newPolygon.AddPoint(polygon.Points.ElementAt(i));
            }

            return newPolygon.RemoveCollinearPoints(Tolerance.Distance);
        }

        /// <summary>
        /// Chains segments whose end meets another's start within tolerance into runs and returns
        /// each run as a point list. The list passed in is emptied, since each used segment is
        /// removed from it. A run only grows forward from its first segment; when the last run ends
        /// where the first begins, the two are joined, last run first, and placed at the end.
        /// </summary>
        public static List<List<FPoint>> GroupContinuousPoints(List<LineSeg> lineList)
        {
            var resultList = new List<List<FPoint>>();
            if (lineList.Count == 0)
            {
                return resultList;
            }

            var groupList = new List<List<LineSeg>>();
            var newFoundGroup = new List<LineSeg>();
            LineSeg previousLine = null;
            // The loop runs while a run is open or segments remain; a null previousLine opens a
            // new run with the first remaining segment. A run that cannot grow is stored and
            // previousLine reset, so a new run opens only while segments remain; the final run is
            // stored after the loop.
            while (previousLine == null || lineList.Count > 0)
            {
                if (previousLine == null)
                {
                    // Reset
                    newFoundGroup = new List<LineSeg>();
                    previousLine = lineList.First();
                    newFoundGroup.Add(previousLine);
                    lineList.Remove(previousLine);
                    continue;
                }

                var continuousLine = lineList.FirstOrDefault(l => previousLine.EndPoint.Equal(l.StartPoint, Tolerance.Distance));
                if (continuousLine == null)
                {
                    groupList.Add(newFoundGroup);
                    previousLine = null;
                }
                else
                {
                    newFoundGroup.Add(continuousLine);
                    lineList.Remove(continuousLine);
                    previousLine = continuousLine;
                }
            }

            if (newFoundGroup.Count > 0)
            {
                groupList.Add(newFoundGroup);
            }

            // Example: segments B (1,0)-(2,0), C (5,5)-(6,5), A (0,0)-(1,0) form runs [B], [C],
            // [A]; A ends where B starts, so the groups become [C] and [A, B], giving points
            // (5,5), (6,5) and (0,0), (1,0), (2,0).
            if (groupList.Count >= 2)
            {
                // Check the first one and last one to see they are connected or not
                var firstGroup = groupList.First();
                var firstGroupOfFirstLine = firstGroup.First();
                var secondGroup = groupList.Last();
                if (secondGroup.Last().EndPoint.Equal(firstGroupOfFirstLine.StartPoint, Tolerance.Distance))
                {
                    var combinedGroup = new List<LineSeg>();
                    combinedGroup.AddRange(secondGroup);
                    combinedGroup.AddRange(firstGroup);
                    groupList.Remove(firstGroup);
                    groupList.Remove(secondGroup);
                    groupList.Add(combinedGroup);
                }
            }

            foreach (var eachGroup in groupList)
            {
                var convertedPointList = new List<FPoint>();
                // A run of n segments gives n + 1 points: every start point, then the last end
                // point; a closed chain repeats its first point at the end.
                convertedPointList.AddRange(eachGroup.Select(l => l.StartPoint));
                convertedPointList.Add(eachGroup.Last().EndPoint);
                resultList.Add(convertedPointList);
            }

            return resultList;
        }

        /// <summary>
        /// Builds the open areas of a beampocket: strips below members that stop above the lowest
        /// member bottom, strips above members that stop below the highest member top, and gaps
        /// between neighbouring members between the plates; overlapping pieces are then merged.
        /// Assemblies that are not beampockets give an empty list.
        /// </summary>
        public static List<PolygonN> GetBeampocketHoles(IOutputAssemblyRecord beampocket, double topPlateMinY, double bottomPlateMaxY)
        {
            if (beampocket.AssemblyType != OutputAssemblyType.Beampocket)
            {
                return new List<PolygonN>();
            }

            var output = new List<PolygonN>();
            var memberRecords = beampocket.GetAssemblyAllMemberList();
            float beampocketMinY = (float)memberRecords.Min(m => m.GetMemberMinY());
            float beampocketMaxY = (float)memberRecords.Max(m => m.GetMemberMaxY());
            // A top hole exists when any member ends below the highest member top, compared
            // exactly without tolerance; the bottom test is the mirror image.
            bool hasBeampocketHoleAtTop = IsBeampocketHoleAtTop(memberRecords);
            bool hasBeampocketHoleAtBottom = IsBeampocketHoleAtBottom(memberRecords);
            IOutputMemberRecord lastMemberRecord = null;
            foreach (var memberRecord in memberRecords)
            {
                var hastRect = memberRecord.GetMemberPolygon();
                var isAdjusted = false;
                var isTopAdjusted = false;
                hastRect.CalcBounds(out float hlx, out float hrx, out float hby, out float hty);

                // A member whose bottom sits above bottomPlateMaxY gets a strip across its own
                // width from the lowest member bottom up to its bottom. Example: members spanning
                // Y 0 to 300, this one starting at 150 and the bottom plate ending at 38 add a
                // rectangle from Y 0 to 150.
                if (hasBeampocketHoleAtBottom && NumericComparisonHelper.IsGreaterThan((double)hby, bottomPlateMaxY, (double)Tolerance.Distance))
                {
                    output.Add(MakeRectanglePolygon(hlx, hrx, beampocketMinY, hby));
                    isAdjusted = true;
                }

                // Mirror of the bottom case: a member ending below topPlateMinY gets a strip from
                // its top up to the highest member top.
                if (hasBeampocketHoleAtTop && NumericComparisonHelper.IsLessThan((double)hty, topPlateMinY, (double)Tolerance.Distance))
                {
                    output.Add(MakeRectanglePolygon(hlx, hrx, hty, beampocketMaxY));
                    isTopAdjusted = true;
                }

                if (lastMemberRecord != null)
                {
                    // The gap runs from the previous member's right edge to this member's left
                    // edge, so members must come left to right; the order from
                    // GetAssemblyAllMemberList is used as returned.
                    double lastX = lastMemberRecord.GetMemberPolygon().Points.MaxX();
                    // Any difference beyond tolerance adds a gap rectangle between the plates,
                    // stretched down or up to the beampocket extremes when this member got a
                    // bottom or top strip. Example: a previous member ending at X 40 and this one
                    // starting at 100 add X 40 to 100.
                    if (NumericComparisonHelper.IsNotEqual((double)hlx, lastX, (double)Tolerance.Distance))
                    {
                        float minYToAdjust = (float)bottomPlateMaxY;
                        float maxYToAdjust = (float)topPlateMinY;
                        if (isTopAdjusted)
                        {
                            maxYToAdjust = beampocketMaxY;
                        }

                        if (isAdjusted)
                        {
                            minYToAdjust = beampocketMinY;
                        }

                        output.Add(MakeRectanglePolygon((float)lastX, hlx, minYToAdjust, maxYToAdjust));
                    }
                }

                lastMemberRecord = memberRecord;
            }

            // Overlapping strips and gaps are joined into larger polygons by MergePolygons.
            return MergePolygons(output);
        }

        private static bool IsBeampocketHoleAtTop(IEnumerable<IOutputMemberRecord> memberRecords)
        {
            var top = memberRecords.Max(m => m.GetMemberMaxY());
            foreach (var member in memberRecords)
            {
                if (member.GetMemberMaxY() < top)
                {
                    return true;
                }
            }

            return false;
        }

        private static bool IsBeampocketHoleAtBottom(IEnumerable<IOutputMemberRecord> memberRecords)
        {
            var bottom = memberRecords.Min(m => m.GetMemberMinY());
            foreach (var member in memberRecords)
            {
                if (member.GetMemberMinY() > bottom)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Corners in the order bottom-left, top-left, top-right, bottom-right, which runs
        /// clockwise with Y up.
        /// </summary>
        public static PolygonN MakeRectanglePolygon(float minX, float maxX, float minY, float maxY)
        {
            return new PolygonN(new FPoint(minX, minY), new FPoint(minX, maxY), new FPoint(maxX, maxY), new FPoint(maxX, minY));
        }

        /// <summary>
        /// Reorders the points so the list starts at the bottom-edge point nearest the bottom-left
        /// corner of the bounds and runs clockwise about the polygon centre. The input polygon is
        /// not reordered; a new one is built.
        /// </summary>
        public static PolygonN MakeClockwise(PolygonN polygon)
        {
            var tempList = polygon.Points.ToList();

            // 1. Find the left most point, and bottom most
            polygon.CalcBounds(out var left, out var right, out var bottom, out var top);
            var leftBottom = new FPoint(left, bottom);
            var firstPoint = tempList.First();
            // The search starts from the first point whatever its Y, and only points on the bottom
            // edge within tolerance can replace it, each only when strictly nearer the corner.
            float minDistance = firstPoint.Distance(leftBottom);
            foreach (var point in tempList)
            {
                if (NumericComparisonHelper.IsEqual(point.Y, bottom, Tolerance.Distance))
                {
                    float currentDis = point.Distance(leftBottom);
                    if (NumericComparisonHelper.IsLessThan(currentDis, minDistance, Tolerance.Distance))
                    {
                        firstPoint = point;
                        minDistance = currentDis;
                    }
                }
            }

            int firstPointIndex = tempList.IndexOf(firstPoint);

            // 2. Find the point before the first point
            int lastIndex = firstPointIndex >= 1 ? firstPointIndex - 1 : tempList.Count - 1;
            // The previous point wraps round to the last element when the start is at index 0.
            var lastPoint = tempList[lastIndex];

            // 3. Find the center of the polygon
            var center = polygon.Centre();

            // 4. Check wethere the first point and last point is on the right or not
            var newList = new List<FPoint>();

            // If it is on the right, pass the polygon point list to new polygon
            if (IsOnTheRight(firstPoint, lastPoint, center))
            {
                // Reached when the previous point lies clockwise of the start about the centre,
                // meaning the list runs counterclockwise; reversing both halves gives start,
                // previous, and so on backwards round the ring. Example: (0,0), (1,0), (1,1),
                // (0,1) with centre (0.5, 0.5) becomes (0,0), (0,1), (1,1), (1,0).
                var firstHalf = tempList.GetRange(0, firstPointIndex + 1);
                firstHalf.Reverse();
                newList.AddRange(firstHalf);
                var secondHalf = tempList.GetRange(firstPointIndex + 1, tempList.Count - firstPointIndex - 1);
                secondHalf.Reverse();
                newList.AddRange(secondHalf);
            }
            else
            {
                // if it is on the left, reset polygon point list
                newList.AddRange(tempList.GetRange(firstPointIndex, tempList.Count - firstPointIndex));
                // Otherwise the order is kept and only rotated to begin at the start point.
                newList.AddRange(tempList.GetRange(0, firstPointIndex));
            }

            return new PolygonN(newList.ToArray());
        }

        /// <summary>
        /// Compares the angular positions of p1 and p2 about center. A point at or right of the
        /// centre's X counts as coming before one on the left; two points on the vertical through
        /// the centre compare by Y; otherwise the cross product of the two offsets decides, and
        /// collinear points compare by distance, farther first. Half-plane tests compare exactly
        /// with zero, only the cross product uses tolerance.
        /// </summary>
        private static bool IsOnTheRight(FPoint p1, FPoint p2, FPoint center)
        {
            if (p1.X - center.X >= 0 && p2.X - center.X < 0)
            {
                return true;
            }

            if (p1.X - center.X < 0 && p2.X - center.X >= 0)
            {
                return false;
            }

            if (p1.X - center.X == 0 && p2.X - center.X == 0)
            {
                if (p1.Y - center.Y >= 0 || p2.Y - center.Y >= 0)
                {
                    return p1.Y > p2.Y;
                }

                return p2.Y > p1.Y;
            }

            // A negative cross product, p2 clockwise of p1, gives true. Example: p1 (0,0), p2
            // (0,1), centre (0.5, 0.5): det = (-0.5)(0.5) - (-0.5)(-0.5) = -0.5, so true.
            float det = (p1.X - center.X) * (p2.Y - center.Y) - (p2.X - center.X) * (p1.Y - center.Y);
            if (NumericComparisonHelper.IsLessThan(det, 0.0f, Tolerance.Distance))
            {
                return true;
            }
            else if (NumericComparisonHelper.IsGreaterThan(det, 0.0f, Tolerance.Distance))
            {
                return false;
            }

            float d1 = p1.Distance(center);
            float d2 = p2.Distance(center);
            return d1 > d2;
        }

        /// <summary>
        /// Moves each corner lying on the hole's bounds: left-edge points add RightEdgeHoldBack,
        /// right-edge points subtract LeftEdgeHoldBack, bottom points add BottomEdgeHoldBack, top
        /// points subtract TopEdgeHoldBack. For one orientation string per edge, matched exactly,
        /// the moved coordinate is then clamped to the zone members' extent. A point on both left
        /// and right bounds takes only the left rule; corners off the bounds are kept.
        /// </summary>
        public static PolygonN AdjustOpeningHole(IOutputOpeningHole openingHole, IOutputWallSheetZoneRecord sheetZoneRecord, string selectedPanelOrientation)
        {
            var polygon = openingHole.GetOpeningHolePolygon();
            polygon.CalcBounds(out var lx, out var rx, out var by, out var ty);
            var points = new List<FPoint>();

            // Adjust the holes along edges
            foreach (var point in polygon.Points)
            {
                var x = point.X;
                var y = point.Y;
                if (NumericComparisonHelper.IsEqual(x, lx, Tolerance.Distance))
                {
                    x += sheetZoneRecord.RightEdgeHoldBack;
                    // Example: a left edge at 100 with RightEdgeHoldBack 10 moves to 110; under
                    // "180.00°" with members starting at X 120 it is raised to 120. Min throws
                    // InvalidOperationException when the zone has no members.
                    if (selectedPanelOrientation == "180.00°")
                    {
                        double minX = sheetZoneRecord.MemberList.Min(m => m.Points.MinX());
                        if (x < minX)
                        {
                            x = (float)minX;
                        }
                    }
                }
                else if (NumericComparisonHelper.IsEqual(x, rx, Tolerance.Distance))
                {
                    x -= sheetZoneRecord.LeftEdgeHoldBack;
                    if (selectedPanelOrientation == "0.00°")
                    {
                        double maxX = sheetZoneRecord.MemberList.Max(m => m.Points.MaxX());
                        if (x > maxX)
                        {
                            x = (float)maxX;
                        }
                    }
                }

                if (NumericComparisonHelper.IsEqual(y, by, Tolerance.Distance))
                {
                    y += sheetZoneRecord.BottomEdgeHoldBack;
                    if (selectedPanelOrientation == "90.00°")
                    {
                        double minY = sheetZoneRecord.MemberList.Min(m => m.Points.MinY());
                        if (y < minY)
                        {
                            y = (float)minY;
                        }
                    }
                }
                else if (NumericComparisonHelper.IsEqual(y, ty, Tolerance.Distance))
                {
                    y -= sheetZoneRecord.TopEdgeHoldBack;
                    if (selectedPanelOrientation == "270.00°")
                    {
                        double maxY = sheetZoneRecord.MemberList.Max(m => m.Points.MaxY());
                        if (y > maxY)
                        {
                            y = (float)maxY;
                        }
                    }
                }

                points.Add(new FPoint(x, y));
            }

            return new PolygonN(points.ToArray());
        }

        /// <summary>
        /// Collects, side by side, the parts of thisPolygon's sides that otherPolygon reports as
        /// lying on its boundary within Tolerance.Distance.
        /// </summary>
        public static LineSegArray GetOverlapLineSegs(PolygonN thisPolygon, PolygonN otherPolygon)
        {
            var overlapSegs = new LineSegArray();
            foreach (var seg in thisPolygon.Sides)
            {
                List<LineSeg> segsOverlap = otherPolygon.GetBoundaryOverlapSegments(seg, Tolerance.Distance);
                overlapSegs.Add(segsOverlap);
            }

            return overlapSegs;
        }

        public static PolygonN OrderFromBottomLeft(PolygonN polygon)
        {
            var polygonPointList = polygon.Points.ToList();
            // Picks the point with the smallest X, lowest Y among exact ties, and rotates the list
            // to start there, keeping the direction. Example: (2,0), (0,3), (0,0), (2,3) becomes
            // (0,0), (2,3), (2,0), (0,3).
            var nearestFirstMemberPoint = polygonPointList.OrderBy(XValue).ThenBy(YValue).First();
            var pointIndex = polygonPointList.IndexOf(nearestFirstMemberPoint);
            var firstBelowFirstList = polygonPointList.Take(pointIndex).ToList();
            var nextList = polygonPointList.Skip(pointIndex).ToList();
            nextList.AddRange(firstBelowFirstList);
            return new PolygonN(nextList.ToArray());
        }

        /// <summary>
        /// Returns two left most point, if there are two 
        /// </summary>
        public static List<FPoint> TwoMostLeftPoints(FPoint[] polygonPoints)
        {
            // Tracks the smallest and second-smallest X; a point with X equal within tolerance to
            // the current smallest takes the smallest slot and pushes the old one to second. The
            // pair is returned lower Y first. Example: (0,0), (1,0), (1,1), (0,1) give (0,0) then
            // (0,1). With a single point the second slot stays at float.MaxValue with Y 0.
            float minX = float.MaxValue;
            float minXY = 0;
            float minSecondX = float.MaxValue;
            float minSecondXY = 0;

            foreach (var p in polygonPoints)
            {
                if (NumericComparisonHelper.IsLessThanOrEqual(p.X, minX, Tolerance.Distance))
                {
                    minSecondX = minX;
                    minSecondXY = minXY;
                    minX = p.X;
                    minXY = p.Y;
                }
                else if (NumericComparisonHelper.IsLessThan(p.X, minSecondX, Tolerance.Distance))
                {
                    minSecondX = p.X;
                    minSecondXY = p.Y;
                }
            }

            FPoint min1Point;
            FPoint min2Point;

            if (NumericComparisonHelper.IsLessThan(minXY, minSecondXY, Tolerance.Distance))
            {
                min1Point = new FPoint(minX, minXY);
                min2Point = new FPoint(minSecondX, minSecondXY);
            }
            else
            {
                min1Point = new FPoint(minSecondX, minSecondXY);
                min2Point = new FPoint(minX, minXY);
            }

            return new List<FPoint>
            {
                min1Point,
                min2Point,
            };
        }

        /// <summary>
        /// Returns two right most point, if there are two 
        /// </summary>
        public static List<FPoint> TwoMostRightPoints(FPoint[] polygonPoints)
        {
            // Mirror of TwoMostLeftPoints for the largest X, and the pair is again returned lower
            // Y first. Example: the same square gives (1,0) then (1,1).
            float maxX = float.MinValue;
            float maxXY = 0;
            float maxSecondX = float.MinValue;
            float maxSecondXY = 0;

            foreach (var p in polygonPoints)
            {
                if (NumericComparisonHelper.IsGreaterThanOrEqual(p.X, maxX, Tolerance.Distance))
                {
                    maxSecondX = maxX;
                    maxSecondXY = maxXY;
                    maxX = p.X;
                    maxXY = p.Y;
                }
                else if (NumericComparisonHelper.IsGreaterThan(p.X, maxSecondX, Tolerance.Distance))
                {
                    maxSecondX = p.X;
                    maxSecondXY = p.Y;
                }
            }

            FPoint maxPoint;
            FPoint maxSecoundPoint;

            if (NumericComparisonHelper.IsLessThan(maxXY, maxSecondXY, Tolerance.Distance))
            {
                maxPoint = new FPoint(maxX, maxXY);
                maxSecoundPoint = new FPoint(maxSecondX, maxSecondXY);
            }
            else
            {
                maxPoint = new FPoint(maxSecondX, maxSecondXY);
                maxSecoundPoint = new FPoint(maxX, maxXY);
            }

            return new List<FPoint>
            {
                maxPoint,
                maxSecoundPoint,
            };
        }

        /// <summary>
        /// Only check if the line is on the most left side of the polygon
        /// </summary>
        public static bool IsConcaveOnLeft(PolygonN polygon)
        {
            // Returns false as soon as a side joins the two leftmost points in either direction,
            // otherwise true, so a left end made of a single vertex or broken by a notch counts as
            // concave. Matching uses List.Contains, so FPoint's own equality decides it.
            var twoMostLeftPoints = TwoMostLeftPoints(polygon.Points);
            foreach (var side in polygon.Sides)
            {
                if (twoMostLeftPoints.Contains(side.StartPoint) && twoMostLeftPoints.Contains(side.EndPoint))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Only check if the line is on the most right side of the polygon
        /// </summary>
        public static bool IsConcaveOnRight(PolygonN polygon)
        {
            var twoMostRightPoints = TwoMostRightPoints(polygon.Points);
            foreach (var side in polygon.Sides)
            {
                if (twoMostRightPoints.Contains(side.StartPoint) && twoMostRightPoints.Contains(side.EndPoint))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// True when either end of the sheathing outline lacks an edge joining its two extreme
        /// points.
        /// </summary>
        public static bool IsConcaveSheathing(IOutputMemberRecord sheathing)
        {
            var memberPolygon = sheathing.GetMemberPolygon();
            if (IsConcaveOnLeft(memberPolygon) || IsConcaveOnRight(memberPolygon))
            {
                return true;
            }

            return false;
        }

        public static List<FPoint> DistinctPoints(this List<FPoint> points)
        {
            var list = new List<FPoint>();
            foreach (var point in points)
            {
                // Keeps the first of each group of points equal within Tolerance.Distance on both
                // axes, in input order; each point is checked against all kept ones, so cost grows
                // with the square of the count.
                if (!list.Any(p => NumericComparisonHelper.IsEqual(point.X, p.X, Tolerance.Distance) && NumericComparisonHelper.IsEqual(point.Y, p.Y, Tolerance.Distance)))
                {
                    list.Add(point);
                }
            }

            return list;
        }

        /// <summary>
        /// Changes lineSeg in place. RightToLeft leaves the start with the smaller X, or for a
        /// vertical segment the smaller Y; RightAboveToLeftBelow leaves the start with the larger
        /// X, or the larger Y when vertical. Other directions leave the segment as given. Example:
        /// RightToLeft turns (5,0)-(1,0) into (1,0)-(5,0).
        /// </summary>
        public static void SetDirection(LineSeg lineSeg, LineSeg.Direction direction)
        {
            switch (direction)
            {
                case LineSeg.Direction.RightToLeft:
                    if (lineSeg.StartPoint.X - lineSeg.EndPoint.X > Tolerance.Distance)
                    {
                        lineSeg.SwapEnds();
                    }
                    else if (lineSeg.IsVertical(Tolerance.Distance) && lineSeg.StartPoint.Y - lineSeg.EndPoint.Y > Tolerance.Distance)
                    {
                        lineSeg.SwapEnds();
                    }

                    break;
                case LineSeg.Direction.RightAboveToLeftBelow:
                    if (lineSeg.EndPoint.X - lineSeg.StartPoint.X > Tolerance.Distance)
                    {
                        lineSeg.SwapEnds();
                    }
                    else if (lineSeg.IsVertical(Tolerance.Distance) && lineSeg.EndPoint.Y - lineSeg.StartPoint.Y > Tolerance.Distance)
                    {
                        lineSeg.SwapEnds();
                    }

                    break;
            }
        }

        public static List<FPoint> GetIntersectPoints(this PolygonN poly, PolygonN otherPoly)
        {
            var resultList = new List<FPoint>();
            foreach (var side in poly.Sides)
            {
                // A LineEq is built from each side and otherPoly's intersection points with it are
                // collected; no filter to the side's own span is applied here, unlike
                // GetIntersectLineSegments.
                var lineEq = new LineEq(side);
                resultList.AddRange(otherPoly.GetIntersectPoints(lineEq, Tolerance.Distance));
            }

            return resultList;
        }

        public static List<LineSeg> GetIntersectLineSegments(this PolygonN poly, PolygonN otherPoly)
        {
            var resultList = new List<LineSeg>();
            foreach (var side in poly.Sides)
            {
                var intersectSegments = otherPoly.GetIntersectLineSegments(side, Tolerance.Distance);
                // Only segments whose both ends lie on the current side, by side.PointOn, are
                // kept.
                resultList.AddRange(intersectSegments.Where(s => side.PointOn(s.StartPoint) && side.PointOn(s.EndPoint)));
            }

            return resultList;
        }

        /// <summary>
        /// Axis-aligned box about the centre from ShapeWidth and ShapeHeight, whatever the
        /// obstruction type. Example: centre (100, 50), width 20 and height 10 give (90,45),
        /// (90,55), (110,55), (110,45).
        /// </summary>
        public static PolygonN GetObstructionPolygon(IOutputAssemblyObstructionRecord obstructionRecord)
        {
            var centerX = obstructionRecord.CenterPoint.X;
            var centerY = obstructionRecord.CenterPoint.Y;
            var halfWidth = obstructionRecord.ShapeWidth / 2;
            var halfHeight = obstructionRecord.ShapeHeight / 2;
            var result = new PolygonN();
            result.AddPoint(new FPoint((float)(centerX - halfWidth), (float)(centerY - halfHeight)));
            result.AddPoint(new FPoint((float)(centerX - halfWidth), (float)(centerY + halfHeight)));
            result.AddPoint(new FPoint((float)(centerX + halfWidth), (float)(centerY + halfHeight)));
            result.AddPoint(new FPoint((float)(centerX + halfWidth), (float)(centerY - halfHeight)));
            return result;
        }

        /// <summary>
        /// Round obstructions use ShapeWidth as the diameter; every other type uses ShapeHeight.
        /// </summary>
        public static double GetObstructionDiameter(IOutputAssemblyObstructionRecord obstructionRecord)
        {
            return obstructionRecord.ObstructionType == ObstructionType.Round ? obstructionRecord.ShapeWidth : obstructionRecord.ShapeHeight;
        }

        /// <summary>
        /// The polygon is turned about its centre by -(angleToAssembly + π/2), a horizontal segment
        /// is drawn through the turned centre between the turned polygon's left and right bounds,
        /// and that segment is turned back. For angle 0 this is a quarter turn, so the result is a
        /// vertical segment through the centre spanning the polygon's height. The ends are then
        /// ordered with RightToLeft.
        /// </summary>
        public static LineSeg GetComponentPerpRefSegment(PolygonN poly, double angleToAssembly)
        {
            var assemblyAngle = (float)(angleToAssembly + Math.PI / 2);
            var forward = new Transform();
            forward.Rotate(poly.Centre(), -assemblyAngle);
            var normalizedPolygon = forward.TransformPolygon(poly);
            var normalizedPolygonCenter = normalizedPolygon.Centre();
            var normalizedPolygonLeft = normalizedPolygon.Left();
            var normalizedPolygonRight = normalizedPolygon.Right();
            var refSeg = new LineSeg(new FPoint(normalizedPolygonLeft, normalizedPolygonCenter.Y), new FPoint(normalizedPolygonRight, normalizedPolygonCenter.Y));

            var backward = new Transform();
            backward.Rotate(poly.Centre(), assemblyAngle);
            var convertedRefSeg = backward.TransformLineSeg(refSeg);
            SetDirection(convertedRefSeg, LineSeg.Direction.RightToLeft);
            return convertedRefSeg;
        }

        /// <summary>
        /// Uses the member's own polygon and AssemblyPositionAngle.
        /// </summary>
        public static LineSeg GetComponentPerpRefSegment(this IOutputMemberRecord memberRecord)
        {
            var poly = memberRecord.GetMemberPolygon();
            var angleToAssembly = memberRecord.AssemblyPositionAngle;
            return GetComponentPerpRefSegment(poly, angleToAssembly);
        }

        /// <summary>
        /// Sorts the beampocket's members by minimum X, then minimum Y, and picks those whose
        /// reference line, from GetRefSegment at the member's angle, meets the plate polygon;
        /// allMembers receives the whole sorted list.
        /// </summary>
        private static void CalculateBeampocketMembers(IOutputAssemblyRecord beampocketAssembly, WUPPlateComponent plate, out List<IOutputMemberRecord> converByPlateMembers, out List<IOutputMemberRecord> allMembers)
        {
            var plateDeflationPolygon = plate.BaseRecord.GetMemberPolygon();
            plateDeflationPolygon.Inflate(Tolerance.Distance, out var inflatedPlyPolygon);
            var orderedMemberList = beampocketAssembly.GetAssemblyAllMemberList().OrderBy(m => m.GetMemberMinX()).ThenBy(m => m.GetMemberMinY()).ToList();
            var refSegLineEq = new LineEq(plate.RefSegment);
            var intersectedMemberList = new List<IOutputMemberRecord>();
            var remainingMemberList = new List<IOutputMemberRecord>();
            foreach (var oneTube in orderedMemberList)
            {
                var memberRefLineEq = new LineEq(oneTube.GetMemberPolygon().GetRefSegment(oneTube.AssemblyPositionAngle));
                if (plateDeflationPolygon.IsLineIntersecting(memberRefLineEq))
                {
                    intersectedMemberList.Add(oneTube);
                }
                else
                {
                    remainingMemberList.Add(oneTube);
                }
            }

            converByPlateMembers = intersectedMemberList;
            allMembers = orderedMemberList;
        }

        /// <summary>
        /// Returns the single area between the bounding box of the plate-crossing members and their
        /// merged outline, or null when no member crosses the plate, when they do not merge into
        /// one polygon, or when the box minus the outline is not exactly one piece.
        /// </summary>
        public static PolygonN CalculateBeampocketCoverPoly(this IOutputAssemblyRecord beampocketAssembly, WUPPlateComponent plate)
        {
            CalculateBeampocketMembers(beampocketAssembly, plate, out var intersectedPlateMembers, out var allMembers);

            // All members not coverd by the plate
            if (intersectedPlateMembers.Count == 0)
            {
                return default;
            }

            var mergedPoly = CalculateBeampocketPoly(intersectedPlateMembers);
            if (mergedPoly == null)
            {
                return default;
            }

            var result = mergedPoly.BoundingBox() - mergedPoly;
            if (result.Count <= 0 || result.Count > 1)
            {
                return default;
            }

            return result.Cast<PolygonN>().First();
        }

        /// <summary>
        /// Same steps as CalculateBeampocketCoverPoly, but over all members of the beampocket
        /// rather than only those crossing the plate.
        /// </summary>
        public static PolygonN CalculateBeampocketHolePoly(IOutputAssemblyRecord beampocketAssembly, WUPPlateComponent plate)
        {
            CalculateBeampocketMembers(beampocketAssembly, plate, out _, out var allMembers);

            // No members in the beampocket
            if (allMembers.Count == 0)
            {
                return default;
            }

            var mergedPoly = CalculateBeampocketPoly(allMembers);
            if (mergedPoly == null)
            {
                return default;
            }

            var result = mergedPoly.BoundingBox() - mergedPoly;
            if (result.Count <= 0 || result.Count > 1)
            {
                return default;
            }

            return result.Cast<PolygonN>().First();
        }

        /// <summary>
        /// Null unless the member outlines merge into exactly one polygon.
        /// </summary>
        private static PolygonN CalculateBeampocketPoly(IEnumerable<IOutputMemberRecord> memberRecords)
        {
            var converByPlateTubeMerged = WUPGeometryHelper.MergePolygons(memberRecords.Select(m => m.GetMemberPolygon()));
            return converByPlateTubeMerged.Count == 1 ? converByPlateTubeMerged.First() : null;
        }

        /// <summary>
        /// Lowest Y over the first side view of each member, after leaving out excluded members
        /// and, when asked, sheathing and decking. If the filters leave nothing, the full list is
        /// used instead. Each member needs at least one side view, since ElementAt(0) throws
        /// otherwise, and an empty list throws InvalidOperationException from Min.
        /// </summary>
        public static double GetMinY(IEnumerable<IOutputMemberRecord> memberRecordList, bool isIgnoreSheathing, bool isIgnoreVeryPlate = true)
        {
            var membersList = memberRecordList;

            if (isIgnoreVeryPlate)
            {
                membersList = membersList.Where(m => !m.IsExcludedMember());
            }

            if (isIgnoreSheathing)
            {
                // If is CassetteFloorPanel, the decking should also be ignored as well.
                membersList = membersList.Where(m => !m.MemberIsOfType(WUPTypeSpecification.Sheathing) && !m.MemberIsOfType(WUPTypeSpecification.Decking));
            }

            if (membersList.Any())
            {
                return (double)membersList.Min(m => m.SideViews.ElementAt(0).PointList.MinY());
            }

            return (double)memberRecordList.Min(m => m.SideViews.ElementAt(0).PointList.MinY());
        }

        /// <summary>
        /// Mirror of GetMinY using the highest Y of the first side views, with the same filters and
        /// the same fallback.
        /// </summary>
        public static double GetMaxY(IEnumerable<IOutputMemberRecord> memberRecordList, bool isIgnoreSheathing, bool isIgnoreVeryPlate = true)
        {
            var membersList = memberRecordList;

            if (isIgnoreVeryPlate)
            {
                membersList = membersList.Where(m => !m.IsExcludedMember());
            }

            if (isIgnoreSheathing)
            {
                // If is CassetteFloorPanel, the decking should also be ignored as well.
                membersList = membersList.Where(m => !m.MemberIsOfType(WUPTypeSpecification.Sheathing) && !m.MemberIsOfType(WUPTypeSpecification.Decking));
            }

            if (membersList.Any())
            {
                return (double)membersList.Max(m => m.SideViews.ElementAt(0).PointList.MaxY());
            }

            return (double)memberRecordList.Max(m => m.SideViews.ElementAt(0).PointList.MaxY());
        }

        /// <summary>
        /// Get bottom or top plates, which has common area with studs
        /// </summary>
        public static List<IOutputMemberRecord> GetTouchStudPlates(IEnumerable<IOutputMemberRecord> plates, IEnumerable<IOutputMemberRecord> memberRecords)
        {
            // Keeps each plate that any full-length stud meets, testing the stud's sides against
            // the plate polygon; plates keep their input order.
            var studList = memberRecords.Where(m => m.MemberIsOfType(WUPTypeSpecification.FullLengthStuds));
            var plateList = new List<IOutputMemberRecord>();
            foreach (var bottomPlate in plates)
            {
                if (studList.Any(s => WUPGeometryHelper.IsIntersect(bottomPlate, s)))
                {
                    plateList.Add(bottomPlate);
                }
            }

            return plateList;
        }

        /// <summary>
        /// Returns the out result of Inflate by inflateValue.
        /// </summary>
        public static PolygonN GetInflatedPolygon(this PolygonN beampocketPolygon, float inflateValue)
        {
            beampocketPolygon.Inflate(inflateValue, out var loweredBeampocket);
            return loweredBeampocket;
        }

        /// <summary>
        /// Elevation box about the centre: Round uses ShapeThickness for the width, Rectangle uses
        /// ShapeWidth, both use ShapeHeight; any other type gives an empty PolygonN. Corners run
        /// bottom-left, top-left, top-right, bottom-right.
        /// </summary>
        public static PolygonN GetObstructionElevationPolygon(this IOutputAssemblyObstructionRecord obstructionRecord)
        {
            var polygon = new PolygonN();
            var obstructionCenterX = (float)obstructionRecord.CenterPoint.X;
            var obstructionCenterY = (float)obstructionRecord.CenterPoint.Y;
            if (obstructionRecord.ObstructionType == ObstructionType.Round)
            {
                var p1 = new FPoint(obstructionCenterX - (obstructionRecord.ShapeThickness / 2), obstructionCenterY - (obstructionRecord.ShapeHeight / 2));
                var p2 = new FPoint(obstructionCenterX - (obstructionRecord.ShapeThickness / 2), obstructionCenterY + (obstructionRecord.ShapeHeight / 2));
                var p3 = new FPoint(obstructionCenterX + (obstructionRecord.ShapeThickness / 2), obstructionCenterY + (obstructionRecord.ShapeHeight / 2));
                var p4 = new FPoint(obstructionCenterX + (obstructionRecord.ShapeThickness / 2), obstructionCenterY - (obstructionRecord.ShapeHeight / 2));
                polygon = new PolygonN(p1, p2, p3, p4);
            }
            else if (obstructionRecord.ObstructionType == ObstructionType.Rectangle)
            {
                var p1 = new FPoint(obstructionCenterX - (obstructionRecord.ShapeWidth / 2), obstructionCenterY - (obstructionRecord.ShapeHeight / 2));
                var p2 = new FPoint(obstructionCenterX - (obstructionRecord.ShapeWidth / 2), obstructionCenterY + (obstructionRecord.ShapeHeight / 2));
                var p3 = new FPoint(obstructionCenterX + (obstructionRecord.ShapeWidth / 2), obstructionCenterY + (obstructionRecord.ShapeHeight / 2));
                var p4 = new FPoint(obstructionCenterX + (obstructionRecord.ShapeWidth / 2), obstructionCenterY - (obstructionRecord.ShapeHeight / 2));
                polygon = new PolygonN(p1, p2, p3, p4);
            }

            return polygon;
        }

        /// <summary>
        /// Circle shapes give a square of side 2 × Radius. Other shapes use a length of ShapeHeight
        /// + Radius, upright for Round and lying along X for Rectangle, with 2 × Radius across;
        /// other types give an empty PolygonN. Example: Round with ShapeHeight 40 and Radius 10 at
        /// (0,0) spans X -10 to 10 and Y -25 to 25.
        /// </summary>
        public static PolygonN GetLiftingPointElevationPolygon(this IOutputAssemblyObstructionRecord liftingPointRecord)
        {
            var polygon = new PolygonN();
            var liftingPointCenterX = (float)liftingPointRecord.CenterPoint.X;
            var liftingPointCenterY = (float)liftingPointRecord.CenterPoint.Y;
            if (liftingPointRecord.Shape == ObstructionShape.Circle) 
            {
                var p1 = new FPoint(liftingPointCenterX - liftingPointRecord.Radius, liftingPointCenterY - liftingPointRecord.Radius);
                var p2 = new FPoint(liftingPointCenterX - liftingPointRecord.Radius, liftingPointCenterY + liftingPointRecord.Radius);
                var p3 = new FPoint(liftingPointCenterX + liftingPointRecord.Radius, liftingPointCenterY + liftingPointRecord.Radius);
                var p4 = new FPoint(liftingPointCenterX + liftingPointRecord.Radius, liftingPointCenterY - liftingPointRecord.Radius);
                polygon = new PolygonN(p1, p2, p3, p4);
            }
            else 
            {
                var height = liftingPointRecord.ShapeHeight + liftingPointRecord.Radius;
                if (liftingPointRecord.ObstructionType == ObstructionType.Round)
                {

                    var p1 = new FPoint(liftingPointCenterX - liftingPointRecord.Radius, liftingPointCenterY - height / 2);
                    var p2 = new FPoint(liftingPointCenterX - liftingPointRecord.Radius, liftingPointCenterY + height / 2);
                    var p3 = new FPoint(liftingPointCenterX + liftingPointRecord.Radius, liftingPointCenterY + height / 2);
                    var p4 = new FPoint(liftingPointCenterX + liftingPointRecord.Radius, liftingPointCenterY - height / 2);
                    polygon = new PolygonN(p1, p2, p3, p4);
                }
                else if (liftingPointRecord.ObstructionType == ObstructionType.Rectangle)
                {
                    var p1 = new FPoint(liftingPointCenterX - height / 2, liftingPointCenterY - liftingPointRecord.Radius);
                    var p2 = new FPoint(liftingPointCenterX - height / 2, liftingPointCenterY + liftingPointRecord.Radius);
                    var p3 = new FPoint(liftingPointCenterX + height / 2, liftingPointCenterY + liftingPointRecord.Radius);
                    var p4 = new FPoint(liftingPointCenterX + height / 2, liftingPointCenterY - liftingPointRecord.Radius);
                    polygon = new PolygonN(p1, p2, p3, p4);
                }
            }

            return polygon;
        }

        /// <summary>
        /// These throw InvalidOperationException on an empty sequence, as Enumerable.Min and Max do
        /// for non-nullable values.
        /// </summary>
        public static float MinX(this IEnumerable<FPoint> points)
        {
            return points.Min(XValue);
        }

        public static float MaxX(this IEnumerable<FPoint> points)
        {
            return points.Max(XValue);
        }

        public static float MinY(this IEnumerable<FPoint> points)
        {
            return points.Min(YValue);
        }

        public static float MaxY(this IEnumerable<FPoint> points)
        {
            return points.Max(YValue);
        }

        /// <summary>
        /// Key selectors passed as method groups to the Min, Max and OrderBy calls in this class.
        /// </summary>
        public static float XValue(FPoint point)
        {
            return point.X;
        }

        public static float YValue(FPoint point)
        {
            return point.Y;
        }

        /// <summary>
        /// Double overloads for Point2, with the same empty-sequence behaviour as the FPoint ones.
        /// </summary>
        public static double MinX(this IEnumerable<Point2> points)
        {
            return points.Min(XValue);
        }

        public static double MaxX(this IEnumerable<Point2> points)
        {
            return points.Max(XValue);
        }

        public static double MinY(this IEnumerable<Point2> points)
        {
            return points.Min(YValue);
        }

        public static double MaxY(this IEnumerable<Point2> points)
        {
            return points.Max(YValue);
        }

        public static double XValue(Point2 point)
        {
            return point.X;
        }

        public static double YValue(Point2 point)
        {
            return point.Y;
        }

        public static readonly Point3D MinPoint = new Point3D(0.0f, 0.0f, 0.0f);

        /// <summary>
        /// The point a wall is turned about: the centre of its members' extent, members of the
        /// scheme's framing-origin excluded types left out; and the least corners of those left out.
        /// </summary>
        public static (Point3D, List<Point3D>) GetOrigin(IOutputWallPanelRecord panelRecord, WUPScheme scheme)
        {
            // Members without side views are left out of both groups.
            var members = panelRecord.GetAssemblyAllMemberList().Where(m => m.SideViews != null && m.SideViews.Any()).ToList();
            var excluded = members.Where(m => m.MemberIsOfType(scheme.FramingOriginExcludedMemberTypes)).ToList();
            var kept = members.Except(excluded).ToList();
            // The excluded members' least corners are collected before the check below, so they
            // are returned even when no member is kept.
            var excludedPoints = excluded.Select(m => new Point3D((float)m.GetMemberMinX(), (float)m.GetMemberMinY(), (float)m.GetMemberMinZ())).ToList();
            // With no kept members the centre is a default-constructed Point3D.
            if (!kept.Any())
            {
                return (new Point3D(), excludedPoints);
            }

            // Example: kept members spanning X 0 to 2400, Y 0 to 2700 and Z 0 to 90 give the
            // centre (1200, 1350, 45).
            var centre = new Point3D((float)(kept.GetMembersMinX() + kept.GetMembersMaxX()) / 2, (float)(kept.GetMembersMinY() + kept.Max(m => m.GetMemberMaxY())) / 2, (float)(kept.GetMembersMinZ() + kept.GetMembersMaxZ()) / 2);
            return (centre, excludedPoints);
        }
        #endregion
    }
}
