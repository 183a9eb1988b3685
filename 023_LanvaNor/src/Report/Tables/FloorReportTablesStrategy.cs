/*
 * Floor report table set. It overrides only the members summary, material list and disclosure
 * tables, all sharing the same ReportGeneralInformation; every other table is whatever
 * EmptyReportTablesStrategy provides.
 */
using LanvaNor.Models;
using LanvaNor.Tables;
using LanvaNor.Tables.FloorTables;
using AlveRen;
using System.Collections.Generic;

namespace LanvaNor.Report.Tables
{
    public class FloorReportTablesStrategy : EmptyReportTablesStrategy
    {
        public FloorPayload FloorPayload { get; set; }
        public List<FloorComponentReportData> Components { get; set; }

        public FloorReportTablesStrategy(ReportGeneralInformation reportGeneralInformation, FloorPayload floorPayload, List<FloorComponentReportData> components) :
            base(reportGeneralInformation)
        {
            this.FloorPayload = floorPayload;
            this.Components = components;
        }

        /// <summary>
        /// Every component passed to the constructor is listed without filtering here, unlike the
        /// wall report, which narrows its summary to critical components.
        /// </summary>
        public override TableStrategy AddMembersTable()
        {
            List<FloorComponentReportData> floorComponents = Components;

            return new FloorComponentSummaryStrategy
            {
                ReportGeneralInformation = this.ReportGeneralInformation,
                FloorComponents = floorComponents,
            };
        }
        /// <summary>
        /// The material list is read from the payload each time this table is requested.
        /// </summary>
        public override TableStrategy AddProductListTable()
        {
            return new FloorMaterialListStrategy
            {
                MaterialList = FloorPayload.materialList,
                ReportGeneralInformation = this.ReportGeneralInformation,
            };
        }

        public override TableStrategy AddDisclosureTable()
        {
            return new DisclosureStrategy { ReportGeneralInformation = this.ReportGeneralInformation };
        }
    }
}
