/*
 * Builds a 21-column summary table for horizontal members. DisplayTable first defines the columns
 * and a 6-point header row, then walks the analysis folder tree from the root. A folder is shown
 * only if some member with a horizontal payload lies in it or anywhere below it. Its row is
 * followed by one row per such member that has a solution, and then by its subfolders, each level
 * indented one millimetre more. Member rows fill their cells purely by position, so each value
 * call must stay in step with the header label at the same index.
 */
using System.Collections.Generic;
using System.Linq;

using LanvaNor.Tables;
using LanvaNor.Utils;

using AlveRen;

using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;

using RenteVio;

using static AlveRen.HorizontalMemberPayloadDTO;
using AlveRen.Lumber;

using Resources;






namespace LanvaNor.Tables.SummaryTables
{
    internal class HorizontalSummaryStrategy : SummaryStrategy
    {

        #region Methods
        public override void DisplayTable(Table table)
        {

            // Columns are created before any row, so every row added afterwards, the header
            // included, has the 21 cells that the index-based writes below rely on.
            DisplayHeader(table);

            DisplayRows(table);
        }

        protected override void DisplayHeader(Table table)
        {
            // Widths are read under the "SummaryReportHorizontal" key by column index, 0 through
            // 20. The post-increment gives each added column the next width in order.
            int i = 0;

            // Only the first column, which holds folder and member names, is left-aligned; the
            // other twenty are centred.
            TableUtils.AddColumn(table, _widths.Get("SummaryReportHorizontal", i++), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("SummaryReportHorizontal", i++), ParagraphAlignment.Center);

            TableUtils.AddColumn(table, _widths.Get("SummaryReportHorizontal", i++), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("SummaryReportHorizontal", i++), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("SummaryReportHorizontal", i++), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("SummaryReportHorizontal", i++), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("SummaryReportHorizontal", i++), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("SummaryReportHorizontal", i++), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("SummaryReportHorizontal", i++), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("SummaryReportHorizontal", i++), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("SummaryReportHorizontal", i++), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("SummaryReportHorizontal", i++), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("SummaryReportHorizontal", i++), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("SummaryReportHorizontal", i++), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("SummaryReportHorizontal", i++), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("SummaryReportHorizontal", i++), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("SummaryReportHorizontal", i++), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("SummaryReportHorizontal", i++), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("SummaryReportHorizontal", i++), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("SummaryReportHorizontal", i++), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("SummaryReportHorizontal", i++), ParagraphAlignment.Center);


            Row header = table.AddRow();

            // Bold and font size are set after InitHeaderRow, so these settings are applied last
            // and the header uses the same 6-point size that SetName gives body rows.
            TableUtils.InitHeaderRow(
                header, false, true, false, MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Bottom);
            header.Format.Font.Bold = false;
            header.Format.Font.Size = Unit.FromPoint(6);

            // The counter is reset to label the 21 cells in the same order that the member
            // DisplayRow fills them.
            i = 0;
            header[i++].AddParagraph("Designs");
            header[i++].AddParagraph("Result");
            header[i++].AddParagraph("Cautions");
            header[i++].AddParagraph("Product");
            header[i++].AddParagraph("Plies");
            header[i++].AddParagraph("Pos. Moment");
            header[i++].AddParagraph("Neg. Moment");
            header[i++].AddParagraph("End Reaction");

            header[i++].AddParagraph("Interior Reaction");
            header[i++].AddParagraph("End Shear");
            header[i++].AddParagraph("Cont. Shear");
            header[i++].AddParagraph("Bearing");
            header[i++].AddParagraph("Uplift");
            header[i++].AddParagraph("Hole Moment");
            header[i++].AddParagraph("Hole Shear");
            header[i++].AddParagraph("Hole Location");

            header[i++].AddParagraph("Total Deflection");
            header[i++].AddParagraph("Live Deflection");
            header[i++].AddParagraph("Total Neg. Deflection");
            header[i++].AddParagraph("Max Deflection");
            header[i++].AddParagraph("Span To Depth Ratio");
        }

        private void DisplayRows(Table table)
        {
            // Recursion starts at the root folder collection with indent 0, so top-level folder
            // names get no left indent.
            DisplayRow(table, 0, ReportGeneralInformation.AnalysisProblems.folderColl);
        }
        /// <summary>
        /// Depth-first walk over one level of folders, writing each folder row and then its
        /// contents beneath it.
        /// </summary>
        private void DisplayRow(Table table, int indent, List<AnalysisProblems.Folder> folder)
        {
            foreach (var item in folder)
            {
                // Folders whose whole subtree has no horizontal member are skipped, so empty
                // branches produce no rows.
                if (SubElement(item))
                {
                    Row row = table.AddRow();

                    // The folder name goes in cell 0, which SetFolder merges across the first five
                    // columns; the other cells stay empty.
                    SetFolder(row, item.name, indent);

                    // Members are listed before subfolders. Members without a horizontal payload
                    // produce no row.
                    foreach (var member in item.memberPayloadColl)
                    {
                        if (member.horizontalMemberPayload != null)
                        {
                            var solution = GetSolution(member);

                            // A member whose solution cannot be found is skipped without any row.
                            // A folder can therefore appear with no member rows under it, because
                            // SubElement does not look at solutions.
                            if (solution != null)
                            {
                                var data =
                                    new MemberReportData(
                                        member, solution, ReportGeneralInformation.IsUS);

                                DisplayRow(
                                    table, indent + 1, data);
                            }

                        }
                    }

                    // Subfolders are indented one level deeper than their parent. An empty
                    // subfolder collection ends the recursion.
                    DisplayRow(table, indent + 1, item.subFolderColl);
                }
            }
        }
        /// <summary>
        /// Writes one member row. Cell 0 holds the short name, and cells 1 to 20 hold the check
        /// results in header order.
        /// </summary>
        private void DisplayRow(Table table, int indent, MemberReportData data)
        {
            var sol = data.Solution;

            Row row = table.AddRow();

            // Only the text after the last backslash is shown, e.g. "Floor\\Beams\\B1" becomes
            // "B1". A name with no backslash is shown whole.
            SetName(row, data.Member.memberName.Split('\\').Last(), indent);

            // Starts at 1 because cell 0 already holds the member name.
            int i = 1;

            row[i++].AddParagraph(CheckIfMemberPassed(sol));
            // "Yes" when any note has the Page_Level_3 message type; an empty note collection
            // gives "No".
            row[i++].AddParagraph(sol.noteColl.Any(x => x.messageType == Note.DesignNoteMessageTypeEnum.Page_Level_3) ? "Yes" : "No");

            row[i++].AddParagraph(data.ProductDisplayString());
            row[i++].AddParagraph(data.Member.product.plies.ToString());

            // Percent shows "-" when the solution has no control of the requested type.
            row[i++].AddParagraph(Percent(sol, ControlValueDO.ComplianceTypeEnum.KmyMpos));
            row[i++].AddParagraph(Percent(sol, ControlValueDO.ComplianceTypeEnum.KmyMneg));

            row[i++].AddParagraph(Percent(sol, ControlValueDO.ComplianceTypeEnum.Rearl));
            row[i++].AddParagraph(Percent(sol, ControlValueDO.ComplianceTypeEnum.Rerli));

            row[i++].AddParagraph(Percent(sol, ControlValueDO.ComplianceTypeEnum.SheartestlWithoutCz));
            row[i++].AddParagraph(Percent(sol, ControlValueDO.ComplianceTypeEnum.SheartestrWithoutCz));
            // Bearing shows the highest percentage across all matching controls, and uplift shows
            // the lowest SI value (see GetWorstCase).
            row[i++].AddParagraph(GetWorstCase(sol, ControlValueDO.ComplianceTypeEnum.BearingFbperp));
            row[i++].AddParagraph(GetWorstCase(sol, ControlValueDO.ComplianceTypeEnum.UpliftPanel));
            // KmyM fills "Hole Moment", and VvHD on the next line fills "Hole Shear". Columns are
            // placed purely by order, so this pairing follows the position of each call.
            row[i++].AddParagraph(Percent(sol, ControlValueDO.ComplianceTypeEnum.KmyM));

            row[i++].AddParagraph(Percent(sol, ControlValueDO.ComplianceTypeEnum.VvHD));

            // Fills the "Hole Location" column with Passed, Failed or "-" from the
            // VvHDLimitExceeded control.
            row[i++].AddParagraph(CheckIfHoleValidationPassed(sol, ControlValueDO.ComplianceTypeEnum.VvHDLimitExceeded));

            // The last five columns are unit-formatted values that follow the metric setting, with
            // "-" when a control is absent.
            row[i++].AddParagraph(Value(sol, ControlValueDO.ComplianceTypeEnum.LLDeflection));
            row[i++].AddParagraph(Value(sol, ControlValueDO.ComplianceTypeEnum.DLDeflection));
            row[i++].AddParagraph(Value(sol, ControlValueDO.ComplianceTypeEnum.TNDeflection));
            row[i++].AddParagraph(Value(sol, ControlValueDO.ComplianceTypeEnum.AbsDeflection));
            row[i++].AddParagraph(Value(sol, ControlValueDO.ComplianceTypeEnum.SpanDepthRatio));

         }

        #endregion

        #region Help functions

        /// <summary>
        /// Recursive test. For example, a folder with no members whose grandchild folder holds one
        /// horizontal member returns true. Any stops at the first hit, so the search ends as soon
        /// as one qualifying member is found.
        /// </summary>
        private bool SubElement(AnalysisProblems.Folder folder)
        {
            return folder.memberPayloadColl.Any(x => x.horizontalMemberPayload != null) || folder.subFolderColl.Any(x => SubElement(x));
        }

        #endregion

    }
}
