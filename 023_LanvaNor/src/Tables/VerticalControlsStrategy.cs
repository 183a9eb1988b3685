/*
 * Supplies the vertical-member details for the controls summary table inherited from
 * ControlsStrategy. These are which controls to leave out, the five header columns, and how one
 * control fills a row. Column alignment and header captions switch on
 * ReportGeneralInformation.IsUS, and IsStud decides whether moment controls are kept.
 */
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using LanvaNor.Utils;
using RenteVio;
using BCUnits;
using LanvaNor.Resources;

namespace LanvaNor.Tables
{
    public class VerticalControlsStrategy : ControlsStrategy
    {
        public bool IsStud { get; set; }

        /// <summary>
        /// Returns true for controls that are dropped. The null test comes first, so the || chain
        /// stops before reading complianceType of a null control. MOMENT controls are dropped only
        /// when IsStud is false; every other listed compliance type is dropped regardless.
        /// </summary>
        protected override bool InvalidControl(ControlValueDO control)
        {
            return control == null ||
                //control is blank
                control.complianceType == ControlValueDO.ComplianceTypeEnum.None ||
                //hide factored demand (unstiffened)
                control.complianceType == ControlValueDO.ComplianceTypeEnum.FactoredDemand ||
                control.complianceType == ControlValueDO.ComplianceTypeEnum.y_out_negative ||
                //hide reaction
                control.complianceType == ControlValueDO.ComplianceTypeEnum.Reaction ||
                control.complianceType == ControlValueDO.ComplianceTypeEnum.NEGATIVEMOMENT ||
                //weight
                control.complianceType == ControlValueDO.ComplianceTypeEnum.Weight ||
                //flow
                control.complianceType == ControlValueDO.ComplianceTypeEnum.FlowMark ||
                //NLRS
                control.complianceType == ControlValueDO.ComplianceTypeEnum.NLRS ||
                //moment
                (control.complianceType == ControlValueDO.ComplianceTypeEnum.MOMENT && !IsStud);
        }

        protected override void DisplayHeader(Table table)
        {
            //first column
            TableUtils.AddColumn(table, _widths.Get("VerticalControlsSummary", 0), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("VerticalControlsSummary", 1), ParagraphAlignment.Left);
            // Column 2 holds the allowable percentage. It is right-aligned for US reports and
            // left-aligned otherwise.
            TableUtils.AddColumn(table, _widths.Get("VerticalControlsSummary", 2), ReportGeneralInformation.IsUS ? ParagraphAlignment.Right : ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("VerticalControlsSummary", 3), ParagraphAlignment.Right);
            TableUtils.AddColumn(table, _widths.Get("VerticalControlsSummary", 4), ParagraphAlignment.Center);
            Row headerRow = table.AddRow();
            TableUtils.InitHeaderRow(headerRow, true, true, false, VerticalAlignment.Bottom, false);

            headerRow[0].AddParagraph(Web.CONTROLSSUMMARY);
            // US reports caption the columns Value, Allowable and Case. Other reports use factored
            // demand, "demand/ resistance" and load case.
            headerRow[1].AddParagraph(ReportGeneralInformation.IsUS ? Language.VALUE : Language.FACTOREDDEMAND);
            headerRow[2].AddParagraph(ReportGeneralInformation.IsUS ? Language.ALLOWABLE_BCCALC : string.Format("{0}/ {1}", Web.DEMAND, Language.RESISTANCE));
            headerRow[3].AddParagraph(Language.DURATION);
            headerRow[4].AddParagraph(ReportGeneralInformation.IsUS ? Language.CASE : Web.LOADCASE);
        }

        protected override void AddControlRow(Row row, ControlValueDO control, bool isRotated)
        {
            // isRotated is passed straight to the name lookup. The five cells follow header
            // columns 0 to 4.
            row[0].AddParagraph(LanguageUtils.GetControlName(control, isRotated, true, 0));
            row[1].AddParagraph(UnitUtils.GetControlValue(control, ReportGeneralInformation.IsMetric, false));
            row[2].AddParagraph(LanguageUtils.GetPercentAllowable(control.percentAllowable));
            row[3].AddParagraph(UnitUtils.GetControlDuration(control, true, ReportGeneralInformation.IsUS));
            // The raw load case index is printed here with no "NA" substitution, unlike the
            // location analysis rows.
            row[4].AddParagraph(control.loadCaseIndex.ToString());
        }
    }
}
