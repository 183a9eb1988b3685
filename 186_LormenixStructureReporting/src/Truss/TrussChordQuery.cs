/*
 * Lists each top and bottom chord segment of the roof trusses in the report's data context, one
 * row per segment with its type, order, pitch angle and length. DoQuery gathers the ITruss
 * entities and passes them on. For every truss, overhang lengths and heel types are read when the
 * truss exposes its member problem. AddChordListData then subtracts an overhang from the first or
 * last segment of the chord whose side matches that heel type.
 */
using Daldaren;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using LormeNix.Structure.Reporting.DataSets;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Structure.Reporting.DataSets.Bom;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.ReportEngine.DataContext;
using Daldaren.Security;
using Daldaren.EntityManager;
using eHeelType = Daldaren.Shared.DisplayProperties.eHeelType;

namespace LormeNix.Structure.Reporting.Truss
{
    public class TrussChordQuery : LormeNix.Structure.Reporting.Utils.BaseQuery
    {
        #region Public functions

        public override string ReportingEngineKey
        {
            get
            {
                return "Truss.TrussChord";
            }
        }

        protected override IEnumerable<DataContextType> PreferredReportingType
        {
            get
            {
                return new DataContextType[]{DataContextType.Truss };
            }
        }

        public override bool IsLicensed
        {
            get
            {
                return SecurityChecker.IsOptionSelected(LicenseCategory.CommonReportingInterface);
            }
        } 

        public override IReportingTable CreateTable()
        {
            return new TrussChordTable();
        }

        protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts) 
        {
            var trussChordTable = (TrussChordTable)dataTable;
            IJobPortalEx portal;
            IJob modelJob;
            string parentID;
            JobUtils.GetJobInfo(out portal, out modelJob, out parentID);

            var entList = JobUtils.GetEntitiesFromParent(allParts, typeof(ITruss));
            // A null or empty result adds no rows.
            if (entList != null && entList.Count > 0)
            {
                var enumerators = entList.Select(ri => ri.Item1);
                var roofTrusses = new EntityCollection(enumerators);
                AddRoofTrussChordData(roofTrusses, trussChordTable);
            }
        }

        private void AddRoofTrussChordData(EntityCollection roofTrusses, TrussChordTable trussChordTable)
        {
            foreach (ITruss truss in roofTrusses)
            {
                // Without the member-problem interface both overhangs are zero and both heel types
                // None, so no length is adjusted.
                bool hasOverhangs = truss is IExposesMemberProblemTruss;
                float leftOverhang = (truss is IExposesMemberProblemTruss) ? (truss as IExposesMemberProblemTruss).LeftOverHang : 0.0f;
                eHeelType leftHeelType = hasOverhangs ? (eHeelType)(truss as IExposesMemberProblemTruss).LeftHeelType : eHeelType.None;
                float rightOverhang = hasOverhangs ? (truss as IExposesMemberProblemTruss).RightOverHang : 0.0f;
                eHeelType rightHeelType = hasOverhangs ? (eHeelType)(truss as IExposesMemberProblemTruss).RightHeelType : eHeelType.None;
                if (truss.HasTC())
                {
                    // Top chord ends are trimmed only on sides whose heel type is Top; the bottom
                    // chord call below uses Bottom instead.
                    AddChordListData(truss.TopChordProfileSegments, trussChordTable, truss.ID, true, leftHeelType == eHeelType.Top, leftOverhang, rightHeelType == eHeelType.Top, rightOverhang);
                }
                if (truss.HasBC())
                {
                    AddChordListData(truss.BottomChordProfileSegments, trussChordTable, truss.ID, false, leftHeelType == eHeelType.Bottom, leftOverhang, rightHeelType == eHeelType.Bottom, rightOverhang);
                }
            }
        }

        private void AddChordListData(LineSegArray chordSegments, TrussChordTable trussChordTable, Guid trussID, bool topChord, bool adjustLeftForOverhang, float leftOverhang, bool adjustRightForOverhang, float rightOverhang)
        {
            int order = 0;
            // The segment count marks the last order number, used to find the final segment for
            // the right overhang.
            int endOrder = chordSegments.Count;
            foreach (LineSeg segment in chordSegments)
            {
                var row = new TrussChordRow();
                row.TrussID = trussID;
                row.Order = ++order;
                row.Type = topChord ? "TC" : "BC";
                // The angle is converted from radians to degrees; values above 90, beyond the
                // angle tolerance, are moved down by 360, so 270 becomes -90.
                float angle = (float)(segment.FindAngleToHorizontal() * 180/Math.PI);
                if (angle.IsGreaterThan(90.0f, Daldaren.Shared.Units.ToleranceAngle))
                {
                    angle = angle - 360f;
                }
                row.PitchAng = angle;
                float length = 0.0f;
                // Vertical segments measure their Y span, all others only their horizontal X span;
                // e.g. a segment from (0,0) to (48,12) gives 48, not its sloped length.
                if (segment.IsVertical(Daldaren.Shared.Units.ToleranceDistance))
                {
                    length = Math.Abs(segment.EndPoint.Y - segment.StartPoint.Y);
                }
                else
                {
                    length = Math.Abs(segment.EndPoint.X - segment.StartPoint.X);
                }
                // With a single segment, both the left and the right overhang can be taken off,
                // because the right-hand check is made separately.
                if (order == 1 & adjustLeftForOverhang)
                {
                    // The single & evaluates both operands, which for bools gives the same result
                    // as &&.
                    length -= leftOverhang;
                }
                if (order == endOrder && adjustRightForOverhang)
                {
                    // E.g. a single 120-long segment with left overhang 12 and right overhang 18,
                    // both heels on this chord, ends at 90.
                    length -= rightOverhang;
                }
                // Length is converted with the class's default units instance.
                row.Length = ConvertUtils.ConvertDistanceToReportInternal(units, length);
                trussChordTable.Add(row);
            }
        }

        private Daldaren.Shared.Units units = Daldaren.Shared.UnitsFactory.DefaultInstance;
        #endregion Public functions
    }
}
