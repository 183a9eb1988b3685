/*
 * Builds the page header of a wall summary report as a stack of tables added to Header. The stack
 * holds a title line, the wall name, a line with the product report title, wall width and spacing
 * and the report date, and finally a grid of project details closed by a bottom border. Header
 * must be assigned before any Display or Add method runs, because the constructor does not set it.
 * Tables appear in the order the methods are called. Orientation selects the portrait or landscape
 * width sets and is also applied to the page in InitSection. AddHeaderProjectInfo and InitSection
 * are virtual so variants can replace them.
 */
using AlveRen;
using static AlveRen.AnalysisProblems;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using System;
using LanvaNor.Utils;
using LanvaNor.Resources;
using LanvaNor.Models;
//Xusing WallType = AlveRen.WallPayload.wallTypeEnum;
//Xusing Direction = AlveRen.WallPayload.directionEnum;

namespace LanvaNor.Tables
{
    public class WallReportHeaderStrategy : IReportHeaderStrategy
    {
        public WallPayload WallPayload { get; set; }
        public ReportGeneralInformation ReportGeneralInformation { get; set; }
        public HeaderFooter Header { get; set; }
        public int BuildNumber { get; set; }
        public string CodeReport { get; set; }
        public Orientation Orientation { get; set; }

        /// <summary>
        /// A shared ColumnWidths instance. Each key has a portrait name and a landscape name ending
        /// in "Landscape", and the index picks the column.
        /// </summary>
        protected ColumnWidths _widths = ColumnWidths.getInstance();

        public WallReportHeaderStrategy(WallPayload wallPayload,
                                        ReportGeneralInformation reportGeneralInfo,
                                        int buildNumber,
                                        string codeReport,
                                        Orientation orientation)
        {
            WallPayload = wallPayload;
            ReportGeneralInformation = reportGeneralInfo;
            BuildNumber = buildNumber;
            CodeReport = codeReport;
            Orientation = orientation;
        }

        /// <summary>
        /// Adds one centered cell styled Heading1 that holds the wall summary title, with extra
        /// padding above and below.
        /// </summary>
        public void DisplayHeaderLine1()
        {
            var table = Header.AddTable();
            table.BottomPadding = Unit.FromCentimeter(0.120);
            table.TopPadding = Unit.FromCentimeter(0.150);
            table.Style = "Heading1";

            TableUtils.AddColumn(table, _widths.Get(Orientation==Orientation.Portrait ? "HeaderLine1" : "HeaderLine1Landscape", 0), ParagraphAlignment.Center);

            var row = table.AddRow();
            row[0].AddParagraph(Web.WALLSUMMARYINFORMATION);

        }

        public void DisplayHeaderLine2()
        {
            var table = Header.AddTable();
            table.Style = "Heading2";
            table.BottomPadding = Unit.FromCentimeter(0.04);
            double dTextWidth = _widths.Get(Orientation == Orientation.Portrait ? "HeaderLine2" : "HeaderLine2Landscape", 0);

            TableUtils.AddColumn(table,dTextWidth , ParagraphAlignment.Center);

            var row = table.AddRow();
            Paragraph par = row[0].AddParagraph();

            // Each "__" in the wall name is shown as one backslash, so "A__B" appears as "A\B".
            string sFixName = WallPayload.name.Replace("__", "\\");
            // The text is measured in the font of the Heading2 style, read through table.Style, so
            // the style must be set first. The width limit is the column width minus 100.
            par.AddText(LanguageUtils.TruncateWithEllipsis(sFixName, dTextWidth - 100, sFixName.Length - 1, table.Document.Styles[table.Style].Font));
        }

        /// <summary>
        /// Adds three columns aligned left, center and right: report title, wall summary, and
        /// report date.
        /// </summary>
        public void DisplayHeaderLine3()
        {
            var table = Header.AddTable();
            TableUtils.AddColumn(table, _widths.Get(Orientation == Orientation.Portrait ? "HeaderLine3" : "HeaderLine3Landscape", 0), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get(Orientation == Orientation.Portrait ? "HeaderLine3" : "HeaderLine3Landscape", 1), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get(Orientation == Orientation.Portrait ? "HeaderLine3" : "HeaderLine3Landscape", 2), ParagraphAlignment.Right);

            table.Format.SpaceAfter = Unit.FromCentimeter(0.05);
            Row row = table.AddRow();
            row.VerticalAlignment = VerticalAlignment.Center;
            // The resource text holds the placeholder "%1!s!", which is replaced with the ® sign.
            row[0].AddParagraph(Language.QUABEVO1SDESIGNREPORT.Replace("%1!s!", "®"));
            AddSpecificMemberInfo(row[1].AddParagraph());
            row[2].AddParagraph(ProtoUtils.GetReportDate(ReportGeneralInformation, false));
        }

        /// <summary>
        /// Adds a four-column grid of label and value pairs taken from
        /// ReportGeneralInformation.AnalysisProblems.project. The first row carries only the build
        /// number. The next rows pair job name with file name, address with description, location
        /// with specifier, builder or customer with designer, and code reports with company.
        /// </summary>
        public virtual void AddHeaderProjectInfo()
        {
            Project project = ReportGeneralInformation.AnalysisProblems.project;

            Table table = Header.AddTable();
            Font normalFont = table.Document.Styles["Normal"].Font;
            // Width index 1 is the left value column and index 3 is the right value column. Each
            // value is truncated to its column's width minus 10.
            double dColumn0Width = _widths.Get(Orientation == Orientation.Portrait ? "HeaderProjectInfo" : "HeaderProjectInfoLandscape", 1);
            double dColumn2Width = _widths.Get(Orientation == Orientation.Portrait ? "HeaderProjectInfo" : "HeaderProjectInfoLandscape", 3);

            TableUtils.AddColumn(table, _widths.Get(Orientation == Orientation.Portrait ? "HeaderProjectInfo" : "HeaderProjectInfoLandscape", 0), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get(Orientation == Orientation.Portrait ? "HeaderProjectInfo" : "HeaderProjectInfoLandscape", 1), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get(Orientation == Orientation.Portrait ? "HeaderProjectInfo" : "HeaderProjectInfoLandscape", 2), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, dColumn2Width, ParagraphAlignment.Left);

            table.Format.SpaceAfter = Unit.FromCentimeter(0.05);

            Row row = table.AddRow();
            row[0].AddParagraph(Language.BUILD + " " + BuildNumber);

            row = table.AddRow();
            row[0].AddParagraph(Language.JOBNAME_REPORT_HEADER);
            if (!string.IsNullOrWhiteSpace(project.name))
                row[1].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.name, dColumn0Width - 10, normalFont));

            row[2].AddParagraph(Language.FILENAME_REPORT_HEADER);
            if (!string.IsNullOrWhiteSpace(project.jobDescription))
                row[3].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.jobDescription, dColumn2Width - 10,project.jobDescription.Length / 2,  normalFont));

            row = table.AddRow();
            row[0].AddParagraph(Language.ADDRESS_REPORT_HEADER);
            if (!string.IsNullOrWhiteSpace(project.address))
                row[1].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.address, dColumn0Width - 10, normalFont));

            row[2].AddParagraph(Language.DESCRIPTION_REPORT_HEADER);
            if (!string.IsNullOrWhiteSpace(WallPayload.strUserNotesDescription))
                row[3].AddParagraph(LanguageUtils.TruncateWithEllipsis(WallPayload.strUserNotesDescription, dColumn2Width - 10, normalFont));

            row = table.AddRow();

            if (ReportGeneralInformation.IsUS)
                row[0].AddParagraph(Language.CITYSTATEZIP_REPORT_HEADER);
            else
                row[0].AddParagraph(Language.CITYPROVINCEPOSTALCODE_REPORT_HEADER);

            // Joins city, state and zip. Each part is cut to a third of the value column minus 10,
            // and ", " follows city and state. If zip is blank, the trailing ", " is removed:
            // "Springfield, IL, " becomes "Springfield, IL". If all three are blank, an empty
            // paragraph is added.
            string s_info = "";
            if (!string.IsNullOrWhiteSpace(project.city))
                s_info = s_info + LanguageUtils.TruncateWithEllipsis(project.city, dColumn0Width / 3 - 10, normalFont) + ", ";

            if (!string.IsNullOrWhiteSpace(project.state))
                s_info = s_info + LanguageUtils.TruncateWithEllipsis(project.state, dColumn0Width / 3 - 10, normalFont) + ", ";

            if (!string.IsNullOrWhiteSpace(project.zip))
                s_info = s_info + LanguageUtils.TruncateWithEllipsis(project.zip, dColumn0Width / 3 - 10, normalFont);

            else if (!string.IsNullOrWhiteSpace(s_info))
                s_info = s_info.Remove(s_info.Length - 2);

            row[1].AddParagraph(s_info);

            row[2].AddParagraph(Language.SPECIFIER_REPORT_HEADER);
            if (!string.IsNullOrWhiteSpace(project.specifier))
                row[3].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.specifier, dColumn2Width - 10, normalFont));

            row = table.AddRow();
            Paragraph par = row[0].AddParagraph();

            // IsSourceConnect decides whether the label reads as builder or customer.
            if (ReportGeneralInformation.IsSourceConnect())
                par.AddText(Language.BUILDER_REPORT_HEADER);
            else
                par.AddText(Web.CUSTOMER_REPORT_HEADER);


            if (!string.IsNullOrWhiteSpace(project.customer))
                row[1].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.customer, dColumn0Width - 10, normalFont));

            row[2].AddParagraph(Language.DESIGNER_REPORT_HEADER);
            if (!string.IsNullOrWhiteSpace(project.designer))
                row[3].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.designer, dColumn2Width - 10, normalFont));

            row = table.AddRow();
            row[0].AddParagraph(Language.CODEREPORTS_REPORT_HEADER);
            // The code report text is not truncated. Because the check is IsNullOrEmpty, a string
            // of only whitespace is still written.
            if (!string.IsNullOrEmpty(CodeReport))
                row[1].AddParagraph(CodeReport);

            row[2].AddParagraph(Language.COMPANY_REPORT_HEADER);
            if (!string.IsNullOrWhiteSpace(project.company))
                row[3].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.company, dColumn2Width - 10, normalFont));

            // The 1.5 bottom border on the last row separates the header grid from the page body.
            row.Borders.Bottom.Width = 1.5;
        }

        /// <summary>
        /// Writes "WALL | width | spacing " using the wall's width and ocs. IsMetric chooses the
        /// unit system for both values.
        /// </summary>
        protected void AddSpecificMemberInfo(Paragraph par)
        {
            var width = UnitUtils.GetHeigthString(WallPayload.width, ReportGeneralInformation.IsMetric);
            var ocs = UnitUtils.GetReportOCS(WallPayload.ocs, ReportGeneralInformation.IsMetric);

            var description = String.Format("{0} | {1} | {2} ", Web.WALL, width, ocs);
            par.AddText(description);

        }

        /// <summary>
        /// Sets a Letter page in the chosen orientation. The top margin is 4.5 cm, the header sits
        /// 0.5 cm from the edge, the side margins are 0.75 cm, the bottom margin is 1.5 cm, and the
        /// footer distance is 0.5 cm.
        /// </summary>
        public virtual void InitSection(Section section)
        {
            PageSetup pageSetup = section.PageSetup;
            pageSetup.PageFormat = PageFormat.Letter;

            pageSetup.TopMargin = Unit.FromCentimeter(4.5);
            pageSetup.HeaderDistance = Unit.FromCentimeter(0.5);
            pageSetup.Orientation = Orientation;

            pageSetup.LeftMargin = Unit.FromCentimeter(0.75);
            pageSetup.RightMargin = Unit.FromCentimeter(0.75);

            pageSetup.BottomMargin = Unit.FromCentimeter(1.5);

            pageSetup.FooterDistance = Unit.FromCentimeter(0.5);
        }
    }
}
