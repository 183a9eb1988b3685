/*
 * Gives the wall report page header a variant for reports that come with a cover page. It inherits
 * the title lines and the member summary from WallReportHeaderStrategy, but replaces two things:
 * the project-details grid and the page margins. AddHeaderProjectInfo writes only the wall's user
 * notes description, followed by a full-width notice that a cover page is included. InitSection
 * uses a 3.2 cm top margin where the base uses 4.5 cm. The Orientation passed to the constructor
 * picks portrait or landscape column widths and sets the page orientation.
 */
using AlveRen;
using static AlveRen.AnalysisProblems;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using LanvaNor.Resources;
using LanvaNor.Models;

namespace LanvaNor.Tables
{
    public class CoverPageWallHeaderStrategy : WallReportHeaderStrategy
    {
        public CoverPageWallHeaderStrategy(WallPayload wallPayload,
                                            ReportGeneralInformation reportGeneralInfo,
                                            int buildNumber,
                                            string codeReport,
                                            Orientation orientation) : base(wallPayload,
                                                                            reportGeneralInfo,
                                                                            buildNumber,
                                                                            codeReport,
                                                                            orientation)
        {
        }

        public override void AddHeaderProjectInfo()
        {
            var table = Header.AddTable();

            // Width index 4 of the chosen width set is stored because it sizes the second column
            // and also limits how long the description text may be.
            double dColumn1Width = _widths.Get(Orientation == Orientation.Portrait ? "HeaderProjectInfo" : "HeaderProjectInfoLandscape", 4);

            TableUtils.AddColumn(table, _widths.Get(Orientation == Orientation.Portrait ? "HeaderProjectInfo" : "HeaderProjectInfoLandscape", 0), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, dColumn1Width , ParagraphAlignment.Left);

            table.Format.SpaceAfter = Unit.FromCentimeter(0.05);
            Font normalFont = table.Document.Styles["Normal"].Font;

            var row = table.AddRow();
            row[0].AddParagraph(Language.DESCRIPTION_REPORT_HEADER);
            // When the notes are null or whitespace, the value cell stays empty. Otherwise the
            // text is cut with an ellipsis to fit the column width minus 10, measured in the
            // Normal style's font.
            if (!string.IsNullOrWhiteSpace(WallPayload.strUserNotesDescription))
                row[1].AddParagraph(LanguageUtils.TruncateWithEllipsis(WallPayload.strUserNotesDescription, dColumn1Width - 10, normalFont));

            row = table.AddRow();
            // MergeRight = 1 spreads the cover-page notice across both columns. The 1.5 bottom
            // border then closes the header block, as in the base layout.
            row[0].MergeRight = 1;

            row[0].AddParagraph(Web.ThisReportIncludesACoverPage);
            row.Borders.Bottom.Width = 1.5;
        }

        /// <summary>
        /// Sets up a Letter page with the given orientation. The margins match the base class
        /// except for the smaller top margin, which sits above a shorter header.
        /// </summary>
        public override void InitSection(Section section)
        {
            PageSetup pageSetup = section.PageSetup;
            pageSetup.PageFormat = PageFormat.Letter;

            pageSetup.TopMargin = Unit.FromCentimeter(3.2);
            pageSetup.HeaderDistance = Unit.FromCentimeter(0.5);
            pageSetup.Orientation = Orientation;

            pageSetup.LeftMargin = Unit.FromCentimeter(0.75);
            pageSetup.RightMargin = Unit.FromCentimeter(0.75);

            pageSetup.BottomMargin = Unit.FromCentimeter(1.5);

            pageSetup.FooterDistance = Unit.FromCentimeter(0.5);
        }
    }
}
