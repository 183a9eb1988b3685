/*
 * Supplies the tables of a wall report, each as a TableStrategy built from the wall payload, the
 * component report data and the shared ReportGeneralInformation. The constructor picks two
 * worst-case studs, one for the top plate and one for the bottom plate. The loads, bearings and
 * notes tables read member and solution data from these studs, so both must be found for those
 * tables to be built. CoverWallReportTablesStrategy reuses this class unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using LanvaNor.Models;
using LanvaNor.Tables;
using LanvaNor.Tables.Bearings;
using LanvaNor.Tables.Horizontal;
using LanvaNor.Tables.WallTables;
using LanvaNor.Utils;
using AlveRen;
using RenteVio;

namespace LanvaNor.Report
{
    public class WallReportTablesStrategy : EmptyReportTablesStrategy
    {
        public WallPayload WallPayload { get; set; }
        public List<WallComponentReportData> Components { get; set; }

        public WallReportTablesStrategy(ReportGeneralInformation reportGeneralInformation, WallPayload wallPayload, List<WallComponentReportData> components) :
            base(reportGeneralInformation)
        {
            this.WallPayload = wallPayload;
            this.Components = components;
            // Both lookups use the same flags and differ only in the plate name passed as the
            // control description.
            this.WorstCaseTopPlateStud = WallUtils.GetWorstControlStud(WallPayload, components, "Top Plate", false, true);
            this.WorstCaseBottomPlateStud = WallUtils.GetWorstControlStud(WallPayload, components, "Bottom Plate", false, true);
        }

        private WallComponentReportData WorstCaseTopPlateStud;
        private WallComponentReportData WorstCaseBottomPlateStud;

        public override TableStrategy AddDisclosureTable()
        {
            return new CoverPageDisclosureStrategy { ReportGeneralInformation = this.ReportGeneralInformation };
        }
        /// <summary>
        /// The loads come from the wall, but the load duration factors come from the member input
        /// of the top plate worst-case stud; IsWall flags the horizontal loads table as used for a
        /// wall.
        /// </summary>
        public override TableStrategy AddLoadsTable()
        {
            return new HorizontalLoadsStrategy
            {
                ReportGeneralInformation = ReportGeneralInformation,
                Loads = WallPayload.loadColl,
                DurationFactors = WorstCaseTopPlateStud.Member.loadDurationFactorsInput,
                IsWall = true
            };
        }

        /// <summary>
        /// Supports, controls and the bearing analysis flag come from the top plate stud, while the
        /// bottom plate supports come from the bottom plate stud. BottomPlateControl is the first
        /// minimum-bearing control described exactly as "Bottom Plate", or null if the bottom plate
        /// stud's solution has none.
        /// </summary>
        public override TableStrategy AddBearingsTable()
        {
            return new VerticalBearingsStrategy
            {
                AllowBearingAnalysis = WorstCaseTopPlateStud.Member.allowBearingAnalysis,
                Controls = WorstCaseTopPlateStud.Solution.rawControlValuesColl,
                ReportGeneralInformation = this.ReportGeneralInformation,
                Supports = WorstCaseTopPlateStud.Member.verticalMemberPayload.supportColl,
                BottomPlateSupports = WorstCaseBottomPlateStud.Member.verticalMemberPayload.supportColl,
                BottomPlateControl = WorstCaseBottomPlateStud.Solution.rawControlValuesColl.FirstOrDefault(x => x.complianceType == ControlValueDO.ComplianceTypeEnum.CTO_MIN_BEARING && x.controlDesc.strName == "Bottom Plate")
            };
        }

        public override TableStrategy AddOpeningsTable()
        {
            return new OpeningsStrategy
            {
                ReportGeneralInformation = this.ReportGeneralInformation,
                Openings = WallPayload.openingColl
            };
        }

        public override TableStrategy AddBeamPocketsTable()
        {
            return new BeamPocketsStrategy()
            {
                ReportGeneralInformation = this.ReportGeneralInformation,
                BeamPockets = WallPayload.beamPocketColl
            };
        }

        /// <summary>
        /// Unlike Components, the summary lists only the components that
        /// WallUtils.GetCriticalWallComponents selects from them.
        /// </summary>
        public override TableStrategy AddMembersTable()
        {
            List<WallComponentReportData> wallComponents = WallUtils.GetCriticalWallComponents(WallPayload, Components);

            return new WallComponentSummaryStrategy
            {
                ReportGeneralInformation = this.ReportGeneralInformation,
                WallComponents = wallComponents,
            };
        }
        public override TableStrategy AddProductListTable()
        {
            return new WallProductListStrategy
            {
                MaterialList = WallPayload.materialList,
                ReportGeneralInformation = this.ReportGeneralInformation,
            };
        }

        /// <summary>
        /// The same material list feeds both the product list and this connector list; the vendor
        /// argument is passed on to the table.
        /// </summary>
        public override TableStrategy AddConnectorListTable(ConnectorVendorEnum vendor)
        {
            return new WallConnectorListStrategy
            {
                MaterialList = WallPayload.materialList,
                ReportGeneralInformation = this.ReportGeneralInformation,
                Vendor = vendor
            };
        }

        /// <summary>
        /// The deflection limits and both the NBCC and US wind pressure calculations come from the
        /// wall payload, while the importance factor and part number come from the bottom plate
        /// worst-case stud.
        /// </summary>
        public override TableStrategy AddNotesTable()
        {
            return
                new WallNotesStrategy
                {
                    HeaderLiveDeflection = WallPayload.headerLiveDeflection,
                    HeaderTotalDeflection = WallPayload.headerTotalDeflection,
                    StudDeflection = WallPayload.studDeflection,
                    ImportanceFactor = WorstCaseBottomPlateStud.Member.importanceFactorEnum,
                    PartNumber = WorstCaseBottomPlateStud.Member.partNumberEnum,
                    ReportGeneralInformation = this.ReportGeneralInformation,
                    WindCalculation = WallPayload.windPressureCalculationNBCC,
                    WindCalculationUS = WallPayload.windPressureCalculationUS
                };
        }

        public override TableStrategy AddCautionsTable()
        {
            return new WallCautionsStrategy(WallPayload)
            {
                ReportGeneralInformation = this.ReportGeneralInformation
            };
        }

        public override TableStrategy AddUserNotesTable()
        {
            return new UserNotesStrategy()
            {
                ReportGeneralInformation = this.ReportGeneralInformation,
                UserNotes = this.WallPayload.strUserNotes
            };
        }

        /// <summary>
        /// Details are sorted by image file name. OrderBy keeps the original order for equal names,
        /// and ToList materializes the sorted sequence for the table.
        /// </summary>
        public override TableStrategy AddConstructionDetailsTable()
        {
            return new ConstructionDetailsStrategy
            {
                ReportGeneralInformation = ReportGeneralInformation,
                Details = WallPayload.constructiondetailsColl.OrderBy(x => x.imageFileName).ToList()
            };
        }
    }
}
