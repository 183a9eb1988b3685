/*
 * Builds the horizontal load summary in two layouts chosen by IsWall. Wall tables have no location
 * column, so their load columns start at 6 instead of 7 and the tributary column moves one place
 * left. IsJoist changes only the last column: its heading becomes OCS and its values come from
 * GetReportOCS instead of being shown as a length. Set IsWall, IsJoist and the region flags before
 * DisplayTable runs, so that DisplayHeader and AddLoadRow lay out the same columns. Only
 * DistributedRoof, SNOW and IceSolar loads get a second line of end values.
 */
using LanvaNor.Utils;
using AlveRen;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using Resources;

namespace LanvaNor.Tables
{
    public class HorizontalLoadsStrategy : LoadsStrategy
    {

        /// <summary>
        /// Backing field for IsWall; the header and row code read this field directly.
        /// </summary>
        private bool _isWall;
        public bool IsWall
        {
            get { return _isWall; }
            set { _isWall = value; }
        }

        /// <summary>
        /// When true, the last column is headed OCS and shows GetReportOCS output instead of a
        /// tributary length.
        /// </summary>
        public bool IsJoist { get; set; }
        /// <summary>
        /// Displays the header for the table
        /// </summary>
        /// <param name="table">The table object to display the data on</param>
        protected override void DisplayHeader(Table table)
        {
            // Column order: tag, description, load type, reference, start, end, location (non-wall
            // only), four load columns, roof live (US only), tributary/OCS. For example, a non-US
            // wall table has 11 columns, 0 to 10.
            TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummaryTag"), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            // Wall tables take the description width from the SimpleHip width entry.
            if (_isWall)
            {
                TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummaryDescriptionSimpleHip"), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            }
            else
            {
                TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummaryDescription"), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            }
            TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummaryLoadType"), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            if (_isWall)
            {
                TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummary", 5), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            }
            else
            {
                TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummary", 5), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            }
            TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummaryPosition", 0), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummaryPosition", 1), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Center);
            // Only non-wall tables have the location column, so for walls every later index is one
            // lower.
            if (!_isWall)
            {
                TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummaryLocation"), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            }
            if (_isWall)
            {
                TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummary", 0), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
                TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummary", 1), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
                TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummary", 2), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
                TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummary", 3), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            }
            else
            {
                TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummary", 0), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
                TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummary", 1), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
                TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummary", 2), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
                TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummary", 3), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            }
            // US reports add the roof-live load column before the last column.
            if (ReportGeneralInformation.IsUS)
            {
                if (_isWall)
                {
                    TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummary", 4), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
                }
                else
                {
                    TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummary", 4), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
                }
            }
            if (_isWall)
            {
                TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummary", 7), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Right);
            }
            else
            {
                TableUtils.AddColumn(table, _widths.Get("HorizontalLoadsSummary", 7), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Right);
            }
            Row headerRow = table.AddRow();
            TableUtils.InitHeaderRow(headerRow, true, false, false, VerticalAlignment.Top, false);
            // The title spans columns 0 to 2.
            headerRow[0].AddParagraph(Resources.Language.LOADSUMMARY);
            headerRow[0].MergeRight = 2;
            // Wall layout: load headings at 6 to 9 and roof live at 10 for US, so the last column
            // is 10, or 11 for US.
            if (_isWall)
            {
                headerRow[6].AddParagraph(Resources.Web.LIVE_LOADSUMMARY);
                headerRow[7].AddParagraph(Resources.Web.DEAD_LOADSUMMARY);
                headerRow[8].AddParagraph(Resources.Language.SNOW_COLUMNLOADTITLES);
                headerRow[9].AddParagraph(Resources.Language.WIND_CALCLOADTYPES);
                if (ReportGeneralInformation.IsUS)
                {
                    headerRow[10].AddParagraph(Resources.Web.ROOFLIVE_LOADSUMMARY);
                    // The heading of the last column follows IsJoist, as the value written in
                    // AddLoadRow does.
                    headerRow[11].AddParagraph(IsJoist ? Resources.Language.OCS : Resources.Language.TRIBUTARY);
                }
                else
                {
                    headerRow[10].AddParagraph(IsJoist ? Resources.Language.OCS : Resources.Language.TRIBUTARY);
                }
            }
            else
            {
                // Non-wall layout: the same headings one column further right, after the location
                // column at 6.
                headerRow[7].AddParagraph(Resources.Web.LIVE_LOADSUMMARY);
                headerRow[8].AddParagraph(Resources.Web.DEAD_LOADSUMMARY);
                headerRow[9].AddParagraph(Resources.Language.SNOW_COLUMNLOADTITLES);
                headerRow[10].AddParagraph(Resources.Language.WIND_CALCLOADTYPES);
                if (ReportGeneralInformation.IsUS)
                {
                    headerRow[11].AddParagraph(Resources.Web.ROOFLIVE_LOADSUMMARY);
                    headerRow[12].AddParagraph(IsJoist ? Resources.Language.OCS : Resources.Language.TRIBUTARY);
                }
                else
                {
                    headerRow[11].AddParagraph(IsJoist ? Resources.Language.OCS : Resources.Language.TRIBUTARY);
                }
            }
            // Second header row: column labels and the duration text for each load column;
            // DurationFactors must be set.
            headerRow = table.AddRow();
            TableUtils.InitHeaderRow(headerRow, false, true, false, VerticalAlignment.Top, false);
            headerRow[0].AddParagraph(Resources.Language.TAG_CALCREPORT);
            headerRow[1].AddParagraph(Resources.Language.DESCRIPTION);
            headerRow[2].AddParagraph(Resources.Language.LOADTYPE);
            headerRow[3].AddParagraph(Resources.Language.REF);
            headerRow[4].AddParagraph(Resources.Language.START);
            headerRow[5].AddParagraph(Resources.Language.END_CALCREPORT);
            // Wall: duration texts start at 6 because no location label sits there.
            if (_isWall)
            {
                headerRow[6].AddParagraph(UnitUtils.GetDuration(DurationFactors.LiveLoadDuration, ReportGeneralInformation.IsUS));
                headerRow[7].AddParagraph(UnitUtils.GetDuration(DurationFactors.DeadLoadDuration, ReportGeneralInformation.IsUS));
                headerRow[8].AddParagraph(UnitUtils.GetDuration(DurationFactors.SnowLoadDuration, ReportGeneralInformation.IsUS));
                headerRow[9].AddParagraph(UnitUtils.GetDuration(DurationFactors.WindLoadDuration, ReportGeneralInformation.IsUS));
                if (ReportGeneralInformation.IsUS)
                {
                    headerRow[10].AddParagraph(UnitUtils.GetDuration(DurationFactors.RoofLiveLoadDuration, ReportGeneralInformation.IsUS));
                }
            }
            else
            {
                // Non-wall: location label at 6, then durations from 7.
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
        }

        /// <summary>
        /// Fills one body row for a load, using the same IsWall/IsUS column layout as
        /// DisplayHeader.
        /// </summary>
        protected override void AddLoadRow(Table body, GenericLoad loadType)
        {
            Row row = body.AddRow();
            var normalBold = row.Document.Styles["Normal"].Font;
            Unit columnWidth = body.Columns[1].Width;
            // These three load types are drawn with start and end values on two lines; all other
            // types show start values only.
            bool isUnifRoof = loadType.loadType == GenericLoadType.DistributedRoof ||
                loadType.loadType == GenericLoadType.SNOW ||
                loadType.loadType == GenericLoadType.IceSolar;
            Load load = loadType.load;
            string units;
            string locationType;
            // Unlike the other tables, passes IsWall as the last argument when getting the label
            // and unit for column 2.
            UnitUtils.GetLoadTypeAndUnit(loadType.loadType, out locationType, out units, ReportGeneralInformation.IsMetric, false, IsWall);
            row[0].AddParagraph(load.loadID.ToString());
            string desc = string.IsNullOrEmpty(load.description) ? "" : load.description;
            desc = WrapLoadDescription(desc, columnWidth, normalBold);
            row[1].AddParagraph(desc);
            row[2].AddParagraph(string.Format("{0} ({1})", locationType, units));
            row[3].AddParagraph(loadType.load.bReferenceRight ? Resources.Language.R : Resources.Language.L);
            row[4].AddParagraph(UnitUtils.GetLocation(load.start, ReportGeneralInformation.IsMetric));
            // For two-line loads, a blank first paragraph puts the end position on the second
            // line, level with the end values added further down.
            if (isUnifRoof)
            {
                row[5].AddParagraph();
            }
            row[5].AddParagraph(UnitUtils.GetLocation(load.end, ReportGeneralInformation.IsMetric));
            // Only non-wall tables have the side-location cell at column 6.
            if (!_isWall)
            {
                string sideLoadLocation = GetLocationsType(load.sideLoadTypeEnum);
                // When the tributary is set and both its left and right widths are positive, the
                // side label becomes the fixed text "Fr/Bk", whatever sideLoadTypeEnum says. With
                // left 12 and right 0 the enum label stays. The null check comes first, so a
                // missing tributary skips the other tests.
                if ((loadType.tributary != null)
                    && loadType.tributary.bSetTributary
                    && (loadType.tributary.tributaryLeft > 0)
                    && (loadType.tributary.tributaryRight > 0))
                {
                    sideLoadLocation = "Fr/Bk";
                }
                row[6].AddParagraph(sideLoadLocation);
            }
            int colOffset;

            // Tributary column: 10 for walls (11 in US), 11 otherwise (12 in US), matching the
            // last header column.
            colOffset = 10;
            if (_isWall)
            {
                // Wall start values go in columns 6 onward; end values are appended to the same
                // cells only for two-line loads.
                AddComponentsToRow(row, load, loadType.loadType, false, 6);
                if (isUnifRoof)
                {
                    AddComponentsToRow(row, load, loadType.loadType, true, 6);
                }
                if (ReportGeneralInformation.IsUS)
                {
                    colOffset = 11;
                }
            }
            else
            {
                // Non-wall start values start at column 7, after the location column.
                AddComponentsToRow(row, load, loadType.loadType, false, 7);
                if (isUnifRoof)
                {
                    AddComponentsToRow(row, load, loadType.loadType, true, 7);
                }
                colOffset = 11;
                if (ReportGeneralInformation.IsUS)
                {
                    colOffset = 12;
                }
            }
            // A null tributary shows NA; otherwise the value is formatted as OCS for joists or as
            // a length.
            if (loadType.tributary != null)
            {
                if (IsJoist)
                {
                    row[colOffset].AddParagraph(UnitUtils.GetReportOCS(loadType.tributary.tributary, ReportGeneralInformation.IsMetric, false));
                }
                else
                {
                    row[colOffset].AddParagraph(UnitUtils.GetLocation(loadType.tributary.tributary, ReportGeneralInformation.IsMetric));
                }
            }
            else
            {
                row[colOffset].AddParagraph(Resources.Language.NA);
            }
        }
    }
}
