/*
 * Builds the floor member summary table. When the component list has entries, it adds five
 * columns, a title row and a labelled sub-header row, then one row per component. Each row gives
 * the component's name, product, ply count, pass or fail result and lateral connection note, and
 * failing components get their whole row in red. An empty list leaves the table with no columns or
 * rows, and the list must not be null since Any is called on it.
 */
using System.Collections.Generic;
using System.Linq;
using BCUtilities;
using LanvaNor.Tables;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;

namespace LanvaNor.Tables.FloorTables
{
    public class FloorComponentSummaryStrategy : TableStrategy
    {
        public List<FloorComponentReportData> FloorComponents { get; set; }
        public override void DisplayTable(Table table)
        {
            if (FloorComponents.Any())
            {
                DisplayHeader(table);
                foreach (FloorComponentReportData floorComponent in FloorComponents)
                {
                    // Each component gets a new row after the two header rows, in list order.
                    AddComponentRow(table.AddRow(), floorComponent);
                }
            }
        }

        private void AddComponentRow(Row componentTableRow, FloorComponentReportData data)
        {
            componentTableRow[0].AddParagraph(data.Member.memberName);
            // The plank prefix is added only when the member has no vertical payload and its
            // product is rotated; otherwise the plain product string is shown.
            if(data.Member.verticalMemberPayload == null && data.Member.product.isRotated)
                componentTableRow[1].AddParagraph($"{Resources.Web.PLANK} {data.ProductDisplayString()}");
            else
                componentTableRow[1].AddParagraph(data.ProductDisplayString());
            componentTableRow[2].AddParagraph(data.Member.product.plies.ToString());
            componentTableRow[3].AddParagraph(data.PassesAnalysis ? Resources.Language.PASSED : Resources.Language.FAILED);
            // The connection note is passed through GetAPIEncodedString before display rather than
            // being shown raw.
            componentTableRow[4].AddParagraph(LanguageUtils.GetAPIEncodedString(data.Solution.lateralConnectionNote));
            // The colour is set on the row format, so it reaches all five cells of a failing
            // component.
            if (!data.PassesAnalysis)
                componentTableRow.Format.Font.Color = Colors.Red;
        }

        protected override void DisplayHeader(Table table)
        {
            // Column widths reuse the WallMemberSummary entry of the width table.
            TableUtils.AddColumn(table, _widths.Get("WallMemberSummary", 0), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("WallMemberSummary", 1), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("WallMemberSummary", 2), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("WallMemberSummary", 3), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("WallMemberSummary", 4), ParagraphAlignment.Left);

            Row headerRow = table.AddRow();
            TableUtils.InitHeaderRow(headerRow, true, false, false, VerticalAlignment.Top, false);
            // The title spans the first two columns, the tag and product columns.
            headerRow[0].MergeRight = 1;
            headerRow[0].AddParagraph(Resources.Web.MEMBERSUMMARY);

            Row subHeaderRow = table.AddRow();
            TableUtils.InitHeaderRow(subHeaderRow, false, true, false, VerticalAlignment.Top, false);
            subHeaderRow[0].AddParagraph(Resources.Language.TAG_CALCREPORT);
            subHeaderRow[1].AddParagraph(Resources.Language.PRODUCT);
            subHeaderRow[2].AddParagraph(Resources.Language.PLIES);
            subHeaderRow[3].AddParagraph(Resources.Language.RESULTS);
            subHeaderRow[4].AddParagraph(Resources.Language.CONNECTION);
        }
    }
}
