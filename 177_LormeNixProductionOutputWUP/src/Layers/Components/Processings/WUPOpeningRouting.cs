/*
 * Builds routing contours for wall openings from clipped polygons and writes them to a WUPWriter
 * as PP point lines and one KB arc line. Two static factories clip an opening outline against
 * perimeter or decking polygons, drop degenerate pieces and construct one instance per remaining
 * piece. The constructor fixes the winding and captures the shape, the arch drop and an optional
 * doorway blocking routing. Write picks the rectangular path when the drop is zero; otherwise it
 * picks a point sequence by panel orientation, shape and flip, with WriteKB and GetArchAngle
 * emitting the curved edge. TranslateX moves the stored polygon and the blocking routing together
 * with the base.
 */
using LormeNix.Production.Output.WUP.Enums;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Production.Output.WUP.Layers.Components.Processings
{
    /// <summary>
    /// One instance covers one clipped piece of an opening, so an opening split by several
    /// perimeters or decking polygons yields several instances that are written separately.
    /// </summary>
    public class WUPOpeningRouting : WUPRouting
    {
        #region Fields

        /// <summary>
        /// Outline stored counterclockwise by the constructor. The arched paths in Write read
        /// corners by index 0 to 3, so they need at least four points or ElementAt throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private PolygonN _routingPolygon;
        /// <summary>
        /// Null unless the opening is a doorway. It is written after the opening contour and
        /// translated with it, both through null-conditional calls.
        /// </summary>
        private WUPBlockingAreaRouting _blockingAreaRouting;
        /// <summary>
        /// Stays 0 for shapes other than Gable and Arch, which sends Write down the rectangular
        /// path. Otherwise it is how far the arc apex lies beyond the straight edge.
        /// </summary>
        private float _archDropDistance;
        /// <summary>
        /// Write tests only for Gable, so any other shape with a nonzero drop, which can only be
        /// Arch, takes the arch branches.
        /// </summary>
        OpeningShape _shape;

        #endregion

        #region Constructors

        /// <summary>
        /// The base receives the trim type, depth, Z position and tool index, which Write reads
        /// back through the inherited members.
        /// </summary>
        public WUPOpeningRouting(IOutputOpeningHole openingHole, bool isDoorway, PolygonN openingRoutingPolygon, double sheathingDepth, WUPTrimType trimType, double zPosition, int toolIndex = 121)
            : base(trimType, sheathingDepth, zPosition, toolIndex)
        {
            // Write addresses corners by index, so every input outline is given the same winding
            // whatever its original direction.
            PolygonN RoutingPolygon = WUPGeometryHelper.OrderPolygonCounterClockwise(openingRoutingPolygon);
            
            _routingPolygon = RoutingPolygon;
            _shape = (OpeningShape)openingHole.Shape;

            if (isDoorway)
            {
                // Built from the already reordered polygon, so the blocking routing shares the
                // opening's winding.
                _blockingAreaRouting = new WUPBlockingAreaRouting(RoutingPolygon, sheathingDepth, zPosition, WUPBlockingAreaRouting.EXPANDED_VALUE);
            }

            // Only these two shapes take a drop from the hole; for any other shape the field keeps
            // its default of 0.
            if (_shape == OpeningShape.Gable ||_shape == OpeningShape.Arch)
                _archDropDistance = openingHole.ArchDropDistance;
            
        }

        #endregion

        /// <summary>
        /// Clips the opening against each perimeter routing's base polygon. Each piece with at
        /// least three distinct points becomes one routing that uses the scheme's opening trim type
        /// and tool index. The list is empty when the opening meets no perimeter.
        /// </summary>
        public static List<WUPRouting> CreateOpeningRouting(IOutputOpeningHole openingHole, bool isDoorway, PolygonN openingRoutingPolygon, List<WUPPerimeterRouting> perimeterRoutingList, double sheathingDepth, WUPScheme scheme, double zPosition)
        {
            List<WUPRouting> openingRoutingList = new List<WUPRouting>();
            foreach (WUPPerimeterRouting perimeterRouting in perimeterRoutingList)
            {
                foreach (PolygonN polygon in PolygonN.GenericClip(openingRoutingPolygon, perimeterRouting.BasePerimeterRoutingPolygon))
                {
                    // The deduplicated result serves only the count test. The piece that is passed
                    // on is the clipped polygon as returned, and the constructor then reorders it.
                    if (polygon.RemovedDuplicatePoints(Tolerance.Distance).NumPoints >= 3)
                    {
                        openingRoutingList.Add(new WUPOpeningRouting(openingHole, isDoorway, polygon, sheathingDepth, scheme.OpeningTrimming, zPosition, scheme.ToolIndex));
                    }
                }

            }
            return openingRoutingList;
        }

        /// <summary>
        /// This is an iterator, so no clipping runs until the result is enumerated. Each new
        /// enumeration repeats all the work and builds new instances.
        /// </summary>
        public static IEnumerable<WUPOpeningRouting> CreateOpeningRouting(IOutputOpeningHole opening, bool isDoorway, List<PolygonN> deckingPolygons, double sheathingDepth, 
            WUPTrimType trimType, double zPosition, int toolIndex)
        {
            PolygonN openingPolygon = CommonUtils.GetOpeningHolePolygon(opening);
            List<PolygonN> clippedPolygons = new List<PolygonN>();
            foreach (PolygonN deckingPolygon in deckingPolygons)
            {
                // Pieces from every decking polygon are pooled before merging, so the parts of one
                // opening that fall on different decking polygons can be combined.
                IEnumerable<PolygonN> result = PolygonN.GenericClip(deckingPolygon, openingPolygon).Cast<PolygonN>();
                clippedPolygons.AddRange(result);
            }

            // When there is no area overlap, an opening that only shares edges with the decking
            // still gets one routing, built from those shared segments.
            if (clippedPolygons.Count == 0)
            {
                PolygonN overlapLineSegsPolygon = GetTouchedPolygon(openingPolygon, deckingPolygons);
                if (overlapLineSegsPolygon != null)
                {
                    clippedPolygons.Add(overlapLineSegsPolygon);
                }
            }
            List<PolygonN> precMergedPolygons = WUPGeometryHelper.MergePolygons(clippedPolygons);
            foreach (PolygonN polygon in precMergedPolygons)
            {
                // The winding is normalised before CleanUp; the constructor reorders the result
                // counterclockwise again.
                polygon.MakeClockwiseOrAntiClockwise(true);
                PolygonN cleanedUpPolygon = polygon.CleanUp(Tolerance.Distance);
                // Pieces left with fewer than three points after CleanUp are skipped.
                if (cleanedUpPolygon.NumPoints >= 3)
                {
                    yield return new WUPOpeningRouting(opening, isDoorway, cleanedUpPolygon, sheathingDepth, trimType, zPosition, toolIndex);
                }
            }
        }

        /// <summary>
        /// Collects the segments the opening shares with every decking polygon and joins them into
        /// one polygon. Returns null when nothing overlaps, and the caller then adds no routing.
        /// </summary>
        private static PolygonN GetTouchedPolygon(PolygonN openingPolygon, IEnumerable<PolygonN> deckingPolygons)
        {
            LineSegArray overlapLineSegs = new LineSegArray();
            foreach (PolygonN deckingPolygon in deckingPolygons)
            {
                overlapLineSegs.Add(WUPGeometryHelper.GetOverlapLineSegs(openingPolygon, deckingPolygon));
            }

            if (overlapLineSegs.Count == 0)
            {
                return null;
            }
            PolygonN res = PolygonN.LineSegArrayToPolygonN(overlapLineSegs);
            return res;
        }

        #region Functions

        /// <summary>
        /// Emits one contour: a Type line, PP lines for the straight moves and one KB line for the
        /// curved edge, followed by the doorway blocking routing. The corner indices and apex
        /// offsets differ by orientation because the arched edge lies on a different side: top at
        /// 90°, right at 180°, bottom at 270° and left at 0°.
        /// </summary>
        public override void Write(WUPWriter writer)
        {
            // A drop within Tolerance.Distance of zero means there is no arc, so the base
            // rectangular writer handles the polygon.
            if (NumericComparisonHelper.IsZero(_archDropDistance, Tolerance.Distance))
            {
                WriteRectangularPolygon(writer, _routingPolygon, Type);
            }
            else if (writer.Scheme.SelectedPanelOrientation == "90.00°")
            {
                writer.WriteLine(Type + ";");
                //first point in 90°
                writer.WritePP(_routingPolygon.Points.ElementAt(0), SheathingDepth, ToolIndex, ZPosition);
                writer.WritePP(_routingPolygon.Points.ElementAt(1), SheathingDepth, ToolIndex, ZPosition);

                if (_shape == OpeningShape.Gable)
                {
                    writer.WritePP(_routingPolygon.Points.ElementAt(2), SheathingDepth, ToolIndex, ZPosition);
                    // The gable apex sits at the horizontal centre, the drop above the top edge.
                    // For example, Centre X 5, Top 20 and drop 5 give (5, 25), and the arc runs
                    // from corner 2 to corner 3 through it.
                    var archTopPoint = new FPoint(_routingPolygon.Centre().X, _routingPolygon.Top() + _archDropDistance);
                    WriteKB(writer, _routingPolygon.Points.ElementAt(2), _routingPolygon.Points.ElementAt(3), archTopPoint);
                    writer.WritePP(_routingPolygon.Points.ElementAt(3), SheathingDepth, ToolIndex, ZPosition);
                }
                else
                {
                    if (writer.Scheme.IsFlip)
                    {
                        // Flipped arch: point1 is corner 2 raised by the drop, and point2 mirrors
                        // corner 3 across corner 2's X. When corners 2 and 3 share a Y, the circle
                        // is centred on corner 2's X with point1 as its apex. For example, corners
                        // (10,5) and (4,5) with drop 6 give point2 (16,5), point1 (10,11), centre
                        // (10,5) and radius 6.
                        var point1 = new FPoint(_routingPolygon.Points.ElementAt(2).X , _routingPolygon.Points.ElementAt(2).Y + _archDropDistance);
                        var point2 = new FPoint(_routingPolygon.Points.ElementAt(2).X + (_routingPolygon.Points.ElementAt(2).X - _routingPolygon.Points.ElementAt(3).X), _routingPolygon.Points.ElementAt(2).Y);
                        writer.WritePP(point1, SheathingDepth, ToolIndex, ZPosition);
                        WriteKB(writer, point2, _routingPolygon.Points.ElementAt(3), point1);
                        writer.WritePP(_routingPolygon.Points.ElementAt(3), SheathingDepth, ToolIndex, ZPosition);
                    }
                    else
                    {
                        // Unflipped arch: the same construction is mirrored onto corner 3. point1
                        // is corner 3 raised by the drop and point2 mirrors corner 2 across corner
                        // 3's X, so the arc from corner 2 ends at point1.
                        var point1 = new FPoint(_routingPolygon.Points.ElementAt(3).X, _routingPolygon.Points.ElementAt(3).Y + _archDropDistance);
                        var point2 = new FPoint(_routingPolygon.Points.ElementAt(3).X - (_routingPolygon.Points.ElementAt(2).X - _routingPolygon.Points.ElementAt(3).X), _routingPolygon.Points.ElementAt(2).Y);
                        writer.WritePP(_routingPolygon.Points.ElementAt(2), SheathingDepth, ToolIndex, ZPosition);
                        WriteKB(writer, _routingPolygon.Points.ElementAt(2), point1, point2);
                        writer.WritePP(point1, SheathingDepth, ToolIndex, ZPosition);
                    }
                }
                //first point in 90°
                writer.WritePP(_routingPolygon.Points.ElementAt(0), SheathingDepth, ToolIndex, ZPosition);
            }
            else if (writer.Scheme.SelectedPanelOrientation == "180.00°")
            {

                writer.WriteLine(Type + ";");
                //first point in 180°
                writer.WritePP(_routingPolygon.Points.ElementAt(0), SheathingDepth, ToolIndex, ZPosition);
                if (_shape == OpeningShape.Gable)
                {
                    // The 180° gable apex lies the drop to the right of the right edge, at the
                    // vertical centre, and the arc joins corner 1 to corner 2.
                    var point1 = new FPoint(_routingPolygon.Right() + _archDropDistance, _routingPolygon.Centre().Y);
                    writer.WritePP(_routingPolygon.Points.ElementAt(1), SheathingDepth, ToolIndex, ZPosition);
                    WriteKB(writer, _routingPolygon.Points.ElementAt(1), _routingPolygon.Points.ElementAt(2), point1);
                    writer.WritePP(_routingPolygon.Points.ElementAt(2), SheathingDepth, ToolIndex, ZPosition);
                }
                else
                {
                    if (writer.Scheme.IsFlip)
                    {
                        // Flipped: point1 moves corner 1 right by the drop, and point2 mirrors
                        // corner 2 across corner 1's Y. The arc then runs from point1 to corner 2.
                        var point1 = new FPoint(_routingPolygon.Points.ElementAt(1).X + _archDropDistance, _routingPolygon.Points.ElementAt(1).Y);
                        var point2 = new FPoint(_routingPolygon.Points.ElementAt(1).X, _routingPolygon.Points.ElementAt(1).Y - (_routingPolygon.Points.ElementAt(2).Y - _routingPolygon.Points.ElementAt(1).Y));
                        writer.WritePP(point1, SheathingDepth, ToolIndex, ZPosition);
                        WriteKB(writer, point1, _routingPolygon.Points.ElementAt(2), point2);
                        writer.WritePP(_routingPolygon.Points.ElementAt(2), SheathingDepth, ToolIndex, ZPosition);
                    }
                    else
                    {
                        // Unflipped: point1 moves corner 2 right by the drop, and point2 mirrors
                        // corner 1 across corner 2's Y. The arc then runs from corner 1 to point1.
                        var point1 = new FPoint(_routingPolygon.Points.ElementAt(2).X + _archDropDistance, _routingPolygon.Points.ElementAt(2).Y);
                        var point2 = new FPoint(_routingPolygon.Points.ElementAt(2).X, _routingPolygon.Points.ElementAt(2).Y + (_routingPolygon.Points.ElementAt(2).Y - _routingPolygon.Points.ElementAt(1).Y));
                        writer.WritePP(_routingPolygon.Points.ElementAt(1), SheathingDepth, ToolIndex, ZPosition);
                        WriteKB(writer, _routingPolygon.Points.ElementAt(1), point1, point2);
                        writer.WritePP(point1, SheathingDepth, ToolIndex, ZPosition);
                    }
                }
                // Both 180° arch paths and the gable path rejoin here and close through corners 3
                // and 0.
                writer.WritePP(_routingPolygon.Points.ElementAt(3), SheathingDepth, ToolIndex, ZPosition);
                writer.WritePP(_routingPolygon.Points.ElementAt(0), SheathingDepth, ToolIndex, ZPosition);
            }
            else if (writer.Scheme.SelectedPanelOrientation == "270.00°")
            {
                writer.WriteLine(Type + ";");
                if (_shape == OpeningShape.Gable)
                {
                    writer.WritePP(_routingPolygon.Points.ElementAt(0), SheathingDepth, ToolIndex, ZPosition);
                    // The 270° gable apex lies the drop below the bottom edge, at the horizontal
                    // centre, and the arc is the first edge, from corner 0 to corner 1.
                    var point1 = new FPoint(_routingPolygon.Centre().X, _routingPolygon.Bottom() - _archDropDistance);
                    WriteKB(writer, _routingPolygon.Points.ElementAt(0), _routingPolygon.Points.ElementAt(1), point1);
                    writer.WritePP(_routingPolygon.Points.ElementAt(1), SheathingDepth, ToolIndex, ZPosition);
                    writer.WritePP(_routingPolygon.Points.ElementAt(2), SheathingDepth, ToolIndex, ZPosition);
                    writer.WritePP(_routingPolygon.Points.ElementAt(3), SheathingDepth, ToolIndex, ZPosition);
                    writer.WritePP(_routingPolygon.Points.ElementAt(0), SheathingDepth, ToolIndex, ZPosition);
                }
                else
                {
                    if (writer.Scheme.IsFlip)
                    {
                        // Flipped: point1 is corner 0 lowered by the drop, and point2 mirrors
                        // corner 1 across corner 0's X. The contour starts and closes at point1
                        // instead of corner 0.
                        var point1 = new FPoint(_routingPolygon.Points.ElementAt(0).X, _routingPolygon.Points.ElementAt(0).Y - _archDropDistance);
                        var point2 = new FPoint(_routingPolygon.Points.ElementAt(0).X - (_routingPolygon.Points.ElementAt(1).X - _routingPolygon.Points.ElementAt(0).X), _routingPolygon.Points.ElementAt(0).Y);
                        writer.WritePP(point1, SheathingDepth, ToolIndex, ZPosition);
                        WriteKB(writer, point1, _routingPolygon.Points.ElementAt(1), point2);
                        writer.WritePP(_routingPolygon.Points.ElementAt(1), SheathingDepth, ToolIndex, ZPosition);
                        writer.WritePP(_routingPolygon.Points.ElementAt(2), SheathingDepth, ToolIndex, ZPosition);
                        writer.WritePP(_routingPolygon.Points.ElementAt(3), SheathingDepth, ToolIndex, ZPosition);
                        writer.WritePP(point1, SheathingDepth, ToolIndex, ZPosition);
                    }
                    else
                    {
                        // Unflipped: point1 is corner 1 lowered by the drop, and point2 mirrors
                        // corner 0 across corner 1's X. The arc then runs from corner 0 to point1.
                        var point1 = new FPoint(_routingPolygon.Points.ElementAt(1).X, _routingPolygon.Points.ElementAt(1).Y - _archDropDistance);
                        var point2 = new FPoint(_routingPolygon.Points.ElementAt(1).X + (_routingPolygon.Points.ElementAt(1).X - _routingPolygon.Points.ElementAt(0).X), _routingPolygon.Points.ElementAt(1).Y);
                        writer.WritePP(_routingPolygon.Points.ElementAt(0), SheathingDepth, ToolIndex, ZPosition);
                        WriteKB(writer, _routingPolygon.Points.ElementAt(0), point1, point2);
                        writer.WritePP(point1, SheathingDepth, ToolIndex, ZPosition);
                        writer.WritePP(_routingPolygon.Points.ElementAt(2), SheathingDepth, ToolIndex, ZPosition);
                        writer.WritePP(_routingPolygon.Points.ElementAt(3), SheathingDepth, ToolIndex, ZPosition);
                        writer.WritePP(_routingPolygon.Points.ElementAt(0), SheathingDepth, ToolIndex, ZPosition);
                    }

                }
            }
            else if (writer.Scheme.SelectedPanelOrientation == "0.00°")
            {
                writer.WriteLine(Type + ";");


                if (_shape == OpeningShape.Gable)
                {
                    // The 0° gable apex lies the drop to the left of the left edge. Here the arc
                    // is the closing edge, from corner 3 back to corner 0.
                    var point1 = new FPoint(_routingPolygon.Left() - _archDropDistance, _routingPolygon.Centre().Y);
                    writer.WritePP(_routingPolygon.Points.ElementAt(0), SheathingDepth, ToolIndex, ZPosition);
                    writer.WritePP(_routingPolygon.Points.ElementAt(1), SheathingDepth, ToolIndex, ZPosition);
                    writer.WritePP(_routingPolygon.Points.ElementAt(2), SheathingDepth, ToolIndex, ZPosition);
                    writer.WritePP(_routingPolygon.Points.ElementAt(3), SheathingDepth, ToolIndex, ZPosition);
                    WriteKB(writer, _routingPolygon.Points.ElementAt(3), _routingPolygon.Points.ElementAt(0), point1);
                    writer.WritePP(_routingPolygon.Points.ElementAt(0), SheathingDepth, ToolIndex, ZPosition);
                }
                else
                {
                    if (writer.Scheme.IsFlip)
                    {
                        // Flipped: point1 moves corner 3 left by the drop, and point2 mirrors
                        // corner 0 across corner 3's Y. The arc from point1 to corner 0 closes the
                        // contour.
                        var point1 = new FPoint(_routingPolygon.Points.ElementAt(3).X - _archDropDistance, _routingPolygon.Points.ElementAt(3).Y);
                        var point2 = new FPoint(_routingPolygon.Points.ElementAt(3).X, _routingPolygon.Points.ElementAt(3).Y + (_routingPolygon.Points.ElementAt(3).Y - _routingPolygon.Points.ElementAt(0).Y));
                        writer.WritePP(_routingPolygon.Points.ElementAt(0), SheathingDepth, ToolIndex, ZPosition);
                        writer.WritePP(_routingPolygon.Points.ElementAt(1), SheathingDepth, ToolIndex, ZPosition);
                        writer.WritePP(_routingPolygon.Points.ElementAt(2), SheathingDepth, ToolIndex, ZPosition);
                        writer.WritePP(point1, SheathingDepth, ToolIndex, ZPosition);
                        WriteKB(writer, point1, _routingPolygon.Points.ElementAt(0), point2);
                        writer.WritePP(_routingPolygon.Points.ElementAt(0), SheathingDepth, ToolIndex, ZPosition);
                    }
                    else
                    {
                        // Unflipped: point1 moves corner 0 left by the drop and both opens and
                        // closes the contour. point2 mirrors corner 3 across corner 0's Y.
                        var point1 = new FPoint(_routingPolygon.Points.ElementAt(0).X - _archDropDistance, _routingPolygon.Points.ElementAt(0).Y);
                        var point2 = new FPoint(_routingPolygon.Points.ElementAt(0).X, _routingPolygon.Points.ElementAt(0).Y - (_routingPolygon.Points.ElementAt(3).Y - _routingPolygon.Points.ElementAt(0).Y));
                        writer.WritePP(point1, SheathingDepth, ToolIndex, ZPosition);
                        writer.WritePP(_routingPolygon.Points.ElementAt(1), SheathingDepth, ToolIndex, ZPosition);
                        writer.WritePP(_routingPolygon.Points.ElementAt(2), SheathingDepth, ToolIndex, ZPosition);
                        writer.WritePP(_routingPolygon.Points.ElementAt(3), SheathingDepth, ToolIndex, ZPosition);
                        WriteKB(writer, _routingPolygon.Points.ElementAt(3), point1, point2);
                        writer.WritePP(point1, SheathingDepth, ToolIndex, ZPosition);
                    }
                }
                
                
            }

            // Runs after the opening contour in every branch, including an unmatched orientation.
            _blockingAreaRouting?.Write(writer);

        }
           

        /// <summary>
        /// Fits a circle through the three points and writes one KB record: the end point, the
        /// radius, an Acc or ACC token, the depth, the tool index and two fixed fields. The start
        /// point and archTopPoint only shape the circle and choose the token; neither is written.
        /// </summary>
        private void WriteKB(WUPWriter writer, FPoint startPoint, FPoint endPoint, FPoint archTopPoint)
        {

            CircleEq circ1 = CircleEq.FromThreePoints(startPoint, endPoint, archTopPoint);

            writer.Write("KB ");
            writer.Write(writer.GetOutputRoundedValue(endPoint.X, 16) + ",");
            writer.Write(writer.GetOutputRoundedValue(endPoint.Y, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(circ1.Radius, 9) + ",");

            // If the angle from start to end around the centre is at most π within
            // Tolerance.Angle, the token is Acc; otherwise it is ACC. Both are padded to the same
            // width.
            if (NumericComparisonHelper.IsLessThanOrEqual(GetArchAngle(startPoint, endPoint, circ1), Math.PI, Tolerance.Angle))
                writer.Write("Acc,".PadLeft(9));
            else
                writer.Write("ACC,".PadLeft(9));

            writer.Write(writer.GetOutputRoundedValue(SheathingDepth, 9) + ",");
            // The tool number comes from ToolIndex; the remaining trailing fields are written as
            // fixed text.
            writer.Write(ToolIndex.ToString().PadLeft(9) + ",        0,        0;");

            writer.WriteLine("");
        }

        /// <summary>
        /// Returns the angle LineSeg reports between the start-to-centre and centre-to-end
        /// segments; it is used only to choose between Acc and ACC.
        /// </summary>
        private float GetArchAngle(FPoint startPoint, FPoint endPoint, CircleEq circle)
        {
            FPoint middlePoint = new FPoint(circle.XCenter, circle.YCenter);
            LineSeg ls1 = new LineSeg(startPoint, middlePoint);
            LineSeg ls2 = new LineSeg(middlePoint, endPoint);
            return ls1.AngleBetweenSegments(ls2);
        }


        #endregion

        /// <summary>
        /// Keeps the stored polygon and the blocking routing in step with the base shift, so a
        /// later Write emits the moved coordinates. The Translation result is assigned back, with
        /// the amount narrowed to float and Y left unchanged.
        /// </summary>
        public override void TranslateX(double xAmount)
        {
            base.TranslateX(xAmount);
            _routingPolygon = _routingPolygon.Translation((float)xAmount, 0);
            _blockingAreaRouting?.TranslateX(xAmount);
        }
    }
}
