/*
 * Builds bearing rows for the trusses in the report's data context, one per bearing, with support
 * width, midpoint location and supporting member, plus uplift and reaction where the truss
 * analysis offers them. DoQuery splits the context entities into roof and floor trusses and passes
 * each group to its own method. Roof trusses use analysed supports when any exist and fall back to
 * geometric bearings otherwise, while floor trusses only use geometric bearings. Distances are
 * converted with the default units field, forces with the job portal's units.
 */
using LormeNix.DisplayProperties;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.DataSets;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Utils;
using Daldaren;
using Daldaren.Entity;
using Daldaren.Entity.Mapping;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.EntityManager;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.TrusspluginCRI;
using Daldaren.Shared.UserLoad;
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.Settings;
using Daldaren.EntityManager.References;

namespace LormeNix.Structure.Reporting.Truss
{
    public class BearingInfoQuery : BaseQuery
    {
        public override string ReportingEngineKey
        {
            get
            {
                return "Truss.BearingInfo";
            }
        }

       
        protected override IEnumerable<DataContextType> PreferredReportingType
        {
            get
            {
                return new DataContextType[]{DataContextType.Truss };
            }
        }

        /// <summary>
        /// The query is available only when the common reporting interface option is selected in
        /// the license.
        /// </summary>
        public override bool IsLicensed
        {
            get
            {
                return SecurityChecker.IsOptionSelected(LicenseCategory.CommonReportingInterface);
            }
        }

        public override IReportingTable CreateTable()
        {
            return new BearingInfoTable();
        }

        protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
        {
            var bearingInfoTable = (BearingInfoTable)dataTable;
            IJobPortalEx portal;
            IJob modelJob;
            string parentID;
            JobUtils.GetJobInfo(out portal, out modelJob, out parentID);

            // Both truss interface types are passed, and only Item1 of each returned tuple, the
            // entity, is used.
            var entList = JobUtils.GetEntitiesFromParent(allParts, typeof(ITruss), typeof(IFloorTruss)).Select(ri => ri.Item1);

            var entCollection = new EntityCollection(entList);
            // Non-recursive type filters split the entities into the two groups handled below.
            var roofTrusses = entCollection.GetAllEntitiesOfType(typeof(ITruss), false);
            var floorTrusses = entCollection.GetAllEntitiesOfType(typeof(IFloorTruss), false);

            // Null or empty groups are skipped, so a context with only floor trusses never reaches
            // the roof method.
            if (roofTrusses != null && roofTrusses.Count > 0)
            {
                AddRoofTrussBearingData(portal, bearingInfoTable, roofTrusses);
            }

            if (floorTrusses != null && floorTrusses.Count > 0)
            {
                AddFloorTrussBearingData(portal, bearingInfoTable, floorTrusses);
            }
        }

        private void AddRoofTrussBearingData(IJobPortalEx jobPortal, BearingInfoTable bearingInfoTable, EntityCollection roofTrusses)
        {
            foreach (ITruss truss in roofTrusses)
            {
                // A truss with analysed supports takes this path; one with none falls back to its
                // active bearings below.
                if (truss.MemberProblem.GetSupportCount() > 0)
                {
                    int bearingOrder = 0;
                    var supports = truss.MemberProblem.GetActualSupports();
                    List<Reaction> reactions = null;
                    // Only a member problem that is an IMemberProblemTrussEx carries reactions;
                    // otherwise reactions stays null and no force values are set.
                    IMemberProblemTrussEx problem = truss.MemberProblem as IMemberProblemTrussEx;
                    if (problem != null)
                    {
                        reactions = problem.Reactions.ToList();
                    }
                    for (int idx = 0; idx < supports.Length; ++idx)
                    {
                        var row = new BearingInfoRow();
                        row.TrussID = truss.ID;
                        row.Order = ++bearingOrder;
                        FPoint begPoint = supports[idx].GetBegPoint();
                        FPoint endPoint = supports[idx].GetEndPoint();
                        // Supports may run either way along X, so width is the absolute span and
                        // base and ceiling are the lower and higher X; e.g. begin X 10 and end X 4
                        // give width 6, base 4, ceiling 10 and location 7.
                        float bearingLength = Math.Abs(endPoint.X - begPoint.X);
                        float xBasePoint = begPoint.X <= endPoint.X ? begPoint.X : endPoint.X;
                        float xCeilingPoint = begPoint.X > endPoint.X ? begPoint.X : endPoint.X;
                        row.Width = ConvertUtils.ConvertDistanceToReportInternal(units, bearingLength);
                        row.Location = ConvertUtils.ConvertDistanceToReportInternal(units, ((xBasePoint + xCeilingPoint) / 2.0f));
                        row.SupportMember = supports[idx].ConnectingEntityType.ToString() + ", " + supports[idx].ConnectingEntityName;
                        
                        // With more than one reaction, this row is never added itself and serves
                        // only as a template: each reaction whose X lies within the support span,
                        // widened by the distance tolerance, passes it to AddReactionRow. A
                        // support with no reaction in its span therefore reaches no Add call here.
                        if (reactions != null && reactions.Count > 1) 
                        {
                            foreach (var reaction in reactions)
                            {
                                if (reaction.Location.X.IsGreaterThanOrEqual(xBasePoint, Daldaren.Shared.Units.ToleranceDistance) && 
                                    reaction.Location.X.IsLessThanOrEqual(xCeilingPoint, Daldaren.Shared.Units.ToleranceDistance))
                                {    
                                    AddReactionRow(bearingInfoTable, row, jobPortal.Units, reaction.MaxUpWard, reaction.MaxDownWard);
                                }
                            }
                        }
                        else
                        {
                            // With zero or one reaction, or none available, the row goes in
                            // without uplift or reaction values.
                            bearingInfoTable.Add(row);
                        }      
                    }
                }
                else
                {
                    var bearings = truss.GetActiveBearings();
                    int bearingOrder = 0;
                    bool newPointIsPlaced = false;
                    foreach (IBearing bearing in bearings)
                    {
                           // newPointIsPlaced is shared by reference across all bearings of this
                           // truss, so whatever one call sets is seen by the next.
                           var bearingPoints = truss.CalcElevationBearingPoints(bearing, ref newPointIsPlaced);
                        // Only a four-point result produces a row; other bearings are skipped
                        // without using up an order number.
                        if (bearingPoints != null && bearingPoints.Length == 4)
                        {
                            var row = new BearingInfoRow();
                            row.TrussID = truss.ID;
                            row.Order = ++bearingOrder;
                            // Width and location come from points 0 and 2 as returned, without
                            // reordering; e.g. X 20 and 23.5 give width 3.5 and location 21.75.
                            float bearingLength = Math.Abs(bearingPoints[2].X - bearingPoints[0].X);
                            float xBasePoint = bearingPoints[0].X;
                            float xCeilingPoint = bearingPoints[2].X;
                            row.Width = ConvertUtils.ConvertDistanceToReportInternal(units, bearingLength);
                            row.Location = ConvertUtils.ConvertDistanceToReportInternal(units, (xBasePoint + xCeilingPoint) / 2.0f);
                            row.SupportMember = bearing.SupporterName;
                            bearingInfoTable.Add(row);
                        }
                    }
                }
            }
        }

      

        /// <summary>
        /// Floor trusses are reported only from their active bearings, with order restarting at 1
        /// for each truss.
        /// </summary>
        private void AddFloorTrussBearingData(IJobPortalEx jobPortal, BearingInfoTable bearingInfoTable, EntityCollection floorTrusses)
        {
            foreach (IFloorTruss floorTruss in floorTrusses)
            {
                var bearings = floorTruss.GetActiveBearings();
                int bearingOrder = 0;
                foreach (IBearing bearing in bearings)
                {
                    float basePointX = 0;
                    float ceilingPointX = 0;
                    float elevation = 0;
                    // CalculateBearingInfo fills the two X limits and the elevation by reference;
                    // a false result skips the bearing, and elevation is not used.
                    if (floorTruss.CalculateBearingInfo(bearing, ref basePointX, ref ceilingPointX, ref elevation))
                    {
                        var row = new BearingInfoRow();
                        row.TrussID = floorTruss.ID;
                        row.Order = ++bearingOrder;
                        float bearingLength = Math.Abs(ceilingPointX - basePointX);
                        float xBasePoint = basePointX;
                        float xCeilingPoint = ceilingPointX;
                        row.Width = ConvertUtils.ConvertDistanceToReportInternal(units, bearingLength);
                        row.Location = ConvertUtils.ConvertDistanceToReportInternal(units, (xBasePoint + xCeilingPoint) / 2.0f);
                        row.SupportMember = bearing.SupporterName;
                        bearingInfoTable.Add(row);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the bearing row through the table, then sets uplift from the maximum upward force
        /// and reaction from the maximum downward force in the given units. If the copy is not a
        /// BearingInfoRow, nothing is set.
        /// </summary>
        private void AddReactionRow(BearingInfoTable table, BearingInfoRow bearingRow, Daldaren.Shared.Units units, float maxUpWard, float maxDownWard)
        {
            BearingInfoRow row = table.GetNewCopiedRow(bearingRow) as BearingInfoRow;
            if (row != null)
            {
                row.Uplift = ConvertUtils.ConvertForceToReportInternal(units, maxUpWard);
                row.Reaction = ConvertUtils.ConvertForceToReportInternal(units, maxDownWard);
            }
        }

        /// <summary>
        /// Default units instance used for every distance conversion in this class, independent of
        /// the job portal's units.
        /// </summary>
        private Daldaren.Shared.Units units = Daldaren.Shared.UnitsFactory.DefaultInstance;
    }
}
