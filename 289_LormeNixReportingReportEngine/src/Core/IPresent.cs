/*
 * Callbacks for producing one output format. Start and End bracket the run. Each body, page
 * header, page footer, list, table, matrix, rectangle and grouping gets a start and an end call
 * around the calls for its contents. Leaf items such as text boxes, charts, custom items, images,
 * lines and subreports get a single call that carries the data row they were evaluated against.
 * Several of the start calls return a bool to the caller.
 */
using System.Windows;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.Core
{
	/// <summary>
	/// Base Renderer that Renderer implementations are derived from
	/// </summary>
	internal interface IPresent
	{
		bool IsPagingNeeded();
		Report Report();

		void Start();
		void End();

		void RunPages(Pages pages);

		void BodyStart(Body body);
		void BodyEnd(Body body);

		void PageHeaderStart(PageHeader pageHeader);
		void PageHeaderEnd(PageHeader pageHeader);
		void PageFooterStart(PageFooter pageFooter);
		void PageFooterEnd(PageFooter pageFooter);

		/// <summary>
		/// Receives both the formatted text and the raw value, with hidden and duplicate flags
		/// alongside.
		/// </summary>
		void Textbox(Textbox textbox, string text, object rawValue, Row row, bool isHidden, bool isDuplicate);

		/// <summary>
		/// Receives a data region together with its no-rows message.
		/// </summary>
		void DataRegionNoRows(DataRegion dataRegion, string noRowsMessage);

		bool ListStart(List list, Row row);
		void ListEnd(List list, Row row);
		void ListEntryBegin(List list, Row row);
		void ListEntryEnd(List list, Row row);

		bool TableStart(Table table, Row row);
		void TableEnd(Table table, Row row);
		void TableBodyStart(Table table, Row row);
		void TableBodyEnd(Table table, Row row);

		void TableFooterStart(Footer footer, Row row);
		void TableFooterEnd(Footer footer, Row row);
		void TableHeaderStart(Header header, Row row);
		void TableHeaderEnd(Header header, Row row);

		bool TableRowStart(TableRow tableRow, Row row);
		void TableRowEnd(TableRow tableRow, Row row);

		void TableCellStart(TableCell tableCell, Row row);
		void TableCellEnd(TableCell tableCell, Row row);

		/// <summary>
		/// Receives the whole matrix cell grid, its header row count, and its maximum rows and
		/// columns.
		/// </summary>
		bool MatrixStart(Matrix matrix, MatrixCellEntry[,] matrixCellEntries, Row row, int headerRows, int maxRows, int maxColumns);
		void MatrixColumns(Matrix matrix, MatrixColumns matrixColumns);
		void MatrixRowStart(Matrix matrix, int rowIndex, Row row);
		void MatrixRowEnd(Matrix matrix, int rowIndex, Row row);
		/// <summary>
		/// Each cell call carries its row and column index, its size and its spans.
		/// </summary>
		void MatrixCellStart(Matrix matrix, ReportItem reportItem, int rowIndex, int columnIndex, Row row, float height, float width, int columnSpan, int rowSpan);
		void MatrixCellEnd(Matrix matrix, ReportItem reportItem, int rowIndex, int columnIndex, Row row);
		void MatrixEnd(Matrix matrix, Row row);

		void Chart(Chart chart, Row row, ChartBase chartBase);

		void CustomReportItem(CustomReportItem cri, Row row, Bitmap bitmap);

		/// <summary>
		/// Image content arrives as a stream tagged with its MIME type.
		/// </summary>
		void Image(Image image, Row row, string mimeType, Stream ioStream);

		void Line(Line line, Row row);

		bool RectangleStart(Rectangle rectangle, Row row);
		void RectangleEnd(Rectangle rectangle, Row row);

		void Subreport(Subreport subreport, Row row);

		bool GroupingStart(Grouping grouping);  // start of grouping
		void GroupingInstanceStart(Grouping grouping); // start of each grouping instance
		void GroupingInstanceEnd(Grouping grouping);   // end of each grouping instance
		void GroupingEnd(Grouping grouping); // end of grouping
	}
}
