/*
 * Builds the equivalent-load summary table. DisplayHeader adds the columns and two header rows,
 * and AddLoadRow fills one body row per load in the same column order; the base DisplayTable calls
 * both. ReportGeneralInformation.IsUS adds a roof-live column, which moves the tributary column
 * from index 11 to 12, so the header and the rows must read the same flag. Every row shows start
 * and end values: each load column gets a start paragraph followed by an end paragraph.
 */
using LanvaNor.Utils;
using AlveRen;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using Resources;

namespace LanvaNor.Tables
{
    public class EquivalentLoadStrategy : LoadsStrategy
    {

        /// <summary>
        /// Displays the header for the table 
        /// </summary>
        /// <param name="table">The table object to display the data on</param>
        protected override void DisplayHeader(Table table)
        {
            // Columns must exist before any row is added, because MigraDoc gives each new row one
            // cell per column. The order is tag, description, load type, reference side, start,
            // end, location, four load columns, optional roof live, then tributary.
            TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummaryTag"), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummaryDescription"), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummaryLoadType"), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            // Reference-side (L/R) column; its width comes from entry 5 of the summary width set.
            TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummary", 5), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummaryPosition", 0), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummaryPosition", 1), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummaryLocation"), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummary", 0), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummary", 1), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummary", 2), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummary", 3), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            // US reports gain a load column at index 11, giving 13 columns instead of 12.
            if (ReportGeneralInformation.IsUS)
            {
                TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummary", 4), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            }
            TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummary", 7), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Right);
            Row headerRow = table.AddRow();
            // First header row: the table title plus one heading for each load column.
            TableUtils.InitHeaderRow(headerRow, true, false, false, VerticalAlignment.Top, false);
            headerRow[0].AddParagraph(Resources.Web.EQUIVALENTLOADSUMMARY);

            // The title spans columns 0 to 2: its own cell plus the two to its right.
            headerRow[0].MergeRight = 2;
            // Load headings start at column 7, after tag, description, load type, reference,
            // start, end and location.
            headerRow[7].AddParagraph(Resources.Web.LIVE_LOADSUMMARY);
            headerRow[8].AddParagraph(Resources.Web.DEAD_LOADSUMMARY);
            headerRow[9].AddParagraph(Resources.Language.SNOW_COLUMNLOADTITLES);
            headerRow[10].AddParagraph(Resources.Language.WIND_CALCLOADTYPES);
            // The tributary heading goes in the last column, 12 for US and 11 otherwise, which
            // matches the column added last above.
            if (ReportGeneralInformation.IsUS)
            {
                headerRow[11].AddParagraph(Resources.Web.ROOFLIVE_LOADSUMMARY);
                headerRow[12].AddParagraph(Resources.Language.TRIBUTARY);
            }
            else
            {
                headerRow[11].AddParagraph(Resources.Language.TRIBUTARY);
            }
            // Second header row: column labels, and under each load heading the duration text
            // built from DurationFactors, which must be set before the table is drawn.
            headerRow = table.AddRow();
            TableUtils.InitHeaderRow(headerRow, false, true, false, VerticalAlignment.Top, false);
            headerRow[0].AddParagraph(Resources.Language.TAG_CALCREPORT);
            headerRow[1].AddParagraph(Resources.Language.DESCRIPTION);
            headerRow[2].AddParagraph(Resources.Language.LOADTYPE);
            headerRow[3].AddParagraph(Resources.Language.REF);
            headerRow[4].AddParagraph(Resources.Language.START);
            headerRow[5].AddParagraph(Resources.Language.END_CALCREPORT);
            headerRow[6].AddParagraph(Resources.Web.SideLoadLocation);
            headerRow[7].AddParagraph(UnitUtils.GetDuration(DurationFactors.LiveLoadDuration, ReportGeneralInformation.IsUS));
            headerRow[8].AddParagraph(UnitUtils.GetDuration(DurationFactors.DeadLoadDuration, ReportGeneralInformation.IsUS));
            headerRow[9].AddParagraph(UnitUtils.GetDuration(DurationFactors.SnowLoadDuration, ReportGeneralInformation.IsUS));
            headerRow[10].AddParagraph(UnitUtils.GetDuration(DurationFactors.WindLoadDuration, ReportGeneralInformation.IsUS));
            if (ReportGeneralInformation.IsUS)
            {
                headerRow[11].AddParagraph(UnitUtils.GetDuration(DurationFactors.RoofLiveLoadDuration, ReportGeneralInformation.IsUS));
            }
        }

        /// <summary>
        /// Fills one body row for a single load; every cell index mirrors DisplayHeader's column
        /// order.
        /// </summary>
        protected override void AddLoadRow(Table body, GenericLoad loadType)
        {
            Row row = body.AddRow();
            var normalBold = row.Document.Styles["Normal"].Font;
            // Width of the description column, used to decide where a long description gets a
            // break point.
            Unit columnWidth = body.Columns[1].Width;
            Load load = loadType.load;
            string units;
            string locationType;
            // Gets the label and unit that column 2 shows together as "label (units)".
            UnitUtils.GetLoadTypeAndUnit(loadType.loadType, out locationType, out units, ReportGeneralInformation.IsMetric, false, false);
            row[0].AddParagraph(load.loadID.ToString());
            string desc = string.IsNullOrEmpty(load.description) ? "" : load.description;
            desc = WrapLoadDescription(desc, columnWidth, normalBold);
            row[1].AddParagraph(desc);
            row[2].AddParagraph(string.Format("{0} ({1})", locationType, units));
            // Reference side: R when bReferenceRight is set, otherwise L.
            row[3].AddParagraph(loadType.load.bReferenceRight ? Resources.Language.R : Resources.Language.L);
            row[4].AddParagraph(UnitUtils.GetLocation(load.start, ReportGeneralInformation.IsMetric));
            // The blank first paragraph pushes the end position onto a second line, level with the
            // end values that the second AddComponentsToRow call adds below the start values.
            row[5].AddParagraph();
            row[5].AddParagraph(UnitUtils.GetLocation(load.end, ReportGeneralInformation.IsMetric));
            row[6].AddParagraph(GetLocationsType(load.sideLoadTypeEnum));
            int colOffset;

            colOffset = 10;
            // Start values fill columns 7 onward; the next call appends end values as second
            // paragraphs in the same cells.
            AddComponentsToRow(row, load, loadType.loadType, false, 7);
            AddComponentsToRow(row, load, loadType.loadType, true, 7);
            // Tributary column index: 11, or 12 when the US roof-live column sits before it.
            colOffset = 11;
            if (ReportGeneralInformation.IsUS)
            {
                colOffset = 12;
            }

            // A load without tributary data shows the NA text instead of a length.
            if (loadType.tributary != null)
            {
                row[colOffset].AddParagraph(UnitUtils.GetLocation(loadType.tributary.tributary, ReportGeneralInformation.IsMetric));
            }
            else
            {
                row[colOffset].AddParagraph(Resources.Language.NA);
            }
        }
    }
}
