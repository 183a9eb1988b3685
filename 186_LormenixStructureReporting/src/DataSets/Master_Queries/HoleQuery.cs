/*
 * Builds the hole master table for reporting. Each entity in the supplied parts that holds member
 * holes contributes one row per design hole, with the hole's size and position converted to report
 * units, its name and type, and the IDs of its container and reference unit. Two consolidators
 * then number the rows: one groups holes with matching descriptions, and the other groups
 * containers whose hole lists match. Both consolidators are created fresh in each DoQuery call, so
 * numbering starts at zero for every query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Holes;
using Daldaren.Shared;

namespace LormeNix.Structure.Reporting.DataSets.Master_Queries
{
    class HoleQuery : BaseQuery
    {
        /// <summary>
        /// Set from the job at the start of each DoQuery run and used for every distance conversion
        /// in that run.
        /// </summary>
        private Units units;
        public override string ReportingEngineKey
        {
            get { return "Hole_Master"; }
        }

        protected override IEnumerable<DataContextType> PreferredReportingType
        {
            get { return new[] { DataContextType.Holes }; }
        }

        public override IReportingTable CreateTable()
        {
            return new HoleMasterTable();
        }

        protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
        {
            var holeDataTable = dataTable as HoleMasterTable;
            IJob job;
            string fileId;
            IJobPortalEx jobPortal;
            // Fills all three values through out parameters, but only the job is used here, for
            // its unit converter.
            JobUtils.GetJobInfo(out jobPortal, out job, out fileId);

            units = job.UnitConvert;
            var holeConsolidator = new HoleConsolidator();
            var groupConsolidator = new MemberHoleConsolidator();

            foreach (IContainMemberHoles holeContainer in JobUtils.GetEntitiesFromParent(allParts, typeof(IContainMemberHoles)).Select(e => e.Item1))
            {
                var holes = holeContainer.MemberProblem.GetDesignHoles();
                // Rows of the current container. This list is handed to the member consolidator,
                // which compares containers by these lists.
                var holeRows = new List<HoleMasterRow>();

                foreach (DesignHole hole in holes)
                {
                    var row = new HoleMasterRow ();
                    // The row joins the list before its numbers are computed, so the list passed
                    // below already includes it.
                    holeRows.Add(row);

                    row.Height = LormeNix.Structure.Reporting.Panel.Utils.ConvertUtils.ConvertDistanceToReportInternal(units, hole.ActualHoleProperties.Height);
                    row.LocationFromBottom = LormeNix.Structure.Reporting.Panel.Utils.ConvertUtils.ConvertDistanceToReportInternal(units, hole.LocationOnMember.Y);
                    row.LocationFromLeft = LormeNix.Structure.Reporting.Panel.Utils.ConvertUtils.ConvertDistanceToReportInternal(units, hole.LocationOnMember.X);
                    row.Name = hole.NameImpactingMember;
                    row.Type = hole.ActualHoleProperties.Type.ToString();
                    row.Width = LormeNix.Structure.Reporting.Panel.Utils.ConvertUtils.ConvertDistanceToReportInternal(units, hole.ActualHoleProperties.Width);
                    row.ParentID = holeContainer.ID;
                    // Containers that are not in a reference unit get Guid.Empty instead of a unit
                    // ID.
                    row.MFRefUnitID = holeContainer.ContainedInReferenceUnit ? holeContainer.ContainingReferenceUnit.ID : Guid.Empty;
                    row.HoleConsolidation = holeConsolidator.GetConsolidationNumber(row);
                    // On the container's first hole the consolidator stores a reference to this
                    // same growing list. For that container's later holes, the stored group
                    // matches itself, so they get the same number unless an earlier group matched
                    // first.
                    row.MemberHoleConsolidation = groupConsolidator.GetConsolidationNumber (row, holeRows);
                    holeDataTable.Add(row);
                }
            }
        }

        /// <summary>
        /// Numbers distinct hole descriptions. A row's number is the index of the first stored row
        /// with a matching description.
        /// </summary>
        private class HoleConsolidator
        {
            private List<HoleMasterRow> consolidationGroups = new List<HoleMasterRow>();

            /// <summary>
            /// Scans the stored representatives in order and returns the index of the first match.
            /// If none matches, the row is appended and its new index returned. Example: the first
            /// row gets 0; a later row with the same name and type and with sizes within tolerance
            /// also gets 0; a row with a different width gets 1.
            /// </summary>
            public int GetConsolidationNumber(HoleMasterRow row)
            {
                var alreadyExists = false;
                var i = -1;
                for (var x = 0; x < consolidationGroups.Count; x++)
                {
                    if (RowsContainSameHoleInfo(consolidationGroups[x], row))
                    {
                        i = x;
                        alreadyExists = true;
                        break;
                    }
                }
                if(!alreadyExists)
                {
                    consolidationGroups.Add(row);
                    i = consolidationGroups.IndexOf(row);
                }

                return i;
            }

            /// <summary>
            /// Name and type must be equal, and both offsets, the width and the height must each
            /// differ by less than Units.ToleranceDistance, compared on the already converted
            /// values.
            /// </summary>
            internal static bool RowsContainSameHoleInfo(HoleMasterRow row1, HoleMasterRow row2)
            {
                var result = true;

                return result
                && row1.Name == row2.Name
                && row1.Type == row2.Type
                && Math.Abs(row1.LocationFromLeft - row2.LocationFromLeft) < Units.ToleranceDistance
                && Math.Abs(row1.LocationFromBottom - row2.LocationFromBottom) < Units.ToleranceDistance
                && Math.Abs(row1.Width - row2.Width) < Units.ToleranceDistance
                && Math.Abs(row1.Height - row2.Height) < Units.ToleranceDistance;

            }
        }

        /// <summary>
        /// Numbers hole containers, each group keyed by the first row seen and the row list it came
        /// with.
        /// </summary>
        class MemberHoleConsolidator
        {
            private List<Tuple<HoleMasterRow, List<HoleMasterRow>>> consolidationGroups = new List<Tuple<HoleMasterRow, List<HoleMasterRow>>>();

            public int GetConsolidationNumber(HoleMasterRow parentRow, List<HoleMasterRow> holeRows)
            {
                var alreadyExists = false;
                var i = -1;

                for (var x = 0; x < consolidationGroups.Count; x++)
                {
                    var tuple = consolidationGroups[x];
                    if(ShouldConsolidate (tuple, parentRow,holeRows))
                    {
                        i = x;
                        alreadyExists = true;
                        break;
                    }
                }
                if (!alreadyExists)
                {
                    var tuple = new Tuple<HoleMasterRow, List<HoleMasterRow>>(parentRow, holeRows);
                    consolidationGroups.Add(tuple);
                    i = consolidationGroups.IndexOf(tuple);
                }

                return i;
            }

            /// <summary>
            /// Requires equal parent IDs, equal list counts, and for each new row at least one
            /// stored row that matches under HoleConsolidator's rules. Several new rows may match
            /// the same stored row.
            /// </summary>
            private bool ShouldConsolidate(Tuple<HoleMasterRow, List<HoleMasterRow>> tuple, HoleMasterRow parentRow, List<HoleMasterRow> holeRows)
            {
                if(RowsContainSameInfo(tuple.Item1, parentRow) && tuple.Item2.Count == holeRows.Count)
                {
                    var containSameRows = true;
                    foreach (var holeRow in holeRows)
                    {
                        bool containsMatchingRow = false;
                        foreach(var cGroupHoleRow in tuple.Item2)
                        {
                            if(HoleConsolidator.RowsContainSameHoleInfo(holeRow, cGroupHoleRow))
                            {
                                containsMatchingRow = true;
                                break;
                            }
                        }
                        if(!containsMatchingRow)
                        {
                            containSameRows = false;
                            break;
                        }
                    }
                    return containSameRows;
                }
                return false;
            }

            /// <summary>
            /// Only ParentID is compared, so every other field of the two rows is ignored.
            /// </summary>
            private static bool RowsContainSameInfo(HoleMasterRow row1, HoleMasterRow row2)
            {
                return row1.ParentID == row2.ParentID;
            }
        }
    }
}
