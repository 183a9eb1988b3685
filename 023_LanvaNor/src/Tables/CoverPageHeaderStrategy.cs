/*
 * Builds the page header for a cover page as a stack of MigraDoc tables appended to Header: a
 * title line, an error-log title shown only when the analysis has errors, a build and date line,
 * and a project information block. Header must be assigned before any Display or Add method runs,
 * because each one calls Header.AddTable. The tables appear in the order the methods are called.
 * Column widths come from the shared ColumnWidths instance, looked up by table key and column
 * index. InitSection is separate and sets the page layout on the Section it is given.
 */
using LanvaNor.Resources;
using LanvaNor.Utils;
using static AlveRen.AnalysisProblems;
using MigraDocCore.DocumentObjectModel;
using System.Linq;
using System.Collections.Generic;
using LanvaNor.Models;


namespace LanvaNor.Tables
{
    public class CoverPageHeaderStrategy : IReportHeaderStrategy
    {
        public MigraDocCore.DocumentObjectModel.HeaderFooter Header { get; set; }
        public ReportGeneralInformation ReportGeneralInformation { get; set; }
        public List<MemberReportData> DataList { get; set; }

        /// <summary>
        /// Widths are looked up by table key and zero-based column index; for example,
        /// Get("HeaderLine3", 2) is the right-hand column of the build and date line.
        /// </summary>
        private ColumnWidths _widths = ColumnWidths.getInstance();

        /// <summary>
        /// DataList is read twice: DisplayHeaderLine3 takes the build number from its first entry,
        /// and AddHeaderProjectInfo collects product code names from it.
        /// </summary>
        public CoverPageHeaderStrategy(List<MemberReportData> dataList, ReportGeneralInformation reportGeneralInformation)
        {
            DataList = dataList;
            ReportGeneralInformation = reportGeneralInformation;
        }

        public void DisplayHeaderLine1()
        {
            MigraDocCore.DocumentObjectModel.Tables.Table table = Header.AddTable();
            table.BottomPadding = MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(0.12);
            table.TopPadding = MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(0.15);
            table.Style = "Heading1";
            TableUtils.AddColumn(table, _widths.Get("HeaderLine1", 0), ParagraphAlignment.Center);
            MigraDocCore.DocumentObjectModel.Tables.Row row = table.AddRow();
            row.VerticalAlignment = MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Center;
            // The "%1!s!" token in the language string is replaced with the registered sign before
            // the text is added.
            row[0].AddParagraph(Resources.Language.BCCALC1SDESIGNREPORT.Replace("%1!s!", "®"));
        }

        public void DisplayHeaderLine2()
        {
            //only display error table when there are errors
            if (CoverTables.CoverErrorStrategy.Errors(ReportGeneralInformation.AnalysisProblems.folderColl))
            {
                MigraDocCore.DocumentObjectModel.Tables.Table table = Header.AddTable();
                table.Style = "Heading2";
                double memberWidth = _widths.Get("HeaderLine2", 0);
                TableUtils.AddColumn(table, memberWidth, ParagraphAlignment.Center);
                MigraDocCore.DocumentObjectModel.Tables.Row row = table.AddRow();
                row[0].AddParagraph().AddText("Member Error Log");
            }
        }

        public void DisplayHeaderLine3()
        {
            MigraDocCore.DocumentObjectModel.Tables.Table table = Header.AddTable();
            TableUtils.AddColumn(table, _widths.Get("HeaderLine3", 0), ParagraphAlignment.Left);
            // Three columns: the build text goes in the left column, the middle column stays
            // empty, and the report date goes in the right column.
            TableUtils.AddColumn(table, _widths.Get("HeaderLine3", 1), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("HeaderLine3", 2), ParagraphAlignment.Right);
            table.Format.SpaceAfter = MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(0.05);

            MigraDocCore.DocumentObjectModel.Tables.Row row = table.AddRow();
            row.TopPadding = MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(0.15);
            // First() throws if DataList is empty, so at least one member must be present before
            // this line is drawn.
            row[0].AddParagraph(Resources.Language.BUILD + " " + DataList.First().Solution.buildNumber);
            row[2].AddParagraph(ProtoUtils.GetReportDate(ReportGeneralInformation, false));
        }

        public void AddHeaderProjectInfo()
        {
            Project project = ReportGeneralInformation.AnalysisProblems.project;
            // Truncation measures text with the document's Normal style font, so cut-off points
            // follow the body text size.
            MigraDocCore.DocumentObjectModel.Font bodyFont = ((DocumentObject)Header).Document.Styles["Normal"].Font;

            // A missing project is replaced with an empty one, so every label still prints and
            // only the value cells stay blank.
            if (project == null)
                project = new Project();

            MigraDocCore.DocumentObjectModel.Tables.Table table = Header.AddTable();
            // Columns 0 and 2 hold labels and columns 1 and 3 hold values. These two widths, minus
            // 10, cap the value text before an ellipsis is added.
            double tableColWidth1 = _widths.Get("HeaderProjectInfo", 1);
            double tableColWidth3 = _widths.Get("HeaderProjectInfo", 3);

            TableUtils.AddColumn(table, _widths.Get("HeaderProjectInfo", 0), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("HeaderProjectInfo", 1), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("HeaderProjectInfo", 2), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, tableColWidth3, ParagraphAlignment.Left);
            table.Format.SpaceAfter = MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(0.05);

            MigraDocCore.DocumentObjectModel.Tables.Row row = table.AddRow();

            row[0].AddParagraph(Resources.Language.JOBNAME_REPORT_HEADER);
            if (!string.IsNullOrWhiteSpace(project.name))
                row[1].AddParagraph(project.name.TruncateWithEllipsis(tableColWidth1 - 10, bodyFont));

            row[2].AddParagraph(Resources.Language.FILENAME_REPORT_HEADER);
            if (!string.IsNullOrWhiteSpace(project.jobDescription))
                row[3].AddParagraph(project.jobDescription.TruncateWithEllipsis(tableColWidth3 - 10, bodyFont));

            row = table.AddRow();
            row[0].AddParagraph(Resources.Language.ADDRESS_REPORT_HEADER);
            if (!string.IsNullOrWhiteSpace(project.address))
                row[1].AddParagraph(project.address.TruncateWithEllipsis(tableColWidth1 -10, bodyFont));

            row[2].AddParagraph(Resources.Language.SPECIFIER_REPORT_HEADER);
            if (!string.IsNullOrWhiteSpace(project.specifier))
                row[3].AddParagraph(project.specifier.TruncateWithEllipsis(tableColWidth3 -10, bodyFont));

            row = table.AddRow();

            // The label reads city/state/zip for US reports and city/province/postal code
            // otherwise.
            string cityStateZip = ReportGeneralInformation.IsUS ? Language.CITYSTATEZIP_REPORT_HEADER : Language.CITYPROVINCEPOSTALCODE_REPORT_HEADER;
            row[0].AddParagraph(cityStateZip);
            string location = "";
            // City, state and zip each get a third of column 1's width minus 10. City and state
            // each append a ", " separator.
            if (!string.IsNullOrWhiteSpace(project.city))
                location += project.city.TruncateWithEllipsis(tableColWidth1 / 3 - 10, bodyFont) + ", ";
            if (!string.IsNullOrWhiteSpace(project.state))
                location += project.state.TruncateWithEllipsis(tableColWidth1 / 3 - 10, bodyFont) + ", ";
            // With no zip, the trailing ", " is cut off. For example, city "Springfield" and state
            // "IL" give "Springfield, IL, ", which becomes "Springfield, IL". If all three are
            // empty, location stays empty and the removal is skipped.
            if (!string.IsNullOrWhiteSpace(project.zip))
                location += project.zip.TruncateWithEllipsis(tableColWidth1 / 3 - 10, bodyFont);
            else if (!string.IsNullOrWhiteSpace(location))
                location = location.Remove(location.Length - 2);
            row[1].AddParagraph(location);

            row[2].AddParagraph(Resources.Language.DESIGNER_REPORT_HEADER);
            if (!string.IsNullOrWhiteSpace(project.designer))
                row[3].AddParagraph(project.designer.TruncateWithEllipsis(tableColWidth3 -10, bodyFont));

            row = table.AddRow();

            Paragraph paragraph = row[0].AddParagraph();
            // The row label is the builder caption when IsSourceConnect() is true, and the
            // customer caption otherwise.
            if (ReportGeneralInformation.IsSourceConnect())
                paragraph.AddText(Language.BUILDER_REPORT_HEADER);
            else
                paragraph.AddText(Resources.Web.CUSTOMER_REPORT_HEADER);

            if (!string.IsNullOrWhiteSpace(project.customer))
                row[1].AddParagraph(project.customer.TruncateWithEllipsis(tableColWidth1 -10, bodyFont));

            row[2].AddParagraph(Resources.Language.COMPANY_REPORT_HEADER);
            if (!string.IsNullOrWhiteSpace(project.company))
                row[3].AddParagraph(project.company.TruncateWithEllipsis(tableColWidth3 -10, bodyFont));

            row = table.AddRow();

            row[0].AddParagraph(Resources.Language.CODEREPORTS_REPORT_HEADER);
            string codeNames = "";
            // Distinct, non-empty product code names are joined with ", ". For example, codes A
            // and B give "A, B, ". Trim() drops the trailing space and Trim(',') drops the final
            // comma, leaving "A, B". An empty list leaves an empty string.
            DataList.Select(x => x.ProductCodeName()).Distinct().Where(x => !string.IsNullOrEmpty(x)).ToList().ForEach(x => codeNames += x + ", ");
            codeNames = codeNames.Trim();
            codeNames = codeNames.Trim(',');
            // The code list spans columns 1 through 3.
            row[1].MergeRight = 2; // Merge three cells
            row[1].AddParagraph(codeNames); 

            // A 1.5 pt bottom border under this last row closes off the project block.
            row.Borders.Bottom.Width = Unit.FromPoint(1.5);
        }

        /// <summary>
        /// Sets Letter portrait with 0.75 cm side margins. The header starts 0.5 cm from the page
        /// top, body text starts at 3.8 cm, and the footer sits 0.5 cm above the bottom edge inside
        /// a 1.5 cm bottom margin.
        /// </summary>
        public void InitSection(Section section)
        {
            PageSetup ps = section.PageSetup;
            ps.PageFormat = MigraDocCore.DocumentObjectModel.PageFormat.Letter;
            ps.TopMargin = Unit.FromCentimeter(3.8);
            ps.HeaderDistance = Unit.FromCentimeter(0.5);
            ps.Orientation = Orientation.Portrait;
            ps.LeftMargin = Unit.FromCentimeter(0.75);
            ps.RightMargin = Unit.FromCentimeter(0.75);
            ps.BottomMargin = Unit.FromCentimeter(1.5);
            ps.FooterDistance = Unit.FromCentimeter(0.5);
        }
    }
}
