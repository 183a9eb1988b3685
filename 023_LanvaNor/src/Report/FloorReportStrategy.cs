/*
 * Builds the report section for one floor. The constructor sets up a query that turns each
 * non-errored floor member into FloorComponentReportData paired with its solution. That query
 * feeds the header's product code, the report tables and the pass check. The floor's name is used
 * as the bookmark, and its drawing comes from a FloorDrawer.
 */
using LanvaNor.DrawUtils;
using LanvaNor.Models;
using LanvaNor.Utils;
using AlveRen;
using CSUtil;
using MigraDocCore.DocumentObjectModel;
using System;
using System.Collections.Generic;
using System.Linq;
using FloorComponent_DO = AlveRen.FloorMember;
using FloorComponentReportData_DO = LanvaNor.FloorComponentReportData;

namespace LanvaNor.Report
{
    public class FloorReportStrategy : IReportStrategy
    {
        private FloorPayload FloorPayload;
        /// <summary>
        /// Deferred LINQ sequence. Each enumeration (Count, ElementAt, ToList, All) creates new
        /// report-data objects and looks the solutions up again.
        /// </summary>
        private IEnumerable<FloorComponentReportData_DO> Components;
        /// <summary>
        /// Protected so that derived strategies can reach the solution list.
        /// </summary>
        protected List<Solution> Solutions;

        public ReportGeneralInformation ReportGeneralInformation { get; set; }

        public bool IsWallSummary { get; set; }

        public FloorReportStrategy(ReportGeneralInformation reportGeneralInformation, FloorPayload floorPayload, List<Solution> solutions, bool isWallSummary)
        {
            ReportGeneralInformation = reportGeneralInformation;
            FloorPayload = floorPayload;
            Solutions = solutions;
            IsWallSummary = isWallSummary;

            Components = GetFloorComponentsReportData(solutions, floorPayload.memberColl, ReportGeneralInformation.IsUS);
        }

        public bool DrawAnalysisStatus()
        {
            return true;
        }

        public string GetBookmark()
        {
            return FloorPayload.name;
        }

        public Document GetDocument()
        {
            Document document = new Document();
            // Needs at least one solution: an empty list throws ArgumentOutOfRangeException here,
            // before any document is built.
            int buildNumber = Solutions[0].buildNumber;
            string productCode = "";
            // The product code comes from the first non-errored member. It stays empty when every
            // member is errored or the floor has none.
            if (Components.Count() > 0)
                productCode = Components.ElementAt(0).ProductCodeName();
            // Floor reports always use a portrait header.
            HeaderEngine headerEngine = HeaderHelper.GetHeaderEngine(ReportGeneralInformation, FloorPayload, buildNumber, productCode, Orientation.Portrait);
            document = DocumentUtils.CreateDocument(ReportTablesHelper.GetReportTablesEngine(ReportGeneralInformation, FloorPayload, Components.ToList()), headerEngine,
                ReportGeneralInformation,
                false,
                0,
                false,
                document,
                false,
                false);
            return document;
        }


        public IDrawer GetDrawer()
        {
            // The drawing is placed 200 units down from the origin.
            return new FloorDrawer(FloorPayload, new System.Drawing.Point(0, 200), ReportGeneralInformation);
        }

        public bool PassesAnalysis()
        {
            // Passes when every listed component passes; a floor with no non-errored components
            // passes.
            return Components.All(c => c.PassesAnalysis);
        }

        private IEnumerable<FloorComponentReportData_DO> GetFloorComponentsReportData(List<Solution> solutions, List<FloorComponent_DO> components, bool bIsUS)
        {
            return components.Where(x => x.memberPayload.status != MemberPayload.MemberStatus.MS_ERROR)
                .Select(x => new FloorComponentReportData_DO(x.memberPayload, SolutionUtils.GetMemberSolution(x.memberPayload, solutions), bIsUS));
        }
    }
}
