/*
 * Builds the page header of a floor summary report with MigraDoc. It sets up the page for a
 * section, then stacks header tables: a title line, the floor name, a line with the report name, a
 * floor marker and the date, and a project information grid. Each Display or Add method appends a
 * new table to Header, which the constructor does not set, so Header must be assigned before any
 * of them runs; InitSection needs only Orientation. Column widths come from the shared
 * ColumnWidths instance, and each key switches to its Landscape variant whenever Orientation is
 * not Portrait. Displayed values come from the project in ReportGeneralInformation, the payload
 * name, BuildNumber and CodeReport.
 */
using System;
using LanvaNor.Models;
using LanvaNor.Utils;
using AlveRen;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;

namespace LanvaNor.Report.Header
{
    public class FloorReportHeaderStrategy : IReportHeaderStrategy
    {
        public HeaderFooter Header { get; set; }
        public FloorPayload FloorPayload { get; set; }
        public ReportGeneralInformation ReportGeneralInformation { get; set; }
        public int BuildNumber { get; set; }
        public string CodeReport { get; set; }
        public Orientation Orientation { get; set; }

        /// <summary>
        /// Width table obtained from ColumnWidths.getInstance(); each value from Get(key, i) is
        /// used as the width of column i for that layout key.
        /// </summary>
        private ColumnWidths _widths = ColumnWidths.getInstance();

        public FloorReportHeaderStrategy(FloorPayload floorPayload, ReportGeneralInformation reportGeneralInfo, int buildNumber, string codeReport, Orientation orientation)
        {
            this.FloorPayload = floorPayload;
            this.ReportGeneralInformation = reportGeneralInfo;
            this.BuildNumber = buildNumber;
            this.CodeReport = codeReport;
            this.Orientation = orientation;
        }

        /// <summary>
        /// Four columns of label, value, label, value. The value-column widths read below are
        /// reused to truncate each text to its cell, minus 10.
        /// </summary>
        public void AddHeaderProjectInfo()
        {
            AlveRen.AnalysisProblems.Project project = ReportGeneralInformation.AnalysisProblems.project;

            Table table = this.Header.AddTable();
            Font font = Header.Document.Styles["Normal"].Font;
            // valueWidth is column 1's width and lastValueWidth is column 3's; they cap the
            // left-hand and right-hand value texts respectively.
            double valueWidth = _widths.Get(this.Orientation == Orientation.Portrait ? "HeaderProjectInfo" : "HeaderProjectInfoLandscape", 1);
            double lastValueWidth = _widths.Get(this.Orientation == Orientation.Portrait ? "HeaderProjectInfo" : "HeaderProjectInfoLandscape", 3);

            TableUtils.AddColumn(table, _widths.Get(this.Orientation == Orientation.Portrait ? "HeaderProjectInfo" : "HeaderProjectInfoLandscape", 0), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get(this.Orientation == Orientation.Portrait ? "HeaderProjectInfo" : "HeaderProjectInfoLandscape", 1), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get(this.Orientation == Orientation.Portrait ? "HeaderProjectInfo" : "HeaderProjectInfoLandscape", 2), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, lastValueWidth, ParagraphAlignment.Left);
            table.Format.SpaceAfter = Unit.FromCentimeter(0.05);

            // The first row carries only the build number, written after its label in the first
            // cell.
            Row row = table.AddRow();
            row[0].AddParagraph(Resources.Language.BUILD + " " + BuildNumber);

            row = table.AddRow();
            row[0].AddParagraph(Resources.Language.JOBNAME_REPORT_HEADER);

            // A blank or whitespace-only field leaves its value cell without a paragraph; every
            // project field below follows the same pattern.
            if (!string.IsNullOrWhiteSpace(project.name))
            {
                row[1].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.name, valueWidth - 10, font));
            }
            row[2].AddParagraph(Resources.Language.FILENAME_REPORT_HEADER);

            if (!string.IsNullOrWhiteSpace(project.jobDescription))
            {
                // Unlike the other fields, this call also passes an integer: half the description
                // length by integer division, e.g. 21 characters gives 10.
                row[3].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.jobDescription, lastValueWidth - 10, (int)(project.jobDescription.Length / 2), font));
            }

            row = table.AddRow();
            row[0].AddParagraph(Resources.Language.ADDRESS_REPORT_HEADER);
            if (!string.IsNullOrWhiteSpace(project.address))
            {
                row[1].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.address, valueWidth - 10, font));
            }

            row[2].AddParagraph(Resources.Language.DESCRIPTION_REPORT_HEADER);

            row = table.AddRow();
            // The label wording depends on the US flag: city/state/zip for US projects,
            // city/province/postal code otherwise.
            if (this.ReportGeneralInformation.IsUS)
            {
                row[0].AddParagraph(Resources.Language.CITYSTATEZIP_REPORT_HEADER);
            }
            else
            {
                row[0].AddParagraph(Resources.Language.CITYPROVINCEPOSTALCODE_REPORT_HEADER);
            }

            // City, state and zip are joined in one cell. Each part is truncated to a third of
            // valueWidth minus 10, and ", " follows city and state.
            string read = "";

            if (!string.IsNullOrWhiteSpace(project.city))
            {
                read = read + LanguageUtils.TruncateWithEllipsis(project.city, (valueWidth / 3) - 10, font) + ", ";
            }
            if (!string.IsNullOrWhiteSpace(project.state))
            {
                read = read + LanguageUtils.TruncateWithEllipsis(project.state, (valueWidth / 3) - 10, font) + ", ";
            }
            // When zip is blank, the else branch cuts the trailing ", ". The non-blank check skips
            // the cut when nothing was added, because Remove(Length - 2) on an empty string would
            // throw. Example: city "Ottawa", state "ON" and no zip give "Ottawa, ON, ", then
            // "Ottawa, ON".
            if (!string.IsNullOrWhiteSpace(project.zip))
            {
                read = read + LanguageUtils.TruncateWithEllipsis(project.zip, (valueWidth / 3) - 10, font);
            }
            else if (!string.IsNullOrWhiteSpace(read))
            {
                //Remove comma space
                read = read.Remove(read.Length - 2);
            }

            row[1].AddParagraph(read);

            row[2].AddParagraph(Resources.Language.SPECIFIER_REPORT_HEADER);

            if (!string.IsNullOrWhiteSpace(project.specifier))
            {
                row[3].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.specifier, lastValueWidth - 10, font));
            }

            row = table.AddRow();
            // The fifth row's label is the builder text when IsSourceConnect() is true and
            // otherwise the customer label from the Web resources; its value is project.customer
            // in both cases.
            Paragraph customerParagraph = row[0].AddParagraph();
            if (ReportGeneralInformation.IsSourceConnect())
            {
                customerParagraph.AddText(Resources.Language.BUILDER_REPORT_HEADER);
            }
            else
            {
                customerParagraph.AddText(Resources.Web.CUSTOMER_REPORT_HEADER);
            }

            if (!string.IsNullOrWhiteSpace(project.customer))
            {
                row[1].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.customer, valueWidth - 10, font));
            }

            row[2].AddParagraph(Resources.Language.DESIGNER_REPORT_HEADER);

            if (!string.IsNullOrWhiteSpace(project.designer))
            {
                row[3].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.designer, lastValueWidth - 10, font));
            }

            row = table.AddRow();
            row[0].AddParagraph(Resources.Language.CODEREPORTS_REPORT_HEADER);
            // CodeReport is checked only for null or empty, not for whitespace, and is written
            // without truncation.
            if (!String.IsNullOrEmpty(CodeReport))
            {
                row[1].AddParagraph(CodeReport);
            }

            row[2].AddParagraph(Resources.Language.COMPANY_REPORT_HEADER);

            if (!string.IsNullOrWhiteSpace(project.company))
            {
                row[3].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.company, lastValueWidth - 10, font));
            }

            // The wider bottom border on this last row closes off the project block.
            row.Borders.Bottom.Width = 1.5;
        }

        /// <summary>
        /// A centered single-cell title table in Heading1 style, padded above and below, showing
        /// the floor summary caption.
        /// </summary>
        public void DisplayHeaderLine1()
        {
            Table table = this.Header.AddTable();
            table.BottomPadding = Unit.FromCentimeter(0.12);
            table.TopPadding = Unit.FromCentimeter(0.15);
            table.Style = "Heading1";

            TableUtils.AddColumn(table, _widths.Get(this.Orientation == Orientation.Portrait ? "HeaderLine1" : "HeaderLine1Landscape", 0), ParagraphAlignment.Center);

            Row row = table.AddRow();
            row[0].AddParagraph(Resources.Web.FLOORSUMMARYINFORMATION);
        }

        public void DisplayHeaderLine2()
        {
            Table table = this.Header.AddTable();
            table.Style = "Heading2";
            table.BottomPadding = Unit.FromCentimeter(0.04);
            // Width of the only column. The name is truncated to this width minus 100, measured
            // with the font of the Heading2 style that this table uses.
            double memberLabelCellWidth = _widths.Get(this.Orientation == Orientation.Portrait ? "HeaderLine2" : "HeaderLine2Landscape", 0);

            TableUtils.AddColumn(table, memberLabelCellWidth, ParagraphAlignment.Center);

            Row row = table.AddRow();
            Paragraph memberLabel = row[0].AddParagraph();
            // Each double underscore in the floor name becomes one backslash, e.g. "L1__A" shows
            // as "L1\A".
            string memberText = this.FloorPayload.name.Replace("__", "\\");
            Font style = Header.Document.Styles[table.Style].Font;
            // The extra integer passed here is the name length minus one.
            memberLabel.AddText(LanguageUtils.TruncateWithEllipsis(memberText, memberLabelCellWidth - 100, memberText.Length - 1, style));
        }

        /// <summary>
        /// Three cells in a vertically centered row: the report title on the left, the floor marker
        /// from AddSpecificMemberInfo in the middle and the report date on the right.
        /// </summary>
        public void DisplayHeaderLine3()
        {
            Table table = this.Header.AddTable();

            TableUtils.AddColumn(table, _widths.Get(this.Orientation == Orientation.Portrait ? "HeaderLine3" : "HeaderLine3Landscape", 0), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get(this.Orientation == Orientation.Portrait ? "HeaderLine3" : "HeaderLine3Landscape", 1), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get(this.Orientation == Orientation.Portrait ? "HeaderLine3" : "HeaderLine3Landscape", 2), ParagraphAlignment.Right);

            table.Format.SpaceAfter = Unit.FromCentimeter(0.05);

            Row row = table.AddRow();
            row.VerticalAlignment = VerticalAlignment.Center;
            // The "%1!s!" placeholder in the title resource is replaced by the ® sign.
            row[0].AddParagraph(Resources.Language.QUABEVO1SDESIGNREPORT.Replace("%1!s!", "®"));
            AddSpecificMemberInfo(row[1].AddParagraph());
            row[2].AddParagraph(ProtoUtils.GetReportDate(ReportGeneralInformation));
        }

        /// <summary>
        /// Writes the floor resource text followed by " |". Unlike the engineering headers, this
        /// method is not virtual.
        /// </summary>
        protected void AddSpecificMemberInfo(Paragraph par)
        {
            par.AddText(String.Format("{0} |", Resources.Web.FLOOR));
        }

        /// <summary>
        /// Letter page with 0.75 cm side margins and a 4.5 cm top margin, which leaves room for the
        /// header tables that start 0.5 cm from the top edge; orientation follows the Orientation
        /// property.
        /// </summary>
        public void InitSection(Section section)
        {
            PageSetup pageSetup = section.PageSetup;
            pageSetup.PageFormat = PageFormat.Letter;
            pageSetup.TopMargin = Unit.FromCentimeter(4.5);
            pageSetup.HeaderDistance = Unit.FromCentimeter(0.5);
            pageSetup.Orientation = this.Orientation;
            pageSetup.LeftMargin = Unit.FromCentimeter(0.75);
            pageSetup.RightMargin = Unit.FromCentimeter(0.75);
            pageSetup.BottomMargin = Unit.FromCentimeter(1.5);
            pageSetup.FooterDistance = Unit.FromCentimeter(.5);
        }
    }
}
