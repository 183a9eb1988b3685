/*
 * Builds the floor framing material list. When a material list is set, it adds six columns, a
 * header row and a labelled sub-header row. It then adds one row per product entry with
 * description, quantity, product name, plies, length and lateral connector. A null list leaves the
 * table untouched. Widths come from the WallProductList entry, which also sets how far a
 * description may run.
 */
using LanvaNor.Tables;
using AlveRen;
using BCUnits;
using BCUtilities;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;

namespace LanvaNor.Tables.FloorTables
{
    public class FloorMaterialListStrategy : TableStrategy
    {
        public FloorMaterialList MaterialList { get; set; }

        public override void DisplayTable(Table table)
        {
            if (MaterialList != null)
            {
                DisplayHeader(table);
                foreach (WallProductListRow productRow in MaterialList.productList)
                {
                    AddProductRow(table.AddRow(), productRow);
                }
            }
        }

        private void AddProductRow(Row row, WallProductListRow product)
        {
            // Reads the same width that DisplayHeader gives the description column, so the
            // truncation limit follows that column.
            double productDescriptionWidth = _widths.Get("WallProductList", 0);
            // Takes the Normal style font from the row's document, so the description text is
            // measured with that font.
            MigraDocCore.DocumentObjectModel.Font font = row.Document.Styles["Normal"].Font;

            // Shortens long descriptions with an ellipsis to the column width less 10, leaving a
            // margin inside the cell.
            row[0].AddParagraph(LanguageUtils.TruncateWithEllipsis(product.description, productDescriptionWidth - 10, font));
            row[1].AddParagraph(product.quantity.ToString());
            row[2].AddParagraph(product.productName.ToString());
            row[3].AddParagraph(product.plies.ToString());
            // UnitUtils.GetLocation formats the length according to the report's IsMetric flag.
            row[4].AddParagraph(UnitUtils.GetLocation(product.length, ReportGeneralInformation.IsMetric));
            row[5].AddParagraph(product.lateralConnector);
        }

        protected override void DisplayHeader(Table table)
        {
            TableUtils.AddColumn(table, _widths.Get("WallProductList", 0), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("WallProductList", 1), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("WallProductList", 2), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("WallProductList", 3), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("WallProductList", 4), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("WallProductList", 5), ParagraphAlignment.Left);

            Row headerRow = table.AddRow();
            TableUtils.InitHeaderRow(headerRow, true, false, false, VerticalAlignment.Top, false);
            // The first header cell holds a literal label, while the second uses a resource
            // string.
            headerRow[0].AddParagraph("Floor Framing");
            headerRow[1].AddParagraph(Resources.Web.Net);

            Row subHeaderRow = table.AddRow();
            TableUtils.InitHeaderRow(subHeaderRow, false, true, false, VerticalAlignment.Top, false);
            // The sub-header labels each of the six columns in the same order the product rows
            // fill them.
            subHeaderRow[0].AddParagraph(Resources.Language.TAG_CALCREPORT);
            subHeaderRow[1].AddParagraph(Resources.Language.QTY);
            subHeaderRow[2].AddParagraph(Resources.Language.PRODUCT);
            subHeaderRow[3].AddParagraph(Resources.Language.PLIES);
            subHeaderRow[4].AddParagraph(Resources.Web.LENGTH);
            subHeaderRow[5].AddParagraph(Resources.Language.CONNECTION);
        }
    }
}
