/*
 * Renders a location analysis summary table: an eight-column header block, then one row per
 * location analysis input, with results taken from the output whose GUID matches. Nothing is
 * drawn, not even the header, unless the tag is marked visible and at least one input exists.
 * Units and decimal precision switch between metric and US settings from
 * ReportGeneralInformation.IsMetric. This applies both to the unit row of the header and to each
 * data row.
 */
using LanvaNor.Resources;
using LanvaNor.Utils;
using AlveRen;
using static AlveRen.HorizontalSpanningSolution;
using BCUnits;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LanvaNor.Tables
{
    public class LocationAnalysesStrategy : TableStrategy
    {
        /// <summary>
        /// Inputs set the row order. Outputs are not iterated; each one is looked up for its input.
        /// </summary>
        public List<LocationAnalysisInput> LocationAnalysesInput { get; set; }
        public List<LocationAnalysisOutput> LocationAnalysesOutput { get; set; }
        public bool IsLocationAnalysesTagVisible { get; set; }
        public override void DisplayTable(MigraDocCore.DocumentObjectModel.Tables.Table table)
        {
            if (IsLocationAnalysesTagVisible && LocationAnalysesInput.Count > 0)
            {
                DisplayHeader(table);
                foreach (var locationAnalysisInput in LocationAnalysesInput)
                {
                    // Inputs and outputs are paired by decoding each GUID byte array to a string
                    // with Encoding.Default and comparing the strings. The first output whose
                    // string matches is used.
                    var locationAnalysisOutput = LocationAnalysesOutput.FirstOrDefault(x => Encoding.Default.GetString(x.GUID) == Encoding.Default.GetString(locationAnalysisInput.GUID));
                    AddLocationAnalysisRow(table.AddRow(), locationAnalysisInput, locationAnalysisOutput);
                }
            }
        }

        protected override void DisplayHeader(MigraDocCore.DocumentObjectModel.Tables.Table table)
        {

            //first column
            TableUtils.AddColumn(table, _widths.Get("LocationAnalysesTable", 0), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("LocationAnalysesTable", 1), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("LocationAnalysesTable", 2), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("LocationAnalysesTable", 3), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("LocationAnalysesTable", 4), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("LocationAnalysesTable", 5), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("LocationAnalysesTable", 6), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("LocationAnalysesTable", 7), ParagraphAlignment.Left);

            // The header has three rows: a title spanning all eight columns, the column captions,
            // and a unit row.
            Row headerRow = table.AddRow();
            TableUtils.InitHeaderRow(headerRow, true, false, true, VerticalAlignment.Bottom, false);
            headerRow[0].AddParagraph(Web.LOCATIONANALYSISSUMMARY);
            // MergeRight = 7 stretches cell 0 across columns 0 to 7.
            headerRow[0].MergeRight = 7;

            Row headerRow2 = table.AddRow();
            TableUtils.InitHeaderRow(headerRow2, false, false, false, VerticalAlignment.Bottom, false);

            headerRow2[0].AddParagraph(Language.TAG_CALCREPORT);
            headerRow2[1].AddParagraph(Language.DESCRIPTION);
            headerRow2[2].AddParagraph(Language.LOCATION);
            headerRow2[3].AddParagraph(Web.POSITIVEMOMENTHEADER);
            headerRow2[4].AddParagraph(Web.NEGATIVEMOMENTHEADER);
            headerRow2[5].AddParagraph(Web.SHEARHEADER);
            headerRow2[6].AddParagraph(Web.TOTALLOADDEFLECTIONHEADER);
            headerRow2[7].AddParagraph(Web.LIVELOADDEFLECTIONHEADER);

            Row headerRow3 = table.AddRow();
            TableUtils.InitHeaderRow(headerRow3, false, true, false, VerticalAlignment.Bottom, false);

            var metric = ReportGeneralInformation.IsMetric;

            BCUnitTool.UnitsType forceUnits = metric ? BCUnitTool.UnitsType.kkNFmt : BCUnitTool.UnitsType.kLBSFmt;
            BCUnitTool.UnitsType rotationalStiffnessUnits = metric ? BCUnitTool.UnitsType.KiloNewtonMeterPerRadian : BCUnitTool.UnitsType.KipFeetPerRadian;
            BCUnitTool.UnitsType lengthUnitsMemberResults = metric ? BCUnitTool.UnitsType.kMmFmt : BCUnitTool.UnitsType.kInchesFmt;

            // Unit captions appear only over the numeric columns 3 to 7, so columns 0 to 2 stay
            // blank. Moment and shear columns show the force unit, and the two deflection columns
            // show the length unit.
            headerRow3[3].AddParagraph("(" + BCUnitTool.GetUnitString(forceUnits) + ")");
            headerRow3[4].AddParagraph("(" + BCUnitTool.GetUnitString(forceUnits) + ")");
            headerRow3[5].AddParagraph("(" + BCUnitTool.GetUnitString(forceUnits) + ")");
            headerRow3[6].AddParagraph("(" + BCUnitTool.GetUnitString(lengthUnitsMemberResults) + ")");
            headerRow3[7].AddParagraph("(" + BCUnitTool.GetUnitString(lengthUnitsMemberResults) + ")");
        }

        private void AddLocationAnalysisRow(Row row, LocationAnalysisInput input, LocationAnalysisOutput output)
        {
            var metric = ReportGeneralInformation.IsMetric;

            BCUnitTool.UnitsType forceUnits = metric ? BCUnitTool.UnitsType.kkNFmt : BCUnitTool.UnitsType.kLBSFmt;
            BCUnitTool.UnitsType rotationalStiffnessUnits = metric ? BCUnitTool.UnitsType.KiloNewtonMeterPerRadian : BCUnitTool.UnitsType.KipFeetPerRadian;
            BCUnitTool.UnitsType lengthUnitsMemberResults = metric ? BCUnitTool.UnitsType.kMmFmt : BCUnitTool.UnitsType.kInchesFmt;
            // Moments print with 0 decimals. Shear uses 2 decimals for metric and 0 for US.
            // Deflections use 1 for metric and 3 for US.
            int precisionMoment = 0;
            int precisionForces = metric ? 2 : 0;
            int precisionDeflection = metric ? 1 : 3;

            // Tags below 10 get a leading zero: 7 becomes "L07", and 12 stays "L12".
            row[0].AddParagraph("L" + (input.tag < 10 ? "0" : "") + input.tag);
            row[1].AddParagraph(input.description);
            row[2].AddParagraph(UnitUtils.GetLocation(input.location, ReportGeneralInformation.IsMetric));
            // Each result cell shows the formatted value followed by its governing load case in
            // parentheses. When the load case index is -1, the parentheses hold "NA" instead.
            row[3].AddParagraph(BCUnitTool.GetString(output.positiveMoment, forceUnits, precisionMoment) + "(" + (output.positiveMomentLoadCase == -1 ? "NA" : output.positiveMomentLoadCase.ToString()) + ")");
            row[4].AddParagraph(BCUnitTool.GetString(output.negativeMoment, forceUnits, precisionMoment) + "(" + (output.negativeMomentLoadCase == -1 ? "NA" : output.negativeMomentLoadCase.ToString()) + ")");
            row[5].AddParagraph(BCUnitTool.GetString(output.shear, forceUnits, precisionForces) + "(" + (output.shearLoadCase == -1 ? "NA" : output.shearLoadCase.ToString()) + ")");
            row[6].AddParagraph(BCUnitTool.GetString(output.totalLoadDeflection, lengthUnitsMemberResults, precisionDeflection) + "(" + (output.totalLoadDeflectionLoadCase == -1 ? "NA" : output.totalLoadDeflectionLoadCase.ToString()) + ")");
            row[7].AddParagraph(BCUnitTool.GetString(output.liveLoadDeflection, lengthUnitsMemberResults, precisionDeflection) + "(" + (output.liveLoadDeflectionLoadCase == -1 ? "NA" : output.liveLoadDeflectionLoadCase.ToString()) + ")");
        }
    }
}
