/*
 * Computes bounding extents and adjacency for panel output. CombineGlueLines merges collinear glue
 * lines that meet end to start into fewer, longer lines. The GetMin/GetMax family measures a
 * member set's coordinate range: X and Y come from the first side view and Z from the Y values of
 * the second side view. Both of the header methods return the Z span of headers lying over or
 * under a member. GetPanelActualHeight subtracts removed plate heights from a nominal panel
 * height.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Production.Output.Sections.Members;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.CommonUtilities.Extensions;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.CDT.Helpers
{
    public partial class CDTHelper
    {
        /// <summary>
        /// Works on a new list, so the caller's sequence keeps its length, but merged ranges are
        /// written into record i's NailLine. Example: vertical lines at X=5 spanning Y 0–10 and
        /// 10–20 meet at Y=10 and become one record spanning 0–20. Lines that only overlap, or that
        /// leave a gap, are not merged because continuity requires an exact end-to-start match.
        /// </summary>
        public static List<IOutputNailingLineRecord> CombineGlueLines(IEnumerable<IOutputNailingLineRecord> glueLineRecords)
        {
            List<IOutputNailingLineRecord> glueLeftRecords = new List<IOutputNailingLineRecord>(glueLineRecords);
            // Count is read on every pass, so removals made inside the inner loops shorten the
            // range of i as well.
            for (int i = 0; i < glueLeftRecords.Count - 1; i++)
            {
                // A vertical line (equal start and end X) is merged along Y. Every other line goes
                // to the branch below and is merged along X.
                if (glueLeftRecords[i].NailLine.StartPoint.X.IsEqual(glueLeftRecords[i].NailLine.EndPoint.X))
                {
                    for (int j = i + 1; j < glueLeftRecords.Count; j++)
                    {
                        // The segments are rebuilt on each j because record i's NailLine may have
                        // grown from an earlier merge in this loop.
                        LineSeg lineI = glueLeftRecords[i].GetNailingLine();
                        LineSeg lineJ = glueLeftRecords[j].GetNailingLine();
                        // lineJ is passed by ref so this call can reorient it before its endpoints
                        // are compared with lineI's.
                        lineI.MakeSegmentsTheSameDir(ref lineJ);

                        // J must also be vertical and share I's X, which is checked against J's
                        // end point after the reorientation.
                        bool isSameX = lineJ.StartPoint.X.IsEqual(lineJ.EndPoint.X);
                        bool isSameXWithFirstStart = lineI.StartPoint.X.IsEqual(lineJ.EndPoint.X);
                        // Whichever segment starts lower must end exactly where the other starts.
                        bool isContinuousWithJ = lineI.StartPoint.Y <= lineJ.StartPoint.Y
                                                     ? lineI.EndPoint.Y.IsEqual(lineJ.StartPoint.Y)
                                                     : lineJ.EndPoint.Y.IsEqual(lineI.StartPoint.Y);

                        if (isSameX && isSameXWithFirstStart && isContinuousWithJ)
                        {
                            // Start takes the lowest Y and end takes the highest Y of both
                            // records. This keeps i's NailLine ordered from low Y to high Y.
                            glueLeftRecords[i].NailLine.StartPoint.Y = Math.Min(glueLeftRecords[i].NailLine.StartPoint.Y, Math.Min(glueLeftRecords[j].NailLine.StartPoint.Y, glueLeftRecords[j].NailLine.EndPoint.Y));
                            glueLeftRecords[i].NailLine.EndPoint.Y = Math.Max(glueLeftRecords[i].NailLine.EndPoint.Y, Math.Max(glueLeftRecords[j].NailLine.StartPoint.Y, glueLeftRecords[j].NailLine.EndPoint.Y));
                            glueLeftRecords.Remove(glueLeftRecords[j]);
                            // Stepping j back compensates for the removal, so the record that
                            // shifted into slot j is still examined.
                            j--;
                        }
                    }
                }
                else
                {
                    for (int j = i + 1; j < glueLeftRecords.Count; j++)
                    {
                        LineSeg lineI = glueLeftRecords[i].GetNailingLine();
                        LineSeg lineJ = glueLeftRecords[j].GetNailingLine();
                        lineI.MakeSegmentsTheSameDir(ref lineJ);

                        // This mirrors the vertical case: J must be horizontal at I's Y, and the
                        // two segments must meet end to start along X.
                        bool isSameY = lineJ.StartPoint.Y.IsEqual(lineJ.EndPoint.Y);
                        bool isSameYWithFirstStart = lineI.StartPoint.Y.IsEqual(lineJ.EndPoint.Y);
                        bool isContinuousWithJ = lineI.StartPoint.X <= lineJ.StartPoint.X
                                                     ? lineI.EndPoint.X.IsEqual(lineJ.StartPoint.X)
                                                     : lineJ.EndPoint.X.IsEqual(lineI.StartPoint.X);

                        if (isSameY && isSameYWithFirstStart && isContinuousWithJ)
                        {
                            // The merged record spans from the smallest X to the largest X of both
                            // lines.
                            glueLeftRecords[i].NailLine.StartPoint.X = Math.Min(glueLeftRecords[i].NailLine.StartPoint.X, Math.Min(glueLeftRecords[j].NailLine.StartPoint.X, glueLeftRecords[j].NailLine.EndPoint.X));
                            glueLeftRecords[i].NailLine.EndPoint.X = Math.Max(glueLeftRecords[i].NailLine.EndPoint.X, Math.Max(glueLeftRecords[j].NailLine.StartPoint.X, glueLeftRecords[j].NailLine.EndPoint.X));
                            glueLeftRecords.Remove(glueLeftRecords[j]);
                            j--;
                        }
                    }
                }
            }

            return glueLeftRecords;
        }

        /// <summary>
        /// Both filters are lazy Where clauses, and list.Any() decides whether the filtered set is
        /// used. If the filters remove every member, the unfiltered input is measured instead. An
        /// empty input makes Enumerable.Min throw InvalidOperationException.
        /// </summary>
        public static double GetMinX(IEnumerable<IOutputMemberRecord> memberRecordList, bool isIgnoreSheathing = true, bool isIgnoreVeryPlate = true)
        {
            IEnumerable<IOutputMemberRecord> list = memberRecordList;
            if (isIgnoreVeryPlate)
            {
                // IsExcludedMember is applied only when isIgnoreVeryPlate is true, which is the
                // default.
                list = list.Where(m => !IsExcludedMember(m));
            }

            if (isIgnoreSheathing)
            {
                list = list.Where(m => !IsSheathing(m) && !IsFloorDecking(m));
            }

            if (list.Any())
            {
                // X is read from the points of each member's first side view only.
                return list.Min(m => m.SideViews.ElementAt(0).PointList.Min(p => p.X));
            }

            return memberRecordList.Min(m => m.SideViews.ElementAt(0).PointList.Min(p => p.X));
        }

        /// <summary>
        /// Filters and falls back the same way as GetMinX, but returns the largest X of the first
        /// side view.
        /// </summary>
        public static double GetMaxX(IEnumerable<IOutputMemberRecord> memberRecordList, bool isIgnoreSheathing = true, bool isIgnoreVeryPlate = true)
        {
            IEnumerable<IOutputMemberRecord> list = memberRecordList;
            if (isIgnoreVeryPlate)
            {
                list = list.Where(m => !IsExcludedMember(m));
            }

            if (isIgnoreSheathing)
            {
                list = list.Where(m => !IsSheathing(m) && !IsFloorDecking(m));
            }

            if (list.Any())
            {
                return list.Max(m => m.SideViews.ElementAt(0).PointList.Max(p => p.X));
            }

            return memberRecordList.Max(m => m.SideViews.ElementAt(0).PointList.Max(p => p.X));
        }

        /// <summary>
        /// Unlike the X variants, isIgnoreSheathing has no default here, so callers must choose
        /// explicitly whether sheathing and floor decking count.
        /// </summary>
        public static double GetMinY(IEnumerable<IOutputMemberRecord> memberRecordList, bool isIgnoreSheathing, bool isIgnoreVeryPlate = true)
        {
            IEnumerable<IOutputMemberRecord> list = memberRecordList;
            if (isIgnoreVeryPlate)
            {
                list = list.Where(m => !IsExcludedMember(m));
            }

            if (isIgnoreSheathing)
            {
                list = list.Where(m => !IsSheathing(m) && !IsFloorDecking(m));
            }

            if (list.Any())
            {
                return list.Min(m => m.SideViews.ElementAt(0).PointList.Min(p => p.Y));
            }

            return memberRecordList.Min(m => m.SideViews.ElementAt(0).PointList.Min(p => p.Y));
        }

        /// <summary>
        /// Filters and falls back the same way as GetMinY, returning the largest first-side-view Y.
        /// </summary>
        public static double GetMaxY(IEnumerable<IOutputMemberRecord> memberRecordList, bool isIgnoreSheathing, bool isIgnoreVeryPlate = true)
        {
            IEnumerable<IOutputMemberRecord> list = memberRecordList;
            if (isIgnoreVeryPlate)
            {
                list = list.Where(m => !IsExcludedMember(m));
            }

            if (isIgnoreSheathing)
            {
                list = list.Where(m => !IsSheathing(m) && !IsFloorDecking(m));
            }

            if (list.Any())
            {
                return list.Max(m => m.SideViews.ElementAt(0).PointList.Max(p => p.Y));
            }

            return memberRecordList.Max(m => m.SideViews.ElementAt(0).PointList.Max(p => p.Y));
        }

        /// <summary>
        /// Z is taken from the Y values of the second side view (ElementAt(1)). Every member must
        /// therefore have at least two side views, or ElementAt throws.
        /// </summary>
        public static double GetMinZ(IEnumerable<IOutputMemberRecord> memberRecordList, bool isIgnoreSheathing, bool isIgnoreVeryPlate = true)
        {
            IEnumerable<IOutputMemberRecord> list = memberRecordList;
            if (isIgnoreVeryPlate)
            {
                list = list.Where(m => !IsExcludedMember(m));
            }

            if (isIgnoreSheathing)
            {
                list = list.Where(m => !IsSheathing(m) && !IsFloorDecking(m));
            }

            if (list.Any())
            {
                return list.Min(m => m.SideViews.ElementAt(1).PointList.Min(p => p.Y));
            }

            return memberRecordList.Min(m => m.SideViews.ElementAt(1).PointList.Min(p => p.Y));
        }

        /// <summary>
        /// Returns the largest second-side-view Y, with the same filtering and fallback as GetMinZ.
        /// </summary>
        public static double GetMaxZ(IEnumerable<IOutputMemberRecord> memberRecordList, bool isIgnoreSheathing, bool isIgnoreVeryPlate = true)
        {
            IEnumerable<IOutputMemberRecord> list = memberRecordList;
            if (isIgnoreVeryPlate)
            {
                list = list.Where(m => !IsExcludedMember(m));
            }

            if (isIgnoreSheathing)
            {
                list = list.Where(m => !IsSheathing(m) && !IsFloorDecking(m));
            }

            if (list.Any())
            {
                return list.Max(m => m.SideViews.ElementAt(1).PointList.Max(p => p.Y));
            }

            return memberRecordList.Max(m => m.SideViews.ElementAt(1).PointList.Max(p => p.Y));
        }

        /// <summary>
        /// A header qualifies when the member's MinY plus Width is at or below the header's MinY,
        /// and the member's X range lies within the header's, all within Tolerance.Distance.
        /// Headers at any distance above qualify, not only ones in contact. Example: a member at
        /// MinY 0 with Width 1.5 qualifies for a header at MinY 1.5 or higher.
        /// </summary>
        public static Point2 MemberBelowHeader(CDTWoodMember memberRecord, IEnumerable<CDTWoodMember> headers)
        {
            List<CDTWoodMember> touchedHeader = new List<CDTWoodMember>();
            foreach (CDTWoodMember t in headers)
            {
                if (NumericComparisonHelper.IsLessThanOrEqual(memberRecord.MinY + memberRecord.Width, t.MinY, Tolerance.Distance) &&
                    NumericComparisonHelper.IsGreaterThanOrEqual(memberRecord.MinX, t.MinX, Tolerance.Distance) &&
                    NumericComparisonHelper.IsLessThanOrEqual(memberRecord.MaxX, t.MaxX, Tolerance.Distance))
                {
                    touchedHeader.Add(t);
                }
            }

            // The count is an integer, so this check is true only when no header matched, and the
            // method then returns null.
            if (NumericComparisonHelper.IsZero(touchedHeader.Count, Tolerance.Distance))
            {
                return null;
            }

            // The first Point2 argument is the smallest MinZ of the matched headers and the second
            // is the largest MaxZ, giving their combined Z span.
            double minZ = touchedHeader.Min(h => h.MinZ);
            double maxZ = touchedHeader.Max(h => h.MaxZ);
            return new Point2(minZ, maxZ);
        }

        /// <summary>
        /// This is the mirror of MemberBelowHeader: the member's MinY must be at or above the
        /// header's MinY plus its Width. The matched headers are also handed back through
        /// touchedHeader, which is an empty list when null is returned.
        /// </summary>
        public static Point2 MemberAboveHeader(CDTWoodMember memberRecord, IEnumerable<CDTWoodMember> headers, out List<CDTWoodMember> touchedHeader)
        {
            touchedHeader = new List<CDTWoodMember>();
            foreach (CDTWoodMember t in headers)
            {
                if (NumericComparisonHelper.IsGreaterThanOrEqual(memberRecord.MinY, t.MinY + t.Width, Tolerance.Distance) &&
                    NumericComparisonHelper.IsGreaterThanOrEqual(memberRecord.MinX, t.MinX, Tolerance.Distance) &&
                    NumericComparisonHelper.IsLessThanOrEqual(memberRecord.MaxX, t.MaxX, Tolerance.Distance))
                {
                    touchedHeader.Add(t);
                }
            }

            if (NumericComparisonHelper.IsZero(touchedHeader.Count, Tolerance.Distance))
            {
                return null;
            }

            double minZ = touchedHeader.Min(h => h.MinZ);
            double maxZ = touchedHeader.Max(h => h.MaxZ);
            return new Point2(minZ, maxZ);
        }

        /// <summary>
        /// The subtraction builds up across all assembly records, so each assembly that has top
        /// plates or bottom plates removes its own amount. An empty sequence returns panelHeight
        /// unchanged.
        /// </summary>
        public static double GetPanelActualHeight(double panelHeight, IEnumerable<IOutputAssemblyRecord> assemblyRecords)
        {
            foreach (IOutputAssemblyRecord assemblyRecord in assemblyRecords)
            {
                IEnumerable<IOutputMemberRecord> assemblyMembers = assemblyRecord.GetAssemblyAllMemberList();
                // GetRemovedPlatesHeight is called only when the assembly actually holds a member
                // of that plate type.
                if (assemblyMembers.Any(m => IsTopPlate(m)))
                {
                    panelHeight -= GetRemovedPlatesHeight(assemblyMembers, OutputMemberType.TopPlate);
                }

                if (assemblyMembers.Any(m => IsBottomPlate(m)))
                {
                    panelHeight -= GetRemovedPlatesHeight(assemblyMembers, OutputMemberType.BottomPlate);
                }
            }

            return panelHeight;
        }
    }
}
