/*
 * Lays out one vendor's connectors as a grid of quantity and model pairs, five pairs across, which
 * gives the table ten columns. DisplayTable does nothing when MaterialList is null or holds no
 * connector from Vendor; otherwise it adds the header and then the data rows. Both DisplayTable
 * and DisplayRows call GetVendorList, so the vendor filter is applied again on each call.
 */
using AlveRen;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using System.Linq;

namespace LanvaNor.Tables.WallTables
{
    class WallConnectorListStrategy : TableStrategy
    {
        /// <summary>
        /// Number of quantity and model pairs per row; the table has twice this many columns.
        /// </summary>
        private static int numberOfColumns = 5;
        public WallMaterialList MaterialList { get; set; }
        public ConnectorVendorEnum Vendor { get; set; }

        public override void DisplayTable(Table table)
        {
            if (MaterialList is null)
            {
                return;
            }
            if (GetVendorList().Count == 0)
            {
                return;
            }
            DisplayHeader(table);
            DisplayRows(table);
        }

        protected override void DisplayHeader(Table table)
        {

            for (var i = 0; i < numberOfColumns; i++)
            {
                // Even indices in the width set are quantity columns and odd indices are model
                // columns.
                TableUtils.AddColumn(table, _widths.Get("WallConnectorList", i * 2), ParagraphAlignment.Left);
                TableUtils.AddColumn(table, _widths.Get("WallConnectorList", i * 2 + 1), ParagraphAlignment.Left);
            }

            Row sumRow = table.AddRow();
            TableUtils.InitHeaderRow(sumRow, true, false, false);
            // A MergeRight of 9 makes the title cell span all ten columns.
            sumRow[0].MergeRight = (numberOfColumns * 2 - 1);
            //get the header string
            var headerString = $"{Resources.Web.Connectors} - ";
            // For any vendor other than the two listed, the title stays as the connector word
            // followed by " - ".
            switch (Vendor)
            {
                case ConnectorVendorEnum.ConnectorVendorSTP:
                    headerString += Resources.Language.SIMPSONSTRONGTIEINC;
                    break;
                case ConnectorVendorEnum.ConnectorVendorUSP:
                    headerString += Resources.Language.USPSTRUCTURALCONNECTORS;
                    break;
                default:
                    break;
            }

            sumRow[0].AddParagraph(headerString);

            Row componentRow = table.AddRow();
            TableUtils.InitHeaderRow(componentRow, false, true);

            var connectors = GetVendorList().Count();
            // Only as many pairs are captioned as there are connectors, up to five; with three
            // connectors the last two pairs have no caption.
            for (var i = 0; i < System.Math.Min(numberOfColumns, connectors); ++i)
            {
                componentRow[i * 2].AddParagraph(Resources.Language.QTY);
                componentRow[i * 2 + 1].AddParagraph(Resources.Language.MODEL);
            }
        }

        private System.Collections.Generic.List<WallConnectorListRow> GetVendorList()
        {
            return MaterialList.connectorList.Where(x => x.manufacturer == Vendor).ToList();
        }

        private void DisplayRows(Table table)
        {
            var vendorList = GetVendorList();
            // Connectors fill rows five at a time in list order. With seven connectors the first
            // row holds five pairs and the second holds two in columns 0 to 3, leaving the
            // remaining cells empty.
            for (var i = 0; i < vendorList.Count(); i += numberOfColumns)
            {
                Row row = table.AddRow();
                for (int j = 0; j < System.Math.Min(numberOfColumns, vendorList.Count() - i); ++j)
                {
                    WallConnectorListRow listRow = vendorList[i + j];

                    row[j * 2].AddParagraph(listRow.quantity.ToString());
                    row[j * 2 + 1].AddParagraph(listRow.description);
                }
            }
        }
    }
}
