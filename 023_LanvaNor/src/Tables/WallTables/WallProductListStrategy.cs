/*
 * Builds the wall framing material table: six columns, a title row, a caption row, one row per
 * product in MaterialList.productList, and then an optional note row. The note row appears when
 * the short-piece amounts (fire blocks, short studs, cripples and jacks) sum above zero, or when
 * any product's lateral connector ends in an asterisk. That row spans all six columns. Nothing is
 * added when MaterialList is null.
 */
using BCGenericAPI_CS;
using AlveRen;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using System;
using System.Linq;

namespace LanvaNor.Tables.WallTables
{
    class WallProductListStrategy : TableStrategy
    {
        public WallMaterialList MaterialList { get; set; }

        public override void DisplayTable(Table table)
        {
            if (MaterialList != null)
            {
                DisplayHeader(table);

                foreach (var item in MaterialList.productList)
                {
                    AddProductRow(table.AddRow(), item);
                }

                // A trailing "*" on a lateral connector is enough, on a single product, to add the
                // note asking the reader to review the individual member report.
                var hasAlternateConnector = MaterialList.productList.Any(x => x.lateralConnector.EndsWith("*"));

                // The test is on the sum of the four amounts, not on each one separately.
                var hasShortStudsJacksCripples = (MaterialList.fireBlocks + MaterialList.shortStud + MaterialList.shortCripple + MaterialList.shortJack) > 0;

                var alternateConnectorStr = Resources.Web.AnotherConnectionExistsPleaseReviewTheIndividualMemberReport;

                var shortStudsJacksCrippleStr = "";
                if (hasShortStudsJacksCripples)
                {
                    // The short threshold is formatted with no decimals and inserted into the
                    // MaterielListNote text.
                    var units = UnitUtils.GetLengthDecimal(MaterialList.shortThreshold, ReportGeneralInformation.IsMetric, 0);

                    shortStudsJacksCrippleStr = string.Format(Resources.Web.MaterielListNote, units);

                    // When fire blocks are the only non-zero amount, the Fireblockingisnotincluded
                    // text replaces the threshold note, and the fire-block amount is still
                    // appended after it.
                    if (MaterialList.shortStud == 0 && MaterialList.shortCripple == 0 && MaterialList.shortJack == 0)
                    {
                        shortStudsJacksCrippleStr = Resources.Web.Fireblockingisnotincluded;
                    }

                    // The first appended amount is preceded by a colon and each later one by a
                    // comma. For example, fire blocks 2 and short studs 3 give the note, then ": "
                    // with the fire-block length and word, then ", " with the stud length and
                    // word, then a closing period.
                    string listsep = ":";

                    if (MaterialList.fireBlocks != 0)
                    {
                        shortStudsJacksCrippleStr += (listsep + " " + UnitUtils.GetLength(MaterialList.fireBlocks, ReportGeneralInformation.IsMetric) + " " + Resources.Web.fireblocking);
                        listsep = ",";
                    }
                    if (MaterialList.shortStud != 0)
                    {
                        shortStudsJacksCrippleStr += (listsep + " " + UnitUtils.GetLength(MaterialList.shortStud, ReportGeneralInformation.IsMetric) + " " + Resources.Web.STUDNOCAP);
                        listsep = ",";
                    }
                    if (MaterialList.shortCripple != 0)
                    {
                        // The cripple and jack words are lower-cased so they read as part of the
                        // sentence.
                        shortStudsJacksCrippleStr += (listsep + " " + UnitUtils.GetLength(MaterialList.shortCripple, ReportGeneralInformation.IsMetric) + " " + Resources.Web.CRIPPLESTUD.ToLower());
                        listsep = ",";
                    }
                    if (MaterialList.shortJack != 0)
                    {
                        shortStudsJacksCrippleStr += (listsep + " " + UnitUtils.GetLength(MaterialList.shortJack, ReportGeneralInformation.IsMetric) + " " + Resources.Web.JACKSTUD.ToLower());
                        listsep = ",";
                    }

                    shortStudsJacksCrippleStr += ".";
                }

                if (hasShortStudsJacksCripples | hasAlternateConnector)
                {
                    var row = table.AddRow();
                    // A MergeRight of 5 spans all six columns. Each note is its own paragraph,
                    // with the short-piece note placed before the connector note.
                    row[0].MergeRight = 5;
                    if (hasShortStudsJacksCripples)
                    {
                        row[0].AddParagraph(shortStudsJacksCrippleStr);
                    }
                    if (hasAlternateConnector)
                    {
                        row[0].AddParagraph(alternateConnectorStr);
                    }
                }
            }
        }

        protected override void DisplayHeader(Table table)
        {
            TableUtils.AddColumn(table, _widths.Get("WallProductList", 0), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("WallProductList", 1), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("WallProductList", 2), ParagraphAlignment.Left);
            // The plies column is centred; the others are left-aligned.
            TableUtils.AddColumn(table, _widths.Get("WallProductList", 3), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("WallProductList", 4), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("WallProductList", 5), ParagraphAlignment.Left);

            Row sumRow = table.AddRow();
            TableUtils.InitHeaderRow(sumRow, true, false, false);
            // The title row is not merged here; its second cell carries the Net text.
            sumRow[0].AddParagraph(Resources.Web.WallFraming);
            sumRow[1].AddParagraph(Resources.Web.Net);

            Row componentRow = table.AddRow();
            TableUtils.InitHeaderRow(componentRow, false, true);
            componentRow[0].AddParagraph(Resources.Language.TAG_CALCREPORT);
            componentRow[1].AddParagraph(Resources.Language.QTY);
            componentRow[2].AddParagraph(Resources.Language.PRODUCT);
            componentRow[3].AddParagraph(Resources.Language.PLIES);
            componentRow[4].AddParagraph(Resources.Web.LENGTH);
            componentRow[5].AddParagraph(Resources.Language.CONNECTION);
        }

        private void AddProductRow(Row row, WallProductListRow product)
        {
            // The description is cut to column 0's width minus 10, measured with the Normal font,
            // so long text ends in an ellipsis.
            var descWidth = (double)_widths.Get("WallProductList", 0);
            Font font = row.Document.Styles[StyleNames.Normal].Font;
            row[0].AddParagraph(product.description.TruncateWithEllipsis(descWidth - 10, font));
            // Cell order follows the captions set in DisplayHeader: tag, quantity, product, plies,
            // length, connection.
            row[1].AddParagraph(product.quantity.ToString());
            row[2].AddParagraph(product.productName.ToString());
            row[3].AddParagraph(product.plies.ToString());
            row[4].AddParagraph(UnitUtils.GetLocation(product.length, ReportGeneralInformation.IsMetric));
            row[5].AddParagraph(product.lateralConnector);
        }
    }
}
