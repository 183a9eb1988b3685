/*
 * Derives seam blocking lines from sheet geometry. GetAllHorizontalSheetSeams collects the
 * horizontal polygon sides of sheets whose layer asks for seam blocking.
 * FixHorizontalOverlappingSeams compares each pair of X-overlapping seams that both need blocking;
 * pairs that are too close are merged into one, and others are pushed apart until their block
 * stacks stop overlapping. SeamRequiresSeamBlocking decides that need by testing the block strips
 * against the available regions. DetermineShiftDirectionsToMoveHorizSeamsInRelationToEachother
 * supplies the sign of each move.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Entity.SheetZones;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Wall.Blocking;
using Daldaren.Woodwall.Utilities;
using Daldaren.Shared;

namespace Daldaren.Entity.Wall.Blocking
{
    public static class SeamBlockingOperations
    {
        public static LineSegArray GetAllHorizontalSheetSeams(IEnumerable<ISheetMember> sheetMembers, List<MaterialLayerProperties> woodWallMaterialLayerPropertiesList)
        {
            LineSegArray lineSegArray = new LineSegArray();
            foreach (ISheetMember sheetMember in sheetMembers)
            {
                // Sheets with no parent, or whose parent is not an IMaterialLayer, are not
                // filtered here and contribute their horizontal sides.
                if (sheetMember.Parent != null)
                {
                    var parent = sheetMember.Parent;
                    if (parent is IMaterialLayer layer)
                    {
                        // A layer is matched on its primary flag and layer number. A null list or
                        // no match skips the sheet, as does a layer with AddSeamBlocking off or a
                        // dimension lumber material.
                        var materialLayer = woodWallMaterialLayerPropertiesList?.FirstOrDefault(ml => ml.IsPrimaryLayer == layer.IsPrimaryLayer && ml.LayerNumber == layer.LayerNumber);

                        if (materialLayer == null ||
                            materialLayer.AddSeamBlocking == false || 
                            layer.LayerMaterial.SelectedInstanceMaterial is IDimensionLumber)
                            continue;
                    }
                }

                // Each side horizontal within tolerance is added, so a rectangular sheet gives
                // both its top and its bottom edge.
                for (int i = 0; i < sheetMember.SheetPolygon.NumPoints; ++i)
                {
                    LineSeg segment = sheetMember.SheetPolygon.Side(i);
                    if (segment.IsHorizontal(Units.ToleranceDistance))
                        lineSegArray.Add(segment);
                }
            }
            return lineSegArray;
        }

        public static LineSegArray FixHorizontalOverlappingSeams(LineSegArray seams, float widthOfBlockingMaterial, float selectedMaterialPly, BlockingJustification justification, Region2DCollection availableRegions)
        {
            LineSegArray lineSegArray = new LineSegArray(seams);
            // These are half the width, the full depth of the stacked plies, and half that depth.
            // Width 1.5 with ply 2 gives 0.75, 3 and 1.5.
            float val1 = widthOfBlockingMaterial / 2f;
            float num1 = widthOfBlockingMaterial * selectedMaterialPly;
            float num2 = num1 / 2f;
            bool flag;
            int num4 = 0;
            do
            {
                flag = false;
                // The two loops visit each ordered pair, so CanSeamsBeColinear, which only tests
                // segA's ends against segB, is tried both ways round.
                for (int index1 = lineSegArray.Count - 1; index1 >= 0; --index1)
                {
                    for (int index2 = lineSegArray.Count - 1; index2 >= 0; --index2)
                    {
                        // The blocking checks read the working list, so they always look at the
                        // seam currently at that index.
                        if (index1 != index2 && SeamBlockingOperations.CanSeamsBeColinear(lineSegArray[index1], lineSegArray[index2]) && SeamBlockingOperations.SeamRequiresSeamBlocking(lineSegArray[index1], widthOfBlockingMaterial, selectedMaterialPly, justification, availableRegions) && SeamBlockingOperations.SeamRequiresSeamBlocking(lineSegArray[index2], widthOfBlockingMaterial, selectedMaterialPly, justification, availableRegions))
                        {
                            float y1 = lineSegArray[index1].MidPoint.Y;
                            float y2 = lineSegArray[index2].MidPoint.Y;
                            float num5 = Math.Abs(y1 - y2);
                            float num6 = num5 / 2f;
                            // Seams closer together than the full block depth would produce
                            // overlapping blocks.
                            if (num5.IsLessThan(num1, Units.ToleranceDistance))
                            {
                                // This is the merge case. With the numbers above, seams 1 apart
                                // give 1.5 - 0.5 = 1 > 0.75, so the index2 seam moves by half the
                                // gap and the index1 seam is removed. The break leaves only the
                                // inner loop, and a merge does not set flag.
                                if ((num2 - num6).IsGreaterThan(val1, Units.ToleranceDistance))
                                {
                                    int num7 = 1;
                                    int num8 = 1;
                                    SeamBlockingOperations.DetermineShiftDirectionsToMoveHorizSeamsInRelationToEachother(true, lineSegArray[index1], ref num7, lineSegArray[index2], ref num8);
                                    lineSegArray[index2] = lineSegArray[index2].Shift((float)((double)num6 * (double)num8));
                                    lineSegArray.RemoveAt(index1);
                                    break;
                                }
                                // This is the spread case. Seams 2.5 apart give 1.5 - 1.25 = 0.25,
                                // so each moves 0.25 in opposite senses and they end 3 apart,
                                // exactly one block depth.
                                float num9 = num2 - num6;
                                int num10 = 1;
                                int num11 = 1;
                                SeamBlockingOperations.DetermineShiftDirectionsToMoveHorizSeamsInRelationToEachother(false, lineSegArray[index1], ref num10, lineSegArray[index2], ref num11);
                                lineSegArray[index1] = lineSegArray[index1].Shift(num9 * (float)num10);
                                lineSegArray[index2] = lineSegArray[index2].Shift(num9 * (float)num11);
                                flag = true;
                            }
                        }
                    }
                }
                // Passes repeat only while a spread happened, up to three passes.
                if (!flag)
                    break;
                num4++;
            }
            while (num4 < 3);
            return lineSegArray;
        }

        public static bool CanSeamsBeColinear(LineSeg segA, LineSeg segB)
        {
            // Either end of segA lying inside segB's X range, inclusive within tolerance, counts
            // as overlap.
            return segA.StartPoint.X.IsBetweenOrEqual(segB.StartPoint.X, segB.EndPoint.X, Units.ToleranceDistance) || segA.EndPoint.X.IsBetweenOrEqual(segB.StartPoint.X, segB.EndPoint.X, Units.ToleranceDistance);
        }

        public static bool SeamRequiresSeamBlocking(LineSeg seam, float widthOfBlockingMaterial, float selectedMaterialPly, BlockingJustification justification, Region2DCollection availableRegions)
        {
            // The seam is normalized left to right, so the region X tests can treat point 0 as the
            // left end.
            LineSeg lineSeg = seam[0].X < seam[1].X ? new LineSeg(seam) : new LineSeg(seam[1], seam[0]);
            LineEq lineEq1 = new LineEq(lineSeg);
            float num = widthOfBlockingMaterial;
            float dis = num * selectedMaterialPly;
            LineEq lineEq2;
            // Left keeps the seam line as the outer face, Right offsets it by the full depth, and
            // any other value offsets it by half. Width 1.5, ply 2 and the default case give an
            // offset of 1.5.
            switch (justification)
            {
                case BlockingJustification.Left:
                    lineEq2 = lineEq1;
                    break;
                case BlockingJustification.Right:
                    lineEq2 = lineEq1.ParallelDis(dis);
                    break;
                default:
                    lineEq2 = lineEq1.ParallelDis(dis / 2f);
                    break;
            }
            // Each ply is a strip one width wide, stepping back from the offset line. With offset
            // 1.5 and width 1.5, the strips run from 1.5 to 0 and from 0 to -1.5. Because the
            // count is compared as a float, a fractional ply adds one more strip.
            for (int index = 0; (double)index < (double)selectedMaterialPly; ++index)
            {
                LineEq parallel1 = lineEq2.ParallelDis((float)-((double)index * (double)num));
                LineEq parallel2 = parallel1.ParallelDis(-num);
                foreach (Region2D region2D in availableRegions)
                {
                    // Only regions wider than tolerance whose X span overlaps the seam are
                    // considered. Blocking is needed as soon as both edges of any strip cross such
                    // a region.
                    if ((double)region2D.Width > Units.ToleranceDistance && (double)lineSeg[0].X < (double)region2D.XEnd && (double)lineSeg[1].X > (double)region2D.XStart)
                    {
                        LineSeg intersectingSegment1 = region2D.IntersectingSegment(parallel1);
                        LineSeg intersectingSegment2 = region2D.IntersectingSegment(parallel2);
                        if (intersectingSegment1 != null && intersectingSegment2 != null)
                            return true;
                    }
                }
            }
            return false;
        }

        public static void DetermineShiftDirectionsToMoveHorizSeamsInRelationToEachother(
          bool mergeSeams,
          LineSeg lineA,
          ref int shiftDirectionA,
          LineSeg lineB,
          ref int shiftDirectionB)
        {
            // Seams within tolerance in Y both get 0, so the spread case leaves them in place.
            // Otherwise the higher seam gets the negative of its X-direction sign when merging and
            // the positive when spreading, and the lower seam the reverse.
            if (lineA.MidPoint.Y.IsGreaterThan(lineB.MidPoint.Y, Units.ToleranceDistance))
            {
                shiftDirectionA = mergeSeams ? -Math.Sign(lineA.LineDirection.X) : Math.Sign(lineA.LineDirection.X);
                shiftDirectionB = mergeSeams ? Math.Sign(lineB.LineDirection.X) : -Math.Sign(lineB.LineDirection.X);
            }
            else if (lineB.MidPoint.Y.IsGreaterThan(lineA.MidPoint.Y, Units.ToleranceDistance))
            {
                shiftDirectionB = mergeSeams ? -Math.Sign(lineB.LineDirection.X) : Math.Sign(lineB.LineDirection.X);
                shiftDirectionA = mergeSeams ? Math.Sign(lineA.LineDirection.X) : -Math.Sign(lineA.LineDirection.X);
            }
            else
                shiftDirectionA = shiftDirectionB = 0;
        }
    }
}
