/*
 * Builds the page header for a landscape summary report. It has a right-aligned block with the
 * report date and build number, and a six-column grid of project details in label and value pairs.
 * Header must be assigned before any Display or Add method runs, since each of them adds a table
 * to it; the first two header-line methods add nothing. Values come from the project on
 * ReportGeneralInformation, and each is shortened with an ellipsis to fit its value column.
 */
using LanvaNor.Models;
using LanvaNor.Utils;
using static AlveRen.AnalysisProblems;
using Resources;
using MigraDocCore.DocumentObjectModel;

namespace LanvaNor.Tables
{
    internal class SummaryHeaderStrategy : IReportHeaderStrategy
    {
        public HeaderFooter Header { get; set; }

        private ReportGeneralInformation ReportGeneralInformation { get; set; }
        private int BuildNumber { get; set; }

        /// <summary>
        /// Column widths come from a shared instance, looked up by group name and index.
        /// </summary>
        private ColumnWidths _widths = ColumnWidths.getInstance();

        public SummaryHeaderStrategy(ReportGeneralInformation reportGeneralInformation, int buildNumber)
        {
            ReportGeneralInformation = reportGeneralInformation;
            BuildNumber = buildNumber;
        }

        public void DisplayHeaderLine1()
        {
        }

        public void DisplayHeaderLine2()
        {
        }

        public void DisplayHeaderLine3()
        {
            // A one-column, right-aligned table, with the date row above the build row.
            var headerTable = Header.AddTable();
            TableUtils.AddColumn(headerTable, this._widths.Get("SummaryReportHeader", 6), ParagraphAlignment.Right);

            var row = headerTable.AddRow();
            row[0].AddParagraph(ProtoUtils.GetReportDate(ReportGeneralInformation, true));
            row.BottomPadding = Unit.FromCentimeter(0.04);

            var row2 = headerTable.AddRow();

            row2[0].AddParagraph(Language.BUILD + " " + BuildNumber.ToString());
            row2.BottomPadding = Unit.FromCentimeter(0.06);
        }

        public void AddHeaderProjectInfo()
        {
            Project project = ReportGeneralInformation.AnalysisProblems.project;
            var styleNormal = Header.Document.Styles["Normal"].Font;
            if (project == null)
            {
                // A missing project is replaced by an empty one, so the value cells stay blank
                // while the labels still print.
                project = new Project();
            }
            var table = Header.AddTable();

            // Value columns are entries 1, 3 and 5, and labels sit in the even entries. Each value
            // is truncated to its column width less 10, passing the Normal style font.
            var widthColA = this._widths.Get("SummaryReportHeader", 1);
            var widthColB = this._widths.Get("SummaryReportHeader", 3);
            var widthColC = this._widths.Get("SummaryReportHeader", 5);

            TableUtils.AddColumn(table, this._widths.Get("SummaryReportHeader", 0), ParagraphAlignment.Right);
            TableUtils.AddColumn(table, this._widths.Get("SummaryReportHeader", 1), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, this._widths.Get("SummaryReportHeader", 2), ParagraphAlignment.Right);
            TableUtils.AddColumn(table, this._widths.Get("SummaryReportHeader", 3), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, this._widths.Get("SummaryReportHeader", 4), ParagraphAlignment.Right);
            TableUtils.AddColumn(table, this._widths.Get("SummaryReportHeader", 5), ParagraphAlignment.Left);

            var row = table.AddRow();
            row[0].AddParagraph(Language.FILENAME_REPORT_HEADER);
            if (!string.IsNullOrWhiteSpace(project.jobDescription))
            {
                row[1].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.jobDescription, widthColA - 10, styleNormal));
            }
            row[2].AddParagraph(Resources.Web.CUSTOMER_REPORT_HEADER);
            if (!string.IsNullOrWhiteSpace(project.customer))
            {
                row[3].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.customer, widthColB - 10, styleNormal));
            }
            row[4].AddParagraph(Language.SPECIFIER_REPORT_HEADER);
            if (!string.IsNullOrWhiteSpace(project.specifier))
            {
                row[5].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.specifier, widthColC - 10, styleNormal));
            }

            row = table.AddRow();
            row[0].AddParagraph(Language.JOBNAME_REPORT_HEADER);
            if (!string.IsNullOrWhiteSpace(project.name))
            {
                row[1].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.name, widthColA-10, styleNormal));
            }
            row[2].AddParagraph(Language.ADDRESS_REPORT_HEADER);
            if (!string.IsNullOrWhiteSpace(project.address))
            {
                row[3].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.address, widthColB-10, styleNormal));
            }
            row[4].AddParagraph(Language.DESIGNER_REPORT_HEADER);
            if (!string.IsNullOrWhiteSpace(project.designer))
            {
                row[5].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.designer, widthColC-10, styleNormal));
            }

            row = table.AddRow();
            // This label is built here by appending a colon, unlike the other labels, which are
            // used as stored.
            row[0].AddParagraph(Language.MISC+":");
            if (!string.IsNullOrWhiteSpace(project.misc))
            {
                row[1].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.misc, widthColA-10, styleNormal));
            }
            // Only this label depends on the US setting; the value beside it is built the same way
            // in both cases.
            if (ReportGeneralInformation.IsUS)
            {
                row[2].AddParagraph(Language.CITYSTATEZIP_REPORT_HEADER);
            }
            else
            {
                row[2].AddParagraph(Language.CITYPROVINCEPOSTALCODE_REPORT_HEADER);
            }
            
            // City, state and zip each get a third of column B less 10 and are joined with a comma
            // and space. When zip is blank, the trailing separator is cut: city Hull and state QC
            // give "Hull, QC, " and then "Hull, QC". A zip on its own prints as is.
            var cityProvincePostalCode = "";
            if (!string.IsNullOrWhiteSpace(project.city))
            {
                cityProvincePostalCode += LanguageUtils.TruncateWithEllipsis(project.city, widthColB/3 - 10, styleNormal) + ", ";
            }
            if (!string.IsNullOrWhiteSpace(project.state))
            {
                cityProvincePostalCode += LanguageUtils.TruncateWithEllipsis(project.state, widthColB/3 - 10, styleNormal) + ", ";
            }
            if (!string.IsNullOrWhiteSpace(project.zip))
            {
                cityProvincePostalCode += LanguageUtils.TruncateWithEllipsis(project.zip, widthColB / 3 - 10, styleNormal);
            }
            else if (!string.IsNullOrWhiteSpace(cityProvincePostalCode))
            {
                cityProvincePostalCode = cityProvincePostalCode.Remove(cityProvincePostalCode.Length-2);
            }
            row[3].AddParagraph(cityProvincePostalCode);

            row[4].AddParagraph(Language.COMPANY_REPORT_HEADER);
            if (!string.IsNullOrWhiteSpace(project.company))
            {
                row[5].AddParagraph(LanguageUtils.TruncateWithEllipsis(project.company, widthColC-10, styleNormal));
            }
        }

        /// <summary>
        /// Sets Letter landscape pages. The header sits 0.5 cm from the top edge, inside the 2.8 cm
        /// top margin, and the footer sits 0.5 cm from the bottom edge, inside the 1.5 cm bottom
        /// margin.
        /// </summary>
        public void InitSection(Section section)
        {
            var tPageSetup = section.PageSetup;
            tPageSetup.PageFormat = PageFormat.Letter;
            tPageSetup.TopMargin = Unit.FromCentimeter(2.8);
            tPageSetup.HeaderDistance = Unit.FromCentimeter(0.5);
            tPageSetup.Orientation = Orientation.Landscape;
            tPageSetup.LeftMargin = Unit.FromCentimeter(0.75);
            tPageSetup.RightMargin = Unit.FromCentimeter(0.75);
            tPageSetup.BottomMargin = Unit.FromCentimeter(1.5);
            tPageSetup.FooterDistance = Unit.FromCentimeter(0.5);
        }
    }
}
