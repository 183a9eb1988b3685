using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Writes the data of a report as XML, without paging: an element for the report, one for
    /// each data region, list entry, group instance, row and cell, and one for each text box
    /// holding its text. Elements take the DataElementName of their item (its name by default).
    /// Page headers and footers are not written; lines carry no data and write nothing.
    /// </summary>
    internal class RenderXml : IPresent
    {
        private readonly Report _report;
        private readonly IStreamGen _streamGenerator;
        private XmlWriter _writer;

        public RenderXml(Report report, IStreamGen streamGenerator)
        {
            _report = report;
            _streamGenerator = streamGenerator;
        }

        private static string ElementName(string name, string fallback)
        {
            return XmlConvert.EncodeLocalName(string.IsNullOrEmpty(name) ? fallback : name);
        }

        private void StartElement(string name, string fallback)
        {
            _writer.WriteStartElement(ElementName(name, fallback));
        }

        #region IPresent Members
        public Report Report()
        {
            return _report;
        }

        public bool IsPagingNeeded()
        {
            return false;
        }

        public void Start()
        {
            _writer = XmlWriter.Create(_streamGenerator.GetTextWriter(), new XmlWriterSettings { Indent = true });
            _writer.WriteStartDocument();
            StartElement(_report.Name, "Report");
        }

        public void End()
        {
            _writer.WriteEndElement();
            _writer.WriteEndDocument();
            _writer.Flush();
        }

        /// <summary>
        /// XML output has no pages; the report is run item by item.
        /// </summary>
        public void RunPages(Pages pages)
        {
            _report.ReportDefinition.Run(this);
        }

        public void BodyStart(Body body)
        {
            _writer.WriteComment("Body");
        }

        public void BodyEnd(Body body)
        {
            // The body's items have closed their own elements.
        }

        public void PageHeaderStart(PageHeader pageHeader)
        {
            // Page headers and footers are not part of the data, and the report page does not
            // run them for this output.
        }

        public void PageHeaderEnd(PageHeader pageHeader)
        {
        }

        public void PageFooterStart(PageFooter pageFooter)
        {
        }

        public void PageFooterEnd(PageFooter pageFooter)
        {
        }

        /// <summary>
        /// A hidden text box is left out; a duplicate one keeps its element, empty.
        /// </summary>
        public void Textbox(Textbox textbox, string text, object rawValue, Row row, bool isHidden, bool isDuplicate)
        {
            if (isHidden)
                return;
            StartElement(textbox.DataElementName, "Textbox");
            if (!isDuplicate && text != null)
                _writer.WriteString(text);
            _writer.WriteEndElement();
        }

        public void DataRegionNoRows(DataRegion dataRegion, string noRowsMessage)
        {
            _writer.WriteElementString("NoRows", noRowsMessage ?? string.Empty);
        }

        public bool ListStart(List list, Row row)
        {
            StartElement(list.DataElementName, "List");
            return true;
        }

        public void ListEnd(List list, Row row)
        {
            _writer.WriteEndElement();
        }

        public void ListEntryBegin(List list, Row row)
        {
            StartElement(list.Grouping == null ? null : list.Grouping.DataElementName, "Item");
        }

        public void ListEntryEnd(List list, Row row)
        {
            _writer.WriteEndElement();
        }

        public bool TableStart(Table table, Row row)
        {
            StartElement(table.DataElementName, "Table");
            return true;
        }

        public void TableEnd(Table table, Row row)
        {
            _writer.WriteEndElement();
        }

        public void TableBodyStart(Table table, Row row)
        {
            _writer.WriteStartElement("Details");
        }

        public void TableBodyEnd(Table table, Row row)
        {
            _writer.WriteEndElement();
        }

        public void TableFooterStart(Footer footer, Row row)
        {
            _writer.WriteStartElement("Footer");
        }

        public void TableFooterEnd(Footer footer, Row row)
        {
            _writer.WriteEndElement();
        }

        public void TableHeaderStart(Header header, Row row)
        {
            _writer.WriteStartElement("Header");
        }

        public void TableHeaderEnd(Header header, Row row)
        {
            _writer.WriteEndElement();
        }

        /// <summary>
        /// A detail row takes the table's DetailDataElementName; header and footer rows are Row.
        /// </summary>
        public bool TableRowStart(TableRow tableRow, Row row)
        {
            bool detail = tableRow.TryGetAncestor(out Details _);
            StartElement(detail && tableRow.TryGetAncestor(out Table table) ? table.DetailDataElementName : null, "Row");
            return true;
        }

        public void TableRowEnd(TableRow tableRow, Row row)
        {
            _writer.WriteEndElement();
        }

        public void TableCellStart(TableCell tableCell, Row row)
        {
            _writer.WriteStartElement("Cell");
        }

        public void TableCellEnd(TableCell tableCell, Row row)
        {
            _writer.WriteEndElement();
        }

        public bool MatrixStart(Matrix matrix, MatrixCellEntry[,] matrixCellEntries, Row row, int headerRows, int maxRows, int maxColumns)
        {
            StartElement(matrix.DataElementName, "Matrix");
            return true;
        }

        public void MatrixColumns(Matrix matrix, MatrixColumns matrixColumns)
        {
            _writer.WriteAttributeString("Columns", matrixColumns == null ? "0" : matrixColumns.Items.Count.ToString(CultureInfo.InvariantCulture));
        }

        public void MatrixRowStart(Matrix matrix, int rowIndex, Row row)
        {
            _writer.WriteStartElement("Row");
        }

        public void MatrixRowEnd(Matrix matrix, int rowIndex, Row row)
        {
            _writer.WriteEndElement();
        }

        public void MatrixCellStart(Matrix matrix, ReportItem reportItem, int rowIndex, int columnIndex, Row row, float height, float width, int columnSpan, int rowSpan)
        {
            _writer.WriteStartElement("Cell");
            if (columnSpan > 1)
                _writer.WriteAttributeString("ColumnSpan", columnSpan.ToString(CultureInfo.InvariantCulture));
            if (rowSpan > 1)
                _writer.WriteAttributeString("RowSpan", rowSpan.ToString(CultureInfo.InvariantCulture));
        }

        public void MatrixCellEnd(Matrix matrix, ReportItem reportItem, int rowIndex, int columnIndex, Row row)
        {
            _writer.WriteEndElement();
        }

        public void MatrixEnd(Matrix matrix, Row row)
        {
            _writer.WriteEndElement();
        }

        public void Chart(Chart chart, Row row, ChartBase chartBase)
        {
            _writer.WriteElementString(ElementName(chart.DataElementName, "Chart"), string.Empty);
        }

        public void CustomReportItem(CustomReportItem cri, Row row, Bitmap bitmap)
        {
            _writer.WriteElementString(ElementName(cri.DataElementName, "CustomReportItem"), string.Empty);
        }

        public void Image(Image image, Row row, string mimeType, Stream ioStream)
        {
            StartElement(image.DataElementName, "Image");
            if (mimeType != null)
                _writer.WriteAttributeString("MimeType", mimeType);
            _writer.WriteEndElement();
        }

        public void Line(Line line, Row row)
        {
            // A line carries no data.
        }

        public bool RectangleStart(Rectangle rectangle, Row row)
        {
            StartElement(rectangle.DataElementName, "Rectangle");
            return true;
        }

        public void RectangleEnd(Rectangle rectangle, Row row)
        {
            _writer.WriteEndElement();
        }

        public void Subreport(Subreport subreport, Row row)
        {
            _writer.WriteElementString(ElementName(subreport.DataElementName, "Subreport"), string.Empty);
        }

        public bool GroupingStart(Grouping grouping)
        {
            return true;
        }

        public void GroupingInstanceStart(Grouping grouping)
        {
            StartElement(grouping.DataElementName, "Group");
        }

        public void GroupingInstanceEnd(Grouping grouping)
        {
            _writer.WriteEndElement();
        }

        public void GroupingEnd(Grouping grouping)
        {
            // Each instance closed its own element.
        }
        #endregion
    }
}
