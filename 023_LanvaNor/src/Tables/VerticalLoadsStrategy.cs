/*
 * Builds the vertical load summary. DisplayHeader adds 9 columns (10 for US) and two header rows,
 * and AddLoadRow writes one row per load in the same order. Unlike the horizontal tables, it has
 * no reference-side, location or tributary column and shows start values only. It writes the load
 * values itself rather than through AddComponentsToRow, so no snow-unbalanced or directional-wind
 * value is appended to its cells.
 */
using LanvaNor.Utils;
using AlveRen;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using Resources;

namespace LanvaNor.Tables
{
    public class VerticalLoadsStrategy : LoadsStrategy
    {

        /// <summary>
        /// Displays the header for the table
        /// </summary>
        /// <param name="table">The table object to display the data on</param>
        protected override void DisplayHeader(Table table)
        {
            // Column order: tag, description, load type, start, end, live, dead, snow, wind, then
            // roof live for US. The description width comes from entry 11 of the
            // VerticalLoadsSummary set.
            TableUtils.AddColumn(table, _widths.Get("VerticalLoadsSummary", 0), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("VerticalLoadsSummary", 11), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("VerticalLoadsSummary", 2), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("VerticalLoadsSummary", 3), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("VerticalLoadsSummary", 4), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("VerticalLoadsSummary", 5), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("VerticalLoadsSummary", 6), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("VerticalLoadsSummary", 7), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("VerticalLoadsSummary", 8), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            if (ReportGeneralInformation.IsUS)
            {
                TableUtils.AddColumn(table, _widths.Get("VerticalLoadsSummary", 9), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            }
            // First header row: the title spans columns 0 to 2, and the load headings sit at 5 to
            // 8 (9 for US roof live).
            Row headerRow = table.AddRow();
            TableUtils.InitHeaderRow(headerRow, true, false, false, VerticalAlignment.Top, false);
            headerRow[0].AddParagraph( Resources.Language.LOADSUMMARY);
            headerRow[0].MergeRight = 2;
            headerRow[5].AddParagraph( Resources.Web.LIVE_LOADSUMMARY);
            headerRow[6].AddParagraph(Resources.Web.DEAD_LOADSUMMARY);
            headerRow[7].AddParagraph(Resources.Language.SNOW_COLUMNLOADTITLES);
            headerRow[8].AddParagraph(Resources.Language.WIND_CALCLOADTYPES);
            if (ReportGeneralInformation.IsUS)
            {
                headerRow[9].AddParagraph(Resources.Web.ROOFLIVE_LOADSUMMARY);
            }
            // Second header row: column labels and the duration texts from DurationFactors, which
            // must be set before the table is drawn.
            headerRow = table.AddRow();
            TableUtils.InitHeaderRow(headerRow, false, true, false, VerticalAlignment.Top, false);
            headerRow[0].AddParagraph(Resources.Language.TAG_CALCREPORT);
            headerRow[1].AddParagraph(Resources.Language.DESCRIPTION);
            headerRow[2].AddParagraph(Resources.Language.LOADTYPE);
            headerRow[3].AddParagraph(Resources.Language.START);
            headerRow[4].AddParagraph(Resources.Language.END_CALCREPORT);
            headerRow[5].AddParagraph(UnitUtils.GetDuration(DurationFactors.LiveLoadDuration, ReportGeneralInformation.IsUS));
            headerRow[6].AddParagraph(UnitUtils.GetDuration(DurationFactors.DeadLoadDuration, ReportGeneralInformation.IsUS));
            headerRow[7].AddParagraph(UnitUtils.GetDuration(DurationFactors.SnowLoadDuration, ReportGeneralInformation.IsUS));
            headerRow[8].AddParagraph(UnitUtils.GetDuration(DurationFactors.WindLoadDuration, ReportGeneralInformation.IsUS));
            if (ReportGeneralInformation.IsUS)
            {
                headerRow[9].AddParagraph(UnitUtils.GetDuration(DurationFactors.RoofLiveLoadDuration, ReportGeneralInformation.IsUS));
            }
        }

        /// <summary>
        /// Fills one body row; its indexes match the columns added in DisplayHeader.
        /// </summary>
        protected override void AddLoadRow(Table body, GenericLoad loadType)
        {
            Row row = body.AddRow();
            var normalBold = row.Document.Styles["Normal"].Font;
            // Width of the description column, used when deciding where to break a long
            // description.
            Unit columnWidth = body.Columns[1].Width;
            Load load = loadType.load;
            string units;
            string locationType;
            // The fifth argument is true here, while the horizontal tables pass false, when
            // getting the label and unit for column 2.
            UnitUtils.GetLoadTypeAndUnit(loadType.loadType, out locationType, out units, ReportGeneralInformation.IsMetric, true, false);
            // A null description becomes an empty string before wrapping.
            string desc = string.IsNullOrEmpty(load.description) ? "" : load.description;
            desc = WrapLoadDescription(desc, columnWidth, normalBold);
            row[0].AddParagraph(load.loadID.ToString());
            row[1].AddParagraph(desc);
            row[2].AddParagraph(string.Format("{0} ({1})", locationType, units));
            // HorzPoint loads show NA for start and end instead of a position.
            row[3].AddParagraph(loadType.loadType == GenericLoadType.HorzPoint ? Resources.Language.NA : UnitUtils.GetLocation(load.start, ReportGeneralInformation.IsMetric));
            row[4].AddParagraph(loadType.loadType == GenericLoadType.HorzPoint ? Resources.Language.NA : UnitUtils.GetLocation(load.end, ReportGeneralInformation.IsMetric));
            // Load values fill columns 5 to 8 and are start values only (isEndValue false).
            row[5].AddParagraph(UnitUtils.GetLoadComponent(load, LoadComponentTypeEnum.TRANSVERSE, loadType.loadType, ReportGeneralInformation.IsMetric, false));
            row[6].AddParagraph(UnitUtils.GetLoadComponent(load, LoadComponentTypeEnum.AXIAL, loadType.loadType, ReportGeneralInformation.IsMetric, false));
            row[7].AddParagraph(UnitUtils.GetLoadComponent(load, LoadComponentTypeEnum.WINDWARD, loadType.loadType, ReportGeneralInformation.IsMetric, false));
            row[8].AddParagraph(UnitUtils.GetLoadComponent(load, LoadComponentTypeEnum.WINDWARD_DIRECTIONAL, loadType.loadType, ReportGeneralInformation.IsMetric, false));
            // The torsional value goes in column 9, which exists only in US tables.
            if (ReportGeneralInformation.IsUS)
            {
                row[9].AddParagraph(UnitUtils.GetLoadComponent(load, LoadComponentTypeEnum.TORSIONAL, loadType.loadType, ReportGeneralInformation.IsMetric, false));
            }
        }
    }
}
